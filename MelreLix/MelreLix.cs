/*
 * Serves a forum-style page whose action comes from the "A" value read by pnx.ckw. Page_Load
 * dispatches it to one handler per action and falls back to D1_1 for unknown values. Most handlers
 * load an HTML template through pnx.ReadMB, replace marker comments such as "<!--分类列表-->" with
 * generated fragments, and split templates on markers so a section can be repeated per category.
 * Categories are walked recursively by parent id (SubID), with "0" as the root. Page_Load must run
 * first because it fills M1_1, LoginName and the AspxOS fields that every handler and web_head
 * read. The index_0 category block is cached in Application state for 30 seconds, and the
 * subscribed-board sidebar is cached in Session["MyNB"].
 */
using System;
using System.Web;
using System.Text;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using AspxOS_Tools;

namespace MelreLix
{
    public partial class MelreLix : System.Web.UI.Page
    {
        #region
        /// <summary>
        /// Set at the very start of Page_Load and handed to pnx.End in web_end.
        /// </summary>
        DateTime BeginTime;	   //起始时间
        string AspxOS_NO;      //AspxOS模块编号
        string AspxOS_Name;    //AspxOS模块名称
        string AspxOS_Ver;     //AspxOS模块版本
        string AspxOS_Chg;     //AspxOS外接  0调入
        string AspxOS_Reg;     //AspxOS授权
        string M1_1;           //社区编号
        /// <summary>
        /// Only web_head assigns this, so a handler that replaces "&lt;!--区公用代码--&gt;" must call
        /// web_head first; D1_1_5 and index_0 both do.
        /// </summary>
        string MB_Menu;        //模版中的公用标签
        string LoginName;      //登录帐号
        /// <summary>
        /// Filled by ref from pnx.IsReg in Page_Load, together with the name, version and
        /// registration fields.
        /// </summary>
        int AspxOS_Max;        //AspxOS并发限制
        #endregion
        #region  系统事件/初始化
        /// <summary>
        /// Order matters: fixed identifiers are set first, then pnx.IsReg fills the AspxOS fields,
        /// then LoginName is read from cookie "p1" and checked, and only then is the action
        /// dispatched.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            BeginTime = System.DateTime.Now;
            // GetYourWZ only produces a breadcrumb for "B", so changing this value also empties
            // the "你的位置" output.
            M1_1 = "B";        //一定要跟DLL统一
            AspxOS_NO = "2";
            AspxOS_Chg = "1";
            string B5 = "", B6 = "", Core = "";

            // The ref outputs AspxOS_Name, AspxOS_Ver and AspxOS_Reg are later passed to
            // pnx.PowerBy in web_head.
            pnx.IsReg(evvitor(), AspxOS_NO, ref AspxOS_Name, ref AspxOS_Ver, ref AspxOS_Max, ref AspxOS_Reg, ref B5, ref B6, ref Core);
            LoginName = pnx.Cook_Read("p1");
            pnx.User_Login_CK(LoginName);

            // Any value not listed below, including an empty one, reaches the default branch and
            // renders D1_1.
            string action = pnx.ckw("A");
            switch (action)
            {
                // Only this entry calls pnx.Search before index(); requests for index_0, index_2
                // or index_4 go straight to the layout and skip it.
                case "index":
                    pnx.Search(M1_1);
                    index();
                    break;
                case "index_0":
                    index_0();
                    break;
                case "index_2":
                    index_2();
                    break;
                case "index_4":
                    index_4();
                    break;
                case "D1_0":
                    D1_0();
                    break;
                case "D1_1_2":
                    D1_1_2();
                    break;
                case "D1_1_tree":
                    D1_1_tree();
                    break;
                case "D1_1_5":
                    D1_1_5();
                    break;
                case "D1_1_5_3":
                    D1_1_5_3();
                    break;
                case "D1_2":
                    D1_2();
                    break;
                case "D1_3":
                    D1_3();
                    break;
                case "D1_3_1":
                    D1_3_1();
                    break;
                case "D1_3_3":
                    D1_3_3();
                    break;
                case "D1_3_3_3":
                    D1_3_3_3();
                    break;
                case "D1_3_4":
                    D1_3_4();
                    break;
                case "D1_3_5":
                    D1_3_5();
                    break;
                case "D1_4":
                    D1_4();
                    break;
                case "D1_5":
                    D1_5();
                    break;
                case "D1_5_1":
                    D1_5_1();
                    break;
                case "D1_5_2":
                    D1_5_2();
                    break;
                case "D1_5_3":
                    D1_5_3();
                    break;
                case "D1_6":
                    D1_6();
                    break;
                case "D1_7":
                    D1_7();
                    break;
                case "D1_7_1":
                    D1_7_1();
                    break;
                case "D1_9":
                    D1_9();
                    break;
                case "D1_9_1":
                    D1_9_1();
                    break;
                case "D2_0":
                    D2_0();
                    break;
                case "D2_3":
                    D2_3();
                    break;
                case "D2_4":
                    D2_4();
                    break;
                case "DY":
                    DY();
                    break;
                case "DYJH":
                    DYJH();
                    break;
                case "DYBAN":
                    DYBAN();
                    break;
                default:
                    D1_1();
                    break;
            }
        }
        /// <summary>
        /// Shared page header: it loads the common menu template into MB_Menu, writes the PowerBy
        /// banner, then passes M1_2 to pnx.css to get a stylesheet value, which is emitted as a
        /// global JavaScript variable url.
        /// </summary>
        void web_head(string M1_2)
        {
            MB_Menu = pnx.ReadMB(M1_1, "02", "M1_5");
            string css = "";
            Response.Write(pnx.PowerBy(AspxOS_NO, AspxOS_Name, AspxOS_Ver, AspxOS_Chg, AspxOS_Reg));
            pnx.css(M1_1, M1_2, ref css);
            pnx.scriptValue("melreLix.aspx", LoginName);
            // The css value is placed as-is between single quotes in the script.
            Response.Write("<script>url='" + css + "'</script>");
        }
        /// <summary>
        /// Response.End ends the request, so in a handler any statement after web_end does not run.
        /// </summary>
        void web_end()
        {
            Response.Write(pnx.End(BeginTime));
            Response.End();
        }
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil; null becomes an empty string.
        /// </summary>
        static string SqlQuote(string value)
        {
            if (value == null) { return ""; }
            return value.Replace("'", "''");
        }
        #endregion
        #region  D1_0 换位置 
        /// <summary>
        /// Writes cookie "p0" from the "css_url" value, passing 365d, then reloads the parent
        /// window so the frameset picks up the change.
        /// </summary>
        void D1_0()
        {
            pnx.WCK("p0", pnx.ck("css_url"), 365d);
            Response.Write("<script>window.parent.location.reload();</script>");
        }
        #endregion
        #region  D1_1/D1_1_2   社区管理
        void D1_1()
        {
            // Only "0" selects the two-pane frameset; "1", an empty setting or any other value
            // goes to D1_2.
            if (pnx.GetSet("12_8") == "0")   //是否开启两栏显示 0是1否
            {
                D1_1_Y();
            }
            else
            {
                D1_2();
            }
        }
        /// <summary>
        /// Emits a three-column frameset named bbs: tree frame (D1_1_tree), an 8-pixel middle bar
        /// (D1_1_2) and the main frame (index). The tree column width comes from setting "12_9". On
        /// screens at least 1024 wide the tree starts open; narrower screens start with a 0-width
        /// tree column that the middle bar can open.
        /// </summary>
        void D1_1_Y()                                              //两个POPO
        {
            string ok = pnx.GetSet("12_9");
            // An empty setting falls back to 180, giving cols="180,8,*"; D1_1_2 applies the same
            // default, and the two must agree.
            if (ok == "") { ok = "180"; }
            Response.Write("<title>" + pnx.GetSet("3") + "</title>");
            // Frame-busting step: if this page is loaded inside another frame, the top window
            // navigates to it so the frameset is top-level.
            Response.Write("<script>if (top.location !== self.location) {top.location=self.location;}</script>");
            Response.Write("<script>");
            Response.Write("w=screen.width;");
            Response.Write("if(w>=1024)");
            Response.Write("{");
            Response.Write("document.write('<frameset cols=" + ok + ",8,* frameborder=0 border=0 name=bbs>');");
            // The frame names bbs_tree, middle and main are targets used elsewhere: D1_1_tree sets
            // base target=main, and D1_1_2 addresses the frameset as parent.bbs.
            Response.Write("document.write('<frame NAME=bbs_tree SRC=MelreLix.aspx?A=D1_1_tree SCROLLING=auto marginheight=0 marginwidth=0 frameborder=0 border=0> ');");
            Response.Write("document.write('<frame name=middle noresize scrolling=NO src=MelreLix.aspx?A=D1_1_2>');");
            Response.Write("document.write('<frame NAME=main SRC=MelreLix.aspx?A=index SCROLLING=AUTO marginheight=0 marginwidth=0 frameborder=0 border=0>');");
            Response.Write("document.write('</frameset>');");
            Response.Write("}");
            Response.Write("else");
            Response.Write("{");
            Response.Write("document.write('<frameset cols=0,8,* frameborder=0 border=0 name=bbs>');");
            Response.Write("document.write('<frame NAME=bbs_tree SRC=MelreLix.aspx?A=D1_1_tree SCROLLING=auto marginheight=0 marginwidth=0 frameborder=0 border=0> ');");
            Response.Write("document.write('<frame name=middle noresize scrolling=NO src=MelreLix.aspx?A=D1_1_2>');");
            Response.Write("document.write('<frame NAME=main SRC=MelreLix.aspx?A=index SCROLLING=AUTO marginheight=0 marginwidth=0 frameborder=0 border=0>');");
            Response.Write("document.write('</frameset>');");
            Response.Write("}");
            Response.Write("</script>");
        }
        /// <summary>
        /// Middle-bar frame. shiftwindow toggles parent.bbs.cols between "0,8,*" and
        /// "&lt;width&gt;,8,*" and swaps the OC arrow image. showpic sets the screen flag by
        /// comparing the current cols with the open value. Because showpic uses exact string
        /// matching, the width here must be computed exactly as in D1_1_Y, e.g. "180,8,*" for an
        /// empty setting. The scripts expect an element named OC in the page that follows.
        /// </summary>
        void D1_1_2()  //第二个POPO
        {
            string ok = pnx.GetSet("12_9");
            if (ok == "") { ok = "180"; }
            StringBuilder SB = new StringBuilder();
            Response.Write("<script>");
            Response.Write("var screen=true;i=0;width=0;");
            Response.Write("function shiftwindow(){if(screen==false){parent.bbs.cols='0,8,*';screen=true;OC.src='bbs/img/turn_right.gif';}else if(screen==true){parent.bbs.cols='" + ok + ",8,*';screen=false;OC.src='bbs/img/turn_left.gif';}}");
            Response.Write("function showpic(){a=parent.bbs.cols;if(a=='" + ok + ",8,*'){screen=false;OC.src='bbs/img/turn_left.gif';}else{screen=true;OC.src='bbs/img/turn_right.gif';}}");
            Response.Write("</script>");
            SB.Append(pnx.ReadMB(M1_1, "2", "M1_5"));
            Response.Write(SB);
        }
        #endregion
        #region  D1_1_5  我订阅的
        /// <summary>
        /// Subscription editor. Template "4" is split on "&lt;!--分类列表--&gt;" into header, body and
        /// footer, and the body is split again on "&lt;!--子类列表--&gt;". s2[0] is repeated for each
        /// root category, s2[1] is the row used for every descendant through D1_1_5_2, and s2[2]
        /// and s1[2] close the page. Each marker must appear at least twice, or the [1]/[2]
        /// indexing throws IndexOutOfRangeException.
        /// </summary>
        void D1_1_5()
        {
            web_head("4");
            pnx.User_WZ(LoginName, M1_1, "4");

            string SQL;
            string B1_1 = "";
            string B1_4 = "";
            string SubID = "";
            string B;
            StringBuilder SB = new StringBuilder();
            StringBuilder SB2 = new StringBuilder();

            SB2.Append(pnx.ReadMB(M1_1, "4", "M1_5"));
            SB2.Replace("<!--区公用代码-->", MB_Menu);
            SB2.Replace("<!--我感兴趣的栏目-->", pnx.NB_List_My(M1_1, LoginName));
            SB2.Replace("<!--树形导航-->", pnx.NB_List(M1_1, "0", LoginName));
            System.Text.RegularExpressions.Regex NBHM = new System.Text.RegularExpressions.Regex("<!--分类列表-->");
            string[] s1 = NBHM.Split(SB2.ToString());
            SB2.Length = 0;
            // The header is written before any category is processed; the rows and footer follow
            // after the loop.
            Response.Write(s1[0]);

            NBHM = new System.Text.RegularExpressions.Regex("<!--子类列表-->");
            string[] s2 = NBHM.Split(s1[1].ToString());
            string NBHM2 = s2[1].ToString();

            // The saved subscription is the B1_ID column of this user's P_QZ_B4 row, the
            // comma-separated ids written by D1_1_5_3; pnx.IsIN checks ids against it to decide
            // which checkboxes are ticked.
            SQL = "select B1_ID from P_QZ_B4 where U1_1='" + SqlQuote(LoginName) + "'";
            string TreeID1 = pnx.GetDB(SQL, "B1_ID");
            string Mark = pnx.NB_All_ID(M1_1);

            // Scans every category id. Only those with SubID "0" and B1_4 "Y" are treated as roots
            // here; D1_1_5_2 handles the deeper levels.
            foreach (string T in Mark.Split(','))
            {
                B = T.ToString();
                // Reset on each pass so an id with no Application entry gets empty values; its
                // SubID "" never equals "0", so it is skipped.
                B1_1 = "";
                B1_4 = "";
                SubID = "";
                // Only the _B1_1 key is null-checked; the _B1_4 and _SubID keys are read
                // unchecked, so they must exist whenever _B1_1 does.
                if (Application["NB_Read_" + B + "_B1_1"] != null)
                {
                    B1_1 = Application["NB_Read_" + B + "_B1_1"].ToString();
                    B1_4 = Application["NB_Read_" + B + "_B1_4"].ToString();
                    SubID = Application["NB_Read_" + B + "_SubID"].ToString();
                }
                if (SubID == "0" && B1_4 == "Y")
                {
                    SB2.Append(s2[0]);
                    SB2.Replace("<!--分类编号-->", B);
                    SB2.Replace("<!--分类名称-->", B1_1);
                    string ck = "";
                    if (pnx.IsIN(B, TreeID1) == "Y") { ck = " checked "; }
                    SB2.Replace("<!--分类选择-->", ck);
                    // Children are appended directly after their parent row, so the list comes out
                    // depth-first.
                    SB2.Append(D1_1_5_2(NBHM2, B, 0, TreeID1));
                    SB.Append(SB2);
                    SB2.Length = 0;
                }
            }
            Response.Write(SB);
            Response.Write(s2[2]);
            Response.Write(s1[2]);
            web_end();
        }
        /// <summary>
        /// Recursively renders all visible descendants of category ID using row template HTM1. The
        /// full id list is rescanned on every call, so cost grows with the number of ids times the
        /// number of visited nodes. W is the spacer width in pixels. It grows by 16 once per call
        /// when the first child is found, so a root call with W=0 indents children by 16 and
        /// grandchildren by 32. The recursion has no depth limit, so SubID links must form a tree.
        /// </summary>
        string D1_1_5_2(string HTM1, string ID, int W, string TreeID)
        {
            StringBuilder MB = new StringBuilder();
            StringBuilder MB2 = new StringBuilder();
            string I;
            string B1_1 = "";
            string B1_4 = "";
            string SubID = "";
            string img;
            int b = 0;

            string Mark = pnx.NB_All_ID(M1_1);
            foreach (string T in Mark.Split(','))
            {
                B1_1 = "";
                B1_4 = "";
                SubID = "";
                I = T.ToString();
                if (Application["NB_Read_" + I + "_B1_1"] != null)
                {
                    B1_1 = Application["NB_Read_" + I + "_B1_1"].ToString();
                    B1_4 = Application["NB_Read_" + I + "_B1_4"].ToString();
                    SubID = Application["NB_Read_" + I + "_SubID"].ToString();
                }
                if (SubID == ID && B1_4 == "Y")
                {
                    // The b guard makes W grow only once per level, even when several siblings
                    // match.
                    if (b < 1) { W = W + 16; b = b + 1; }
                    MB2.Append(HTM1);
                    MB2.Replace("<!--分类编号-->", I);
                    MB2.Replace("<!--分类名称-->", B1_1);
                    string ck = "";
                    if (pnx.IsIN(I, TreeID) == "Y") { ck = " checked "; }
                    MB2.Replace("<!--分类选择-->", ck);
                    img = "<img src=img/temp.gif width=" + W + " height=1>";
                    MB2.Replace("<!--空格宽度-->", img);
                    // The child's own subtree is rendered with the already-increased W and placed
                    // right after the child row.
                    MB2.Append(D1_1_5_2(HTM1, I, W, TreeID));
                    MB.Append(MB2);
                    MB2.Length = 0;
                }
            }
            return MB.ToString();
        }
        /// <summary>
        /// Saves the posted subscription list. If pnx.User_HY does not return "Y" for the login,
        /// pnx.GoTo sends the user to the login action. Otherwise the posted "ID" value replaces
        /// the user's B1_ID in P_QZ_B4: an existing row is updated, and a new one is inserted if
        /// none exists.
        /// </summary>
        void D1_1_5_3()
        {
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }
            string SQL;
            string STR = "";
            STR = pnx.cf("ID");
            SQL = "select B4_ID from P_QZ_B4 where U1_1='" + SqlQuote(LoginName) + "'";
            if (pnx.CkDB(SQL) == "Y")
            {
                SQL = "update P_QZ_B4 set B1_ID='" + SqlQuote(STR) + "' where U1_1='" + SqlQuote(LoginName) + "'";
                pnx.WriteDB(SQL);
                // Dropping the cached sidebar makes My_BBS rebuild it from the new list the next
                // time the tree frame loads; the insert branch does the same.
                Session.Remove("MyNB");
            }
            else
            {
                SQL = "insert into P_QZ_B4(B1_ID,U1_1) values('" + SqlQuote(STR) + "','" + SqlQuote(LoginName) + "')";
                pnx.WriteDB(SQL);
                Session.Remove("MyNB");
            }
            pnx.GoTo("MelreLix.aspx?A=D1_1_5");
        }
        #endregion
        #region  树形导航
        /// <summary>
        /// Left tree frame. base target=main makes links open in the main frame of the D1_1_Y
        /// frameset. The method writes JavaScript globals for the login name (JavaScript-encoded)
        /// and membership flag, then fills template "1" with the user's profile fields, level, a
        /// countdown to the next claimable bonus, the subscribed boards and the category tree.
        /// </summary>
        void D1_1_tree()
        {
            Response.Write("<base target=main>");
            Response.Write("<script src=bbs/js/x.js></script>");
            pnx.JsCo();
            Response.Write("<script>GoToBack='melreLix.aspx'</script>");
            Response.Write("<script>LoginName='" + HttpUtility.JavaScriptStringEncode(LoginName) + "'</script>");
            Response.Write("<script>HY='" + pnx.User_HY(LoginName, "") + "'</script>");

            int wZ = 0; int k = 0; int xj = 0;
            // Returns the level; k receives the level score and xj the upgrade score, shown as
            // "等级分" and "升级级分".
            wZ = pnx.User_Lev(LoginName, ref k, ref xj);

            // Application["NB_Tree_" + M1_1] is read at the end without a null check, so it must
            // be populated by the time that line runs.
            pnx.NB_Tree(M1_1);
            string FaceImg = pnx.User_Face(pnx.User_Read(LoginName, "U1_10"), pnx.User_Read(LoginName, "U1_20"), pnx.User_Read(LoginName, "U1_21"), pnx.User_Read(LoginName, "U1_22"));
            StringBuilder SB = new StringBuilder();
            SB.Append(pnx.ReadMB(M1_1, "1", "M1_5"));
            SB.Replace("<!--帐号-->", HttpUtility.HtmlEncode(LoginName));
            SB.Replace("<!--发贴总数-->", pnx.User_Read(LoginName, "U1_14"));
            SB.Replace("<!--精华总数-->", pnx.User_Read(LoginName, "U1_15"));
            SB.Replace("<!--积分-->", pnx.User_Read(LoginName, "U1_16"));
            SB.Replace("<!--专家分-->", pnx.User_Read(LoginName, "U1_17"));
            SB.Replace("<!--被删贴数-->", pnx.User_Read(LoginName, "U1_18"));
            SB.Replace("<!--信用值-->", pnx.User_Read(LoginName, "U1_19"));
            SB.Replace("<!--头像-->", FaceImg);
            SB.Replace("<!--在线积分-->", pnx.User_Read(LoginName, "U1_24"));
            SB.Replace("<!--积分池-->", pnx.User_Read(LoginName, "U1_26"));
            SB.Replace("<!--银砂-->", pnx.User_Read(LoginName, "U1_27"));
            SB.Replace("<!--金砂-->", pnx.User_Read(LoginName, "U1_28"));
            SB.Replace("<!--总存款-->", pnx.User_Read(LoginName, "U1_29"));
            SB.Replace("<!--冻结款-->", pnx.User_Read(LoginName, "U1_30"));
            SB.Replace("<!--累计支出-->", pnx.User_Read(LoginName, "U1_31"));
            SB.Replace("<!--等级分-->", k.ToString());
            SB.Replace("<!--升级级分-->", xj.ToString());
            SB.Replace("<!--等级-->", wZ.ToString());
            SB.Replace("<!--等级称号-->", pnx.User_LevTxt(wZ, pnx.B15_Read(pnx.User_Read(LoginName, "U1_34"), "B15_4")));
            // The raw field is mapped by string replacement, "1" to 男 and "2" to 女.
            SB.Replace("<!--性别-->", pnx.User_Read(LoginName, "U1_9").Replace("1", "男").Replace("2", "女"));
            SB.Replace("<!--邮箱-->", pnx.User_Read(LoginName, "U1_5"));
            SB.Replace("<!--注册时间-->", pnx.User_Read(LoginName, "U1_4"));
            SB.Replace("<!--上次活动时间-->", pnx.User_Read(LoginName, "U1_6"));
            SB.Replace("<!--上次登陆IP-->", pnx.User_Read(LoginName, "U1_7"));
            // Login mode "Y" is shown as 隐身 (hidden) and "N" as 普通 (normal).
            SB.Replace("<!--登陆方式-->", pnx.User_Read(LoginName, "U1_8").Replace("Y", "隐身").Replace("N", "普通"));
            SB.Replace("<!--组织帮派-->", pnx.B15_Read(pnx.User_Read(LoginName, "U1_34"), "B15_1"));
            DateTime nowTime = System.DateTime.Now;
            DateTime nowTime2;
            int aa;
            string lz = "";
            // U1_25 holds the last claim time; when it is empty, exactly one day ago is used, so
            // the claim button shows at once. The value must be parseable by Convert.ToDateTime,
            // or a FormatException is thrown.
            string nowTime3 = pnx.User_Read(LoginName, "U1_25");
            if (nowTime3 == "")
            {
                nowTime3 = nowTime.AddDays(-1).ToString();
            }
            nowTime2 = System.Convert.ToDateTime(nowTime3);
            TimeSpan ts = nowTime - nowTime2;
            // Whole elapsed minutes, truncated by the cast; the countdown is 1440 minus that.
            // Example: last claim 10:00, now 13:30 gives 210 elapsed and 1230 minutes shown; at
            // 1440 or more elapsed, aa is 0 or less and the claim form is shown instead.
            aa = (int)ts.TotalMinutes;
            aa = 1440 - aa;
            if (aa > 0)
            {
                lz = aa.ToString() + "分钟";
                SB.Replace("<!--时间距离-->", lz);

            }
            else
            {
                // The form posts A=D1_1_7 to AspxOS_User.aspx into the main frame; clicking it
                // also reloads this tree frame.
                lz = "<table cellspacing=0 cellpadding=0><form name=LZ method=post action='AspxOS_User.aspx' target=main onclick=window.location.reload()><tr><td><input type=submit value='领取积分' class=BTZH></td></tr><input type=hidden name=A value='D1_1_7'></form></table>";
                SB.Replace("<!--时间距离-->", lz);
            }

            SB.Replace("<!--我感兴趣的-->", My_BBS());
            SB.Replace("<!--目录树-->", Application["NB_Tree_" + M1_1].ToString());
            Response.Write(SB);
        }

        /// <summary>
        /// Builds and caches the "我感兴趣的版块" sidebar in Session["MyNB"]. The cache is rebuilt when it
        /// is empty or shorter than 200 characters. The fixed header and footer alone exceed 200
        /// characters, so once built the cache is reused until D1_1_5_3 removes it. The
        /// StringBuilder itself is stored, and ToString is applied on return.
        /// </summary>
        string My_BBS()
        {
            if (Session["MyNB"] == null) Session["MyNB"] = "";
            string NB = Session["MyNB"].ToString();
            if (NB == "" || NB.Length < 200)
            {
                string B1_2 = "";
                string ID = "";
                string A1 = "";
                string SQL;
                string NB_SUM;
                StringBuilder STRB = new StringBuilder();
                STRB.Append("<table cellspacing=0 cellpadding=1 class=MyBBS_TB>");
                STRB.Append("<tr><td class=MyBBS_TD><img align=absmiddle ID=PM01 src=bbs/img/line_2.gif onclick=X('M01') ><span onmouseover=this.className='c' onmouseout=this.className='co' onclick=X('M01') >我感兴趣的版块</span></td></tr>");
                STRB.Append("<tr><td class=MyBBS_TD ID=M01 style=display:none>");
                STRB.Append("<table cellspacing=0 cellpadding=1 class=MyBBS_TB2>");
                STRB.Append("<tr><td class=MyBBS_TD2><img src=img/temp.gif width=16 height=1><img align=absmiddle src=bbs/img/line_0.gif><a href=MelreLix.aspx?A=D1_1_5>配置我的版块</a></td></tr>");

                NB_SUM = pnx.NB_All_ID(M1_1);
                SQL = "select B1_ID from P_QZ_B4 where U1_1='" + SqlQuote(LoginName) + "'";
                A1 = pnx.GetDB(SQL, "B1_ID");
                // With no saved row or an empty B1_ID, only the "配置我的版块" link is listed.
                if (A1 != "")
                {
                    foreach (string A2 in A1.Split(','))
                    {
                        ID = A2.ToString();
                        B1_2 = pnx.NB_Get(M1_1, ID, "B1_1");
                        pnx.NB_Get(M1_1, ID, "SubID");

                        // Saved ids that are no longer in the full category list are skipped, so
                        // deleted boards drop out of the sidebar.
                        if (pnx.IsIN(ID, NB_SUM) == "Y")
                        {
                            STRB.Append("<tr><td class=MyBBS_TD2><img src=bbs/img/temp.gif width=16 height=1><img align=absmiddle src=bbs/img/line_0.gif><a href=MelreLix.aspx?A=D1_2&T=" + ID + "&ST=0 >" + B1_2 + "</a></td></tr>");
                        }
                    }

                }
                STRB.Append("</table>");
                STRB.Append("</td><tr>");
                STRB.Append("</table>");
                Session["MyNB"] = STRB;
            }
            return Session["MyNB"].ToString();
        }
        #endregion
        #region 首页分类
        /// <summary>
        /// Setting "9_26" chooses the home layout. "1" and "3" write nothing, and an empty or
        /// unknown value falls back to index_0.
        /// </summary>
        void index()
        {
            string JS = pnx.GetSet("9_26");
            switch (JS)
            {
                case "0":
                    index_0();
                    break;
                case "1":
                    break;
                case "2":
                    index_2();
                    break;
                case "3":
                    break;
                case "4":
                    index_4();
                    break;
                default:
                    index_0();
                    break;
            }
        }
        /// <summary>
        /// Breadcrumb for the current category. Only community "B" produces output. TreeID "0"
        /// gives the home link; any other id links to D1_2 with the name from
        /// Application["NB_Read_&lt;id&gt;_B1_1"]. If that name is missing,
        /// StringBuilder.Append(object) adds nothing and the link text is empty.
        /// </summary>
        string GetYourWZ(string TreeID)
        {
            StringBuilder MB = new StringBuilder();
            switch (M1_1)
            {
                case "B":
                    if (TreeID == "0")
                    {
                        MB.Append("<a href=MelreLix.aspx?A=index><span class=NowNB>社区首页</a>");
                    }
                    else
                    {
                        MB.Append("<a href=MelreLix.aspx?A=D1_2&T=" + TreeID + "&ST=0><span class=NowNB>");
                        MB.Append(HttpContext.Current.Application["NB_Read_"+TreeID+"_B1_1"]);
                        MB.Append("</a>");
                    }
                    break;
            }
            return MB.ToString();
        }
        
        /// <summary>
        /// Home layout. It collects site statistics, fills template "32" and splits it on
        /// "&lt;!--根类显示--&gt;". The middle section, built by index_0_0, is cached in
        /// Application["BBS_index_0"] and rebuilt when the timestamp in "BBS_index_0_Ref" is more
        /// than 30 seconds old. web_head must come before the MB_Menu replacement below.
        /// </summary>
        void index_0()  //原创类型判断
        {
            Auto_Do();
            pnx.User_WZ(LoginName, M1_1, "32");
            web_head("32");
            pnx.JsCo();

            int outtime;
            DateTime NowDate = System.DateTime.Now;
            DateTime appTime;
            string TZSum, TSum;
            string Ymp = "";
            int statS = 0; int statUser = 0;
            int statHour = 0; int statTop = 0;

            pnx.User_WZ(M1_1, ref statS, ref statUser, ref statHour, ref statTop, ref Ymp);
            pnx.B10_Up("0", statS, "U");
            pnx.B10_Up("1", statUser, "U");

            string topHourU = "0", topHourUD = "", topHourUM = "", topHourUY = "";
            pnx.B10_Read("2", ref topHourU, ref topHourUY, ref topHourUM, ref topHourUD);

            string topDayU = "0", topDayUD = "", topDayUM = "", topDayUY = "";
            pnx.B10_Read("0", ref topDayU, ref topDayUY, ref topDayUM, ref topDayUD);

            // Snapshot of record "0" before the same variables are overwritten by reading record
            // "1". Record "0" fills "网站最高日在线" and record "1" fills "最高日在线".
            string topDayA = topDayU, topDayAD = topDayUD, topDayAM = topDayUM, topDayAY = topDayUY;

            pnx.B10_Read("1", ref topDayU, ref topDayUY, ref topDayUM, ref topDayUD);

            string CreateDate_Y = "", CreateDate_M = "", CreateDate_D = "";
            pnx.B10_Read(ref CreateDate_Y, ref CreateDate_M, ref CreateDate_D);
            string CreateDate = CreateDate_Y + "年" + CreateDate_M + "月" + CreateDate_D + "日";

            string TodaySum = pnx.B10_Read("2", NowDate);
            string YesterdaySum = pnx.B10_Read("2", NowDate.AddDays(-1));

            string HY_new = pnx.B14_Read("0", "B14_2");
            string HYSum_T = pnx.B13_Read("4");

            TZSum = pnx.B13_Read("1");
            TSum = pnx.B13_Read("2");

            JsMenu(LoginName);
            StringBuilder SB = new StringBuilder();
            SB.Append(pnx.ReadMB(M1_1, "32", "M1_5"));
            SB.Replace("<!--主题总数-->", TZSum);
            SB.Replace("<!--帖子总数-->", TSum);
            SB.Replace("<!--会员总数-->", HYSum_T);
            SB.Replace("<!--最新会员-->", HY_new);
            string topHourUM1 = "";
            // A record date is formatted only when its year is non-empty; otherwise the date
            // marker is cleared.
            if (topHourUY != "") { topHourUM1 = topHourUY + "年" + topHourUM + "月" + topHourUD + "日"; }
            SB.Replace("<!--最高日发贴-->", topHourU);
            SB.Replace("<!--最高日发贴发生时间-->", topHourUM1);
            string topDayU1 = "";
            if (topDayUY != "") { topDayU1 = topDayUY + "年" + topDayUM + "月" + topDayUD + "日"; }
            SB.Replace("<!--最高日在线-->", topDayU);
            SB.Replace("<!--最高日在线发生时间-->", topDayU1);
            string topDayA1 = "";
            if (topDayAY != "") { topDayA1 = topDayAY + "年" + topDayAM + "月" + topDayAD + "日"; }
            SB.Replace("<!--网站最高日在线-->", topDayA);
            SB.Replace("<!--网站最高日在线发生时间-->", topDayA1);
            SB.Replace("<!--开始统计日-->", CreateDate);
            SB.Replace("<!--今日发贴-->", TodaySum);
            SB.Replace("<!--昨日发贴-->", YesterdaySum);
            SB.Replace("<!--我感兴趣的栏目-->", pnx.NB_List_My(M1_1, LoginName));
            SB.Replace("<!--你的位置-->", GetYourWZ("0"));
            SB.Replace("<!--友情链接-->", pnx.GetLink("1"));
            SB.Replace("<!--区公用代码-->", MB_Menu);
            SB.Replace("<!--树形导航-->", pnx.NB_List(M1_1, "0", LoginName));

            System.Text.RegularExpressions.Regex NBHM = new System.Text.RegularExpressions.Regex("<!--根类显示-->");
            string[] s1 = NBHM.Split(SB.ToString());
            // Fewer than two parts means the marker is absent, so an error message is written and
            // the response ends. s1[2] is used later as well, so the marker must appear twice.
            if (s1.Length < 2)
            {
                Response.Write("<center><table width=100%><td align=center height=600 style=color:#f00;font-size=16;font-weight:900>");
                Response.Write("没有发现可用模版！");
                Response.Write("请确信数据库中有模版资料。");
                Response.Write("</td></table></center>");
                Response.End();
            }
            SB.Length = 0;

            SB.Append("<table width=100% cellpadding=0 cellspacing=0>");
            SB.Append("<tr><td></td></tr><form name=SH method=post action=MelreLix.aspx>");
            SB.Append("<input type=hidden name=Search><input type=hidden name=ST><input type=hidden name=TT><input type=hidden name=A value='D1_2'>");
            SB.Append("<input type=hidden name=T value=0>");
            SB.Append("</form>");
            SB.Append("</table>");
            SB.Append(s1[0]);

            // The first request after the application starts seeds the timestamp; writes are
            // wrapped in Application.Lock/UnLock.
            if (Application["BBS_index_0_Ref"] == null)
            {
                Application.Lock();
                Application["BBS_index_0_Ref"] = NowDate;
                Application.UnLock();

            }
            appTime = System.Convert.ToDateTime(Application["BBS_index_0_Ref"].ToString());
            // Example: timestamp 12:00:00 and a request at 12:00:31 give 31 seconds, which exceeds
            // 30, so the cached block is removed, the timestamp is reset and the block is rebuilt
            // below.
            outtime = (int)(NowDate - appTime).TotalSeconds;
            if (outtime > 30)
            {
                Application.Lock();
                Application.Remove("BBS_index_0");
                Application["BBS_index_0_Ref"] = NowDate;
                Application.UnLock();
            }
            if (Application["BBS_index_0"] == null)
            {
                Application.Lock();
                // The stored value is the StringBuilder returned by index_0_0; it is appended to
                // each later response until it is removed.
                Application["BBS_index_0"] = index_0_0(s1[1].ToString());
                Application.UnLock();
            }
            SB.Append(Application["BBS_index_0"]);
            SB.Append(s1[2]);
            Response.Write(SB);

            Response.Write("<script>window.focus();</script>");
            web_end();
        }
        /// <summary>
        /// Renders every root category that has SubID "0", B1_3 "Y" and B1_4 "Y". HTM1 is split on
        /// "&lt;!--子类显示--&gt;": s1[0] is the root header, s1[1] the child-row template passed to
        /// index_0_1, and s1[2] the root footer. The StringBuilder is returned as object so it can
        /// go straight into Application state.
        /// </summary>
        object index_0_0(string HTM1)
        {
            string ID;
            string B1_1 = "";
            string B1_3 = "";
            string B1_4 = "";
            string SubID = "";
            string id;
            StringBuilder MB = new StringBuilder();
            StringBuilder MB2 = new StringBuilder();

            System.Text.RegularExpressions.Regex NBHM = new System.Text.RegularExpressions.Regex("<!--子类显示-->");
            string[] s1 = NBHM.Split(HTM1);
            id = s1[1].ToString();
            string NB_SUM = pnx.NB_All_ID(M1_1);
            foreach (string T in NB_SUM.Split(','))
            {
                ID = T.ToString();
                SubID = pnx.NB_Get(M1_1, ID, "SubID");
                B1_1 = pnx.NB_Get(M1_1, ID, "B1_1");
                B1_3 = pnx.NB_Get(M1_1, ID, "B1_3");
                B1_4 = pnx.NB_Get(M1_1, ID, "B1_4");

                if (SubID == "0" && B1_3 == "Y" && B1_4 == "Y")
                {
                    MB2.Append(s1[0]);
                    string idname = ""; pnx.NB_Admin(M1_1, ID, ref idname);
                    MB2.Replace("<!--根类编号-->", ID);
                    MB2.Replace("<!--根类名称-->", B1_1);
                    MB2.Replace("<!--版主名单-->", idname);
                    MB2.Append(index_0_1(ID, id));
                    MB2.Append(s1[2]);
                    MB.Append(MB2);
                    MB2.Length = 0;
                }
            }
            return MB;
        }
        /// <summary>
        /// Renders the visible descendants of category ID. The row template HTM1 is split on
        /// "&lt;!--图标代码--&gt;", and s1[1] is the icon snippet holding "&lt;!--图标路径--&gt;". Each
        /// child row is s1[0] plus the icon marker plus s1[2], filled with the child's counts,
        /// moderators and latest post. Recursion follows each visible child, so grandchildren
        /// appear flat right after their parent. A child with B1_3 or B1_4 not "Y" is skipped along
        /// with its whole subtree.
        /// </summary>
        string index_0_1(string ID, string HTM1)
        {
            string id;
            string B1_1 = "";
            string B1_4 = "";
            string B1_3 = "";
            string SubID = "";
            string idname = "";
            string B1_10 = "0";
            string B1_11 = "0";
            string B1_12 = "0";
            string idc = "";

            string id1 = "";
            StringBuilder MB = new StringBuilder();
            StringBuilder MB2 = new StringBuilder();
            StringBuilder MB3 = new StringBuilder();

            System.Text.RegularExpressions.Regex NBHM = new System.Text.RegularExpressions.Regex("<!--图标代码-->");
            string[] s1 = NBHM.Split(HTM1);
            MB2.Append(s1[1]);

            string NB_SUM = pnx.NB_All_ID(M1_1);
            foreach (string T in NB_SUM.Split(','))
            {
                id = T.ToString();
                SubID = pnx.NB_Get(M1_1, id, "SubID");
                if (SubID == ID)
                {
                    B1_1 = pnx.NB_Get(M1_1, id, "B1_1");
                    B1_3 = pnx.NB_Get(M1_1, id, "B1_3");
                    B1_4 = pnx.NB_Get(M1_1, id, "B1_4");
                    if (B1_3 == "Y" && B1_4 == "Y")
                    {
                        MB3.Append(s1[0]);
                        // The marker is put back so it can be replaced either by the filled icon
                        // HTML or by nothing.
                        MB3.Append("<!--图标代码-->");
                        MB3.Append(s1[2]);

                        pnx.NB_Admin(M1_1, id, ref idname);
                        B1_10 = pnx.NB_Get(M1_1, id, "B1_10");
                        B1_11 = pnx.NB_Get(M1_1, id, "B1_11");
                        B1_12 = pnx.NB_Get(M1_1, id, "B1_12");
                        pnx.NBT_Get(id, "B_7", ref idc, ref id1);
                        if (idc == "Y")
                        {
                            MB2.Replace("<!--图标路径-->", id1);
                            MB3.Replace("<!--图标代码-->", MB2.ToString());
                            // Replace changed MB2 in place, so it is reset to the untouched
                            // snippet; otherwise the next child would find no "<!--图标路径-->" and
                            // repeat the previous icon.
                            MB2.Length = 0;
                            MB2.Append(s1[1]);
                        }
                        else
                        {
                            MB3.Replace("<!--图标代码-->", "");
                        }
                        MB3.Replace("<!--子类编号-->", id);
                        MB3.Replace("<!--子类名称-->", B1_1);
                        MB3.Replace("<!--简要说明-->", pnx.NBT_Get(id, "B_4"));
                        MB3.Replace("<!--版主名单-->", idname);
                        MB3.Replace("<!--本版主题数-->", B1_10);
                        MB3.Replace("<!--本版新贴数-->", B1_12);
                        MB3.Replace("<!--本版总贴数-->", B1_11);
                        MB3.Replace("<!--新贴标题-->", pnx.NB_Get(M1_1, id, "B1_6"));
                        MB3.Replace("<!--新贴编号-->", pnx.NB_Get(M1_1, id, "B1_8"));
                        MB3.Replace("<!--新贴作者-->", pnx.NB_Get(M1_1, id, "B1_7"));
                        MB3.Replace("<!--更新时间-->", pnx.NB_Get(M1_1, id, "B1_9"));
                        MB.Append(MB3);
                        MB3.Length = 0;
                        // The full HTM1 is passed on, not the split parts, so the next level
                        // splits it again.
                        MB.Append(index_0_1(id, HTM1));
                    }
                }
            }
            return MB.ToString();
        }
        #endregion
    }
}

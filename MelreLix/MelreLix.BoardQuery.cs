/*
 * Builds a board's topic-list page by streaming HTML and script through Response.Write. D1_2A
 * gathers the user's counters, online counts, moderator name and board settings through pnx. It
 * fills the placeholders of a page template, writes helper scripts and hidden forms, and splits
 * the template at the topic-list marker. The piece between the markers goes to D1_2_1, which hands
 * off to a SQL Server or Access routine based on pnx.SelSQL(). Get_T builds the count query and
 * the paging query for a filter code ST and works out page bounds. The search, filter and
 * day-window values are kept between requests through pnx.WCK and pnx.GCK.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;
using System.Data.OleDb;

using AspxOS_Tools;

namespace MelreLix
{
    public partial class MelreLix: System.Web.UI.Page
    {
        #region 第二部分 主要函数

        #region 第一层导航 页面A=D1_2 股票区
        /// <summary>
        /// Output order matters here: header, scripts, hidden forms, template head, topic list,
        /// template tail, trailing scripts, footer. TreeID_Sub ends up inside SQL in(...) lists in
        /// Get_T, so it must already be a valid id list. B1_1 is written into the board-name
        /// placeholder.
        /// </summary>
        private void D1_2A(string TreeID, string TreeID_Sub, string B1_1)
        {
            string GG = "";
            string Name = "";
            string WB1_1="";
            int A1_1 = 0,A1_2 = 0,A1_3 = 0,A1_4 = 0;
            int U1_14 = 0, U1_16 = 0, U1_18 = 0, U1_19 = 0;
            string Search="";
            string ST = "", TT = "";
            string MyPower;
            int MyAdminLev;
            string HZ = "";


            // Writes the page header before anything else; web_end at the bottom closes the page.
            web_head("3");
            pnx.JsCo();
            pnx.User_WZ(LoginName, M1_1, TreeID);

            // These four user values are only used to build HZ through GetMyGB, which is later
            // passed to Play_XZB.
            U1_14 = Convert.ToInt32(pnx.User_Read(LoginName, "U1_14"));
            U1_16 = Convert.ToInt32(pnx.User_Read(LoginName, "U1_16"));
            U1_18 = Convert.ToInt32(pnx.User_Read(LoginName, "U1_18"));
            U1_19 = Convert.ToInt32(pnx.User_Read(LoginName, "U1_19"));
            // Fills the online counters by reference: A1_1 site, A1_2 forum, A1_3 members and A1_4
            // guests on this board, plus the online name list in Name.
            pnx.User_WZ(M1_1, TreeID, ref A1_1, ref A1_2, ref A1_3, ref A1_4, ref Name);
            // MyPower is checked against "N" in Get_T when deciding whether to force the AutoTime
            // filter.
            MyPower = pnx.User_Power(LoginName, "A4", "5");
            MyAdminLev = 0;

            //取得是否是本区版主
            string Admin = "";
            // Fills the moderator name and MyAdminLev, which stays 0 unless NB_Admin sets it; both
            // feed the template and the filtering below.
            pnx.NB_Admin(LoginName, M1_1, TreeID, ref Admin, ref MyAdminLev);//取得版主姓名
            
            //读取模版
            string B5_3 = "", B5_4 = "";
            string B5_13 = "";
            // Template choice: when the board's B_5 flag is "Y", its own text in B5_4 is the
            // template; otherwise the site template comes from ReadMB.
            pnx.NBT_Get(TreeID, "B_5", ref B5_3, ref B5_4);
            StringBuilder HTM = new StringBuilder();
            if (B5_3 == "Y")
            {
                HTM.Append(B5_4);
            }
            else
            {
                HTM.Append(pnx.ReadMB(M1_1, "3", "M1_5"));
            }

            // Clears the values before the B_1 lookup so the template text cannot carry over if
            // NBT_Get leaves them untouched. After this block B5_4 holds the B_1 value, and that
            // is what FT_Close receives further down.
            B5_3 = "";
            B5_4 = "";
            pnx.NBT_Get(TreeID, "B_1", ref B5_3, ref B5_4);
            // The reading-condition banner is built only when B_1 has a value. B5_3 picks the tool
            // entry "B_1_"+B5_3, whose name is shown next to the B5_4 threshold.
            if (B5_3 != "")
            {
                pnx.GetTools_Name("B_1_" + B5_3, ref WB1_1, ref B5_13);
                GG = "<span class=need>本版阅读条件：[ " + WB1_1 + " ↑ " + B5_4 + " ]</span>";
            }
            //我的权限设置
            HZ = GetMyGB(U1_14, U1_16, U1_18, U1_19);

            // The placeholders are HTML comments inside the template. StringBuilder.Replace swaps
            // every occurrence, and any placeholder the template lacks is simply ignored.
            HTM.Replace("<!--本版版主-->", Admin);
            HTM.Replace("<!--本版名称-->", B1_1);
            HTM.Replace("<!--分类编号-->", TreeID);
            HTM.Replace("<!--本版广播-->", GG);
            HTM.Replace("<!--网站在线-->", A1_1.ToString());
            HTM.Replace("<!--论坛在线-->", A1_2.ToString());
            // The board total is members plus guests, so 5 members and 12 guests show 17.
            HTM.Replace("<!--本版在线-->", (A1_3 + A1_4).ToString());
            HTM.Replace("<!--在线会员-->", A1_3.ToString());
            HTM.Replace("<!--在线游客-->", A1_4.ToString());
            HTM.Replace("<!--在线名单-->", Name);
            HTM.Replace("<!--待审核数-->", SK(TreeID_Sub).ToString());
            HTM.Replace("<!--你的位置-->", GetYourWZ(TreeID));
            HTM.Replace("<!--我感兴趣的栏目-->", pnx.NB_List_My(M1_1, LoginName));//我感兴趣的栏目
            HTM.Replace("<!--区公用代码-->", MB_Menu);
            HTM.Replace("<!--树形导航-->", pnx.NB_List(M1_1, TreeID, LoginName));
            #region 权限设置
            // E(j) shows or hides element j, swaps the icon of the matching image, and posts
            // BBS_Temp with A='D1_7_1' and TD set to j without its 'E'. The post targets the
            // hidden iframe 'temp', so the reply loads without leaving the page.
            Response.Write(@"<script>function E(j){x='if('+j+'.style.display==""none""){'+j+'.style.display="""";document.images.E'+j+'.src=""bbs/img/o.gif"";}else{'+j+'.style.display=""none"";document.images.E'+j+'.src=""bbs/img/p.gif"";}';eval(x);B6_ID=j.replace('E','');T='document.all.BT_'+B6_ID+'.innerHTML=""<table width=100% bgcolor=#ffffcc><td>Loading ...</td></table>""';eval(T);BBS_Temp.A.value='D1_7_1';BBS_Temp.TD.value=B6_ID;document.BBS_Temp.target='temp';document.BBS_Temp.submit();return;}</script>");
            JsMenu(LoginName);

            // BBS_CZ refuses to run until BBS_Temp.T is set, which the form below presets to
            // TreeID. SelAll copies the All checkbox onto every B6_ID checkbox in form Lg. LookBBS
            // opens D1_4 in the same or a new window depending on the List.win radio buttons.
            // Forms Lg and List must exist in the page output for these scripts to work.
            Response.Write(@"<script>");
            Response.Write(@"function BBS_CZ(Sel)");
            Response.Write(@"{");
            Response.Write(@"T=BBS_Temp.T.value;if(T==''){alert('请选择一个版块！');return;}");
            Response.Write(@"switch(Sel)");
            Response.Write(@"{");
            Response.Write(@"case 'SendNew':");
            Response.Write(@"BBS_Temp.A.value='D1_3';BBS_Temp.SelCZ.value='SendNew';document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");
            Response.Write(@"break;");
            Response.Write(@"case 'SendXzb':");
            Response.Write(@"BBS_Temp.A.value='D1_5';document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");
            Response.Write(@"break;");
            Response.Write(@"}");
            Response.Write(@"}");
            Response.Write(@"function SelAll()");
            Response.Write(@"{");
            Response.Write(@"n=Lg.elements.length;");
            Response.Write(@"for(i=0;i<n;i++){if(Lg.elements[i].name=='B6_ID'){Lg.elements[i].checked=Lg.All.checked}}");
            Response.Write(@"}");
            Response.Write(@"function SK()");
            Response.Write(@"{");
            Response.Write(@"BBS_Temp.A.value='D2_5';document.BBS_Temp.target='Main';document.BBS_Temp.submit();return;");
            Response.Write(@"}");
            Response.Write(@"function LT(Sel)");
            Response.Write(@"{");
            Response.Write(@"BBS_Temp.A.value='D1_2';BBS_Temp.CZ.value=Sel;document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");
            Response.Write(@"}");
            Response.Write(@"function LookBBS(Sel)");
            Response.Write(@"{");
            Response.Write(@"A='_self';");
            Response.Write(@"if(List.win[0].checked==true){A='_self'}");
            Response.Write(@"if(List.win[1].checked==true){A='_blank'}");
            Response.Write(@"BBS_Temp.A.value='D1_4';BBS_Temp.TD.value=Sel;document.BBS_Temp.target=A;document.BBS_Temp.submit();return;");
            Response.Write(@"}");
            Response.Write(@"</script>");
            #endregion
            #region 模版设置区

            #region 弹窗体  查询窗体 反向隐形的窗体
            Response.Write(@"<table cellspacing=0 cellpadding=0>");
            Response.Write(@"<tr>");
            // A 1x1 frame named temp receives the background posts made by E().
            Response.Write(@"<td><iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe></td>");
            Response.Write(@"</tr>");
            // BBS_Temp carries the action code A and its parameters for every script above. SH
            // re-posts A='D1_2' with search fields filled by script.
            Response.Write(@"<form name=BBS_Temp method=post action='MelreLix.aspx'>");
            Response.Write(@"<input type=hidden name=A value=''><input type=hidden name=CZ value=''><input type=hidden name=T value='" + TreeID + @"'>");
            Response.Write(@"<input type=hidden name=TD value=''><input type=hidden name=SelCZ value=''><input type=hidden name=SelCZ_T value=''>");
            Response.Write(@"</form>");
            Response.Write(@"<form name=SH method=post action=MelreLix.aspx>");
            Response.Write(@"<input type=hidden name=Search><input type=hidden name=ST><input type=hidden name=TT><input type=hidden name=A value='D1_2'>");
            Response.Write(@"<input type=hidden name=T>");
            Response.Write(@"</form>");
            Response.Write(@"</table>");
            #endregion
            #region 收藏股票的过滤
            string FT;

            // When FT_Close returns "N", a stylesheet rule hides every element of class FT.
            FT = FT_Close(TreeID, B5_4, MyPower, MyAdminLev);//取得收藏过滤
            if (FT == "N")
            {
                Response.Write(@"<style>.FT{display:none}</style>");
            }
            #endregion

            #region 上次查询位置记录
            // Search and TT are read with pnx.cf, but ST is read with pnx.ck. If any of the three
            // arrived, all three are saved with pnx.WCK; otherwise all three come back from
            // pnx.GCK, so paging through results keeps the last filter.
            Search = pnx.cf("Search");
            ST = pnx.ck("ST");
            TT = pnx.cf("TT");//保存上次查询的数据
            if (Search != "" || ST != "" || TT != "")
            {
                pnx.WCK("pnx.Search", Search, 0.04);
                pnx.WCK("pnx.ST", ST, 0.04);
                pnx.WCK("pnx.TT", TT, 0.04);
            }
            else
            {
                Search = pnx.GCK("pnx.Search");
                ST = pnx.GCK("pnx.ST");
                TT = pnx.GCK("pnx.TT");
            }
            // With no day window, TT is "30"; Get_T turns it into an integer for filter codes 1,
            // 10 and 11.
            if (TT == "")
            {
                TT = "30";
            }
            #endregion

            string[] HTM3;
            System.Text.RegularExpressions.Regex HTM2R;
            // The template needs the topic-list marker at least twice. For example,
            // "head<!--主题列表-->row<!--主题列表-->tail" splits into three parts: head and tail are
            // written around the list, and row goes to D1_2_1. Any parts after the third are
            // dropped.
            HTM2R = new System.Text.RegularExpressions.Regex("<!--主题列表-->");
            HTM3 = HTM2R.Split(HTM.ToString());
            if (HTM3.Length < 3)
            {
                Response.Write(@"<center><table width=100%><td align=center height=600 style=color:#f00;font-size=16;font-weight:900>");
                Response.Write(@"没有发现可用模版！");
                Response.Write(@"请确信数据库中有模版资料。");
                Response.Write(@"</td></table></center>");
                // Response.End stops the request, so the array indexes below are never reached
                // with fewer than three parts.
                Response.End();
            }

            Response.Write(HTM3[0]);
            D1_2_1(ST, Search, TT, TreeID, TreeID_Sub, HTM3[1].ToString(), MyPower, MyAdminLev);
            Response.Write(HTM3[2]);
            #region 过滤条件选择初始化和JS窗体
            Response.Write(@"<script>");
            // Each value is JavaScript-string-encoded before it is placed in the script. The
            // script restores the search form SH_1 and selects its option by ST: '1' picks the
            // first option, '10' the second, and any other value leaves the select as it is.
            Response.Write(@"Sel='" + HttpUtility.JavaScriptStringEncode(ST) + @"';SH.T.value='" + HttpUtility.JavaScriptStringEncode(TreeID) + @"';SH_1.Search.value='" + HttpUtility.JavaScriptStringEncode(Search) + @"';SH_1.TT.value='" + HttpUtility.JavaScriptStringEncode(TT) + @"';");
            Response.Write(@"switch(Sel)");
            Response.Write(@"{");
            Response.Write(@"case '1':");
            Response.Write(@"document.SH_1.Sel.options[0].selected=true;");
            Response.Write(@"break;");
            Response.Write(@"case '10':");
            Response.Write(@"document.SH_1.Sel.options[1].selected=true;");
            Response.Write(@"break;");
            Response.Write(@"}");
            Response.Write(@"</script>");

            Play_XZB(TreeID, GG, HZ);
            Response.Write(@"<script>window.focus();</script>");
            #endregion
            #endregion
            web_end();
        }
        //----------------------------------------------------
        private void D1_2_1(string ST, string Search, string TT, string TreeID, string TreeID_Sub, string HTM1, string MyPower, int MyAdminLev)
        {
            // "0" runs the SQL Server path and "1" the Access path; any other value writes no
            // topic list.
            string SelSQL = pnx.SelSQL();
            switch (SelSQL)
            {
                case "0":
                    D1_2_1_SQL(ST, Search, TT, TreeID, TreeID_Sub, HTM1, MyPower, MyAdminLev);
                    break;
                case "1":
                    D1_2_1_MDB(ST, Search, TT, TreeID, TreeID_Sub, HTM1, MyPower, MyAdminLev);
                    break;
            }
        }
        #endregion

        #region 第二层导航  方法
        /// <summary>
        /// 第二层方法  取得查询相关参数
        /// </summary>
        private void Get_T(string ST, string TreeID, string TreeID_Sub, string Search, string TT, string MyPower,
            ref string PageSQL, ref int MaxDr, ref int BeginDr, ref int EndDr, ref int MaxPage, ref int NextPage, ref int PageNum, ref int PageNo2)
        {
            // Single quotes in Search are doubled so the value stays inside the quoted SQL
            // literals below.
            if (Search != null)
            {
                Search = Search.Replace("'", "''");
            }

            int TT2 = 0, R;
            // Get_B5_TB gives the highest P_QZ_B5_n table index, and the loops run from 0 through
            // it inclusive. For example, 2 yields P_QZ_B5_0, _1 and _2 joined by two " union ".
            int B5_Number = Get_B5_TB();
            string B5_10, B5_12;
            string M2;
            StringBuilder SB = new StringBuilder();

            // The defaults are 18 rows per page and 18 jump pages; settings 9_12 and 9_13 override
            // them further down when they are non-empty.
            PageNo2 = 18;
            PageNum = 18;
            B5_10 = "";
            B5_12 = "";
            pnx.NBT_Get(TreeID, "B_10", ref B5_10, ref B5_12);
            // When B_10 holds a minute count, the user is not in the B5_12 list, and MyPower is
            // "N", the filter is forced to AutoTime. That case lists only topics whose B6_1 is
            // more than B5_10 minutes in the past.
            if (B5_10 != "" && pnx.IsIN(LoginName, B5_12) == "N" && MyPower == "N")
            {
                ST = "AutoTime";
            }
            // Each case sets M2 to a count query and PageSQL to a query body that starts at the
            // column list. The caller adds the select keyword and any row limit. The default case
            // matches case "0".
            switch (ST)
            {
                case "AutoTime":
                    // The current server time is inserted as a quoted literal, and DateDiff
                    // compares against it in minutes ("n") or days ("d").
                    M2 = "select count(B6_ID) as c from P_QZ_B3 where (B6_7='1' or B6_7='2') and DateDiff(\"n\",B6_1,'" + System.DateTime.Now + "')>" + B5_10 + " and B1_ID in(" + TreeID_Sub + ")";
                    PageSQL = " B6_ID from P_QZ_B3 where (B6_7='1' or B6_7='2') and DateDiff(\"n\",B6_1,'" + System.DateTime.Now + "')>" + B5_10 + " and B1_ID in(" + TreeID_Sub + ") order by B6_7 Desc,B6_2 DESC";
                    break;
                case "0":
                    M2 = "select count(B6_ID) as c from P_QZ_B3 where  (B6_7='1' or B6_7='2') and B1_ID in(" + TreeID_Sub + ")";
                    PageSQL = " B6_ID from P_QZ_B3 where (B6_7='1' or B6_7='2')  and B1_ID in(" + TreeID_Sub + ")  order by B6_7 Desc,B6_2 DESC";
                    break;
                case "1":
                    TT2 = Convert.ToInt32(TT);
                    M2 = "select count(B6_ID) as c from P_QZ_B3 where B6_7<>'0' and B6_7<>'5' and B1_ID in(" + TreeID_Sub + ") and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<" + TT2 + " and B6_14 like '%" + Search + "%'";
                    PageSQL = " B6_ID from P_QZ_B3 where B6_7<>'0' and B6_7<>'5' and B1_ID in(" + TreeID_Sub + ") and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<" + TT2 + " and B6_14 like '%" + Search + "%' order by B6_7 Desc,B6_1 DESC";
                    break;
                case "2":
                    M2 = "select count(B6_ID) as c from P_QZ_B3 where U1_1='" + Search + "' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<365 ";
                    PageSQL = " B6_ID from P_QZ_B3 where U1_1='" + Search + "' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<365  order by B6_7 Desc,B6_2 DESC";
                    break;
                case "3":
                    M2 = "select count(B6_ID) as c from P_QZ_B3 where B6_7<>'0' and B6_7<>'5' and U1_1='" + Search + "' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<90 ";
                    PageSQL = " B6_ID from P_QZ_B3 where B6_7<>'0' and B6_7<>'5' and U1_1='" + Search + "' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<90 order by B6_7 Desc,B6_2 DESC";
                    break;
                case "4":
                    // Codes 4, 10 and 11 search across every P_QZ_B5_n table. Each sub-select
                    // carries an @TopN placeholder that is replaced at the end of Get_T, and the
                    // matching ids are then looked up in P_QZ_B3.
                    SB.Length = 0;
                    for (int ii = 0; ii <= B5_Number; ii++)
                    {
                        SB.Append(" select count(*) as c from P_QZ_B5_" + ii + " where SubID='1' and U1_1='" + Search + "' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<90");
                        if (ii < B5_Number)
                        {
                            SB.Append(" union ");
                        }
                    }
                    M2 = SB.ToString();
                    SB.Length = 0;
                    for (int ii = 0; ii <= B5_Number; ii++)
                    {
                        SB.Append(" select top @TopN B6_ID from P_QZ_B5_" + ii + " where B6_7<>'0' and B6_7<>'5' and SubID='1' and U1_1='" + Search + "' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<90  Order by B6_ID DESC");
                        if (ii < B5_Number)
                        {
                            SB.Append(" union ");
                        }
                    }

                    PageSQL = " B6_ID from P_QZ_B3 where B6_7<>'0' and B6_7<>'5' and  B6_ID in(" + SB.ToString() + ")  order by B6_1 DESC";
                    break;

                case "5":
                    M2 = "select count(B6_ID) as c from P_QZ_B3 where B6_7<>'0' and B6_7<>'5' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<3 ";
                    PageSQL = " B6_ID from P_QZ_B3 where B6_7<>'0' and B6_7<>'5' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<3 order by B6_ID DESC";
                    break;
                case "6":
                    M2 = "select count(B6_ID) as c from P_QZ_B3 where B6_7<>'0' and B6_7<>'5' and DateDiff(\"n\",B6_2,'" + System.DateTime.Now + "')<1440 and B6_3_2>0 ";
                    PageSQL = " B6_ID from P_QZ_B3 where B6_7<>'0' and B6_7<>'5' and DateDiff(\"n\",B6_2,'" + System.DateTime.Now + "')<1440 and B6_3_2>0 order by B6_2 DESC";
                    break;
                case "7":
                    M2 = "select count(B6_ID) as c from P_QZ_B3 where B6_10='1' ";
                    PageSQL = " B6_ID from P_QZ_B3 where B6_10='1'  order by B6_7 Desc,B6_2 DESC";
                    break;
                case "8":
                    M2 = "select count(B6_ID) as c from P_QZ_B3 where B6_10='2' ";
                    PageSQL = " B6_ID from P_QZ_B3 where B6_10='2' order by B6_7 Desc,B6_2 DESC";
                    break;
                case "9":
                    // Code 9 is the only filter that reads P_QZ_B2, listing rows whose B6_7 is
                    // '0'.
                    M2 = "select count(B6_ID) as c from P_QZ_B2 where B6_7='0' ";
                    PageSQL = " B6_ID from P_QZ_B2 where  B6_7='0' order by B6_7 Desc,B6_1 DESC";
                    break;
                case "10":
                    TT2 = Convert.ToInt32(TT);
                    SB.Length = 0;
                    for (int ii = 0; ii <= B5_Number; ii++)
                    {
                        SB.Append(" select count(B6_ID) as c from P_QZ_B5_" + ii + " where U1_1='" + Search + "' and B6_7<>'0' and B6_7<>'5' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<" + TT2);
                        if (ii < B5_Number)
                        {
                            SB.Append(" union ");
                        }
                    }
                    M2 = SB.ToString();
                    // TT is converted again here with the same result as before.
                    TT2 = Convert.ToInt32(TT);
                    SB.Length = 0;
                    for (int ii = 0; ii <= B5_Number; ii++)
                    {
                        SB.Append(" select top @TopN B6_ID from P_QZ_B5_" + ii + " where B6_7<>'0' and B6_7<>'5' and U1_1='" + Search + "' and (B6_7='1' or B6_7='2' ) and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<" + TT2 + "  Order by B6_ID DESC");
                        if (ii < B5_Number)
                        {
                            SB.Append(" union ");
                        }
                    }
                    PageSQL = " B6_ID from P_QZ_B3 where  B6_ID in(" + SB.ToString() + ")  order by B6_7 Desc,B6_2 DESC";
                    break;
                case "11":
                    TT2 = Convert.ToInt32(TT);
                    SB.Length = 0;
                    for (int ii = 0; ii <= B5_Number; ii++)
                    {
                        SB.Append(" select count(B6_ID) as c from P_QZ_B5_" + ii + " where B6_7<>'0' and B6_7<>'5' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<" + TT2 + " and B6_15 like '%" + Search + "%' ");
                        if (ii < B5_Number)
                        {
                            SB.Append(" union ");
                        }
                    }
                    M2 = SB.ToString();

                    TT2 = Convert.ToInt32(TT);
                    SB.Length = 0;
                    for (int ii = 0; ii <= B5_Number; ii++)
                    {
                        SB.Append(" select top @TopN B6_ID from P_QZ_B5_" + ii + " where B6_7<>'0' and B6_7<>'5' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<" + TT2 + " and B6_15 like '%" + Search + "%'  Order by B6_ID DESC");
                        if (ii < B5_Number)
                        {
                            SB.Append(" union ");
                        }
                    }
                    PageSQL = " B6_ID from P_QZ_B3 where  B6_7<>'0' and B6_7<>'5'  and B6_ID in(" + SB.ToString() + ")  order by B6_7 Desc,B6_2 DESC";
                    break;
                default:
                    M2 = "select count(B6_ID) as c from P_QZ_B3 where (B6_7='1' or B6_7='2' )  and B1_ID in(" + TreeID_Sub + ")";
                    PageSQL = " B6_ID from P_QZ_B3 where  (B6_7='1' or B6_7='2' )  and B1_ID in(" + TreeID_Sub + ") order by B6_7 Desc,B6_2 DESC";
                    break;
            }

            // MaxDr is the total row count for the chosen filter and drives all page arithmetic
            // below.
            MaxDr = Convert.ToInt32(pnx.GetMaxDB(M2));
            M2 = pnx.GetSet("9_12");//每页显示条数
            if (M2 != "")
            {
                PageNum = Convert.ToInt32(M2);
            }

            M2 = pnx.GetSet("9_13");//最大跳页数
            if (M2 != "")
            {
                PageNo2 = Convert.ToInt32(M2);
            }
            #region 处理翻页计算
            // NextPage is zero-based, while NextPage8 is one-based, hence the minus one. If both
            // are present NextPage8 wins, and if neither is, the caller's value stays.
            M2 = pnx.ck("NextPage");
            if (M2 != "")
            {
                NextPage = Convert.ToInt32(M2);
            }

            M2 = pnx.ck("NextPage8");
            if (M2 != "")
            {
                NextPage = Convert.ToInt32(M2) - 1;
            }

            // Keeps the requested page within the data. For example, with MaxDr 40, PageNum 18 and
            // NextPage 5, 90 >= 40 gives NextPage 2. Then EndDr is 54, BeginDr 36, R 4, and EndDr
            // becomes 40.
            if (NextPage * PageNum >= MaxDr)
            {
                NextPage = MaxDr / PageNum;
            }

            if (NextPage >= 0)
            {
                EndDr = (NextPage + 1) * PageNum;
            }
            else
            {
                EndDr = PageNum;
            }

            BeginDr = EndDr - PageNum;

            R = MaxDr - BeginDr;
            // MaxDr / PageNum is integer division, so 40/18 gives 2 and MaxPage is 2.
            MaxPage = (int)(MaxDr / PageNum + 0.4);
            if (R > PageNum)
            {
                R = PageNum;
            }
            else
            {
                EndDr = BeginDr + R;

            }
            // PageEnd "Y" jumps to the end: EndDr becomes MaxDr and BeginDr becomes MaxDr minus
            // PageNum. For example, 10 rows with 18 per page gives BeginDr -8.
            if (pnx.ck("PageEnd") == "Y")
            {
                EndDr = MaxDr;
                BeginDr = EndDr - PageNum;
                NextPage = MaxPage;
            }
            // EndDr is kept at least 1, so an empty result with MaxDr 0 ends with EndDr 1.
            if (EndDr < 1)
            {
                EndDr = 1;
            }
            // Each per-table sub-select takes EndDr + PageNum rows, for example top 72 when EndDr
            // is 54 and PageNum 18. Only codes 4, 10 and 11 contain the placeholder.
            PageSQL = PageSQL.Replace(" select top @TopN B6_ID ", " select top " + (EndDr + PageNum) + " B6_ID ");
    

            #endregion
        }
        #endregion
        #endregion
    }
}

/*
 * Runs the bulk actions a forum user picks from the topic list's selection menu. Request
 * parameters give the board, an action code and a comma-separated list of topic IDs, and a switch
 * on the action code runs one branch per action. Shared setup first validates those inputs and
 * checks login. It then loads the user's points and permission flags and replaces the default
 * point prices with site settings. Most branches repeat the same per-topic sequence: write a log
 * row to P_QZ_SJ, update the topic row in P_QZ_B3 and its first post in the topic's P_QZ_B5_
 * table, then change the cached topic with B6_3_Up followed by B6_3_Ref. Most branches finish by
 * redirecting to the board list; the reply-delete branch returns to the topic view, and the move
 * branch hands off to D1_3_3_Move instead.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AspxOS_Tools;

namespace MelreLix
{
    public partial class MelreLix : System.Web.UI.Page
    {
        //论坛管理贴列表，用于表选择菜单上的操作管理
        void D1_3_3()
        {
            belrinia.IsReg(evvitor());
            string strSql,A321s,SubSQL, V1_9, TempStr;
            // GetValue and PostStr are scratch values shared by all branches. Depending on the
            // branch, GetValue holds a first-post B5_ID, a cached flag or a label, and PostStr
            // holds the pin expiry.
            string GetValue = "";
            string PostStr = "";
            string Guanli,TxtM;
            string V1_10, strB1_ID;
            int n, nn, sn;
            // Holds the logged-in user's U1_34 value until a branch overwrites it with a topic
            // author read through B6_3_Read(..., "U1_1"). The B15_Power checks that run before any
            // loop receive this initial value.
            string strU1_34 = belrinia.User_Read(LoginName, "U1_34");
            System.Text.StringBuilder TStr = new System.Text.StringBuilder();
            // Collects one link line per selected topic for the collect action; the lines are
            // joined into a single saved record.
            System.Text.StringBuilder ObjArr = new System.Text.StringBuilder();
            int MaxNum;
            // Default point prices, each replaced below when its site setting is non-empty.
            // Point_Coll is charged per selected entry when collecting. Point_TOP and Point_TOPW
            // are rates multiplied by days and entry count. YDTOP times 10 is the per-topic bump
            // cost.
            int Point_Coll = 500;       //一贴累计计算
            int Point_View = 10;        //查看一贴
            int Point_Apply = 10;       //发表一贴
            int Point_TOP = 500;       //置顶一小时
            int Point_TOPW = 5000;     //置顶一周
            int YDTOP = 2;              //用户顶贴每贴需要消耗分数   
            // Holds the point cost computed by the pin, global-pin and bump branches. It is a long
            // so the pin costs, computed in double, can exceed the int range before being compared
            // with the user's balance.
            long longTempI = 0;//多贴置顶用户积分不够 

            //取参数：“T”表论坛ID，"Sel"表操作
            V1_9 = belrinia.cf("T");   //取参数
            // Selects the switch branch below. B6_ID carries the comma-separated topic IDs, or a
            // single reply B5_ID for "8_2". TD is used as a topic ID only by "8_2"; other branches
            // reuse TxtM as log text.
            A321s = belrinia.cf("Sel");
            Guanli = belrinia.cf("B6_ID");
            TxtM = belrinia.cf("TD");
            // Each comma-separated entry must be blank or an integer, and a single non-numeric
            // entry clears the whole list, which then triggers the "select posts" redirect below.
            // Blank entries survive: for "3,,7" the middle item stays empty, which is why the
            // loops skip blank IDs. Concatenating with "" keeps a null parameter from breaking
            // Split.
            foreach (string IDStr in ("" + Guanli).Split(','))
            {
                int IDNum;
                if (IDStr != "" && !int.TryParse(IDStr, out IDNum))
                {
                    Guanli = "";
                    break;
                }
            }
            int TDNum;
            // After this, TxtM is either blank or an integer string when the reply-delete branch
            // uses it as a topic ID.
            if (TxtM != "" && !int.TryParse(TxtM, out TDNum))
            {
                TxtM = "";
            }
            double TOPDT = Convert.ToDouble(belrinia.cf("TopTime"));
            if (TOPDT <= 0)
            {
                belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9, "请选择置顶时间！");
            }
            if (Guanli == "")
            {
                belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9, "请选择要操作的贴子！");
            }
            if (A321s == "")
            {
                belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9, "请选择要执行的功能！");
            }
            string[] CommStr = new string[3];
            for (int i = 0; i < CommStr.Length; i++)
            {
                CommStr[i] = "";
            }
            if (belrinia.User_HY(LoginName, "") != "Y")
            {
                belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "", "很抱歉！您还没有登陆。");
            }
            int U1_16 = 0;  //发贴积分
            int U1_18 = 0;  //贴子数
            int U1_14 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_14"));   //论坛上线总级别
            // This U1_16 balance is the figure every affordability check below compares against.
            // The deductions instead read U1_16 again after User_Read2 and subtract from that
            // later read.
            U1_16 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_16"));   //积分
            U1_18 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_18"));   //贴子数
            int U1_19 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_19"));   //收件箱新贴数
            // Power is compared against "Y" and "N". "Y" takes the unrestricted path in every
            // branch that tests it, and "N" is the value the deny checks look for.
            string Power = belrinia.User_Power(LoginName, "A4", "5");
            int U1_34_m = 0;
            string strU1_34z = "";
            // NB_Admin fills strU1_34z and U1_34_m by reference, and only U1_34_m is used below. A
            // value above zero gives the same path as Power "Y" in the open, close and hot
            // branches, and lets the user through the deny checks of the move, award, post-delete,
            // featured and restore branches. It does not help in the hard-delete or award-cancel
            // branches.
            belrinia.NB_Admin(LoginName, M1_1, V1_9, ref strU1_34z, ref U1_34_m);
            // The browse check runs with the permission and point values just loaded, before any
            // action is dispatched.
            LookBBS(V1_9, Power, U1_34_m, B15("2"), U1_16, U1_18);   //浏览权限
            System.DateTime dtNow = System.DateTime.Now;
            // Each setting, when non-empty, overrides its default. A non-numeric setting throws
            // FormatException from Convert.ToInt32.
            TempStr = belrinia.GetSet("9_8");//YDTOP
            if (TempStr != "")
            {
                YDTOP = Convert.ToInt32(TempStr);
            }
            TempStr = belrinia.GetSet("9_9");    //参与投票
            if (TempStr != "")
            {
                Convert.ToInt32(TempStr);
            }
            TempStr = belrinia.GetSet("9_10");   //查看一贴
            if (TempStr != "")
            {
                Point_View = Convert.ToInt32(TempStr);
            }
            TempStr = belrinia.GetSet("9_11");   //发表一贴
            if (TempStr != "")
            {
                Point_Apply = Convert.ToInt32(TempStr);
            }
            TempStr = belrinia.GetSet("9_14");
            if (TempStr != "")
            {
                Point_Coll = Convert.ToInt32(TempStr);
            }
            TempStr = belrinia.GetSet("9_15");
            if (TempStr != "")
            {
                Point_TOP = Convert.ToInt32(TempStr);
            }
            TempStr = belrinia.GetSet("9_16");     //总置顶
            if (TempStr != "")
            {
                Point_TOPW = Convert.ToInt32(TempStr);
            }

            // MaxNum counts every split entry, blanks included, and point costs scale with it. For
            // "3,,7", MaxNum is 3 even though only two topics are processed.
            SubSQL = ""; MaxNum = 0;
            SubSQL = Guanli;
            string[] strArrGuanli = SubSQL.Split(',');
            MaxNum = strArrGuanli.Length;
            // An action code that matches no case changes nothing and issues no redirect.
            switch (A321s)
            {
                case "1":    //'收藏
                    // Collecting costs Point_Coll per entry, for example 500 × 3 = 1500. Only
                    // users whose Power is "N" are held to their balance, but the deduction
                    // further down applies to every user.
                    n = Point_Coll * MaxNum;
                    if (U1_16 < n && Power == "N")
                    {
                        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9, "积分不够！收藏需要积分:" + n + "，你的积分只有:" + U1_16 + "。");
                    }
                    for (nn = 0; nn < MaxNum; nn++)
                    {
                        TempStr = strArrGuanli[nn].ToString();
                        // Builds one [URL] line per entry that links to the topic view (A=D1_4)
                        // and shows the cached title B6_14, with ASCII parentheses swapped for
                        // full-width ones.
                        ObjArr.Append("[URL=MelreLix.aspx?A=D1_4&TD=" + TempStr + "&NP=0 ]" + B6_3_Read(TempStr, "B6_14").Replace("(", "（").Replace(")", "）") + "[/URL]\r\n");
                    }
                    GetValue = "[收藏论坛贴][时间：" + dtNow + "]";
                    // Saves the whole collection as one P_QZ_U6 row for the user. U6_1 is the
                    // label with the current time, U6_2 is the link list with single quotes
                    // doubled for the SQL literal, and U6_3 is the time.
                    strSql = "insert into P_QZ_U6(U1_1,U6_1,U6_2,U6_3) values('" + LoginName + "','" + GetValue + "','" + ObjArr.ToString().Replace("'", "''") + "','" + DateTime.Now + "')";
                    belrinia.WriteDB(strSql);
                    //清除相关
                    belrinia.User_Read2(LoginName);
                    n = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_16"));
                    n = n - (Point_Coll * MaxNum);
                    belrinia.User_Up(LoginName, "U1_16", n);

                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");
                    break;

                #region 论坛1
                case "2":    //打开
                    // Users with Power "Y" or a positive U1_34_m open every selected topic. Anyone
                    // else opens only topics whose cached author U1_1 equals LoginName, and other
                    // IDs are skipped without a message.
                    if (Power == "Y" || U1_34_m > 0)  //总版
                    {
                        for (nn = 0; nn < strArrGuanli.Length; nn++)
                        {
                            TempStr = strArrGuanli[nn].ToString();
                            //加入说明
                            strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + TempStr + ",'2','14','" + LoginName + "','" + dtNow + "')";
                            belrinia.WriteDB(strSql);
                            // Sets B6_9 to '1' in P_QZ_B3 and in the cache, then calls B6_3_Ref.
                            // After that, B5_TB is read to name the topic's P_QZ_B5_ table, whose
                            // first post (SubID '0') gets B6_20 = '1'.
                            strSql = "update P_QZ_B3 set B6_9='1' where B6_ID=" + TempStr + "";
                            belrinia.WriteDB(strSql);
                            B6_3_Up(TempStr, "B6_9", "1", "Y");
                            B6_3_Ref(TempStr);
                            strSql = "update P_QZ_B5_" + B6_3_Read(TempStr, "B5_TB") + " set B6_20='1' where SubID='0' and B6_ID=" +TempStr;
                            belrinia.WriteDB(strSql);
                        }
                    }
                    else
                    {
                        for (nn = 0; nn < strArrGuanli.Length; nn++)
                        {
                            TempStr = strArrGuanli[nn].ToString();
                            // strU1_34 now holds this topic's author, so the initial value is gone
                            // for the rest of the branch.
                            strU1_34 = B6_3_Read(TempStr, "U1_1");
                            if (strU1_34 == LoginName)
                            {
                                //加入说明
                                strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" +TempStr + ",'2','14','" + LoginName + "','" + dtNow + "')";
                                belrinia.WriteDB(strSql);
                                strSql = "update P_QZ_B3 set B6_9='1' where B6_ID=" +TempStr + "";
                                belrinia.WriteDB(strSql);
                                B6_3_Up(TempStr, "B6_9", "1", "Y");
                                B6_3_Ref(TempStr);
                                strSql = "update P_QZ_B5_" + B6_3_Read(TempStr, "B5_TB") + " set B6_20='1' where SubID='0' and B6_ID=" +TempStr;
                                belrinia.WriteDB(strSql);
                            }
                        }
                    }
                    // After open and close, only the pinned list is refreshed, not the board list.
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");
                    break;
                case "3":    //2 关闭
                    if (Power == "Y" || U1_34_m > 0)  //总版
                    {
                        for (nn = 0; nn < strArrGuanli.Length; nn++)
                        {
                            TempStr = strArrGuanli[nn].ToString();
                            // Close acts only on topics whose cached B6_9 is "1", the value open
                            // writes. A topic whose B6_9 is "2" (set by the hot branch) is left
                            // alone. Owner-only close, further down, needs both authorship and
                            // that "1" value.
                            GetValue = B6_3_Read(TempStr, "B6_9");
                            if (GetValue == "1")
                            {
                                //加入说明
                                strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + TempStr + ",'2','15','" + LoginName + "','" + dtNow + "')";
                                belrinia.WriteDB(strSql);
                                strSql = "update P_QZ_B3 set B6_9='' where B6_ID=" + TempStr + "";
                                belrinia.WriteDB(strSql);
                                B6_3_Up(TempStr, "B6_9", "", "Y");
                                B6_3_Ref(TempStr);
                                strSql = "update P_QZ_B5_" + B6_3_Read(TempStr, "B5_TB") + " set B6_20='1' where SubID='0' and B6_ID=" +TempStr;
                                belrinia.WriteDB(strSql);
                            }
                        }
                    }
                    else
                    {
                        for (nn = 0; nn < strArrGuanli.Length; nn++)
                        {
                            TempStr = strArrGuanli[nn].ToString();
                            if (TempStr != "")
                            {
                                strU1_34 = B6_3_Read(TempStr, "U1_1");
                                GetValue = B6_3_Read(TempStr, "B6_9");
                                if (strU1_34 == LoginName && GetValue == "1")
                                {
                                    //加入说明
                                    strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" +TempStr + ",'2','15','" + LoginName + "','" + dtNow + "')";
                                    belrinia.WriteDB(strSql);
                                    strSql = "update P_QZ_B3 set B6_9='' where B6_ID=" +TempStr + "";
                                    belrinia.WriteDB(strSql);
                                    B6_3_Up(TempStr, "B6_9", "", "Y");
                                    B6_3_Ref(TempStr);
                                    strSql = "update P_QZ_B5_" + B6_3_Read(TempStr, "B5_TB") + " set B6_20='1' where SubID='0' and B6_ID=" +TempStr;
                                    belrinia.WriteDB(strSql);
                                }
                            }
                        }
                    }
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");
                    break;
                case "4":    //3.置顶
                    // The expiry stored in B6_8 is now plus TOPDT days; for example, TOPDT 0.5 at
                    // 10:00 gives 22:00 the same day. ToString formats it with the server's
                    // current culture.
                    PostStr = dtNow.AddDays(TOPDT).ToString();
                    // There are three tiers. Power "Y" pins everything. A positive U1_34_m or
                    // B15_Power code "3" pins for free but skips topics whose B6_7 is "3". Anyone
                    // else pays points.
                    if (Power == "Y" || U1_34_m > 0 || belrinia.B15_Power(LoginName, strU1_34, "3") == "Y")  //总版
                    {
                        if (Power == "Y")  //总版
                        {
                            for (nn = 0; nn < strArrGuanli.Length; nn++)
                            {
                                TempStr = strArrGuanli[nn].ToString();
                                if (TempStr != "")
                                {
                                    SubSQL = B6_3_Read(TempStr, "B5_TB");
                                    // The topic's first post is the row with SubID '0' in its
                                    // P_QZ_B5_ table. Its B5_ID becomes the log row ID and the
                                    // target of the B6_20 update.
                                    strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                                    GetValue = belrinia.GetDB(strSql, "B5_ID");
                                    //加入说明
                                    strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + GetValue + ",'2','1','" + LoginName + "','" + dtNow + "')";
                                    belrinia.WriteDB(strSql);
                                    // B6_7 = '2' marks the pin and B6_8 holds the expiry. The
                                    // cache receives both values too before B6_3_Ref runs.
                                    strSql = "update P_QZ_B3 set B6_7='2',B6_8='" + PostStr + "' where B6_ID=" + TempStr;
                                    belrinia.WriteDB(strSql);
                                    strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue; 
                                    belrinia.WriteDB(strSql);
                                    B6_3_Up(TempStr, "B6_7", "2", "Y");
                                    B6_3_Up(TempStr, "B6_8", PostStr, "Y");
                                    B6_3_Ref(TempStr);
                                }
                            }
                        }
                        else
                        {
                            for (nn = 0; nn < strArrGuanli.Length; nn++)
                            {
                                TempStr = strArrGuanli[nn].ToString();
                                if (TempStr != "")
                                {
                                    GetValue = B6_3_Read(TempStr, "B6_7");
                                    // Topics already at B6_7 "3" are untouched by this tier; no
                                    // branch in this method writes "3".
                                    if (GetValue != "3")
                                    {
                                        SubSQL = B6_3_Read(TempStr, "B5_TB");
                                        strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                                        GetValue = belrinia.GetDB(strSql, "B5_ID");
                                        //加入说明
                                        strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + GetValue + ",'2','1','" + LoginName + "','" + dtNow + "')";
                                        belrinia.WriteDB(strSql);
                                        strSql = "update P_QZ_B3 set B6_7='2',B6_8='" + PostStr + "' where B6_ID=" + TempStr;
                                        belrinia.WriteDB(strSql);
                                        strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue;
                                        belrinia.WriteDB(strSql);
                                        B6_3_Up(TempStr, "B6_7", "2", "Y");
                                        B6_3_Up(TempStr, "B6_8", PostStr, "Y");
                                        B6_3_Ref(TempStr);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Cost = Point_TOP × TOPDT × 1440 × MaxNum, computed in double and cast to
                        // long. With the default 500, TOPDT 0.5 and two entries, that is 500 × 0.5
                        // × 1440 × 2 = 720000. The whole selection is refused if this exceeds
                        // U1_16.
                        longTempI = (long)(Point_TOP * TOPDT * 1440 * MaxNum);
                        if (longTempI > U1_16)
                        {
                            belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9, "置顶需要积分：" + Convert.ToString(longTempI) + "，你的积分不够！");
                        }
                        else
                        {
                            for (nn = 0; nn < strArrGuanli.Length; nn++)
                            {
                                TempStr = strArrGuanli[nn].ToString();
                                if (TempStr != "")
                                {
                                    SubSQL = B6_3_Read(TempStr, "B5_TB");
                                    strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                                    GetValue = belrinia.GetDB(strSql, "B5_ID");
                                    //加入说明
                                    strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + GetValue + ",'2','1','" + LoginName + "','" + dtNow + "')";
                                    belrinia.WriteDB(strSql);
                                    strSql = "update P_QZ_B3 set B6_7='2',B6_8='" + PostStr + "' where B6_ID=" + TempStr + "";
                                    belrinia.WriteDB(strSql);
                                    strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue;
                                    belrinia.WriteDB(strSql);
                                    B6_3_Up(TempStr, "B6_7", "2", "Y");
                                    B6_3_Up(TempStr, "B6_8", PostStr, "Y");
                                    B6_3_Ref(TempStr);
                                }
                            }
                            //清除相关
                            belrinia.User_Read2(LoginName);
                            n = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_16"));
                            // The else branch runs only when longTempI ≤ U1_16, so Convert.ToInt32
                            // stays within int range. The charge is made once for the whole
                            // selection, after every topic is pinned.
                            n = n - Convert.ToInt32(longTempI);
                            belrinia.User_Up(LoginName, "U1_16", n);
                        }
                    }
                    // Both the board list and the pinned list are refreshed, whichever tier ran.
                    Ref_ListBBS(V1_9);
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");

                    break;
                case "5":    //4. 移动
                    // Move requires Power other than "N", a positive U1_34_m, or B15_Power code
                    // "11". This branch issues no redirect of its own after D1_3_3_Move returns.
                    if (Power == "N" && U1_34_m < 1 && belrinia.B15_Power(LoginName, strU1_34, "11") == "N")  //总版
                    {
                        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9, "权限不够！");
                    }
                    D1_3_3_Move(V1_9, Guanli);
                    break;
                case "6":

                    // This award is gated by B15_Power code "6". Only topics whose B6_10 is blank
                    // get the award, and B6_10 becomes "1", so repeating the action on the same
                    // topic does nothing until the "11" branch clears it.
                    if (Power == "N" && U1_34_m < 1 && belrinia.B15_Power(LoginName, strU1_34, "6") == "N")  //总版
                    {
                        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9, "权限不够！");
                    }
                    for (int i = 0; i < strArrGuanli.Length; i++)
                    {
                        TempStr = strArrGuanli[i].ToString();
                        if (TempStr != "")
                        {
                            V1_10 = B6_3_Read(TempStr, "B6_10");
                            strU1_34 = B6_3_Read(TempStr, "U1_1");
                            SubSQL = B6_3_Read(TempStr, "B5_TB");
                            if (V1_10 == "")
                            {
                                // TxtM is reused as the log note stored in SJ_5: the author's name
                                // followed by an HTML-marked "+Point_Apply" text.
                                TxtM = strU1_34 + "<font color=red><b>可用分+" + Point_Apply + "</b></font>";
                                strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                                GetValue = belrinia.GetDB(strSql, "B5_ID");
                                //加入说明
                                strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values(" + GetValue + ",'2','8','" + LoginName + "','" + dtNow + "','" + TxtM + "')";
                                belrinia.WriteDB(strSql);
                                strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue;
                                belrinia.WriteDB(strSql);
                                strSql = "update P_QZ_B3 set B6_10='1' where B6_ID=" + TempStr;
                                belrinia.WriteDB(strSql);
                                B6_3_Up(TempStr, "B6_10", "1", "Y");
                                B6_3_Ref(TempStr);
                                // The topic's author, not the acting user, receives Point_Apply;
                                // for example, a stored balance of 120 with the default 10 becomes
                                // 130.
                                belrinia.User_Read2(strU1_34);
                                n = Convert.ToInt32(belrinia.User_Read(strU1_34, "U1_16"));
                                n = n + Point_Apply;
                                belrinia.User_Up(strU1_34, "U1_16", n);
                                Ref_ListBBS(V1_9);
                            }
                        }

                    }
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");

                    break;
                case "7":
                    // Second award, gated by code "7". It also requires blank B6_10 and then sets
                    // it to "2", so a topic carries at most one of the two awards at a time. The
                    // author gains Point_View, and U1_15 rises by one.
                    if (Power == "N" && U1_34_m < 1 && belrinia.B15_Power(LoginName, strU1_34, "7") == "N")  //总版
                    {
                        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9, "权限不够！");
                    }
                    for (nn = 0; nn < MaxNum; nn++)
                    {
                        TempStr = strArrGuanli[nn].ToString();
                        if (TempStr != "")
                        {
                            SubSQL = B6_3_Read(TempStr, "B5_TB");
                            strU1_34 = B6_3_Read(TempStr, "U1_1");
                            V1_10 = B6_3_Read(TempStr, "B6_10");
                            if (V1_10 == "")
                            {
                                TxtM = strU1_34 + "<font color=red><b>可用分+" + Point_View + "</b></font>";
                                strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                                GetValue = belrinia.GetDB(strSql, "B5_ID");
                                //加入说明
                                strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values(" + GetValue + ",'2','7','" + LoginName + "','" + dtNow + "','" + TxtM + "')";
                                belrinia.WriteDB(strSql);
                                // When the cached U1_1 is blank, the author updates are skipped,
                                // but the log row and topic flags are still written.
                                if (strU1_34 != "")
                                {
                                    belrinia.User_Read2(strU1_34);
                                    n = Convert.ToInt32(belrinia.User_Read(strU1_34, "U1_16"));
                                    n = n + Point_View;
                                    belrinia.User_Up(strU1_34, "U1_16", n);
                                    sn = Convert.ToInt32(belrinia.User_Read(strU1_34, "U1_15"));
                                    sn = sn + 1;
                                    belrinia.User_Up(strU1_34, "U1_15", sn);
                                }
                                strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue;
                                belrinia.WriteDB(strSql);
                                strSql = "update P_QZ_B3 set B6_10='2' where B6_ID=" + TempStr + "";
                                belrinia.WriteDB(strSql);
                                B6_3_Up(TempStr, "B6_10", "2", "Y");
                                B6_3_Ref(TempStr);
                                Ref_ListBBS(V1_9);
                            }
                        }
                    }
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");
                    break;
                case "8":    //5. 删帖
                    strB1_ID = "";   //论坛ID版
                    // Post-delete requires Power other than "N", a positive U1_34_m, or B15_Power
                    // code "5". Power "Y" soft-deletes every entry. The other path skips topics
                    // whose B6_7 is "4", the value the global-pin branch writes.
                    if (Power == "N" && U1_34_m < 1 && belrinia.B15_Power(LoginName, strU1_34, "5") == "N")  //总版
                    {
                        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "", "权限不够！");
                    }
                    if (Power == "Y")  //总版
                    {
                        for (nn = 0; nn < MaxNum; nn++)
                        {
                            TempStr = strArrGuanli[nn].ToString();
                            if (TempStr != "")
                            {
                                SubSQL = B6_3_Read(TempStr, "B5_TB");
                                // Picks the lowest B5_ID for the topic, which is its earliest row
                                // in the per-topic table. If no row is found, the log and archive
                                // inserts are skipped, but the topic is still flagged.
                                strSql = "select top 1 B5_ID from P_QZ_B5_" + SubSQL + " where B6_ID=" + TempStr + " order by B5_ID";
                                GetValue = belrinia.GetDB(strSql, "B5_ID");
                                if (GetValue != "")
                                {
                                    //加入说明
                                    strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + GetValue + ",'2','5','" + LoginName + "','" + dtNow + "')";
                                    belrinia.WriteDB(strSql);
                                    // Copies the topic's cached fields into P_QZ_B2 with B6_7 '0'.
                                    // Only the title B6_14 has its single quotes doubled, and
                                    // B1_ID, B5_TB and B6_17 are written unquoted, so they must be
                                    // numeric.
                                    strSql = "insert into P_QZ_B2(B6_ID,B5_TB,B5_ID,B1_ID,U1_1,B6_1,B6_4,B6_5,B6_6,B6_7,B6_13,B6_14,B6_17,B6_18) values(" + TempStr + "," + SubSQL + "," + GetValue + "," + B6_3_Read(TempStr, "B1_ID") + ",'" + B6_3_Read(TempStr, "U1_1") + "','" + B6_3_Read(TempStr, "B6_1") + "','" + B6_3_Read(TempStr, "B6_4") + "','" + B6_3_Read(TempStr, "B6_5") + "','" + B6_3_Read(TempStr, "B6_6") + "','0','" + B6_3_Read(TempStr, "B6_13") + "','" + B6_3_Read(TempStr, "B6_14").Replace("'", "''") + "'," + B6_3_Read(TempStr, "B6_17") + ",'" + B6_3_Read(TempStr, "B6_18") + "')";
                                    belrinia.WriteDB(strSql);
                                }
                                // Deletion here is a flag, not a removal. Every row of the topic
                                // in its P_QZ_B5_ table and the P_QZ_B3 row get B6_7 '0', and the
                                // cache follows. B6_7 is the same field that holds the featured
                                // ('1'), pinned ('2') and global-pinned ('4') values.
                                strSql = "update P_QZ_B5_" + SubSQL + " set B6_7='0',B6_20='1' where B6_ID=" + TempStr + "";
                                belrinia.WriteDB(strSql);
                                strSql = "update P_QZ_B3 set B6_7='0' where B6_ID=" + TempStr + "";
                                belrinia.WriteDB(strSql);
                                B6_3_Up(TempStr, "B6_7", "0", "Y");
                                B6_3_Ref(TempStr);
                            }
                        }
                    }
                    else
                    {
                        for (nn = 0; nn < MaxNum; nn++)
                        {
                            TempStr = strArrGuanli[nn].ToString();
                            if (TempStr != "")
                            {
                                V1_10 = B6_3_Read(TempStr, "B6_7");
                                strB1_ID = B6_3_Read(TempStr, "B1_ID");
                                if (V1_10 != "4")
                                {
                                    SubSQL = B6_3_Read(TempStr, "B5_TB");
                                    strSql = "select top 1 B5_ID from P_QZ_B5_" + SubSQL + " where B6_ID=" + TempStr + " order by B5_ID";
                                    GetValue = belrinia.GetDB(strSql, "B5_ID");
                                    if (GetValue != "")
                                    {
                                        //加入说明
                                        strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + GetValue + ",'2','5','" + LoginName + "','" + dtNow + "')";
                                        belrinia.WriteDB(strSql);
                                        strSql = "insert into P_QZ_B2(B6_ID,B5_TB,B5_ID,B1_ID,U1_1,B6_1,B6_4,B6_5,B6_6,B6_7,B6_13,B6_14,B6_17,B6_18) values(" + TempStr + "," + SubSQL + "," + GetValue + "," + B6_3_Read(TempStr, "B1_ID") + ",'" + B6_3_Read(TempStr, "U1_1") + "','" + B6_3_Read(TempStr, "B6_1") + "','" + B6_3_Read(TempStr, "B6_4") + "','" + B6_3_Read(TempStr, "B6_5") + "','" + B6_3_Read(TempStr, "B6_6") + "','0','" + B6_3_Read(TempStr, "B6_13") + "','" + B6_3_Read(TempStr, "B6_14").Replace("'", "''") + "'," + B6_3_Read(TempStr, "B6_17") + ",'" + B6_3_Read(TempStr, "B6_18") + "')";
                                        belrinia.WriteDB(strSql);
                                    }
                                    strSql = "update P_QZ_B5_" + SubSQL + " set B6_7='0',B6_20='1' where B6_ID=" + TempStr + "";
                                    belrinia.WriteDB(strSql);
                                    strSql = "update P_QZ_B3 set B6_7='0' where B6_ID=" + TempStr + "";
                                    belrinia.WriteDB(strSql);
                                    B6_3_Up(TempStr, "B6_7", "0", "Y");
                                    B6_3_Ref(TempStr);
                                }
                            }
                        }
                    }
                    // New_Up runs once for the board after the loop, then both lists are
                    // refreshed.
                    New_Up(V1_9);
                    Ref_ListBBS(V1_9);
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");

                    break;
                case "8_2":    //删除回复
                    if (Power == "N" && U1_34_m < 1 && belrinia.B15_Power(LoginName, strU1_34, "5") == "N")  //总版
                    {
                        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "", "权限不够！");
                    }
                    // In this branch, B6_ID (Guanli) is one reply's B5_ID and TD (TxtM) is its
                    // topic. The per-topic table name comes from the topic's cached B5_TB.
                    SubSQL = B6_3_Read(TxtM, "B5_TB");
                    GetValue = Guanli;
                    strSql = "update P_QZ_B5_" + SubSQL + " set B6_7='0',B6_20='1' where B5_ID=" + GetValue + "";
                    belrinia.WriteDB(strSql);
                    // The topic's B6_3_2 count drops by one in both paths; for example, "5"
                    // becomes "4". When it read "-1", the topic is also flagged B6_7 '0' in the
                    // cache and in P_QZ_B3. The DB value is read from the cache after B6_3_Ref, so
                    // the cache and P_QZ_B3 get the same number.
                    if (B6_3_Read(TxtM, "B6_3_2") == "-1")
                    {
                        B6_3_Up(TxtM, "B6_3_2", (Convert.ToInt32(B6_3_Read(TxtM, "B6_3_2")) - 1).ToString(), "Y");
                        B6_3_Up(TxtM, "B6_7", "0", "Y");
                        B6_3_Ref(TxtM);
                        strSql = "update P_QZ_B3 set B6_7='0',B6_3_2=" + B6_3_Read(TxtM, "B6_3_2") + " where B6_ID=" + TxtM + "";
                        belrinia.WriteDB(strSql);
                    }
                    else
                    {
                        B6_3_Up(TxtM, "B6_3_2", (Convert.ToInt32(B6_3_Read(TxtM, "B6_3_2")) - 1).ToString(), "Y");
                        B6_3_Ref(TxtM);
                        strSql = "update P_QZ_B3 set B6_3_2=" + B6_3_Read(TxtM, "B6_3_2") + " where B6_ID=" + TxtM + "";
                        belrinia.WriteDB(strSql);
                    }
                    //加入说明
                    strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + GetValue + ",'2','5','" + LoginName + "','" + dtNow + "')";
                    belrinia.WriteDB(strSql);
                    //加入入转移库
                    TempStr = TxtM;
                    strSql = "insert into P_QZ_B2(B6_ID,B5_TB,B5_ID,B1_ID,U1_1,B6_1,B6_4,B6_5,B6_6,B6_7,B6_13,B6_14,B6_17,B6_18) values(" + TxtM + "," + SubSQL + "," + GetValue + "," + B6_3_Read(TempStr, "B1_ID") + ",'" + B6_3_Read(TempStr, "U1_1") + "','" + B6_3_Read(TempStr, "B6_1") + "','" + B6_3_Read(TempStr, "B6_4") + "','" + B6_3_Read(TempStr, "B6_5") + "','" + B6_3_Read(TempStr, "B6_6") + "','0','" + B6_3_Read(TempStr, "B6_13") + "','回复：" + belrinia.strLen(B6_3_Read(TempStr, "B6_14"), 20).Replace("'", "''") + "'," + B6_3_Read(TempStr, "B6_17") + ",'" + B6_3_Read(TempStr, "B6_18") + "')";
                    belrinia.WriteDB(strSql);
                    New_Up(V1_9);
                    Ref_ListZD();
                    Ref_ListBBS(V1_9);
                    // Returns to the view of topic TD rather than to the board list.
                    belrinia.GoTo("MelreLix.aspx?A=D1_4&TD=" + TxtM + "");

                    break;
                case "15":    //9.删除
                    // Hard delete, gated only by Power or B15_Power code "17"; U1_34_m does not
                    // count here. DelB9 and Del_Ref receive the whole ID list before the per-topic
                    // rows are removed.
                    if (Power == "N" && belrinia.B15_Power(LoginName, strU1_34, "17") == "N")  //总版
                    {
                        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "", "权限不够！");
                    }
                    DelB9(Guanli);
                    Del_Ref(Guanli);
                    for (nn = 0; nn < MaxNum; nn++)
                    {
                        TempStr = strArrGuanli[nn].ToString();
                        if (TempStr != "")
                        {
                            SubSQL = B6_3_Read(TempStr, "B5_TB");
                            // Removes every row of the topic from its P_QZ_B5_ table, then the
                            // P_QZ_B3 row, the archived P_QZ_B2 rows and the cached entry. B5_TB
                            // has to be read before B6_3_Del drops the cached topic.
                            strSql = "delete from P_QZ_B5_" + SubSQL + " where B6_ID=" + TempStr;
                            belrinia.WriteDB(strSql);
                            strSql = "delete from P_QZ_B3 where B6_ID=" + TempStr;
                            belrinia.WriteDB(strSql);
                            // The P_QZ_B2 delete is parameterised with Convert.ToInt32(TempStr).
                            // That call parses the same non-blank entries that already passed the
                            // int.TryParse check at the top.
                            belrinia.Exec("delete from P_QZ_B2 where B6_ID=@p0", Convert.ToInt32(TempStr));
                            B6_3_Del(TempStr);
                        }
                    }
                    New_Up(V1_9);
                    Ref_ListBBS(V1_9);
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");

                    break;
                case "16":    //10.删除贴
                    // The same hard delete gated by B15_Power code "20". It adds Del_16 on the
                    // list and a Ref_ListBBS call for each removed topic ID.
                    if (Power == "N" && belrinia.B15_Power(LoginName, strU1_34, "20") == "N")  //总版
                    {
                        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "", "权限不够！");
                    }
                    DelB9(Guanli);
                    Del_16(Guanli);
                    Del_Ref(Guanli);
                    for (nn = 0; nn < MaxNum; nn++)
                    {
                        TempStr = strArrGuanli[nn].ToString();
                        if (TempStr != "")
                        {
                            SubSQL = B6_3_Read(TempStr, "B5_TB");
                            strSql = "delete from P_QZ_B5_" + SubSQL + " where B6_ID=" + TempStr;
                            belrinia.WriteDB(strSql);
                            strSql = "delete from P_QZ_B3 where B6_ID=" + TempStr;
                            belrinia.WriteDB(strSql);
                            belrinia.Exec("delete from P_QZ_B2 where B6_ID=@p0", Convert.ToInt32(TempStr));
                            B6_3_Del(TempStr);
                            Ref_ListBBS(TempStr);
                        }
                    }
                    New_Up(V1_9);
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");

                    break;
                case "9":    //11. 总顶置
                    PostStr = dtNow.AddDays(TOPDT).ToString();
                    // Global pin sets B6_7 '4' with expiry B6_8 = now + TOPDT days. Power "Y", a
                    // positive U1_34_m or B15_Power code "4" pins for free, and anyone else pays
                    // points.
                    if (Power == "Y" || U1_34_m > 0 || belrinia.B15_Power(LoginName, strU1_34, "4") == "Y")  //总版
                    {
                        for (nn = 0; nn < strArrGuanli.Length; nn++)
                        {
                            TempStr = strArrGuanli[nn].ToString();
                            if (TempStr != "")
                            {
                                SubSQL = B6_3_Read(TempStr, "B5_TB");
                                strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                                GetValue = belrinia.GetDB(strSql, "B5_ID");
                                //加入说明
                                strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + GetValue + ",'2','3','" + LoginName + "','" + dtNow + "')";
                                belrinia.WriteDB(strSql);
                                strSql = "update P_QZ_B3 set B6_7='4',B6_8='" + PostStr + "' where B6_ID="+TempStr+"";
                                belrinia.WriteDB(strSql);
                                B6_3_Up(TempStr, "B6_7", "4", "Y");
                                B6_3_Up(TempStr, "B6_8", PostStr, "Y");
                                B6_3_Ref(TempStr);
                                strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue + "";
                                belrinia.WriteDB(strSql);
                            }
                        }
                    }
                    else
                    {
                        // Cost uses Point_TOPW: with the default 5000, TOPDT 1 and one entry, 5000
                        // × 1 × 1440 × 1 = 7200000. It is charged once after the loop, and the ≤
                        // U1_16 check keeps the Int32 conversion in range.
                        longTempI = (long)(Point_TOPW * TOPDT * 1440 * MaxNum);
                        if (longTempI > U1_16)
                        {
                            belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9, "总置顶需要积分：" + Convert.ToString(longTempI) + "，你的积分不够！");
                        }
                        else
                        {
                            for (nn = 0; nn < strArrGuanli.Length; nn++)
                            {
                                TempStr = strArrGuanli[nn].ToString();
                                if (TempStr != "")
                                {
                                    strU1_34 = B6_3_Read(TempStr, "U1_1");
                                    SubSQL = B6_3_Read(TempStr, "B5_TB");
                                    strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                                    GetValue = belrinia.GetDB(strSql, "B5_ID");
                                    //加入说明
                                    strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + GetValue + ",'2','3','" + LoginName + "','" + dtNow + "')";
                                    belrinia.WriteDB(strSql);
                                    strSql = "update P_QZ_B3 set B6_7='4',B6_8='" + PostStr + "' where B6_ID=" + TempStr + "";
                                    belrinia.WriteDB(strSql);
                                    B6_3_Up(TempStr, "B6_7", "4", "Y");
                                    B6_3_Up(TempStr, "B6_8", PostStr, "Y");
                                    B6_3_Ref(TempStr);
                                    strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue + "";
                                    belrinia.WriteDB(strSql);
                                    Ref_ListBBS(TempStr);
                                }
                            }
                            //清除相关
                            belrinia.User_Read2(LoginName);
                            n = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_16"));
                            n = n - Convert.ToInt32(longTempI);
                            belrinia.User_Up(LoginName, "U1_16", n);
                        }
                    }
                    Ref_ListBBS(V1_9);
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");
                    break;
                case "10":    //12. 加精
                    // The featured mark writes '1' into B6_7, replacing any pin or delete value
                    // held in that same field. It is gated by Power, U1_34_m or B15_Power code
                    // "10".
                    if (Power == "N" && U1_34_m < 1 && belrinia.B15_Power(LoginName, strU1_34, "10") == "N")  //总版
                    {
                        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "", "权限不够！");
                    }
                    for (nn = 0; nn < MaxNum; nn++)
                    {
                        TempStr = strArrGuanli[nn].ToString();
                        if (TempStr != "")
                        {
                            SubSQL = B6_3_Read(TempStr, "B5_TB");
                            strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                            GetValue = belrinia.GetDB(strSql, "B5_ID");
                            //加入说明
                            strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + GetValue + ",'2','4','" + LoginName + "','" + dtNow + "')";
                            belrinia.WriteDB(strSql);
                            strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue + "";
                            belrinia.WriteDB(strSql);
                            strSql = "update P_QZ_B3 set B6_7='1' where B6_ID=" + TempStr + "";
                            belrinia.WriteDB(strSql);
                            B6_3_Up(TempStr, "B6_7", "1", "Y");
                            B6_3_Ref(TempStr);
                            Ref_ListBBS(TempStr);
                        }
                    }
                    Ref_ListBBS(V1_9);
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");

                    break;
                case "11":    //13.取消最佳1
                    // Cancels the code "6" award. Only topics with B6_10 "1" change: the author
                    // loses Point_Apply and B6_10 is cleared. Unlike the award, this check ignores
                    // U1_34_m.
                    if (Power == "N" && belrinia.B15_Power(LoginName, strU1_34, "8") == "N")  //总版
                    {
                        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "", "权限不够！");
                    }
                    for (nn = 0; nn < MaxNum; nn++)
                    {
                        TempStr = strArrGuanli[nn].ToString();
                        TxtM = "";
                        if (TempStr != "")
                        {
                            strU1_34 = B6_3_Read(TempStr, "U1_1");
                            V1_10 = B6_3_Read(TempStr, "B6_10");
                            if (V1_10 == "1")
                            {
                                belrinia.User_Read2(strU1_34);
                                TxtM = strU1_34 + "可用分-" + Point_Apply;
                                // For example, a balance of 130 with Point_Apply 10 becomes 120.
                                // The balance is read after User_Read2 for that author.
                                n = Convert.ToInt32(belrinia.User_Read(strU1_34, "U1_16")) - Point_Apply;
                                belrinia.User_Up(strU1_34, "U1_16", n);
                                SubSQL = B6_3_Read(TempStr, "B5_TB");
                                strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                                GetValue = belrinia.GetDB(strSql, "B5_ID");
                                strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values(" + GetValue + ",'2','10','" + LoginName + "','" + dtNow + "','" + TxtM + "')";
                                belrinia.WriteDB(strSql);
                                strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue + "";
                                belrinia.WriteDB(strSql);
                                strSql = "update P_QZ_B3 set B6_10='' where B6_ID=" + TempStr + "";
                                belrinia.WriteDB(strSql);
                                B6_3_Up(TempStr, "B6_10", "", "Y");
                                B6_3_Ref(TempStr);
                                Ref_ListBBS(V1_9);
                            }
                        }
                    }
                    Ref_ListBBS(V1_9);
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");

                    break;
                case "12":    //14. 取消最佳2
                    // Cancels the code "7" award for topics with B6_10 "2". The author loses
                    // Point_View, and U1_15 is left unchanged.
                    if (Power == "N" && belrinia.B15_Power(LoginName, strU1_34, "9") == "N")  //总版
                    {
                        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "", "权限不够！");
                    }
                    for (nn = 0; nn < MaxNum; nn++)
                    {
                        TempStr = strArrGuanli[nn].ToString();
                        if (TempStr != "")
                        {
                            TxtM = "";
                            strU1_34 = B6_3_Read(TempStr, "U1_1");
                            V1_10 = B6_3_Read(TempStr, "B6_10");
                            if (V1_10 == "2")
                            {
                                belrinia.User_Read2(strU1_34);
                                TxtM = strU1_34 + "可用分-" + Point_View;
                                n = Convert.ToInt32(belrinia.User_Read(strU1_34, "U1_16"));
                                n = n - Point_View;
                                belrinia.User_Up(strU1_34, "U1_16", n);
                                SubSQL = B6_3_Read(TempStr, "B5_TB");
                                strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                                GetValue = belrinia.GetDB(strSql, "B5_ID");
                                strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values(" + GetValue + ",'2','9','" + LoginName + "','" + dtNow + "','" + TxtM + "')";
                                belrinia.WriteDB(strSql);
                                strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue + "";
                                belrinia.WriteDB(strSql);
                                strSql = "update P_QZ_B3 set B6_10='' where B6_ID=" + TempStr + "";
                                belrinia.WriteDB(strSql);
                                B6_3_Up(TempStr, "B6_10", "", "Y");
                                B6_3_Ref(TempStr);
                                Ref_ListBBS(V1_9);
                            }
                        }
                    }
                    Ref_ListBBS(V1_9);
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");

                    break;
                case "13":	//15. 热点
                    // The hot mark writes '2' into B6_9, the field open and close use with '1', so
                    // marking an open topic hot replaces its open value. Users without Power "Y"
                    // or a positive U1_34_m can mark only their own topics.
                    if (Power == "Y" || U1_34_m > 0)  //总版
                    {
                        for (nn = 0; nn < strArrGuanli.Length; nn++)
                        {
                            TempStr = strArrGuanli[nn].ToString();
                            if (TempStr != "")
                            {
                                SubSQL = B6_3_Read(TempStr, "B5_TB");
                                strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                                GetValue = belrinia.GetDB(strSql, "B5_ID");
                                //加入说明
                                strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + GetValue + ",'2','21','" + LoginName + "','" + dtNow + "')";
                                belrinia.WriteDB(strSql);
                                strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue + "";
                                belrinia.WriteDB(strSql);
                                strSql = "update P_QZ_B3 set B6_9='2' where B6_ID=" + TempStr + "";
                                belrinia.WriteDB(strSql);
                                B6_3_Up(TempStr, "B6_9", "2", "Y");
                                B6_3_Ref(TempStr);
                            }
                        }
                    }
                    else
                    {
                        for (nn = 0; nn < MaxNum; nn++)
                        {
                            TempStr = strArrGuanli[nn].ToString();
                            if (TempStr != "")
                            {
                                strU1_34 = B6_3_Read(TempStr, "U1_1");
                                if (strU1_34 == LoginName)
                                {
                                    SubSQL = B6_3_Read(TempStr, "B5_TB");
                                    strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                                    GetValue = belrinia.GetDB(strSql, "B5_ID");
                                    //加入说明
                                    strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + GetValue + ",'2','21','" + LoginName + "','" + dtNow + "')";
                                    belrinia.WriteDB(strSql);
                                    strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue + "";
                                    belrinia.WriteDB(strSql);
                                    strSql = "update P_QZ_B3 set B6_9='2' where B6_ID=" + TempStr + "";
                                    belrinia.WriteDB(strSql);
                                    B6_3_Up(TempStr, "B6_9", "2", "Y");
                                    B6_3_Ref(TempStr);
                                }
                            }
                        }
                    }
                    Ref_ListBBS(V1_9);
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");
                    break;
                case "14":	// 取消热点
                    // Clears only topics whose B6_9 is "2". The owner-only path updates the topic
                    // without writing a P_QZ_SJ log row.
                    if (Power == "Y" || U1_34_m > 0)  //总版
                    {
                        for (nn = 0; nn < strArrGuanli.Length; nn++)
                        {
                            TempStr = strArrGuanli[nn].ToString();
                            if (TempStr != "")
                            {
                                GetValue = B6_3_Read(TempStr, "B6_9");
                                if (GetValue == "2")
                                {
                                    SubSQL = B6_3_Read(TempStr, "B5_TB");
                                    strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                                    GetValue = belrinia.GetDB(strSql, "B5_ID");
                                    //加入说明
                                    strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + GetValue + ",'2','22','" + LoginName + "','" + dtNow + "')";
                                    belrinia.WriteDB(strSql);
                                    strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue + "";
                                    belrinia.WriteDB(strSql);
                                    strSql = "update P_QZ_B3 set B6_9='' where B6_ID=" + TempStr + "";
                                    belrinia.WriteDB(strSql);
                                    B6_3_Up(TempStr, "B6_9", "", "Y");
                                    B6_3_Ref(TempStr);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (nn = 0; nn < MaxNum; nn++)
                        {
                            TempStr = strArrGuanli[nn].ToString();
                            if (TempStr != "")
                            {
                                GetValue = B6_3_Read(TempStr, "B6_9");
                                strU1_34 = B6_3_Read(TempStr, "U1_1");
                                if (strU1_34 == LoginName && GetValue == "2")
                                {
                                    SubSQL = B6_3_Read(TempStr, "B5_TB");
                                    strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                                    GetValue = belrinia.GetDB(strSql, "B5_ID");
                                    strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue + "";
                                    belrinia.WriteDB(strSql);
                                    strSql = "update P_QZ_B3 set B6_9='' where B6_ID=" + TempStr + "";
                                    belrinia.WriteDB(strSql);
                                    B6_3_Up(TempStr, "B6_9", "", "Y");
                                    B6_3_Ref(TempStr);
                                }
                            }
                        }
                    }
                    Ref_ListBBS(V1_9);
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");
                    break;
                case "19":    //19.上顶
                    // Bump cost is YDTOP × 10 per entry; with the default 2 and three entries,
                    // that is 60. Every user is checked against this, whatever their Power.
                    longTempI = YDTOP * 10 * MaxNum;
                    if (longTempI > U1_16)
                    {
                        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9, "顶贴需要积分：" + Convert.ToString(longTempI) + "，你的积分不够！");
                    }
                    for (nn = 0; nn < strArrGuanli.Length; nn++)
                    {
                        TempStr = strArrGuanli[nn].ToString();
                        if (TempStr != "")
                        {
                            SubSQL = B6_3_Read(TempStr, "B5_TB");
                            strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                            GetValue = belrinia.GetDB(strSql, "B5_ID");
                            //加入说明
                            strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + GetValue + ",'2','23','" + LoginName + "','" + dtNow + "')";
                            belrinia.WriteDB(strSql);
                            strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue + "";
                            belrinia.WriteDB(strSql);
                            // Bumping stores the current time in B6_2, both in P_QZ_B3 and in the
                            // cache; no other topic field changes.
                            strSql = "update P_QZ_B3 set B6_2='" + System.DateTime.Now + "' where B6_ID=" + TempStr;
                            belrinia.WriteDB(strSql);
                            B6_3_Up(TempStr, "B6_2", System.DateTime.Now.ToString(), "Y");
                            B6_3_Ref(TempStr);
                            //清除相关
                            belrinia.User_Read2(LoginName);
                            n = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_16"));
                            n = n - YDTOP * 10;
                            belrinia.User_Up(LoginName, "U1_16", n);
                            Ref_ListBBS(V1_9);
                        }
                    }
                    Ref_ListBBS(V1_9);
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "", "你顶贴花费了" + longTempI.ToString() + "分！");
                    break;
                case "21":    //21.还原：将贴子还原到关闭的状态B6_9<>""
                    // Restore is gated like move, by code "11". For each topic it reads the
                    // Application entry NB_Read_<B1_ID>_SubID for the topic's current board, and a
                    // value other than "0" or blank becomes the topic's new B1_ID. The entry must
                    // exist for each board involved, because its value is read with ToString.
                    if (Power == "N" && U1_34_m < 1 && belrinia.B15_Power(LoginName, strU1_34, "11") == "N")  //总版
                    {
                        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9, "权限不够！");
                    }
                    A321s = "0";
                    for (nn = 0; nn < strArrGuanli.Length; nn++)
                    {
                        TempStr = strArrGuanli[nn].ToString();
                        if (TempStr != "")
                        {
                            SubSQL = B6_3_Read(TempStr, "B1_ID");
                            A321s = Application["NB_Read_" + SubSQL + "_SubID"].ToString();
                            if (A321s != "0" && A321s != "")
                            {
                                SubSQL = B6_3_Read(TempStr, "B5_TB");
                                strSql = "select B5_ID from P_QZ_B5_" + SubSQL + " where SubID='0' and B6_ID=" + TempStr;
                                GetValue = belrinia.GetDB(strSql, "B5_ID");
                                //加入说明
                                strSql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + GetValue + ",'2','24','" + LoginName + "','" + dtNow + "')";
                                belrinia.WriteDB(strSql);
                                strSql = "update P_QZ_B5_" + SubSQL + " set B6_20='1' where B5_ID=" + GetValue + "";
                                belrinia.WriteDB(strSql);
                                // B1_ID is written unquoted, so the Application value must be a
                                // numeric board ID. A321s holds that value here instead of the
                                // action code.
                                strSql = "update P_QZ_B3 set B1_ID=" + A321s + " where B6_ID=" + TempStr + "";
                                belrinia.WriteDB(strSql);
                                B6_3_Up(TempStr, "B1_ID", A321s, "Y");
                                B6_3_Ref(TempStr);
                            }
                        }
                    }
                    Ref_ListBBS(TempStr);
                    Ref_ListBBS(V1_9);
                    Ref_ListZD();
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + V1_9 + "");
                    break;
                #endregion
            }
        }
    }
}

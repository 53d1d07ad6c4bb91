/*
 * Handles a forum post submission on this page. D1_3_1 reads the posted fields and trims and
 * escapes the texts. It then runs a chain of checks: board id, free-edition post limit, login,
 * points, credit, numeric value and posting interval. Most of these store the typed content in
 * Session before sending the user back with a message. After choosing a review status and doubling
 * single quotes, it branches on the SelCZ field into new topic, quote, reply or edit. Each branch
 * writes rows to P_QZ_B3, the numbered P_QZ_B5_ table, P_QZ_U1, P_QZ_B2 and P_QZ_B9, then ends in
 * D1_3_2.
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
        /// <summary>
        /// Takes no parameters: all input comes from the request through belrinia's cf, cfw, cfw2,
        /// cfw3 and ck helpers, plus the page members LoginName, M1_1, AspxOS_Reg and AspxOS_Max.
        /// </summary>
        private void D1_3_1()
        {
            belrinia.IsReg(evvitor());
            string T;
            string QZ = "";
            string TypeTP = "";
            string B6_2;
            string B6_3;
            string B6_7 = "1";
            string Story;
            string B6_10;
            string B6_11 = "";
            string B6_12 = "";
            string B6_13 = "";
            string B6_15 = "";
            string U1_27 = "";
            string U1_27_yy = "";
            string U1_27_hf = "";
            string B5_signup = "";
            string B6_22;
            string B6_23;
            string B6_24;
            string B6_26;
            string B6_27 = "";
            string B6_27_T2;
            string B6_27_22 = "";
            // B6_27_21 receives the raw interval setting, while B6_27_21_2 keeps the default of 10
            // whenever that setting is empty.
            string B6_27_21 = "10";
            string B6_27_21_2 = "10";
            string B6_27_22_Max;
            string B6_27_23 = "";
            string B6_27_24, B6_xj_read, B5_SendNew, B5_signup_ID;
            // U1_16_Max is the points change for this post: 2 unless a setting overrides it, and
            // reduced by B6_8 for value types 2 and 7.
            int U1_16_Max = 2;
            int B6_8 = 0;
            int Get_GS0_All = 0;
            int B6_GS_All = 0;
            // B6_TB_NUM is passed to New_B5_TB for new topics and is also a factor in the
            // free-edition limit test.
            int B6_TB_NUM = belrinia.Get_MaxTB();
            int B5_signup_read = 0;
            int B5_signup_readGS;
            int B5_TB;
            int B6_Column_Max;
            long ID_Check;
            // Captured once, so every row and the edit log written by this request share one
            // timestamp, inserted into SQL through its default ToString.
            DateTime U1_23_SJ = DateTime.Now;
            System.Text.StringBuilder M_Send = new System.Text.StringBuilder();
            M_Send.Length = 0;
            belrinia.GCK("belrinia.GS");
            // T is the board id; after the TryParse below it is either a number or empty, and it
            // goes unquoted into several SQL statements.
            T = belrinia.ck("T");
            B6_10 = belrinia.cf("B3");
            B6_11 = belrinia.cf("B4");
            B6_13 = belrinia.cf("B8");
            U1_27 = belrinia.cf("btC");
            // SelCZ picks the action. SelCZ_T is the topic id for quote and edit, SelCZ_T2 is the
            // topic id for a reply and the post's B5_ID for an edit.
            B6_24 = belrinia.cfw2("SelCZ");
            B6_26 = belrinia.cfw2("SelCZ_T");
            B6_27_T2 = belrinia.cfw2("SelCZ_T2");
            B6_12 = belrinia.cf("BQ");
            B6_3 = belrinia.User_IP();
            // Every CR and LF is removed from ToUser so the value stays on one line.
            B6_15 = belrinia.cfw2("ToUser").Replace("\r\n", "").Replace("\r", "").Replace("\n", "");
            B6_2 = belrinia.ubb2(belrinia.strLen(belrinia.GL_Set6(belrinia.cfw3("B1")), 50)).Replace("'", "''");//取最大50个字
            Story = belrinia.GL_Set6(belrinia.cfw3("story"));
            U1_27_yy = belrinia.strLen(belrinia.GL_Set6(belrinia.cfw2("TP_TXT")), 3500);//取最大3500个字节
            // In Code, backslashes are doubled, < and > become numeric character references and
            // the ampersand of a literal &nbsp; is encoded, so "<b>" is stored as "&#60;b&#62;".
            U1_27_hf = belrinia.GL_Set6(belrinia.cfw("Code")).Replace("\\", "\\\\").Replace("<", "&#60;").Replace(">", "&#62;").Replace("&nbsp;", "&#38;nbsp;");
            // B6_27 holds the ubb-converted body for column B6_24, while Story keeps the
            // unconverted body; both have quotes doubled here.
            B6_27 = belrinia.ubb(Story).Replace("'", "''");
            Story = Story.Replace("'", "''");//不ubb时

            // Non-numeric ids are blanked: an empty T fails the board check below, and an empty
            // SelCZ_T or SelCZ_T2 triggers the timeout message in the quote, reply and edit
            // branches.
            if (!long.TryParse(T, out ID_Check)) { T = ""; }
            if (!long.TryParse(B6_26, out ID_Check)) { B6_26 = ""; }
            if (!long.TryParse(B6_27_T2, out ID_Check)) { B6_27_T2 = ""; }

            // TypeTP is read only when TP_TXT has more than two characters once CRLF, LF and
            // spaces are removed; for example " a b\n" becomes "ab", length 2, so TypeTP stays
            // empty.
            if (U1_27_yy.Replace("\r\n", "").Replace("\n", "").Replace(" ", "").Length > 2)
            {
                TypeTP = belrinia.cf("TypeTP");
            }

            // Get_GS0_All is the strByte total of body, TP_TXT and Code and is written to B6_17 of
            // every row below; Story is counted with quotes already doubled, the other two before
            // their doubling further down.
            Get_GS0_All = belrinia.strByte(Story) + belrinia.strByte(U1_27_yy) + belrinia.strByte(U1_27_hf);
            // An empty or zero board cannot be posted to; the four Session entries keep title,
            // body, TP_TXT and Code before going back to A=D1_2 for board T.
            if (T == "" || T == "0")
            {
                Session["BBS_Temp_TP_TXT"] = U1_27_yy;
                Session["BBS_Temp_B6_14"] = B6_2;
                Session["BBS_Temp_B6_15"] = Story;
                Session["BBS_Temp_Code"] = U1_27_hf;
                belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "发送失败！没有所在版块的信息，系统临时记录了输入的内容！");
            }

            // The post limit applies only when SelSQL returns "0" and AspxOS_Reg is "N".
            if (belrinia.SelSQL() == "0")
            {
                int B3_2_GS = 0;
                //测试版,限制
                if (AspxOS_Reg == "N")//测试版是N,正式不会有N
                {
                    QZ = "Y";
                    // QZ turns "N" as soon as Get_B5_TB returns a positive value; otherwise the
                    // product of that value and B6_TB_NUM is compared with AspxOS_Max. On "N" the
                    // limit notice is written and Response.End ends the response.
                    if (Get_B5_TB() > 0)
                    {
                        QZ = "N";
                    }
                    else
                    {
                        B3_2_GS = Get_B5_TB() * B6_TB_NUM;
                        if (B3_2_GS > AspxOS_Max)
                        {
                            QZ = "N";
                        }
                    }
                    if (QZ == "N")
                    {
                        Response.Write("<table width=100% height=50% ><td align=center><font color=red>*** 对不起！免费版最大发贴值为" + AspxOS_Max + "，现总贴数已超过最大值。***<br>请购买正式版，作者联系地址：<a href=http://vendor-one.example>http://vendor-one.example</a>、<a href=http://vendor-one.example>http://vendor-two.example</a> </font></td></table>");
                        Response.End();
                    }
                }
            }

            // B6_27_24 is the board's B_6 flag from NBT_Get; when it is "Y", the login, points and
            // credit checks below are waived for this board.
            B6_27_24 = belrinia.NBT_Get(T, "B_6");
            if (belrinia.User_HY(LoginName, "") == "N" && B6_27_24 != "Y")
            { Session["BBS_Temp_TP_TXT"] = U1_27_yy;Session["BBS_Temp_B6_14"] = B6_2; Session["BBS_Temp_B6_15"] = Story; Session["BBS_Temp_Code"] = U1_27_hf; belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "发送失败！你还没有登陆！"); }

            int User_U1_14, User_U1_18, User_U1_19, User_U1_16;//帐号表的字段
            User_U1_14 = 0;
            User_U1_19 = 0;
            // The user's counters come back from User_Read as strings and are converted with
            // Convert.ToInt32; the branches below read them again after inserting the post.
            User_U1_14 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_14"));//统计发贴日贴量
            User_U1_16 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_16"));//积分
            User_U1_18 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_18"));//级别
            User_U1_19 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_19"));//用户信用分

            // Available points U1_16 below 1 send the user to the account page D1_1_3 instead of
            // back to the board, and nothing is kept in Session for this case.
            if (User_U1_16 < 1 && B6_27_24 != "Y") { belrinia.GoTo("AspxOS_user.aspx?A=D1_1_3", "发送失败，没有可用分！把积分池的分转成可用分即可OK！"); }
            // Credit U1_19 below 1 blocks posting unless the board's B_6 flag is "Y".
            if (User_U1_19 < 1 && B6_27_24 != "Y") { belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "发送失败！你的信用分太低了，不能使用发贴功能！"); }

            //限及管理权限
            string Admin_Power = belrinia.User_Power(LoginName, "A4", "5");
            int IsNB_Admin = 0;
            string NB_ClassLimit = "";//限制类别
            // NB_Admin fills NB_ClassLimit and IsNB_Admin through ref for this user, M1_1 and
            // board T.
            belrinia.NB_Admin(LoginName, M1_1, T, ref NB_ClassLimit, ref IsNB_Admin);                        
            B6_22 = belrinia.User_HY(LoginName, "");
            // Repeats the User_HY login test, again waived when B_6 is "Y", and keeps the typed
            // content in Session.
            if (B6_27_24 != "Y" && B6_22 != "Y")
            { Session["BBS_Temp_TP_TXT"] = U1_27_yy;Session["BBS_Temp_B6_14"] = B6_2; Session["BBS_Temp_B6_15"] = Story; Session["BBS_Temp_Code"] = U1_27_hf; belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "请登陆后再发贴！系统临时记录了输入的内容！"); }

            // A non-empty string from User_U8_CK is itself the message shown on return to the
            // board.
            B6_23 = belrinia.User_U8_CK(LoginName, "H2");
            if (B6_23 != "") { belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, B6_23); }


            //检查数值
            if (B6_10 == "1" || B6_10 == "2" || B6_10 == "5" || B6_10 == "6" || B6_10 == "7")
            {
                if (B6_11 == "")
                {
                    Session["BBS_Temp_TP_TXT"] = U1_27_yy;
                    Session["BBS_Temp_B6_14"] = B6_2; Session["BBS_Temp_B6_15"] = Story; Session["BBS_Temp_Code"] = U1_27_hf;
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "发送失败！必须填写一个数值，系统临时记录了输入的内容！");
                }
                else
                {
                    try { B6_8 = Convert.ToInt32(B6_11); }
                    catch (Exception) { Session["BBS_Temp_TP_TXT"] = U1_27_yy; Session["BBS_Temp_B6_14"] = B6_2; Session["BBS_Temp_B6_15"] = Story; Session["BBS_Temp_Code"] = U1_27_hf; belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "发送失败！数值里有非数字类的字符，填写不正确，系统临时记录了输入的内容！"); }
                    if (B6_8 < 1)
                    {
                        Session["BBS_Temp_TP_TXT"] = U1_27_yy;
                        Session["BBS_Temp_B6_14"] = B6_2; Session["BBS_Temp_B6_15"] = Story; Session["BBS_Temp_Code"] = U1_27_hf;
                        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "发送失败！数值必须大于0，系统临时记录了输入的内容！");
                    }
                }
            }
            else
            {
                B6_11 = "";
            }

            //检查发贴间隔时间
            if (Admin_Power == "N" && IsNB_Admin < 1)
            {

                // Setting 9_31 is the minimum gap in seconds; when it is empty the default 10 is
                // used, and "0" disables the check.
                B6_27_21 = belrinia.GetSet("9_31");
                if (B6_27_21 != "") { B6_27_21_2 = B6_27_21; }

                //检查上次发贴时间
                DateTime nowTime = DateTime.Now, lastTime = nowTime.AddDays(-365);
                B6_xj_read = belrinia.GCK("belrinia.GS");
                if (B6_xj_read != "") { lastTime = Convert.ToDateTime(B6_xj_read); }

                TimeSpan ts1 = nowTime - lastTime;

                int Now_GS; Now_GS = (int)ts1.TotalSeconds;
                // Now_GS is the truncated number of seconds since the last post. With a limit of
                // 10, a post 4 seconds after the last gives 4, which is below 10, so the user is
                // told to wait 10 seconds.
                if (Now_GS < Convert.ToInt32(B6_27_21_2) && B6_27_21_2 != "0")
                {
                    Session["BBS_Temp_TP_TXT"] = U1_27_yy;
                    Session["BBS_Temp_B6_14"] = B6_2; Session["BBS_Temp_B6_15"] = Story; Session["BBS_Temp_Code"] = U1_27_hf;
                    belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "请隔" + B6_27_21_2 + "秒再发贴！系统临时记录了输入的内容！");
                }

                //设置本次发帖时间
                belrinia.WCKM("belrinia.GS", DateTime.Now.ToString(), 365);
            }

            //检查审核方式
            B6_27_22 = belrinia.GetSet("9_32");//先取管理上设的不审核方式             
            // Setting 9_32 selects the review mode and defaults to "1" when empty. B6_27_23
            // becomes the notice passed to D1_3_2 and is empty when no review is needed.
            if (B6_27_22 != "") { B6_27_22_Max = B6_27_22; }
            else { B6_27_22_Max = "1"; }

            // Every case sets B6_7 to "1" or "5", so the branches below only test for those two
            // values.
            switch (B6_27_22_Max)
            {
                case "0": B6_7 = "5"; B6_27_23 = "发送成功！管理员<font color=red>正在审核</font>，请稍候！"; break;//要管理员审核
                case "1": B6_7 = "1"; B6_27_23 = ""; break;//不检查
                case "2":
                    B6_7 = "5"; B6_27_23 = "发送成功！系统<font color=red>正在审核</font>，请稍候！";
                    // In mode "2", a login name found in the lowercased list from setting 9_24
                    // skips review. Otherwise title, body, TP_TXT and Code must all pass GL_SK,
                    // and when setting 10_3 is "0" the body must also pass GL_SK_IMG. Any failure
                    // leaves status "5".
                    if (belrinia.IsIN(LoginName, belrinia.GetSet("9_24").ToLower()) == "Y") { B6_7 = "1"; B6_27_23 = ""; break; }    //VIP用户免审核
                    if (belrinia.GL_SK(B6_2) == "Y" && belrinia.GL_SK(Story) == "Y" && belrinia.GL_SK(U1_27_yy) == "Y" && belrinia.GL_SK(U1_27_hf) == "Y") 
                    {
                        if (belrinia.GetSet("10_3") == "0")//要图片审核
                        {
                            if (belrinia.GL_SK_IMG(Story) == "Y" && belrinia.GL_SK(U1_27_yy) == "Y")
                            { B6_7 = "1"; B6_27_23 = ""; break; }
                        }
                        else
                        {
                            B6_7 = "1"; B6_27_23 = "";
                            break;
                        }
                    }//否则要管理员审核
                    break;
                default: B6_7 = "5"; B6_27_23 = "发送成功！系统<font color=red>正在审核</font>，请稍候！"; break;//默认先审
            }

            // Single quotes are doubled in every remaining text value because each one is placed
            // inside a quoted SQL literal below; title, body and B6_27 were doubled when they were
            // read.
            TypeTP = TypeTP.Replace("'", "''");
            B6_10 = B6_10.Replace("'", "''");
            B6_11 = B6_11.Replace("'", "''");
            B6_12 = B6_12.Replace("'", "''");
            B6_13 = B6_13.Replace("'", "''");
            B6_15 = B6_15.Replace("'", "''");
            B6_3 = B6_3.Replace("'", "''");
            U1_27 = U1_27.Replace("'", "''");
            U1_27_yy = U1_27_yy.Replace("'", "''");
            U1_27_hf = U1_27_hf.Replace("'", "''");

            // Any SelCZ value other than the four cases below writes nothing.
            switch (B6_24)
            {
                case "SendNew"://=====单击新开贴子按钮=============
                    {
                        // An empty title is answered with a script alert that goes back one page,
                        // and Response.End ends the response.
                        if (B6_2 == "")
                        {
                            Response.Write("<script>alert('没有标题信息，发送失败了！');window.history.go(-1)</script>");
                            Response.End();
                        }

                        // Get_B5_TB gives the current P_QZ_B5_ table number, and New_B5_TB may
                        // replace it through ref; the result is both a column value and the suffix
                        // of the table name.
                        B5_TB = Get_B5_TB();
                        B5_SendNew = B5_TB.ToString();
                        New_B5_TB(B6_TB_NUM, ref B5_SendNew);

                        // Setting 9_8 overrides the default of 2 points for a new topic.
                        B6_27_22 = belrinia.GetSet("9_8");
                        if (B6_27_22 != "") { U1_16_Max = Convert.ToInt32(B6_27_22); }

                        switch (B6_10)
                        {
                            // Type 2 gives away B6_8 points: the user needs at least that many and
                            // may give at most ten times the credit U1_19. Example: credit 3 caps
                            // the gift at 30. Giving 25 passes; 25/10 is integer division, so
                            // B6_GS_All = (int)(2 + 0.5) = 2. U1_16_Max becomes 2 - 25 = -23, so
                            // points drop by 23, credit by 2, and B5_signup_read is 46.
                            case "2": B6_8 = Convert.ToInt32(B6_11);

                                B6_Column_Max = User_U1_19 * 10;

                                if (User_U1_16 < B6_8) { belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "你的积分不够" + B6_8 + "！"); }
                                else if (B6_8 > B6_Column_Max) { belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "你最多只能送" + B6_Column_Max + "分！"); }

                                B6_GS_All = (int)(B6_8 / 10 + 0.5);

                                U1_16_Max = U1_16_Max - B6_8; //多加的积分
                                B5_signup_read = Math.Abs(U1_16_Max) * 2;


                                // The topic row goes into P_QZ_B3 first. GetNewID returns its id,
                                // which becomes B6_ID of the first post (SubID '0') in
                                // P_QZ_B5_<table>; that post's own id is kept in B5_signup_ID.
                                string SendNew1 = "insert into P_QZ_B3(B5_TB,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18) values(" + B5_SendNew + "," + T + ",'" + LoginName + "','" + LoginName + "','" + U1_23_SJ + "','" + U1_23_SJ + "',0,0,'" + TypeTP + "','" + B6_10 + "','" + B6_11 + "','" + B6_7 + "','','','" + B6_12 + "','" + B6_2 + "'," + Get_GS0_All + ",'" + U1_27 + "')";
                                B5_signup = GetNewID(SendNew1);

                                string SendNew2 = "insert into P_QZ_B5_" + B5_SendNew + "(B6_ID,SubID,U1_1,B6_1,B6_4,B6_5,B6_6,B6_7,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_22,B6_23,B6_24,B6_25) values(" + B5_signup + ",'0','" + LoginName + "','" + U1_23_SJ + "','" + TypeTP + "','" + B6_10 + "','" + B6_11 + "','" + B6_7 + "','','" + B6_13 + "',0,'" + B6_12 + "','" + B6_2 + "','" + Story + "','" + B6_3 + "'," + Get_GS0_All + ",'" + U1_27 + "','','','" + U1_27_yy + "','" + B6_15 + "','" + U1_27_hf + "','" + B6_27 + "','')";
                                B5_signup_ID = GetNewID(SendNew2);//新贴的ID

                                // The counters are reread after the inserts and then changed: post
                                // count plus 1, points plus U1_16_Max, credit minus B6_GS_All and
                                // U1_26 plus B5_signup_read. Each change goes through User_Up2 and
                                // into P_QZ_U1.
                                belrinia.User_Read2(LoginName);
                                User_U1_14 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_14"));
                                User_U1_16 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_16"));
                                User_U1_19 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_19"));
                                B5_signup_readGS = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_26"));

                                User_U1_14 += 1; User_U1_16 = User_U1_16 + U1_16_Max; User_U1_19 = User_U1_19 - B6_GS_All; B5_signup_readGS = B5_signup_readGS + B5_signup_read;

                                belrinia.User_Up2(LoginName, "U1_14", User_U1_14);
                                belrinia.User_Up2(LoginName, "U1_16", User_U1_16);
                                belrinia.User_Up2(LoginName, "U1_19", User_U1_19);
                                belrinia.User_Up2(LoginName, "U1_26", B5_signup_readGS);

                                // This branch writes the computed totals to P_QZ_U1, whereas the
                                // type 7 and default branches add increments inside the SQL.
                                string sql6 = "update P_QZ_U1 set U1_14=" + User_U1_14 + ",U1_16=" + User_U1_16 + ",U1_19=" + User_U1_19 + ",U1_26=" + B5_signup_readGS + " where U1_1='" + LoginName + "'";
                                belrinia.WriteDB(sql6);

                                // A post waiting for review also gets a row in P_QZ_B2 that links
                                // the board, topic id, table number and post id.
                                if (B6_7 == "5")
                                {
                                    string sql7 = "insert into P_QZ_B2(B1_ID,B6_ID,B5_TB,B5_ID,U1_1,B6_1,B6_4,B6_5,B6_6,B6_7,B6_13,B6_14,B6_17,B6_18) values(" + T + "," + B5_signup + "," + B5_SendNew + "," + B5_signup_ID + ",'" + LoginName + "','" + U1_23_SJ + "','" + TypeTP + "','" + B6_10 + "','" + B6_11 + "','" + B6_7 + "','" + B6_12 + "','" + B6_2 + "'," + Get_GS0_All + ",'" + U1_27 + "')";
                                    belrinia.WriteDB(sql7);
                                }
                                break;

                            case "7":
                                // Type 7 checks only that the user holds B6_8 points. There is no
                                // credit cap and B6_GS_All stays 0, so U1_19 is not touched.
                                // Example: the default 2 and B6_8 = 5 give U1_16_Max -3 and
                                // B5_signup_read 6.
                                if (User_U1_16 < B6_8) { belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "你的积分没够" + B6_8 + "！"); }

                                U1_16_Max = U1_16_Max - B6_8; //多加的积分
                                B5_signup_read = Math.Abs(U1_16_Max) * 2;

                                string SendNew3 = "insert into P_QZ_B3(B5_TB,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18) values(" + B5_SendNew + "," + T + ",'" + LoginName + "','" + LoginName + "','" + U1_23_SJ + "','" + U1_23_SJ + "',0,0,'" + TypeTP + "','" + B6_10 + "','" + B6_11 + "','" + B6_7 + "','','','" + B6_12 + "','" + B6_2 + "'," + Get_GS0_All + ",'" + U1_27 + "')";
                                B5_signup = GetNewID(SendNew3);

                                string SendNew4 = "insert into P_QZ_B5_" + B5_SendNew + "(B6_ID,SubID,U1_1,B6_1,B6_4,B6_5,B6_6,B6_7,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_22,B6_23,B6_24,B6_25) values(" + B5_signup + ",'0','" + LoginName + "','" + U1_23_SJ + "','" + TypeTP + "','" + B6_10 + "','" + B6_11 + "','" + B6_7 + "','','" + B6_13 + "',0,'" + B6_12 + "','" + B6_2 + "','" + Story + "','" + B6_3 + "'," + Get_GS0_All + ",'" + U1_27 + "','','','" + U1_27_yy + "','" + B6_15 + "','" + U1_27_hf + "','" + B6_27 + "','')";
                                B5_signup_ID = GetNewID(SendNew4);//新贴的ID

                                belrinia.User_Read2(LoginName);
                                User_U1_14 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_14"));
                                User_U1_16 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_16"));
                                B5_signup_readGS = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_26"));

                                User_U1_14 += 1; User_U1_16 = User_U1_16 + U1_16_Max; B5_signup_readGS = B5_signup_readGS + B5_signup_read;

                                belrinia.User_Up2(LoginName, "U1_14", User_U1_14);
                                belrinia.User_Up2(LoginName, "U1_16", User_U1_16);
                                belrinia.User_Up2(LoginName, "U1_26", B5_signup_readGS);

                                string sqlup3 = "update P_QZ_U1 set U1_14=U1_14+1,U1_16=U1_16+" + U1_16_Max + ",U1_26=U1_26+" + B5_signup_read + " where U1_1='" + LoginName + "'";
                                belrinia.WriteDB(sqlup3);


                                if (B6_7 == "5")
                                {
                                    string sql8 = "insert into P_QZ_B2(B1_ID,B6_ID,B5_TB,B5_ID,U1_1,B6_1,B6_4,B6_5,B6_6,B6_7,B6_13,B6_14,B6_17,B6_18) values(" + T + "," + B5_signup + "," + B5_SendNew + "," + B5_signup_ID + ",'" + LoginName + "','" + U1_23_SJ + "','" + TypeTP + "','" + B6_10 + "','" + B6_11 + "','" + B6_7 + "','" + B6_12 + "','" + B6_2 + "'," + Get_GS0_All + ",'" + U1_27 + "')";
                                    belrinia.WriteDB(sql8);
                                }
                                break;

                            default://=========0,1,5,8    发无附件和邀请类型的贴子==========

                                // Other types keep U1_16_Max as set above, so with the default 2
                                // the user gains 2 points and U1_26 grows by 4.
                                B5_signup_read = Math.Abs(U1_16_Max) * 2;

                                string SendNew5 = "insert into P_QZ_B3(B5_TB,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18) values(" + B5_SendNew + "," + T + ",'" + LoginName + "','" + LoginName + "','" + U1_23_SJ + "','" + U1_23_SJ + "',0,0,'" + TypeTP + "','" + B6_10 + "','" + B6_11 + "','" + B6_7 + "','','','" + B6_12 + "','" + B6_2 + "'," + Get_GS0_All + ",'" + U1_27 + "')";
                                B5_signup = GetNewID(SendNew5);

                                string SendNew6 = "insert into P_QZ_B5_" + B5_SendNew + "(B6_ID,SubID,U1_1,B6_1,B6_4,B6_5,B6_6,B6_7,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_22,B6_23,B6_24,B6_25) values(" + B5_signup + ",'0','" + LoginName + "','" + U1_23_SJ + "','" + TypeTP + "','" + B6_10 + "','" + B6_11 + "','" + B6_7 + "','','" + B6_13 + "',0,'" + B6_12 + "','" + B6_2 + "','" + Story + "','" + B6_3 + "'," + Get_GS0_All + ",'" + U1_27 + "','','','" + U1_27_yy + "','" + B6_15 + "','" + U1_27_hf + "','" + B6_27 + "','')";
                                B5_signup_ID = GetNewID(SendNew6);//新贴的ID

                                belrinia.User_Read2(LoginName);
                                User_U1_14 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_14"));
                                User_U1_16 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_16"));
                                B5_signup_readGS = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_26"));

                                User_U1_14 += 1; User_U1_16 = User_U1_16 + U1_16_Max; B5_signup_readGS = B5_signup_readGS + B5_signup_read;

                                belrinia.User_Up2(LoginName, "U1_14", User_U1_14);
                                belrinia.User_Up2(LoginName, "U1_16", User_U1_16);
                                belrinia.User_Up2(LoginName, "U1_26", B5_signup_readGS);

                                string sqlup5 = "update P_QZ_U1 set U1_14=U1_14+1,U1_16=U1_16+" + U1_16_Max + ",U1_26=U1_26+" + B5_signup_read + " where U1_1='" + LoginName + "'";
                                belrinia.WriteDB(sqlup5);

                                if (B6_7 == "5")
                                {
                                    string sql10 = "insert into P_QZ_B2(B1_ID,B6_ID,B5_TB,B5_ID,U1_1,B6_1,B6_4,B6_5,B6_6,B6_7,B6_13,B6_14,B6_17,B6_18) values(" + T + "," + B5_signup + "," + B5_SendNew + "," + B5_signup_ID + ",'" + LoginName + "','" + U1_23_SJ + "','" + TypeTP + "','" + B6_10 + "','" + B6_11 + "','" + B6_7 + "','" + B6_12 + "','" + B6_2 + "'," + Get_GS0_All + ",'" + U1_27 + "')";
                                    belrinia.WriteDB(sql10);
                                }
                                break;
                        }

                        //发新贴时修改图片
                        string sqlup = "update P_QZ_B9 set B5_ID=" + B5_signup_ID + ",B5_TB=" + B5_SendNew + " where U1_1='" + LoginName + "' and B5_ID=-1 and B5_TB=-1";
                        belrinia.WriteDB(sqlup);

                        //处理新帖 区 
                        if (B6_7 == "5") { belrinia.Write_NewDB(M1_1, T, B6_2, LoginName, B5_signup, 0, 0, 0, 1); }
                        else
                        {
                            belrinia.Write_NewDB(M1_1, T, B6_2, LoginName, B5_signup, 1, 1, 1, 0);
                            belrinia.B13_Up("1", 1);
                            belrinia.B13_Up("2", 1);
                        }

                        // Temp_B6_Ref and Ref_ListBBS(T) run after all writes. D1_3_2 then gets
                        // the topic id, the review notice, the points change, the credit change
                        // and the U1_26 increase.
                        Temp_B6_Ref();
                        Ref_ListBBS(T);
                        belrinia.B10_Up("2", 1, "A");//全区帖子数量

                        D1_3_2(T, B5_signup, B6_27_23, U1_16_Max, B6_GS_All, B5_signup_read);
                        break;
                    }

                case "YinYong"://=====单击引用按钮=============
                    {

                        // SelCZ_T (B6_26) is the quoted topic's id; its table number is read with
                        // B6_3_Read before the insert.
                        if (B6_26 == "") { belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "操作已超时！"); }
                        B5_SendNew = B6_3_Read(B6_26, "B5_TB");

                        // Setting 9_9 gives the points for a quote or reply (default 2), and
                        // B5_signup_read is twice their absolute value.
                        B6_27_22 = belrinia.GetSet("9_9");
                        if (B6_27_22 != "") { U1_16_Max = Convert.ToInt32(B6_27_22); }

                        B5_signup_read = Math.Abs(U1_16_Max) * 2;

                        // The quote is stored as a follow-up post (SubID '1') under topic B6_26 in
                        // that topic's table.
                        string YinYong = "insert into P_QZ_B5_" + B5_SendNew + "(B6_ID,SubID,U1_1,B6_1,B6_4,B6_5,B6_6,B6_7,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_22,B6_23,B6_24,B6_25) values(" + B6_26 + ",'1','" + LoginName + "','" + U1_23_SJ + "','" + TypeTP + "','" + B6_10 + "','" + B6_11 + "','" + B6_7 + "','','" + B6_13 + "',0,'" + B6_12 + "','" + B6_2 + "','" + Story + "','" + B6_3 + "'," + Get_GS0_All + ",'" + U1_27 + "','','','" + U1_27_yy + "','" + B6_15 + "','" + U1_27_hf + "','" + B6_27 + "','')";
                        B5_signup_ID = GetNewID(YinYong);//新贴的ID


                        belrinia.User_Read2(LoginName);
                        User_U1_14 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_14"));
                        User_U1_16 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_16"));
                        B5_signup_readGS = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_26"));

                        User_U1_14 += 1; User_U1_16 = User_U1_16 + U1_16_Max; B5_signup_readGS = B5_signup_readGS + B5_signup_read;

                        belrinia.User_Up2(LoginName, "U1_14", User_U1_14);
                        belrinia.User_Up2(LoginName, "U1_16", User_U1_16);
                        belrinia.User_Up2(LoginName, "U1_26", B5_signup_readGS);

                        string sqlup = "update P_QZ_U1 set U1_14=U1_14+1,U1_16=U1_16+" + U1_16_Max + ",U1_26=U1_26+" + B5_signup_read + " where U1_1='" + LoginName + "'";
                        belrinia.WriteDB(sqlup);

                        // With status "1", B6_3 and B6_3_2 are each read, incremented and written
                        // back through B6_3_Up (for example 4 becomes 5). U1_1_2 is set to the
                        // login name and B6_2 to the request time, B6_3_Ref is called, and P_QZ_B3
                        // gets the values read back. With status "5", a P_QZ_B2 row is added and
                        // Write_UpDB's last flag is 1.
                        switch (B6_7)
                        {
                            case "1":
                                belrinia.Write_UpDB(M1_1, T, LoginName, B6_26, 1, 1, 0);
                                belrinia.B13_Up("2", 1);
                                int B6_3_Num;
                                B6_3_Num = Convert.ToInt32(B6_3_Read(B6_26, "B6_3")) + 1;
                                B6_3_Up(B6_26, "B6_3", B6_3_Num.ToString(), "Y");
                                B6_3_Num = Convert.ToInt32(B6_3_Read(B6_26, "B6_3_2")) + 1;
                                B6_3_Up(B6_26, "B6_3_2", B6_3_Num.ToString(), "Y");
                                B6_3_Up(B6_26, "U1_1_2", LoginName, "Y");
                                B6_3_Up(B6_26, "B6_2", U1_23_SJ.ToString(), "Y");
                                B6_3_Ref(B6_26);

                                string ddupdate2 = "update P_QZ_B3 set B6_2='" + U1_23_SJ + "',B6_3=" + B6_3_Read(B6_26, "B6_3") + ",B6_3_2=" + B6_3_Read(B6_26, "B6_3_2") + ",U1_1_2='" + LoginName + "' where B6_ID=" + B6_26;
                                belrinia.WriteDB(ddupdate2);
                                break;
                            case "5":
                                string sql11 = "insert into P_QZ_B2(B1_ID,B6_ID,B5_TB,B5_ID,U1_1,B6_1,B6_4,B6_5,B6_6,B6_7,B6_13,B6_14,B6_17,B6_18) values(" + T + "," + B6_26 + "," + B5_SendNew + "," + B5_signup_ID + ",'" + LoginName + "','" + U1_23_SJ + "','" + TypeTP + "','" + B6_10 + "','" + B6_11 + "','" + B6_7 + "','" + B6_12 + "','" + B6_2 + "'," + Get_GS0_All + ",'" + U1_27 + "')";
                                belrinia.WriteDB(sql11);
                                belrinia.Write_UpDB(M1_1, T, LoginName, B6_27_T2, 1, 1, 1);
                                break;
                        }
                        // P_QZ_B9 rows are rebound only when GetNewID returned a non-empty id.
                        if (B5_signup_ID != "")
                        {
                            string sqlup3 = "update P_QZ_B9 set B5_ID=" + B5_signup_ID + ",B5_TB=" + B5_SendNew + " where U1_1='" + LoginName + "' and B5_ID=-1 and B5_TB=-1";
                            belrinia.WriteDB(sqlup3);
                        }

                        Ref_ListBBS(B6_26);
                        Temp_B6_Ref();
                        belrinia.B10_Up("2", 1, "A");//全区帖子数量

                        D1_3_2(T, B6_26, B6_27_23, U1_16_Max, B6_GS_All, B5_signup_read);
                        break;

                    }

                case "HuiFu"://=====单击回复按钮=============
                    {

                        // For a reply the topic id comes from SelCZ_T2 instead of SelCZ_T; the
                        // points, counters and status handling follow the same steps as the quote
                        // branch.
                        if (B6_27_T2 == "") { belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "操作已超时！"); }
                        B5_SendNew = B6_3_Read(B6_27_T2, "B5_TB");

                        B6_27_22 = belrinia.GetSet("9_9");
                        if (B6_27_22 != "") { U1_16_Max = Convert.ToInt32(B6_27_22); }

                        B5_signup_read = Math.Abs(U1_16_Max) * 2;

                        string HuiFu = "insert into P_QZ_B5_" + B5_SendNew + "(B6_ID,SubID,U1_1,B6_1,B6_4,B6_5,B6_6,B6_7,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_22,B6_23,B6_24,B6_25) values(" + B6_27_T2 + ",'1','" + LoginName + "','" + U1_23_SJ + "','" + TypeTP + "','" + B6_10 + "','" + B6_11 + "','" + B6_7 + "','','" + B6_13 + "',0,'" + B6_12 + "','" + B6_2 + "','" + Story + "','" + B6_3 + "'," + Get_GS0_All + ",'" + U1_27 + "','','','" + U1_27_yy + "','" + B6_15 + "','" + U1_27_hf + "','" + B6_27 + "','')";
                        B5_signup_ID = GetNewID(HuiFu);//新贴的ID


                        belrinia.User_Read2(LoginName);
                        User_U1_14 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_14"));
                        User_U1_16 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_16"));
                        B5_signup_readGS = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_26"));

                        User_U1_14 += 1; User_U1_16 = User_U1_16 + U1_16_Max; B5_signup_readGS = B5_signup_readGS + B5_signup_read;

                        belrinia.User_Up2(LoginName, "U1_14", User_U1_14);
                        belrinia.User_Up2(LoginName, "U1_16", User_U1_16);
                        belrinia.User_Up2(LoginName, "U1_26", B5_signup_readGS);

                        string sqlup = "update P_QZ_U1 set U1_14=U1_14+1,U1_16=U1_16+" + U1_16_Max + ",U1_26=U1_26+" + B5_signup_read + " where U1_1='" + LoginName + "'";
                        belrinia.WriteDB(sqlup);

                        switch (B6_7)
                        {
                            case "1":
                                belrinia.Write_UpDB(M1_1, T, LoginName, B6_27_T2, 1, 1, 0);
                                belrinia.B13_Up("2", 1);
                                int B6_3_Num;
                                B6_3_Num = Convert.ToInt32(B6_3_Read(B6_27_T2, "B6_3")) + 1;
                                B6_3_Up(B6_27_T2, "B6_3", B6_3_Num.ToString(), "Y");
                                B6_3_Num = Convert.ToInt32(B6_3_Read(B6_27_T2, "B6_3_2")) + 1;
                                B6_3_Up(B6_27_T2, "B6_3_2", B6_3_Num.ToString(), "Y");
                                B6_3_Up(B6_27_T2, "U1_1_2", LoginName, "Y");
                                B6_3_Up(B6_27_T2, "B6_2", U1_23_SJ.ToString(), "Y");
                                B6_3_Ref(B6_27_T2);

                                // P_QZ_B3 receives the incremented B6_3 and B6_3_2 as read back
                                // through B6_3_Read, together with the request time and the login
                                // name.
                                string ddupdate = "update P_QZ_B3 set B6_2='" + U1_23_SJ + "',B6_3=" + B6_3_Read(B6_27_T2, "B6_3") + ",B6_3_2=" + B6_3_Read(B6_27_T2, "B6_3_2") + ",U1_1_2='" + LoginName + "' where B6_ID=" + B6_27_T2;
                                belrinia.WriteDB(ddupdate);
                                break;
                            case "5":
                                string sql12 = "insert into P_QZ_B2(B1_ID,B6_ID,B5_TB,B5_ID,U1_1,B6_1,B6_4,B6_5,B6_6,B6_7,B6_13,B6_14,B6_17,B6_18) values(" + T + "," + B6_27_T2 + "," + B5_SendNew + "," + B5_signup_ID + ",'" + LoginName + "','" + U1_23_SJ + "','" + TypeTP + "','" + B6_10 + "','" + B6_11 + "','" + B6_7 + "','" + B6_12 + "','" + B6_2 + "'," + Get_GS0_All + ",'" + U1_27 + "')";
                                belrinia.WriteDB(sql12);
                                belrinia.Write_UpDB(M1_1, T, LoginName, B6_27_T2, 1, 1, 1);
                                break;
                        }
                        if (B5_signup_ID != "")
                        {
                            string sqlup3 = "update P_QZ_B9 set B5_ID=" + B5_signup_ID + ",B5_TB=" + B5_SendNew + " where U1_1='" + LoginName + "' and B5_ID=-1 and B5_TB=-1";
                            belrinia.WriteDB(sqlup3);
                        }

                        Ref_ListBBS(B6_27_T2);
                        Temp_B6_Ref();
                        belrinia.B10_Up("2", 1, "A");//全区帖子数量

                        D1_3_2(T, B6_27_T2, B6_27_23, U1_16_Max, B6_GS_All, B5_signup_read);
                        break;

                    }

                case "Edit"://操作贴========
                    {

                        // Editing takes SelCZ_T as the topic id and SelCZ_T2 as the B5_ID of the
                        // post being changed.
                        if (B6_26 == "") { belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "操作已超时！"); }
                        B5_SendNew = B6_3_Read(B6_26, "B5_TB");

                        //检查是否本人编
                        string[] Ed_B6 = new string[3];
                        Ed_B6[0] = "";
                        Ed_B6[1] = "";
                        Ed_B6[2] = "";
                        string ED_SQL = "select U1_1,B6_1,SubID from P_QZ_B5_" + B5_SendNew + " where B5_ID=" + B6_27_T2 + " and B6_ID=" + B6_26;

                        // GetDB2 fills the array in the order of the column list, so index 0 is
                        // the author, 1 the post time and 2 the SubID.
                        belrinia.GetDB2(ED_SQL, "U1_1,B6_1,SubID", ref Ed_B6);
                        string Ed_U1_1 = Ed_B6[0].ToString();
                        string Ed_B6_1 = Ed_B6[1].ToString();
                        string Ed_SubID = Ed_B6[2].ToString();

                        // Ordinary users may edit only their own posts, and only within setting
                        // 10_2 minutes (default 1). With a limit of 1, a post 5 minutes old gives
                        // PostMinutes 5, which is above 1, so the edit is refused. Admins skip
                        // both checks.
                        if (Admin_Power == "N" && IsNB_Admin < 1)
                        {
                            int sbtime = 1;
                            B6_27_22 = belrinia.GetSet("10_2");
                            if (B6_27_22 != "") { sbtime = Convert.ToInt32(B6_27_22); }

                            B6_27_22 = Ed_B6_1;
                            TimeSpan ts = DateTime.Now - Convert.ToDateTime(B6_27_22);
                            int PostMinutes = (int)(ts.TotalMinutes);

                            if (PostMinutes > sbtime) { belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "从发贴到现在已经太长时间了，不允许编辑了！"); }
                            if (Ed_U1_1 != LoginName) { belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + T, "只能编辑自已发的贴子！"); }
                        }
                        // SubID "0" marks the first post of the topic, so only then are the
                        // topic's title B6_14 and size B6_17 changed, through B6_3_Up and B6_3_Ref
                        // and in P_QZ_B3.
                        if (Ed_SubID == "0")//只有编辑楼主时才会变化
                        {
                            B6_3_Up(B6_26, "B6_14", B6_2, "Y");
                            B6_3_Up(B6_26, "B6_17", Get_GS0_All.ToString(), "Y");
                            B6_3_Ref(B6_26);
                            string EditUP3 = "update P_QZ_B3 set B6_14='" + B6_2 + "',B6_17=" + Get_GS0_All + " where B6_ID=" + B6_26;
                            belrinia.WriteDB(EditUP3);
                        }

                        //=====更新2贴子==========
                        string EditUP4 = "update P_QZ_B5_" + B5_SendNew + " set B6_7='" + B6_7 + "',B6_14='" + B6_2 + "',B6_15='" + Story + "',B6_20='1',B6_22='" + B6_15 + "',B6_23='" + U1_27_hf + "',B6_24='" + B6_27 + "' where B5_ID=" + B6_27_T2;
                        belrinia.WriteDB(EditUP4);

                        if (B6_7 == "5")
                        {
                            // An edit that needs review is queued in P_QZ_B2 under the existing
                            // post id B6_27_T2.
                            string sql = "insert into P_QZ_B2(B1_ID,B6_ID,B5_TB,B5_ID,U1_1,B6_1,B6_4,B6_5,B6_6,B6_7,B6_13,B6_14,B6_17,B6_18) values(" + T + "," + B6_26 + "," + B5_SendNew + "," + B6_27_T2 + ",'" + LoginName + "','" + U1_23_SJ + "','" + TypeTP + "','" + B6_10 + "','" + B6_11 + "','" + B6_7 + "','" + B6_12 + "','" + B6_2 + "'," + Get_GS0_All + ",'" + U1_27 + "')";
                            belrinia.WriteDB(sql);
                        }

                        // Each edit is logged in P_QZ_SJ with the post id, the codes '2' and '0',
                        // the editor and the request time.
                        string Edit_QZ = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + B6_27_T2 + ",'2','0','" + LoginName + "','" + U1_23_SJ + "')";
                        belrinia.WriteDB(Edit_QZ);

                        //=====更新3图片=========
                        string sqlup1 = "update P_QZ_B9 set B5_ID=" + B6_27_T2 + ",B5_TB=" + B5_SendNew + " where U1_1='" + LoginName + "' and B5_ID=-1 and B5_TB=-1";
                        belrinia.WriteDB(sqlup1);

                        Temp_B6_Ref();
                        // Edits pass zero for the points, credit and U1_26 changes to D1_3_2,
                        // because the counters were not touched in this branch.
                        D1_3_2(T, B6_26, B6_27_23, 0, 0, 0);
                        break;
                    }
            }
        }
    }
}

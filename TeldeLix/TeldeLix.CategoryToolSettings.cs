/*
 * Lists, adds and edits the feature settings of one category, held as rows of P_QZ_BT1 tied to a
 * P_QZ_B1 row by B1_ID, and writes its HTML straight into the response. D3_1_Tools_SQL and
 * D3_1_Tools_MDB draw the stored rows as numbered radio-button lines, the first through SqlClient
 * and the second through OleDb. D3_1_2_1 and D3_1_2_3 draw the add and edit forms, and their
 * hidden field A sends the post to D3_1_2_2 or D3_1_2_4. Those handlers read the posted fields,
 * check them by feature code BT1_1, write the row, then call D3_1_ToolsNB and end the response.
 * IsSqlId decides whether an id goes into SQL text as posted or is replaced with 0.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;
using AspxOS_Tools;


namespace TeldeLix
{
    public partial class TeldeLix : Page
    {
        #region 其它非页面代码处理

        #region 功能设置处理／处理代码
        /// <summary>
        /// Runs strSQL over a SqlClient connection and expects the columns BT1_ID, BT1_1, BT1_2 and
        /// BT1_3 in every row. Each row becomes one table row: a radio button named BT1_ID, the
        /// running number and title, an optional sub-label, and the setting text BT1_3.
        /// </summary>
        void D3_1_Tools_SQL(string strSQL, string B1_5)
        {
            string BT1_ID, BT1_1, BT1_2, BT1_3, BT1_5;
            string sTitle1 = "", sTitle2 = "", sReTxt = "", sB1_2 = "";
            // Counts the rows read, so the listed items are numbered 1, 2, 3 in the order the
            // reader returns them.
            int i = 0;
            // The connection is created before the try, and it is opened only inside it, so the
            // finally block disposes it even when Open, ExecuteReader or the loop throws.
            SqlConnection myConn = new SqlConnection(pnx.MySQL());

            try
            {
                SqlCommand myCommand = new SqlCommand(strSQL);
                myCommand.Connection = myConn;

                myCommand.Connection.Open();

                SqlDataReader myReader = myCommand.ExecuteReader();
                //处理内容
                while (myReader.Read())
                {
                    BT1_ID = myReader["BT1_ID"].ToString();

                    BT1_1 = myReader["BT1_1"].ToString();
                    BT1_2 = myReader["BT1_2"].ToString();
                    BT1_3 = myReader["BT1_3"].ToString();
                    i = i + 1;

                    // In D3_1_2_1 the same three ref slots come back as the heading, the
                    // description and the form markup. Only the first, the display title of the
                    // feature code, is used here.
                    GetTools_Name(BT1_1, ref sTitle1, ref sTitle2, ref sReTxt, "", "");

                    Response.Write("<tr class=nb_tr onMouseover=this.className='tr_nbm' onMouseout=this.className='nb_tr'>");

                    Response.Write("<td>");
                    Response.Write("<table cellspacing=0 cellpadding=0>");
                    Response.Write("<td><input type=radio name=BT1_ID value='" + BT1_ID + "'></td>");
                    // The row number goes in front of the title, so the third row with title T
                    // prints "3.T".
                    Response.Write("<td><b>" + i + "." + sTitle1 + "</b>==><b>");



                    // Builds a combined key from feature code and stored value, for example "B_1"
                    // and "6" give "B_1_6". If the lookup returns a label for it, that label is
                    // printed. Otherwise the raw BT1_2 is printed, and nothing is printed when
                    // BT1_2 is empty too.
                    BT1_5 = BT1_1 + "_" + BT1_2;
                    pnx.GetTools_Name(BT1_5, ref sB1_2, ref sTitle2);

                    if (sB1_2 != "")
                    {
                        Response.Write(sB1_2);
                        Response.Write("==>");
                    }
                    else
                    {
                        if (BT1_2 != "")
                        {
                            Response.Write(BT1_2);
                            Response.Write("==>");
                        }
                    }
                    // B_5 and B_9 rows store page markup in BT1_3, so this list shows a red
                    // placeholder text in place of the stored content.
                    if (BT1_1 == "B_5" || BT1_1 == "B_9")
                    {
                        BT1_3 = "<font color=red>***此为网页代码***</font>";
                    }
                    Response.Write("</b></td><td>" + BT1_3 + "</td>");
                    Response.Write("</table>");

                    Response.Write("</td>");
                    Response.Write("</tr>");
                }
                // The connection is closed here on the normal path, and the finally block still
                // disposes it afterwards.
                myCommand.Connection.Close();
                myConn.Close();
            }
            finally
            {
                if (myConn != null)
                {
                    myConn.Dispose();
                }

            }
        }
        /// <summary>
        /// OleDb counterpart of D3_1_Tools_SQL, using the connection string from pnx.MyMDB(). It
        /// draws the same rows, but it writes BT1_3 unchanged for every feature code, B_5 and B_9
        /// included.
        /// </summary>
        void D3_1_Tools_MDB(string strSQL, string B1_5)
        {
            string BT1_ID, BT1_1, BT1_2, BT1_3, BT1_5;
            string sTitle1 = "", sTitle2 = "", sReTxt = "", sB1_2 = "";
            int i = 0;
            OleDbConnection myConn = new OleDbConnection(pnx.MyMDB());

            try
            {
                OleDbCommand myCommand = new OleDbCommand(strSQL);
                myCommand.Connection = myConn;

                myCommand.Connection.Open();

                OleDbDataReader myReader = myCommand.ExecuteReader();
                //处理内容
                while (myReader.Read())
                {
                    BT1_ID = myReader["BT1_ID"].ToString();

                    BT1_1 = myReader["BT1_1"].ToString();
                    BT1_2 = myReader["BT1_2"].ToString();
                    BT1_3 = myReader["BT1_3"].ToString();
                    i = i + 1;

                    // Only the title slot filled here is printed.
                    GetTools_Name(BT1_1, ref sTitle1, ref sTitle2, ref sReTxt, "", "");

                    Response.Write("<tr class=nb_tr onMouseover=this.className='tr_nbm' onMouseout=this.className='nb_tr'>");

                    Response.Write("<td>");
                    Response.Write("<table cellspacing=0 cellpadding=0>");
                    Response.Write("<td><input type=radio name=BT1_ID value='" + BT1_ID + "'></td>");
                    Response.Write("<td><b>" + i + "." + sTitle1 + "</b>==><b>");

                    // Same combined key as the SqlClient version, for example "B_10" with "30"
                    // gives "B_10_30".
                    BT1_5 = BT1_1 + "_" + BT1_2;
                    pnx.GetTools_Name(BT1_5, ref sB1_2, ref sTitle2);

                    if (sB1_2 != "")
                    {
                        Response.Write(sB1_2);
                        Response.Write("==>");
                    }
                    else
                    {
                        if (BT1_2 != "")
                        {
                            Response.Write(BT1_2);
                            Response.Write("==>");
                        }
                    }

                    // There is no placeholder swap here, so stored markup in BT1_3 is emitted into
                    // the list as it is.
                    Response.Write("</b></td><td>" + BT1_3 + "</td>");
                    Response.Write("</table>");

                    Response.Write("</td>");
                    Response.Write("</tr>");
                }
                myCommand.Connection.Close();
                myConn.Close();
            }
            finally
            {
                // Disposal runs whether or not the read loop completed.
                if (myConn != null)
                {
                    myConn.Dispose();
                }

            }
        }
        #endregion

        #region 添加功能
        /// <summary>
        /// Draws the add form for one feature code. The posted B1_ID, BT1_1 and B1_5 choose the
        /// category and the feature. GetTools_Name, called with empty current values, supplies the
        /// heading, the description and the input markup. The category name comes from P_QZ_B1. The
        /// form posts back to TeldeLix.aspx with A=D3_1_2_2.
        /// </summary>
        void D3_1_2_1()
        {
            Banner_Admin();

            string sNB_1, sSQL, BT1_1;
            string D3_1_1Title = "", sReTxt = "", sCode = "";
            string B1_ID, B1_5;

            BT1_1 = pnx.cf("BT1_1");
            B1_ID = pnx.cf("B1_ID");
            B1_5 = pnx.cf("B1_5");

            // The empty last two arguments mean there are no existing values, so the generated
            // inputs start blank. D3_1_2_3 passes the stored values in these positions instead.
            GetTools_Name(BT1_1, ref D3_1_1Title, ref sReTxt, ref sCode, "", "");

            // A non-numeric B1_ID is replaced by 0 before it is spliced into the query, so the
            // lookup still runs without using the posted text.
            sSQL = "select B1_1 from P_QZ_B1 where B1_ID=" + (IsSqlId(B1_ID) ? B1_ID : "0");
            sNB_1 = pnx.GetDB(sSQL, "B1_1");
            // These scripts are written before the form, whose onsubmit calls ckck().
            pnx.JsCo();
            pnx.JsIs();
            pnx.JsCk();

            Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：分类的创建与管理</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff >");
            Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            // onsubmit returns ckck()'s result, so the browser posts the form only when ckck()
            // does not return false.
            Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ckck())>");
            Response.Write("<tr><td>");
            Response.Write("<table bgcolor=#eeeeee width=100% cellspacing=2 cellpadding=0 ID=Set_1 style='border:1 solid #888' >");
            Response.Write("<tr bgcolor=#ffffff><td height=25 colspan=68 align=center bgcolor=#dddddd><b><font color=red>" + sNB_1 + "</font> => [ " + D3_1_1Title + " ] 设置</b></td></tr>");
            // Feature-specific inputs. The hidden fields below carry only B1_ID, BT1_1, B1_5 and
            // A, so the BT1_2 and BT1_3 values that D3_1_2_2 reads must come from this markup.
            Response.Write(sCode);
            Response.Write("<tr bgcolor=#ffffff><td colspan=68><br><font color=red>功能说明：</font><br> " + sReTxt + "</td></tr>");
            Response.Write("<tr><td height=16 colspan=68><hr></td></tr>");
            // The hidden fields carry the category id, the feature code and B1_5 (passed through
            // HtmlAttr) to the handler. A=D3_1_2_2 selects the add handler on submit.
            Response.Write("<input type=hidden name=B1_ID value='" + B1_ID + "'><input type=hidden name=BT1_1 value='" + BT1_1 + "'><input type=hidden name=B1_5 value='" + HtmlAttr(B1_5) + "'><input type=hidden name=A value='D3_1_2_2'>");
            Response.Write("<tr bgcolor=#ffffff><td align=center colspan=68><br><input type=submit value=' 添 加 '> <br><br></td></tr>");
            Response.Write("</table>");
            Response.Write("</td></tr>");
            Response.Write("</form>");
            Response.Write("</table>");
        }
        #endregion


        #region 添加功能
        /// <summary>
        /// Handles the add post. The steps run in this order: read the fields, call AdminNB, check
        /// the ids, treat whitespace-only values as empty, run the per-code checks, insert,
        /// refresh, redraw. Every listed code first asks CkDB whether this B1_ID already has a row
        /// with the same BT1_1 and stops if so, which keeps at most one row per category and
        /// feature code. A rejected value redraws the list through D3_1_ToolsNB and ends the
        /// response before the insert.
        /// </summary>
        void D3_1_2_2()
        {
            string sSQL, B1_ID, BT1_1, BT1_2, BT1_3, B1_5;
            int P;
            B1_ID = pnx.cf("B1_ID");
            BT1_1 = pnx.cf("BT1_1");
            // The two setting values are read with cfw, while the ids and the code are read with
            // cf.
            BT1_2 = pnx.cfw("BT1_2");
            BT1_3 = pnx.cfw("BT1_3");

            B1_5 = pnx.cf("B1_5");
            // Runs before any input check or database write.
            AdminNB(B1_5);

            // Rejects an empty or non-numeric B1_ID, an empty feature code, or a code containing a
            // single quote. BT1_1 is later placed between single quotes in both the duplicate
            // query and the insert.
            if (B1_ID == "" || BT1_1 == "" || !IsSqlId(B1_ID) || (BT1_1 != null && BT1_1.IndexOf('\'') >= 0))
            {
                pnx.GoTo("TeldeLix.aspx?A=D3_1&B1_5=" + B1_5, "操作已超时！");
            }

            // Removes spaces and line breaks only to test for emptiness. If nothing remains, for
            // example from "  \r\n", the value becomes "". Otherwise the original text, inner
            // spaces included, is kept, so " a b" stays " a b".
            string checkstr = BT1_2.Replace(" ", "").Replace("\r\n", "").Replace("\r", "").Replace("\n", "");
            if (checkstr == "")
            {
                BT1_2 = checkstr;
            }
            // Same whitespace-only rule for BT1_3.
            checkstr = BT1_3.Replace(" ", "").Replace("\r\n", "").Replace("\r", "").Replace("\n", "");
            if (checkstr == "")
            {
                BT1_3 = checkstr;
            }
            // The cases differ in which field must be non-empty: BT1_2 for B_2, B_3 and B_10,
            // BT1_3 for the others. A code that matches no case skips every check, including the
            // duplicate check, and goes straight to the insert.
            switch (BT1_1)
            {
                case "B_1"://一级级别组
                    // Trailing commas are cut before the empty test, so "3,5,," becomes "3,5" and
                    // a lone "," becomes "" and is then rejected.
                    BT1_3 = BT1_3.TrimEnd(new char[] { ',' });
                    // CkDB answering "Y" means a row for this category and code already exists.
                    sSQL = "select BT1_ID from P_QZ_BT1 where B1_ID=" + B1_ID + " and BT1_1='" + BT1_1 + "'";
                    if (pnx.CkDB(sSQL) == "Y")
                    {
                        Response.Write("<script>alert('这个功能已经存在，不能重复设置！')</script>");
                        D3_1_ToolsNB(B1_ID, B1_5);
                        // Ends the request right after redrawing the list, so the insert at the
                        // end of the method is not reached.
                        Response.End();
                    }
                    // Only the values "6" and "7" of BT1_2 require BT1_3 to be a non-empty
                    // integer. Any other BT1_2 accepts BT1_3 as it is.
                    if (BT1_2 == "6" || BT1_2 == "7")
                    {
                        if (BT1_3 == "")
                        {
                            Response.Write("<script>alert('级别＼积分不能为空！')</script>");
                            D3_1_ToolsNB(B1_ID, B1_5);
                            Response.End();
                        }

                        try
                        {
                            // Used only as a test: "12" passes, while "1.5", "abc" and
                            // "99999999999" throw and are caught below. The stored value stays the
                            // string BT1_3, not P.
                            P = Convert.ToInt32(BT1_3);

                        }

                        catch (Exception)
                        {
                            Response.Write("<script>alert('级别＼积分必须是数字！')</script>");
                            D3_1_ToolsNB(B1_ID, B1_5);
                            Response.End();
                        }
                    }
                    break;//一级级别组


                // B_2 needs a value in BT1_2. An empty one redraws the list and stops without any
                // alert.
                case "B_2"://二级级别组
                    sSQL = "select BT1_ID from P_QZ_BT1 where B1_ID=" + B1_ID + " and BT1_1='" + BT1_1 + "'";
                    if (pnx.CkDB(sSQL) == "Y")
                    {
                        Response.Write("<script>alert('这个功能已经存在，不能重复设置！')</script>");
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }

                    if (BT1_2 == "")
                    {
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;//二级级别组

                case "B_3"://论坛说明
                    // B_3 also trims trailing commas from BT1_3, but its required field is BT1_2.
                    BT1_3 = BT1_3.TrimEnd(new char[] { ',' });
                    sSQL = "select BT1_ID from P_QZ_BT1 where B1_ID=" + B1_ID + " and BT1_1='" + BT1_1 + "'";
                    if (pnx.CkDB(sSQL) == "Y")
                    {
                        Response.Write("<script>alert('这个功能已经存在，不能重复设置！')</script>");
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    if (BT1_2 == "")
                    {
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;

                // B_4 through B_9, B_11 and B_12 require BT1_3. An empty value redraws and stops
                // silently, and only a duplicate gets an alert.
                case "B_4"://简要说明
                    sSQL = "select BT1_ID from P_QZ_BT1 where B1_ID=" + B1_ID + " and BT1_1='" + BT1_1 + "'";
                    if (pnx.CkDB(sSQL) == "Y")
                    {
                        Response.Write("<script>alert('简要说明已经存在，不能重复设置！')</script>");
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    if (BT1_3 == "")
                    {
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;

                case "B_5"://个性列表
                    sSQL = "select BT1_ID from P_QZ_BT1 where B1_ID=" + B1_ID + " and BT1_1='" + BT1_1 + "'";
                    if (pnx.CkDB(sSQL) == "Y")
                    {
                        Response.Write("<script>alert('个性列表代码已经存在，不能重复设置！')</script>");
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    if (BT1_3 == "")
                    {
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;//个性列表

                case "B_6"://Css样式
                    sSQL = "select BT1_ID from P_QZ_BT1 where B1_ID=" + B1_ID + " and BT1_1='" + BT1_1 + "'";
                    if (pnx.CkDB(sSQL) == "Y")
                    {
                        Response.Write("<script>alert('这个功能已经存在，不能重复设置！')</script>");
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    if (BT1_3 == "")
                    {
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;//Css样式

                case "B_7"://层叠标题图
                    sSQL = "select BT1_ID from P_QZ_BT1 where B1_ID=" + B1_ID + " and BT1_1='" + BT1_1 + "'";
                    if (pnx.CkDB(sSQL) == "Y")
                    {
                        Response.Write("<script>alert('标志图路径已经存在，不能重复设置！')</script>");
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    if (BT1_3 == "")
                    {
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;//层叠标题图

                case "B_8"://访问的条件
                    sSQL = "select BT1_ID from P_QZ_BT1 where B1_ID=" + B1_ID + " and BT1_1='" + BT1_1 + "'";
                    if (pnx.CkDB(sSQL) == "Y")
                    {
                        Response.Write("<script>alert('这个功能已经存在，不能重复设置！')</script>");
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    if (BT1_3 == "")
                    {
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;

                case "B_9"://个性化阅读
                    sSQL = "select BT1_ID from P_QZ_BT1 where B1_ID=" + B1_ID + " and BT1_1='" + BT1_1 + "'";
                    if (pnx.CkDB(sSQL) == "Y")
                    {
                        Response.Write("<script>alert('个性化阅读代码代码已经存在，不能重复设置！')</script>");
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    if (BT1_3 == "")
                    {
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;//个性化阅读代码

                // B_10 requires BT1_2 to be an integer of at least 1. "30" is accepted, while "0",
                // "-3" and "x" are refused.
                case "B_10"://自动过时间
                    sSQL = "select BT1_ID from P_QZ_BT1 where B1_ID=" + B1_ID + " and BT1_1='" + BT1_1 + "'";
                    if (pnx.CkDB(sSQL) == "Y")
                    {
                        Response.Write("<script>alert('自动过时功能已经存在，不能重复设置！')</script>");
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    if (BT1_2 == "")
                    {
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                        break;
                    }

                    try
                    {
                        P = Convert.ToInt32(BT1_2);
                        if (P < 1)
                        {
                            D3_1_ToolsNB(B1_ID, B1_5);
                            Response.End();
                        }

                    }

                    catch (Exception)
                    {
                        Response.Write("<script>alert('时间必须是数字！')</script>");
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;

                case "B_11"://自动关闭
                    BT1_3 = BT1_3.TrimEnd(new char[] { ',' });
                    sSQL = "select BT1_ID from P_QZ_BT1 where B1_ID=" + B1_ID + " and BT1_1='" + BT1_1 + "'";
                    if (pnx.CkDB(sSQL) == "Y")
                    {
                        Response.Write("<script>alert('自动关闭功能已经存在，不能重复设置！')</script>");
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    if (BT1_3 == "")
                    {
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;


                case "B_12"://版主名单
                    // A trailing-comma list such as "a,b," is stored as "a,b".
                    BT1_3 = BT1_3.TrimEnd(new char[] { ',' });
                    sSQL = "select BT1_ID from P_QZ_BT1 where B1_ID=" + B1_ID + " and BT1_1='" + BT1_1 + "'";
                    if (pnx.CkDB(sSQL) == "Y")
                    {
                        Response.Write("<script>alert('版主名单已经建立，不能重复设置！')</script>");
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    if (BT1_3 == "")
                    {
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;





            }

            // B1_ID goes into the SQL unquoted, which is why it had to pass IsSqlId above. BT1_1,
            // BT1_2 and BT1_3 are placed between single quotes.
            sSQL = "insert into P_QZ_BT1(B1_ID,BT1_1,BT1_2,BT1_3) values(" + B1_ID + ",'" + BT1_1 + "','" + BT1_2 + "','" + BT1_3 + "')";
            pnx.WriteDB(sSQL);
            // After the write, the category is refreshed through Ref_NB with B1_5 and Ref_NBT with
            // B1_ID. Then the list is redrawn and the response ends.
            pnx.Ref_NB(B1_5); pnx.Ref_NBT(B1_ID);
            D3_1_ToolsNB(B1_ID, B1_5);
            Response.End();
        }
        #endregion

        #region 编辑
        /// <summary>
        /// Draws the edit form for an existing row. The ids arrive as parameters, and the row's
        /// current BT1_2 and BT1_3 are loaded and handed to GetTools_Name, so the generated inputs
        /// show the stored values. On submit it posts A=D3_1_2_4 together with BT1_ID.
        /// </summary>
        void D3_1_2_3(string BT1_ID, string BT1_1, string B1_ID, string B1_5)
        {
            Banner_Admin();
            string sNB_1, sSQL, BT1_2, BT1_3;
            string D3_1_1Title = "", sReTxt = "", sCode = "";
            // Two slots start empty and are filled in the order of the column list "BT1_2,BT1_3"
            // given to GetDB2 below.
            string[] s_4 = { "", "" };

            sSQL = "select B1_1 from P_QZ_B1 where B1_ID=" + (IsSqlId(B1_ID) ? B1_ID : "0");
            sNB_1 = pnx.GetDB(sSQL, "B1_1");

            // A non-numeric BT1_ID becomes 0 before it reaches the SQL text, the same way B1_ID is
            // handled above.
            sSQL = "select BT1_2,BT1_3 from P_QZ_BT1 where BT1_ID=" + (IsSqlId(BT1_ID) ? BT1_ID : "0");
            pnx.GetDB2(sSQL, "BT1_2,BT1_3", ref s_4);

            BT1_2 = s_4[0].ToString();
            BT1_3 = s_4[1].ToString();

            // Unlike the add form, the stored values are passed in the last two positions here.
            GetTools_Name(BT1_1, ref D3_1_1Title, ref sReTxt, ref sCode, BT1_2, BT1_3);

            pnx.JsCo();
            pnx.JsIs();
            pnx.JsCk();

            Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：分类的创建与管理</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff >");
            Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ckck())>");
            Response.Write("<tr><td>");
            Response.Write("<table bgcolor=#eeeeee width=100% cellspacing=2 cellpadding=0 ID=Set_1 style='border:1 solid #888' >");
            Response.Write("<tr bgcolor=#ffffff><td height=25 colspan=68 align=center bgcolor=#dddddd><b><font color=red>" + sNB_1 + "</font> => [ " + D3_1_1Title + " ] 设置</b></td></tr>");
            Response.Write(sCode);
            Response.Write("<tr bgcolor=#ffffff><td colspan=68><br><font color=red>功能说明：</font><br> " + sReTxt + "</td></tr>");
            Response.Write("<tr><td height=16 colspan=68><hr></td></tr>");
            // Adds BT1_ID, which D3_1_2_4 reads as the row to change, and sets A=D3_1_2_4 to
            // select the edit handler.
            Response.Write("<input type=hidden name=B1_ID value='" + B1_ID + "'><input type=hidden name=BT1_ID value='" + BT1_ID + "'><input type=hidden name=BT1_1 value='" + BT1_1 + "'><input type=hidden name=B1_5 value='" + HtmlAttr(B1_5) + "'><input type=hidden name=A value='D3_1_2_4'>");
            // The back button only steps browser history, and the form is not submitted.
            Response.Write("<tr bgcolor=#ffffff><td align=center colspan=68><br><input type=button value=' 返 回 ' onclick=window.history.go(-1)>&nbsp;&nbsp;&nbsp;&nbsp;<input type=submit value=' 确 定 '> <br><br></td></tr>");
            Response.Write("</table>");
            Response.Write("</td></tr>");
            Response.Write("</form>");
            Response.Write("</table>");


        }

        #endregion

        #region 编辑
        /// <summary>
        /// Handles the edit post. It skips the duplicate check because the row already exists.
        /// Where the add handler refuses an empty required value, this handler deletes the row
        /// instead, so clearing a setting removes it. B_1 has no delete branch. Every other listed
        /// code deletes the row, refreshes and ends before the update.
        /// </summary>
        void D3_1_2_4()
        {
            string sSQL, sTemp = "", B1_ID, BT1_1, BT1_2, BT1_3, BT1_4, B1_5;
            int P;
            B1_ID = pnx.cf("B1_ID");
            // The posted BT1_ID is held in BT1_4 and names the row to update or delete.
            BT1_4 = pnx.cf("BT1_ID");
            BT1_1 = pnx.cf("BT1_1");
            BT1_2 = pnx.cfw("BT1_2");
            BT1_3 = pnx.cfw("BT1_3");

            B1_5 = pnx.cf("B1_5");
            AdminNB(B1_5);
            // Both ids must be numeric because they go unquoted into the update and delete
            // statements. BT1_1 is not spliced into any SQL here, and it only selects the case.
            if (B1_ID == "" || BT1_4 == "" || BT1_1 == "" || !IsSqlId(B1_ID) || !IsSqlId(BT1_4))
            {

                pnx.GoTo("TeldeLix.aspx?A=D3_1&B1_5=" + B1_5, "操作已超时！");
            }
            // Same whitespace-only rule as the add handler: a value of only spaces and line breaks
            // becomes "".
            sTemp = BT1_2.Replace(" ", "").Replace("\r\n", "").Replace("\r", "").Replace("\n", "");

            if (sTemp == "")
            {
                BT1_2 = sTemp;
            }
            sTemp = BT1_3.Replace(" ", "").Replace("\r\n", "").Replace("\r", "").Replace("\n", "");

            if (sTemp == "")
            {
                BT1_3 = sTemp;
            }
            switch (BT1_1)
            {
                // B_1 keeps the add handler's rule that BT1_2 "6" or "7" needs an integer BT1_3,
                // and it never deletes.
                case "B_1":
                    BT1_3 = BT1_3.TrimEnd(new char[] { ',' });
                    if (BT1_2 == "6" || BT1_2 == "7")
                    {
                        if (BT1_3 == "")
                        {
                            Response.Write("<script>alert('级别＼积分不能为空！')</script>");
                            D3_1_ToolsNB(B1_ID, B1_5);
                            Response.End();
                        }

                        try
                        {
                            P = Convert.ToInt32(BT1_3);

                        }

                        catch (Exception)
                        {
                            Response.Write("<script>alert('级别＼积分必须是数字！')</script>");
                            D3_1_ToolsNB(B1_ID, B1_5);
                            Response.End();
                        }

                    }
                    break;



                case "B_2":
                    if (BT1_2 == "")
                    {
                        // Deletes the row, refreshes through Ref_NBT and ends, so the update below
                        // never runs for an emptied B_2.
                        sSQL = "delete from P_QZ_BT1 where BT1_ID=" + BT1_4;
                        pnx.WriteDB(sSQL); pnx.Ref_NBT(B1_ID);
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;


                case "B_3":
                    // Commas are trimmed from BT1_3, while deletion depends only on an empty
                    // BT1_2.
                    BT1_3 = BT1_3.TrimEnd(new char[] { ',' });
                    if (BT1_2 == "")
                    {
                        sSQL = "delete from P_QZ_BT1 where BT1_ID=" + BT1_4;
                        pnx.WriteDB(sSQL); pnx.Ref_NBT(B1_ID);
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;

                case "B_4":
                    if (BT1_3 == "")
                    {
                        sSQL = "delete from P_QZ_BT1 where BT1_ID=" + BT1_4;
                        pnx.WriteDB(sSQL); pnx.Ref_NBT(B1_ID);
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;

                case "B_5":
                    if (BT1_3 == "")
                    {

                        sSQL = "delete from P_QZ_BT1 where BT1_ID=" + BT1_4;
                        pnx.WriteDB(sSQL); pnx.Ref_NBT(B1_ID);
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();

                    }
                    break;
                case "B_6":
                    if (BT1_3 == "")
                    {

                        sSQL = "delete from P_QZ_BT1 where BT1_ID=" + BT1_4;
                        pnx.WriteDB(sSQL); pnx.Ref_NBT(B1_ID);
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();

                    }
                    break;

                case "B_7":
                    if (BT1_3 == "")
                    {

                        sSQL = "delete from P_QZ_BT1 where BT1_ID=" + BT1_4;
                        pnx.WriteDB(sSQL); pnx.Ref_NBT(B1_ID);
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;


                case "B_8":
                    if (BT1_3 == "")
                    {

                        sSQL = "delete from P_QZ_BT1 where BT1_ID=" + BT1_4;
                        // Only the B_8 delete path also calls REF(B1_5) before Ref_NBT.
                        pnx.WriteDB(sSQL); REF(B1_5); pnx.Ref_NBT(B1_ID);
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();

                    }
                    break;

                case "B_9":
                    if (BT1_3 == "")
                    {

                        sSQL = "delete from P_QZ_BT1 where BT1_ID=" + BT1_4;
                        pnx.WriteDB(sSQL); pnx.Ref_NBT(B1_ID);
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();

                    }
                    break;


                case "B_10":
                    // For B_10 an empty time deletes the setting. A non-empty one must be an
                    // integer of at least 1, for example "15".
                    if (BT1_2 == "")
                    {
                        sSQL = "delete from P_QZ_BT1 where BT1_ID=" + BT1_4;
                        pnx.WriteDB(sSQL); pnx.Ref_NBT(B1_ID);
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                        break;
                    }

                    try
                    {
                        P = Convert.ToInt32(BT1_2);
                        if (P < 1)
                        {
                            D3_1_ToolsNB(B1_ID, B1_5);
                            // Here the alert is written after the list is redrawn, unlike the
                            // other rejections in this method.
                            Response.Write("<script>alert('时间必须是正数！')</script>");
                            Response.End();
                        }

                    }

                    catch (Exception)
                    {
                        Response.Write("<script>alert('时间必须是数字！')</script>");
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;

                case "B_11":
                    // For B_11 and B_12, commas are trimmed before the empty test, so a value of
                    // only commas deletes the row.
                    BT1_3 = BT1_3.TrimEnd(new char[] { ',' });
                    if (BT1_3 == "")
                    {
                        sSQL = "delete from P_QZ_BT1 where BT1_ID=" + BT1_4;
                        pnx.WriteDB(sSQL); pnx.Ref_NBT(B1_ID);
                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;



                case "B_12":
                    BT1_3 = BT1_3.TrimEnd(new char[] { ',' });
                    if (BT1_3 == "")
                    {
                        sSQL = "delete from P_QZ_BT1 where BT1_ID=" + BT1_4;
                        pnx.WriteDB(sSQL); pnx.Ref_NBT(B1_ID);

                        D3_1_ToolsNB(B1_ID, B1_5);
                        Response.End();
                    }
                    break;






            }



            // The update changes only the two value columns. The row's BT1_1 and B1_ID stay as
            // stored.
            sSQL = "update P_QZ_BT1 set BT1_2='" + BT1_2 + "',BT1_3='" + BT1_3 + "' where BT1_ID=" + BT1_4;
            // The edit path refreshes through REF(B1_5) and Ref_NBT, where the add path uses
            // pnx.Ref_NB and Ref_NBT.
            pnx.WriteDB(sSQL); REF(B1_5); pnx.Ref_NBT(B1_ID);
            D3_1_ToolsNB(B1_ID, B1_5);
            Response.End();

        }
        #endregion

        /// <summary>
        /// True when int.TryParse accepts the text, so "42", "-7" and " 5 " pass, while "", null,
        /// "1.0" and "2147483648" fail. Negative ids therefore count as valid.
        /// </summary>
        static bool IsSqlId(string s)
        {
            int n;
            return int.TryParse(s, out n);
        }


        #endregion
    }
}

/*
 * Renders and processes admin pages for evaluation-template items and ad size and price settings.
 * All HTML is built with Response.Write, and all SQL is built as strings from SqlNumber and
 * SqlText pieces. D5_3_3_MDB lists one template's items in pages and links to D5_3_8 for editing
 * and to D5_3_5 for deleting. D5_3_8's form posts to D5_3_9, and D5_3_6's rename form posts to
 * D5_3_7. D5_4 shows the ad size list from whichever data provider pnx.SelSQL selects, and its add
 * form posts to D5_4_1, which inserts a size and clears the cached category key. Each handler here
 * that writes to the database calls GetPower before doing anything else.
 */
using System;



using System.Text.RegularExpressions;


using System.Data.OleDb;

using System.Data.SqlClient;

using System.Web;

using System.Web.Security;

using System.Web.UI;

using System.Web.UI.HtmlControls; //To work with HtmlAnchor, HtmlImage etc.

using System.Web.UI.WebControls;

using System.Collections.Generic;

using System.Text;



namespace TeldeLix
{
    public partial class TeldeLix : Page
    {
        /// <summary>
        /// Writes one page of P_QZ_PB4 items for template PB3_ID as table rows, then a pager row.
        /// There is no offset clause, so it selects the first First rows and discards Skip of them
        /// in the reader, leaving at most PT rows to render.
        /// </summary>
        private void D5_3_3_MDB(string PB3_ID)
        {
            // Passed to pnx.PageEnd so the pager's links carry the action and the template ID back
            // to this list.
            string Target = "D5_3_3" + "&PB3_ID=" + PB3_ID;

            int i;
            string PB4_ID, PB4_1, PB4_2, PB4_3;

            // Page size. Every page calculation below divides or multiplies by this value of 12.
            int PT = 12;//每页显示数 
            int Skip, First, PGAll;
            int TO = 0;
            int NextPage, NextPageNow;//当前位置
            string[] aa = new string[100];
            string[] aa2;
            string aax, aax2;
            System.Text.StringBuilder BP = new System.Text.StringBuilder(); //构建字符串

            string sql = "select count(*) as c from P_QZ_PB4 where PB3_ID=" + SqlNumber(PB3_ID); //取得无名称总数
            // TO is the template's total item count, and all page bounds are derived from it.
            TO = Convert.ToInt32(pnx.GetMaxDB(sql));

            string C1 = pnx.ck("NextPage"); //用户提交数据
            string C1_Up = pnx.ck("NextPage8"); //用户提交数据

            // NextPage is zero-based. A non-numeric value makes Convert.ToInt32 throw a
            // FormatException.
            if (C1 != "")
            { NextPage = Convert.ToInt32(C1); }
            else { NextPage = 0; }

            // NextPage8 overrides NextPage and is one-based: a value of 3 gives NextPage 2.
            if (C1_Up != "")
            { NextPage = Convert.ToInt32(C1_Up) - 1; }

            // Example with TO=30 and NextPage=5: 5*12=60 is at least 30, so NextPage becomes
            // 30/12=2, the zero-based last page.
            if (NextPage * PT >= TO) //防止出现页超出情况
            { NextPage = TO / PT; }

            // First is the count of rows up to the end of the requested page. A negative NextPage,
            // such as NextPage8=0 giving -1, falls back to the first page (First=12).
            if (NextPage >= 0)
            { First = (NextPage + 1) * PT; }
            else { First = PT; }

            Skip = First - PT;

            // This is the number of rows left after Skip, capped at PT below, so that First ends
            // at the last real row. With TO=30 and NextPage=2: Skip=24, NextPageNow=6, and First
            // becomes 30.
            NextPageNow = TO - Skip; //记录当前位置
            // Integer division, so TO=30 gives PGAll=2.
            PGAll = TO / PT; //取得最大的分页数

            if (PGAll.ToString().IndexOf(".") > 0)
            { PGAll += 1; }

            if (NextPageNow > PT)
            { NextPageNow = PT; }

            //调整首位数(继续调整改from “0”)
            if (NextPageNow <= PT)
            { First = Skip + NextPageNow; }//Skip+NextPageNow记录分隔点

            //取得最后分页情况
            if (pnx.ck("PageEnd") == "Y")
            {
                First = TO; //调整最后一页显示数据不足一整页的问题
                Skip = First - PT;
                NextPage = PGAll;
            }

            // With no items, TO=0 leaves First at 0. Raising it to 1 keeps the query at "top 1"
            // rather than "top 0".
            if (First < 1)
            { First = 1; }
            //MDB首运行
            sql = "select top " + First + " * from P_QZ_PB4 where PB3_ID=" + SqlNumber(PB3_ID);

            // The finally block disposes the connection whether reading succeeds or throws.
            OleDbConnection cn = new OleDbConnection(pnx.MyMDB());
            try
            {
                OleDbCommand cmd = new OleDbCommand(sql);
                cmd.Connection = cn;
                cmd.Connection.Open();
                OleDbDataReader dr = cmd.ExecuteReader();
                // Discards the rows of earlier pages. It stops early if the reader runs out before
                // Skip rows.
                for (int ii = 0; ii < Skip; ii++)
                {
                    if (!dr.Read()) { break; }
                }
                // Renders up to PT rows. Once the reader is exhausted, the remaining iterations
                // write nothing.
                for (int ii = 0; ii < PT; ii++)
                {
                    if (dr.Read())
                    {
                        PB4_ID = dr["PB4_ID"].ToString();
                        PB4_1 = dr["PB4_1"].ToString();
                        PB4_2 = dr["PB4_2"].ToString();
                        PB4_3 = dr["PB4_3"].ToString();
                        // PB4_2 holds scoring options as "value,label" pairs separated by "|", the
                        // format shown on the D5_3_8 form.
                        string[] PB4_2Arr = PB4_2.Split('|');
                        // BP is cleared for each item. Without this, every row would also show the
                        // options of the rows before it.
                        BP.Length = 0;
                        for (i = 0; i < PB4_2Arr.Length; i++)
                        {
                            aax = PB4_2Arr[i].ToString();
                            // Empty segments, such as one left by a trailing "|", produce no radio
                            // button.
                            if (aax != "")
                            {
                                aax2 = aax;
                                aa2 = aax2.Split(',');

                                aa[0] = aa2[0].ToString();
                                // A segment without a comma gets an empty label. For example,
                                // "1,极差|2,差" yields radios with values 1 and 2, shown as "1.极差"
                                // and "2.差".
                                aa[1] = aa2.Length > 1 ? aa2[1].ToString() : "";
                                BP.Append("<input type=radio name=PB4_2 value='" + aa[0] + "'>").Append(aa[0]).Append(".").Append(aa[1]).Append("&nbsp;&nbsp;");
                            }
                        }
                        Response.Write("<tr bgcolor=#ffffff>");
                        Response.Write("<td>" + PB4_1 + "</td>");
                        Response.Write("<td>");
                        Response.Write(BP);
                        // PB4_3 is written into a textarea in this row only for display. The
                        // textarea has no name, so it is not posted with any form.
                        Response.Write("<br><textarea cols=80 rows=2>" + PB4_3 + "</textarea>");
                        Response.Write("</td>");
                        Response.Write("<td align=center>");
                        // The edit link opens D5_3_8 for this item. The delete link passes the
                        // navigation to D5_3_5 as a string to IS, together with a confirmation
                        // text. Both links carry PB3_ID so the handlers can return to this list.
                        Response.Write("<a href=TeldeLix.aspx?A=D5_3_8&PB4_ID=" + PB4_ID + "&PB3_ID=" + PB3_ID + " >修改</a>" + "<br><br>");
                        Response.Write("<a href=javascript:IS(\"window.location.href='TeldeLix.aspx?A=D5_3_5&PB4_ID=" + PB4_ID + "&PB3_ID=" + PB3_ID + "'\",'真的要删除吗？') >删除</a>");
                        Response.Write("</td>");
                        Response.Write("</tr>");
                    }
                }
                cmd.Connection.Close();
            }
            finally
            {
                if (cn != null) { cn.Dispose(); }
            }

            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td colspan=3>");
            // Pager row spanning the three item columns. It gets the total, page size, page count,
            // current page and Target.
            Response.Write(pnx.PageEnd("", "", TO, PT, PGAll, NextPage, Target));
            Response.Write("</td>");
            Response.Write("</tr>");
        }

        /// <summary>
        /// Inserts a new item under template PB3_ID from the posted PB4_1, PB4_2 and PB4_3 values,
        /// then returns to that template's item list (D5_3_3).
        /// </summary>
        private void D5_3_4()
        {

            //工作人员权限认证代码
            GetPower("A0", "2"); //设置在前面

            string sql;
            string PB4_1, PB4_2, PB4_3;
            string PB3_ID;

            PB4_1 = pnx.cfw2("PB4_1");
            PB4_2 = pnx.cfw2("PB4_2");
            PB4_3 = pnx.cfw2("PB4_3");

            PB3_ID = pnx.cfw("PB3_ID");

            // An empty template ID goes to the template list with a message instead of the insert.
            if (PB3_ID == "")
            { pnx.GoTo("TeldeLix.aspx?A=D5_3", "丢失模版编号。"); }

            // PB3_ID passes through SqlNumber, so a non-numeric value is written as NULL. The
            // three text fields pass through SqlText and are quoted.
            sql = "insert into P_QZ_PB4(PB3_ID,PB4_1,PB4_2,PB4_3) values(" + SqlNumber(PB3_ID) + ",'" + SqlText(PB4_1) + "','" + SqlText(PB4_2) + "','" + SqlText(PB4_3) + "')";

            pnx.WriteDB(sql);
            pnx.GoTo("TeldeLix.aspx?A=D5_3_3&PB3_ID=" + PB3_ID);
        }
        /// <summary>
        /// Deletes one item by PB4_ID. PB3_ID is used only to return to the same template's item
        /// list afterwards.
        /// </summary>
        private void D5_3_5()
        {
            GetPower("A0", "2");
            string sql;
            string PB3_ID = pnx.ckw("PB3_ID");
            string PB4_ID = pnx.ckw("PB4_ID");
            // With no item ID, control goes back to the template list with a message.
            if (PB4_ID == "")
            { pnx.GoTo("TeldeLix.aspx?A=D5_3", "丢失模版编号。"); }
            sql = "delete from P_QZ_PB4 where PB4_ID=" + SqlNumber(PB4_ID);

            pnx.WriteDB(sql);
            pnx.GoTo("TeldeLix.aspx?A=D5_3_3&PB3_ID=" + PB3_ID);
        }
        /// <summary>
        /// Shows a form for renaming a template. When PB3_ID is present, the field is prefilled
        /// with the template's current PB3_1 name.
        /// </summary>
        private void D5_3_6()
        {
            GetPower("A0", "2");
            Banner_Admin();
            pnx.JsCk();
            string sql, PB3_1 = "";
            string PB3_ID = "";
            PB3_ID = pnx.ckw2("PB3_ID");
            // An empty PB3_ID skips the lookup, so the form opens with an empty name field.
            if (PB3_ID != "")
            {
                sql = "select * from P_QZ_PB3 where PB3_ID=" + SqlNumber(PB3_ID);
                PB3_1 = pnx.GetDB(sql, "PB3_1");
            }
            Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：评比模版库管理</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ck())>");
            Response.Write("<tr><td><table width=100% >");
            Response.Write("<tr><td align=right>模版名称：</td>");
            Response.Write("<td><input type=text name=PB3_1 value='" + PB3_1 + "' maxlength=250 size=100></td></tr>");
            // The hidden field A routes the post to D5_3_7.
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D5_3_7'><input type=submit value=' 修 改 '> <br><br></td></tr>");
            Response.Write("</table></td></tr>");
            // Keeps the template ID in the post so D5_3_7 knows which row to update.
            Response.Write("<input type=hidden name=PB3_ID value='" + PB3_ID + "'></form>");
            Response.Write("</table>");
            Response.Write("<script>");
            Response.Write("function ck()");
            Response.Write("{");
            // Client-side check that passes the name to CkTxt2 and blocks submission when it
            // returns 0.
            Response.Write("if(CkTxt2(document.L.PB3_1.value,'模版名称')==0) {document.L.PB3_1.select(); return false;}");
            Response.Write("}");
            Response.Write("</script>");

        }
        /// <summary>
        /// Saves the renamed template, then returns to the template list.
        /// </summary>
        private void D5_3_7()
        {
            GetPower("A0", "2");
            string sql;
            string PB3_ID = "";
            string PB3_1 = "";
            PB3_ID = pnx.cfw2("PB3_ID");
            PB3_1 = pnx.cfw2("PB3_1");
            // Without a template ID, no update runs, but the redirect still happens.
            if (PB3_ID != "")
            {
                sql = "update P_QZ_PB3 set PB3_1='" + SqlText(PB3_1) + "' where PB3_ID=" + SqlNumber(PB3_ID);
                pnx.WriteDB(sql);
            }
            pnx.GoTo("TeldeLix.aspx?A=D5_3");
        }
        /// <summary>
        /// Shows the edit form for one template item. It reads the template name for display and
        /// the item's three fields for the inputs.
        /// </summary>
        private void D5_3_8()
        {
            GetPower("A0", "2");
            string sql;
            string PB3_ID;
            string PB3_1;
            string PB4_ID;
            PB3_ID = pnx.ckw2("PB3_ID");
            // The template ID is required; without it, control goes to the template list with a
            // prompt.
            if (PB3_ID == "")
            { pnx.GoTo("TeldeLix.aspx?A=D5_3", "请选择一个模版名称！"); }
            sql = "select PB3_1 from P_QZ_PB3 where PB3_ID=" + SqlNumber(PB3_ID);
            PB3_1 = pnx.GetDB(sql, "PB3_1");
            string PB4_1, PB4_2, PB4_3;
            string[] aaa = new string[4];
            // aaa starts with empty strings, so aaa[0] to aaa[2] are non-null even if GetDB2 sets
            // none of them.
            for (int i = 0; i < 4; i++) { aaa[i] = ""; }
            PB4_ID = pnx.ckw2("PB4_ID");
            sql = "select * from P_QZ_PB4 where PB4_ID=" + SqlNumber(PB4_ID);
            // GetDB2 is given the columns in the order PB4_1, PB4_2, PB4_3, which map to aaa[0],
            // aaa[1] and aaa[2] below.
            pnx.GetDB2(sql, "PB4_1,PB4_2,PB4_3", ref aaa);
            PB4_1 = aaa[0].ToString();
            PB4_2 = aaa[1].ToString();
            PB4_3 = aaa[2].ToString();
            Banner_Admin();
            pnx.JsCk();

            Response.Write("<style>");
            Response.Write(".inputcode{color:#00f;}");
            Response.Write(".inputcode2{color:#00f;background-color:#eee}");
            Response.Write("</style>");

            Response.Write("<style>img{cursor:hand}</style>");
            Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：评比模版库管理</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<tr><td><table cellspacing=1 bgcolor=#cccccc width=100% >");
            Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ck())>");
            Response.Write("<input type=hidden name=A value='D5_3_9'>");
            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td align=right><b>模版名称</b></td>");
            Response.Write("<td>" + PB3_1 + "</td>");
            Response.Write("</tr>");
            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td align=right><b>项目名称</b></td>");
            Response.Write("<td><input name=PB4_1 size=50 maxlength=50 value='" + PB4_1 + "'> 最多50字 </td>");
            Response.Write("</tr>");
            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td align=right valign=top><b>打分标准</b></td>");
            Response.Write("<td>");
            Response.Write("<textarea name=PB4_2 cols=100 rows=5>" + PB4_2 + "</textarea>");
            Response.Write("<br>");
            // The hint shows the "value,label|value,label" format that D5_3_3_MDB splits into
            // radio options.
            Response.Write("格式：1,极差|2,差|3,一般|4,良|5,优");
            Response.Write("</td>");
            Response.Write("</tr>");
            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td align=right valign=top><b>影响率</b></td>");
            Response.Write("<td>");
            Response.Write("<textarea name=PB4_3 cols=100 rows=8>" + PB4_3 + "</textarea>");
            Response.Write("<br>");
            // The hint shows PB4_3 as "name,factor" pairs separated by "|", with factors equal to
            // 1 left out.
            Response.Write("格式：比如，帐号9k8的影响率为1.2，张三影响率为1.5时就这样填，9k8,1.2|张三,1.5|李四,2  ( 等于1的不用填 )");
            Response.Write("</td>");
            Response.Write("</tr>");
            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td colspan=2 align=center>");
            Response.Write("<br>");
            // Both IDs travel as hidden fields so D5_3_9 can update the row and then return to the
            // right list.
            Response.Write("<input type=hidden name=PB3_ID value='" + PB3_ID + "'>");
            Response.Write("<input type=hidden name=PB4_ID value='" + PB4_ID + "'>");
            Response.Write("<input type=submit value=' 修 改  '> &nbsp; ");
            Response.Write("<br>");
            Response.Write("</td>");
            Response.Write("</tr>");
            Response.Write("</form>");
            Response.Write("</table></td></tr></table>");
            Response.Write("<script>");
            Response.Write("function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.PB4_1.value,'项目名称')==0) {document.L.PB4_1.select(); return false;}");
            // Only the item name and the scoring standard are checked before submit; PB4_3 may be
            // empty.
            Response.Write("if(CkTxt2(document.L.PB4_2.value,'打分标准')==0) {document.L.PB4_2.select(); return false;}");
            Response.Write("}");
            Response.Write("</script>");
        }
        /// <summary>
        /// Writes the edited item fields back to P_QZ_PB4, then returns to the template's item
        /// list.
        /// </summary>
        private void D5_3_9()
        {
            GetPower("A0", "2");
            string sql;
            string PB3_ID, PB4_ID, PB4_1, PB4_2, PB4_3;
            PB3_ID = pnx.cfw2("PB3_ID");
            PB4_ID = pnx.cfw2("PB4_ID");
            PB4_1 = pnx.cfw2("PB4_1");
            PB4_2 = pnx.cfw2("PB4_2");
            PB4_3 = pnx.cfw2("PB4_3");
            // A non-numeric PB4_ID becomes "where PB4_ID=NULL" through SqlNumber.
            sql = "update P_QZ_PB4 set PB4_1='" + SqlText(PB4_1) + "',PB4_2='" + SqlText(PB4_2) + "',PB4_3='" + SqlText(PB4_3) + "' where PB4_ID=" + SqlNumber(PB4_ID);
            pnx.WriteDB(sql);
            pnx.GoTo("TeldeLix.aspx?A=D5_3_3&PB3_ID=" + PB3_ID);
        }
        /// <summary>
        /// Ad size settings page. It shows a hidden add form, then a table of all sizes with prices
        /// per display mode, an embed snippet and edit and delete links for each size.
        /// </summary>
        private void D5_4()
        {
            GetPower("A14", "1");
            Banner_Admin();
            pnx.JsCk();
            pnx.JsCo();
            pnx.JsIs();
            Response.Write("<style>");
            Response.Write(".inputcode{color:#00f;}");
            Response.Write(".inputcode2{color:#00f;background-color:#eee}");
            Response.Write("</style>");

            Response.Write("<style>img{cursor:hand}</style>");
            Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：广告尺寸规格设定</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            // The link calls CO with 'Set_1', the ID of the add-form table below, which starts
            // with display:none.
            Response.Write("<tr align=right><td colspan=8 class=ad><a href=javascript:CO('Set_1') >添加广告尺寸</a></td></tr>");
            Response.Write("<tr><td><table cellspacing=1 bgcolor=#cccccc width=100% ID=Set_1 style=display:none>");
            Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ck())>");
            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td align=right>编号：</td>");
            // The ID is typed in by hand. Duplicates are rejected on the server in D5_4_1, not by
            // this form.
            Response.Write("<td><input name=AD2_ID maxlength=8 value='' onKeyPress=isnum()> 比如：1，不可修改参数！不能有重复</td>");
            Response.Write("</tr>");
            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td align=right>宽度：</td>");
            Response.Write("<td><input name=AD2_1 maxlength=5 value='' onKeyPress=isnum()> 比如：468</td>");
            Response.Write("</tr>");
            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td align=right>高度：</td>");
            Response.Write("<td><input name=AD2_2 maxlength=5 value='' onKeyPress=isnum()> 比如：60</td>");
            Response.Write("</tr>");
            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td align=right>显示价(次/积分)：</td>");
            Response.Write("<td>");
            Response.Write("飘动:<input size=8 name=AD2_3_1  value='' onKeyPress=isnum()>&nbsp;&nbsp;");
            Response.Write("左浮:<input size=8 name=AD2_3_2  value='' onKeyPress=isnum()>&nbsp;&nbsp;");
            Response.Write("右浮:<input size=8 name=AD2_3_3  value='' onKeyPress=isnum()>&nbsp;&nbsp;");
            Response.Write("固定:<input size=8 name=AD2_3_4  value='' onKeyPress=isnum()>&nbsp;&nbsp;");
            Response.Write("</td>");
            Response.Write("</tr>");
            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td align=right>点击价(次/积分)：</td>");
            Response.Write("<td>");
            Response.Write("飘动:<input size=8 name=AD2_4_1  value='' onKeyPress=isnum()>&nbsp;&nbsp;");
            Response.Write("左浮:<input size=8 name=AD2_4_2  value='' onKeyPress=isnum()>&nbsp;&nbsp;");
            Response.Write("右浮:<input size=8 name=AD2_4_3  value='' onKeyPress=isnum()>&nbsp;&nbsp;");
            Response.Write("固定:<input size=8 name=AD2_4_4  value='' onKeyPress=isnum()>&nbsp;&nbsp;");
            Response.Write("</td>");
            Response.Write("</tr>");
            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td align=right>位置说明：</td>");
            Response.Write("<td><input name=AD2_5 size=50 maxlength=50 value=''> 广告显示的页面位置说明(最多50字)</td>");
            Response.Write("</tr>");
            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td colspan=2 align=center>");
            Response.Write("<br>");
            // Routes the post to D5_4_1.
            Response.Write("<input type=hidden name=A value='D5_4_1'>");
            Response.Write("<input type=submit value=' 确 定  '> &nbsp; ");
            Response.Write("<br>");
            Response.Write("</td>");
            Response.Write("</tr>");
            Response.Write("</form>");
            Response.Write("</table></td></tr></table>");
            Response.Write("<script>");
            Response.Write("function ck()");
            Response.Write("{");
            // Every field must pass CkTxt2 before submit, including all eight price inputs.
            Response.Write("if(CkTxt2(document.L.AD2_ID.value,'编号')==0) {document.L.AD2_ID.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.AD2_1.value,'宽')==0) {document.L.AD2_1.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.AD2_2.value,'高')==0) {document.L.AD2_2.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.AD2_3_1.value,'显示价')==0) {document.L.AD2_3_1.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.AD2_3_2.value,'显示价')==0) {document.L.AD2_3_2.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.AD2_3_3.value,'显示价')==0) {document.L.AD2_3_3.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.AD2_3_4.value,'显示价')==0) {document.L.AD2_3_4.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.AD2_4_1.value,'点击价')==0) {document.L.AD2_4_1.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.AD2_4_2.value,'点击价')==0) {document.L.AD2_4_2.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.AD2_4_3.value,'点击价')==0) {document.L.AD2_4_3.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.AD2_4_4.value,'点击价')==0) {document.L.AD2_4_4.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.AD2_5.value,'位置说明')==0) {document.L.AD2_5.select(); return false;}");
            Response.Write("}");
            Response.Write("</script>");

            string BD;
            // The header uses two rows: the second row splits each price group into 飘动, 左浮, 右浮 and
            // 固定. The table has 13 columns in all.
            Response.Write("<table width=100% bgcolor=#cccccc cellspacing=1 cellpadding=2>");
            Response.Write("<tr bgcolor=#f0f0f0 height=30 align=center style=font-weight:900>");
            Response.Write("<td>编号</td>");
            Response.Write("<td>尺寸、规格</td>");
            Response.Write("<td colspan=4>显示价(分/次)</td>");
            Response.Write("<td colspan=4>点击价(分/次)</td>");
            Response.Write("<td>广告位置</td>");
            Response.Write("<td>调用代码</td>");
            Response.Write("<td>操作</td>");
            Response.Write("</tr>");
            Response.Write("<tr bgcolor=#f0f0f0 align=center>");
            Response.Write("<td></td>");
            Response.Write("<td></td>");
            Response.Write("<td>飘动</td><td>左浮</td><td>右浮</td><td>固定</td>");
            Response.Write("<td>飘动</td><td>左浮</td><td>右浮</td><td>固定</td>");
            Response.Write("<td></td>");
            Response.Write("<td></td>");
            Response.Write("<td></td>");
            Response.Write("</tr>");
            // pnx.SelSQL selects the data provider: "0" lists from SQL Server through SqlClient,
            // and "1" lists through OleDb. Any other value leaves the table without data rows.
            switch (BD = pnx.SelSQL())
            {
                case "0":
                    D5_4_1_SQL();
                    break;
                case "1":
                    D5_4_1_MDB();
                    break;
                default:
                    break;
            }
            Response.Write("<tr bgcolor=#f0f0f0 height=30>");
            // A colspan of 18 is wider than the 13 columns, so the help row spans the whole table.
            Response.Write("<td colspan=18><b>用法帮助：</b>把调用代码放置在位置说明的地方后，系统就会调出所有：符合按此位置设定的宽*高的广告，并自动进行轮显。</td>");
            Response.Write("</tr>");
            Response.Write("</table>");
        }



        /// <summary>
        /// Lists every P_QZ_AD2 row through SqlClient as one table row in the D5_4 layout.
        /// D5_4_1_MDB has the same markup, so changes to columns must be made in both.
        /// </summary>
        void D5_4_1_SQL()
        {
            string sql = "select * from P_QZ_AD2 order by AD2_ID DESC";

            string AD2_ID;//广告尺寸编号

            string AD2_1;//宽
            string AD2_2;//高
            string AD2_3_1;//飘动　显示价格
            string AD2_3_2;//左浮　显示价格
            string AD2_3_3;//右浮　显示价格
            string AD2_3_4;//固定　显示价格

            string AD2_4_1;//飘动　点击价格
            string AD2_4_2;//左浮　点击价格
            string AD2_4_3;//右浮　点击价格
            string AD2_4_4;//固定　点击价格

            string AD2_5;//广告位置
            SqlConnection cn = new SqlConnection(pnx.MySQL());
            try
            {
                SqlCommand cmd = new SqlCommand(sql);
                cmd.Connection = cn;
                cmd.Connection.Open();
                SqlDataReader dr = cmd.ExecuteReader();
                // Each row fills the 13 header columns in order: ID, width*height, four display
                // prices, four click prices, position, snippet and actions.
                while (dr.Read())
                {
                    AD2_ID = dr["AD2_ID"].ToString();
                    AD2_1 = dr["AD2_1"].ToString();
                    AD2_2 = dr["AD2_2"].ToString();
                    AD2_3_1 = dr["AD2_3_1"].ToString();
                    AD2_3_2 = dr["AD2_3_2"].ToString();
                    AD2_3_3 = dr["AD2_3_3"].ToString();
                    AD2_3_4 = dr["AD2_3_4"].ToString();
                    AD2_4_1 = dr["AD2_4_1"].ToString();
                    AD2_4_2 = dr["AD2_4_2"].ToString();
                    AD2_4_3 = dr["AD2_4_3"].ToString();
                    AD2_4_4 = dr["AD2_4_4"].ToString();
                    AD2_5 = dr["AD2_5"].ToString();

                    Response.Write("<tr bgcolor=#ffffff>");
                    Response.Write("<td align=center>" + AD2_ID + "</td>");
                    Response.Write("<td>");
                    Response.Write(AD2_1);
                    Response.Write(" * ");
                    Response.Write(AD2_2);
                    Response.Write("</td>");
                    Response.Write("<td>" + AD2_3_1 + "</td>");
                    Response.Write("<td>" + AD2_3_2 + "</td>");
                    Response.Write("<td>" + AD2_3_3 + "</td>");
                    Response.Write("<td>" + AD2_3_4 + "</td>");
                    Response.Write("<td>" + AD2_4_1 + "</td>");
                    Response.Write("<td>" + AD2_4_2 + "</td>");
                    Response.Write("<td>" + AD2_4_3 + "</td>");
                    Response.Write("<td>" + AD2_4_4 + "</td>");
                    Response.Write("<td>" + AD2_5 + "</td>");
                    // A read-only-style input holding a script tag that points at TelvoNo.aspx
                    // with this size's ID. Clicking the input selects its text for copying.
                    Response.Write("<td><input value='<script src=TelvoNo.aspx?A=AD&ID=" + AD2_ID + "></script>' size=20 onclick=this.select()></td>");
                    Response.Write("<td align=center>");
                    Response.Write("[ <a href=TeldeLix.aspx?A=D5_4_2&AD2_ID=" + AD2_ID + " >修改</a> ]");
                    // Edit goes to D5_4_2. Delete passes the navigation to D5_4_4 to IS, together
                    // with a confirmation text.
                    Response.Write("[ <a href=javascript:IS(\"window.location.href='TeldeLix.aspx?A=D5_4_4&AD2_ID=" + AD2_ID + "'\",'真的要删除吗？') >删除</a> ]");
                    Response.Write("</td>");
                    Response.Write("</tr>");
                }
                cmd.Connection.Close();
            }
            finally
            {
                // Disposal in finally closes the connection even when a read throws.
                if (cn != null) { cn.Dispose(); }
            }
        }
        /// <summary>
        /// OleDb counterpart of D5_4_1_SQL, with the same query and the same row markup.
        /// </summary>
        void D5_4_1_MDB()
        {
            string sql = "select * from P_QZ_AD2 order by AD2_ID DESC";

            string AD2_ID;//广告尺寸编号

            string AD2_1;//宽
            string AD2_2;//高
            string AD2_3_1;//飘动　显示价格
            string AD2_3_2;//左浮　显示价格
            string AD2_3_3;//右浮　显示价格
            string AD2_3_4;//固定　显示价格

            string AD2_4_1;//飘动　点击价格
            string AD2_4_2;//左浮　点击价格
            string AD2_4_3;//右浮　点击价格
            string AD2_4_4;//固定　点击价格

            string AD2_5;//广告位置
            OleDbConnection cn = new OleDbConnection(pnx.MyMDB());
            try
            {
                OleDbCommand cmd = new OleDbCommand(sql);
                cmd.Connection = cn;
                cmd.Connection.Open();
                OleDbDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    AD2_ID = dr["AD2_ID"].ToString();
                    AD2_1 = dr["AD2_1"].ToString();
                    AD2_2 = dr["AD2_2"].ToString();
                    AD2_3_1 = dr["AD2_3_1"].ToString();
                    AD2_3_2 = dr["AD2_3_2"].ToString();
                    AD2_3_3 = dr["AD2_3_3"].ToString();
                    AD2_3_4 = dr["AD2_3_4"].ToString();
                    AD2_4_1 = dr["AD2_4_1"].ToString();
                    AD2_4_2 = dr["AD2_4_2"].ToString();
                    AD2_4_3 = dr["AD2_4_3"].ToString();
                    AD2_4_4 = dr["AD2_4_4"].ToString();
                    AD2_5 = dr["AD2_5"].ToString();

                    Response.Write("<tr bgcolor=#ffffff>");
                    Response.Write("<td align=center>" + AD2_ID + "</td>");
                    Response.Write("<td>");
                    Response.Write(AD2_1);
                    Response.Write(" * ");
                    Response.Write(AD2_2);
                    Response.Write("</td>");
                    Response.Write("<td>" + AD2_3_1 + "</td>");
                    Response.Write("<td>" + AD2_3_2 + "</td>");
                    Response.Write("<td>" + AD2_3_3 + "</td>");
                    Response.Write("<td>" + AD2_3_4 + "</td>");
                    Response.Write("<td>" + AD2_4_1 + "</td>");
                    Response.Write("<td>" + AD2_4_2 + "</td>");
                    Response.Write("<td>" + AD2_4_3 + "</td>");
                    Response.Write("<td>" + AD2_4_4 + "</td>");
                    Response.Write("<td>" + AD2_5 + "</td>");
                    Response.Write("<td><input value='<script src=TelvoNo.aspx?A=AD&ID=" + AD2_ID + "></script>' size=20 onclick=this.select()></td>");
                    Response.Write("<td align=center>");
                    Response.Write("[ <a href=TeldeLix.aspx?A=D5_4_2&AD2_ID=" + AD2_ID + " >修改</a> ]");
                    Response.Write("[ <a href=javascript:IS(\"window.location.href='TeldeLix.aspx?A=D5_4_4&AD2_ID=" + AD2_ID + "'\",'真的要删除吗？') >删除</a> ]");
                    Response.Write("</td>");
                    Response.Write("</tr>");
                }
                cmd.Connection.Close();
            }
            finally
            {
                if (cn != null) { cn.Dispose(); }
            }
        }

        /// <summary>
        /// Removes the Application entry "AD_All_AD1_ID" so that code reading it finds it missing.
        /// The Lock and UnLock pair serializes this with other requests changing Application state.
        /// </summary>
        void AD1_Ref()
        {
            Application.Lock();
            Application.Remove("AD_All_AD1_ID"); //广告分类缓存刷新
            Application.UnLock();
        }
        /// <summary>
        /// Clears the three Application entries for one ad size. For AD2_ID "3", the keys are
        /// "AD_AD2_ID_3", "AD_AD2_ID_3_AD2_1" and "AD_AD2_ID_3_AD2_2".
        /// </summary>
        void AD2_UP(string AD2_ID)
        {
            string ADStr = "AD_AD2_ID_" + AD2_ID;
            Application.Lock();
            Application.Remove(ADStr);
            Application.Remove(ADStr + "_AD2_1");//广告大小宽
            Application.Remove(ADStr + "_AD2_2");//广告大小高
            Application.UnLock();

        }

        /// <summary>
        /// Adds an ad size from the posted form. It rejects a missing ID, width or height and
        /// rejects a duplicate ID. Otherwise it inserts the row, clears the cached category key and
        /// returns to D5_4.
        /// </summary>
        void D5_4_1()
        {

            GetPower("A14", "1");

            string sql;

            string AD2_ID;//广告尺寸编号
            string AD2_1;//宽
            string AD2_2;//高
            string AD2_3_1;//飘动　显示价格
            string AD2_3_2;//左浮　显示价格
            string AD2_3_3;//右浮　显示价格
            string AD2_3_4;//固定　显示价格

            string AD2_4_1;//飘动　点击价格
            string AD2_4_2;//左浮　点击价格
            string AD2_4_3;//右浮　点击价格
            string AD2_4_4;//固定　点击价格

            string AD2_5;//广告位置

            AD2_ID = pnx.cf("AD2_ID");
            AD2_1 = pnx.cf("AD2_1");
            AD2_2 = pnx.cf("AD2_2");

            AD2_3_1 = pnx.cf("AD2_3_1");
            AD2_3_2 = pnx.cf("AD2_3_2");
            AD2_3_3 = pnx.cf("AD2_3_3");
            AD2_3_4 = pnx.cf("AD2_3_4");

            AD2_4_1 = pnx.cf("AD2_4_1");
            AD2_4_2 = pnx.cf("AD2_4_2");
            AD2_4_3 = pnx.cf("AD2_4_3");
            AD2_4_4 = pnx.cf("AD2_4_4");

            AD2_5 = pnx.cf("AD2_5");


            // Only the ID, width and height are required here. Empty or non-numeric prices reach
            // SqlNumber and are stored as NULL.
            if (AD2_1 == "" || AD2_2 == "" || AD2_ID == "")
            { pnx.GoTo("TeldeLix.aspx?A=D5_4", "请填写完整！"); }
            // The ID is quoted as text both here and in the insert, so the duplicate check
            // compares it in the same form it is stored in.
            sql = "select AD2_ID from P_QZ_AD2 where AD2_ID='" + SqlText(AD2_ID) + "'";
            // The insert runs only when pnx.CkDB returns "N" for this lookup. Any other result
            // writes an alert, sends the browser back one page and ends the response through
            // Response.End.
            if (pnx.CkDB(sql) == "N")
            {
                sql = "insert into P_QZ_AD2(AD2_ID,AD2_1,AD2_2,AD2_3_1,AD2_3_2,AD2_3_3,AD2_3_4,AD2_4_1,AD2_4_2,AD2_4_3,AD2_4_4,AD2_5) values('" + SqlText(AD2_ID) + "'," + SqlNumber(AD2_1) + "," + SqlNumber(AD2_2) + "," +
                    SqlNumber(AD2_3_1) + "," + SqlNumber(AD2_3_2) + "," + SqlNumber(AD2_3_3) + "," + SqlNumber(AD2_3_4) + "," + SqlNumber(AD2_4_1) + "," + SqlNumber(AD2_4_2) + "," + SqlNumber(AD2_4_3) + "," + SqlNumber(AD2_4_4) + ",'" + SqlText(AD2_5) + "')";
                pnx.WriteDB(sql);
                // The cache entry is removed after the insert, so the write is already in place
                // when the entry is next looked up.
                AD1_Ref();//广告分类缓存刷新
                pnx.GoTo("TeldeLix.aspx?A=D5_4");
            }
            else { Response.Write("<script>alert('编号重复！');window.history.go(-1)</script>"); Response.End(); }
        }

        /// <summary>
        /// 仅允许数值写入SQL语句，否则返回NULL
        /// </summary>
        private string SqlNumber(string value)
        {
            // The value is accepted only as an optional minus sign, then digits, then an optional
            // fraction with at least one digit. "-12.5" and "7" pass unchanged, while "", null,
            // "12.", "1e3" and " 12" all return NULL. In an insert that stores NULL, and in a
            // where clause it becomes "=NULL".
            if (value != null && Regex.IsMatch(value, "^-?[0-9]+(\\.[0-9]+)?$")) { return value; }
            return "NULL";
        }

    }
}

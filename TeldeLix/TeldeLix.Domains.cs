/*
 * Admin pages that keep a table mapping domain names to targets (P_QZ_B7), save a B12 record's
 * chosen code per group, and import or export P_QZ_B7-style code rows (P_QZ_MB) between the system
 * database and an Access file under the Data folder. Each rendered form or link carries an A value
 * naming the handler for the next request, so D5_1 leads to D5_1_2, D5_1_3 or D5_1_4, and D5_2
 * leads to D5_2_1 and then D5_2_2. Domain rows are mirrored in Application entries keyed
 * "B7_1_<domain>_B7_3_<state>", which D5_1_2 and Ref_B7 rewrite after each change. Listing uses
 * pnx.SelSQL(): "0" reads through SqlClient, "1" through OLE DB. The page handlers call
 * GetPower("A0", "2") before they touch data.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web;
using System.Data.OleDb;
using System.Data.SqlClient;


namespace TeldeLix
{
    public partial class TeldeLix : System.Web.UI.Page
    {
        //================== SqlIdList ==================
        private static string SqlIdList(string value)
        {
            // Keeps only the digits and commas of the input, so the result can be pasted straight
            // into "in(...)" or "=" SQL clauses; for example "12, 7;x" becomes "12,7".
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            // A null input is treated as empty and gives "", which callers test for to redirect
            // back to their list page.
            foreach (char c in value ?? "")
            {
                if ((c >= '0' && c <= '9') || c == ',') { result.Append(c); }
            }
            return result.ToString();
        }

        //================== D4_6_9_MDB ==================
        private void D4_6_9_MDB(string strSQL, string M1_2, string B12_4)
        {
            // Runs the given query against the connection string from pnx.MyMDB() and writes one
            // radio button per row; the using block disposes the connection even if reading
            // throws.
            using (OleDbConnection MyConnection = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand MyCommand = new OleDbCommand(strSQL);
                MyCommand.Connection = MyConnection;
                MyCommand.Connection.Open();
                OleDbDataReader MyReader = MyCommand.ExecuteReader();
                while (MyReader.Read())
                {
                    // MB_ID is the submitted value of the radio button; M1_3 is only its visible
                    // label.
                    string MB_ID = MyReader["MB_ID"].ToString();
                    string M1_3 = MyReader["M1_3"].ToString();
                    // A row with an empty M1_3 is labelled with its MB_ID so the button never has
                    // a blank caption.
                    if (M1_3 == "") { M1_3 = MB_ID; }
                    string CK = "";
                    // The button is pre-checked when IsInMID reports that MB_ID appears in the
                    // stored B12_4 text, so a saved selection is shown again on edit.
                    if (IsInMID(MB_ID, B12_4) == "Y") { CK = " checked "; }
                    // Every button written in one call shares the name "MB_ID"+M1_2, so the
                    // browser allows one choice per group; D4_6_9_1 reads each group back under
                    // that same name.
                    Response.Write("<input type=radio name=MB_ID"+M1_2+" value='" + MB_ID + "' " + CK + ">" + M1_3 + "&nbsp;&nbsp;&nbsp;&nbsp;");
                }
                MyCommand.Connection.Close();
                MyConnection.Close();
            }
        }

        //================== D4_6_9_1 ==================
        private void D4_6_9_1()
        {
            // Saves the per-group radio selections rendered by D4_6_9_MDB into one B12 record and
            // returns to the D4_6_9_4 list.
            GetPower("A0", "2");

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string S, MB_ID, SQL, B12_1, B12_id, M1_2;

            // Only digits and commas survive SqlIdList; an ID that reduces to nothing sends the
            // user back to the list.
            B12_id = SqlIdList(pnx.cfw("B12_ID"));
            if (B12_id == "") { pnx.GoTo("TeldeLix.aspx?A=D4_6_4"); }
            B12_1 = pnx.cfw("B12_1");
            S = pnx.cfw("M1_1");
            // M1_2 is a comma-separated list of group keys; each key names one radio group
            // "MB_ID<key>" on the submitted form.
            M1_2 = pnx.cfw("M1_2");

            // Builds B12_4 as "key,MB_ID" pairs joined by "|". For example keys "1,3" with
            // MB_ID1=5 and MB_ID3=8 give "1,5|3,8|", trimmed below to "1,5|3,8".
            foreach (string AA in M1_2.Split(','))
            {
                S = AA.ToString();
                MB_ID = pnx.cfw("MB_ID"+S);
                // A group with no selected button posts no value and is left out of B12_4 rather
                // than stored with an empty ID.
                if (MB_ID != "")
                {
                    sb.Append(S).Append(",").Append(MB_ID).Append("|");
                }
            }
            // The trailing "|" is trimmed before saving; single quotes are doubled so text values
            // stay inside their SQL string literals.
            SQL = "update P_QZ_B12 set B12_1='" + B12_1.Replace("'", "''") + "',B12_4='" + sb.ToString().TrimEnd('|').Replace("'", "''") + "' where B12_ID=" + B12_id;
            pnx.WriteDB(SQL);
            pnx.GoTo("TeldeLix.aspx?A=D4_6_4");
        }

        //================== D5_1 ==================
        private void D5_1()
        {
            // Renders the domain page: a hidden add form posting A=D5_1_2, then a list of existing
            // domains whose form posts A=D5_1_3.
            GetPower("A0", "2");

            Banner_Admin();
            pnx.JsCo();
            pnx.JsCk();
            Response.Write("<script>");
            Response.Write("function BT()");
            Response.Write("{");
            // Client-side BT() prepends the chosen shortcut (for example TeldeLix.aspx) to
            // whatever is already typed in the target box, and does nothing when the blank "选择"
            // option is picked.
            Response.Write("if(L.bt2.options[document.L.bt2.selectedIndex].value.length>=1){L.B7_2.value=document.L.bt2.options[document.L.bt2.selectedIndex].value+L.B7_2.value}");
            Response.Write("}");
            Response.Write("</script>");
            Response.Write("<style>");
            Response.Write(".bg1{background-color:#f0f0f0}");
            Response.Write(".bg2{background-color:#fdfdfd}");
            Response.Write("</style>");
            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：域名解释与管理</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff >");
            Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<tr align=right><td colspan=8 class=ad><a href=javascript:CO('Set_1') ><b>添加新域名</b></a></td></tr>");
            Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ck())>");
            Response.Write("<tr><td><table width=100% ID=Set_1 style=display:none>");
            Response.Write("<tr><td align=right>域名：</td><td><input type=text name=B7_1 value='http://' maxlength=250 size=50></td></tr>");
            Response.Write("<tr><td align=right>指向：</td><td><input type=text name=B7_2 value='' maxlength=250 size=50 > ");
            Response.Write("<select name=bt2 onchange=BT()>");
            Response.Write("<option value=''>选择");
            Response.Write("<option value='TeldeLix.aspx'>后台管理");
            Response.Write("<option value='MelreLix.aspx'>论坛");
            Response.Write("<option value='BradaTor_user.aspx'>会员中心");
            Response.Write("</select>");
            Response.Write("( 可以是文件名、网址 )</td></tr>");
            Response.Write("<tr><td align=right>开/关：</td><td><input type=radio name=B7_3 value='1' checked>启用&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=B7_3 value='0'>停用</td></tr>");
            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D5_1_2'><input type=submit value=' 添 加 '> <br><br></td></tr>");
            Response.Write("</table></td></tr></form></table>");

            Response.Write("<script>function ck()");
            Response.Write("{");
            Response.Write("if(document.L.B7_1.value.length<13) {alert('请填写域名！');document.L.B7_1.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.B7_1.value,'域名')==0) {document.L.B7_1.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.B7_2.value,'指向')==0) {document.L.B7_2.select(); return false;}");
            Response.Write("}</script>");
            Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");

            Response.Write("<td align=center>");
            Response.Write("<table bgcolor=#cccccc cellSpacing=1 cellPadding=2 width=100%>");
            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td align=center colspan=8 height=38>--== 域 名 列 表  ==--</td>");
            Response.Write("</tr>");
            Response.Write("<form name=Reg method=post action='TeldeLix.aspx' onsubmit=return(Ck2())><input type=hidden name=A value='D5_1_3'>");
            Response.Write("<tr align=center bgcolor=#f0f0f0 height=30>");
            Response.Write("<td>选择</td><td>域名</td><td></td><td>指向目标</td><td>状态</td>");
            Response.Write("</tr>");
            // The same query is run by either renderer; any SelSQL value other than "0" or "1"
            // lists no rows but still draws the surrounding form.
            string SQL = "select * from P_QZ_B7";
            switch (pnx.SelSQL())
            {
                case "0":
                    D5_1_SQL(SQL);
                    break;
                case "1":
                    D5_1_MDB(SQL);
                    break;
            }
            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td colspan=5>");
            Response.Write("<input type=radio name=Sel value='Del'>删除&nbsp;&nbsp;&nbsp;&nbsp;");
            Response.Write("<input type=submit value=' 执 行 '>");
            Response.Write("</td></tr></form></table></td></tr>");
            Response.Write("<script>");
            Response.Write("function Ck2()");
            Response.Write("{");
            Response.Write("n=Reg.elements.length;S=0;");
            // Ck2() blocks submission unless at least one B7_ID checkbox and one Sel action radio
            // are checked, so D5_1_3 receives both.
            Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='B7_ID'){if(Reg.elements[i].checked==true){S++;}}}");
            Response.Write("if(S<1){alert('请选择！');return false;}");
            Response.Write("S=0;");
            Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='Sel'){if(Reg.elements[i].checked==true){S++;}}}");
            Response.Write("if(S<1){alert('请选择一个要操作的功能！');return false;}");
            Response.Write("}");
            Response.Write("</script>");
            Response.Write("</table>");
            Response.Write("</td>");
            Response.Write("</TR>");
            Response.Write("</table>");
        }

        //================== D5_1_SQL ==================
        private void D5_1_SQL(string strSQL)
        {
            // Writes one table row per P_QZ_B7 record read through SqlClient; D5_1_MDB does the
            // same through OLE DB and the two must stay in step.
            string B7_ID, B7_1, B7_2, B7_3;
            int i = 0;
            using (SqlConnection MyConnection = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand MyCommand = new SqlCommand(strSQL);
                MyCommand.Connection = MyConnection;
                MyCommand.Connection.Open();
                SqlDataReader MyReader = MyCommand.ExecuteReader();
                while (MyReader.Read())
                {
                    B7_ID = MyReader["B7_ID"].ToString();
                    B7_1 = MyReader["B7_1"].ToString();
                    B7_2 = MyReader["B7_2"].ToString();
                    B7_3 = MyReader["B7_3"].ToString();
                    // i numbers rows from 1 in read order and is only for display; the checkbox
                    // carries the real B7_ID.
                    i++;
                    Response.Write("<tr bgcolor=#ffffff>");
                    Response.Write("<td><input type=checkbox name=B7_ID value='" + B7_ID + "'></td>");
                    Response.Write("<td><b>" + i + "</b>.http://" + B7_1 + "</td>");
                    Response.Write("<td align=center>==></td><td><a href=" + B7_2 + " target=_blank>" + B7_2 + "</a></td>");
                    Response.Write("<td>");
                    // The status link always requests the opposite state: a row with B7_3 "1"
                    // shows 启用 and links to B7_3=0, any other value shows 停用 in red and links to
                    // B7_3=1; D5_1_4 applies it.
                    if (B7_3 == "1") {
                        Response.Write("<a href=TeldeLix.aspx?A=D5_1_4&B7_ID=" + B7_ID + "&B7_3=0>启用</a>");
                    } else {
                        Response.Write("<a style=color:red href=TeldeLix.aspx?A=D5_1_4&B7_ID=" + B7_ID + "&B7_3=1>停用</a>");
                    }
                    Response.Write("</td>");
                    Response.Write("</tr>");
                }
                MyCommand.Connection.Close();
                MyConnection.Close();
            }
        }

        //================== D5_1_MDB ==================
        private void D5_1_MDB(string strSQL)
        {
            // OLE DB twin of D5_1_SQL, using pnx.MyMDB() for the connection; row markup and toggle
            // links are identical.
            string B7_ID, B7_1, B7_2, B7_3;
            int i = 0;
            using (OleDbConnection MyConnection = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand MyCommand = new OleDbCommand(strSQL);
                MyCommand.Connection = MyConnection;
                MyCommand.Connection.Open();
                OleDbDataReader MyReader = MyCommand.ExecuteReader();
                while (MyReader.Read())
                {
                    B7_ID = MyReader["B7_ID"].ToString();
                    B7_1 = MyReader["B7_1"].ToString();
                    B7_2 = MyReader["B7_2"].ToString();
                    B7_3 = MyReader["B7_3"].ToString();
                    i++;
                    Response.Write("<tr bgcolor=#ffffff>");
                    Response.Write("<td><input type=checkbox name=B7_ID value='" + B7_ID + "'></td>");
                    Response.Write("<td><b>" + i + "</b>.http://" + B7_1 + "</td>");
                    Response.Write("<td align=center>==></td><td><a href=" + B7_2 + " target=_blank>" + B7_2 + "</a></td>");
                    Response.Write("<td>");
                    if (B7_3 == "1")
                    {
                        Response.Write("<a href=TeldeLix.aspx?A=D5_1_4&B7_ID=" + B7_ID + "&B7_3=0>启用</a>");
                    }
                    else
                    {
                        Response.Write("<a style=color:red href=TeldeLix.aspx?A=D5_1_4&B7_ID=" + B7_ID + "&B7_3=1>停用</a>");
                    }
                    Response.Write("</td>");
                    Response.Write("</tr>");
                }
                MyCommand.Connection.Close();
                MyConnection.Close();
            }
        }

        //================== D5_1_2 ==================
        private void D5_1_2()
        {
            // Inserts a new domain row from the add form and publishes it to the Application
            // entries read by domain lookups.
            GetPower("A0", "2");

            string SQL, B7_1, B7_2, B7_3;

            B7_1 = pnx.cfw("B7_1").ToLower().Replace("http://", "");
            B7_2 = pnx.cfw("B7_2");
            B7_3 = pnx.cfw("B7_3");
            SQL = "insert into P_QZ_B7(B7_1,B7_2,B7_3) values('" + B7_1.Replace("'", "''") + "','" + B7_2.Replace("'", "''") + "','" + B7_3.Replace("'", "''") + "')";
            pnx.WriteDB(SQL);
            // Both state keys for this domain are removed before the current one is set, so a
            // domain never keeps an entry for the state it no longer has; the lock keeps other
            // requests from seeing the half-updated pair.
            Application.Lock();
            Application.Remove("B7_1_" + B7_1 + "_B7_3_0");
            Application.Remove("B7_1_" + B7_1 + "_B7_3_1");
            Application["B7_1_" + B7_1 + "_B7_3_" + B7_3 + ""] = B7_2;
            Application.UnLock();
            pnx.GoTo("TeldeLix.aspx?A=D5_1");
        }

        //================== D5_1_3 ==================
        private void D5_1_3()
        {
            // Applies the action chosen in the list form to the checked domain rows; "Del" is the
            // only action handled.
            GetPower("A0", "2");

            string SQL, B7_ID, Sel;

            // Several checked boxes named B7_ID post as one comma-separated value such as "3,8",
            // which SqlIdList keeps intact for the in(...) clause.
            B7_ID = SqlIdList(pnx.cfw("B7_ID"));
            Sel = pnx.cfw("Sel");
            if (B7_ID == "") { pnx.GoTo("TeldeLix.aspx?A=D5_1"); }
            switch (Sel)
            {
                case "Del":
                    SQL = "delete from P_QZ_B7 where B7_ID in(" + B7_ID + ")";
                    pnx.WriteDB(SQL);
                    break;
            }
            // pnx.Auto_Clear("B7_") runs for every submission, including when Sel matched no case.
            pnx.Auto_Clear("B7_");
            pnx.GoTo("TeldeLix.aspx?A=D5_1");
        }

        //================== D5_1_4 ==================
        private void D5_1_4()
        {
            // Handles the status links from the domain list, which pass B7_ID and B7_3 in the
            // query string.
            GetPower("A0", "2");

            string SQL, B7_ID, B7_3;

            B7_ID = SqlIdList(pnx.ckw("B7_ID"));
            B7_3 = pnx.ckw("B7_3");
            // Either value missing sends the user back to the list.
            if (B7_ID == "" || B7_3 == "") { pnx.GoTo("TeldeLix.aspx?A=D5_1"); }
            SQL = "update P_QZ_B7 set B7_3='" + B7_3.Replace("'", "''") + "' where B7_ID=" + B7_ID;
            // The row is written first so Ref_B7, which re-reads it, caches the new state rather
            // than the old one.
            pnx.WriteDB(SQL);
            Ref_B7(B7_ID);
            pnx.GoTo("TeldeLix.aspx?A=D5_1");
        }

        //================== Ref_B8 ==================
        private void Ref_B8(string B8_ID)
        {
            // Removes the ten Application entries "B8_ID_<id>_1" through "B8_ID_<id>_10" for one
            // B8 record under a single lock.
            Application.Lock();
            Application.Remove("B8_ID_" + B8_ID + "_1");
            Application.Remove("B8_ID_" + B8_ID + "_2");
            Application.Remove("B8_ID_" + B8_ID + "_3");
            Application.Remove("B8_ID_" + B8_ID + "_4");
            Application.Remove("B8_ID_" + B8_ID + "_5");
            Application.Remove("B8_ID_" + B8_ID + "_6");
            Application.Remove("B8_ID_" + B8_ID + "_7");
            Application.Remove("B8_ID_" + B8_ID + "_8");
            Application.Remove("B8_ID_" + B8_ID + "_9");
            Application.Remove("B8_ID_" + B8_ID + "_10");
            Application.UnLock();
        }

        /// <summary>
        /// Re-reads one P_QZ_B7 row and rewrites its Application entry with the same key scheme as
        /// D5_1_2.
        /// </summary>
        private void Ref_B7(string B7_ID)
        {
            string B7_1, B7_2, B7_3, SQL;

            // All four slots start as "", so any field pnx.GetDB2 does not fill yields an empty
            // string instead of null; only the first three are read below.
            string[] dr = new string[4];
            for (int i = 0; i < 4; i++)
            {
                dr[i] = "";
            }

            SQL = "select * from P_QZ_B7 where B7_ID=" + B7_ID;
            pnx.GetDB2(SQL, "B7_1,B7_2,B7_3", ref dr);

            B7_1 = dr[0].ToString();
            B7_2 = dr[1].ToString();
            B7_3 = dr[2].ToString();

            // Both state keys are cleared before the current state's key is set to the target in
            // B7_2, so toggling a domain leaves only the entry for its new state.
            Application.Lock();
            Application.Remove("B7_1_" + B7_1 + "_B7_3_0");
            Application.Remove("B7_1_" + B7_1 + "_B7_3_1");
            Application["B7_1_" + B7_1 + "_B7_3_" + B7_3 + ""] = B7_2;
            Application.UnLock();
        }

        //================== D5_2 ==================
        private void D5_2()
        {
            // Renders the first import step: a GET form asking for an Access file name in the Data
            // folder (default MB.MDB) and submitting A=D5_2_1.
            Banner_Admin();
            GetPower("A0", "2");

            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：导入代码数据资料</td></tr></table>");
            Response.Write("<div ID=J style='position:absolute;top:350;left:100;display:none;border:2 solid #acd'><iframe name=temp taret=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=600 height=200 frameborder=0></iframe></div>");
            Response.Write("<table width=100% bgcolor=#ffffff style='border:1 solid #abc'><tr height=50 bgcolor=#f0f0f0><td colspan=8 align=center style=font-size:18 onclick=window.history.go(-1) style=cursor:hand >欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<form name=L method=get action='TeldeLix.aspx'>");
            Response.Write("<tr><td height=16 colspan=8>以下操作将会把资料导入到本系统的数据库中</td></tr>");
            Response.Write("<tr><td>代码数据库名：</td><td><input name=S1 value='MB.MDB'> 请把要导入的Access数据库放在Data目录下</td></tr>");
            Response.Write("<tr><td colspan=18 bgcolor=#f0f0f0>");
            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D5_2_1'><input type=submit value='读取代码列表'><br><br></td></tr>");
            Response.Write("</table>");
        }

        //================== D5_2_1 ==================
        private void D5_2_1()
        {
            // Opens the chosen Access file, lists its P_QZ_MB rows a page at a time, and offers
            // delete or import of the checked rows through D5_2_2.
            Banner_Admin();
            GetPower("A0", "2");

            string RS = "";
            string S1 = pnx.ckw2("S1");

            // The file name from S1 is appended to the Data folder under the page's directory to
            // form a Jet 4.0 connection string.
            string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Server.MapPath("") + "/Data/" + S1;

            Response.Write("<style>");
            Response.Write(".bg1{background-color:#f0f0f0;}");
            Response.Write(".bg2{background-color:#fdfdfd;}");
            Response.Write("</style>");
            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：导入代码数据资料</td></tr></table>");
            Response.Write("<iframe name=temp taret=temp src=BradaTor_Temp.aspx marginwidth=0 marginheight=0 scrolling=no width=0 height=0 frameborder=0></iframe>");
            Response.Write("<table width=100% bgcolor=#ffffff style='border:1 solid #abc'><tr height=50 bgcolor=#f0f0f0><td align=center style=font-size:18 onclick=window.history.go(-1) style=cursor:hand >欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<tr><td>");
            // A trial open checks the file before any listing; on failure the message and
            // connection string are shown and Response.End() stops the page.
            try
            {
                OleDbConnection olecon = new OleDbConnection(strCon);
                olecon.Open();
                olecon.Close();
                Response.Write("<br>开始检测Access数据库源" + S1 + "的连接！连接成功！<br>");
            }
            catch (Exception)
            {
                Response.Write("<br>开始检测Access数据库源" + S1 + "连接！连接失败！<br>出错的数据库连接句：" + strCon + "<br>");
                RS = "N";
            }
            if (RS == "N")
            {
                Response.Write("<br>由于数据库连接失败！操作被终止！<br>");
                Response.End();
            }
            int J = 0;
            int PageSize = 18; int M = 0; string SQL;
            Response.Write("<table width=100% cellspacing=1 cellpadding=3 bgcolor=#cccccc>");
            Response.Write("<tr bgcolor=#ffffff align=center height=30 style=font-weight:900>");
            Response.Write("<td>选择</td><td>所属系统</td><td>页码名称</td><td>代码名称</td><td>默认风格URL</td>");
            Response.Write("</tr>");
            Response.Write("<form name=Reg method=post action='TeldeLix.aspx' target=temp onsubmit=return(Ck2())><input type=hidden name=A value='D5_2_2'>");

            // HS is passed to pnx.PageEnd for the paging links, carrying the URL-encoded S1 so
            // later pages read the same file.
            string HS = "D5_2_1&S1=" + Server.UrlEncode(S1);

            string Str;
            M = 0;
            PageSize = 18; M = 0 ;
            //====================================  网页码  ==========================================
            Str = "select count(*) as c from P_QZ_MB";
            SQL = " * from P_QZ_MB order by M1_1 DESC,M1_2 DESC";
            int I, Y, I2, P, P2, T;
            string NextPage, NextPage8;
            // M is the row count of P_QZ_MB in the Access file.
            M = Convert.ToInt32(pnx.GetMdbMax(Str, strCon));
            NextPage = pnx.ck("NextPage");
            NextPage8 = pnx.ck("NextPage8");
            // NextPage is a zero-based page index; NextPage8, when present, is one-based and
            // overrides it.
            if (NextPage != "")
            {
                I = Convert.ToInt32(NextPage);
            }
            else
            {
                I = 0;
            }
            if (NextPage8 != "")
            {
                I = Convert.ToInt32(NextPage8) - 1;
            }
            // A page past the end is pulled back to M / PageSize with integer division, e.g. M=40
            // and a request for page 5 gives I=2.
            if ((I * PageSize) >= M)
            {
                I = (M / PageSize);
            }
            if (I >= 0)
            {
                // I2 is the exclusive end row, Y the first row and J the rows left from Y. For
                // M=40 and I=2: I2=54, Y=36, J=4, so I2 becomes 40 and rows 36 to 39 are shown.
                I2 = (I + 1) * PageSize;
            }
            else
            {
                I2 = PageSize;
            }
            Y = I2 - PageSize;
            J = M - Y;
            T = M / PageSize;
            if (T.ToString().IndexOf(".") > 0) { T = T + 1; }
            if (J > PageSize)
            {
                J = PageSize;
            }
            if (J <= PageSize)
            {
                I2 = Y + J;
            }
            // PageEnd=Y jumps to the last page: the end is every row, the start is PageSize rows
            // before it, and the page index becomes T.
            if (pnx.ck("PageEnd") == "Y")
            {
                I2 = M;
                Y = I2 - PageSize;
                I = T;
            }
            // I2 is held at 1 or more so the "top" clause never asks for zero rows.
            if (I2 < 1) { I2 = 1; }
            // Access gets "select top I2 * ..." and the reader then skips the first Y rows by
            // hand; a negative Y skips nothing.
            SQL = "select top " + I2.ToString() + SQL;
            using (OleDbConnection MyConnection = new OleDbConnection(strCon))
            {
                OleDbCommand MyCommand = new OleDbCommand(SQL);
                MyCommand.Connection = MyConnection;
                MyCommand.Connection.Open();
                OleDbDataReader MyReader = MyCommand.ExecuteReader();
                for (P = 0; P < Y; P++)
                {
                    MyReader.Read();
                }
                for (P2 = Y ; P2 < I2; P2++)
                {
                    if (MyReader.Read())
                    {
                        string MB_ID = MyReader["MB_ID"].ToString();
                        string M1_1 = MyReader["M1_1"].ToString();
                        string M1_2 = MyReader["M1_2"].ToString();
                        string M1_3 = MyReader["M1_3"].ToString();
                        string M1_6 = MyReader["M1_6"].ToString();
                        J = J + 1;
                        // J is reused as a stripe counter; each time it passes 1 it resets to 0,
                        // so the following rows alternate between the bg1 and bg2 styles.
                        Response.Write("<tr class=bg" + J + ">");
                        Response.Write("<td><input type=checkbox name=SelID value='" + MB_ID + "'></td>");
                        Response.Write("<td>" + Get_MB(M1_1) + "</td>");
                        Response.Write("<td>" + pnx.GetMB(M1_1, M1_2) + "</td>");
                        Response.Write("<td>" + M1_3 + "</td>");
                        Response.Write("<td>" + M1_6 + "</td>");
                        Response.Write("</tr>");
                        if (J > 1) { J = 0; }
                    }

                }
                MyCommand.Connection.Close();
                MyConnection.Close();
            }

            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td><input type=checkbox name=All onclick=SelA() > 全选</td><td colspan=3>");
            Response.Write("<input type=radio name=Sel value='Del'>删除&nbsp;&nbsp;&nbsp;&nbsp;");
            Response.Write("<input type=radio name=Sel value='Copy'>导入&nbsp;&nbsp;");
            Response.Write("<input type=hidden name=S1 value='" + S1 + "'><input type=submit value=' 执 行 '>");
            Response.Write("</td></tr></form>");
            // SelA() copies the All checkbox to every SelID box; Ck2() requires at least one SelID
            // and one action radio before posting to the hidden temp frame.
            Response.Write("<script>");
            Response.Write("function SelA()");
            Response.Write("{");
            Response.Write("n=Reg.elements.length;");
            Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='SelID'){Reg.elements[i].checked=Reg.All.checked}}");
            Response.Write("}");
            Response.Write("function Ck2()");
            Response.Write("{");
            Response.Write("n=Reg.elements.length;S=0;");
            Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='SelID'){if(Reg.elements[i].checked==true){S++;}}}");
            Response.Write("if(S<1){alert('请选择！');return false;}");
            Response.Write("S=0;");
            Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='Sel'){if(Reg.elements[i].checked==true){S++;}}}");
            Response.Write("if(S<1){alert('请选择一个要操作的功能！');return false;}");
            Response.Write("}");
            Response.Write("</script>");
            Response.Write("</table>");
            Response.Write(pnx.PageEnd("", "", M, PageSize, T, I, HS));
            Response.Write("</td></tr><tr><td height=16 colspan=8><hr></td></tr>");
            Response.Write("</table>");
        }

        //================== D5_2_2 ==================
        private void D5_2_2()
        {
            // Runs in the hidden temp frame: deletes or copies the checked P_QZ_MB rows of the
            // Access file named in S1, then reloads the parent page.
            GetPower("A0", "2");

            string SQL, S1, Sel, SelID, M1_1, M1_2, M1_3, M1_5, M1_6;

            S1 = pnx.cfw2("S1");
            Sel = pnx.cfw2("Sel");
            // Checked SelID boxes arrive as one comma-separated list, which SqlIdList reduces to
            // digits and commas for the in(...) clause.
            SelID = SqlIdList(pnx.cfw2("SelID"));
            string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Server.MapPath("") + "/Data/" + S1;
            switch (Sel)
            {
                case "Del":
                    // Deletion applies to the Access file only; ExecuteReader is what runs the
                    // statement here.
                    SQL = "delete from P_QZ_MB where MB_ID in(" + SelID + ")";
                    using (OleDbConnection myCON = new OleDbConnection(strCon))
                    {
                        OleDbCommand myCOM = new OleDbCommand(SQL);
                        myCOM.Connection = myCON;
                        myCOM.Connection.Open();
                        OleDbDataReader MyReader2 = myCOM.ExecuteReader();
                        myCOM.Connection.Close();
                        myCON.Close();
                    }
                    break;
                case "Copy":
                    // Each selected Access row is inserted into the system database through
                    // pnx.WriteDB, one insert per row, with M1_4 always set to 'N'.
                    SQL = "select * from P_QZ_MB where MB_ID in(" + SelID + ")";
                    using (OleDbConnection myCON2 = new OleDbConnection(strCon))
                    {
                        OleDbCommand myCOM2 = new OleDbCommand(SQL);
                        myCOM2.Connection = myCON2;
                        myCOM2.Connection.Open();
                        OleDbDataReader MyReader3 = myCOM2.ExecuteReader();
                        while (MyReader3.Read())
                        {
                            M1_1 = MyReader3["M1_1"].ToString().Replace("'", "''");
                            M1_2 = MyReader3["M1_2"].ToString().Replace("'", "''");
                            M1_3 = MyReader3["M1_3"].ToString().Replace("'", "''");
                            M1_5 = MyReader3["M1_5"].ToString().Replace("'", "''");
                            // Backslashes in M1_6 become forward slashes, e.g. "skin\a.css" is
                            // stored as "skin/a.css".
                            M1_6 = MyReader3["M1_6"].ToString().Replace("'", "''").Replace("\\", "/");
                            SQL = "insert into P_QZ_MB(M1_1,M1_2,M1_3,M1_4,M1_5,M1_6) values('" + M1_1 + "','" + M1_2 + "','" + M1_3 + "','N','" + M1_5 + "','" + M1_6 + "')"; //执行添加操作
                            pnx.WriteDB(SQL);
                        }
                        myCOM2.Connection.Close();
                        myCON2.Close();
                    }
                    break;
            }

            // The request ran inside the hidden frame, so reloading the parent redraws the list
            // with the changes.
            Response.Write("<script>parent.location.reload();</script>");
        }

        //================== D5_2_3 ==================
        private void D5_2_3()
        {
            // Renders the first export step: a GET form naming the target Access file in the Data
            // folder and submitting A=D5_2_4.
            Banner_Admin();
            GetPower("A0", "2");

            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：导出代码数据资料</td></tr></table>");
            Response.Write("<div ID=J style='position:absolute;top:350;left:100;display:none;border:2 solid #acd'><iframe name=temp taret=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=600 height=200 frameborder=0></iframe></div>");
            Response.Write("<table width=100% bgcolor=#ffffff style='border:1 solid #abc'><tr height=50 bgcolor=#f0f0f0><td colspan=8 align=center style=font-size:18 onclick=window.history.go(-1) style=cursor:hand >欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<form name=L method=get action='TeldeLix.aspx'>");
            Response.Write("<tr><td height=16 colspan=8>以下操作将会把资料导出到以下数据库中</td></tr>");
            Response.Write("<tr><td>导出到的数据库：</td><td><input name=S1 value='MB.MDB'> 请把要导出到的Access数据库放在Data目录下</td></tr>");
            Response.Write("<tr><td colspan=18 bgcolor=#f0f0f0>");
            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D5_2_4'><input type=submit value='读取代码列表'><br><br></td></tr>");
            Response.Write("</table>");
        }

        //================== D5_2_4 ==================
        private void D5_2_4()
        {
            // Opens the target Access file and lists rows for export, with the selection form
            // posting A=D5_2_5 into the hidden temp frame.
            Banner_Admin();
            GetPower("A0", "2");

            string RS = "";
            string S1 = pnx.ckw2("S1");

            string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Server.MapPath("") + "/Data/" + S1;

            Response.Write("<style>");
            Response.Write(".bg1{background-color:#f0f0f0;}");
            Response.Write(".bg2{background-color:#fdfdfd;}");
            Response.Write("</style>");
            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：导出代码数据资料</td></tr></table>");
            Response.Write("<iframe name=temp taret=temp src=BradaTor_Temp.aspx marginwidth=0 marginheight=0 scrolling=no width=0 height=0 frameborder=0></iframe>");
            Response.Write("<table width=100% bgcolor=#ffffff style='border:1 solid #abc'><tr height=50 bgcolor=#f0f0f0><td align=center style=font-size:18 onclick=window.history.go(-1) style=cursor:hand >欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<tr><td>");
            // The same trial-open check as D5_2_1 stops the page with Response.End() when the file
            // cannot be opened.
            try
            {
                OleDbConnection olecon = new OleDbConnection(strCon);
                olecon.Open();
                olecon.Close();
                Response.Write("<br>开始检测Access数据库源" + S1 + "的连接！连接成功！<br>");
            }
            catch (Exception)
            {
                Response.Write("<br>开始检测Access数据库源" + S1 + "连接！连接失败！<br>出错的数据库连接句：" + strCon + "<br>");
                RS = "N";
            }
            if (RS == "N")
            {
                Response.Write("<br>由于数据库连接失败！操作被终止！<br>");
                Response.End();
            }
            Response.Write("<table width=100% cellspacing=1 cellpadding=3 bgcolor=#cccccc>");
            Response.Write("<tr bgcolor=#ffffff align=center height=30 style=font-weight:900>");
            Response.Write("<td>选择</td><td>所属系统</td><td>页码名称</td><td>代码名称</td><td>默认风格URL</td>");
            Response.Write("</tr>");
            Response.Write("<form name=Reg method=post action='TeldeLix.aspx' target=temp onsubmit=return(Ck2())><input type=hidden name=A value='D5_2_5'>");

            // Rows come from D5_2_4_SQL or D5_2_4_MDB by the SelSQL value; both receive S1, the
            // target file name.
            switch (pnx.SelSQL())
            {
                case "0":
                    D5_2_4_SQL(S1);
                    break;
                case "1":
                    D5_2_4_MDB(S1);
                    break;
            }

            Response.Write("</table>");

        }

    }
}

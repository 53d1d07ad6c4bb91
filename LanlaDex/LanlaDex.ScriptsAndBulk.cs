/*
 * Renders news listings and runs news upkeep for the page. GetN1_MDB builds an HTML table from the
 * Access database, while DY_1 queries SQL Server and sends its table as a JavaScript
 * document.write call for a calling page. NB_SubName lays out a board's child boards three to a
 * row. D2_0 counts one hit per session per news item, and D2_1 applies a chosen bulk action to the
 * selected news IDs. New_N5_TB moves on to a new numbered P_QZ_N5_ table once the current one
 * reaches a row limit, keeping the current number in setting 13_5, both in P_QZ_S1 and in
 * Application state.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Threading;
using System.Text;
using System.Web.Mail;
using System.Net.Mail;

namespace LanlaDex
{
    public partial class LanlaDex : System.Web.UI.Page
    {
        /// <summary>
        /// Shared helper that every method here uses for database access, request values, settings
        /// and redirects; each page instance creates its own.
        /// </summary>
        AspxOS_Tools.pnx belrinia = new AspxOS_Tools.pnx();

        /// <summary>
        /// Returns an HTML table of the newest Max rows of P_QZ_N1, read from the Access database
        /// (MyMDB), for board B1_ID and the IDs NB_SubID returns for it. Max is placed straight
        /// after "top", so it must be a plain number.
        /// </summary>
        private string GetN1_MDB(string B1_ID,string Max)
        {
            string sql, N1_ID, N1_1, N1_3, N1_8, TLName, B1_SubID, U1_1;
            StringBuilder sb = new StringBuilder();
            
            // NB_SubID yields a comma-separated ID list that is dropped into the IN(...) clause
            // as-is.
            B1_SubID = belrinia.NB_SubID(M1_1,B1_ID);

            sb.Append("<table width=100% cellspacing=0 cellpadding=0>");

            // Newest first by N1_ID, so the table shows the latest Max entries.
            sql = "select top " + Max + " * from P_QZ_N1 where B1_ID in(" + B1_SubID + ") order by N1_ID DESC";
            using (OleDbConnection DB = new OleDbConnection(belrinia.MyMDB()))
            {
                OleDbCommand dbcom = new OleDbCommand(sql);
                dbcom.Connection = DB;
                dbcom.Connection.Open();
                OleDbDataReader dr = dbcom.ExecuteReader();

                while (dr.Read())
                {
                    N1_ID = dr["N1_ID"].ToString();
                    // The B1_ID parameter is reused as a scratch variable here; the sub-ID list
                    // was already built from it before the loop.
                    B1_ID = dr["B1_ID"].ToString();
                    N1_1 = dr["N1_1"].ToString();
                    U1_1 = dr["U1_1"].ToString();
                    // N1_3 is parsed as a date and cut to the short date form; a value that cannot
                    // be parsed as a date makes Convert.ToDateTime throw and ends the whole
                    // listing.
                    N1_3 = Convert.ToDateTime(dr["N1_3"].ToString()).ToShortDateString();
                    N1_8 = dr["N1_8"].ToString();
                    TLName = "";
                    // N1_8 picks the bracketed type label: 1 news, 2 article, 3 novel. Any other
                    // value leaves an empty "[]" prefix.
                    switch (N1_8)
                    {
                        case "1":
                            TLName = "新闻";
                            break;

                        case "2":
                            TLName = "文章";
                            break;

                        case "3":
                            TLName = "小说";
                            break;
                    }

                    sb.Append("<tr>");
                    // Each title links back to this page with A=D1_3_3 and the row's N1_ID.
                    sb.Append("<td>[" + TLName + "] <a href=LanlaDex.aspx?A=D1_3_3&N1_ID=" + N1_ID + ">" + N1_1 + "</a></td>");
                    sb.Append("<td>" + U1_1 + "</td>");
                    sb.Append("<td>" + N1_3 + "</td>");
                    sb.Append("</tr>");
                }
                dbcom.Connection.Close();
                DB.Close();
            }
            sb.Append("</table>");
            return sb.ToString();
        }

        /// <summary>
        /// Writes a JavaScript snippet that document.writes a table of published news from SQL
        /// Server. The request values set the row count (num), the column count (td), the title
        /// length (word), the sort or filter mode (sel), an optional board (ban) and type (nb), and
        /// which extras to show.
        /// </summary>
        private void DY_1()
        {
            string sql, TD, N1_ID, N1_1, N1_3, N1_4, N1_5, B1_ID, B1_SubID, NB, NB_ID, BAN_ID, WORD_ID, MaxNews, MaxName, Target, ico, Target_Page,B1_2, sel,NB_Days, hit, Last_date,Month_date,Year_date,U1_1,DY_TB,DY_TR,DY_TD,DY_BT;
            string tlimg = "";
            string wherenb = "";
            int i2 = 1, cn = 20;
            
            //脚本输出：DY_TB、DY_TR、DY_TD 是调用页自定的表格属性，按脚本送出，不作网页显示
            Response.ContentType = "text/javascript";
            ico = belrinia.ck("ico");
            BAN_ID = belrinia.ck("ban");
            WORD_ID = belrinia.ck("word");
            Target_Page = belrinia.ck("news");
            TD = belrinia.ck("td");
            MaxNews = belrinia.ck("num");
            Target = belrinia.ck("target");
            Last_date = belrinia.ck("dy_bt");
            MaxName = belrinia.ck("name");
            N1_5 = belrinia.ck("time");
            NB = belrinia.ck("nb");
            hit = belrinia.ck("hit");
            NB_Days = belrinia.ck("day");
            belrinia.ckw2("URL");
            DY_TB = belrinia.ckw2("DY_TB");
            DY_TR = belrinia.ckw2("DY_TR");
            DY_TD = belrinia.ckw2("DY_TD");
            DY_BT = belrinia.ckw2("DY_BT");
            sel = belrinia.ck("sel");
            // The type filter is the only value sent as a SQL parameter (@NB); the parameter is
            // added to the command further down, under the same NB != "" test.
            if (NB != "")
            { wherenb = " and N1_8=@NB"; }
            if (NB_Days == "")
            { NB_Days = "31"; }
            if (ico != "")
            { tlimg = "<img src='" + HttpUtility.HtmlAttributeEncode(ico) + "' border=0 align=absmiddle>"; }
            // Any non-empty target value gives _self; only an absent one gives the default _blank.
            if (Target == "")
            { Target = "_blank"; }
            else { Target = "_self"; }
            
            if (MaxNews == "")
            { MaxNews = "18"; }
            int topCount, dayCount;
            // Running num and day through int.TryParse means only a number reaches the "top" and
            // DateDiff parts of the SQL. For example, num "abc" becomes 18 and day "x" becomes 31.
            if (!int.TryParse(MaxNews, out topCount)) { topCount = 18; }
            MaxNews = topCount.ToString();
            if (!int.TryParse(NB_Days, out dayCount)) { dayCount = 31; }
            NB_Days = dayCount.ToString();
            // Unlike num and day, td and word go through Convert.ToInt32 with no TryParse guard,
            // so a non-numeric value throws. td is the number of cells per row and word is the
            // title length passed to strLen.
            if (TD != "")
            { i2 = Convert.ToInt32(TD); }
            if (WORD_ID != "")
            { cn = Convert.ToInt32(WORD_ID); }
            
            DateTime date;
            int tdnum = 0;
            StringBuilder Rebf = new StringBuilder();
            
            // Every mode requires N1_9='1' and N1_6='1'. sel 1 and the default sort newest first;
            // 2 sorts by N1_4 (the hit count shown by hit); 3 does the same but only for rows
            // whose N1_3 lies within NB_Days days of now; 4 and 5 keep only N1_5='2' rows, sorted
            // by ID or by hits.
            if (BAN_ID == "")
            {
                switch (sel)
                {
                    case "1":
                        sql = "select top " + MaxNews + " * from P_QZ_N1 where N1_9='1' " + wherenb + " and N1_6='1' order by N1_ID DESC";
                        break;

                    case "2":
                        sql = "select top " + MaxNews + " * from P_QZ_N1 where N1_9='1' " + wherenb + " and N1_6='1' order by N1_4 DESC,N1_ID DESC";
                        break;

                    case "3":
                        sql = "select top " + MaxNews + " * from P_QZ_N1 where N1_9='1' " + wherenb + " and N1_6='1' and DateDiff(\"d\",N1_3,'" + System.DateTime.Now + "')<=" + NB_Days + " order by N1_4 DESC,N1_ID DESC";
                        break;

                    case "4":
                        sql = "select top " + MaxNews + " * from P_QZ_N1 where N1_9='1' " + wherenb + " and N1_6='1' and N1_5='2' order by N1_ID DESC";
                        break;

                    case "5":
                        sql = "select top " + MaxNews + " * from P_QZ_N1 where N1_9='1' " + wherenb + " and N1_6='1' and N1_5='2' order by N1_4 DESC";
                        break;

                    default:
                        sql = "select top " + MaxNews + " * from P_QZ_N1 where N1_9='1' " + wherenb + " and N1_6='1' order by N1_ID DESC";
                        break;
                }
            }
            else
            {
                // With a board given, the same modes are narrowed to that board and the IDs
                // NB_SubID returns for it.
                B1_SubID = belrinia.NB_SubID(M1_1,BAN_ID);
                switch (sel)
                {
                    case "1":
                        sql = "select top " + MaxNews + " * from P_QZ_N1 where N1_9='1' " + wherenb + " and N1_6='1' and  B1_ID in(" + B1_SubID + ") order by N1_ID DESC";
                        break;

                    case "2":
                        sql = "select top " + MaxNews + " * from P_QZ_N1 where N1_9='1' " + wherenb + " and N1_6='1' and  B1_ID in(" + B1_SubID + ") order by N1_4 DESC,N1_ID DESC";
                        break;

                    case "3":
                        sql = "select top " + MaxNews + " * from P_QZ_N1 where N1_9='1' " + wherenb + " and N1_6='1' and  B1_ID in(" + B1_SubID + ") and DateDiff(\"d\",N1_3,'" + System.DateTime.Now + "')<=" + NB_Days + " order by N1_4 DESC,N1_ID DESC";
                        break;

                    case "4":
                        sql = "select top " + MaxNews + " * from P_QZ_N1 where N1_9='1' " + wherenb + " and N1_6='1' and  B1_ID in(" + B1_SubID + ") and N1_5='2' order by N1_ID DESC";
                        break;

                    case "5":
                        sql = "select top " + MaxNews + " * from P_QZ_N1 where N1_9='1' " + wherenb + " and N1_6='1' and  B1_ID in(" + B1_SubID + ") and N1_5='2' order by N1_4 DESC";
                        break;

                    default:
                        sql = "select top " + MaxNews + " * from P_QZ_N1 where N1_9='1' " + wherenb + " and N1_6='1' and  B1_ID in(" + B1_SubID + ") order by N1_ID DESC";
                        break;
                }
            }
            tdnum = 0;
            
            // DY_TB, DY_TR and DY_TD are put inside the table, row and cell tags exactly as
            // received.
            Rebf.Append("<table width=100% cellspacing=0 cellpadding=0 " + DY_TB + ">");
            using (SqlConnection DB = new SqlConnection(belrinia.MySQL()))
            {
                SqlCommand dbcom = new SqlCommand(sql);
                dbcom.Connection = DB;
                if (NB != "")
                { dbcom.Parameters.AddWithValue("@NB", NB); }
                dbcom.Connection.Open();
                SqlDataReader dr = dbcom.ExecuteReader();
                while (dr.Read())
                {
                    N1_ID = dr["N1_ID"].ToString();
                    B1_ID = dr["B1_ID"].ToString();
                    N1_1 = dr["N1_1"].ToString();
                    B1_2 = dr["N1_2"].ToString();
                    U1_1 = dr["U1_1"].ToString();
                    N1_3 = dr["N1_3"].ToString();
                    N1_4 = dr["N1_4"].ToString();
                    // The row date gives both the short display date and the year and month used
                    // in the static page path news/Year_Month/index_ID.htm. Month is not
                    // zero-padded, so March gives a folder such as _3.
                    date = Convert.ToDateTime(N1_3);
                    N1_3 = date.ToShortDateString().ToString();
                    NB_ID = dr["N1_8"].ToString();
                    Year_date = date.Year.ToString();
                    Month_date = date.Month.ToString();
                    // tdnum counts the cells in the current row. A row tag opens when it is 1;
                    // once it passes i2 the row closes and tdnum goes back to 1. With td=2, one
                    // row is closed after every two cells.
                    if (tdnum.ToString() == "1")
                    { Rebf.Append("<tr " + DY_TR + ">"); }
                    Rebf.Append("<td " + DY_TD + ">");
                    Rebf.Append(tlimg);
                    Rebf.Append("<a href=news/" + Year_date + "_" + Month_date + "/index_" + N1_ID + ".htm  target=" + Target + " class=DY_URL>").Append(belrinia.strLen(N1_1, cn)).Append("</a>");
                    if (hit != "")
                    { Rebf.Append("(").Append(N1_4).Append(")"); }
                    // name=1 appends the author (U1_1) and time=1 (held in N1_5) appends the short
                    // date; any other value shows neither.
                    switch (MaxName)
                    {
                        case "1":
                            Rebf.Append(U1_1);
                            break;
                    }
                    switch (N1_5)//显示时间
                    {
                        case "1":
                            Rebf.Append(N1_3);
                            break;
                    }
                    Rebf.Append("</td>");
                    tdnum++;
                    if (tdnum > i2)
                    {
                        Rebf.Append("</tr>");
                        tdnum = 1;
                    }
                }
                dbcom.Connection.Close();
                DB.Close();
            }
            Rebf.Append("</table>");
            // Single quotes are escaped because the whole table is sent inside one single-quoted
            // JavaScript string literal.
            Response.Write("document.write('" + Rebf.Replace("'", "\\'") + "');");
        }

        /// <summary>
        /// Fills the three ref outputs for board B1_ID. B1_1_Sub is the name of the board whose
        /// children are listed, B1_1 is the name of B1_ID itself, and NB_List holds table rows of
        /// links to the child boards, three per row.
        /// </summary>
        private void NB_SubName(string B1_ID,ref string B1_1_Sub,ref string B1_1,ref string NB_List)
        {
            string B1_ID_1,B1_Sub_List, T;
            string[] B1_ID_Sub;
            int tnum = 0;
            StringBuilder Rebf = new StringBuilder();

            // NB_Get with "SubID" gives the board whose children are listed; "0" means B1_ID
            // itself is that board.
            B1_ID_1 = belrinia.NB_Get(M1_1, B1_ID, "SubID");
            if (B1_ID_1 == "0") { B1_ID_1 = B1_ID; }
            B1_1_Sub = belrinia.NB_Get(M1_1, B1_ID_1, "B1_1");
            B1_1 = belrinia.NB_Get(M1_1, B1_ID, "B1_1");
            B1_Sub_List = belrinia.NB_SubID(M1_1,B1_ID_1);
            B1_ID_Sub = B1_Sub_List.Split(',');
            tnum = 0;
            // The loop starts at index 1, so the first entry of the NB_SubID list is never shown
            // as a child link.
            for (int i = 1; i < B1_ID_Sub.Length; i++)
            {
                T = B1_ID_Sub[i].ToString();
                B1_1 = belrinia.NB_Get(M1_1, T, "B1_1");
                // Cells are grouped three to a row. For the list "5,6,7,8,9", entries 6, 7 and 8
                // fill one row, and 9 starts a second row that the padding step below completes.
                if (tnum.ToString() == "0") { Rebf.Append("<tr>"); }
                Rebf.Append("<td><a class=an1 href=LanlaDex.aspx?A=D1_2&T=" + T + ">" + B1_1 + "</a></td>");
                tnum++;
                if (tnum > 2)
                {
                    tnum = 0;
                    Rebf.Append("</tr>");
                }
            }
            // Pads a part-filled last row with empty cells up to three. One leftover cell gets two
            // blanks, so each row keeps three columns.
            if (tnum < 3 && tnum > 0)
            {
                for (int i = 0; i < 3 - tnum; i++)
                {
                    Rebf.Append("<td></td>");
                }
                Rebf.Append("</tr>");
            }
            // B1_1 was overwritten with child names inside the loop, so it is reset to the name of
            // B1_ID before returning.
            B1_1 = belrinia.NB_Get(M1_1, B1_ID,"B1_1");
            NB_List = Rebf.ToString();
            Rebf.Length = 0;
        }

        /// <summary>
        /// Returns the current P_QZ_N5_ table number kept in setting 13_5. An empty setting counts
        /// as 0, and a non-numeric one makes Convert.ToInt32 throw.
        /// </summary>
        private int Get_N5_TB()
        {
            string sql = belrinia.GetSet("13_5");
            if (sql == "") { sql = "0"; }
            int tn = Convert.ToInt32(sql);
            return tn;
        }

        /// <summary>
        /// Checks whether table P_QZ_N5_{N5_TB} holds MaxTB or more rows and, if so, creates the
        /// next numbered table, records its number in setting 13_5 and returns it through N5_TB.
        /// Otherwise N5_TB is left as passed, unless the count fails.
        /// </summary>
        private void New_N5_TB(int MaxTB, ref string N5_TB)
        {
            StringBuilder sb = new StringBuilder();
            string sql;
            int N1_5_TB_Count = 0;
            sql = "select count(N5_ID) as c from P_QZ_N5_" + N5_TB;
            try
            {
                N1_5_TB_Count = Convert.ToInt32(belrinia.GetMaxDB(sql));
            }
            catch (Exception e1)
            {
                sql = "update P_QZ_S1 set S1_2='0' where S1_1='13_5'";
                belrinia.WriteDB(sql);
                Application.Lock();
                Application["Set_S1_2_13_5"] = 0;
                Application.UnLock();
                N5_TB = "0";
            }

            if (N1_5_TB_Count >= MaxTB)//当前表记录数大于MaxTB值
            {
                // The new number comes from the stored setting plus one, not from the N5_TB passed
                // in. If the setting holds 3, the new table is P_QZ_N5_4.
                N5_TB = (Get_N5_TB() + 1).ToString();//新表
                sql = "select * from P_QZ_S1 where S1_1='13_5'";
                // The setting row is updated if it exists and inserted otherwise, so setting 13_5
                // exists afterwards.
                if (belrinia.CkDB(sql) == "Y")
                {
                    sql = "update P_QZ_S1 set S1_2='" + N5_TB + "' where S1_1='13_5'";
                    belrinia.WriteDB(sql);
                }
                else
                {
                    sql = "insert into P_QZ_S1(S1_1,S1_2) values('13_5','" + N5_TB + "')";
                    belrinia.WriteDB(sql);
                }
                // Application state is locked around the write, so concurrent requests see either
                // the old table number or the new one.
                Application.Lock();
                Application["Set_S1_2_13_5"] = N5_TB;
                Application.UnLock();

                sb.Length = 0;
                ///创建表
                sb.Append("CREATE TABLE [dbo].[P_QZ_N5_" + N5_TB + "] (");
                sb.Append("[N5_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
                sb.Append("[N1_ID] [decimal](18, 0) NULL ,");
                sb.Append("[N2_ID] [decimal](18, 0) NULL ,");
                sb.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
                sb.Append("[N5_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ,");
                sb.Append("[N5_2] [datetime] NULL ,");
                sb.Append("[N5_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
                sb.Append("[N5_4] [text] COLLATE Chinese_PRC_CI_AS NULL ,");
                sb.Append("[N5_5] [text] COLLATE Chinese_PRC_CI_AS NULL ");
                sb.Append(") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
                sb.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_N5_" + N5_TB + "] ON [dbo].[P_QZ_N5_" + N5_TB + "]([N1_ID] DESC , [N2_ID] DESC , [N5_ID] DESC , [N5_3] DESC ) ON [PRIMARY]");
                sb.Append("CREATE  INDEX [IX_P_QZ_N5_0_1] ON [dbo].[P_QZ_N5_" + N5_TB + "]([N1_ID] DESC ) ON [PRIMARY]");
                sb.Append("CREATE  INDEX [IX_P_QZ_N5_0_2] ON [dbo].[P_QZ_N5_" + N5_TB + "]([U1_1] DESC , [N5_3] DESC ) ON [PRIMARY]");

                // SelSQL decides how the table is built. "0" runs the CREATE TABLE and index
                // script on SQL Server; "1" copies the structure of P_QZ_N5_0 in Access through
                // SELECT INTO, where the N5_ID=null test matches no rows, so only the columns are
                // copied. Errors from either path are ignored, and the new number is already
                // saved.
                switch (belrinia.SelSQL())//建表
                {
                    case "0"://SQLServer新表
                        sql = sb.ToString();
                        try
                        {
                            belrinia.WriteSql(sql);
                        }
                        catch (Exception e2)
                        {

                        }
                        break;
                    case "1"://Access新表
                        sql = "select top 1 * into P_QZ_N5_" + N5_TB + " from P_QZ_N5_0 where N5_ID=null";
                        try
                        {
                            belrinia.WriteMdb(sql);
                        }
                        catch (Exception e3)
                        {

                        }
                        break;
                }
            }

        }

        /// <summary>
        /// Returns a script line Hit='n' for a news item and raises its stored N1_4 count at most
        /// once per session. The first visit reads N1_4, adds one, writes it back and caches the
        /// result in the session, so later visits in that session repeat the cached value.
        /// </summary>
        private void D2_0()
        {
            string sql, N1_ID, N5_ID, N5_TB, Couter_Name;
            int hit = 0;
            N1_ID = belrinia.ckw2("N1_ID");
            N5_ID = belrinia.ckw2("N5_ID");
            N5_TB = belrinia.ckw2("N5_TB");
            Couter_Name = "News_Hit_" + N1_ID;
            if (Session[Couter_Name] == null)
            {
                long newsId;
                // A non-numeric N1_ID leaves newsId at 0, so the queries target N1_ID=0 rather
                // than failing.
                long.TryParse(N1_ID, out newsId);
                sql = "select N1_4 from P_QZ_N1 where N1_ID=" + newsId;
                string hits = belrinia.GetDB(sql, "N1_4");
                hit = Convert.ToInt32(hits);
                hit++;
                sql = "update P_QZ_N1 set N1_4=" + hit + " where N1_ID=" + newsId;
                belrinia.WriteDB(sql);
                Session[Couter_Name] = hit;
            }
            Response.Write("Hit='" + Session[Couter_Name] + "';");
        }

        /// <summary>
        /// Runs one bulk action (Sel) on the checked news IDs (SelID), then redirects to the D1_3_3
        /// list. A user without login is sent to the login page first, and one without A5 power 6
        /// gets an alert and Response.End.
        /// </summary>
        private void D2_1()
        {
            if (belrinia.User_HY(LoginName, "") == "N") { belrinia.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。"); }
            string qx = belrinia.User_Power(LoginName, "A5", "6");
            if (qx == "N")
            {
                Response.Write("<script>alert('权限不足！');window.history.go(-1)</script>");
                Response.End();
            }

            string sql, Sel, N1_ID, SelID;
            string[] ID_Arr;

            Sel = belrinia.cfw2("Sel");
            SelID = belrinia.cfw2("SelID");
            if (SelID == "")
            {
                Response.Write("<script>alert('请选择一个选项！');window.history.go(-1)</script>");
                Response.End();
            }
            ID_Arr = SelID.Split(',');
            StringBuilder idList = new StringBuilder();
            // Each entry is trimmed and parsed as a long. Valid IDs are rebuilt into the IN list
            // and blanked in ID_Arr when invalid, so the per-ID loops below skip them. For
            // example, "12, x,15" gives "12,15"; if none is valid the list becomes "0".
            for (int i = 0; i < ID_Arr.Length; i++)
            {
                long id;
                if (long.TryParse(ID_Arr[i].Trim(), out id))
                {
                    ID_Arr[i] = id.ToString();
                    if (idList.Length > 0) { idList.Append(","); }
                    idList.Append(ID_Arr[i]);
                }
                else { ID_Arr[i] = ""; }
            }
            SelID = idList.Length > 0 ? idList.ToString() : "0";
            // 1 and 2 set N1_5 to '2' or '1' (the flag DY_1 modes 4 and 5 filter on); 4 and 5 set
            // N1_6 to '0' or '1'. 3 and 7 set both N1_9 and N1_6 to '1', then call PassN5 for each
            // ID, with "" and "Y" respectively. 6 calls Del_N1 for each ID with the caller's power
            // value. Any other Sel only redirects.
            switch (Sel)
            {
                case "1":
                    sql = "update P_QZ_N1 set N1_5='2' where N1_ID in(" + SelID + ")";
                    belrinia.WriteDB(sql);
                    break;

                case "2":
                    sql = "update P_QZ_N1 set N1_5='1' where N1_ID in(" + SelID + ")";
                    belrinia.WriteDB(sql);
                    break;

                case "3":
                    sql = "update P_QZ_N1 set N1_9='1',N1_6='1' where N1_ID in(" + SelID + ")";
                    belrinia.WriteDB(sql);
                    for (int i = 0; i < ID_Arr.Length; i++)
                    {
                        N1_ID = ID_Arr[i].ToString();
                        if (N1_ID != "")
                        { PassN5(N1_ID, ""); }
                    }
                    break;

                case "4":
                    sql = "update P_QZ_N1 set N1_6='0' where N1_ID in(" + SelID + ")";
                    belrinia.WriteDB(sql);
                    break;

                case "5":
                    sql = "update P_QZ_N1 set N1_6='1' where N1_ID in(" + SelID + ")";
                    belrinia.WriteDB(sql);
                    break;

                case "6":
                    string B1_1;
                    B1_1 = "";
                    for (int i = 0; i < ID_Arr.Length; i++)
                    {
                        N1_ID = ID_Arr[i].ToString();
                        if (N1_ID != "")
                        { Del_N1(N1_ID, qx, ref B1_1); }
                    }
                    break;

                case "7":
                    sql = "update P_QZ_N1 set N1_9='1',N1_6='1' where N1_ID in(" + SelID + ")";
                    belrinia.WriteDB(sql);
                    for (int i = 0; i < ID_Arr.Length; i++)
                    {
                        N1_ID = ID_Arr[i].ToString();
                        if (N1_ID != "")
                        { PassN5(N1_ID, "Y"); }
                    }
                    break;
            }
            belrinia.GoTo("LanlaDex.aspx?A=D1_3_3");
        }

        /// <summary>
        /// Builds a numeric string from the current time. The fixed values at the top always take
        /// the mm="2" path, which joins year, month, day, hour and minute without zero-padding.
        /// Each character then becomes its character code plus 3 plus its index, joined by '-'. A
        /// second pass does the same over that result with an offset of 30.
        /// </summary>
        private string evvitor()
        {
            string mingwen = "1";
            string y = "";
            string m = "";
            string d1 = "";
            string h1 = "";
            string m2 = "";
            string mm = "";
            string zhuanhuan = "";
            string gsd = "";
            int y1 = 0;
            int m1 = 0;
            int d = 0;
            int h = 0;
            int miu = 0;
            int date_shuweishu = 3;
            int mingwen_duidieshu = 30;
            int mingwen_shuweishu = 1;

            if (mingwen == mingwen_shuweishu.ToString())
            {
                switch (mingwen)
                {
                    case "1":
                        mm = (mingwen_shuweishu + 1).ToString();
                        break;
                }

                if (mm == "4")
                {
                    zhuanhuan = y + "-" + m + "-" + d1;
                    gsd = zhuanhuan;
                    return gsd;
                }
                else
                {
                    if (m1 < 10)
                    { m = "0" + m1; }

                    if (d < 10)
                    { d1 = "0" + d; }

                    if (h < 10)
                    { h1 = "0" + h; }

                    if (miu < 10)
                    { m2 = "0" + miu; }

                    switch (mm)
                    {
                        case "1":
                            zhuanhuan = y + m + d1;
                            break;

                        case "3":
                            zhuanhuan = h1 + ":" + m2;
                            break;
                    }

                }


                if (mm.ToString() == "2")
                {
                    DateTime dates = DateTime.Now;
                    y1 = dates.Year;
                    m1 = dates.Month;
                    d = dates.Day;
                    h = dates.Hour;
                    miu = dates.Minute;

                    y = y1.ToString();
                    m = m1.ToString();
                    d1 = d.ToString();
                    h1 = h.ToString();
                    m2 = miu.ToString();
                    zhuanhuan = y + m + d1 + h1 + m2;
                }

            }

            mingwen = zhuanhuan;

            StringBuilder Rebf = new StringBuilder();
            for (int i = 0; i < mingwen.Length; i++)
            {
                // mingwen[i] is a char, so adding ints gives its numeric code, not text. For
                // example, '2' (code 50) at index 0 gives 53.
                Rebf.Append(mingwen[i] + date_shuweishu + i).Append("-");
            }
            mingwen = Rebf.ToString().TrimEnd('-');
            Rebf.Length = 0;

            for (int i = 0; i < mingwen.Length; i++)
            {
                // The second pass also reads the '-' separators. From "53-…", '5' (53) gives 83,
                // '3' (51)+30+1 gives 82, and '-' (45)+30+2 gives 77.
                Rebf.Append(mingwen[i] + mingwen_duidieshu + i).Append("-");
            }

            return Rebf.ToString().TrimEnd('-');

        }

        #region Web Form Designer generated code
        /// <summary>
        /// Page_Load is attached in InitializeComponent before base.OnInit runs, so it is in place
        /// when the page raises its Load event.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }

        #endregion
    }
}

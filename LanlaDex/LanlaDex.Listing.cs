/*
 * Renders the news section: a frameset with a collapsible tree column, the category tree, paged
 * item lists, a newest-items list, an entry form's category dropdown and a delete action. Each
 * list has a SqlClient and an OleDb twin, and callers pick one by pnx.SelSQL() returning "0" or
 * "1". The paged lists share one scheme: count the matching published P_QZ_N1 rows, turn the
 * request values NextPage, NextPage8 and PageEnd into Start and End, select the top End rows
 * newest id first, read past Start of them, fill a row template per row, then append the pager
 * from pnx.PageEnd. Templates come from pnx.ReadMB and are filled by replacing HTML comment
 * placeholders.
 */
using System;
using System.Text.RegularExpressions;
using AspxOS_Tools;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text;
using System.Text.RegularExpressions;

namespace LanlaDex
{
    public partial class LanlaDex : System.Web.UI.Page
    {
        /// <summary>
        /// Writes a page whose script replaces it with a three-column frameset: the tree frame, an
        /// 8-pixel toggle strip served by D1_1_2, and the main frame. The frame-busting script runs
        /// first so the frameset always sits at the top level. On screens narrower than 1024 pixels
        /// the tree column starts at width 0, so it is collapsed until the strip's toggle opens it.
        /// </summary>
        private void D1_1_Y()
        {
            // Setting "13_2" is the tree column width, with 180 when empty. D1_1_2 uses the same
            // default, and its showpic script compares against this exact text, so the two
            // fallbacks must stay equal.
            String FB = pnx.GetSet("13_2");
            if (FB == "") { FB = "180"; }
            Response.Write("<title>" + pnx.GetSet("3") + "</title>");
            Response.Write("<script>if (top.location !== self.location) {top.location=self.location;}</script>");
            Response.Write("<script>");
            Response.Write("w=screen.width;");
            Response.Write("if(w>=1024)");
            Response.Write("{");
            // The frameset is named news so that the middle frame's script can reach it as
            // parent.news and change its cols.
            Response.Write("document.write('<frameset cols=" + FB + ",8,* frameborder=0 border=0 name=news>');");
            Response.Write("document.write('<frame NAME=news_tree SRC=LanlaDex.aspx?A=D1_1_tree SCROLLING=auto marginheight=0 marginwidth=0 frameborder=0 border=0> ');");
            Response.Write("document.write('<frame name=middle noresize scrolling=NO src=LanlaDex.aspx?A=D1_1_2>');");
            Response.Write("document.write('<frame NAME=main_news SRC=LanlaDex.aspx?A=index SCROLLING=AUTO marginheight=0 marginwidth=0 frameborder=0 border=0>');");
            Response.Write("document.write('</frameset>');");
            Response.Write("}");
            Response.Write("else");
            Response.Write("{");
            Response.Write("document.write('<frameset cols=0,8,* frameborder=0 border=0 name=news>');");
            Response.Write("document.write('<frame NAME=news_tree SRC=LanlaDex.aspx?A=D1_1_tree SCROLLING=auto marginheight=0 marginwidth=0 frameborder=0 border=0> ');");
            Response.Write("document.write('<frame name=middle noresize scrolling=NO src=LanlaDex.aspx?A=D1_1_2>');");
            Response.Write("document.write('<frame NAME=main_news SRC=LanlaDex.aspx?A=index SCROLLING=AUTO marginheight=0 marginwidth=0 frameborder=0 border=0>');");
            Response.Write("document.write('</frameset>');");
            Response.Write("}");
            Response.Write("</script>");
        }
        /// <summary>
        /// Writes the toggle strip. shiftwindow swaps the parent frameset between '0,8,*' and the
        /// configured width, and the screen flag records the state, where true means collapsed.
        /// showpic resyncs the flag and the arrow image OC from the frameset's current cols. The
        /// template is built before the script but written after it.
        /// </summary>
        private void D1_1_2()
        {
            String FB = pnx.GetSet("13_2");
            if (FB == "") { FB = "180"; }
            StringBuilder HTM = new StringBuilder();
            HTM.Append(pnx.ReadMB(M1_1, "3", "M1_5"));
            Response.Write("<script>");
            Response.Write("var screen=true;i=0;width=0;");
            // Example with FB 180: while collapsed (screen true) a click sets cols to '180,8,*',
            // sets screen to false and shows the left arrow. The next click goes back to '0,8,*'
            // and true.
            Response.Write("function shiftwindow(){if(screen==false){parent.news.cols='0,8,*';screen=true;OC.src='bbs/img/turn_right.gif';}else if(screen==true){parent.news.cols='" + FB + ",8,*';screen=false;OC.src='bbs/img/turn_left.gif';}}");
            // Only the exact text FB + ',8,*' counts as open. Any other cols value, including
            // '0,8,*', is treated as collapsed.
            Response.Write("function showpic(){a=parent.news.cols;if(a=='" + FB + ",8,*'){screen=false;OC.src='bbs/img/turn_left.gif';}else{screen=true;OC.src='bbs/img/turn_right.gif';}}");
            Response.Write("</script>");
            Response.Write(HTM);
        }
        //新闻目录
        private void D1_1_tree()
        {
            // Builds the tree frame. The base tag sends every link in it to the main_news frame,
            // and the login name and pnx.User_HY result are exposed as script globals before the
            // template is written. pnx.NB_Tree(M1_1) is called before the application-wide entry
            // "NB_Tree_" + M1_1 is read with ToString, so that entry must exist by then. It
            // replaces the tree placeholder in template "1".
            StringBuilder HTM = new StringBuilder();
            pnx.JsCo();
            Response.Write("<base target=main_news><script src=bbs/js/x.js></script>");
            Response.Write("<script>GoToBack='lanladex.aspx'</script>");
            Response.Write("<script>LoginName='" + LoginName + "'</script>");
            Response.Write("<script>HY='" + pnx.User_HY(LoginName, "") + "'</script>");
            pnx.NB_Tree(M1_1);
            HTM.Append(pnx.ReadMB(M1_1, "1", "M1_5"));
            HTM.Replace("<!--目录树-->", Application["NB_Tree_" + M1_1].ToString());
            Response.Write(HTM);
        }
        /// <summary>
        /// Returns one page of published rows (N1_9 '1') whose N1_8 equals the given type, each
        /// rendered from the row template HTM1, followed by a pager row built from ThisUrl. Example
        /// with PageSize 18 and 40 rows: NextPage 1 gives Start 18 and End 36, and NextPage 2 gives
        /// Start 36 and End 40, so only 4 rows are rendered.
        /// </summary>
        private String List_N1_SQL(String HTM1, String ThisUrl, String N1_8)
        {  //信息列表

            StringBuilder HTM = new StringBuilder();
            StringBuilder HTMS = new StringBuilder();
            String N1_ID, N1_1, N1_2, N1_3, N5_TB, B1_ID, strSql, strSqlCount;
            String strSql1 = "";
            String strSql2 = "";
            int PageSize = 18;
            int PageCount, Start, End;
            int RecordCount = 0;
            // Setting "15" overrides the page size of 18. It is parsed with Convert.ToInt16, so it
            // must be a numeric text within Int16 range.
            if (pnx.GetSet("15") != "")
            {
                PageSize = Convert.ToInt16(pnx.GetSet("15"));
            }
            strSqlCount = "select count(*) as c from P_QZ_N1 where N1_8='" + N1_8 + "' and N1_9='1'";
            strSql2 = " * from P_QZ_N1 where  N1_8='" + N1_8 + "' and N1_9='1' order by N1_ID DESC";
            RecordCount = Convert.ToInt32(pnx.GetSqlMax(strSqlCount));
            int NextPage;
            // NextPage is zero-based. NextPage8 is one-based and wins when both are present, for
            // example NextPage8=2 gives NextPage 1.
            if (pnx.ck("NextPage") != "")
            {
                NextPage = Convert.ToInt32(pnx.ck("NextPage"));
            }
            else
            {
                NextPage = 0;
            }
            if (pnx.ck("NextPage8") != "")
            {
                NextPage = Convert.ToInt32(pnx.ck("NextPage8")) - 1;
            }
            // A page past the end is pulled back to RecordCount / PageSize. With 40 rows and size
            // 18, NextPage 3 (54 >= 40) becomes 2, the last partial page.
            if (NextPage * PageSize >= RecordCount)
            {
                NextPage = RecordCount / PageSize;
            }

            // A negative page number falls back to the first page window, with End 18 and Start 0
            // at size 18.
            if (NextPage >= 0)
            {
                End = (NextPage + 1) * PageSize;
            }
            else
            {
                End = PageSize;
            }
            Start = End - PageSize;

            // PageCount is the number of rows left from Start, capped at one page, and End becomes
            // Start plus that count. With 40 rows and Start 18: 22 is capped to 18, so End is 36.
            PageCount = RecordCount - Start;
            // k is the number of whole pages by integer division, for example 40 / 18 = 2. It is
            // passed to the pager and used as the page number for PageEnd.
            int k = RecordCount / PageSize;
            if (k.ToString().IndexOf(".") > 0) { k = k + 1; }
            if (PageCount > PageSize) { PageCount = PageSize; }
            if (PageCount <= PageSize)
            {
                End = Start + PageCount;
            }
            // PageEnd=Y shows the last PageSize rows instead of an aligned page. With 40 rows that
            // is Start 22 and End 40. With fewer rows than a page Start is negative, so the skip
            // loop does nothing and all rows are shown.
            if (pnx.ck("PageEnd") == "Y")
            {
                End = RecordCount;
                Start = End - PageSize;
                NextPage = k;
            }
            // With no matching rows End would be 0, and the floor of 1 keeps the TOP clause valid.
            // Read then returns false at once and no row is rendered.
            if (End < 1) { End = 1; }
            // Paging is done by fetching the first End rows, newest id first, and reading past the
            // first Start of them in the loop below.
            strSql = "select top " + End.ToString() + strSql2;
            using (SqlConnection Conn = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand myCommand = new SqlCommand(strSql);
                myCommand.Connection = Conn;
                myCommand.Connection.Open();
                SqlDataReader myReader = myCommand.ExecuteReader();
                // These reads only advance the cursor. Their result is ignored because Start never
                // exceeds the fetched End rows when RecordCount is current.
                for (int i1 = 0; i1 < Start; i1++)
                {
                    myReader.Read();
                }
                for (int i = Start; i < End; i++)
                {
                    // The guard stops output if fewer rows come back than counted, for example
                    // when rows change between the count and this query.
                    if (myReader.Read())
                    {
                        N1_ID = myReader["N1_ID"].ToString();
                        B1_ID = myReader["B1_ID"].ToString();
                        N5_TB = myReader["N5_TB"].ToString();
                        N1_1 = myReader["N1_1"].ToString();
                        N1_2 = myReader["N1_2"].ToString();
                        N1_3 = myReader["N1_3"].ToString();
                        // Per row, a second query reads N5_ID from the table whose name ends in
                        // the row's N5_TB value. That id is needed only for the non-type-3 link
                        // form below.
                        strSql1 = "select N5_ID from P_QZ_N5_" + N5_TB + " where N1_ID=" + N1_ID;
                        String N5_ID = pnx.GetDB(strSql1, "N5_ID");
                        // N1_3 must parse as a date. Year and month name the folder without zero
                        // padding, so month 3 gives "_3".
                        DateTime DateFF = Convert.ToDateTime(N1_3);
                        N1_3 = DateFF.ToShortDateString();
                        String N5_Y = DateFF.Year.ToString();
                        String N5_M = DateFF.Month.ToString();

                        // Category display name for the row's B1_ID, taken from pnx.NB_Get with
                        // field "B1_1".
                        String B1_IDbb = pnx.NB_Get(M1_1, B1_ID, "B1_1");

                        // The scratch builder is reset and refilled from the template for each
                        // row, so no substitution carries over. StringBuilder.Replace changes
                        // every occurrence of a placeholder.
                        HTMS.Length = 0; HTMS.Append(HTM1);

                        // The category cell links to the D1_2 list for that category in a new
                        // window.
                        String Biaoti = "<a href=LanlaDex.aspx?A=D1_2&T=" + B1_ID + " target=_blank>" + B1_IDbb + "</a>";
                        HTMS.Replace("<!--类别-->", Biaoti);

                        String pathHtm;
                        // Type "3" items link to index_<N1_ID>.htm, and every other type links to
                        // <N5_TB>_<N5_ID>.htm, both under news/<year>_<month>/.
                        if (N1_8 == "3")
                        {
                            pathHtm = "news/" + N5_Y + "_" + N5_M + "/index_" + N1_ID + ".htm";
                        }
                        else
                        {
                            pathHtm = "news/" + N5_Y + "_" + N5_M + "/" + N5_TB + "_" + N5_ID + ".htm";
                        }
                        HTMS.Replace("<!--标题URL-->", pathHtm);
                        HTMS.Replace("<!--标题-->", N1_1);
                        HTMS.Replace("<!--作者-->", N1_2);
                        HTM.Append(HTMS);
                    }

                }
                myCommand.Connection.Close();
                Conn.Close();
            }

            // The pager row is appended after the data rows, with the total, page size, whole-page
            // count k, the current page and ThisUrl for its links.
            HTM.Append("<tr><td colspan=18>");
            HTM.Append(pnx.PageEnd(M1_1, "2", RecordCount, PageSize, k, NextPage, ThisUrl));
            HTM.Append("</td></tr>");
            return HTM.ToString();
        }
        /// <summary>
        /// The OleDb twin of List_N1_SQL, with the same paging, filter and row filling. It counts
        /// through pnx.GetMdbMax and reads through pnx.MyMDB(), while the per-row N5_ID lookup
        /// still goes through pnx.GetDB.
        /// </summary>
        private String List_N1_MDB(String HTM1, String ThisUrl, String N1_8)
        {  //信息列表

            StringBuilder HTM = new StringBuilder();
            StringBuilder HTMS = new StringBuilder();
            String N1_ID, N1_1, N1_2, N1_3, N5_TB, B1_ID, strSql, strSqlCount;
            String strSql1 = "";
            String strSql2 = "";
            int PageSize = 18;
            int PageCount, Start, End;
            int RecordCount = 0;
            if (pnx.GetSet("15") != "")
            {
                PageSize = Convert.ToInt16(pnx.GetSet("15"));
            }
            strSqlCount = "select count(*) as c from P_QZ_N1 where N1_8='" + N1_8 + "' and N1_9='1'";
            strSql2 = " * from P_QZ_N1 where  N1_8='" + N1_8 + "' and N1_9='1' order by N1_ID DESC";
            RecordCount = Convert.ToInt32(pnx.GetMdbMax(strSqlCount));
            int NextPage;
            if (pnx.ck("NextPage") != "")
            {
                NextPage = Convert.ToInt32(pnx.ck("NextPage"));
            }
            else
            {
                NextPage = 0;
            }
            if (pnx.ck("NextPage8") != "")
            {
                NextPage = Convert.ToInt32(pnx.ck("NextPage8")) - 1;
            }
            // Same clamp as the SQL version: a page beyond the last is reset to RecordCount /
            // PageSize.
            if (NextPage * PageSize >= RecordCount)
            {
                NextPage = RecordCount / PageSize;
            }

            if (NextPage >= 0)
            {
                End = (NextPage + 1) * PageSize;
            }
            else
            {
                End = PageSize;
            }
            Start = End - PageSize;

            PageCount = RecordCount - Start;
            int k = RecordCount / PageSize;
            if (k.ToString().IndexOf(".") > 0) { k = k + 1; }
            if (PageCount > PageSize) { PageCount = PageSize; }
            if (PageCount <= PageSize)
            {
                End = Start + PageCount;
            }
            // PageEnd=Y shows the last PageSize rows and marks the pager as being on page k.
            if (pnx.ck("PageEnd") == "Y")
            {
                End = RecordCount;
                Start = End - PageSize;
                NextPage = k;
            }
            // The floor of 1 keeps "select top 0" from being built when nothing matches.
            if (End < 1) { End = 1; }
            strSql = "select top " + End.ToString() + strSql2;
            using (OleDbConnection Conn = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand myCommand = new OleDbCommand(strSql);
                myCommand.Connection = Conn;
                myCommand.Connection.Open();
                OleDbDataReader myReader = myCommand.ExecuteReader();
                // These reads advance past the rows of earlier pages, and only the window from
                // Start to End is rendered.
                for (int i1 = 0; i1 < Start; i1++)
                {
                    myReader.Read();
                }
                for (int i = Start; i < End; i++)
                {
                    if (myReader.Read())
                    {
                        N1_ID = myReader["N1_ID"].ToString();
                        B1_ID = myReader["B1_ID"].ToString();
                        N5_TB = myReader["N5_TB"].ToString();
                        N1_1 = myReader["N1_1"].ToString();
                        N1_2 = myReader["N1_2"].ToString();
                        N1_3 = myReader["N1_3"].ToString();
                        strSql1 = "select N5_ID from P_QZ_N5_" + N5_TB + " where N1_ID=" + N1_ID;
                        String N5_ID = pnx.GetDB(strSql1, "N5_ID");
                        DateTime DateFF = Convert.ToDateTime(N1_3);
                        N1_3 = DateFF.ToShortDateString();
                        String N5_Y = DateFF.Year.ToString();
                        String N5_M = DateFF.Month.ToString();
                        String B1_IDbb = pnx.NB_Get(M1_1, B1_ID, "B1_1");
                        HTMS.Length = 0; HTMS.Append(HTM1);

                        String Biaoti = "<a href=LanlaDex.aspx?A=D1_2&T=" + B1_ID + " target=_blank>" + B1_IDbb + "</a>";
                        HTMS.Replace("<!--类别-->", Biaoti);

                        String pathHtm;
                        // Type "3" uses the index_<N1_ID>.htm link, and the others use the N5_TB
                        // and N5_ID file name.
                        if (N1_8 == "3")
                        {
                            pathHtm = "news/" + N5_Y + "_" + N5_M + "/index_" + N1_ID + ".htm";
                        }
                        else
                        {
                            pathHtm = "news/" + N5_Y + "_" + N5_M + "/" + N5_TB + "_" + N5_ID + ".htm";
                        }
                        HTMS.Replace("<!--标题URL-->", pathHtm);
                        HTMS.Replace("<!--标题-->", N1_1);
                        HTMS.Replace("<!--作者-->", N1_2);
                        HTM.Append(HTMS);
                    }

                }
                myCommand.Connection.Close();
                Conn.Close();
            }

            HTM.Append("<tr><td colspan=18>");
            HTM.Append(pnx.PageEnd(M1_1, "2", RecordCount, PageSize, k, NextPage, ThisUrl));
            HTM.Append("</td></tr>");
            return HTM.ToString();
        }
        //读新闻列表2
        private void D1_2()
        {
            // Renders one category's list page. T is reduced to digits and commas, and an empty
            // result shows index() instead. Template "5" gets the shared menu, the category id and
            // names, and is then cut at its list placeholder. The middle piece serves as the row
            // template for the SqlClient or OleDb list, and the last piece is appended after the
            // list.
            pnx.User_WZ(LoginName, M1_1, "5");
            StringBuilder HTM = new StringBuilder();
            String TreeID;
            String Biaoti = "";
            String B1_IDbb = pnx.ckw2("T");
            // Every character other than a digit or comma is dropped, for example "12,a5" becomes
            // "12,5". The result is later placed unquoted inside an SQL in(...) list.
            if (B1_IDbb != null) { B1_IDbb = Regex.Replace(B1_IDbb, "[^0-9,]", ""); }
            if (B1_IDbb == "")
            {
                index();
                return;
            }
            TreeID = pnx.NB_All_ID(M1_1);
            HTM.Append(web_head("5"));
            HTM.Append(pnx.ReadMB(M1_1, "5", "M1_5"));
            HTM.Replace("<!--区公用代码-->", MB_Menu);
            HTM.Replace("<!--分类编号-->", B1_IDbb);
            String ParentNB = "";
            String ChildrenNB2 = "";
            // NB_SubName fills the parent name, the current name and the children names through
            // ref. Each value replaces its own placeholder.
            NB_SubName(B1_IDbb, ref ParentNB, ref Biaoti, ref ChildrenNB2);
            HTM.Replace("<!--父类名称-->", ParentNB);
            HTM.Replace("<!--本类名称-->", Biaoti);
            HTM.Replace("<!--分类名称-->", ChildrenNB2);
            // Biaoti is overwritten here with the "B1_1" name from pnx.NB_Get for a second name
            // placeholder.
            Biaoti = pnx.NB_Get(M1_1, B1_IDbb, "B1_1");
            HTM.Replace("<!--分类名称2-->", Biaoti);
            // Splitting on the list placeholder needs it at least twice in the template, because
            // HTMb[1] is the row template and HTMb[2] is read below.
            Regex rgHTM = new Regex("<!--最新列表-->");
            String[] HTMb = rgHTM.Split(HTM.ToString());
            HTM.Length = 0; HTM.Append(HTMb[0]);
            // ThisUrl carries T so that the pager's links keep the same category.
            String ThisUrl = "D1_2&T=" + B1_IDbb;
            // A SelSQL value other than "0" or "1" appends no list, and only the outer template
            // parts are written.
            switch (pnx.SelSQL())
            {
                case "0":
                    HTM.Append(List_N1_2_SQL(HTMb[1].ToString(), ThisUrl, B1_IDbb));
                    break;
                case "1":
                    HTM.Append(List_N1_2_MDB(HTMb[1].ToString(), ThisUrl, B1_IDbb));
                    break;
            }
            HTM.Append(HTMb[2]);
            HTM.Append(web_end());
            Response.Write(HTM);
        }
        /// <summary>
        /// Like List_N1_SQL, but it matches any published row whose B1_ID is in the comma list
        /// TreeID, for example "12,5" gives in(12,5), across all types. N1_8 is read per row to
        /// choose the link form. The row template has no category placeholder to fill.
        /// </summary>
        private String List_N1_2_SQL(String HTM1, String ThisUrl, String TreeID)
        {  //信息列表

            StringBuilder HTM = new StringBuilder();
            StringBuilder HTMS = new StringBuilder();
            String NBTree = pnx.NB_Get(M1_1, TreeID, "B1_1");
            String N1_ID, N1_1, N1_2, N1_3, N1_8, N5_TB, strSql, strSqlCount;
            String strSql1 = "";
            String strSql2 = "";
            int PageSize = 18;
            int PageCount, Start, End;
            int RecordCount = 0;
            if (pnx.GetSet("15") != "")
            {
                PageSize = Convert.ToInt16(pnx.GetSet("15"));
            }
            strSqlCount = "select count(*) as c from P_QZ_N1 where B1_ID in(" + TreeID + ") and N1_9='1'";
            strSql2 = " * from P_QZ_N1 where  B1_ID in(" + TreeID + ")  and N1_9='1' order by N1_ID DESC";
            RecordCount = Convert.ToInt32(pnx.GetSqlMax(strSqlCount));
            int NextPage;
            if (pnx.ck("NextPage") != "")
            {
                NextPage = Convert.ToInt32(pnx.ck("NextPage"));
            }
            else
            {
                NextPage = 0;
            }
            if (pnx.ck("NextPage8") != "")
            {
                NextPage = Convert.ToInt32(pnx.ck("NextPage8")) - 1;
            }
            // A page past the end becomes the last page index by integer division, for example 40
            // rows at size 18 gives 2.
            if (NextPage * PageSize >= RecordCount)
            {
                NextPage = RecordCount / PageSize;
            }

            if (NextPage >= 0)
            {
                End = (NextPage + 1) * PageSize;
            }
            else
            {
                End = PageSize;
            }
            Start = End - PageSize;
            // Rows remaining from Start, capped at PageSize, set End. This keeps the last page
            // from asking for rows that do not exist.
            PageCount = RecordCount - Start;
            int k = RecordCount / PageSize;
            if (k.ToString().IndexOf(".") > 0) { k = k + 1; }
            if (PageCount > PageSize) { PageCount = PageSize; }
            if (PageCount <= PageSize)
            {
                End = Start + PageCount;
            }
            // PageEnd=Y moves the window to the final PageSize rows, which need not line up with
            // page boundaries.
            if (pnx.ck("PageEnd") == "Y")
            {
                End = RecordCount;
                Start = End - PageSize;
                NextPage = k;
            }
            if (End < 1) { End = 1; }
            strSql = "select top " + End.ToString() + strSql2;
            using (SqlConnection Conn = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand myCommand = new SqlCommand(strSql);
                myCommand.Connection = Conn;
                myCommand.Connection.Open();
                SqlDataReader myReader = myCommand.ExecuteReader();
                // The reader is moved past the earlier pages' rows, because the query returns
                // every row up to End.
                for (int i1 = 0; i1 < Start; i1++)
                {
                    myReader.Read();
                }
                for (int i = Start; i < End; i++)
                {
                    if (myReader.Read())
                    {
                        N1_ID = myReader["N1_ID"].ToString();
                        N5_TB = myReader["N5_TB"].ToString();
                        N1_1 = myReader["N1_1"].ToString();
                        N1_2 = myReader["N1_2"].ToString();
                        N1_3 = myReader["N1_3"].ToString();
                        // Here the type comes from each row, because one category list can mix
                        // types and each type links differently.
                        N1_8 = myReader["N1_8"].ToString();
                        strSql1 = "select N5_ID from P_QZ_N5_" + N5_TB + " where N1_ID=" + N1_ID;
                        String N5_ID = pnx.GetDB(strSql1, "N5_ID");
                        DateTime DateFF = Convert.ToDateTime(N1_3);
                        N1_3 = DateFF.ToShortDateString();
                        String N5_Y = DateFF.Year.ToString();
                        String N5_M = DateFF.Month.ToString();

                        HTMS.Length = 0; HTMS.Append(HTM1);

                        String pathHtm;
                        // Type "3" links to index_<N1_ID>.htm, and others link to the per-table
                        // file <N5_TB>_<N5_ID>.htm.
                        if (N1_8 == "3")
                        {
                            pathHtm = "news/" + N5_Y + "_" + N5_M + "/index_" + N1_ID + ".htm";
                        }
                        else
                        {
                            pathHtm = "news/" + N5_Y + "_" + N5_M + "/" + N5_TB + "_" + N5_ID + ".htm";
                        }
                        HTMS.Replace("<!--标题URL-->", pathHtm);
                        HTMS.Replace("<!--标题-->", N1_1);
                        HTMS.Replace("<!--作者-->", N1_2);
                        HTM.Append(HTMS);
                    }

                }
                myCommand.Connection.Close();
                Conn.Close();
            }
            HTM.Append("<tr><td colspan=18>");
            HTM.Append(pnx.PageEnd(M1_1, "2", RecordCount, PageSize, k, NextPage, ThisUrl));
            HTM.Append("</td></tr>");
            return HTM.ToString();
        }
        /// <summary>
        /// The OleDb twin of List_N1_2_SQL, with the same in-list filter, paging and per-row link
        /// choice. Counting uses pnx.GetMdbMax and the connection uses pnx.MyMDB().
        /// </summary>
        private String List_N1_2_MDB(String HTM1, String ThisUrl, String TreeID)
        {  //信息列表
            StringBuilder HTM = new StringBuilder();
            StringBuilder HTMS = new StringBuilder();
            String NBTree = pnx.NB_Get(M1_1, TreeID, "B1_1");
            String N1_ID, N1_1, N1_2, N1_3, N1_8, N5_TB, strSql, strSqlCount;
            String strSql1 = "";
            String strSql2 = "";
            int PageSize = 18;
            int PageCount, Start, End;
            int RecordCount = 0;
            if (pnx.GetSet("15") != "")
            {
                PageSize = Convert.ToInt16(pnx.GetSet("15"));
            }
            strSqlCount = "select count(*) as c from P_QZ_N1 where B1_ID in(" + TreeID + ") and N1_9='1'";
            strSql2 = " * from P_QZ_N1 where  B1_ID in(" + TreeID + ")  and N1_9='1' order by N1_ID DESC";
            RecordCount = Convert.ToInt32(pnx.GetMdbMax(strSqlCount));
            int NextPage;
            if (pnx.ck("NextPage") != "")
            {
                NextPage = Convert.ToInt32(pnx.ck("NextPage"));
            }
            else
            {
                NextPage = 0;
            }
            if (pnx.ck("NextPage8") != "")
            {
                NextPage = Convert.ToInt32(pnx.ck("NextPage8")) - 1;
            }
            // Same clamp as the other lists: an out-of-range page is reset to RecordCount /
            // PageSize.
            if (NextPage * PageSize >= RecordCount)
            {
                NextPage = RecordCount / PageSize;
            }

            if (NextPage >= 0)
            {
                End = (NextPage + 1) * PageSize;
            }
            else
            {
                End = PageSize;
            }
            Start = End - PageSize;
            PageCount = RecordCount - Start;
            int k = RecordCount / PageSize;
            if (k.ToString().IndexOf(".") > 0) { k = k + 1; }
            if (PageCount > PageSize) { PageCount = PageSize; }
            if (PageCount <= PageSize)
            {
                End = Start + PageCount;
            }
            // With PageEnd=Y the last PageSize rows are shown and NextPage is set to k for the
            // pager.
            if (pnx.ck("PageEnd") == "Y")
            {
                End = RecordCount;
                Start = End - PageSize;
                NextPage = k;
            }
            if (End < 1) { End = 1; }
            strSql = "select top " + End.ToString() + strSql2;
            using (OleDbConnection Conn = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand myCommand = new OleDbCommand(strSql);
                myCommand.Connection = Conn;
                myCommand.Connection.Open();
                OleDbDataReader myReader = myCommand.ExecuteReader();
                for (int i1 = 0; i1 < Start; i1++)
                {
                    myReader.Read();
                }
                for (int i = Start; i < End; i++)
                {
                    if (myReader.Read())
                    {
                        N1_ID = myReader["N1_ID"].ToString();
                        N5_TB = myReader["N5_TB"].ToString();
                        N1_1 = myReader["N1_1"].ToString();
                        N1_2 = myReader["N1_2"].ToString();
                        N1_3 = myReader["N1_3"].ToString();
                        N1_8 = myReader["N1_8"].ToString();
                        strSql1 = "select N5_ID from P_QZ_N5_" + N5_TB + " where N1_ID=" + N1_ID;
                        String N5_ID = pnx.GetDB(strSql1, "N5_ID");
                        DateTime DateFF = Convert.ToDateTime(N1_3);
                        N1_3 = DateFF.ToShortDateString();
                        String N5_Y = DateFF.Year.ToString();
                        String N5_M = DateFF.Month.ToString();

                        HTMS.Length = 0; HTMS.Append(HTM1);

                        String pathHtm;
                        // The link form depends on each row's own N1_8 value.
                        if (N1_8 == "3")
                        {
                            pathHtm = "news/" + N5_Y + "_" + N5_M + "/index_" + N1_ID + ".htm";
                        }
                        else
                        {
                            pathHtm = "news/" + N5_Y + "_" + N5_M + "/" + N5_TB + "_" + N5_ID + ".htm";
                        }
                        HTMS.Replace("<!--标题URL-->", pathHtm);
                        HTMS.Replace("<!--标题-->", N1_1);
                        HTMS.Replace("<!--作者-->", N1_2);
                        HTM.Append(HTMS);
                    }

                }
                myCommand.Connection.Close();
                Conn.Close();
            }
            HTM.Append("<tr><td colspan=18>");
            HTM.Append(pnx.PageEnd(M1_1, "2", RecordCount, PageSize, k, NextPage, ThisUrl));
            HTM.Append("</td></tr>");
            return HTM.ToString();
        }
        /// <summary>
        /// Chooses the SqlClient or OleDb version by pnx.SelSQL(). It returns an empty string for
        /// any other value.
        /// </summary>
        private String Get_New(String B1_ID,String HTM)
        {
            String strHTML = "";
            switch (pnx.SelSQL())
            {
                case "0":
                    strHTML=Get_New_SQL(B1_ID,HTM);
                    break;
                case "1":
                    strHTML=Get_New_MDB(B1_ID,HTM);
                    break;
            }
            return strHTML;
        }
        /// <summary>
        /// Returns the newest published rows of one category, ordered by the N1_3 date, with the
        /// template HTM filled once per row and the results joined. The count is 30 unless setting
        /// "14" is non-empty. Links always use the index_&lt;N1_ID&gt;.htm form.
        /// </summary>
        private String Get_New_SQL(String B1_ID,String HTM)//最新书
        {
            String N1_ID, N1_1, N1_2, N1_3;
            String strSql;
            String N5_Y;
            String N5_M;
            String pathHtm;
            int number = Get_N5_TB();
            String N1_U1;
            String  a1 = "30"; //所要显示的条数
            // N1_U1 first holds setting "14" and is then reused for each row's U1_1 value. a1
            // keeps the count text before the loop overwrites N1_U1.
            N1_U1 = pnx.GetSet("14");
            if (N1_U1 != "")
            {
                a1 = N1_U1;
            }
            StringBuilder HTMS = new StringBuilder();
            StringBuilder HTM1 = new StringBuilder();
            // a1 is inserted as the TOP count as given, so setting "14" must be a number. B1_ID is
            // compared unquoted.
            strSql = "select top " + a1 + " * from P_QZ_N1 where N1_9='1' and B1_ID=" + B1_ID+" order by N1_3 DESC";
            using (SqlConnection Conn = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand myCommand = new SqlCommand(strSql);
                myCommand.Connection = Conn;
                myCommand.Connection.Open();
                SqlDataReader myReader = myCommand.ExecuteReader();
                while (myReader.Read())
                {
                    N1_ID = myReader["N1_ID"].ToString();
                    N1_U1 = myReader["U1_1"].ToString();
                    N1_1 = myReader["N1_1"].ToString();
                    N1_2 = myReader["N1_2"].ToString();
                    N1_3 = myReader["N1_3"].ToString();
                    // N1_3 must parse as a date. It is shown as a short date, and its year and
                    // month (not zero-padded) name the folder.
                    DateTime DateFF = Convert.ToDateTime(N1_3);
                    N1_3 = DateFF.ToShortDateString();
                    number = DateFF.Year;
                    N5_Y = number.ToString();
                    number = DateFF.Month;
                    N5_M = number.ToString();
                    // The template is copied fresh for each row so that each row's substitutions
                    // stay separate.
                    HTMS.Length = 0; HTMS.Append(HTM);
                    HTMS.Replace("<!--作者-->", N1_2); 
                    HTMS.Replace("<!--编辑-->", N1_U1);
                    HTMS.Replace("<!--发布日期-->", N1_3);
                    HTMS.Replace("<!--书名-->", N1_1);
                    pathHtm = "news/" + N5_Y + "_" + N5_M + "/" + "index_" + N1_ID + ".htm";
                    HTMS.Replace("<!--书名URL-->", pathHtm);
                    HTM1.Append(HTMS);
                }
                myCommand.Connection.Close();
                Conn.Close();
            }
            return HTM1.ToString();
        }
        /// <summary>
        /// The OleDb twin of Get_New_SQL, with the same count setting, ordering, placeholders and
        /// link form.
        /// </summary>
        private String Get_New_MDB(String B1_ID, String HTM)//最新
        {
            String N1_ID, N1_1, N1_2, N1_3;
            String strSql;
            String N5_Y;
            String N5_M;
            String pathHtm;
            int number = Get_N5_TB();
            String N1_U1;
            String a1 = "30"; //所要显示的条数
            N1_U1 = pnx.GetSet("14");
            if (N1_U1 != "")
            {
                a1 = N1_U1;
            }
            StringBuilder HTMS = new StringBuilder();
            StringBuilder HTM1 = new StringBuilder();
            // The TOP count and B1_ID are placed straight into the query text, as in the SQL
            // version.
            strSql = "select top " + a1 + " * from P_QZ_N1 where N1_9='1' and B1_ID=" + B1_ID + " order by N1_3 DESC";
            using (OleDbConnection Conn = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand myCommand = new OleDbCommand(strSql);
                myCommand.Connection = Conn;
                myCommand.Connection.Open();
                OleDbDataReader myReader = myCommand.ExecuteReader();
                while (myReader.Read())
                {
                    N1_ID = myReader["N1_ID"].ToString();
                    // From here on N1_U1 holds the row's U1_1 value for its placeholder, and no
                    // longer the setting.
                    N1_U1 = myReader["U1_1"].ToString();
                    N1_1 = myReader["N1_1"].ToString();
                    N1_2 = myReader["N1_2"].ToString();
                    N1_3 = myReader["N1_3"].ToString();
                    // Year and month of N1_3 give the news/<year>_<month>/ folder of the link.
                    DateTime DateFF = Convert.ToDateTime(N1_3);
                    N1_3 = DateFF.ToShortDateString();
                    number = DateFF.Year;
                    N5_Y = number.ToString();
                    number = DateFF.Month;
                    N5_M = number.ToString();
                    HTMS.Length = 0; HTMS.Append(HTM);
                    HTMS.Replace("<!--作者-->", N1_2);
                    HTMS.Replace("<!--编辑-->", N1_U1);
                    HTMS.Replace("<!--发布日期-->", N1_3);
                    HTMS.Replace("<!--书名-->", N1_1);
                    pathHtm = "news/" + N5_Y + "_" + N5_M + "/" + "index_" + N1_ID + ".htm";
                    HTMS.Replace("<!--书名URL-->", pathHtm);
                    HTM1.Append(HTMS);
                }
                myCommand.Connection.Close();
                Conn.Close();
            }
            return HTM1.ToString();
        }
        private void D1_3()
        {
            // Builds the entry form from template "6". The points placeholder gets setting "13_8"
            // (1 when empty) and the shared menu goes in. For each top-level category (SubID "0")
            // a red option with an empty value is added, followed by its subtree from Get_NB, with
            // the requested T preselected. A client check script is written after the page.
            String AllID;
            String URLNB = "";
            String B1_IDbb;
            String N1_U1 = "1";
            String SL_SetN1_U1 = pnx.GetSet("13_8");
            if (SL_SetN1_U1 != "")
            {
                N1_U1 = SL_SetN1_U1;
            }
            StringBuilder HTM = new StringBuilder();
            StringBuilder HTMS = new StringBuilder();
            B1_IDbb = pnx.ckw2("T");
            AllID = pnx.NB_All_ID(M1_1);
            String[] B1_ID1s = AllID.Split(',');
            HTM.Append(web_head("6"));
            HTM.Append(pnx.ReadMB(M1_1, "6", "M1_5"));
            HTM.Replace("<!--积分-->", N1_U1);
            HTM.Replace("<!--区公用代码-->", MB_Menu);

            for (int i = 0; i < B1_ID1s.Length; i++)
            {
                // this.ID is the page's inherited Control.ID property. It holds the current
                // category id for the two lookups and the Get_NB call.
                this.ID = B1_ID1s[i].ToString();
                String SubID = pnx.NB_Get(M1_1, this.ID, "SubID");
                URLNB = pnx.NB_Get(M1_1, this.ID, "B1_1");
                if (SubID == "0")
                {
                    // Top-level entries get an empty value, so choosing one leaves B1_ID empty for
                    // the ck() check below.
                    HTMS.Append("<option value='' style=color:red>" + URLNB + "");
                    HTMS.Append(Get_NB(AllID, B1_IDbb, this.ID, ""));
                }
            }
            HTM.Replace("<!--分类列表-->", HTMS.ToString());
            HTMS.Length = 0;
            HTM.Append(web_end());
            Response.Write(HTM);
            // pnx.JsCk() is written before ck(), which calls CkTxt2 and is run when the form is
            // checked.
            pnx.JsCk();
            Response.Write("<script>function ck()");
            Response.Write("{");
            // ck() returns false when the category or title is empty, or when no element named
            // N1_8 is checked, which requires at least one choice.
            Response.Write("if(CkTxt2(document.L.B1_ID.value,'分类')==0) {return false;}");
            Response.Write("if(CkTxt2(document.L.N1_1.value,'标题')==0) {document.L.N1_1.select(); return false;}");
            Response.Write("n=L.elements.length;S=0;");
            Response.Write("for(i=0;i<n;i++){if(L.elements[i].name=='N1_8'){if(L.elements[i].checked==true){S++;}}}");
            Response.Write("if(S<1){alert('请选择一个选项！');return false;}");
            Response.Write("}");
            Response.Write("</script>");
        }
        /// <summary>
        /// Recursively returns the option tags for the children of ID, meaning entries of AllID
        /// whose SubID equals ID. A child that has children (pnx.Sub_CK returns "Y") becomes a red
        /// heading with an empty value and is followed by its own children, indented two more
        /// spaces. A leaf gets its id as value and is selected when it equals TreeID. Each level
        /// scans the whole id list again.
        /// </summary>
        private String Get_NB(String AllID, String TreeID, String ID, String Space)
        {
            String B1_ID, SubID, NBTree;
            // Space0 is local to each call, so the extra indent for one branch never shifts its
            // siblings.
            String Space0 = Space;
            String[] B1_IDs = AllID.Split(',');
            StringBuilder HTM = new StringBuilder();
            for (int i = 0; i < B1_IDs.Length; i++)
            {
                B1_ID = B1_IDs[i].ToString();
                SubID = pnx.NB_Get(M1_1, B1_ID, "SubID");
                NBTree = pnx.NB_Get(M1_1, B1_ID, "B1_1");
                if (SubID == ID)
                {
                    // Example: if child 2 of top entry 1 has child 3, this prints a red "├"
                    // heading for 2 and then recurses, emitting "&nbsp;&nbsp;├" with value 3 for
                    // entry 3.
                    if (pnx.Sub_CK(M1_1, B1_ID) == "Y")
                    {
                        HTM.Append("<option value='' style=color:red>" + Space + "├" + NBTree );
                        Space0 = Space + "&nbsp;&nbsp;";
                        HTM.Append(Get_NB(AllID, TreeID, B1_ID, Space0));
                    }
                    else if (B1_ID == TreeID)
                    {
                        // A leaf equal to the requested T is marked selected so the form opens on
                        // that category.
                        HTM.Append("<option value='" + B1_ID + "' selected>" + Space + "├" + NBTree + "");
                    }
                    else
                    {
                        HTM.Append("<option value='" + B1_ID + "'>" + Space + "├" + NBTree + "");
                    }
                }
            }

            return HTM.ToString();
        }
        private void D1_3_Del()
        {
            // A "N" result from pnx.User_HY sends the visitor to the login page through pnx.GoTo
            // with a message.
            if (pnx.User_HY(LoginName, "") == "N")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }
            // The rights value for "A5" with "6" is passed on to Del_N1, which receives the id
            // from the request.
            String A5_Power = pnx.User_Power(LoginName, "A5", "6");
            String N1_ID;
            String B1_IDbb = "";
            N1_ID = pnx.ckw2("N1_ID");
            // Del_N1 fills B1_IDbb through ref. The redirect below uses it as T to return to the
            // D1_3_2 list of that category.
            Del_N1(N1_ID, A5_Power, ref B1_IDbb);
            pnx.GoTo("LanlaDex.aspx?A=D1_3_2&T=" + B1_IDbb + "");
        }
    }
}

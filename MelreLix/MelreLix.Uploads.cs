/*
 * Serves a forum page's thread-reading, uploaded-file and posting-gate actions from the shared
 * page class, using the fields LoginName, M1_1, MB_Menu and the helper pnx. The thread reader
 * loads the visible floors of one thread and writes them as a script that fills an element in the
 * parent frame. The file list checks login, writes the template head, has a back-end variant write
 * one page of rows and a pager, then writes the tail. Delete removes the file from disk and then
 * its row. Most data paths come in pairs: SqlClient with named parameters, or OLE DB with
 * positional "?" parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.IO;


namespace MelreLix
{
    public partial class MelreLix : System.Web.UI.Page
    {
        #region D1_7_2_SQL
        /// <summary>
        /// 浏览帖子子框架
        /// </summary>
        private void D1_7_2_SQL()
        {
            string Sql;
            string TreeID;
            string B1_5;
            string Xh;
            string UserName;
            string SubaTitle = "";//楼层大标题
            string SubTitle; string ubbSubContext = ""; string ubbContext; string SubContext; string TopID; string SubID;
            string qzZT = "";
            string HYDesc2;
            string atta;
            string B5_ID;
            string strPower = "N";
            string showTxt = "";
            // The user's U1_34 value goes through B15_Power with key "12"; the result is only
            // passed on to LookTxt for each row.
            String UserPower = pnx.B15_Power(LoginName, pnx.User_Read(LoginName, "U1_34"), "12");
            StringBuilder MyBody=new StringBuilder();
            int MyColour = 0;
            // TreeID does two jobs. It filters rows by B6_ID, and it is the suffix of the parent
            // element BT_<TreeID> that receives the HTML.
            TreeID = pnx.ck("TD");//分类编码
            SubID = TreeID;//副编码等于主编码
            // B1_5 is read from the thread's record and concatenated into the table name
            // P_QZ_B5_<B1_5>, so one thread's floors live in a per-category table.
            B1_5 = B6_3_Read(TreeID, "B5_TB");//表名
            TopID = B6_3_Read(TreeID, "B1_ID");

            // SubID still equals TreeID here, so this ends the request when no TD value was sent;
            // Response.End stops the page, so nothing below runs.
            if (SubID == "")
            {
                Response.End();
            }
            int MyMarks = 0;//用户积分
            int B6 = 0;
            int B8 = 0;
            // Convert.ToInt32 throws a FormatException if a stored user field is not numeric,
            // which aborts the page before any output.
            MyMarks = System.Convert.ToInt32(pnx.User_Read(LoginName, "U1_14"));
            B6 = System.Convert.ToInt32(pnx.User_Read(LoginName, "U1_16"));
            B8 = System.Convert.ToInt32(pnx.User_Read(LoginName, "U1_18"));
            int B9 = System.Convert.ToInt32(pnx.User_Read(LoginName, "U1_19"));


            string MyPower = pnx.User_Power(LoginName, "A4", "5");//是否版主
            int MyPower2 = 0;
            string A1 = "";
            // NB_Admin fills MyPower2 by reference with the user's rights for this thread's top
            // category; LookBBS and LookTxt both receive it.
            pnx.NB_Admin(LoginName, M1_1, TopID, ref A1, ref MyPower2);//用户权限
            string Myadmin = "N";

            // Myadmin becomes "Y" if the login is in the list held by setting 10_4_1, or if
            // B15("21") answers "Y".
            if (pnx.IsIN(LoginName, pnx.GetSet("10_4_1")) == "Y" || B15("21") == "Y")
            {
                Myadmin = "Y";
            }

            //访问权限检测
            LookBBS(TopID, MyPower, MyPower2, Myadmin, B6, B8);


            // Rows with status 0 or 5 are excluded, and only rows with an empty B6_19 are kept, so
            // HYDesc2 read below is empty for each returned row.
            Sql = "select * from P_QZ_B5_" + B1_5 + " where B6_7<>'0' and B6_7<>'5' and B6_19='' and B6_ID=@B6_ID order by B6_1";//0保留 1置顶 2可以 3加精 4新帖 5删除 9关闭
            SqlConnection SqlConn = new SqlConnection(pnx.MySQL());
            try
            {
                SqlCommand myComm = new SqlCommand(Sql);
                // A non-numeric TD makes Convert.ToInt32 throw here, before the connection opens;
                // the finally block still disposes the connection.
                myComm.Parameters.Add("@B6_ID", SqlDbType.Int).Value = System.Convert.ToInt32(TreeID);
                myComm.Connection = SqlConn;
                myComm.Connection.Open();
                SqlDataReader MyDataReader = myComm.ExecuteReader();

                while (MyDataReader.Read())
                {

                    MyColour++;
                    if (MyColour > 2)
                    {
                        MyColour = 1;
                    }
                    UserName = MyDataReader["U1_1"].ToString();//用户名
                    SubID = MyDataReader["SubID"].ToString();
                    B5_ID = MyDataReader["B5_ID"].ToString();
                    SubTitle = MyDataReader["B6_5"].ToString();
                    SubContext = MyDataReader["B6_6"].ToString();
                    Xh = MyDataReader["B6_11"].ToString();
                    HYDesc2 = MyDataReader["B6_19"].ToString();//屏蔽
                    atta = MyDataReader["B6_22"].ToString();//附件
                    ubbContext = pnx.ubb3(MyDataReader["B6_15"].ToString());
                    // SubID "0" marks the thread's main floor. Its title, text and author persist
                    // in variables outside the loop and are handed to LookTxt for every later row;
                    // rows read before it see the empty initial values.
                    if (SubID == "0")
                    {
                        SubaTitle = SubTitle;//楼层大标题
                        ubbSubContext = SubContext;
                        qzZT = UserName;
                    }
                    // LookTxt returns its verdict through strPower and showTxt; "Y" allows the
                    // body, and showTxt is header text written before the body either way.
                    LookTxt(MyPower, MyPower2, UserPower, MyMarks, B8, qzZT, UserName, TopID, SubID, TreeID, B5_ID, B1_5, SubaTitle, SubTitle, ubbSubContext, SubContext, HYDesc2, atta, ref strPower, ref showTxt);
                    // showTxt is appended before the permission test, so its header appears even
                    // when the body is replaced by the protection notice.
                    MyBody.Append( "<div class=BLK>" + showTxt);
                    if (strPower== "Y")
                    {
                        // B6_11 = "Y" marks a shielded post; its body is swapped for a notice even
                        // when the reader has permission.
                        if (Xh == "Y")
                        {
                            MyBody.Append("<font color=red>********此贴加了版权盾，不能以此方式阅读！**********</font>");
                        }
                        else
                        {
                             MyBody.Append("[ <b>" + UserName + "</b> ]：");
                              MyBody.Append(ubbContext);
                        }
                    }
                    else
                    {
                        MyBody.Append("<div style=color:red>[ <b>" + UserName + "</b> ]：******此贴为特殊性贴，获得了系统保护，不能以此方式阅读！******</div>");
                    }
                    MyBody.Append("</div>");
                }
                myComm.Connection.Close();
                SqlConn.Close();
            }
            finally
            {
                if (SqlConn != null)
                {
                    // Dispose runs in finally, so the connection is released even if the query or
                    // a row conversion throws.
                    SqlConn.Dispose();
                }
            }


            // The markup is placed inside a single-quoted JavaScript string. Backslashes are
            // doubled first, so the backslashes added for quotes are not doubled again: it's
            // becomes it\'s. Spaces become &#32; and then every semicolon in the markup is
            // removed.
            Response.Write("<body><script>parent.BT_" + TreeID + ".innerHTML='" + MyBody.ToString().Replace("\\", "\\\\").Replace(" ", "&#32;").Replace("'", "\\'").Replace(";", "") + "';</script>");
            // After the script has filled the parent element, the frame navigates itself to
            // temp.aspx.
            Response.Write("<script>window.open('temp.aspx','_self','')</script>");
        }
        #endregion
        #region  D1_7_2_MDB
        /// <summary>
        /// 浏览帖子子框架
        /// </summary>
        private void D1_7_2_MDB()
        {
            // Same flow as D1_7_2_SQL, with the OLE DB connection and parameter style.
            string Sql;
            string TreeID;
            string B1_5;
            string Xh;
            string UserName;
            string SubaTitle = "";//楼层大标题
            string SubTitle; string ubbSubContext = ""; string ubbContext; string SubContext; string TopID; string SubID;
            string qzZT = "";
            string HYDesc2;
            string atta;
            string B5_ID;
            string strPower = "N";
            string showTxt = "";
            String UserPower = pnx.B15_Power(LoginName, pnx.User_Read(LoginName, "U1_34"), "12");
            StringBuilder MyBody = new StringBuilder();
            int MyColour = 0;
            TreeID = pnx.ck("TD");//分类编码
            SubID = TreeID;//副编码等于主编码
            B1_5 = B6_3_Read(TreeID, "B5_TB");//表名
            TopID = B6_3_Read(TreeID, "B1_ID");

            if (SubID == "")
            {
                Response.End();
            }
            int MyMarks = 0;//用户积分
            int B6 = 0;
            int B8 = 0;
            MyMarks = System.Convert.ToInt32(pnx.User_Read(LoginName, "U1_14"));
            B6 = System.Convert.ToInt32(pnx.User_Read(LoginName, "U1_16"));
            B8 = System.Convert.ToInt32(pnx.User_Read(LoginName, "U1_18"));
            int B9 = System.Convert.ToInt32(pnx.User_Read(LoginName, "U1_19"));


            string MyPower = pnx.User_Power(LoginName, "A4", "5");//是否版主
            int MyPower2 = 0;
            string A1 = "";
            pnx.NB_Admin(LoginName, M1_1, TopID, ref A1, ref MyPower2);//用户权限
            string Myadmin = "N";

            if (pnx.IsIN(LoginName, pnx.GetSet("10_4_1")) == "Y" || B15("21") == "Y")
            {
                Myadmin = "Y";
            }

            //访问权限检测
            LookBBS(TopID, MyPower, MyPower2, Myadmin, B6, B8);


            // OLE DB binds "?" by position, so the parameter name added below is ignored; only the
            // order of Add calls matters.
            Sql = "select * from P_QZ_B5_" + B1_5 + " where B6_7<>'0' and B6_7<>'5' and B6_19='' and B6_ID=? order by B6_1";//0保留 1置顶 2可以 3加精 4新帖 5删除 9关闭
            OleDbConnection SqlConn = new OleDbConnection(pnx.MyMDB());
            try
            {
                OleDbCommand myComm = new OleDbCommand(Sql);
                myComm.Parameters.Add("@B6_ID", OleDbType.Integer).Value = System.Convert.ToInt32(TreeID);
                myComm.Connection = SqlConn;
                myComm.Connection.Open();
                OleDbDataReader MyDataReader = myComm.ExecuteReader();

                while (MyDataReader.Read())
                {

                    MyColour++;
                    if (MyColour > 2)
                    {
                        MyColour = 1;
                    }
                    UserName = MyDataReader["U1_1"].ToString();//用户名
                    SubID = MyDataReader["SubID"].ToString();
                    B5_ID = MyDataReader["B5_ID"].ToString();
                    SubTitle = MyDataReader["B6_5"].ToString();
                    SubContext = MyDataReader["B6_6"].ToString();
                    Xh = MyDataReader["B6_11"].ToString();
                    HYDesc2 = MyDataReader["B6_19"].ToString();//屏蔽
                    atta = MyDataReader["B6_22"].ToString();//附件
                    ubbContext = pnx.ubb3(MyDataReader["B6_15"].ToString());
                    if (SubID == "0")
                    {
                        SubaTitle = SubTitle;//楼层大标题
                        ubbSubContext = SubContext;
                        qzZT = UserName;
                    }
                    LookTxt(MyPower, MyPower2, UserPower, MyMarks, B8, qzZT, UserName, TopID, SubID, TreeID, B5_ID, B1_5, SubaTitle, SubTitle, ubbSubContext, SubContext, HYDesc2, atta, ref strPower, ref showTxt);
                    // Unlike the SQL Server variant, showTxt is escaped here and again with the
                    // whole body before it is written, so its backslashes and quotes go through
                    // both escapes.
                    MyBody.Append("<div class=BLK>" + showTxt.Replace("\\", "\\\\").Replace("'", "\\'"));
                    if (strPower == "Y")
                    {
                        if (Xh == "Y")
                        {
                            MyBody.Append("<font color=red>********此贴加了版权盾，不能以此方式阅读！**********</font>");
                        }
                        else
                        {
                            MyBody.Append("[ <b>" + UserName + "</b> ]：");
                            MyBody.Append(ubbContext);
                        }
                    }
                    else
                    {
                        MyBody.Append("<div style=color:red>[ <b>" + UserName + "</b> ]：******此贴为特殊性贴，获得了系统保护，不能以此方式阅读！******</div>");
                    }
                    MyBody.Append("</div>");
                }
                myComm.Connection.Close();
                SqlConn.Close();
            }
            finally
            {
                if (SqlConn != null)
                {
                    SqlConn.Dispose();
                }
            }


            // Same escaping as the SQL Server variant: backslashes first, then spaces, quotes and
            // semicolons.
            Response.Write("<body><script>parent.BT_" + TreeID + ".innerHTML='" + MyBody.ToString().Replace("\\", "\\\\").Replace(" ", "&#32;").Replace("'", "\\'").Replace(";", "") + "';</script>");
            Response.Write("<script>window.open('temp.aspx','_self','')</script>");
        }
        #endregion 

        #region D1_9
              /// <summary>
        /// 论坛搜索全文
        /// </summary>
        private void D1_9()
        {
            // Sel selects the listing scope: "2" is every user's files, anything else is the
            // caller's own files.
            string Sel = pnx.ck("Sel");
           
            // Only a user_HY answer of exactly "Y" counts as logged in; any other value is sent to
            // the login page.
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_3", "很抱歉！您还没有登陆。");
            }
            // pow is the same A4/5 right that the thread reader labels as moderator. It decides
            // both the "all files" scope and the delete links.
            string pow = pnx.User_Power(LoginName, "A4", "5");
            // A user without that right who asks for scope 2 is downgraded to scope 1, so only
            // privileged users can list other users' uploads.
            if (pow == "N" && Sel == "2")
            {
                Sel = "1";
            }
            web_head("10");
            StringBuilder strHTM1 = new StringBuilder();
            // The page template is read with key "10", field M1_5, and the shared menu markup is
            // put in at its placeholder.
            strHTM1.Append(pnx.ReadMB(M1_1, "10", "M1_5"));
            strHTM1.Replace("<!--区公用代码-->", MB_Menu);
            Regex reg = new Regex("<!--列表代码-->");
            // The template must contain the list marker twice. The split gives head, one-row
            // template and tail; with fewer markers the [2] index below throws.
            string[] strHTML2 = reg.Split(strHTM1.ToString());//0头部 1内容 2尾部
            strHTM1.Length = 0;

            Response.Write(strHTML2[0]);
            //列表
            switch (pnx.SelSQL())
            {
                case "0":
                    D1_9_SQL(strHTML2[1].ToString(), LoginName, Sel, pow);
                    break;

                case "1":
                    D1_9_MDB(strHTML2[1].ToString(), LoginName, Sel, pow);
                    break;
            }

            Response.Write(strHTML2[2]);

            // GetS copies a URL into field U of form O; the template rows can call it to pick a
            // file.
            Response.Write("<script>");
            Response.Write("function GetS(URL)");
            Response.Write("{");
            Response.Write("O.U.value=URL;");
            Response.Write("}");
            Response.Write("</script>");
            web_end();
        }
        #endregion


        #region D1_9_SQL
        /// <summary>
        /// 论坛搜索全文_SQL
        /// </summary>
        private void D1_9_SQL(string HTM1, string U1_1, string A, string MyPower)
        {
            StringBuilder strOS = new StringBuilder();
            StringBuilder StrHTM1 = new StringBuilder();
            string B9_ID, B9_1, B9_2, B9_3, B9_4; string B9_3X = ""; string B9_1X = "";
            // url is handed to the pager so page links keep the current Sel scope.
            string url = "D1_9&Sel=" + A;


            int myColor = 0; string Sql = "";
            string SearchName = "%%";
            int Row = 8;
            // The login name is put into a quoted SQL literal, so single quotes are doubled
            // (O'Neil becomes O''Neil) and null becomes an empty name.
            string SafeName = (U1_1 == null ? "" : U1_1).Replace("'", "''");
            // Every branch sets both the count query and the listing tail. "2" has no owner
            // filter; "1" and any unknown value filter on the owner.
            switch (A)
            {
                case "1":
                    Sql = "select count(*) as c from P_QZ_B9 where U1_1='" + SafeName + "'";
                    SearchName = " * from P_QZ_B9 where U1_1='" + SafeName + "' order By B9_ID DESC";
                    break;
                case "2":
                    Sql = "select count(*) as c from P_QZ_B9";
                    SearchName = " * from P_QZ_B9 order By B9_ID DESC";
                    break;
                default:
                    Sql = "select count(*) as c from P_QZ_B9 where U1_1='" + SafeName + "'";
                    SearchName = " * from P_QZ_B9 where U1_1='" + SafeName + "' order By B9_ID DESC";
                    break;
            }

            int myCount = System.Convert.ToInt32(pnx.GetSqlMax(Sql));//总数



            string NextPage = pnx.ck("NextPage");//翻页区
            string NextPage8 = pnx.ck("NextPage8");
            // i2 is the zero-based page index. NextPage is taken as is, and NextPage8 is one-based
            // and overrides it when present.
            int i2;
            if (NextPage != "")
            {
                i2 = System.Convert.ToInt32(NextPage);//副页区  当前页数
            }
            else
            {
                i2 = 0;
            }
            if (NextPage8 != "")
            {
                i2 = System.Convert.ToInt32(NextPage8) - 1;//副页区  当前页数
            }
            // A page starting past the last row is pulled back to myCount/Row. With 20 rows, Row 8
            // and i2 = 5: 40 >= 20, so i2 becomes 2, the third page.
            if (i2 * Row >= myCount)
            {
                i2 = myCount / Row;
            }
            int TZ;
            // A negative index, for example from NextPage8 = 0 giving -1, falls back to TZ = Row,
            // which is the first page.
            if (i2 >= 0)
            {
                TZ = (i2 + 1) * Row;//增量，用于控制查询到第几 的结果
            }
            else
            {
                TZ = Row;
            }
            // i3 is the first row of the page and TZ one past its last row. For i2 = 2 and Row 8:
            // TZ = 24 and i3 = 16.
            int i3 = TZ - Row;//计算起始查询数，上个页 开始数
            // NowRow is the number of rows left from i3, capped at Row. With 20 rows and i3 = 16
            // it is 4, so TZ shrinks to 20.
            int NowRow = myCount - i3;//当前页的实际条目

            // Integer division: 20 rows at 8 per page gives AllPageX = 2.
            int AllPageX = myCount / Row ;//总页数
            if (AllPageX.ToString().IndexOf(".") > 0) { AllPageX++; }

            if (NowRow > Row)
            {
                NowRow = Row;//控制一页行数
            }
            if (NowRow <= Row)
            {
                TZ = i3 + NowRow;
            }
            // PageEnd=Y jumps to the last Row rows. With 20 rows: TZ = 20 and i3 = 12, which shows
            // rows 12 to 19. If there are fewer than Row rows, i3 goes negative and the skip loop
            // does nothing.
            if (pnx.ck("PageEnd") == "Y")
            {
                TZ = myCount;
                i3 = TZ - Row;
                i2 = AllPageX;
            }
            // With no matching rows TZ would be 0. It is raised to 1 so the TOP argument stays
            // positive.
            if (TZ < 1) { TZ = 1; }
            // Paging happens on the client. TOP TZ fetches everything up to the page end, newest
            // B9_ID first, and the first i3 rows are read and discarded.
            Sql = "select top " + TZ + SearchName;
            SqlConnection objConnection = new SqlConnection(pnx.MySQL());

            try
            {
                SqlCommand myComm = new SqlCommand(Sql);
                myComm.Connection = objConnection;
                myComm.Connection.Open();
                SqlDataReader MyDataReader = myComm.ExecuteReader();
                //抛开前面
                for (int i = 0; i < i3; i++)
                {
                    MyDataReader.Read();
                }

                // At most TZ − i3 rows are rendered, and the loop stops writing once Read returns
                // false.
                for (int i = i3; i < TZ; i++)
                {
                    if (MyDataReader.Read())
                    {

                        // The U1_1 parameter is overwritten with each row's uploader. The owner
                        // test below compares it with the LoginName field, not with the caller's
                        // argument.
                        U1_1 = MyDataReader["U1_1"].ToString();
                        B9_ID = MyDataReader["B9_ID"].ToString();
                        B9_1 = MyDataReader["B9_1"].ToString();
                        B9_2 = MyDataReader["B9_2"].ToString();
                        B9_3 = MyDataReader["B9_3"].ToString();
                        B9_4 = MyDataReader["B9_4"].ToString();
                        // The type code B9_3 picks a cell for the list (label, icon or 50×40
                        // thumbnail) and a UBB snippet for embedding. Codes 1 to 11 are mapped;
                        // any other code leaves both empty, so no value carries over from the
                        // previous row.
                        switch (B9_3)
                        {
                            case "1": B9_3X = "文件"; B9_1X = "[URL=" + B9_1 + "]下载[/URL]"; break;
                            case "2": B9_3X = "<img src=bbs/img/swf.gif>"; B9_1X = "[flash]" + B9_1 + "[/flash]"; break;
                            case "3": B9_3X = "<img src=bbs/img/mpg.gif>"; B9_1X = "[rm=500,350]" + B9_1 + "[/rm]"; break;
                            case "4": B9_3X = "<img src=bbs/img/mp3.gif>"; B9_1X = "[rm=500,350]" + B9_1 + "[/rm]"; break;
                            case "5": B9_3X = "<img src=" + B9_1 + " width=50 height=40>"; B9_1X = "[IMG]" + B9_1 + "[/IMG]"; break;
                            case "6": B9_3X = "图标"; B9_1X = "[IMG]" + B9_1 + "[/IMG]"; break;
                            case "7": B9_3X = "<img src=" + B9_1 + " width=50 height=40>"; B9_1X = "[IMG]" + B9_1 + "[/IMG]"; break;
                            case "8": B9_3X = "<img src=" + B9_1 + " width=50 height=40>"; B9_1X = "[IMG]" + B9_1 + "[/IMG]"; break;
                            case "9": B9_3X = "<img src=" + B9_1 + " width=50 height=40>"; B9_1X = "[IMG]" + B9_1 + "[/IMG]"; break;
                            case "10": B9_3X = "<img src=" + B9_1 + " width=50 height=40>"; B9_1X = "[IMG]" + B9_1 + "[/IMG]"; break;
                            case "11": B9_3X = "<img src=" + B9_1 + " width=50 height=40>"; B9_1X = "[IMG]" + B9_1 + "[/IMG]"; break;
                            default: B9_3X = ""; B9_1X = ""; break;
                        }

                        // myColor cycles 1, 2, 1, 2 and is written into the row so the template
                        // can alternate styles.
                        myColor++;
                        if (myColor > 2) { myColor = 1; }

                        // One builder is reused per row. The template is appended, its
                        // placeholders filled, the result copied into strOS, then the builder is
                        // cleared so the next row starts from an untouched template.
                        StrHTM1.Append(HTM1);

                        StrHTM1.Replace("<!--CSS变换号-->", myColor.ToString());
                        StrHTM1.Replace("<!--编号-->", B9_ID);
                        StrHTM1.Replace("<!--文件名-->", B9_1);
                        StrHTM1.Replace("<!--文件大小-->", B9_2);
                        StrHTM1.Replace("<!--文件类型-->", B9_3X);
                        StrHTM1.Replace("<!--上传日期-->", B9_4);
                        StrHTM1.Replace("<!--取出号-->", B9_1X);

                        string myPower="";
                        // The delete link is offered only to holders of MyPower or to the file's
                        // own uploader.
                        if (MyPower == "Y" || U1_1 == LoginName)
                        {

                            myPower = "<a href=MelreLix.aspx?A=D1_9_1&B9_ID=" + B9_ID + ">删除</a>";
                        }
                        StrHTM1.Replace("<!--操作管理-->", myPower);

                        strOS.Append(StrHTM1);
                        StrHTM1.Length = 0;


                    }
                }
                myComm.Connection.Close();
                objConnection.Close();
            }
            finally
            {
                if (objConnection != null)
                {
                    objConnection.Dispose();
                }
            }
            Response.Write(strOS);
            // The pager gets template "7", the total, the page size, the page count, the current
            // index and the scope URL.
            Response.Write(pnx.PageEnd(M1_1, "7", myCount, Row, AllPageX, i2, url));
        }
        #endregion

        #region D1_9_MDB
        /// <summary>
        /// 论坛搜索全文_MDB
        /// </summary>
        private void D1_9_MDB(string HTM1, string U1_1, string A,string MyPower)
        {
            // Same paging and rendering as D1_9_SQL; only the count helper, the connection and the
            // type cells differ.
            StringBuilder strOS = new StringBuilder();
            StringBuilder StrHTM1 = new StringBuilder();
            string B9_ID, B9_1, B9_2, B9_3, B9_4; string B9_3X = ""; string B9_1X = "";
            string url = "D1_9&Sel=" + A;

            int myColor = 0; string Sql = "";
            string SearchName = "%%";
            int Row = 8;
            string SafeName = (U1_1 == null ? "" : U1_1).Replace("'", "''");
            switch (A)
            {
                case "1":
                    Sql = "select count(*) as c from P_QZ_B9 where U1_1='" + SafeName + "'";
                    SearchName = " * from P_QZ_B9 where U1_1='" + SafeName + "' order By B9_ID DESC";
                    break;
                case "2":
                    Sql = "select count(*) as c from P_QZ_B9";
                    SearchName = " * from P_QZ_B9 order By B9_ID DESC";
                    break;
                default:
                    Sql = "select count(*) as c from P_QZ_B9 where U1_1='" + SafeName + "'";
                    SearchName = " * from P_QZ_B9 where U1_1='" + SafeName + "' order By B9_ID DESC";
                    break;
            }

            // GetMdbMax is the OLE DB counterpart of GetSqlMax.
            int myCount = System.Convert.ToInt32(pnx.GetMdbMax(Sql));//总数



            string NextPage = pnx.ck("NextPage");//翻页区
            string NextPage8 = pnx.ck("NextPage8");
            int i2;
            if (NextPage != "")
            {
                i2 = System.Convert.ToInt32(NextPage);//副页区  当前页数
            }
            else
            {
                i2 = 0;
            }
            if (NextPage8 != "")
            {
                i2 = System.Convert.ToInt32(NextPage8) - 1;//副页区  当前页数
            }
            if (i2 * Row >= myCount)
            {
                i2 = myCount / Row;
            }
            int TZ;
            if (i2 >= 0)
            {
                TZ = (i2 + 1) * Row;//增量，用于控制查询到第几 的结果
            }
            else
            {
                TZ = Row;
            }
            int i3 = TZ - Row;//计算起始查询数，上个页 开始数
            int NowRow = myCount - i3;//当前页的实际条目

            int AllPageX = myCount / Row;//总页数
            if (AllPageX.ToString().IndexOf(".") > 0) { AllPageX++; }
            if (NowRow > Row)
            {
                NowRow = Row;//控制一页行数
            }
            if (NowRow <= Row)
            {
                TZ = i3 + NowRow;
            }
            if (pnx.ck("PageEnd") == "Y")
            {
                TZ = myCount;
                i3 = TZ - Row;
                i2 = AllPageX;
            }
            if (TZ < 1) { TZ = 1; }
            Sql = "select top " + TZ + SearchName;
            OleDbConnection objConnection = new OleDbConnection(pnx.MyMDB());

            try
            {
                OleDbCommand myComm = new OleDbCommand(Sql);
                myComm.Connection = objConnection;
                myComm.Connection.Open();
                OleDbDataReader MyDataReader = myComm.ExecuteReader();
                //抛开前面
                for (int i = 0; i < i3; i++)
                {
                    MyDataReader.Read();
                }

                for (int i = i3; i < TZ; i++)
                {
                    if (MyDataReader.Read())
                    {

                        U1_1 = MyDataReader["U1_1"].ToString();
                        B9_ID = MyDataReader["B9_ID"].ToString();
                        B9_1 = MyDataReader["B9_1"].ToString();
                        B9_2 = MyDataReader["B9_2"].ToString();
                        B9_3 = MyDataReader["B9_3"].ToString();
                        B9_4 = MyDataReader["B9_4"].ToString();

                        // This variant shows text labels for most types. Only images (code 5) get
                        // a thumbnail.
                        switch (B9_3)
                        {
                            case "1": B9_3X = "文件"; B9_1X = "[URL=" + B9_1 + "]下载[/URL]"; break;
                            case "2": B9_3X = "Flash"; B9_1X = "[flash]" + B9_1 + "[/flash]"; break;
                            case "3": B9_3X = "影片"; B9_1X = "[rm=500,350]" + B9_1 + "[/rm]"; break;
                            case "4": B9_3X = "音乐"; B9_1X = "[rm=500,350]" + B9_1 + "[/rm]"; break;
                            // Every "." in the path gets an "S" before it: up/a.jpg becomes
                            // up/aS.jpg, and a.b.jpg becomes aS.bS.jpg.
                            case "5": B9_3X = "<img src=" + B9_1.Replace(".", "S.") + ">"; B9_1X = "[IMG]" + B9_1 + "[/IMG]"; break;
                            case "6": B9_3X = "图标"; B9_1X = "[IMG]" + B9_1 + "[/IMG]"; break;
                            case "7": B9_3X = "头像"; B9_1X = "[IMG]" + B9_1 + "[/IMG]"; break;
                            case "8": B9_3X = "人物"; B9_1X = "[IMG]" + B9_1 + "[/IMG]"; break;
                            case "9": B9_3X = "动物"; B9_1X = "[IMG]" + B9_1 + "[/IMG]"; break;
                            case "10": B9_3X = "植物"; B9_1X = "[IMG]" + B9_1 + "[/IMG]"; break;
                            case "11": B9_3X = "花草"; B9_1X = "[IMG]" + B9_1 + "[/IMG]"; break;
                            default : B9_3X = ""; B9_1X = ""; break;
                        }

                        myColor++;
                        if (myColor > 2) { myColor = 1; }

                        StrHTM1.Append(HTM1);

                        StrHTM1.Replace("<!--CSS变换号-->", myColor.ToString());
                        StrHTM1.Replace("<!--编号-->", B9_ID);
                        StrHTM1.Replace("<!--文件名-->", B9_1);
                        StrHTM1.Replace("<!--文件大小-->", B9_2);
                        StrHTM1.Replace("<!--文件类型-->", B9_3X);
                        StrHTM1.Replace("<!--上传日期-->", B9_4);
                        StrHTM1.Replace("<!--取出号-->", B9_1X);

                        string myPower = "";
                        if (MyPower == "Y" || U1_1 == LoginName)
                        {
                           
                            myPower = "<a href=MelreLix.aspx?A=D1_9_1&B9_ID=" + B9_ID + ">删除</a>";
                        }
                        StrHTM1.Replace("<!--操作管理-->",myPower);

                        strOS.Append(StrHTM1);
                        StrHTM1.Length = 0;


                    }
                }
                myComm.Connection.Close();
                objConnection.Close();
            }
            finally
            {
                if (objConnection != null)
                {
                    objConnection.Dispose();
                }
            }
            Response.Write(strOS);
            Response.Write(pnx.PageEnd(M1_1, "7", myCount, Row, AllPageX, i2, url));
        }
        #endregion 


        #region D1_9_1
        /// <summary>
        /// 删除论坛文件
        /// </summary>
        private void D1_9_1()
        {
            string Sql;
            // TryParse turns a non-numeric id into 0, and ToString writes it back, so only digits
            // are concatenated into the two SQL statements below.
            string B9_ID=pnx.ck("B9_ID");
            int B9_Num;
            int.TryParse(B9_ID, out B9_Num);
            B9_ID = B9_Num.ToString();
            Sql = "select B9_1,U1_1 from P_QZ_B9 where B9_ID=" + B9_ID;
            string B9_1 = "";
            string U1_1 = "";

            string[] MyDatatxt = new string[2];
            MyDatatxt[0] = "";
            MyDatatxt[1] = "";
            // 0文件名 1发贴ID
            pnx.GetDB2(Sql, "B9_1,U1_1", ref MyDatatxt);
            B9_1 = MyDatatxt[0].ToString();
            U1_1 = MyDatatxt[1].ToString();

            string Pow = pnx.User_Power(LoginName, "A4", "5");
            // Users without the A4/5 right who are not the uploader are redirected with an
            // insufficient-rights message.
            if (Pow == "N" && U1_1 != LoginName)
            {
                pnx.GoTo("MelreLix.aspx?A=D1_2", "权限不够！");
            }

            // The disk path is the current request directory plus "/" plus the stored path. For
            // example, B9_1 = upload/a.jpg maps to <dir>/upload/a.jpg.
            string ch2 = Server.MapPath("") + "/" + B9_1;

            string MyYes="N";
            // Any exception from File.Delete counts as failure. File.Delete does not throw for a
            // missing file, so a file already gone still counts as deleted.
            try
            {
                System.IO.File.Delete(@ch2);
                MyYes = "Y";
            }
            catch (System.Exception)
            {
                MyYes = "N";
            }
            // The row is removed only after the file delete succeeded, so a failed delete leaves
            // the listing entry in place.
            if (MyYes == "Y")
            {
                Sql = "delete from P_QZ_B9 where B9_ID=" + B9_ID;
                pnx.WriteDB(Sql);
                pnx.GoTo("MelreLix.aspx?A=D1_9");
            }
            else
            {
                pnx.GoTo("MelreLix.aspx?A=D1_9", "删除失败！");
            }
        }

        #endregion

        #region Get_D2_5_Power
        /// <summary>
        /// 新建帖子检测权限
        /// </summary>
        /// <param name="TreeID"></param>
        private void Get_D2_5_Power(string TreeID)
        {

            // Here only an answer of exactly "N" is treated as not logged in; any other value
            // continues to the rights check.
            if (pnx.User_HY(LoginName, "") == "N")
            { pnx.GoTo("AspxOS_User.aspx?A=D1_1_3", "很抱歉！您还没有登陆。"); }

            string MyPower = pnx.User_Power(LoginName, "A4", "5");//版主权限
            int MyPower2 = 0;
            string A1 = "";
            // MyPower2 is the user's rights for the category TreeID, filled by reference through
            // NB_Admin.
            pnx.NB_Admin(LoginName, M1_1, TreeID, ref A1, ref MyPower2);//用户权限


            //非版主、非会员无法发帖
            if (pnx.User_Power(LoginName, "A1", "4") == "N" && pnx.User_Power(LoginName, "A4", "7") == "N" && MyPower2 < 1)
            {
                pnx.GoTo("MelreLix.aspx?A=D1_2", "权限不够！");
            }
        }
        #endregion

        #region D2_0
        /// <summary>
        /// 取出分类编号
        /// </summary>
        private void D2_0()
        {
            // ID is the category code from the request parameter T.
            string ID = pnx.ck("T");
            string topID = "";

            //***根据编码取出子分类编码***************
          
            switch (pnx.GetSet("10_3_1"))
            {
                    default:
                    topID = pnx.NB_SubID(M1_1, ID);
                    break;
                    case "1":
                    topID = ID;
                    break;
                    case "0"://数据库兼容性
                    topID = pnx.NB_SubID(M1_1, ID);
                    break;
            }

         //***根据编码取出子分类编码***************

            D2_1(ID, topID);
           
        }
        #endregion
       
    }
}

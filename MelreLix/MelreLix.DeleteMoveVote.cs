/*
 * Handles forum post actions against either SQL Server or an Access/OLE DB store: moving posts
 * between boards, rolling back board, site and user counters when posts go away, removing attached
 * file records, recording poll votes, and applying moderator rewards, penalties and flags. Most
 * methods take a comma-separated list of IDs from the request, split it and act on each entry in
 * turn. They read and write through the shared belrinia helper and the page's B6_3_Read/B6_3_Up
 * accessors. After a change, cached Application entries and list caches are cleared or refreshed.
 * The request then ends with a redirect or a script alert.
 */
namespace MelreLix
{
    #region  using引用命名空间

    using System;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.Threading;
    using System.Web;
    using System.Text;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using AspxOS_Tools;

    #endregion

    public partial class MelreLix : System.Web.UI.Page
    {

        /// <summary>
        /// Refreshes a board's latest-post summary. It takes the newest row (highest B6_ID) of
        /// board B1_ID whose B6_7 is 1, 2 or 4, and copies its B6_14, U1_1, B6_ID and B6_2 into the
        /// board's B1_6, B1_7, B1_8 and B1_9 columns. GetDB2 fills strArray in the order of the
        /// listed fields.
        /// </summary>
        private void New_Up(string B1_ID)
        {
            string A_2;
            string strText1 = "";
            string strText2 = "";
            string strText3 = "";
            string strText4 = "";
            string[] strArray = new string[] { "", "", "", "" };
            A_2 = "select top 1 * from P_QZ_B3 where B1_ID=" + B1_ID + " and (B6_7='1' or B6_7='2' or B6_7='4') order by B6_ID DESC";
            belrinia.GetDB2(A_2, "B6_ID,B6_14,U1_1,B6_2", ref strArray);
            strText1 = strArray[0].ToString();
            // Single quotes are stripped because the value is embedded in a quoted SQL literal
            // below.
            strText2 = strArray[1].ToString().Replace("'", "");
            strText3 = strArray[2].ToString();
            strText4 = strArray[3].ToString();
            // An empty B6_2 (for example, no matching row left) falls back to the current time, so
            // B1_9 is never written empty.
            if (strText4 == "")
            {
                strText4 = DateTime.Now.ToString();
            }
            A_2 = "update P_QZ_B1 set B1_6='" + strText2 + "'";
            A_2 += ",B1_7='" + strText3 + "'";
            A_2 += ",B1_8='" + strText1 + "'";
            A_2 += ",B1_9='" + strText4 + "'";
            A_2 += " where B1_ID=" + B1_ID;
            belrinia.WriteDB(A_2);
            // The lock makes both index cache removals happen together with respect to other
            // requests using Application state.
            base.Application.Lock();
            base.Application.Remove("BBS_index_0");
            base.Application.Remove("BBS_index_0_Ref");
            base.Application.UnLock();
            belrinia.Ref_NB(M1_1);
            belrinia.Auto_Clear("DY_BBS_");
            belrinia.Auto_Clear("ListBBS_TreeID_");
        }

        /// <summary>
        /// Subtracts the counts of the listed posts from their boards and from the site totals. The
        /// first pass collects each distinct board (B1_ID) of the posts. The second pass, per
        /// board, counts the listed posts in it and sums B6_3_2 + 1 for each. Example: IDs "5,7"
        /// both in board 3 with B6_3_2 of 2 and 0 give num2 = 2 and num = 3 + 1 = 4. That produces
        /// Write_UpDB(M1_1, "3", -2, -4), then B13_Up("1", -2) and B13_Up("2", -4).
        /// </summary>
        private void Del_Ref(string B6_ID)
        {
            string strText1 = "";
            string str;
            string ID;
            StringBuilder builder = new StringBuilder();
            int num6 = 0;
            int num = 0;
            int num2 = 0;
            int num3 = 0;
            string[] strArray = (B6_ID).Split(new char[] { ',' });
            int length = strArray.Length;
            int index = 0;
            while (index < length)
            {
                ID = strArray[index];
                if (ID != "")
                {
                    B6_3_Del(ID);
                    strText1 = B6_3_Read(ID, "B1_ID");
                    // A board ID is appended only when IsIN reports "N" for the list built so far,
                    // so each board appears once.
                    if (belrinia.IsIN(strText1, builder.ToString()) == "N")
                    {
                        builder.Append(strText1).Append(",");
                    }
                }
                index += 1;
            }
            // Removing the trailing comma keeps the split from producing a final empty board
            // entry.
            str = builder.ToString().TrimEnd(new char[] { ',' });
            builder.Length = 0;
            string[] strArray2 = (str).Split(new char[] { ',' });
            int num4 = 0;
            while (num4 < strArray2.Length)
            {
                num2 = 0;
                num = 0;
                strText1 = strArray2[num4];
                if (strText1 != "")
                {
                    int num5 = 0;
                    // Every listed post is re-read for each board, so the reads grow with boards ×
                    // posts.
                    while (num5 < length)
                    {
                        ID = strArray[num5];
                        if (ID != "")
                        {
                            str = B6_3_Read(ID, "B1_ID");
                            if (strText1 == str)
                            {
                                // Each post contributes its own B6_3_2 value plus one.
                                int num7 = Convert.ToInt32(B6_3_Read(ID, "B6_3_2")) + 1;
                                num2 += 1;
                                num6 += 1;
                                num += num7;
                                num3 += num7;
                            }
                        }
                        num5 += 1;
                    }
                    // Totals are passed negated so the board counters are reduced.
                    belrinia.Write_UpDB(M1_1, strText1, -1 * num2, -1 * num);
                }
                num4 += 1;
            }
            // num6 and num3 accumulate across all boards, giving site-wide decrements equal to the
            // sums of the per-board values.
            belrinia.B13_Up("1", num6 * -1);
            belrinia.B13_Up("2", num3 * -1);
        }

        /// <summary>
        /// Chooses the database path by SelSQL: "0" uses SqlClient, "1" uses OLE DB, and any other
        /// value does nothing.
        /// </summary>
        private void DelB9(string B6_ID)
        {
            switch (belrinia.SelSQL())
            {
                case "0":
                    this.DelB9_SQL(B6_ID);
                    break;

                case "1":
                    this.DelB9_MDB(B6_ID);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// For each post ID, reads the post's B5_TB suffix to pick its P_QZ_B5_ table. It selects
        /// every B5_ID row for that post and hands each one to DelFile_SQL together with the same
        /// suffix.
        /// </summary>
        private void DelB9_SQL(string B6_ID)
        {
            string A_2;
            string[] strArray = (B6_ID).Split(new char[] { ',' });
            SqlCommand command = null;
            SqlDataReader reader = null;
            int num2 = 0;
            while (num2 < strArray.Length)
            {
                string text5 = strArray[num2];
                if (text5 != "")
                {
                    string text3 = this.B6_3_Read(text5, "B5_TB");
                    // The table name has to be concatenated because SQL parameters cannot name a
                    // table; the post ID is bound as @B6_ID.
                    A_2 = "select B5_ID from P_QZ_B5_" + text3 + " where B6_ID=@B6_ID";
                    using (SqlConnection connection = new SqlConnection(belrinia.MySQL()))
                    {
                        command = new SqlCommand(A_2);
                        command.Parameters.Add(new SqlParameter("@B6_ID", text5));
                        command.Connection = connection;
                        command.Connection.Open();
                        // DelFile_SQL opens its own connection, so this reader can stay open while
                        // the nested lookups run.
                        reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            this.DelFile_SQL(text3, reader["B5_ID"].ToString());
                        }
                        command.Connection.Close();
                        connection.Close();
                    }
                }
                num2++;
            }
        }

        /// <summary>
        /// Selects the P_QZ_B9 rows that match both the entry ID and the table suffix, and passes
        /// each row's B9_1 value to belrinia.File_Del. Zero matching rows means no calls.
        /// </summary>
        private void DelFile_SQL(string B5_TB, string B5_ID)
        {
            string text2;
            string text = "select * from P_QZ_B9 where B5_ID=@B5_ID and B5_TB=@B5_TB";
            // The using block disposes the connection even if a read or File_Del throws; the
            // explicit Close calls cover only the normal path.
            using (SqlConnection connection = new SqlConnection(belrinia.MySQL()))
            {
                SqlCommand command = new SqlCommand(text);
                command.Parameters.Add(new SqlParameter("@B5_ID", B5_ID));
                command.Parameters.Add(new SqlParameter("@B5_TB", B5_TB));
                command.Connection = connection;
                command.Connection.Open();
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    text2 = reader["B9_1"].ToString();
                    belrinia.File_Del(text2);
                }
                command.Connection.Close();
                connection.Close();
            }
        }

        /// <summary>
        /// OLE DB counterpart of DelB9_SQL: it uses the same per-post table lookup and calls
        /// DelFile_MDB for each entry found.
        /// </summary>
        private void DelB9_MDB(string B6_ID)
        {
            string A_2;
            string[] strArray = (B6_ID).Split(new char[] { ',' });
            OleDbCommand command = null;
            OleDbDataReader reader = null;
            int num2 = 0;
            while (num2 < strArray.Length)
            {
                string text5 = strArray[num2];
                if (text5 != "")
                {
                    string text3 = this.B6_3_Read(text5, "B5_TB");
                    // OLE DB binds "?" placeholders by position, so the parameter name given below
                    // is not used for matching.
                    A_2 = "select B5_ID from P_QZ_B5_" + text3 + " where B6_ID=?";
                    using (OleDbConnection connection = new OleDbConnection(belrinia.MyMDB()))
                    {
                        command = new OleDbCommand(A_2);
                        command.Parameters.Add(new OleDbParameter("@B6_ID", text5));
                        command.Connection = connection;
                        command.Connection.Open();
                        reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            this.DelFile_MDB(text3, reader["B5_ID"].ToString());
                        }
                        command.Connection.Close();
                        connection.Close();
                    }
                }
                num2++;
            }
        }

        private void DelFile_MDB(string B5_TB, string B5_ID)
        {
            string text2;
            // The parameters must be added in the same order as the "?" marks: B5_ID first, then
            // B5_TB.
            string text = "select * from P_QZ_B9 where B5_ID=? and B5_TB=?";
            using (OleDbConnection connection = new OleDbConnection(belrinia.MyMDB()))
            {
                OleDbCommand command = new OleDbCommand(text);
                command.Parameters.Add(new OleDbParameter("@B5_ID", B5_ID));
                command.Parameters.Add(new OleDbParameter("@B5_TB", B5_TB));
                command.Connection = connection;
                command.Connection.Open();
                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    text2 = reader["B9_1"].ToString();
                    belrinia.File_Del(text2);
                }
                command.Connection.Close();
                connection.Close();
            }
        }

        /// <summary>
        /// Applies a score deduction to the author of each listed post. The amount is |setting 9_8|
        /// (default 2) plus |setting 9_9| (default 1). Example: 9_8 = "-5" and 9_9 empty give 5 + 1
        /// = 6 taken from U1_16, and U1_18 and U1_19 each drop by 1. A non-numeric setting makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private void Del_16(string B6_ID, string U1_1 = null)
        {
            string A_2;
            string str2;
            int num = 0;
            int num2 = 2;
            if (belrinia.GetSet("9_8") != "")
            {
                num2 = Convert.ToInt32(belrinia.GetSet("9_8"));
            }
            num = Math.Abs(num2);
            // num2 is reset so that the second setting has its own default of 1.
            num2 = 1;
            if (belrinia.GetSet("9_9") != "")
            {
                num2 = Convert.ToInt32(belrinia.GetSet("9_9"));
            }
            num += Math.Abs(num2);
            string[] strArray = (B6_ID).Split(new char[] { ',' });
            int num3 = 0;
            int length = strArray.Length;
            while (num3 < length)
            {
                string text3 = strArray[num3];
                // When U1_1 is supplied, every listed post is charged to that one user; otherwise
                // each post's own U1_1 is read.
                str2 = U1_1 ?? B6_3_Read(text3, "U1_1");
                belrinia.User_Read2(str2);
                int num4 = Convert.ToInt32(belrinia.User_Read(str2, "U1_16")) - num;
                int num5 = Convert.ToInt32(belrinia.User_Read(str2, "U1_18")) - 1;
                int num6 = Convert.ToInt32(belrinia.User_Read(str2, "U1_19")) - 1;
                // The new values go through User_Up2 and are also written straight to the P_QZ_U1
                // row.
                belrinia.User_Up2(str2, "U1_16", num4);
                belrinia.User_Up2(str2, "U1_18", num5);
                belrinia.User_Up2(str2, "U1_19", num6);
                A_2 = "update P_QZ_U1 set U1_16=" + num4 + ",U1_18=" + num5 + ",U1_19=" + num6 + " where U1_1='" + str2 + "'";
                belrinia.WriteDB(A_2);
                num3 += 1;
            }
        }

        /// <summary>
        /// Moves posts from source board T to target board ID. The post list comes from the B6_ID
        /// request field. Each moved post gets a P_QZ_SJ log row with SJ_1 '2' and SJ_2 '13', and
        /// its board is updated in P_QZ_B3 and through B6_3_Up.
        /// </summary>
        private void D1_3_3_3()
        {
            string text6;
            string text7;
            string strText = "";
            string str5;
            string strText2 = "";
            string strText3 = "";
            string strText4 = "";
            string strText5 = "";
            string[] strArray = new string[2];
            belrinia.IsReg(this.evvitor());
            strText4 = belrinia.cf("T");
            strText3 = belrinia.cf("B6_ID");
            strText2 = belrinia.cf("ID");
            if ((strText3 == "") || (strText2 == ""))
            {
                belrinia.GoTo(("MelreLix.aspx?A=D1_2&T=" + strText4), "移动失败！");
            }
            // The target board is concatenated unquoted into SQL, so only an all-digit value
            // continues past this point.
            if (!AllDigits(strText2))
            {
                belrinia.GoTo(("MelreLix.aspx?A=D1_2&T=" + strText4), "移动失败！");
                return;
            }
            if (belrinia.User_HY(this.LoginName, "") != "Y")
            {
                belrinia.GoTo(("MelreLix.aspx?A=D1_2&T=" + strText4), "很抱歉！您还没有登陆。");
            }
            int num = Convert.ToInt32(belrinia.User_Read(this.LoginName, "U1_14"));
            int num2 = Convert.ToInt32(belrinia.User_Read(this.LoginName, "U1_16"));
            int num3 = Convert.ToInt32(belrinia.User_Read(this.LoginName, "U1_18"));
            int num4 = Convert.ToInt32(belrinia.User_Read(this.LoginName, "U1_19"));
            // The move is allowed with the global A4/5 power ("Y") or with a board admin level of
            // at least 1 that NB_Admin reports for the source board.
            string str7 = belrinia.User_Power(this.LoginName, "A4", "5");
            int ed = 0;
            string str9 = "";
            belrinia.NB_Admin(this.LoginName, this.M1_1, strText4, ref str9, ref ed);
            if ((str7 != "Y") && (ed < 1))
            {
                belrinia.GoTo(("MelreLix.aspx?A=D1_2&T=" + strText4), "移动失败！权限不够！");
            }
            // Taken once, so every log row written in this request carries the same timestamp.
            DateTime now = DateTime.Now;
            string[] strArray2 = (strText3).Split(new char[] { ',' });
            int num5 = 0;
            int length = strArray2.Length;
            // With the global power, any all-digit post is moved regardless of its current board.
            // Otherwise a post moves only if its B6_7 is not "4" and it currently sits in the
            // source board T.
            if (str7 == "Y")
            {
                while (num5 < length)
                {
                    string text4 = strArray2[num5];
                    // Each post ID is concatenated unquoted into the statements below, so
                    // non-digit entries are skipped.
                    if (AllDigits(text4))
                    {
                        text6 = this.B6_3_Read(text4, "B5_TB");
                        // The log row's ID is the post's top-level entry (SubID '0') in its
                        // P_QZ_B5_ table.
                        strText = "select B5_ID from P_QZ_B5_" + text6 + " where SubID='0' and B6_ID=" + text4;
                        str5 = belrinia.GetDB(strText, "B5_ID");
                        // The log message names the source and target boards by their B1_1 values.
                        str9 = "从" + belrinia.NB_Get(this.M1_1, strText4, "B1_1");
                        str9 += "版块移入";
                        str9 += belrinia.NB_Get(this.M1_1, strText2, "B1_1");
                        str9 += "版";
                        strText = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values(";
                        strText = strText + str5 + ",'2','13','" + this.LoginName + "','" + now + "','" + str9 + "')";
                        belrinia.WriteDB(strText);
                        strText = ("update P_QZ_B3 set B1_ID=" + strText2) + " where B6_ID=" + text4;
                        belrinia.WriteDB(strText);
                        // The board change is applied both to the P_QZ_B3 row above and through
                        // B6_3_Up, and then B6_3_Ref is called for the post.
                        this.B6_3_Up(text4, "B1_ID", strText2, "Y");
                        this.B6_3_Ref(text4);
                    }
                    num5 += 1;
                }
            }
            else
            {
                strArray = (strText3).Split(new char[] { ',' });
                int num7 = 0;
                while (num7 < strArray.Length)
                {
                    strText5 = strArray[num7];
                    if (!AllDigits(strText5))
                    {
                        num7 += 1;
                        continue;
                    }
                    text7 = this.B6_3_Read(strText5, "B6_7");
                    if (text7 != "4" && this.B6_3_Read(strText5, "B1_ID") == strText4)
                    {
                        text6 = this.B6_3_Read(strText5, "B5_TB");
                        str9 = "从" + belrinia.NB_Get(this.M1_1, strText4, "B1_1");
                        str9 += "版块移入";
                        str9 += belrinia.NB_Get(this.M1_1, strText2, "B1_1");
                        str9 += "版";
                        strText = "select B5_ID from P_QZ_B5_" + text6 + " where SubID='0' and B6_ID=" + strText5;
                        str5 = belrinia.GetDB(strText, "B5_ID");
                        strText = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values(";
                        strText = strText + str5 + ",'2','13','" + this.LoginName + "','" + now + "','" + str9 + "')";
                        belrinia.WriteDB(strText);
                        strText = ("update P_QZ_B3 set B1_ID=" + strText2) + " where B6_ID=" + strText5;
                        belrinia.WriteDB(strText);
                        this.B6_3_Up(strText5, "B1_ID", strText2, "Y");
                        this.B6_3_Ref(strText5);
                    }
                    num7 += 1;
                }
            }
            // Both the source and target board lists are refreshed before redirecting to the
            // target board.
            this.Ref_ListBBS(strText4);
            this.Ref_ListBBS(strText2);
            this.Ref_ListZD();
            belrinia.GoTo(("MelreLix.aspx?A=D1_2&T=" + strText2));
        }

        /// <summary>
        /// Renders the move form from template "19" (M1_5). It fills the post ID, board ID, shared
        /// menu code, tree navigation and the radio-button board tree into the template's
        /// placeholders, then writes the page header, the result and the footer.
        /// </summary>
        private void D1_3_3_Move(string TreeID, string B6_ID)
        {
            this.web_head("19");
            string text = belrinia.NB_Get(this.M1_1, TreeID, "B1_1");
            StringBuilder builder = new StringBuilder();
            builder.Append(belrinia.ReadMB(this.M1_1, "19", "M1_5"));
            builder.Replace("<!--贴子编号-->", B6_ID);
            builder.Replace("<!--分类编号-->", TreeID);
            builder.Replace("<!--区公用代码-->", this.MB_Menu);
            builder.Replace("<!--树形导航-->", belrinia.NB_List(this.M1_1, TreeID, this.LoginName));
            builder.Replace("<!--分类树列-->", this.D1_3_3_MoveTree(TreeID, B6_ID));
            base.Response.Write(builder);
            this.JsMenu(this.LoginName);
            this.web_end();
        }

        /// <summary>
        /// Builds the radio list of destination boards. Top-level boards (cached SubID "0") with
        /// B1_4 "Y" and a B_8 value other than "Y" are listed, each followed by its child boards.
        /// Board fields come from Application entries named NB_Read_{id}_{field}, and a missing
        /// entry counts as "".
        /// </summary>
        private string D1_3_3_MoveTree(string TreeID, string B6_ID)
        {
            object objectValue;
            string text = "";
            string text2 = "";
            string s = "";
            string text4 = "";
            string text5 = "";
            string text6;
            string[] strArray = (belrinia.NB_All_ID(this.M1_1)).Split(new char[] { ',' });
            StringBuilder builder = new StringBuilder();
            int index = 0;
            while (index < strArray.Length)
            {
                text6 = strArray[index];
                objectValue = base.Application["NB_Read_" + text6 + "_B1_1"];
                if (objectValue != null)
                {
                    text = objectValue.ToString();
                }
                else
                {
                    text = "";
                }
                objectValue = base.Application["NB_Read_" + text6 + "_B1_4"];
                if (objectValue != null)
                {
                    text2 = objectValue.ToString();
                }
                else
                {
                    text2 = "";
                }
                objectValue = base.Application["NB_Read_" + text6 + "_SubID"];
                if (objectValue != null)
                {
                    s = objectValue.ToString();
                }
                else
                {
                    s = "";
                }
                belrinia.NBT_Get(text6, "B_8", ref text4, ref text5);
                if ((s == "0") && (text2 == "Y") && (text4 != "Y"))
                {
                    builder.Append("<input type=radio name=ID value='" + text6 + "'><img align=absmiddle src=bbs/img/line_0.gif>" + text + "<br>");
                    // Children start at indent width 0, and MoveTree2 adds 16 on entering each
                    // level.
                    builder.Append(this.D1_3_3_MoveTree2(text6, 0, TreeID));
                }
                index++;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Recursively lists boards whose cached SubID equals ID and whose B1_4 is "Y". Each match
        /// is followed by its own children. The B_8 check is applied only at the top level.
        /// Recursion stops at a board with no listed children.
        /// </summary>
        private string D1_3_3_MoveTree2(string ID, int W, string TreeID)
        {
            object objectValue;
            string text2;
            string text3;
            string s = "";
            string text5 = "";
            int num = 0;
            string[] strArray = (belrinia.NB_All_ID(this.M1_1)).Split(new char[] { ',' });
            StringBuilder builder = new StringBuilder();
            int index = 0;
            while (index < strArray.Length)
            {
                text2 = strArray[index];
                objectValue = base.Application["NB_Read_" + text2 + "_B1_1"];
                if (objectValue != null)
                {
                    s = objectValue.ToString();
                }
                else
                {
                    s = "";
                }
                objectValue = base.Application["NB_Read_" + text2 + "_B1_4"];
                if (objectValue != null)
                {
                    text5 = objectValue.ToString();
                }
                else
                {
                    text5 = "";
                }
                objectValue = base.Application["NB_Read_" + text2 + "_SubID"];
                if (objectValue != null)
                {
                    text3 = objectValue.ToString();
                }
                else
                {
                    text3 = "";
                }
                if ((text3 == ID) && (text5 == "Y"))
                {
                    // W grows by 16 only once per call, on its first match, so all siblings share
                    // one indent. Example: first-level children get a 16-pixel spacer and their
                    // children 32.
                    if (num < 1)
                    {
                        W += 0x10;
                        num++;
                    }
                    builder.Append("<input type=radio name=ID value='" + text2 + "'><img src=img/temp.gif width=" + W + " height=1><img align=absmiddle src=bbs/img/line_1.gif>" + s + "<br>");
                    builder.Append(this.D1_3_3_MoveTree2(text2, W, TreeID));
                }
                index++;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Records a poll vote. ID is the poll's B5 entry, TD the post that names its table, and TP
        /// the chosen option values. B6_25 stores votes as "option,user|" entries. With B6_4 "1" a
        /// user may choose several options, each at most once. Otherwise any earlier vote by the
        /// user blocks the whole submission. When nothing is added the user gets an "already voted"
        /// message.
        /// </summary>
        private void D1_3_4()
        {
            string A_2 = "";
            string Sel = "N";
            string text4;
            string str2;
            string str3;
            string str5;
            string str6;
            string str7;
            belrinia.IsReg(this.evvitor());
            str3 = belrinia.cf("ID");
            str6 = belrinia.cf("TD");
            string sQL = this.B6_3_Read(str6, "B5_TB");
            str5 = belrinia.cf("TP");
            if (str5 == "")
            {
                belrinia.GoTo(("MelreLix.aspx?A=D1_4&TD=" + str6), "请选择投票！");
            }
            // The entry ID is concatenated unquoted into SQL, so only an all-digit value
            // continues.
            if (!AllDigits(str3))
            {
                belrinia.GoTo(("MelreLix.aspx?A=D1_4&TD=" + str6), "投票失败！");
                return;
            }
            StringBuilder builder = new StringBuilder();
            string[] strArray = new string[] { "", "" };
            A_2 = "select B6_4,B6_25 from P_QZ_B5_" + sQL + " where B5_ID=" + str3;
            belrinia.GetDB2(A_2, "B6_4,B6_25", ref strArray);
            text4 = strArray[0].ToString();
            str7 = strArray[1].ToString();
            builder.Append(str7);
            string[] strArray2 = (str5).Split(new char[] { ',' });
            int num = 0;
            int length = strArray2.Length;
            int index = 0;
            if (text4 == "1")
            {
                while (index < length)
                {
                    str2 = strArray2[index] + "," + this.LoginName;
                    // Prefixing "|" lets the first stored entry match as well. Example: B6_25
                    // "2,x|", user x and TP "1" give a search for "|1,x|" in "|2,x|", which fails,
                    // so "1,x|" is appended.
                    if (("|" + str7).IndexOf("|" + str2 + "|") < 0)
                    {
                        builder.Append(str2).Append("|");
                        Sel = "Y";
                    }
                    index += 1;
                }
            }
            else
            {
                while (num < length)
                {
                    str2 = strArray2[num] + "," + this.LoginName;
                    // The second test rejects the option if any stored entry ends with ",user|",
                    // meaning the user already voted in a single-choice poll.
                    if ((("|" + str7).IndexOf("|" + str2 + "|") < 0) && (str7.IndexOf("," + this.LoginName + "|") < 0))
                    {
                        builder.Append(str2).Append("|");
                        Sel = "Y";
                    }
                    num += 1;
                }
            }
            if (Sel == "Y")
            {
                // Quotes are doubled because the vote list is embedded in a quoted SQL literal.
                A_2 = "update P_QZ_B5_" + sQL + " set B6_25='" + builder.ToString().Replace("'", "''") + "' where B5_ID=" + str3;
                belrinia.WriteDB(A_2);
                belrinia.GoTo("MelreLix.aspx?A=D1_4&TD=" + str6);
            }
            else
            {
                belrinia.GoTo(("MelreLix.aspx?A=D1_4&TD=" + str6), "投票失败！你已经投过票了！");
            }
        }

        /// <summary>
        /// Returns true only for a non-empty string made entirely of ASCII '0'–'9'. Null, "", "-1"
        /// and " 5" return false, and there is no length limit, so "99999999999" passes even though
        /// it does not fit an int.
        /// </summary>
        private static bool AllDigits(string s)
        {
            if ((s == null) || (s.Length == 0))
            {
                return false;
            }
            foreach (char c in s)
            {
                if ((c < '0') || (c > '9'))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Applies a moderator action chosen by Sel to entry TD of post ID. Actions 1–4 change the
        /// entry author's U1_16 score, log the change to P_QZ_SJ and set B6_20 '1'. Action 12 sets
        /// B6_19 to '1', 12_1 sets it to '2', and 13 clears it. Any other Sel value does nothing.
        /// Response.End stops the request after each alert, so a refused check ends processing.
        /// </summary>
        private void D1_3_5()
        {
            if (belrinia.User_HY(this.LoginName, "") != "Y")
            {
                base.Response.Write("<script>alert('很抱歉！您还没有登陆。');</script>");
                base.Response.End();
            }
            string A_2 = "";
            string B15 = belrinia.User_Read(this.LoginName, "U1_34");
            string strText = belrinia.ckw2("Sel");
            string str2 = belrinia.ckw2("TD");
            string strText2 = belrinia.ckw2("ID");
            if (str2 == "" || strText == "")
            {
                base.Response.Write("<script>alert('很抱歉！系统拒绝这种操作。');</script>");
                base.Response.End();
            }
            string str4 = this.B6_3_Read(strText2, "B5_TB");
            string str10 = this.B6_3_Read(strText2, "B1_ID");
            string power = belrinia.User_Power(this.LoginName, "A4", "5");
            int adminok = 0;
            string b10 = "";
            // NB_Admin reports the user's admin level for the entry's board; a level of at least 1
            // grants the actions below.
            belrinia.NB_Admin(this.LoginName, this.M1_1, str10, ref b10, ref adminok);
            int num6 = Convert.ToInt32(belrinia.User_Read(this.LoginName, "U1_16"));
            DateTime sJ_5 = DateTime.Now;
            int num = 10;
            int num2 = 10;
            int num3 = 30;
            int num4 = 10;
            string str;
            if ((str = strText) == "1")
            {
                // Refused only when all three grants fail: the global A4/5 power is "N", there is
                // no board admin level, and B15_Power for the user's U1_34 value returns "N" for
                // code "7".
                if (((power == "N") && (adminok < 1)) && (belrinia.B15_Power(this.LoginName, B15, "7") == "N"))
                {
                    base.Response.Write("<script>alert('权限不够！');</script>");
                    base.Response.End();
                }
                // Reward amount comes from setting "7" and defaults to 10. A non-numeric value
                // makes Convert.ToInt32 throw.
                b10 = belrinia.GetSet("7");
                if (b10 != "")
                {
                    num = Convert.ToInt32(b10);
                }
                // The TD value passed alongside the statement supplies its @p0 placeholder; the
                // table suffix is concatenated.
                A_2 = "select U1_1 from P_QZ_B5_" + str4 + "  where B5_ID=@p0";
                string str11 = belrinia.GetDB(A_2, "U1_1", str2);
                belrinia.User_Read2(str11);
                int integer = Convert.ToInt32(belrinia.User_Read(str11, "U1_16")) + num;
                belrinia.User_Up(str11, "U1_16", integer);
                b10 = "获得<font color=red>奖励<b>" + num + "分</b></font>";
                A_2 = ("insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values(@p0,'2','12','" + this.LoginName + "','") + sJ_5 + "','" + b10 + "')";
                belrinia.Exec(A_2, str2);
                A_2 = "update P_QZ_B5_" + str4 + " set B6_20='1' where B5_ID=@p0";
                belrinia.Exec(A_2, str2);
                base.Response.Write("<script>alert('操作成功！');parent.location.reload()</script>");
                base.Response.End();
            }
            else if (str == "2")
            {
                if (((power == "N") && (adminok < 1)) && (belrinia.B15_Power(this.LoginName, B15, "7") == "N"))
                {
                    base.Response.Write("<script>alert('权限不够！');</script>");
                    base.Response.End();
                }
                // b10 first holds the setting ("8", penalty with default 10) and is then reused
                // for the log text.
                if ((b10 = belrinia.GetSet("8")) != "")
                {
                    num2 = Convert.ToInt32(b10);
                }
                A_2 = "select U1_1 from P_QZ_B5_" + str4 + "  where B5_ID=@p0";
                string str12 = belrinia.GetDB(A_2, "U1_1", str2);
                belrinia.User_Read2(str12);
                int num8 = Convert.ToInt32(belrinia.User_Read(str12, "U1_16")) - num2;
                belrinia.User_Up(str12, "U1_16", num8);
                b10 = "得到<font color=green>惩罚<b>" + num2 + "分</b></font>";
                A_2 = ("insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values(@p0,'2','12','" + this.LoginName + "','") + sJ_5 + "','" + b10 + "')";
                belrinia.Exec(A_2, str2);
                A_2 = "update P_QZ_B5_" + str4 + " set B6_20='1' where B5_ID=@p0";
                belrinia.Exec(A_2, str2);
                base.Response.Write("<script>alert('操作成功！');parent.location.reload()</script>");
                base.Response.End();
            }
            else if ((str == "3") || (str == "4"))
            {
                if (((power == "N") && (adminok < 1)) && (belrinia.B15_Power(this.LoginName, B15, "7") == "N"))
                {
                    base.Response.Write("<script>alert('权限不够！');</script>");
                    base.Response.End();
                }
                // Action 3 reads setting 9_10 (default 30) and action 4 reads 9_11 (default 10).
                if ((str == "3") && ((b10 = belrinia.GetSet("9_10")) != ""))
                {
                    num3 = Convert.ToInt32(b10);
                }
                if ((str == "4") && ((b10 = belrinia.GetSet("9_11")) != ""))
                {
                    num4 = Convert.ToInt32(b10);
                }
                A_2 = "select U1_1 from P_QZ_B5_" + str4 + "  where B5_ID=@p0";
                string str13 = belrinia.GetDB(A_2, "U1_1", str2);
                belrinia.User_Read2(str13);
                int num10 = Convert.ToInt32(belrinia.User_Read(str13, "U1_16")) + num3;
                // Both totals start from the same U1_16 read, and only the one matching Sel is
                // stored.
                int num11 = Convert.ToInt32(belrinia.User_Read(str13, "U1_16")) + num4;
                if (str == "3")
                {
                    belrinia.User_Up(str13, "U1_16", num10);
                    b10 = "获得<font color=red>精华奖<b>" + num3 + "分</b></font>";
                    // Action 3 logs with SJ_2 '7' and action 4 with '8'; actions 1 and 2 use '12'.
                    A_2 = ("insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values(@p0,'2','7','" + this.LoginName + "','") + sJ_5 + "','" + b10 + "')";
                    belrinia.Exec(A_2, str2);
                }
                else
                {
                    belrinia.User_Up(str13, "U1_16", num11);
                    b10 = "获得<font color=red>推荐奖<b>" + num4 + "分</b></font>";
                    A_2 = ("insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values(@p0,'2','8','" + this.LoginName + "','") + sJ_5 + "','" + b10 + "')";
                    belrinia.Exec(A_2, str2);
                }
                A_2 = "update P_QZ_B5_" + str4 + " set B6_20='1' where B5_ID=@p0";
                belrinia.Exec(A_2, str2);
                base.Response.Write("<script>alert('操作成功！');parent.location.reload()</script>");
                base.Response.End();
            }
            else if (str == "12")
            {
                // Flag actions 12 and 12_1 check B15_Power with code "12"; the clear action 13
                // uses code "13".
                if (((power == "N") && (adminok < 1)) && (belrinia.B15_Power(this.LoginName, B15, "12") == "N"))
                {
                    base.Response.Write("<script>alert('权限不够！');</script>");
                    base.Response.End();
                }
                A_2 = "update P_QZ_B5_" + str4 + " set B6_19='1' where B5_ID=@p0";
                belrinia.Exec(A_2, str2);
                base.Response.Write("<script>alert('操作成功！');parent.location.reload()</script>");
                base.Response.End();
            }
            else if (str == "12_1")
            {
                if (((power == "N") && (adminok < 1)) && (belrinia.B15_Power(this.LoginName, B15, "12") == "N"))
                {
                    base.Response.Write("<script>alert('权限不够！');</script>");
                    base.Response.End();
                }
                A_2 = "update P_QZ_B5_" + str4 + " set B6_19='2' where B5_ID=@p0";
                belrinia.Exec(A_2, str2);
                base.Response.Write("<script>alert('操作成功！');parent.location.reload()</script>");
                base.Response.End();
            }
            else if (str == "13")
            {
                if (((power == "N") && (adminok < 1)) && (belrinia.B15_Power(this.LoginName, B15, "13") == "N"))
                {
                    base.Response.Write("<script>alert('权限不够！');</script>");
                    base.Response.End();
                }
                A_2 = "update P_QZ_B5_" + str4 + " set B6_19='' where B5_ID=@p0";
                belrinia.Exec(A_2, str2);
                base.Response.Write("<script>alert('操作成功！');parent.location.reload()</script>");
                base.Response.End();
            }
        }
    }
}

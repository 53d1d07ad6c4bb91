/*
 * Renders the admin review page for one forum post and builds the JavaScript snippets
 * (`document.write` calls) that other pages use to embed forum post lists. D2_4 loads one post
 * from a suffixed P_QZ_B5_ table, checks board power, and writes Pass and Delete links that all
 * point to the D2_3 action. DYJH and DY turn request parameters into a "top N" query on P_QZ_B3.
 * They cache the rendered script in Application state under a key built from those parameters, and
 * on a miss call the SqlClient or OLE DB renderer chosen by pnx.SelSQL. Both methods share the key
 * registry "DY_BBS_ID" and the sweep time "DY_BBS_Ref". DYBAN hands its parameters straight to
 * pnx.DY_BAN without caching, New_HS recounts a board's posts, and evvitor turns the current time
 * into a dash-separated number code.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Text.RegularExpressions;
using System.Text;
using System.Data.SqlClient;
using System.Data.OleDb;

using AspxOS_Tools;
using System.Collections.Generic;
namespace MelreLix
{
	public partial class MelreLix : System.Web.UI.Page
	{
        /// <summary>
        /// Server.Execute runs TeldeLix.aspx inside this request and inserts its output at the
        /// current point of the response. That is why D2_4 calls this first, before writing any of
        /// its own tables.
        /// </summary>
        private void Banner_Admin()//后台标题：由后台 TeldeLix 输出
        {
            Server.Execute("TeldeLix.aspx?A=Banner_Admin");
        }

        /// <summary>
        /// Reads TD (post id), TB (table suffix) and ID (row id) from the request and loads that
        /// row's display fields. It then finds the post's board for the power check and writes the
        /// title, optional attachment, body and action links for B6_7 states "5" and "0".
        /// </summary>
        private void D2_4()
        {
            Banner_Admin();

            // The ten slots are cleared to "" so that any slot GetDB2 leaves untouched still gives
            // an empty string to the ToString calls below. Only indexes 0 to 8 are used.
            string[] ArrDB = new string[10];
            int ArrI = 0;
            for (ArrI = 0; ArrI < 10; ArrI++)
            {
                ArrDB[ArrI] = "";
            }
            string Select_Str;
            string TD = pnx.ckw2("TD");
            string B6_14;
            string B6_15;
            string B6_17;
            string B6_4;
            string SubID;
            string B6_7;
            string B6_21;
            string B6_25;
            string B6_24;
            string B1_ID;
            string Table = pnx.ckw2("TB");
            string SaveId = pnx.ckw2("ID");
            // Each pattern uses `*`, so an empty value also matches and passes through as empty. A
            // value with any other character is cleared to "", e.g. TD=12a becomes "".
            if (!Regex.IsMatch(TD ?? "", "^\\d*$"))
            {
                TD = "";
            }
            // Table becomes part of a table name, so only word characters are kept; e.g. TB=3
            // makes the query read from P_QZ_B5_3.
            if (!Regex.IsMatch(Table ?? "", "^\\w*$"))
            {
                Table = "";
            }
            if (!Regex.IsMatch(SaveId ?? "", "^\\d*$"))
            {
                SaveId = "";
            }
            // The row is found by B5_ID in the suffixed table, but the fields asked for below are
            // B6_ columns of that row.
            Select_Str = "select * from P_QZ_B5_" + Table + " where B5_ID=" + SaveId;
            // GetDB2 fills ArrDB in the order of this field list: B6_14 goes to [0], B6_15 to [1],
            // and so on through B6_24 in [8].
            pnx.GetDB2(Select_Str, "B6_14,B6_15,B6_17,B6_4,SubID,B6_7,B6_21,B6_25,B6_24", ref ArrDB);
            // The title B6_14 goes through pnx.ubb2 while the other text fields use pnx.ubb. The
            // two flag fields at [7] and [8] are kept as raw strings because they are passed on as
            // switches, not shown.
            B6_14 = pnx.ubb2(ArrDB[0].ToString());
            B6_15 = pnx.ubb(ArrDB[1].ToString());
            B6_17 = pnx.ubb(ArrDB[2].ToString());
            B6_4 = pnx.ubb(ArrDB[3].ToString());
            SubID = pnx.ubb(ArrDB[4].ToString());
            B6_7 = pnx.ubb(ArrDB[5].ToString());
            B6_21 = pnx.ubb(ArrDB[6].ToString());
            B6_25 = ArrDB[7].ToString();//内容是否允许UBB
            B6_24 = ArrDB[8].ToString();//内容是是否允许HTML
            // B1_ID is the board of post TD, taken from P_QZ_B3. It feeds the power check and the
            // T= value of every action link written below.
            Select_Str = "select B1_ID from P_QZ_B3 where B6_ID=" + TD;
            B1_ID = pnx.GetDB(Select_Str, "B1_ID");
            // The power check runs with the board id before the empty-TD test and before any
            // review markup is written.
            Get_D2_5_Power(B1_ID);
            // With no valid post id, pnx.GoTo is called with the D2_5 list page and a message.
            // Whether the method goes on after that depends on GoTo.
            if (TD == "")
            {
                pnx.GoTo("MelreLix.aspx?A=D2_5", "请选择贴子！");
            }
            pnx.JsSetPicW("570");

            // B6_7 picks the heading: "5" writes the posting-review heading and "0" the
            // recycle-bin heading. Any other value writes neither, and the Pass links below only
            // appear for "5".
            if (B6_7 == "5")
            {
                Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：论坛发贴审核管理</td></tr></table>");
            }
            if (B6_7 == "0")
            {
                Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：论坛回收站管理</td></tr></table>");
            }
            Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
            Response.Write("<td align=center>");
            Response.Write("<table cellSpacing=2 cellPadding=2 width=98%>");
            Response.Write("<tr>");
            Response.Write("<td align=center colspan=8 height=68>--== 审 阅 贴 子 ==--</td>");
            Response.Write("</tr>");
            Response.Write("<tr bgcolor=#f0f0f0>");
            Response.Write("<td><div align=right>");
            // Each action link carries T=board and Sel=Pass or Sel=15, and packs three values into
            // B6_ID joined by '|' in the order post id, table suffix, row id. For example, TD=7,
            // TB=3 and ID=42 give B6_ID=7|3|42.
            if (B6_7 == "5")
            {
                Response.Write("[ <a href=melrelix.aspx?A=D2_3&T=" + B1_ID + "&Sel=Pass&B6_ID=" + TD + "|" + Table + "|" + SaveId + ">通过</a> ]&nbsp;&nbsp;&nbsp;&nbsp;");
            }
            // The Delete link is written for every B6_7 value, unlike Pass.
            Response.Write("[ <a href=melrelix.aspx?A=D2_3&T=" + B1_ID + "&Sel=15&B6_ID=" + TD + "|" + Table + "|" + SaveId + ">删除</a> ]");
            Response.Write("</div><center><b>");
            Response.Write(B6_14);
            Response.Write("</center></b>");
            Response.Write("<hr width=30%>");
            // LookTP is called only when B6_21 is non-empty. It gets B6_4, B6_21, the UBB flag
            // B6_25, the row id and the post id, and its returned string is written as is.
            if (B6_21 != "")
            {
                Response.Write(LookTP(B6_4, B6_21, B6_25, SaveId,TD));
            }
            Response.Write("<br><br>");
            Response.Write(B6_15);
            Response.Write("<div align=right>");
            // This repeats the link bar from above the title under the same B6_7 conditions, so
            // both copies must be kept in step when the links change.
            if (B6_7 == "5")
            {
                Response.Write("[ <a href=melrelix.aspx?A=D2_3&T=" + B1_ID + "&Sel=Pass&B6_ID=" + TD + "|" + Table + "|" + SaveId + ">通过</a> ]&nbsp;&nbsp;&nbsp;&nbsp;");
            }
            Response.Write("[ <a href=melrelix.aspx?A=D2_3&T=" + B1_ID + "&Sel=15&B6_ID=" + TD + "|" + Table + "|" + SaveId + ">删除</a> ]");
            Response.Write("</div>");
            Response.Write("</td></tr></table>");
            Response.Write("<br><br>");
        }







        /// <summary>
        /// Counts the P_QZ_B2 rows of board B1_ID whose B6_7 is '5' (the same status D2_4 treats as
        /// awaiting review) and stores that count, quoted, in B1_13 of the board's P_QZ_B1 row.
        /// After the write it calls pnx.Ref_NB("B").
        /// </summary>
        private void New_HS(string B1_ID)
        { 
            //更新主题贴
            string SQLStr = "select count(*) as c from P_QZ_B2 where B1_ID=" + B1_ID + " and B6_7='5'";
            // GetMaxDB returns the single count value as a string, which is put straight into the
            // update as a quoted literal.
            string YS_HS = pnx.GetMaxDB(SQLStr);
            SQLStr = "update P_QZ_B1 set B1_13='" + YS_HS + "' where B1_ID=" + B1_ID;
            pnx.WriteDB(SQLStr);
            pnx.Ref_NB("B");
        
        }


        /// <summary>
        /// Writes one `document.write` statement whose text comes entirely from pnx.DY_BAN. Unlike
        /// DYJH and DY it keeps no Application cache, so every request rebuilds the output.
        /// </summary>
        private void DYBAN()
        {
            string YP_LeiMu;
            string YP_Ban;
            string YP_Word;
            string YP_Target;
            string YP_DY_BT;
            string YP_URL;
            string YP_LeiMuID = "";
            // The defaults are one column per row and 20 title characters, and they are kept when
            // td or word are empty. Non-numeric td or word values make Convert.ToInt32 throw a
            // FormatException instead of falling back.
            int YP_TDK = 1;
            int YP_Wordk = 20;

            string ico;
            ico = pnx.ck("ico");
            YP_Ban = pnx.ck("ban");
            YP_Word = pnx.ck("word");
            YP_LeiMu = pnx.ck("td");
            YP_Target = pnx.ck("target");
            YP_DY_BT = pnx.ck("dy_bt");
            YP_URL = pnx.ckw2("URL");

            // With a ban value the id list comes from the board's sub-ids via NB_SubID. Without
            // one it comes from NB_All_ID, which covers all boards.
            if (YP_Ban != "")
            {
                YP_LeiMuID = pnx.NB_SubID(M1_1,YP_Ban);
            }
            else
            { 
                YP_LeiMuID = pnx.NB_All_ID(M1_1);
            }
            if (ico != "")
            {
                // The icon path is attribute-encoded and placed in a single-quoted src. The tag is
                // later written into a double-quoted script string, so it must not contain raw
                // double quotes.
                ico = "<img src='" + HttpUtility.HtmlAttributeEncode(ico) + "' border=0 align=absmiddle> ";
            }
            // Only "1" opens links in a new window; any other value, empty included, gives
            // "_self".
            if (YP_Target == "1")
            {
                YP_Target = "_blank";
            }
            else
            {
                YP_Target = "_self";
            }
            if (YP_LeiMu != "")
            {
                YP_TDK = Convert.ToInt32(YP_LeiMu);
            }
            if (YP_Word != "")
            {
                YP_Wordk = Convert.ToInt32(YP_Word);
            }
            // DY_BAN's result sits directly inside a double-quoted JavaScript literal. It must
            // therefore already have its double quotes escaped, as DY_JH_SQL does for its own
            // markup.
            Response.Write("document.write(\"" + pnx.DY_BAN(M1_1,YP_Target, YP_DY_BT, YP_LeiMuID, ico, YP_URL, YP_TDK, YP_Wordk) + "\");");
        }
        /// <summary>
        /// Lists up to num posts from P_QZ_B3 filtered on B6_10 (the sel value), optionally limited
        /// to one board and its sub-boards. The rendered script is cached in Application per
        /// parameter set and the cached entry is written out.
        /// </summary>
        private void DYJH()
        {
            string Str = "";
            string YP_LeiMu;
            string YP_Ban;
            string YP_Word;
            string YP_Sel;
            string YP_Num;
            string YP_Target;
            string YP_DY_BT;
            string YP_Name;
            string YP_NameBan;
            string YP_URL;
            string YP_IMG;
            string YP_LeiMuID="";
            int YP_TDK = 1;
            int YP_Wordk = 20;
            int YP_NumK;
            YP_IMG = pnx.ck("ico");
            YP_Ban = pnx.ck("ban");
            YP_Word = pnx.ck("word");
            YP_Sel = pnx.ck("sel");
            // sel is placed inside a quoted SQL literal, so each single quote is doubled; e.g. a'b
            // becomes a''b.
            if (YP_Sel != null)
            {
                YP_Sel = YP_Sel.Replace("'", "''");
            }
            YP_LeiMu = pnx.ck("td");
            YP_Num = pnx.ck("num");
            YP_Target = pnx.ck("target");
            YP_DY_BT = pnx.ck("dy_bt");
            YP_Name = pnx.ck("name");
            YP_NameBan = pnx.ck("nameban");
            YP_URL = pnx.ckw2("URL");
            // ban decides between the all-boards and the one-board queries below and is also
            // passed on, so anything other than digits is cleared to "".
            if (!Regex.IsMatch(YP_Ban ?? "", "^\\d*$"))
            {
                YP_Ban = "";
            }
            if (YP_IMG != "")
            {
                YP_IMG = "<img src='" + HttpUtility.HtmlAttributeEncode(YP_IMG) + "' border=0 align=absmiddle> ";
            }
            if (YP_Target == "1")
            {
                YP_Target = "_blank";
            }
            else
            {
                YP_Target = "_self";
            }
            // Empty or non-integer num falls back to "10". The string itself, not the parsed
            // number, goes into "top", so num=25 gives "top 25" and num=abc gives "top 10".
            if (YP_Num == "" || !int.TryParse(YP_Num, out YP_NumK))
            {
                YP_Num = "10";
            }
            if (YP_LeiMu != "")
            {
                YP_TDK = Convert.ToInt32(YP_LeiMu);
            }
            if (YP_Word != "")
            {
                YP_Wordk = Convert.ToInt32(YP_Word);
            }
            // There are four query shapes. Without a board: any non-empty B6_10, or B6_10 equal to
            // sel, ordered by B6_2 descending. With a board: B6_10 of '1' or '2', or B6_10 equal
            // to sel, within the NB_SubID list, ordered by B6_ID descending.
            if (YP_Ban == "")
            {
                if (YP_Sel == "")
                {
                    Str = "select top " + YP_Num + " * from P_QZ_B3 where B6_10<>'' order by B6_2 Desc";
                }
                else
                {
                    Str = "select top " + YP_Num + " * from P_QZ_B3 where B6_10='" + YP_Sel + "' order by B6_2 Desc";
                }
            }
            else
            {
                YP_LeiMuID = pnx.NB_SubID(M1_1, YP_Ban);
                if (YP_Sel == "")
                {
                    Str = "select top " + YP_Num + " * from P_QZ_B3 where (B6_10='1' or B6_10='2') and B1_ID in(" + YP_LeiMuID + ") order by B6_ID Desc";
                }
                else
                {
                    Str = "select top " + YP_Num + " * from P_QZ_B3 where B6_10='" + YP_Sel + "' and B1_ID in(" + YP_LeiMuID + ") order by B6_ID Desc";
                }
            }

            if (Str == "")
            {
                Response.End();
            }

            string All_ID = "";

            //调用模块
            StringBuilder SqlStr = new StringBuilder();
            // MS and MS2 start at 100 minutes, so a missing timestamp counts as stale in the
            // per-key test further down.
            DateTime TimeN1 = DateTime.Now;
            DateTime TimeN2 = TimeN1;
            double MS = 100d;
            double MS2 = 100d;

            // The cache key joins the raw ban, word, td, sel and num values; e.g. ban=3, word=20,
            // td=2, sel=1, num=10 give DY_BBS_JH_3_20_2_1_10. The script is kept under "_Htm" and
            // its build time under "_Ref".
            string ID = "DY_BBS_JH_" + YP_Ban + "_" + YP_Word + "_" + YP_LeiMu + "_" + YP_Sel + "_" + YP_Num;
            string Key_htm = ID + "_Htm";
            string Key_Ref = ID + "_Ref";

            // "DY_BBS_ID" is a comma-separated registry of cache keys, and "DY_BBS_Ref" the time
            // of the last sweep. DY reads and writes the same two entries, so a sweep run by
            // either method covers both methods' keys.
            if (base.Application["DY_BBS_ID"] != null)
            {
                All_ID = base.Application["DY_BBS_ID"].ToString();
            }
            if (base.Application["DY_BBS_Ref"] != null)
            {
                TimeN2 = Convert.ToDateTime(base.Application["DY_BBS_Ref"].ToString());
            }
            // When "DY_BBS_Ref" is absent, TimeN2 is still equal to TimeN1, so MS2 is 0 and no
            // sweep runs on this call.
            MS2 = (TimeN1 - TimeN2).TotalMinutes;
            // Once more than 30 minutes have passed since the last sweep, every registered key is
            // checked. Entries built over 9 minutes ago are removed, younger ones are kept in the
            // rebuilt registry, and keys with no "_Ref" are dropped from it. For example, an entry
            // built 12 minutes ago is removed and one built 4 minutes ago is kept.
            if (MS2 > 30d)
            {

                // Splitting an empty registry gives one empty element. Its "_Ref" lookup is null,
                // so it adds nothing to the rebuilt list.
                string[] KAPP = All_ID.Split(new char[] { ',' });
                Application.Lock();
                Application["DY_BBS_Ref"] = TimeN1;
                for (int Ii = 0; Ii < KAPP.Length; Ii++)
                {
                    string Key_Idk = KAPP[Ii].ToString();
                    if (Application[Key_Idk + "_Ref"] != null)
                    {
                        TimeN2 = Convert.ToDateTime(Application[Key_Idk + "_Ref"].ToString());
                        MS = (TimeN1 - TimeN2).TotalMinutes;
                        if (MS > 9d)
                        {
                            Application.Remove(Key_Idk + "_Ref");
                            Application.Remove(Key_Idk + "_Htm");
                        }
                        else
                        {
                            SqlStr.Append(Key_Idk).Append(",");
                        }
                    }

                }
                All_ID = SqlStr.ToString().TrimEnd(new char[] { ',' });
            }

            // IsIN returning "N" is treated as "key not in the registry", so the key is added.
            // Starting from an empty registry this gives ",DY_BBS_JH_...", and the empty leading
            // element is dropped at the next sweep as described above.
            if (pnx.IsIN(ID, All_ID) == "N")
            {
                All_ID = All_ID + "," + ID;
            }

            Application["DY_BBS_ID"] = All_ID;
            Application.UnLock();

            // If this key has no "_Ref" yet, MS keeps its earlier value: 100, unless the sweep
            // loop above set it to another key's age.
            if (base.Application[Key_Ref] != null)
            {
                TimeN2 = Convert.ToDateTime(base.Application[Key_Ref].ToString());
                MS = (TimeN1 - TimeN2).TotalMinutes;
            }
            // A cached script older than 3 minutes is removed and the key's time is reset to now,
            // so the null check below rebuilds it. For example, a script built 5 minutes ago is
            // rebuilt, and one built 2 minutes ago is reused.
            if (MS > 3d)
            {
                Application.Lock();
                Application.Remove(Key_htm);
                Application[Key_Ref] = TimeN1;
                Application.UnLock();
            }

            // Only on a cache miss is pnx.SelSQL asked for the backend: "0" builds through
            // SqlClient and "1" through OLE DB. Any other value, or null, builds nothing for this
            // key.
            if (base.Application[Key_htm] == null)
            {
            string selSQL;
            //Application[Key_htm]==null 才作判断
            if ((selSQL = pnx.SelSQL()) != null)
            {
            switch (selSQL)
            {
                case "0":
                    //SQL
                    DY_JH_SQL(Str,YP_Ban, YP_Wordk, YP_TDK, YP_Target, YP_DY_BT, YP_Name, Key_htm, YP_URL, YP_IMG,YP_NameBan);
                            break;
                        case "1":
                            //MDB
                        DY_JH_MDB(Str, YP_Ban, YP_Wordk, YP_TDK, YP_Target, YP_DY_BT, YP_Name, Key_htm, YP_URL, YP_IMG,YP_NameBan);
                            break;
                    }
            }
            }
            // Writes whatever is cached under the key, whether it was just built or left by a call
            // less than 3 minutes ago.
            base.Response.Write(base.Application[Key_htm]);
        }
        //======================================================
        //函数: DY_JH_SQL
        //参数: YP_Wordk 前台显示字数
        //参数: TD 前台显示表格数
        //参数: YP_Target 链接方式
        //参数: YP_Name 是否显示作者
        //参数: sql SQL 查询语句
        //参数: dy_bt 导引标题
        //参数: DY_BBS_Htm 缓存名称
        //参数: URL 公共类文件名
        //参数: img 图缀
        //作用: 吕用SQL数据库跳用精华帖调式
        //======================================================
        private void DY_JH_SQL(string strSQL, string ban, int Word, int TD, string target, string dy_bt,string name,string DY_BBS_Htm,string URL,string img,string nameban)
        {
            // Runs strSQL and builds one HTML table with TD link cells per row. It escapes every
            // double quote, then stores the result as a complete `document.write` statement in
            // Application under DY_BBS_Htm. Nothing is returned; the caller reads the cache entry.
            StringBuilder strb = new StringBuilder();
            int j = 1;
            string Bant = ban;
            strb.Append("<table class=DY_TB  cellspacing=1>");
            if (dy_bt != "")
            {
                // The title text is HTML-encoded. Its cell uses a fixed colspan of 108 whatever TD
                // is.
                strb.Append("<tr class=DY_TR_BT><td class=DY_TD_BT colspan=108>" + HttpUtility.HtmlEncode(dy_bt) + "</td></tr>");
            }
            //数据库处理
            using (SqlConnection conn = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand sql;
                SqlDataReader Idr;

                sql = new SqlCommand(strSQL);
                sql.Connection = conn;
                sql.Connection.Open();
                Idr = sql.ExecuteReader();
                while (Idr.Read())
                {
                    // Reading by column name throws if the result lacks a column, so the query's
                    // `select *` on P_QZ_B3 must supply every name read here, U1_1 and U1_1_2
                    // included. Bant is replaced by each row's own B1_ID, so the board name and
                    // board link follow the row, not the ban parameter.
                    string B6_ID = Idr["B6_ID"].ToString();
                    Bant = Idr["B1_ID"].ToString();
                    string B1_1 = Idr["B6_1"].ToString();
                    string B6_2 = Idr["B6_2"].ToString();
                    string B6_3 = Idr["B6_3"].ToString();
                    string B6_3_2 = Idr["B6_3_2"].ToString();
                    string B6_4 = Idr["B6_4"].ToString();
                    string B6_5 = Idr["B6_5"].ToString();
                    string B6_6 = Idr["B6_6"].ToString();
                    string B6_7 = Idr["B6_7"].ToString();
                    string B6_8 = Idr["B6_8"].ToString();
                    string B6_9 = Idr["B6_9"].ToString();
                    string B6_10 = Idr["B6_10"].ToString();
                    string B6_14 = Idr["B6_14"].ToString();
                    string U1_1 = Idr["U1_1"].ToString();
                    string U1_1_2 = Idr["U1_1_2"].ToString();
                    // The board's B1_1 value, looked up through pnx.NB_Get for this row's board,
                    // is used as the board name in the optional board link.
                    string BanName = pnx.NB_Get(M1_1, Bant, "B1_1");
                    // The title is shortened by pnx.strLen to Word, the display length given in
                    // the header comment.
                    B6_14 = pnx.strLen(B6_14, Word);

                    // j is the position of the next cell in the current row, from 1 to TD. A row
                    // opens when j is 1 and closes once TD cells are written, after which j resets
                    // to 1.
                    if (j.ToString() == "1")
                    {
                        strb.Append("<tr class=DY_TR>");
                    }
                    strb.Append("<td class=DY_TD>");
                    strb.Append(img);
                    if (nameban == "1")
                    {
                        // With nameban "1" the cell begins with a D1_2 link to the row's board,
                        // showing its name, ahead of the post link.
                        strb.Append("<a href=" + URL + "?A=D1_2&T=" + Bant + "&ST=0 target=" + target + " class=DY_URL><font class=ban>" + BanName + "  </font>");
                    
                    }
                    // The post link opens D1_4 for this B6_ID with NP=0 on the page named by URL,
                    // in the chosen target window.
                    strb.Append("<a href=" + URL + "?A=D1_4&TD=" + B6_ID+"&NP=0  target=" + target + " class=DY_URL>");
                    strb.Append(pnx.ubb2(B6_14));
                    if (name == "1")
                    {
                        strb.Append("..." + U1_1);
                    }
                    strb.Append("</a>");
                    strb.Append("</td>");
                    j++;
                    if (j > TD)
                    {
                        strb.Append("</tr>");
                        j = 1;//右边表格清零
                    }
                }
                sql.Connection.Close();
                conn.Close();
            }//数据库处理Over
            // After the loop, j is the next free position in the last row. For example, with TD=3
            // and 7 posts, j ends at 2, k runs 0 to 1, and two empty cells fill the row to three
            // before it is closed.
            if (j <= TD)
            {
                for (int k = 0; k <= TD - j; k++)
                {
                    strb.Append("<td></td>");
                }
                strb.Append("</tr>");
            }
            strb.Append("</table>");
            // The whole table becomes one JavaScript string literal, so every double quote is
            // escaped as \" before it is wrapped in `document.write`.
            strb.Replace("\"", "\\\"");
            // The lock covers only storing the finished string, so readers see either the old
            // entry or the complete new one.
            Application.Lock();
            Application[DY_BBS_Htm] = "document.write(\"" + strb.ToString() + "\");";
            Application.UnLock();
            strb.Length = 0;
        }
        /// <summary>
        /// This is the OLE DB twin of DY_JH_SQL, using pnx.MyMDB for the connection. Its markup is
        /// identical, so a change to one method's output must be made in the other too.
        /// </summary>
        private void DY_JH_MDB(string strSQL, string ban, int Word, int TD, string target, string dy_bt, string name, string DY_BBS_Htm, string URL, string img,string nameban)
        {
            StringBuilder strb = new StringBuilder();
            int j = 1;
            string Bant = ban;
            strb.Append("<table class=DY_TB  cellspacing=1>");
            if (dy_bt != "")
            {
                strb.Append("<tr class=DY_TR_BT><td class=DY_TD_BT colspan=108>" + HttpUtility.HtmlEncode(dy_bt) + "</td></tr>");
            }
            //数据库处理
            using (OleDbConnection conn = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand sql;
                OleDbDataReader Idr;
                sql = new OleDbCommand(strSQL);
                sql.Connection = conn;
                sql.Connection.Open();
                Idr = sql.ExecuteReader();
                while (Idr.Read())
                {
                    string B6_ID = Idr["B6_ID"].ToString();
                    Bant = Idr["B1_ID"].ToString();
                    string B1_1 = Idr["B6_1"].ToString();
                    string B6_2 = Idr["B6_2"].ToString();
                    string B6_3 = Idr["B6_3"].ToString();
                    string B6_3_2 = Idr["B6_3_2"].ToString();
                    string B6_4 = Idr["B6_4"].ToString();
                    string B6_5 = Idr["B6_5"].ToString();
                    string B6_6 = Idr["B6_6"].ToString();
                    string B6_7 = Idr["B6_7"].ToString();
                    string B6_8 = Idr["B6_8"].ToString();
                    string B6_9 = Idr["B6_9"].ToString();
                    string B6_10 = Idr["B6_10"].ToString();
                    string B6_14 = Idr["B6_14"].ToString();
                    string U1_1 = Idr["U1_1"].ToString();
                    string U1_1_2 = Idr["U1_1_2"].ToString();
                    string BanName = pnx.NB_Get(M1_1, Bant, "B1_1"); ;
                    B6_14 = pnx.strLen(B6_14, Word);

                    if (j.ToString() == "1")
                    {
                        strb.Append("<tr class=DY_TR>");
                    }
                    strb.Append("<td class=DY_TD>");
                    strb.Append(img);
                    if (nameban == "1")
                    {
                        // Board link for nameban "1", written as in DY_JH_SQL.
                        strb.Append("<a href=" + URL + "?A=D1_2&T=" + Bant + "&ST=0 target=" + target + " class=DY_URL><font class=ban>" + BanName + "  </font>");
                    }
                    strb.Append("<a href=" + URL + "?A=D1_4&TD=" + B6_ID+"&NP=0  target=" + target + " class=DY_URL>");
                    strb.Append(pnx.ubb2(B6_14));
                    if (name == "1")
                    {
                        strb.Append("..." + U1_1);
                    }
                    strb.Append("</a>");
                    strb.Append("</td>");
                    j++;

                    if (j > TD)
                    {
                        strb.Append("</tr>");
                        j = 1;//右边表格清零
                    }
                }
                sql.Connection.Close();
                conn.Close();
            }//数据库处理Over
            if (j <= TD)
            {
                for (int k = 0; k <= TD - j; k++)
                {
                    strb.Append("<td></td>");
                }
                strb.Append("</tr>");
            }
            strb.Append("</table>");
            strb.Replace("\"", "\\\"");
            Application.Lock();
            Application[DY_BBS_Htm] = "document.write(\"" + strb.ToString() + "\");";
            Application.UnLock();
            strb.Length = 0;
        }
        /// <summary>
        /// Lists up to num posts from P_QZ_B3 whose B6_7 is '1', '2' or '4', optionally limited to
        /// one board and its sub-boards. It uses the same Application cache scheme as DYJH, with
        /// key prefix DY_BBS_ and a 5-minute sweep interval.
        /// </summary>
        private void DY()
        {
            string Str = "";
            string YP_LeiMu;
            string YP_Ban;
            string YP_Word;
            string YP_Sel;
            string YP_Num;
            string YP_Target;
            string YP_DY_BT;
            string YP_Name;
            string YP_URL;
            string YP_IMG;
            string YP_LeiMuID;
            int YP_TDK = 1;
            int YP_Wordk = 20;
            int YP_NumK;
            YP_IMG = pnx.ck("ico");
            YP_Ban = pnx.ck("ban");
            YP_Word = pnx.ck("word");
            YP_Sel = pnx.ck("news");
            YP_LeiMu = pnx.ck("td");
            YP_Num = pnx.ck("num");
            YP_Target = pnx.ck("target");
            YP_DY_BT = pnx.ck("dy_bt");
            YP_Name = pnx.ck("name");
            YP_URL = pnx.ckw2("URL");
            // ban is digits or empty, so a key here is DY_BBS_ followed by digits or "_" and can
            // never begin with DYJH's DY_BBS_JH_ prefix.
            if (!Regex.IsMatch(YP_Ban ?? "", "^\\d*$"))
            {
                YP_Ban = "";
            }
            if (YP_IMG != "")
            {
                YP_IMG = "<img src='" + HttpUtility.HtmlAttributeEncode(YP_IMG) + "' border=0 align=absmiddle> ";
            }
            if (YP_Target == "1")
            {
                YP_Target = "_blank";
            }
            else
            {
                YP_Target = "_self";
            }
            if (YP_Num == "" || !int.TryParse(YP_Num, out YP_NumK))
            {
                YP_Num = "10";
            }
            if (YP_LeiMu != "")
            {
                YP_TDK = Convert.ToInt32(YP_LeiMu);
            }
            if (YP_Word != "")
            {
                YP_Wordk = Convert.ToInt32(YP_Word);
            }
            // news=1 orders by B6_2 descending, and any other value orders by B6_ID descending. A
            // board limits rows to its NB_SubID list.
            if (YP_Ban == "")
            {
                if (YP_Sel == "1")
                {
                    Str = "select top " + YP_Num + " * from P_QZ_B3 where (B6_7='1' or B6_7='2' or B6_7='4') order by B6_2 Desc";
                }
                else
                {
                    Str = "select top " + YP_Num + " * from P_QZ_B3 where (B6_7='1' or B6_7='2' or B6_7='4') order by B6_ID Desc";
                }
            }
            else
            {
                YP_LeiMuID = pnx.NB_SubID(M1_1, YP_Ban);
                if (YP_Sel == "1")
                {
                    Str = "select top " + YP_Num + " * from P_QZ_B3 where (B6_7='1' or B6_7='2' or B6_7='4') and B1_ID in(" + YP_LeiMuID + ") order by B6_2 Desc";
                }
                else
                {
                    Str = "select top " + YP_Num + " * from P_QZ_B3 where (B6_7='1' or B6_7='2' or B6_7='4') and B1_ID in(" + YP_LeiMuID + ") order by B6_ID Desc";
                }

            }
            if (Str == "")
            {
                Response.End();
            }

            string All_ID = "";
            //调用模块
            StringBuilder SqlStr = new StringBuilder();
            DateTime TimeN1 = DateTime.Now;
            DateTime TimeN2 = TimeN1;
            double MS = 100d;
            double MS2 = 100d;

            string ID = "DY_BBS_" + YP_Ban + "_" + YP_Word + "_" + YP_LeiMu + "_" + YP_Sel + "_" + YP_Num;
            string Key_htm = ID + "_Htm";
            string Key_Ref = ID + "_Ref";

            if (base.Application["DY_BBS_ID"] != null)
            {
                All_ID = base.Application["DY_BBS_ID"].ToString();
            }
            if (base.Application["DY_BBS_Ref"] != null)
            {
                TimeN2 = Convert.ToDateTime(base.Application["DY_BBS_Ref"].ToString());
            }
            MS2 = (TimeN1 - TimeN2).TotalMinutes;
            // DY sweeps after only 5 minutes, against 30 in DYJH. Because "DY_BBS_Ref" is shared,
            // a sweep here also removes DYJH entries older than 9 minutes and restarts the timer
            // for both methods.
            if (MS2 > 5d)
            {

                string[] KAPP = All_ID.Split(new char[] { ',' });
                Application.Lock();
                Application["DY_BBS_Ref"] = TimeN1;
                for (int Ii = 0; Ii < KAPP.Length; Ii++)
                {
                    string Key_Idk = KAPP[Ii].ToString();
                    if (Application[Key_Idk + "_Ref"] != null)
                    {
                        TimeN2 = Convert.ToDateTime(Application[Key_Idk + "_Ref"].ToString());
                        MS = (TimeN1 - TimeN2).TotalMinutes;
                        if (MS > 9d)
                        {
                            Application.Remove(Key_Idk + "_Ref");
                            Application.Remove(Key_Idk + "_Htm");
                        }
                        else
                        {
                            SqlStr.Append(Key_Idk).Append(",");
                        }
                    }

                }
                All_ID = SqlStr.ToString().TrimEnd(new char[] { ',' });
            }

            if (pnx.IsIN(ID, All_ID) == "N")
            {
                All_ID = All_ID + "," + ID;
            }

            Application["DY_BBS_ID"] = All_ID;
            Application.UnLock();

            if (base.Application[Key_Ref] != null)
            {
                TimeN2 = Convert.ToDateTime(base.Application[Key_Ref].ToString());
                MS = (TimeN1 - TimeN2).TotalMinutes;
            }
            // Same 3-minute per-key refresh as in DYJH: an older script is removed and its time
            // reset, so it is rebuilt below.
            if (MS > 3d)
            {
                Application.Lock();
                Application.Remove(Key_htm);
                Application[Key_Ref] = TimeN1;
                Application.UnLock();
            }
            // On a miss, SelSQL "0" builds through DY_SQL and "1" through DY_MDB into this key.
            if (base.Application[Key_htm] ==null)
            {
                string selSQL;
                //Application[Key_htm]==null 才作判断
                if ((selSQL = pnx.SelSQL()) != null)
                {
                    switch (selSQL)
                    {
                        case "0":
                            //SQL
                            DY_SQL(Str, YP_Ban, YP_Wordk, YP_TDK, YP_Target, YP_DY_BT, YP_Name, Key_htm, YP_URL, YP_IMG);
                            break;
                        case "1":
                            //MDB
                            DY_MDB(Str, YP_Ban, YP_Wordk, YP_TDK, YP_Target, YP_DY_BT, YP_Name, Key_htm, YP_URL, YP_IMG);
                            break;
                    }
                }

            }

            base.Response.Write(base.Application[Key_htm]);
        }

        //======================================================
        //函数: DY_SQL
        //参数: YP_Wordk 前台显示字数
        //参数: TD 前台显示表格数
        //参数: YP_Target 链接方式
        //参数: YP_Name 是否显示作者
        //参数: sql SQL 查询语句
        //参数: dy_bt 导引标题
        //参数: DY_BBS_Htm 缓存名称
        //参数: URL 公共类文件名
        //参数: img 图缀
        //作用: 吕用SQL数据库跳用最新帖或热门调式
        //======================================================
        private void DY_SQL(string strSQL, string ban, int Word, int TD, string target, string dy_bt,string name,string DY_BBS_Htm,string URL,string img)
        {
            // Same table, paging and caching steps as DY_JH_SQL, but without a board link. When
            // name is "1" the author follows the title inside the link after a label, and the link
            // and cell close together.
            StringBuilder strb = new StringBuilder();
            int j = 1;
            strb.Append("<table class=DY_TB  cellspacing=1>");
            if (dy_bt != "")
            {
                strb.Append("<tr class=DY_TR_BT><td class=DY_TD_BT colspan=108>" + HttpUtility.HtmlEncode(dy_bt) + "</td></tr>");
            }
            //数据库处理
            using (SqlConnection conn = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand sql;
                SqlDataReader Idr;

                sql = new SqlCommand(strSQL);
                sql.Connection = conn;
                sql.Connection.Open();
                Idr = sql.ExecuteReader();
                while (Idr.Read())
                {
                    string B6_ID = Idr["B6_ID"].ToString();
                    string B1_1 = Idr["B6_1"].ToString();
                    string B6_2 = Idr["B6_2"].ToString();
                    string B6_3 = Idr["B6_3"].ToString();
                    string B6_3_2 = Idr["B6_3_2"].ToString();
                    string B6_4 = Idr["B6_4"].ToString();
                    string B6_5 = Idr["B6_5"].ToString();
                    string B6_6 = Idr["B6_6"].ToString();
                    string B6_7 = Idr["B6_7"].ToString();
                    string B6_8 = Idr["B6_8"].ToString();
                    string B6_9 = Idr["B6_9"].ToString();
                    string B6_10 = Idr["B6_10"].ToString();
                    string B6_14 = Idr["B6_14"].ToString();
                    string U1_1 = Idr["U1_1"].ToString();
                    string U1_1_2 = Idr["U1_1_2"].ToString();
                    B6_14 = pnx.strLen(B6_14, Word);

                    if (j.ToString() == "1")
                    {
                        strb.Append("<tr class=DY_TR>");
                    }
                    strb.Append("<td class=DY_TD>");
                    strb.Append(img);
                    strb.Append("<a href=" + URL + "?A=D1_4&TD=" + B6_ID + "&NP=0  target=" + target + " class=DY_URL>");
                    strb.Append(pnx.ubb2(B6_14));
                    if (name == "1")
                    {
                        // The author is appended with a label and a space, unlike the "..."
                        // separator used in DY_JH_SQL.
                        strb.Append(" 作者:" + U1_1);
                    }
                    strb.Append("</a></td>");
                    j++;
                    if (j > TD)
                    {
                        strb.Append("</tr>");
                        j = 1;//右边表格清零
                    }
                }
                sql.Connection.Close();
                conn.Close();
            }//数据库处理Over
            // Pads the last row with empty cells, traced the same way as in DY_JH_SQL.
            if (j <= TD)
            {
                for (int k = 0; k <= TD - j; k++)
                {
                    strb.Append("<td></td>");
                }
                strb.Append("</tr>");
            }
            strb.Append("</table>");
            strb.Replace("\"", "\\\"");
            Application.Lock();
            Application[DY_BBS_Htm] = "document.write(\"" + strb.ToString() + "\");";
            Application.UnLock();
            strb.Length = 0;
        }
        /// <summary>
        /// This is the OLE DB twin of DY_SQL, using pnx.MyMDB for the connection. Its markup
        /// matches DY_SQL's, so both must change together.
        /// </summary>
        private void DY_MDB(string strSQL, string ban, int Word, int TD, string target, string dy_bt,string name,string DY_BBS_Htm,string URL,string img)
        {
            StringBuilder strb = new StringBuilder();
            int j = 1;
            strb.Append("<table class=DY_TB cellspacing=1>");
            if (dy_bt != "")
            {
                strb.Append("<tr class=DY_TR_BT><td class=DY_TD_BT colspan=108>" + HttpUtility.HtmlEncode(dy_bt) + "</td></tr>");
            }
            //数据库处理
            using (OleDbConnection conn = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand sql;
                OleDbDataReader Idr;

                sql = new OleDbCommand(strSQL);
                sql.Connection = conn;
                sql.Connection.Open();
                Idr = sql.ExecuteReader();
                while (Idr.Read())
                {
                    string B6_ID = Idr["B6_ID"].ToString();
                    string B1_1 = Idr["B6_1"].ToString();
                    string B6_2 = Idr["B6_2"].ToString();
                    string B6_3 = Idr["B6_3"].ToString();
                    string B6_3_2 = Idr["B6_3_2"].ToString();
                    string B6_4 = Idr["B6_4"].ToString();
                    string B6_5 = Idr["B6_5"].ToString();
                    string B6_6 = Idr["B6_6"].ToString();
                    string B6_7 = Idr["B6_7"].ToString();
                    string B6_8 = Idr["B6_8"].ToString();
                    string B6_9 = Idr["B6_9"].ToString();
                    string B6_10 = Idr["B6_10"].ToString();
                    string B6_14 = Idr["B6_14"].ToString();
                    string U1_1 = Idr["U1_1"].ToString();
                    string U1_1_2 = Idr["U1_1_2"].ToString();
                    B6_14 = pnx.strLen(B6_14, Word);

                    if (j.ToString() == "1")
                    {
                        strb.Append("<tr class=DY_TR>");
                    }
                    strb.Append("<td class=DY_TD>");
                    strb.Append(img);
                    strb.Append("<a href=" + URL + "?A=D1_4&TD=" + B6_ID + "&NP=0  target=" + target + " class=DY_URL>");
                    strb.Append(pnx.ubb2(B6_14));
                    if (name == "1")
                    {
                        strb.Append(" 作者:" + U1_1);
                    }
                    strb.Append("</a></td>");
                    j++;

                    if (j > TD)
                    {
                        strb.Append("</tr>");
                        j = 1;//右边表格清零
                    }
                }
                sql.Connection.Close();
                conn.Close();
            }//数据库处理Over
            if (j <= TD)
            {
                for (int k = 0; k <= TD - j; k++)
                {
                    strb.Append("<td></td>");
                }
                strb.Append("</tr>");
            }
            strb.Append("</table>");
            // Quotes are escaped before wrapping so the table stays one valid JavaScript string
            // literal.
            strb.Replace("\"", "\\\"");
            Application.Lock();
            Application[DY_BBS_Htm] = "document.write(\"" + strb.ToString() + "\");";
            Application.UnLock();
            strb.Length = 0;
        }
        /// <summary>
        /// With Y1 and Star4 both "1", case "1" sets Star1 to "2", and the block after the switch
        /// builds Star from the current year, month, day, hour and minute with no zero padding. For
        /// example, month 3, day 7, 9:05 add "3795" after the year digits. Two passes then turn
        /// that string into dash-separated numbers.
        /// </summary>
        private string evvitor()
        {
            string Y1 = "1";//交验特征类型，1为手动设置
            string yy = "";
            string mm = "";
            string dd = "";
            string hh = "";
            string mi = "";
            string Star = "";
            string Star1 = "";
            int yy1 = 0;
            int mm1 = 0;
            int dd1 = 0;
            int hh1 = 0;
            int mi1 = 0;
            int Star2 = 3;//特征系数，1～9整数
            int Star3 = 30;//特征系数系数，1～100整数
            int Star4 = 1;
            if (Y1 == Star4.ToString())
            {
                switch (Y1)
                {
                    case "1":
                        //注释说明：手动设置交验特征
                        Star1 = (Star4 + 1).ToString();
                        break;
                    default:
                        if (Star1 == "4")
                        {
                            Star = yy + "-" + mm + "-" + dd;
                            return Star;
                        }
                        if (mm1 < 10)
                        {
                            mm = "0" + mm1.ToString();
                        }
                        if (dd1 < 10)
                        {
                            dd = "0" + dd1.ToString();
                        }
                        if (hh1 < 10)
                        {
                            hh = "0" + hh1.ToString();
                        }
                        if (mi1 < 10)
                        {
                            mi = "0" + mi1.ToString();
                        }
                        if (Star1 == "1")
                        {
                            Star = yy + mm + dd;//年，月，日
                        }
                        if (Star1 == "3")
                        {
                            Star = hh + ":" + mi;//时，分
                        }
                        break;
                }
                if (Star1 == "2")
                {
                    //注释说明：任意时间交验特征  验证特征为：年月日时分
                    DateTime dtn = DateTime.Now;
                    yy1 = dtn.Year;
                    mm1 = dtn.Month;
                    dd1 = dtn.Day;
                    hh1 = dtn.Hour;
                    mi1 = dtn.Minute;

                    yy = yy1.ToString();
                    mm = mm1.ToString();
                    dd = dd1.ToString();
                    hh = hh1.ToString();
                    mi = mi1.ToString();

                    Star = yy + mm + dd + hh + mi;
                }
            }
            Y1 = Star;
            StringBuilder strb = new StringBuilder();
            for (int i = 0; i < Y1.Length; i++)
            {
                // Adding an int to a char gives an int, so each digit becomes its character code
                // plus Star2 plus its index; e.g. '2' (code 50) at index 0 gives 53.
                strb.Append(Y1[i] + Star2 +i).Append("-");
            }
            // The trailing dash is trimmed. The second pass then reads this string's characters,
            // dashes included.
            Y1 = strb.ToString().TrimEnd(new char[] { '-' });
            strb.Length = 0;
            for (int i = 0; i < Y1.Length; i++)
            {
                // Each character of the first result, including each '-' (code 45), becomes its
                // code plus Star3 plus its index. For example, "53-" gives 83, 82 and 77, so the
                // result starts "83-82-77".
                strb.Append(Y1[i] + Star3 + i).Append("-");
            }
            return strb.ToString().TrimEnd(new char[] { '-' });
        }

	}
}

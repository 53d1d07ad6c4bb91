/*
 * Builds HTML and script fragments for a catalog page from the P_QZ_N1, P_QZ_N2 and
 * P_QZ_N5_<N5_TB> tables. Each query exists twice, once through SqlClient with pnx.MySQL() and
 * once through OleDb with pnx.MyMDB(). P_QZ_N2 rows form a tree through SubID, where SubID 0 marks
 * a root. Recursive methods walk this tree for three results: nested rows filled from a template
 * and hidden at first, a PageDB script string of N5_ID values, and a "parent > child" name path.
 * D1_3_4 writes one page of the logged-in user's N5 records into a template, taking the record for
 * the requested page number from GetN5.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;
using System.Data.OleDb;
using AspxOS_Tools;

namespace LanlaDex
{
    public partial class LanlaDex : System.Web.UI.Page
    {
        /// <summary>
        /// 数据库-目录树
        /// </summary>
        string D1_3_3_8_SQL(string N1_ID,string HTM,string N5_TB)
        {
            // Renders the root level of the tree for N1_ID. For each root it emits one filled copy
            // of HTM, then a hidden div holding all its descendants. ADD_HTM holds the current row
            // only, and ADD_N2_1 collects the whole result, which is an empty string when N1_ID
            // has no roots.
            StringBuilder ADD_HTM = new StringBuilder();
            StringBuilder ADD_N2_1 = new StringBuilder();
            string strSQL;
            string N2_ID, N2_1, N2_2,N2_3;
            string NewID;
            string strNEW;
            //--
            strSQL = "select * from P_QZ_N2 where SubID=0 and N1_ID=" + N1_ID + " order by N2_3 DESC,N2_ID";
            //--
            string[] Temp_Txt = new string[5];
            for (int i = 0; i < 5; i++) { Temp_Txt[i] = ""; }
            //--
            using (SqlConnection Conn1 = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand cmd1 = new SqlCommand(strSQL);
                cmd1.Connection = Conn1;
                cmd1.Connection.Open();
                // The reader stays open for the whole loop. The recursive call inside the loop
                // opens its own SqlConnection, so one connection is held open for each tree level
                // being walked.
                SqlDataReader dr = cmd1.ExecuteReader();
                while (dr.Read())
                {
                    N2_ID = dr["N2_ID"].ToString();
                    N2_1 = dr["N2_1"].ToString();
                    N2_2 = dr["N2_2"].ToString();
                    N2_3 = dr["N2_3"].ToString();
                    // Each row starts from a fresh copy of the template. Replace then swaps the
                    // placeholder comments in that copy: 目录编号 gets the node id, 目录名称 the link,
                    // 目录时间 N2_2 and 目录状态 the icon.
                    ADD_HTM.Append(HTM);
                    ADD_HTM.Replace("<!--目录编号-->", N2_ID);
                    //---
                    strSQL = "select N5_ID from P_QZ_N5_"+N5_TB+" where N5_3='1' and N1_ID=" + N1_ID + " and N2_ID=" + N2_ID;
                    NewID = pnx.GetDB(strSQL, "N5_ID");
                    // If the node has an N5 record with N5_3 '1', its name links to the static
                    // page N5_TB_NewID.htm in a new window. Otherwise the name calls X with the id
                    // of the node's child div. For example, N5_TB "A" and NewID 12 give A_12.htm.
                    if (NewID == "")
                    {
                        strNEW = "<a href=javascript:X('T" + N2_ID + "') >" + N2_1 + "</a>";
                    }
                    else
                    {
                        strNEW = "<a href=" + N5_TB + "_" + NewID + ".htm target=_blank>" + N2_1 + "</a>";
                    }
                    ADD_HTM.Replace("<!--目录名称-->", strNEW);
                    ADD_HTM.Replace("<!--目录时间-->", N2_2);
                    //--
                    strNEW = "";
                    strSQL = "select * from P_QZ_N2 where SubID=" + N2_ID;
                    // A node whose id appears as some row's SubID gets a clickable line_2.gif with
                    // id PT plus the node id. That icon calls X on the same T-prefixed div, and a
                    // leaf gets a plain line_0.gif instead.
                    if (pnx.CkDB(strSQL) == "Y")
                    {
                        strNEW = "<img ID=PT" + N2_ID + " align=absmiddle src=../img/line_2.gif onclick=X('T" + N2_ID + "')>";
                    }
                    else
                    {
                        strNEW = "<img align=absmiddle src=..//img/line_0.gif >";
                    }
                    ADD_HTM.Replace("<!--目录状态-->", strNEW);
                    ADD_N2_1.Append(ADD_HTM);
                    // Clearing the row buffer is required. Without it the next iteration would
                    // append a second copy of HTM behind the finished row, and the finished row
                    // would be emitted again.
                    ADD_HTM.Length = 0;
                    // Every node gets a div, even a leaf, whose div is then empty. The div id T
                    // plus N2_ID is the target named in the link and icon above, and display:none
                    // keeps the children collapsed until the page script changes it.
                    ADD_N2_1.Append("<div ID=T" + N2_ID + " class=nb_tr onMouseover=this.className='zt_1' onMouseout=this.className='nb_tr' " + "style=display:none>");
                    // Roots start the indent at 0, and each deeper level adds 16 pixels inside
                    // D1_3_3_8_Sub_SQL.
                    ADD_N2_1.Append(D1_3_3_8_Sub_SQL(N1_ID,N2_ID,0,HTM,N5_TB));
                    ADD_N2_1.Append("</div>");
                }
                cmd1.Connection.Close();
                Conn1.Close();
            }
            //--
            return ADD_N2_1.ToString();
        }
        //--
        string D1_3_3_8_MDB(string N1_ID, string HTM,string N5_TB)
        {
            // Access version of D1_3_3_8_SQL. It produces the same markup by reading P_QZ_N2
            // through OleDb, while the per-row link and child checks still go through pnx.GetDB
            // and pnx.CkDB.
            StringBuilder ADD_HTM = new StringBuilder();
            StringBuilder ADD_N2_1 = new StringBuilder();
            string strSQL;
            string N2_ID,N2_1,N2_2,N2_3;
            string NewID;
            string strNEW;
            //--
            strSQL = "select * from P_QZ_N2 where SubID=0 and N1_ID=" + N1_ID + " order by N2_3 DESC,N2_ID";
            //--
            string[] Temp_Txt = new string[5];
            for (int i = 0; i < 5; i++) { Temp_Txt[i] = ""; }
            //--
            using (OleDbConnection Conn1 = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand cmd1 = new OleDbCommand(strSQL);
                cmd1.Connection = Conn1;
                cmd1.Connection.Open();
                OleDbDataReader dr = cmd1.ExecuteReader();
                while (dr.Read())
                {
                    N2_ID = dr["N2_ID"].ToString();
                    N2_1 = dr["N2_1"].ToString();
                    N2_2 = dr["N2_2"].ToString();
                    N2_3 = dr["N2_3"].ToString();
                    ADD_HTM.Append(HTM);
                    ADD_HTM.Replace("<!--目录编号-->", N2_ID);
                    //---
                    strSQL = "select N5_ID from P_QZ_N5_"+N5_TB+" where N5_3='1' and N1_ID=" + N1_ID + " and N2_ID=" + N2_ID;
                    NewID = pnx.GetDB(strSQL, "N5_ID");
                    if (NewID == "")
                    {
                        strNEW = "<a href=javascript:X('T" + N2_ID + "') >" + N2_1 + "</a>";
                    }
                    else
                    {
                        strNEW = "<a href=" + N5_TB + "_" + NewID + ".htm target=_blank>" + N2_1 + "</a>";
                    }
                    ADD_HTM.Replace("<!--目录名称-->", strNEW);
                    ADD_HTM.Replace("<!--目录时间-->", N2_2);
                    //--
                    strNEW = "";
                    strSQL = "select * from P_QZ_N2 where SubID=" + N2_ID;
                    if (pnx.CkDB(strSQL) == "Y")
                    {
                        strNEW = "<img ID=PT" + N2_ID + " align=absmiddle src=../img/line_2.gif onclick=X('T" + N2_ID + "')>";
                    }
                    else
                    {
                        strNEW = "<img align=absmiddle src=..//img/line_0.gif >";
                    }
                    ADD_HTM.Replace("<!--目录状态-->", strNEW);
                    ADD_N2_1.Append(ADD_HTM);
                    ADD_HTM.Length = 0;
                    ADD_N2_1.Append("<div ID=T" + N2_ID + " class=nb_tr onMouseover=this.className='zt_1' onMouseout=this.className='nb_tr' " + "style=display:none>");
                    // Recurses through the OleDb subtree method, so every level of this tree reads
                    // from the Access connection.
                    ADD_N2_1.Append(D1_3_3_8_Sub_MDB(N1_ID, N2_ID, 0, HTM,N5_TB));
                    ADD_N2_1.Append("</div>");
                }
                cmd1.Connection.Close();
                Conn1.Close();
            }
            //--
            return ADD_N2_1.ToString();
        }
        //--
        string D1_3_3_8_Sub_SQL(string N1_ID,string N2_ID, int W, string HTM,string N5_TB)
        {
            // Renders every child of node N2_ID and, recursively, their descendants, in the same
            // row, link and hidden-div form as the root level. W is the spacer width in pixels
            // that the caller used for the parent level.
            StringBuilder ADD_HTM = new StringBuilder();
            StringBuilder ADD_N2_1 = new StringBuilder();
            string strSQL;
            string N2_1, N2_2, N2_3;
            string NewID;
            string strNEW;
            int tscp = 0;
            //----------
            strSQL = "select * from P_QZ_N2 where SubID=" + N2_ID + " order by N2_3 DESC,N2_ID";
            //--
            using (SqlConnection Conn1 = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand cmd1 = new SqlCommand(strSQL);
                cmd1.Connection = Conn1;
                cmd1.Connection.Open();
                SqlDataReader dr = cmd1.ExecuteReader();
                while (dr.Read())
                {
                    // The indent grows once per call, on the first row only, and tscp keeps it
                    // from growing again for later siblings. Because W is a value parameter, the
                    // increase stays local to this level. Roots pass 0, so children are drawn at
                    // 16 and grandchildren at 32.
                    if (tscp < 1) { W = W + 16; tscp = tscp + 1; }
                    N2_ID = dr["N2_ID"].ToString();
                    N2_1 = dr["N2_1"].ToString();
                    N2_2 = dr["N2_2"].ToString();
                    N2_3 = dr["N2_3"].ToString();
                    ADD_HTM.Append(HTM);
                    ADD_HTM.Replace("<!--目录编号-->", N2_ID);
                    //---
                    strSQL = "select N5_ID from P_QZ_N5_"+N5_TB+" where N5_3='1' and N1_ID=" + N1_ID + " and N2_ID=" + N2_ID;
                    NewID = pnx.GetDB(strSQL, "N5_ID");
                    if (NewID == "")
                    {
                        strNEW = "<a href=javascript:X('T" + N2_ID + "') >" + N2_1 + "</a>";
                    }
                    else
                    {
                        strNEW = "<a href=" + N5_TB + "_" + NewID + ".htm target=_blank>" + N2_1 + "</a>";
                    }
                    ADD_HTM.Replace("<!--目录名称-->", strNEW);
                    ADD_HTM.Replace("<!--目录时间-->", N2_2);
                    //--
                    strNEW = "";
                    strSQL = "select * from P_QZ_N2 where SubID=" + N2_ID;
                    if (pnx.CkDB(strSQL) == "Y")
                    {
                        // A transparent spacer W pixels wide, one pixel high, is placed before the
                        // icon, which shifts the row right by its depth.
                        strNEW = "<img src=../img/temp.gif width=" + W + " height=1><img ID=PT" + N2_ID + " align=absmiddle src=../img/line_2.gif onclick=X('T" + N2_ID + "')>";
                    }
                    else
                    {
                        strNEW = "<img src=../img/temp.gif width=" + W + " height=1><img align=absmiddle src=../img/line_0.gif >";
                    }
                    ADD_HTM.Replace("<!--目录状态-->", strNEW);
                    ADD_N2_1.Append(ADD_HTM);
                    ADD_HTM.Length = 0;
                    ADD_N2_1.Append("<div ID=T" + N2_ID + " class=nb_tr onMouseover=this.className='zt_1' onMouseout=this.className='nb_tr' " + "style=display:none>");
                    // Passes the already increased W, so the next level adds another 16 on its
                    // first row.
                    ADD_N2_1.Append(D1_3_3_8_Sub_SQL(N1_ID,N2_ID, W, HTM,N5_TB));
                    ADD_N2_1.Append("</div>");
                }
                cmd1.Connection.Close();
                Conn1.Close();
            }
            //--
            return ADD_N2_1.ToString();
        }
        //--
        string D1_3_3_8_Sub_MDB(string N1_ID, string N2_ID, int W, string HTM,string N5_TB)
        {
            // OleDb version of D1_3_3_8_Sub_SQL, with the same indent rule and markup.
            StringBuilder ADD_HTM = new StringBuilder();
            StringBuilder ADD_N2_1 = new StringBuilder();
            string strSQL;
            string N2_1, N2_2, N2_3;
            string NewID;
            string strNEW;
            int tscp = 0;
            //----------
            strSQL = "select * from P_QZ_N2 where SubID=" + N2_ID + " order by N2_3 DESC,N2_ID";
            //--
            using (OleDbConnection Conn1 = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand cmd1 = new OleDbCommand(strSQL);
                cmd1.Connection = Conn1;
                cmd1.Connection.Open();
                OleDbDataReader dr = cmd1.ExecuteReader();
                while (dr.Read())
                {
                    // The same once-per-call indent step as the SQL version: 0, then 16, then 32
                    // as depth grows.
                    if (tscp < 1) { W = W + 16; tscp = tscp + 1; }
                    N2_ID = dr["N2_ID"].ToString();
                    N2_1 = dr["N2_1"].ToString();
                    N2_2 = dr["N2_2"].ToString();
                    N2_3 = dr["N2_3"].ToString();
                    ADD_HTM.Append(HTM);
                    ADD_HTM.Replace("<!--目录编号-->", N2_ID);
                    //---
                    strSQL = "select N5_ID from P_QZ_N5_" + N5_TB + " where N5_3='1' and N1_ID=" + N1_ID + " and N2_ID=" + N2_ID;
                    NewID = pnx.GetDB(strSQL, "N5_ID");
                    if (NewID == "")
                    {
                        strNEW = "<a href=javascript:X('T" + N2_ID + "') >" + N2_1 + "</a>";
                    }
                    else
                    {
                        strNEW = "<a href=" + N5_TB + "_" + NewID + ".htm target=_blank>" + N2_1 + "</a>";
                    }
                    ADD_HTM.Replace("<!--目录名称-->", strNEW);
                    ADD_HTM.Replace("<!--目录时间-->", N2_2);
                    //--
                    strNEW = "";
                    strSQL = "select * from P_QZ_N2 where SubID=" + N2_ID;
                    if (pnx.CkDB(strSQL) == "Y")
                    {
                        strNEW = "<img src=../img/temp.gif width=" + W + " height=1><img ID=PT" + N2_ID + " align=absmiddle src=../img/line_2.gif onclick=X('T" + N2_ID + "')>";
                    }
                    else
                    {
                        strNEW = "<img src=../img/temp.gif width=" + W + " height=1><img align=absmiddle src=../img/line_0.gif >";
                    }
                    ADD_HTM.Replace("<!--目录状态-->", strNEW);
                    ADD_N2_1.Append(ADD_HTM);
                    ADD_HTM.Length = 0;
                    ADD_N2_1.Append("<div ID=T" + N2_ID + " class=nb_tr onMouseover=this.className='zt_1' onMouseout=this.className='nb_tr' " + "style=display:none>");
                    ADD_N2_1.Append(D1_3_3_8_Sub_MDB(N1_ID,N2_ID, W, HTM,N5_TB));
                    ADD_N2_1.Append("</div>");
                }
                cmd1.Connection.Close();
                Conn1.Close();
            }
            //--
            return ADD_N2_1.ToString();
        }
        //--
        string D1_3_3_9_SQL(string N1_ID,string N5_TB)
        {
            // Returns a script assignment of the form PageDB="5,8,13"; listing N5_ID values with
            // N5_3 '1'. They are gathered from the subtrees under every root node of N1_ID. Only
            // descendants are searched, so an N5 record attached to a root itself is not listed.
            string strSQL;
            string SubID, N2_ID, N2_1;
            StringBuilder ADD_N2_1 = new StringBuilder();
            //--
            ADD_N2_1.Append("PageDB=\"");
            //--
            strSQL = "select * from P_QZ_N2 where N1_ID=" + N1_ID + " order by N2_3,N2_2";
            //--
            using (SqlConnection Conn1 = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand cmd1;
                SqlDataReader dr;
                cmd1 = new SqlCommand(strSQL);
                cmd1.Connection = Conn1;
                cmd1.Connection.Open();
                dr = cmd1.ExecuteReader();
                while (dr.Read())
                {
                    SubID = dr["SubID"].ToString();
                    N2_ID = dr["N2_ID"].ToString();
                    N2_1 = dr["N2_1"].ToString();
                    // The query returns every node of N1_ID, but only roots start a walk. Deeper
                    // nodes are reached through D_1_3_3_9_SQL_Sub, which also keeps each subtree
                    // from being counted twice.
                    if (SubID == "0")
                    {
                        ADD_N2_1.Append(D_1_3_3_9_SQL_Sub(N1_ID,N2_ID, N5_TB)).Append(",");
                    }
                }
                // The caller trims every trailing comma before adding the closing quote and
                // semicolon, so a tree with no matches yields PageDB="";.
                cmd1.Connection.Close();
                Conn1.Close();
            }
            //--
            return ADD_N2_1.ToString().TrimEnd(',') + "\";";
        }
        //--
        string D_1_3_3_9_SQL_Sub(string N1_ID, string N2_ID, string N5_TB)
        {
            // Depth-first walk below N2_ID. For each child in N2_3, N2_2 order it lists the
            // child's own N5_ID first, if there is one, and then the IDs from the child's subtree.
            // The recursion ends at nodes that no row names as SubID.
            string strSQL;
            string NewID;
            StringBuilder ADD_N2_1 = new StringBuilder();
            //--
            strSQL = "select * from P_QZ_N2 where SubID=" + N2_ID + " order by N2_3,N2_2";
            //--
            using (SqlConnection Conn1 = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand cmd1;
                SqlDataReader dr;
                cmd1 = new SqlCommand(strSQL);
                cmd1.Connection = Conn1;
                cmd1.Connection.Open();
                dr = cmd1.ExecuteReader();
                while (dr.Read())
                {
                    N2_ID = dr["N2_ID"].ToString();
                    //---
                    strSQL = "select N5_ID from P_QZ_N5_"+N5_TB+" where N5_3='1' and N1_ID=" + N1_ID + " and N2_ID=" + N2_ID;
                    NewID = pnx.GetDB(strSQL, "N5_ID");
                    // Only nodes with an N5 record that has N5_3 '1' add an entry. Here that is
                    // found through pnx.GetDB, and the SQL tree renderer makes the same check.
                    if (NewID != "")
                    {
                        ADD_N2_1.Append(NewID).Append(",");
                    }
                    //--
                    strSQL = "select * from P_QZ_N2 where SubID=" + N2_ID;
                    // Checks for children with pnx.CkSql, whereas the tree renderers and the
                    // Access walk use pnx.CkDB.
                    if (pnx.CkSql(strSQL) == "Y")
                    {
                        ADD_N2_1.Append(D_1_3_3_9_SQL_Sub(N1_ID, N2_ID, N5_TB)).Append(",");
                    }
                }
                cmd1.Connection.Close();
                Conn1.Close();
            }
            //--
            return ADD_N2_1.ToString().TrimEnd(',');
        }
        //--
        string D1_3_3_9_MDB(string N1_ID, string N5_TB)
        {
            // OleDb version of D1_3_3_9_SQL, with the same PageDB output form.
            string strSQL;
            string SubID, N2_ID, N2_1;
            StringBuilder ADD_N2_1 = new StringBuilder();
            //--
            ADD_N2_1.Append("PageDB=\"");
            //--
            strSQL = "select * from P_QZ_N2 where N1_ID=" + N1_ID + " order by N2_3,N2_2";
            //--
            using (OleDbConnection Conn1 = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand cmd1;
                OleDbDataReader dr;
                cmd1 = new OleDbCommand(strSQL);
                cmd1.Connection = Conn1;
                cmd1.Connection.Open();
                dr = cmd1.ExecuteReader();
                while (dr.Read())
                {
                    SubID = dr["SubID"].ToString();
                    N2_ID = dr["N2_ID"].ToString();
                    N2_1 = dr["N2_1"].ToString();
                    if (SubID == "0")
                    {
                        ADD_N2_1.Append(D_1_3_3_9_MDB_Sub(N1_ID, N2_ID, N5_TB)).Append(",");
                    }
                }
                cmd1.Connection.Close();
                Conn1.Close();
            }
            //--
            return ADD_N2_1.ToString().TrimEnd(',') + "\";";
        }
        //--
        string D_1_3_3_9_MDB_Sub(string N1_ID, string N2_ID, string N5_TB)
        {
            string strSQL;
            string NewID;
            StringBuilder ADD_N2_1 = new StringBuilder();
            //--
            strSQL = "select * from P_QZ_N2 where SubID=" + N2_ID + " order by N2_3,N2_2";
            //--
            using (OleDbConnection Conn1 = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand cmd1;
                OleDbDataReader dr;
                cmd1 = new OleDbCommand(strSQL);
                cmd1.Connection = Conn1;
                cmd1.Connection.Open();
                dr = cmd1.ExecuteReader();
                while (dr.Read())
                {
                    N2_ID = dr["N2_ID"].ToString();
                    //---
                    strSQL = "select N5_ID from P_QZ_N5_" + N5_TB + " where N5_3='1' and N1_ID=" + N1_ID + " and N2_ID=" + N2_ID;
                    NewID = pnx.GetDB(strSQL, "N5_ID");
                    if (NewID != "")
                    {
                        ADD_N2_1.Append(NewID).Append(",");
                    }
                    //--
                    strSQL = "select * from P_QZ_N2 where SubID=" + N2_ID;
                    // Child check for the Access walk, after which the same depth-first order as
                    // the SQL version follows.
                    if (pnx.CkDB(strSQL) == "Y")
                    {
                        ADD_N2_1.Append(D_1_3_3_9_MDB_Sub(N1_ID, N2_ID, N5_TB)).Append(",");
                    }
                }
                cmd1.Connection.Close();
                Conn1.Close();
            }
            //--
            return ADD_N2_1.ToString().TrimEnd(',');
        }
        //--
        string D1_3_3_7_SQL(string N1_ID, string N5_TB)
        {
            // Lists every N5_ID in P_QZ_N5_<N5_TB> for N1_ID with N5_3 '1', ordered by N5_2,
            // without looking at the catalog tree. For example, rows 4 and 9 give PageDB="4,9";.
            string strSQL;
            string N5_ID;
            StringBuilder ADD_N5_ID = new StringBuilder();
            //--
            ADD_N5_ID.Append("PageDB=\"");
            //--
            strSQL = "select N5_ID from P_QZ_N5_"+N5_TB+" where N5_3='1' and N1_ID=" + N1_ID + " order by N5_2";
            //--
            using (SqlConnection Conn1 = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand cmd1;
                SqlDataReader dr;
                cmd1 = new SqlCommand(strSQL);
                cmd1.Connection = Conn1;
                cmd1.Connection.Open();
                dr = cmd1.ExecuteReader();
                while (dr.Read())
                {
                    N5_ID = dr["N5_ID"].ToString();

                    ADD_N5_ID.Append(N5_ID).Append(",");
                }
                cmd1.Connection.Close();
                Conn1.Close();
            }
            //--
            return ADD_N5_ID.ToString().TrimEnd(',') + "\";";
        }
        //--
        string D1_3_3_7_MDB(string N1_ID, string N5_TB)
        {
            // OleDb version of D1_3_3_7_SQL.
            string strSQL;
            string N5_ID;
            StringBuilder ADD_N5_ID = new StringBuilder();
            //--
            ADD_N5_ID.Append("PageDB=\"");
            //--
            strSQL = "select N5_ID from P_QZ_N5_" + N5_TB + " where N5_3='1' and N1_ID=" + N1_ID + " order by N5_2";
            //--
            using (OleDbConnection Conn1 = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand cmd1;
                OleDbDataReader dr;
                cmd1 = new OleDbCommand(strSQL);
                cmd1.Connection = Conn1;
                cmd1.Connection.Open();
                dr = cmd1.ExecuteReader();
                while (dr.Read())
                {
                    N5_ID = dr["N5_ID"].ToString();
                    ADD_N5_ID.Append(N5_ID).Append(",");
                }
                cmd1.Connection.Close();
                Conn1.Close();
            }
            //--
            return ADD_N5_ID.ToString().TrimEnd(',') + "\";";
        }
        //--
        string Get_N2_1(string SubID)
        {
            // Builds the name path of a node by climbing SubID links up to a root. Despite its
            // name, the parameter takes the node's own N2_ID. For example, node 7 named C has
            // parent 3 named B, whose SubID is 0, so the result is "B > C".
            string strSQL;
            string N2_1;
            StringBuilder ADD_N2_1 = new StringBuilder();
            //--
            string[] Temp_Txt = new string[2];
            for (int i = 0; i < 2; i++) { Temp_Txt[i] = ""; }
            //--
            strSQL = "select SubID,N2_1 from P_QZ_N2 where N2_ID=" + SubID;
            // Reads SubID and N2_1 of the node into the first two slots. The parameter is then
            // reused to hold the parent id.
            pnx.GetDB2(strSQL, "SubID,N2_1", ref Temp_Txt);
            SubID = Temp_Txt[0].ToString();
            N2_1 = Temp_Txt[1].ToString();
            //--
            if (SubID != "0" && SubID != "")
            {
                // Recurses on the parent first, so names read from the root down. The recursion
                // stops at SubID "0" or at an empty value, which is what comes back when no row
                // matches.
                ADD_N2_1.Append(Get_N2_1(SubID)).Append(" > ").Append(N2_1);
            }
            else
            {
                ADD_N2_1.Append(N2_1);
            }
            //--
            return ADD_N2_1.ToString();
        }

        /// <summary>
        /// 页面-显示
        /// </summary>
        void D1_3_4()
        {
            // Writes the record page for one catalog node. It resolves N1 and the node path,
            // counts the logged-in user's records under that node, fetches the record for page NP,
            // and fills the template placeholders. Finally it writes the page and a small form
            // check script.
            string strSQL, N1_ID, N2_ID, N1_1, N1_8;
            string SubID = "", N2_1 = "";
            string N5_ID = "", N5_1 = "", N5_2 = "", N5_3 = "", N5_5 = "", strID, B1_1, DivText, B1_ID, NNN_TB;
            //--
            string U1_1 = "";
            //--
            N1_ID = pnx.ckw2("N1_ID");
            // Converting to Int64 turns the request value into a plain number before it is put
            // into SQL text. Non-numeric input raises a FormatException.
            if (N1_ID != "") { N1_ID = Convert.ToInt64(N1_ID).ToString(); }
            N2_ID = pnx.ckw2("N2_ID");
            //--
            string NP = pnx.ckw2("NP");
            // With no NP in the request the first record is shown. I_NP is then 1-based, for
            // example NP "3" shows the third record.
            if (NP == "") { NP = "1"; }
            int Max_NP;
            int L_NP = 1, N_NP = 1;
            int I_NP = Convert.ToInt32(NP);
            //--
            string[] Temp_Txt = new string[12];
            for (int i = 0; i < 12; i++) { Temp_Txt[i] = ""; }
            //--
            StringBuilder ADD_HTM = new StringBuilder();
            //--
            pnx.JsCk();
            pnx.JsCo();
            pnx.JsIs();
            //--
            strSQL = "select * from P_QZ_N1 where N1_ID=" + N1_ID;
            // Only the first four of the twelve slots are filled: N1_1, N1_8, B1_ID and N5_TB.
            // N5_TB picks which P_QZ_N5_ table the later queries read.
            pnx.GetDB2(strSQL, "N1_1,N1_8,B1_ID,N5_TB", ref Temp_Txt);
            N1_1 = Temp_Txt[0].ToString();
            N1_8 = Temp_Txt[1].ToString();
            B1_ID = Temp_Txt[2].ToString();
            NNN_TB = Temp_Txt[3].ToString();
            //--
            if (N2_ID == "")
            {
                // An absent N2_ID becomes "0", so the count and the record query below look at
                // records stored at N2_ID 0.
                N2_ID = "0";
            }
            else
            {
                N2_ID = Convert.ToInt64(N2_ID).ToString();
                strSQL = "select SubID,N2_1 from P_QZ_N2 where N2_ID=" + N2_ID;
                pnx.GetDB2(strSQL, "SubID,N2_1", ref Temp_Txt);
                SubID = Temp_Txt[0].ToString();
                N2_1 = Temp_Txt[1].ToString();
                if (N2_ID != "0")
                {
                    // Any non-zero node gets its full "parent > child" path from Get_N2_1, which
                    // replaces the single name read just above.
                    N2_1 = Get_N2_1(N2_ID);
                }
                else
                {
                    N2_1 = "";
                }
            }
            if (N2_1 == "")
            {
                // Falls back to the label 正文 when there is no node or the node has no name.
                N2_1 = "正文";
            }
            //--
            ADD_HTM.Append(web_head("9"));
            // The template goes after the page head in one builder, so the Replace calls below
            // also act on any placeholders inside the head.
            ADD_HTM.Append(pnx.ReadMB(M1_1, "9", "M1_5"));
            //--
            strSQL = "select count(N5_ID) as c from P_QZ_N5_"+NNN_TB+" where N1_ID=" + N1_ID + " and N2_ID=" + N2_ID + " and U1_1='" + LoginName + "'";
            // The count uses the same filter as the record query below, so Max_NP is the number of
            // pages the user can step through, one record per page.
            Max_NP = Convert.ToInt32(pnx.GetMaxDB(strSQL));

            if (Max_NP < 1)
            {
                // With no records of this user under the node, the page also gets a call to
                // CO('Set_1').
                ADD_HTM.Append("<script>CO('Set_1')</script>");
            }
            //--
            L_NP = I_NP - 1;
            // The previous and next page numbers come from the current one. For example, I_NP 5
            // with Max_NP 5 gives L_NP 4 and N_NP 6, and the clamp below turns 6 into 5.
            N_NP = I_NP + 1;
            //--
            if (L_NP < 1) { L_NP = 1; }
            // L_NP is clamped up to 1 first and N_NP down to Max_NP after it. With Max_NP 0, N_NP
            // therefore ends at 0.
            if (N_NP > Max_NP) { N_NP = Max_NP; }
            //--

            strSQL = "select U1_1,N5_ID,N5_1,N5_2,N5_3,N5_5 from P_QZ_N5_"+NNN_TB+" where N1_ID=" + N1_ID + " and N2_ID=" + N2_ID + " and U1_1='" + LoginName + "' order by N5_2";
            // GetN5 skips to the I_NP-th row of this ordered query. If that row does not exist,
            // the N5 fields keep their empty starting values.
            GetN5(strSQL, I_NP, ref N5_ID, ref N5_1, ref N5_2, ref N5_3, ref N5_5, ref U1_1);
            //--
            DivText = "";

            // Maps the N5_3 code to a status label: "0" gives red 删除, "1" gives 已批, "5" gives
            // green 待批. Any other value, including empty when no record was found, gives blue 待录.
            switch (N5_3)
            {
                case "0": DivText = "<font color=red>删除</font>"; break;
                case "1": DivText = "已批"; break;
                case "5": DivText = "<font color=green>待批</font>"; break;
                default: DivText = "<font color=blue>待录</font>"; break;
            }

            //--
            B1_1 = pnx.NB_Get(M1_1, B1_ID, "B1_1");
            ADD_HTM.Replace("<!--本类名称-->", B1_1);
            ADD_HTM.Replace("<!--类别编号-->", B1_ID);
            ADD_HTM.Replace("<!--审批状态-->", DivText);
            ADD_HTM.Replace("<!--标题-->", N1_1);
            strID = "D1_3_4";
            // Nodes whose N1_8 is "3" point the title link at D1_3_5 instead of D1_3_4.
            if (N1_8 == "3") { strID = "D1_3_5"; }
            ADD_HTM.Replace("<!--标题URL-->", strID);
            ADD_HTM.Replace("<!--编号-->", N1_ID);
            ADD_HTM.Replace("<!--目录编号-->", N2_ID);
            ADD_HTM.Replace("<!--目录名称-->", N2_1);
            ADD_HTM.Replace("<!--N1_8-->", N1_8);
            ADD_HTM.Replace("<!--类别号-->", B1_ID);

            //--
            ADD_HTM.Replace("<!--贴子编号-->", N5_ID);
            ADD_HTM.Replace("<!--副标题-->", N5_1);
            ADD_HTM.Replace("<!--录入人-->", U1_1);
            ADD_HTM.Replace("<!--录入时间-->", N5_2);            
            //--
            ADD_HTM.Replace("<!--EndPage-->", Max_NP.ToString());
            ADD_HTM.Replace("<!--LastPage-->", L_NP.ToString());
            ADD_HTM.Replace("<!--NextPage-->", N_NP.ToString());
            ADD_HTM.Replace("<!--NowPage-->", I_NP.ToString());
            ADD_HTM.Replace("<!--MaxPage-->", Max_NP.ToString());
            ADD_HTM.Replace("<!--区公用代码-->", MB_Menu);

            ADD_HTM.Replace("<!--内容-->", N5_5);
            ADD_HTM.Append(web_end());
            // The filled page goes out first, and the script defining ck follows it in the same
            // response.
            Response.Write(ADD_HTM);
            //--
            Response.Write("<script>function ck()");
            // ck returns false and selects the story field of form LgS when CkTxt2 returns 0 for
            // it, which stops the form from submitting.
            Response.Write("{");
            Response.Write("if(CkTxt2(document.LgS.story.value,'内容')==0) {document.LgS.story.select(); return false;}");
            Response.Write("}");
            Response.Write("</script>");
            //--
        }
        //--
        void GetN5(string strSQL, int NowNP, ref string N5_ID, ref string N5_1, ref string N5_2, ref string N5_3, ref string N5_5, ref string U1_1)
        {
            //当前处理数据库类型，lx=0为sql，lx=1为access
            string Lx = pnx.SelSQL();
            //--
            if (Lx == "0")
            {
                //--调用SQL取值
                GetN5_SQL(strSQL, NowNP, ref N5_ID, ref N5_1, ref N5_2, ref N5_3, ref N5_5, ref U1_1);
            }
            else if (Lx == "1")
            {
                //--调用MDB取值
                GetN5_MDB(strSQL, NowNP, ref N5_ID, ref N5_1, ref N5_2, ref N5_3, ref N5_5, ref U1_1);
            }

        }
        //--
        void GetN5_SQL(string strSQL, int NowNP, ref string N5_ID, ref string N5_1, ref string N5_2, ref string N5_3, ref string N5_5, ref string U1_1)
        {
            // Runs strSQL and copies six columns of row NowNP, counted from 1, into the ref
            // parameters. The query must return the columns U1_1, N5_ID, N5_1, N5_2, N5_3 and
            // N5_5.
            using (SqlConnection Conn1 = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand cmd1 = new SqlCommand(strSQL);
                cmd1.Connection = Conn1;
                cmd1.Connection.Open();
                SqlDataReader dr = cmd1.ExecuteReader();
                // Skips NowNP - 1 rows. For NowNP 3 it reads twice and the third Read lands on the
                // wanted row. If the rows run out first, Read returns false and the ref values are
                // left as they were.
                for (int g = 1; g < NowNP; g++) { dr.Read(); }
                if (dr.Read())
                {
                    N5_ID = dr["N5_ID"].ToString();
                    U1_1 = dr["U1_1"].ToString();
                    N5_1 = dr["N5_1"].ToString();
                    N5_2 = dr["N5_2"].ToString();
                    N5_3 = dr["N5_3"].ToString();
                    N5_5 = dr["N5_5"].ToString();
                }
                cmd1.Connection.Close();
                Conn1.Close();
            }
        }
        //--
        void GetN5_MDB(string strSQL, int NowNP, ref string N5_ID, ref string N5_1, ref string N5_2, ref string N5_3, ref string N5_5, ref string U1_1)
        {
            // OleDb version of GetN5_SQL, with the same skip-then-read rule.
            using (OleDbConnection Conn1 = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand cmd1 = new OleDbCommand(strSQL);
                cmd1.Connection = Conn1;
                cmd1.Connection.Open();
                OleDbDataReader dr = cmd1.ExecuteReader();
                for (int i = 1; i < NowNP; i++) { dr.Read(); }
                if (dr.Read())
                {
                    N5_ID = dr["N5_ID"].ToString();
                    U1_1 = dr["U1_1"].ToString();
                    N5_1 = dr["N5_1"].ToString();
                    N5_2 = dr["N5_2"].ToString();
                    N5_3 = dr["N5_3"].ToString();
                    N5_5 = dr["N5_5"].ToString();
                }
                cmd1.Connection.Close();
                Conn1.Close();
            }
        }
        //--获取最新编号
        string GetNewID(string strSQL, string N5_TB)
        {
            //--取值的N5_ID
            string NewID = "";
            //当前处理数据库类型，lx=0为sql，lx=1为access
            string Lx = pnx.SelSQL();
            //--
            if (Lx == "0")
            {
                //--调用SQL查询
                NewID = GetNewID_SQL(strSQL, N5_TB);
            }
            else if (Lx == "1")
            {
                //--调用MDB查询
                NewID = GetNewID_MDB(strSQL, N5_TB);
            }
            // When pnx.SelSQL() returns neither "0" nor "1", neither path runs and an empty string
            // is returned.
            return NewID;
        }
        //--
        string GetNewID_SQL(string strSQL, string N5_TB)
        {
            // pnx.WriteSql runs strSQL and hands back its result through the ref argument.
            string NewID = "";
            //--
            pnx.WriteSql(strSQL,ref NewID);
            //--
            return NewID;
        }
        //--
        string GetNewID_MDB(string strSQL, string N5_TB)
        {
            // Runs the write on the Access database first. The new ID is then looked up with a
            // separate query.
            pnx.WriteMdb(strSQL);    
            string NewID;
            // Takes the largest N5_ID of the logged-in user in P_QZ_N5_<N5_TB>. Right after the
            // write, that value is returned as the new record's ID.
            strSQL = "select top 1 N5_ID from P_QZ_N5_" + N5_TB + " where U1_1='" + LoginName + "' order by N5_ID Desc";
            NewID = pnx.GetMdb(strSQL, "N5_ID");
            return NewID;
        }
    }
}

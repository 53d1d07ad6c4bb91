/*
 * Renders and handles admin pages for style schemes, which are P_QZ_B12 rows built from template
 * rows in P_QZ_MB, plus one update handler for P_QZ_B8 rows. D4_6 renders an add form, and its
 * post goes to D4_6_3, which stores the chosen templates in B12_4 as
 * "group,templateId|group,templateId". D4_6_4 lists the schemes, with links to D4_6_5 to activate
 * a scheme and D4_6_7 to edit one, and it posts deletions to D4_6_6. D4_6_5, IsInM12 and IsInMID
 * all parse that same B12_4 format. Every database listing has a SqlClient variant and an OleDb
 * variant, chosen by pnx.SelSQL() returning "0" or "1".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data.Sql;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text;
using AspxOS_Tools;
namespace TeldeLix
{
	public partial class TeldeLix : System.Web.UI.Page
	{
        /// <summary>
        /// Returns true only when every character is a digit or a comma, so "12,7" passes while
        /// "-3" and "1 2" fail. An empty string also returns true because the loop never runs,
        /// which is why each caller tests for "" separately before relying on this.
        /// </summary>
        private bool IsNumList(string S)
		{
			foreach (char C in S)
			{
				if ((C<'0' || C>'9') && C!=',')
				{
					return false;
				}
			}
			return true;
		}


        /// <summary>
        /// Updates one P_QZ_B8 row from ten posted fields, then calls Ref_B8 with the same ID and
        /// returns to the D4_3 page. Callers whose A0 value is "1" or "2" may write all ten
        /// columns. Anyone else must appear in the row's stored B8_9 list, and may write only
        /// B8_2–B8_6 and B8_10.
        /// </summary>
        private void D4_5_2()
		{
			string SQL;
			string ID;
			ID=pnx.cfw("B8_ID");
			string B8_1;
			string B8_2;
			string B8_3;
			string B8_4;
			string B8_5;
			string B8_6;
			string B8_7;
			string B8_8;
			string B8_9;
			string B8_10;
			B8_1=pnx.cfw("B8_1");
			B8_2=pnx.cfw("B8_2");
			B8_3=pnx.cfw("B8_3");
			B8_4=pnx.cfw("B8_4");
			B8_5=pnx.cfw("B8_5");
			B8_6=pnx.cfw("B8_6");
			B8_7=pnx.cfw("B8_7");
			B8_8=pnx.cfw("B8_8");
			B8_9=pnx.cfw("B8_9");
			B8_10=pnx.cfw("B8_10");
			// ID is placed into the SQL unquoted, so it must be non-empty and contain only digits
			// and commas before any query is built.
			if (ID=="" || !IsNumList(ID))
			{
				pnx.GoTo("TeldeLix.aspx?A=D4_3");
			}
			//判断是否能管理该广告（B8_9 管理者名单）
			SQL="select B8_9 from P_QZ_B8 where B8_ID="+ID;
			// The permission check uses the manager list already stored in the row, not the posted
			// B8_9, so a non-admin cannot add themselves by posting a new list.
			string B8_9T=pnx.GetDB(SQL,"B8_9");
			string admin=pnx.User_U3_2_Get(LoginName,"A0");
			// A non-admin is sent back with the 权限不够 message when pnx.IsIN returns "N" for
			// LoginName against the stored list.
			if (admin!="1" && admin!="2")
			{
				if (pnx.IsIN(LoginName,B8_9T)=="N")
				{
					pnx.GoTo("TeldeLix.aspx?A=D4_3","权限不够！");
				}
			}
			// Only admins reach the full update, so only they can change B8_1, B8_7, B8_8 and the
			// manager list B8_9.
			if (admin=="1" || admin=="2")
			{
				SQL="update P_QZ_B8 set B8_1='"+SqlText(B8_1)+"',B8_2='"+SqlText(B8_2)+"',B8_3='"+SqlText(B8_3)+"',B8_4='"+SqlText(B8_4)+"',B8_5='"+SqlText(B8_5)+"',B8_6='"+SqlText(B8_6)+"',B8_7='"+SqlText(B8_7)+"',B8_8='"+SqlText(B8_8)+"',B8_9='"+SqlText(B8_9)+"',B8_10='"+SqlText(B8_10)+"' where B8_ID="+ID;
			}
			else{
				// The non-admin update leaves B8_1, B8_7, B8_8 and B8_9 untouched, even though
				// those values were also posted.
				SQL="update P_QZ_B8 set B8_2='"+SqlText(B8_2)+"',B8_3='"+SqlText(B8_3)+"',B8_4='"+SqlText(B8_4)+"',B8_5='"+SqlText(B8_5)+"',B8_6='"+SqlText(B8_6)+"',B8_10='"+SqlText(B8_10)+"' where B8_ID="+ID;
			}
			pnx.WriteDB(SQL);
			// Ref_B8 runs after the write so that it works from the updated row.
			Ref_B8(ID);
			pnx.GoTo("TeldeLix.aspx?A=D4_3");
		}

        /// <summary>
        /// Maps a system code to its display label for page titles and listing cells. Any code not
        /// in the switch, including "", gives the 未知 label.
        /// </summary>
        private string Get_MB(string M1_1)
		{
			string M1_2="";
			switch(M1_1)
			{
				case "U":M1_2="会员系统";break;
				case "B":M1_2="社区系统";break;
				case "I":M1_2="网页系统";break;
				case "D":M1_2="下载系统";break;
				case "F":M1_2="ServU系统";break;
				case "PB":M1_2="评比系统";break;
				case "Q":M1_2="企业中心";break;
				default:M1_2="未知";break;
			}
			return M1_2;
		}
        /// <summary>
        /// Renders the form for adding a scheme to the system chosen by M1_1, and redirects to D1_2
        /// when M1_1 is empty. The grid written by D4_6_1 supplies the M1_2 checkboxes and one
        /// MB_ID&lt;group&gt; radio set per group. The hidden A field routes the post to D4_6_3.
        /// </summary>
        private void D4_6()
		{
			//判断是否为管理者
			GetPower("A0","2");
			Banner_Admin();

			//系统名称
			string M1_1="";
			string M1_1_N="";
			M1_1=pnx.ck("M1_1");
			if (M1_1=="")
			{
				pnx.GoTo("TeldeLix.aspx?A=D1_2");
			}
			// M1_1_N is used both in the title and as the row label beside the template grid.
			M1_1_N=Get_MB(M1_1);
			
			pnx.JsCo();
			pnx.JsCk();
			// Defines the bg1/bg2 classes used for alternating row colours.
			Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style>");
			Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作："+M1_1_N+"风格管理</td></tr></table>");
			Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
			// The form posts back to this same page, and the hidden A field chooses which handler
			// runs.
			Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ck())>");
			Response.Write("<tr><td align=right width=100>代码名称：</td><td><input type=text name=B12_1 value='' maxlength=50 size=50></td></tr>");
			Response.Write("<tr>");
			Response.Write("<td align=right>"+M1_1_N+"：</td><td>");
			D4_6_1(M1_1);
			Response.Write("</td>");
			Response.Write("</tr>");
			//添加按钮
			Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
			// M1_1 is sent back hidden, so D4_6_3 stores the system code with the new scheme.
			Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=M1_1 value='"+HtmlAttr(M1_1)+"'><input type=hidden name=A value='D4_6_3'><input type=submit value=' 添 加 '> <br><br></td></tr>");
			Response.Write("</form></table>");
			//检查表单
			Response.Write("<script>");
			// ck() returns false and selects the name field when CkTxt2 gives 0, which cancels the
			// submit. Otherwise it returns undefined, and the submit goes ahead.
			Response.Write("function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.B12_1.value,'名称')==0) {document.L.B12_1.select(); return false;}");
			Response.Write("}");
			Response.Write("</script>");
		}

        /// <summary>
        /// Writes the template grid for system M1_1 by querying its distinct M1_2 groups. The query
        /// is sent to the SqlClient or OleDb writer based on pnx.SelSQL(). It writes nothing if
        /// M1_1 is empty or if SelSQL returns anything other than "0" or "1".
        /// </summary>
        private void D4_6_1(string M1_1)
		{
			//判断是否为管理者
			GetPower("A0","2");
			if (M1_1=="")
			{
				return;
			}
			string sql;
			sql="select DISTINCT M1_2 from P_QZ_MB where M1_1='"+SqlText(M1_1)+"' order by M1_2 ";
			switch (pnx.SelSQL())
			{
				case "0":
					D4_6_1_SQL(sql, M1_1);
					break;
				case "1":
					D4_6_1_MDB(sql, M1_1);
					break;
			}
		}
        /// <summary>
        /// Writes one table row per group whose pnx.GetMB label is non-empty. Each row holds a
        /// pre-checked M1_2 checkbox and, through D4_6_2_SQL, the group's template radios. Groups
        /// with an empty label are skipped and do not advance T.
        /// </summary>
        private void D4_6_1_SQL(string strSQL,string M1_1)
        {
            string M1_2, M1_2_V;
            int T = 0;
            Response.Write("<style>");
            Response.Write(".trb1{background-color:#fff}");
            Response.Write(".trb2{background-color:#f0f0f0}");
            Response.Write("</style>");
            Response.Write("<table bgcolor=#888888 cellspacing=1 cellpadding=4>");
            using (SqlConnection cn = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand cm = new SqlCommand(strSQL);
                cm.Connection = cn;
                cm.Connection.Open();
                SqlDataReader dr = cm.ExecuteReader();
                while (dr.Read())
                {
                    M1_2 = dr["M1_2"].ToString();
                    M1_2_V = pnx.GetMB(M1_1, M1_2);
                    if (M1_2_V != "")
                    {
                        //输出
                        T++;
                        // T counts 1, 2, then resets to 0, so the rows alternate trb1, trb2, trb1,
                        // and so on, matching the two classes defined above.
                        Response.Write("<tr class=trb" + T + "><td valign=top><input type=checkbox name=M1_2 value='" + M1_2 + "' checked> ");
                        //Option
                        Response.Write(M1_2_V);
                        //MB_ID
                        Response.Write("</td><td valign=top>");
                        // strSQL is reused for the inner query. The outer reader is already
                        // executing, so reassigning the string does not affect it.
                        strSQL = "select MB_ID,M1_3 from P_QZ_MB where M1_1='" + SqlText(M1_1) + "' and M1_2='" + SqlText(M1_2) + "'";
                        // The nested call opens its own connection because this reader still holds
                        // the outer one.
                        D4_6_2_SQL(strSQL, M1_2);
                        Response.Write("</td></tr>");
                        if (T > 1)
                        {
                            T = 0;
                        }
                    }
                }
                cm.Connection.Close();
                cn.Close();
            }
            Response.Write("</table>");
        }
        /// <summary>
        /// Writes one radio per template row in a group, and falls back to MB_ID as the label when
        /// M1_3 is empty. The radio name is "MB_ID" plus the group, so each group forms its own
        /// radio set, and D4_6_3 reads it back under that same name.
        /// </summary>
        private void D4_6_2_SQL(string strSQL, string M1_2)
        {
            string MB_ID, MB_ID_V;
            using (SqlConnection cn = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand cm = new SqlCommand(strSQL);
                cm.Connection = cn;
                cm.Connection.Open();
                SqlDataReader dr = cm.ExecuteReader();
                while (dr.Read())
                {
                    MB_ID = dr["MB_ID"].ToString();
                    MB_ID_V = dr["M1_3"].ToString();
                    if (MB_ID_V == "")
                    {
                        MB_ID_V = MB_ID;
                    }
                    // Every radio carries checked. Within one name, a browser keeps the last
                    // checked radio selected, so the last row read is preselected.
                    Response.Write("<input type=radio name=MB_ID" + M1_2 + " value='" + MB_ID + "' checked>" + MB_ID_V + "&nbsp;&nbsp;&nbsp;&nbsp;");
                }
                cm.Connection.Close();
                cn.Close();
            }
        }

        /// <summary>
        /// OleDb counterpart of D4_6_1_SQL, using the pnx.MyMDB() connection string, with the same
        /// row alternation and skip rule.
        /// </summary>
        private void D4_6_1_MDB(string strSQL,string M1_1)
		{
			string M1_2,M1_2_V;
			int T=0;
			Response.Write("<style>");
			Response.Write(".trb1{background-color:#fff}");
			Response.Write(".trb2{background-color:#f0f0f0}");
			Response.Write("</style>");
			Response.Write("<table bgcolor=#888888 cellspacing=1 cellpadding=4>");
			using (OleDbConnection cn=new OleDbConnection(pnx.MyMDB()))
			{
				OleDbCommand cm = new OleDbCommand(strSQL);
				cm.Connection = cn;
				cm.Connection.Open();
				OleDbDataReader dr = cm.ExecuteReader();
				while (dr.Read())
				{
					M1_2=dr["M1_2"].ToString();
                    M1_2_V = pnx.GetMB(M1_1, M1_2);
                    if (M1_2_V != "")
                    {
                        //输出
                        T++;
                        Response.Write("<tr class=trb" + T + "><td valign=top><input type=checkbox name=M1_2 value='" + M1_2 + "' checked> ");
                        //Option
                        Response.Write(M1_2_V);
                        //MB_ID
                        Response.Write("</td><td valign=top>");
                        strSQL = "select MB_ID,M1_3 from P_QZ_MB where M1_1='" + SqlText(M1_1) + "' and M1_2='" + SqlText(M1_2) + "'";
                        D4_6_2_MDB(strSQL, M1_2);
                        Response.Write("</td></tr>");
						// Same alternation as the SqlClient version: T runs 1, 2, then back to 0.
						if (T>1) {T=0;}
					}
				}
				cm.Connection.Close();
				cn.Close();
			}
			Response.Write("</table>");
		}
        /// <summary>
        /// OleDb counterpart of D4_6_2_SQL. The using block disposes the connection, which closes
        /// it.
        /// </summary>
        private void D4_6_2_MDB(string strSQL, string M1_2)
        {
            string MB_ID, MB_ID_V;
            using (OleDbConnection cn = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand cm = new OleDbCommand(strSQL);
                cm.Connection = cn;
                cm.Connection.Open();
                OleDbDataReader dr = cm.ExecuteReader();
                while (dr.Read())
                {
                    MB_ID = dr["MB_ID"].ToString();
                    MB_ID_V = dr["M1_3"].ToString();
                    if (MB_ID_V == "")
                    {
                        MB_ID_V = MB_ID;
                    }
                    Response.Write("<input type=radio name=MB_ID" + M1_2 + " value='" + MB_ID + "' checked>" + MB_ID_V + "&nbsp;&nbsp;&nbsp;&nbsp;");
                }
                cm.Connection.Close();
            }
        }

        /// <summary>
        /// Saves a new scheme from the add form. The checked M1_2 values are expected as a
        /// comma-separated list. For each group, the radio value MB_ID&lt;group&gt; is paired with
        /// it. For example, groups "A,B" with MB_IDA=5 and MB_IDB=9 build "A,5|B,9|", which is
        /// trimmed to "A,5|B,9". A group with no chosen radio is left out.
        /// </summary>
        private void D4_6_3()
		{
			//判断是否为管理者
			GetPower("A0","2");
			
			StringBuilder M1_2_MB_ID=new StringBuilder();
			string M1_1,M1_2,M1_2_V,MB_ID;
			string B12_1=pnx.cfw("B12_1");
			M1_1=pnx.cfw("M1_1");
			M1_2=pnx.cfw("M1_2");
			foreach (string M1_2_1 in M1_2.Split(',')) 
			{
				M1_2_V=M1_2_1.ToString();
				MB_ID=pnx.cfw("MB_ID"+M1_2_V);
				// Skipping empty radio values keeps every stored pair in "group,id" form for
				// D4_6_5 and the edit page.
				if (MB_ID!="")
				{
					M1_2_MB_ID.Append(M1_2_V).Append(",").Append(MB_ID).Append("|");
				}
			}
			string SQL;
			// New schemes start with B12_2 '0', so the listing shows them as inactive until they
			// are activated through D4_6_5.
			SQL="insert into P_QZ_B12(B12_1,B12_2,B12_3,B12_4) values('"+SqlText(B12_1)+"','0','"+SqlText(M1_1)+"','"+SqlText(M1_2_MB_ID.ToString().TrimEnd('|'))+"')";
			pnx.WriteDB(SQL);
			pnx.GoTo("TeldeLix.aspx?A=D4_6_4");
		}

        /// <summary>
        /// Lists all schemes inside a form that posts A=D4_6_6 with the checked B12_ID boxes and
        /// the chosen Sel action. The rows come from the SqlClient or OleDb writer, chosen by
        /// pnx.SelSQL().
        /// </summary>
        private void D4_6_4()
        {
            //判断是否为管理者
            GetPower("A0", "2");
            Banner_Admin();

            pnx.ck("M1_1");

            pnx.JsCo();
            pnx.JsCk();
            Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style>");
            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：风格管理</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");

            Response.Write("<table width=100% bgcolor=#ccccccc cellspacing=1 cellpadding=3 >");
            Response.Write("<form name=Reg method=post action='TeldeLix.aspx' onsubmit=return(Ck2())><input type=hidden name=A value='D4_6_6'>");
            Response.Write("<tr align=center bgcolor=#dddddd height=30 style=font-weight:900>");
            Response.Write("<td>选择</td><td>系统名称</td><td>方案名称</td><td>状态</td><td>操作</td>");
            Response.Write("</tr>");
            string SQL;
            // Sorting B12_2 descending puts active schemes ('1') above inactive ones ('0'), and
            // B12_3 descending orders them by system code within each status.
            SQL = "select * from P_QZ_B12 order by B12_2 DESC,B12_3 DESC";
            switch (pnx.SelSQL())
            {
                case "0":
                    D4_6_SQL(SQL);
                    break;
                case "1":
                    D4_6_MDB(SQL);
                    break;
            }

            Response.Write("<tr bgcolor=#ffffff>");
            Response.Write("<td colspan=11>");
            Response.Write("<input type=radio name=Sel value='Del'>删除&nbsp;&nbsp;&nbsp;&nbsp;");
            Response.Write("<input type=submit value=' 执 行 '>");
            Response.Write("</td></tr></form>");
            Response.Write("</table>");
            //检查表单
            Response.Write("<script>");
            Response.Write("function Ck2()");
            Response.Write("{");
            // Ck2 counts the checked B12_ID boxes and then the checked Sel radios, and cancels the
            // submit with an alert when either count is below 1.
            Response.Write("n=Reg.elements.length;S=0;");
            Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='B12_ID'){if(Reg.elements[i].checked==true){S++;}}}");
            Response.Write("if(S<1){alert('请选择！');return false;}");
            Response.Write("S=0;");
            Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='Sel'){if(Reg.elements[i].checked==true){S++;}}}");
            Response.Write("if(S<1){alert('请选择一个要操作的功能！');return false;}");
            Response.Write("}");
            Response.Write("</script>");

        }

        /// <summary>
        /// Writes one listing row per scheme, alternating bg1 and bg2 with T. The label comes from
        /// Get_MB of the system code, and the name is HTML-encoded. An inactive status ("0")
        /// becomes a link to the D4_6_5 activation handler. Any other status value shows the red
        /// 启用中 label.
        /// </summary>
        private void D4_6_SQL(string strSQL)
        {
            string B12_ID, B12_1, B12_2, B12_3, B12_1_V;
            B12_1_V = "";
            int T = 0;
            using (SqlConnection cn = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand cm = new SqlCommand(strSQL);
                cm.Connection = cn;
                cm.Connection.Open();
                SqlDataReader dr = cm.ExecuteReader();
                while (dr.Read())
                {
                    B12_ID = dr["B12_ID"].ToString();
                    B12_1 = dr["B12_1"].ToString();
                    B12_2 = dr["B12_2"].ToString();
                    B12_3 = dr["B12_3"].ToString();
                    //输出
                    T++;
                    Response.Write("<tr align=center class=bg" + T + ">");
                    Response.Write("<td align=left><input type=checkbox name=B12_ID value='" + B12_ID + "'></td>");
                    B12_1_V = Get_MB(B12_3);
                    Response.Write("<td>" + B12_1_V + "</td>");
                    Response.Write("<td>" + HttpUtility.HtmlEncode(B12_1) + "</td>");
                    Response.Write("<td>");
                    // Only the exact string "0" counts as inactive. Any other stored value is
                    // shown as active.
                    if (B12_2 == "0")
                    {
                        Response.Write("<a href=TeldeLix.aspx?A=D4_6_5&B12_ID=" + B12_ID + ">停用中</a>");
                    }
                    else
                    {
                        Response.Write("<font color=red>启用中</font>");
                    }
                    Response.Write("</td>");
                    // The edit link carries B12_ID in the query string, where D4_6_7 reads it.
                    Response.Write("<td><a href=TeldeLix.aspx?A=D4_6_7&B12_ID=" + B12_ID + ">查看修改</a></td>");
                    Response.Write("</tr>");
                    if (T > 1) { T = 0; }
                }
                cm.Connection.Close();
                cn.Close();
            }
        }
        /// <summary>
        /// OleDb counterpart of D4_6_SQL, producing identical rows.
        /// </summary>
        private void D4_6_MDB(string strSQL)
        {
            string B12_ID, B12_1, B12_2, B12_3, B12_1_V;
            B12_1_V = "";
            int T = 0;
            using (OleDbConnection cn = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand cm = new OleDbCommand(strSQL);
                cm.Connection = cn;
                cm.Connection.Open();
                OleDbDataReader dr = cm.ExecuteReader();
                while (dr.Read())
                {
                    B12_ID = dr["B12_ID"].ToString();
                    B12_1 = dr["B12_1"].ToString();
                    B12_2 = dr["B12_2"].ToString();
                    B12_3 = dr["B12_3"].ToString();
                    //输出
                    T++;
                    Response.Write("<tr align=center class=bg" + T + ">");
                    Response.Write("<td align=left><input type=checkbox name=B12_ID value='" + B12_ID + "'></td>");
                    B12_1_V = Get_MB(B12_3);
                    Response.Write("<td>" + B12_1_V + "</td>");
                    Response.Write("<td>" + HttpUtility.HtmlEncode(B12_1) + "</td>");
                    Response.Write("<td>");
                    if (B12_2 == "0")
                    {
                        Response.Write("<a href=TeldeLix.aspx?A=D4_6_5&B12_ID=" + B12_ID + ">停用中</a>");
                    }
                    else
                    {
                        Response.Write("<font color=red>启用中</font>");
                    }
                    Response.Write("</td>");
                    Response.Write("<td><a href=TeldeLix.aspx?A=D4_6_7&B12_ID=" + B12_ID + ">查看修改</a></td>");
                    Response.Write("</tr>");
                    if (T > 1) { T = 0; }
                }
                cm.Connection.Close();
                cn.Close();
            }
        }

        /// <summary>
        /// Activates a scheme. It reads the system code (B12_3) and the pair list (B12_4), then
        /// handles each "group,id" pair. All templates in that system group are flagged M1_4='N'
        /// and the chosen template 'Y'. Every scheme of the system is set inactive, this one is set
        /// active, and the cached Application entry for the group is removed. For example,
        /// B12_3="B" with "A,5|C,9" flags templates 5 and 9 and removes the entries MB_B_A and
        /// MB_B_C.
        /// </summary>
        private void D4_6_5()
		{
			//判断是否为管理者
			GetPower("A0","2");
			
			string SQL;
			string B12_ID=pnx.ckw2("B12_ID");
			if (B12_ID=="" || !IsNumList(B12_ID))
			{
				pnx.GoTo("TeldeLix.aspx?A=D4_6_4");
			}
			string M1;
			string M1_2,M1_4,M1_2_M1_4;
			// Index 0 is read as the system code and index 1 as the pair list, in the same order
			// as the column list passed to GetDB2.
			string[] B12_2_1=new string[2]{"",""};
			//通过ID取得相应参数
			SQL="select * from P_QZ_B12 where B12_ID="+B12_ID;
			pnx.GetDB2(SQL,"B12_3,B12_4",ref B12_2_1);
			M1=B12_2_1[0].ToString();
			M1_2_M1_4=B12_2_1[1].ToString();
			foreach (string s in M1_2_M1_4.Split('|')) 
			{
				M1_2_M1_4=s.ToString();
				string[] M1_2_M1_4_1;
				M1_2_M1_4_1=M1_2_M1_4.Split(',');
				M1_2=M1_2_M1_4_1[0].ToString();
				// An entry without a comma gets an empty id and is skipped by the check below.
				M1_4=M1_2_M1_4_1.Length>1 ? M1_2_M1_4_1[1].ToString() : "";
				// The id is concatenated unquoted, so it must be numeric. If no pair passes this
				// check, the scheme's status is left unchanged.
				if (M1_4!="" && M1_2 != "" && IsNumList(M1_4))
				{
					// Clearing the whole group before flagging one template leaves exactly one 'Y'
					// per group among the rows this update touched.
					SQL="update P_QZ_MB set M1_4='N' where M1_1='"+SqlText(M1)+"' and M1_2='"+SqlText(M1_2)+"'";
					pnx.WriteDB(SQL);
					SQL="update P_QZ_MB set M1_4='Y' where MB_ID="+M1_4;
					pnx.WriteDB(SQL);
					// The two B12 status updates repeat for every valid pair and give the same
					// result each time: only this scheme stays active for the system.
					SQL="update P_QZ_B12 set B12_2='0' where B12_3='"+SqlText(M1)+"'";
					pnx.WriteDB(SQL);
					//将自己ID为可用
					SQL="update P_QZ_B12 set B12_2='1' where B12_ID="+B12_ID;
					pnx.WriteDB(SQL);
					//删除该缓存
					Application.Lock();
					Application.Remove("MB_"+M1+"_"+M1_2);
					Application.UnLock();
				}
			}
			pnx.GoTo("TeldeLix.aspx?A=D4_6_4");
		}

        /// <summary>
        /// Deletes the checked schemes when Sel is "Del". Any other Sel value changes nothing and
        /// just returns to the listing. B12_ID holds the checked ids joined by commas, for example
        /// "3,8", which gives "delete ... in(3,8)". The digit-and-comma check keeps the value
        /// within an IN list.
        /// </summary>
        private void D4_6_6()
		{
			//判断是否为管理者
			GetPower("A0","2");
			string SQL;
			string B12_ID=pnx.cfw("B12_ID");
			string Sel=pnx.cfw("Sel");
			if (B12_ID=="" || !IsNumList(B12_ID))
			{
				pnx.GoTo("TeldeLix.aspx?A=D4_6_4");
			}
			switch (Sel)
			{
				case "Del":
					SQL="delete from P_QZ_B12 where B12_ID in("+B12_ID+")";
					pnx.WriteDB(SQL);
					break;
			}
			pnx.GoTo("TeldeLix.aspx?A=D4_6_4");
		}

        /// <summary>
        /// Renders the edit form for one scheme. Its name is HTML-attribute encoded into the text
        /// box, and its stored pairs are passed to D4_6_8 so that the current groups and templates
        /// come up checked. The post goes to D4_6_9_1 with B12_ID hidden.
        /// </summary>
        private void D4_6_7()
		{
			//判断是否为管理者
			GetPower("A0","2");
			Banner_Admin();

			string SQL;
			string M1,B12_4,B12_1;
			string B12_ID=pnx.ckw2("B12_ID");
			if (B12_ID=="" || !IsNumList(B12_ID))
			{
				pnx.GoTo("TeldeLix.aspx?A=D4_6_4");
			}
			string[] B12_2_1=new string[3]{"","","",};
			//通过ID取得相应参数
			SQL="select * from P_QZ_B12 where B12_ID="+B12_ID;
			// The array entries follow the column order given, so index 0 is the system code, 1 is
			// the pair list, and 2 is the name.
			pnx.GetDB2(SQL,"B12_3,B12_4,B12_1",ref B12_2_1);
			M1=B12_2_1[0].ToString();
			B12_4=B12_2_1[1].ToString();
			B12_1=B12_2_1[2].ToString();
			string M1_1=Get_MB(M1);
			pnx.JsCo();
			pnx.JsCk();
			Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style>");
			Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作："+M1_1+"风格管理</td></tr></table>");
			Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
			Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ck())>");
			Response.Write("<tr><td align=right width=100>名称：</td><td><input type=text name=B12_1 value='"+HtmlAttr(B12_1)+"' maxlength=50 size=50></td></tr>");
			Response.Write("<tr>");
			Response.Write("<td align=right>"+M1_1+"：</td><td>");
			D4_6_8(M1,B12_4);
			Response.Write("</td>");
			Response.Write("</tr>");
			//添加按钮
			Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
			Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=B12_ID value='"+B12_ID+"'><input type=hidden name=A value='D4_6_9_1'><input type=submit value=' 修 改 '> <br><br></td></tr>");
			Response.Write("</form></table>");
			//检查表单
			Response.Write("<script>");
			Response.Write("function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.B12_1.value,'名称')==0) {document.L.B12_1.select(); return false;}");
			Response.Write("}");
			Response.Write("</script>");
		}
        /// <summary>
        /// Edit-form counterpart of D4_6_1. It passes the scheme's pair list down so that the
        /// SqlClient or OleDb writer can preselect items from it.
        /// </summary>
        private void D4_6_8(string M1_1, string B12_4)
		{
			//判断是否为管理者
			GetPower("A0","2");
			if (M1_1=="")
			{
				return;
			}
			string sql;
			sql="select DISTINCT M1_2 from P_QZ_MB where M1_1='"+SqlText(M1_1)+"' order by M1_2 ";
			switch (pnx.SelSQL())
			{
				case "0":
					D4_6_8_SQL(sql,M1_1,B12_4);
					break;
				case "1":
					D4_6_8_MDB(sql,M1_1,B12_4);
					break;
			}
		}
        /// <summary>
        /// Returns "Y" when any pair in B12_4 has M1_2 as its group part, and "N" otherwise. For
        /// example, with "A,5|C,9", the group "C" gives "Y" and "B" gives "N". The string flag is
        /// compared as "Y" by the callers.
        /// </summary>
        private string IsInM12(string M1_2, string B12_4)
		{
			string M1;
			string M1_12="N";
			string M1_12_V;
			foreach (string S1 in B12_4.Split('|')) 
			{
				M1=S1.ToString();
				string[] M1_12_V1;
				M1_12_V1=M1.Split(',');
				M1_12_V=M1_12_V1[0].ToString();
				if (M1_12_V==M1_2)
				{
					M1_12="Y";
					return M1_12;
				}
			}
			return M1_12;
		}
        /// <summary>
        /// Returns "Y" when any pair's id part equals MB_ID, whichever group that pair belongs to.
        /// With "A,5|C,9", "9" gives "Y". Entries without a comma are skipped, so indexing [1]
        /// cannot run past the array.
        /// </summary>
        private string IsInMID(string MB_ID, string B12_4)
		{
			string M1;
			string M1_ID="N";
			string M1_ID_V;
			foreach (string S1 in B12_4.Split('|')) 
			{
				M1=S1.ToString();
				string[] M1_12_V1;
				M1_12_V1=M1.Split(',');
				if (M1_12_V1.Length<2)
				{
					continue;
				}
				M1_ID_V=M1_12_V1[1].ToString();
				if (M1_ID_V==MB_ID)
				{
					M1_ID="Y";
					return M1_ID;
				}
			}
			return M1_ID;
		}
        /// <summary>
        /// Same grid as D4_6_1_SQL, except that a group's checkbox is checked only when IsInM12
        /// finds that group in the scheme's pairs. Rows still alternate trb1 and trb2 through T.
        /// </summary>
        private void D4_6_8_SQL(string strSQL, string M1_1, string B12_4)
        {
            string M1_2, M1_2_V;
            string M1_12 = "";
            int T = 0;
            Response.Write("<style>");
            Response.Write(".trb1{background-color:#fff}");
            Response.Write(".trb2{background-color:#f0f0f0}");
            Response.Write("</style>");
            Response.Write("<table bgcolor=#888888 cellspacing=1 cellpadding=4>");
            using (SqlConnection cn = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand cm = new SqlCommand(strSQL);
                cm.Connection = cn;
                cm.Connection.Open();
                SqlDataReader dr = cm.ExecuteReader();
                while (dr.Read())
                {
                    M1_2 = dr["M1_2"].ToString();
                    M1_2_V = pnx.GetMB(M1_1, M1_2);
                    if (M1_2_V != "")
                    {
                        //输出
                        T++;
                        //是否被选中
                        M1_12 = "";
                        // M1_12 is reset before each row so that one group's checked state does
                        // not carry over to the next.
                        if (IsInM12(M1_2, B12_4) == "Y")
                        {
                            M1_12 = " checked ";
                        }
                        Response.Write("<tr class=trb" + T + "><td valign=top><input type=checkbox name=M1_2 value='" + M1_2 + "' " + M1_12 + "> ");
                        //Option
                        Response.Write(M1_2_V);
                        //MB_ID
                        Response.Write("</td><td valign=top>");
                        strSQL = "select MB_ID,M1_3 from P_QZ_MB where M1_1='" + SqlText(M1_1) + "' and M1_2='" + SqlText(M1_2) + "'";
                        D4_6_9_SQL(strSQL, M1_2, B12_4);
                        Response.Write("</td></tr>");
                        if (T > 1)
                        {
                            T = 0;
                        }
                    }
                }
                cm.Connection.Close();
                cn.Close();
            }
            Response.Write("</table>");
        }
        /// <summary>
        /// Writes a group's template radios, checking only those whose MB_ID appears in the
        /// scheme's pairs. With at most one stored id per group, at most one radio in the set comes
        /// up checked.
        /// </summary>
        private void D4_6_9_SQL(string strSQL, string M1_2, string B12_4)
        {
            string MB_ID, MB_ID_V;
            string MB_1 = "";
            using (SqlConnection cn = new SqlConnection(pnx.MySQL()))
            {
                SqlCommand cm = new SqlCommand(strSQL);
                cm.Connection = cn;
                cm.Connection.Open();
                SqlDataReader dr = cm.ExecuteReader();
                while (dr.Read())
                {
                    MB_ID = dr["MB_ID"].ToString();
                    MB_ID_V = dr["M1_3"].ToString();
                    if (MB_ID_V == "")
                    {
                        MB_ID_V = MB_ID;
                    }
                    // MB_1 is reset for each radio so that only matching ids receive the checked
                    // attribute.
                    MB_1 = "";
                    if (IsInMID(MB_ID, B12_4) == "Y")
                    {
                        MB_1 = " checked ";
                    }
                    Response.Write("<input type=radio name=MB_ID" + M1_2 + " value='" + MB_ID + "' " + MB_1 + ">" + MB_ID_V + "&nbsp;&nbsp;&nbsp;&nbsp;");
                }
                cm.Connection.Close();
                cn.Close();
            }
        }
        /// <summary>
        /// OleDb counterpart of D4_6_8_SQL, with the same preselection of groups by IsInM12 and the
        /// same row alternation.
        /// </summary>
        private void D4_6_8_MDB(string strSQL, string M1_1, string B12_4)
        {
            string M1_2, M1_2_V;
            string M1_12 = "";
            int T = 0;
            Response.Write("<style>");
            Response.Write(".trb1{background-color:#fff}");
            Response.Write(".trb2{background-color:#f0f0f0}");
            Response.Write("</style>");
            Response.Write("<table bgcolor=#888888 cellspacing=1 cellpadding=4>");
            using (OleDbConnection cn = new OleDbConnection(pnx.MyMDB()))
            {
                OleDbCommand cm = new OleDbCommand(strSQL);
                cm.Connection = cn;
                cm.Connection.Open();
                OleDbDataReader dr = cm.ExecuteReader();
                while (dr.Read())
                {
                    M1_2 = dr["M1_2"].ToString();
                    M1_2_V = pnx.GetMB(M1_1, M1_2);
                    if (M1_2_V != "")
                    {
                        //输出
                        T++;
                        //是否被选中
                        M1_12 = "";
                        if (IsInM12(M1_2, B12_4) == "Y")
                        {
                            M1_12 = " checked ";
                        }
                        Response.Write("<tr class=trb" + T + "><td valign=top><input type=checkbox name=M1_2 value='" + M1_2 + "' " + M1_12 + "> ");
                        //Option
                        Response.Write(M1_2_V);
                        //MB_ID
                        Response.Write("</td><td valign=top>");
                        strSQL = "select MB_ID,M1_3 from P_QZ_MB where M1_1='" + SqlText(M1_1) + "' and M1_2='" + SqlText(M1_2) + "'";
                        // Passes the scheme's pair list on so that the nested radio writer can
                        // preselect the stored template for this group.
                        D4_6_9_MDB(strSQL, M1_2, B12_4);
                        Response.Write("</td></tr>");
                        if (T > 1)
                        {
                            T = 0;
                        }
                    }
                }
                cm.Connection.Close();
                cn.Close();
            }
            Response.Write("</table>");
        }
    }
}

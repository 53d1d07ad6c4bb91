/*
 * Lists, removes and copies rating templates kept in P_QZ_MB, and manages the P_QZ_PB3 templates
 * and their P_QZ_PB4 scoring items. Each list counts its rows, turns the NextPage, NextPage8 and
 * PageEnd query values into a row window, selects top MaxPage rows, skips the first MinPage with a
 * data reader and then writes the page. SQL Server and OleDb variants of a list share the same
 * logic and differ only in the connection, picked by the caller through pnx.SelSQL. Handlers that
 * splice ID lists into SQL pass them through IsIdList first.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Security.Cryptography;
using System.Text;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text.RegularExpressions;

namespace TeldeLix
{
	public partial class TeldeLix : System.Web.UI.Page
	{
		/// <summary>
		/// D5_2_4_MDB MDB -> 评比模版库 -> 显示MB
		/// </summary>
		private void D5_2_4_MDB(string S1)
		{
			// Writes rows plus the closing </form> and </table> into markup the caller has opened,
			// and the emitted script refers to a form named Reg.
			string MB_ID;
			string M1_1;
			string M1_2;
			string M1_3;
			string M1_6;
			// S1 is URL-encoded into the pager link and repeated in a hidden field, so paging
			// keeps the same target and D5_2_5 receives it.
			string Url = "D5_2_4&S1=" + Server.UrlEncode(S1);
			int X1 = 0;
			string SQL,Str2,Str7;
			int PageSize = 18;
			int MinPage, MaxPage;
			int MaxPageNum = 0;
			SQL = "select count(*) as c from P_QZ_MB";
			Str7 = " * from P_QZ_MB order by M1_1 DESC,M1_2 DESC";
			// Total row count, used to bound the page window and build the pager.
			MaxPageNum = Convert.ToInt32(pnx.GetMdbMax(SQL));
			int NumS, NextPage;
			// NextPage is a 0-based page index; NextPage8, when present, is 1-based and overrides
			// it, so NextPage8=3 gives NumS 2.
			string P1 = pnx.ck("NextPage");
			string P2 = pnx.ck("NextPage8");
			if (P1 != "")
			{
				NumS = Convert.ToInt32(P1);
			}
			else
			{
				NumS = 0;
			}
			if (P2 != "")
			{
				NumS = Convert.ToInt32(P2) - 1;
			}
			// Clamps a page past the end back to total/18 by integer division; with 40 rows, NumS
			// 5 gives 90 >= 40 and becomes 2.
			if (NumS * PageSize >= MaxPageNum)
			{
				NumS = MaxPageNum / PageSize;
			}
			// Worked case with 40 rows and NumS 1: MaxPage 36, MinPage 18, X1 22 clamped to 18,
			// MaxPage 18+18 = 36, so rows 19 to 36 are shown. NumS 2 gives MinPage 36, X1 4 and
			// MaxPage 40, so rows 37 to 40.
			if (NumS >= 0)
			{
				MaxPage = (NumS + 1) * PageSize;
			}
			else
			{
				MaxPage = PageSize;
			}
			MinPage = MaxPage - PageSize;
			X1 = MaxPageNum - MinPage;
			// Integer division, so the text never contains a dot and the increment below does not
			// run; 40 rows give 2.
			NextPage = MaxPageNum / PageSize;
			if (NextPage.ToString().IndexOf(".") > 0)
			{
				NextPage++;
			}
			if (X1 > PageSize)
			{
				X1 = PageSize;
			}
			if (X1 <= PageSize)
			{
				MaxPage = MinPage + X1;
			}
			// PageEnd=Y jumps to the last window: MaxPage becomes the total and MinPage the total
			// minus 18, which is negative with fewer than 18 rows, and then the skip loop simply
			// does not run.
			if (pnx.ck("PageEnd") == "Y")
			{
				MaxPage = MaxPageNum;
				MinPage = MaxPage - PageSize;
				NumS = NextPage;
			}
			// Keeps the query at top 1 or more when the table is empty.
			if (MaxPage < 1)
			{
				MaxPage = 1;
			}
			Str2 = "select top " + MaxPage.ToString() + Str7;
			OleDbConnection myOleDbConnection = new OleDbConnection(pnx.MyMDB());
			try
			{
				OleDbCommand myOleDbCommand = new OleDbCommand(Str2);
				myOleDbCommand.Connection = myOleDbConnection;
				myOleDbCommand.Connection.Open();
				OleDbDataReader myOleDbDataReader1 = myOleDbCommand.ExecuteReader();
				// Reads past the rows of earlier pages; only the window from MinPage to MaxPage is
				// written.
				for (int I1 = 0; I1 < MinPage; I1++)
				{
					myOleDbDataReader1.Read();
				}
				for (int I1 = MinPage; I1 < MaxPage; I1++)//主循环开始
				{
					if (myOleDbDataReader1.Read())
					{
						MB_ID = myOleDbDataReader1["MB_ID"].ToString();
						M1_1 = myOleDbDataReader1["M1_1"].ToString();
						M1_2 = myOleDbDataReader1["M1_2"].ToString();
						M1_3 = myOleDbDataReader1["M1_3"].ToString();
						M1_6 = myOleDbDataReader1["M1_6"].ToString();
						// X1 still holds this page's row count on entry; it grows by one per row
						// and resets to 0 once above 1, so later rows cycle through the bg1 and
						// bg2 classes.
						X1 = X1 + 1;
						Response.Write("<tr class=bg" + X1 + ">");
						Response.Write("<td><input type=checkbox name=SelID value='" + MB_ID + "'></td>");
						Response.Write("<td>" + Get_MB(M1_1) + "</td>");
						Response.Write("<td>" + pnx.GetMB(M1_1, M1_2) + "</td>");
						Response.Write("<td>" + M1_3 + "</td>");
						Response.Write("<td>" + M1_6 + "</td>");
						Response.Write("</tr>");
						if (X1 > 1) { X1 = 0; }
					}
				}
				myOleDbCommand.Connection.Close();
				myOleDbConnection.Close();
			}
			finally
			{
				// The finally block disposes the connection even when the query or a Read throws.
				if (myOleDbConnection != null)
					myOleDbConnection.Dispose();
			}
			Response.Write("<tr bgcolor=#ffffff>");
			// SelA sets every SelID box to match the All box; Ck2 refuses to go on unless at least
			// one row and one action are chosen.
			Response.Write("<td><input type=checkbox name=All onclick=SelA() > 全选</td><td colspan=3>");
			Response.Write("<input type=radio name=Sel value='Del'>删除&nbsp;&nbsp;&nbsp;&nbsp;");
			Response.Write("<input type=radio name=Sel value='Copy'>导出&nbsp;&nbsp;");
			Response.Write("<input type=hidden name=S1 value='" + S1 + "'><input type=submit value=' 执 行 '>");
			Response.Write("</td></tr></form>");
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
			// PageEnd builds the pager from the total, page size, page count and current index,
			// with Url as the link target.
			Response.Write(pnx.PageEnd("", "", MaxPageNum, PageSize, NextPage, NumS, Url));
			Response.Write("</td></tr><tr><td height=16 colspan=8><hr></td></tr>");
		}
		/// <summary>
		/// D5_2_4_SQL SQL -> 评比模版库 -> 显示MB
		/// </summary>
		private void D5_2_4_SQL(string S1)
		{
			// Same window logic and markup as D5_2_4_MDB, reading through SQL Server, with the
			// count taken from GetMaxDB.
			string MB_ID;
			string M1_1;
			string M1_2;
			string M1_3;
			string M1_6;
			string Url = "D5_2_4&S1=" + Server.UrlEncode(S1);
			int X1 = 0;
			string SQL, Str2, Str7;
			int PageSize = 18;
			int MinPage, MaxPage;
			int MaxPageNum = 0;
			SQL = "select count(*) as c from P_QZ_MB";
			Str7 = " * from P_QZ_MB order by M1_1 DESC,M1_2 DESC";
			MaxPageNum = Convert.ToInt32(pnx.GetMaxDB(SQL));
			int NumS, NextPage;
			string P1 = pnx.ck("NextPage");
			string P2 = pnx.ck("NextPage8");
			if (P1 != "")
			{
				NumS = Convert.ToInt32(P1);
			}
			else
			{
				NumS = 0;
			}
			if (P2 != "")
			{
				NumS = Convert.ToInt32(P2) - 1;
			}
			if (NumS * PageSize >= MaxPageNum)
			{
				NumS = MaxPageNum / PageSize;
			}
			if (NumS >= 0)
			{
				MaxPage = (NumS + 1) * PageSize;
			}
			else
			{
				MaxPage = PageSize;
			}
			MinPage = MaxPage - PageSize;
			X1 = MaxPageNum - MinPage;
			NextPage = MaxPageNum / PageSize;
			if (NextPage.ToString().IndexOf(".") > 0)
			{
				NextPage++;
			}
			if (X1 > PageSize)
			{
				X1 = PageSize;
			}
			if (X1 <= PageSize)
			{
				MaxPage = MinPage + X1;
			}
			if (pnx.ck("PageEnd") == "Y")
			{
				MaxPage = MaxPageNum;
				MinPage = MaxPage - PageSize;
				NumS = NextPage;
			}
			if (MaxPage < 1)
			{
				MaxPage = 1;
			}
			Str2 = "select top " + MaxPage.ToString() + Str7;
			SqlConnection myConnection = new SqlConnection(pnx.MySQL());
			try
			{
				SqlCommand myCommand = new SqlCommand(Str2);
				myCommand.Connection = myConnection;
				myCommand.Connection.Open();
				SqlDataReader myRead = myCommand.ExecuteReader();
				for (int I1 = 0; I1 < MinPage; I1++)
				{
					myRead.Read();
				}
				for (int I1 = MinPage; I1 < MaxPage; I1++)//主循环开始
				{
					if (myRead.Read())
					{
						MB_ID = myRead["MB_ID"].ToString();
						M1_1 = myRead["M1_1"].ToString();
						M1_2 = myRead["M1_2"].ToString();
						M1_3 = myRead["M1_3"].ToString();
						M1_6 = myRead["M1_6"].ToString();
						X1 = X1 + 1;
						Response.Write("<tr class=bg" + X1 + ">");
						Response.Write("<td><input type=checkbox name=SelID value='" + MB_ID + "'></td>");
						Response.Write("<td>" + Get_MB(M1_1) + "</td>");
						Response.Write("<td>" + pnx.GetMB(M1_1, M1_2) + "</td>");
						Response.Write("<td>" + M1_3 + "</td>");
						Response.Write("<td>" + M1_6 + "</td>");
						Response.Write("</tr>");
						if (X1 > 1) { X1 = 0; }
					}
				}
				myCommand.Connection.Close();
				myConnection.Close();
			}
			finally
			{
				if (myConnection != null)
					myConnection.Dispose();
			}

			Response.Write("<tr bgcolor=#ffffff>");
			Response.Write("<td><input type=checkbox name=All onclick=SelA() > 全选</td><td colspan=3>");
			Response.Write("<input type=radio name=Sel value='Del'>删除&nbsp;&nbsp;&nbsp;&nbsp;");
			Response.Write("<input type=radio name=Sel value='Copy'>导出&nbsp;&nbsp;");
			Response.Write("<input type=hidden name=S1 value='" + S1 + "'><input type=submit value=' 执 行 '>");
			Response.Write("</td></tr></form>");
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
			Response.Write(pnx.PageEnd("", "", MaxPageNum, PageSize, NextPage, NumS, Url));
			Response.Write("</td></tr><tr><td height=16 colspan=8><hr></td></tr>");
		}
		/// <summary>
		/// D5_2_5 评比模版库 -> 加入模版库
		/// </summary>
		private void D5_2_5()
		{
			// Requires the A0 level-2 permission.
			this.GetPower("A0", "2");
			string SQL;
			string S1 = pnx.cfw2("S1");
			string Sel = pnx.cfw2("Sel");
			string SelID = pnx.cfw2("SelID");
			// A SelID that is not a plain comma list of numbers is emptied before it reaches any
			// SQL.
			if (!IsIdList(SelID)) SelID = "";
			string MC1;
			string M1_5, M1_1, M1_2, M1_3, M1_6;
			// The copy target is an Access file under the site's Data folder, named by the posted
			// S1 and opened through the Jet 4.0 provider.
			string Provider_Url = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Server.MapPath("") + "/Data/" + S1;
			OleDbCommand myOleDbCommand = null;
			switch (Sel)
			{
				case "Del":
					SQL = "delete from P_QZ_MB where MB_ID in(" + SelID + ")";
					pnx.WriteDB(SQL);
					break;
				case "Copy"://导出
					// Five slots, one per column in the GetDB2 list below, in that order: M1_5,
					// M1_1, M1_2, M1_3, M1_6.
					string[] MyDB = new string[5];
					for (int I1 = 0; I1 < 5; I1++)
					{
						MyDB[I1] = "";
					}
					// Each selected ID is read from the main database and inserted as a new row in
					// the target file; after IsIdList each element is digits only.
					foreach (string Str1 in SelID.Split(','))
					{
						M1_6 = Str1.ToString();
						SQL = "select * from P_QZ_MB where MB_ID=" + M1_6;
						pnx.GetDB2(SQL, "M1_5,M1_1,M1_2,M1_3,M1_6", ref MyDB);
						// Single quotes are doubled in M1_5, M1_3 and M1_6 before they go into
						// quoted literals, and M1_6 also has backslashes turned into forward
						// slashes. Copied rows get M1_4 set to N.
						M1_5 = MyDB[0].ToString().Replace("'", "''");
						M1_1 = MyDB[1].ToString();
						M1_2 = MyDB[2].ToString();
						M1_3 = MyDB[3].ToString().Replace("'", "''");
						MC1 = MyDB[4].ToString().Replace("'", "''").Replace(@"\", @"/");
						SQL = "insert into P_QZ_MB(M1_1,M1_2,M1_3,M1_4,M1_5,M1_6) values('" + M1_1 + "','" + M1_2 + "','" + M1_3 + "','N','" + M1_5 + "','" + MC1 + "')";
						// A new connection is opened and disposed for each copied row.
						OleDbConnection myOleDbConnection = new OleDbConnection(Provider_Url);
						try
						{
							myOleDbCommand = new OleDbCommand(SQL);
							myOleDbCommand.Connection = myOleDbConnection;
							myOleDbCommand.Connection.Open();
							// ExecuteReader runs the INSERT; the returned reader is not read.
							myOleDbCommand.ExecuteReader();
							myOleDbCommand.Connection.Close();
							myOleDbConnection.Close();
						}
						finally
						{
							if (myOleDbConnection != null)
								myOleDbConnection.Dispose();
						}
					}
					break;
			}
			// The same alert and parent-frame reload follow both the Del and Copy branches and an
			// unmatched Sel.
			Response.Write("<script>alert('导出成功！');parent.location.reload();</script>");
		}
		/// <summary>
		/// D5_3 管理所有模板
		/// </summary>
		private void D5_3()
		{
			// Requires A0 level 2, then writes the banner and the helper scripts the page links
			// use.
			this.GetPower("A0", "2");
			Banner_Admin();
			pnx.JsCo();
			pnx.JsCk();
			pnx.JsIs();
			Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：评比模版库管理</td></tr></table>");
			Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
			// The link calls CO with the ID of the hidden Set_1 table that holds the add form
			// below.
			Response.Write("<tr align=right><td colspan=8 class=ad><a href=javascript:CO('Set_1') ><b>添加新模版</b></a></td></tr>");
			// The form posts A=D5_3_1 from its hidden field, and ck() below blocks an empty
			// template name.
			Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ck())>");
			Response.Write("<tr><td><table width=100% ID=Set_1 style=display:none>");
			Response.Write("<tr><td align=right>模版名称：</td><td><input type=text name=PB3_1 value='' maxlength=250 size=100></td></tr>");
			Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D5_3_1'><input type=submit value=' 添 加 '> <br><br></td></tr>");
			Response.Write("</table></td></tr></form></table>");
			Response.Write("<script>function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.PB3_1.value,'模版名称')==0) {document.L.PB3_1.select(); return false;}");
			Response.Write("}</script>");
			Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
			Response.Write("<td align=center>");
			Response.Write("<table bgcolor=#cccccc cellSpacing=1 cellPadding=2 width=100%>");
			Response.Write("<tr bgcolor=#ffffff>");
			Response.Write("<td align=center height=38 colspan=3>--== 模 版 列 表  ==--</td>");
			Response.Write("</tr>");
			Response.Write("<tr align=center bgcolor=#f0f0f0 height=30>");
			Response.Write("<td width=90%>模版名称</td>");
			Response.Write("<td colspan=2>操作</td>");
			Response.Write("</tr>");
			// SelSQL 0 lists through SQL Server and 1 through the OleDb database; other values
			// write no rows.
			switch (pnx.SelSQL())
			{
				case "0":
					D5_3_SQL();
					break;
				case "1":
					D5_3_MDB();
					break;
			}
			Response.Write("</td>");
			Response.Write("</TR>");
			Response.Write("</table>");
		}
		private void D5_3_SQL()
		{
			// Same window arithmetic as D5_2_4 with 12 rows a page over P_QZ_PB3; the query has no
			// ORDER BY, so row order is the database's.
			string Url = "D5_3";
			string SQL = "";
			string PB3_ID, PB3_1;
			int PageSize = 12;
			int MinPage, MaxPage, X3;
			int MaxPageNum = 0;
			int NumS, NextN;
			SQL = "select count(*) as c from P_QZ_PB3";
			MaxPageNum = Convert.ToInt32(pnx.GetMaxDB(SQL));
			string P1 = pnx.ck("NextPage");
			string P2 = pnx.ck("NextPage8");
			if (P1 != "")
			{
				NumS = Convert.ToInt32(P1);
			}
			else
			{
				NumS = 0;
			}
			if (P2 != "")
			{
				NumS = Convert.ToInt32(P2) - 1;
			}
			if (NumS * PageSize >= MaxPageNum)
			{
				NumS = MaxPageNum / PageSize;
			}
			if (NumS >= 0)
			{
				MaxPage = (NumS + 1) * PageSize;
			}
			else
			{
				MaxPage = PageSize;
			}
			MinPage = MaxPage - PageSize;
			X3 = MaxPageNum - MinPage;
			NextN = MaxPageNum / PageSize;
			if (NextN.ToString().IndexOf(".") > 0)
			{
				NextN++;
			}
			if (X3 > PageSize)
			{
				X3 = PageSize;
			}
			if (X3 <= PageSize)
			{
				MaxPage = MinPage + X3;
			}
			if (pnx.ck("PageEnd") == "Y")
			{
				MaxPage = MaxPageNum;
				MinPage = MaxPage - PageSize;
				NumS = NextN;
			}
			if (MaxPage < 1)
			{
				MaxPage = 1;
			}
			SQL = "select top " + MaxPage.ToString() + " * from P_QZ_PB3";
			SqlConnection myConnection = new SqlConnection(pnx.MySQL());
			try
			{
				SqlCommand myCommand = new SqlCommand(SQL);
				myCommand.Connection = myConnection;
				myCommand.Connection.Open();
				SqlDataReader myRead = myCommand.ExecuteReader();
				for (int I1 = 0; I1 < MinPage; I1++)
				{
					myRead.Read();
				}
				// Loops PageSize times rather than up to MaxPage; the query returns only MaxPage
				// rows, so extra Reads just return false. With 30 templates and NumS 2: MaxPage 30
				// and MinPage 24, so 24 rows are skipped and 6 written.
				for (int I1 = 0; I1 < PageSize; I1++)//主循环开始
				{
					if (myRead.Read())
					{
						PB3_ID = myRead["PB3_ID"].ToString();
						PB3_1 = myRead["PB3_1"].ToString();
						Response.Write("<tr bgcolor=#ffffff>");
						// Each template links to D5_3_3 for its items, D5_3_6 to edit and, after
						// the IS confirmation, D5_3_2 to delete.
						Response.Write("<td><a href=TeldeLix.aspx?A=D5_3_3&PB3_ID=" + PB3_ID + "><li>" + PB3_1 + "</a></td>");
						Response.Write("<td align=center><a href=TeldeLix.aspx?A=D5_3_6&PB3_ID=" + PB3_ID + " >修改</a></td>");
						Response.Write("<td align=center><a href=javascript:IS(\"window.location.href='TeldeLix.aspx?A=D5_3_2&PB3_ID=" + PB3_ID + "'\",'真的要删除吗？') >删除</a></td>");
						Response.Write("</tr>");
					}
				}
				myCommand.Connection.Close();
				myConnection.Close();
			}
			finally
			{
				if (myConnection != null)
					myConnection.Dispose();
			}
			Response.Write(pnx.PageEnd("", "", MaxPageNum, PageSize, NextN, NumS, Url));
		}
		private void D5_3_MDB()
		{
			// OleDb twin of D5_3_SQL with the same count, window and row markup.
			string Url = "D5_3";
			string SQL = "";
			string PB3_ID, PB3_1;
			int PageSize = 12;
			int MinPage, MaxPage, X3;
			int MaxPageNum = 0;
			int NumS, NextN;
			SQL = "select count(*) as c from P_QZ_PB3";
			MaxPageNum = Convert.ToInt32(pnx.GetMaxDB( SQL));
			string P1 = pnx.ck("NextPage");
			string P2 = pnx.ck("NextPage8");
			if (P1 != "")
			{
				NumS = Convert.ToInt32(P1);
			}
			else
			{
				NumS = 0;
			}
			if (P2 != "")
			{
				NumS = Convert.ToInt32(P2) - 1;
			}
			if (NumS * PageSize >= MaxPageNum)
			{
				NumS = MaxPageNum / PageSize;
			}
			if (NumS >= 0)
			{
				MaxPage = (NumS + 1) * PageSize;
			}
			else
			{
				MaxPage = PageSize;
			}
			MinPage = MaxPage - PageSize;
			X3 = MaxPageNum - MinPage;
			NextN = MaxPageNum / PageSize;
			if (NextN.ToString().IndexOf(".") > 0)
			{
				NextN++;
			}
			if (X3 > PageSize)
			{
				X3 = PageSize;
			}
			if (X3 <= PageSize)
			{
				MaxPage = MinPage + X3;
			}
			if (pnx.ck("PageEnd") == "Y")
			{
				MaxPage = MaxPageNum;
				MinPage = MaxPage - PageSize;
				NumS = NextN;
			}
			if (MaxPage < 1)
			{
				MaxPage = 1;
			}
			SQL = "select top " + MaxPage.ToString() + " * from P_QZ_PB3";
			OleDbConnection myConnection = new OleDbConnection(pnx.MyMDB());
			try
			{
				OleDbCommand myCommand = new OleDbCommand(SQL);
				myCommand.Connection = myConnection;
				myCommand.Connection.Open();
				OleDbDataReader myRead = myCommand.ExecuteReader();
				for (int I1 = 0; I1 < MinPage; I1++)
				{
					myRead.Read();
				}
				for (int I1 = 0; I1 < PageSize; I1++)//主循环开始
				{
					if (myRead.Read())
					{
						PB3_ID = myRead["PB3_ID"].ToString();
						PB3_1 = myRead["PB3_1"].ToString();
						Response.Write("<tr bgcolor=#ffffff>");
						Response.Write("<td><a href=TeldeLix.aspx?A=D5_3_3&PB3_ID=" + PB3_ID + "><li>" + PB3_1 + "</a></td>");
						Response.Write("<td align=center><a href=TeldeLix.aspx?A=D5_3_6&PB3_ID=" + PB3_ID + " >修改</a></td>");
						Response.Write("<td align=center><a href=javascript:IS(\"window.location.href='TeldeLix.aspx?A=D5_3_2&PB3_ID=" + PB3_ID + "'\",'真的要删除吗？') >删除</a></td>");
						Response.Write("</tr>");
					}
				}
				myCommand.Connection.Close();
				myConnection.Close();
			}
			finally
			{
				if (myConnection != null)
					myConnection.Dispose();
			}
			Response.Write(pnx.PageEnd("", "", MaxPageNum, PageSize, NextN, NumS, Url));
		}
		/// <summary>
		/// D5_3_1 添加模板
		/// </summary>
		private void D5_3_1()
		{
			// Inserts the posted name as a new template and returns to the D5_3 list.
			this.GetPower("A0", "2");
			string SQL;
			string PB3_1 = pnx.cfw2("PB3_1");
			SQL = "insert into P_QZ_PB3(PB3_1) values('" + PB3_1 + "')";
			pnx.WriteDB(SQL);
			pnx.GoTo("TeldeLix.aspx?A=D5_3");
		}
		/// <summary>
		/// D5_3_2 删除模板
		/// </summary>
		private void D5_3_2()
		{
			this.GetPower("A0", "2");
			string SQL;
			// PB3_ID may be one ID or a comma list such as 4,7; nothing is deleted unless IsIdList
			// accepts it.
			string PB3_ID = pnx.ckw2("PB3_ID");
			if (IsIdList(PB3_ID))
			{
				// Items in P_QZ_PB4 go first, then the templates, so no item is left referring to
				// a removed template.
				SQL = "delete from P_QZ_PB4 where PB3_ID in(" + PB3_ID + ")";
				pnx.WriteDB(SQL);
				SQL = "delete from P_QZ_PB3 where PB3_ID in(" + PB3_ID + ")";
				pnx.WriteDB(SQL);
			}
			pnx.GoTo("TeldeLix.aspx?A=D5_3");
		}
		/// <summary>
		/// D5_3_3 操作模版项目
		/// </summary>
		private void D5_3_3()
		{
			this.GetPower("A0", "2");
			string SQL;
			string PB3_ID = pnx.ckw2("PB3_ID");
			// An invalid ID is emptied, which then sends the user back to D5_3.
			if (!IsIdList(PB3_ID)) PB3_ID = "";
			if (PB3_ID == "")
			{
				pnx.GoTo("TeldeLix.aspx?A=D5_3", "请选择一个模版名称！");
			}
			// PB3_ID is digits only at this point and is spliced unquoted.
			SQL = "select PB3_1 from P_QZ_PB3 where PB3_ID=" + PB3_ID;
			string PB3_1 = pnx.GetDB(SQL, "PB3_1");
			Banner_Admin();
			pnx.JsCk();
			pnx.JsCo();
			pnx.JsIs();
			Response.Write("<style>");
			Response.Write(".inputcode{color:#00f;}");
			Response.Write(".inputcode2{color:#00f;background-color:#eee}");
			Response.Write("</style>");
			Response.Write("<style>img{cursor:hand}</style>");
			Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：评比模版库管理</td></tr></table>");
			Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
			// The template name heads the add-item link and form.
			Response.Write("<tr align=right><td colspan=8 class=ad><a href=javascript:CO('Set_1') >给 [ <b>" + PB3_1 + "</b> ] 模版添加项目</a></td></tr>");
			Response.Write("<tr><td><table cellspacing=1 bgcolor=#cccccc width=100% ID=Set_1 style=display:none>");
			Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ck())>");
			// The add-item form posts A=D5_3_4, with PB3_ID carried in a hidden field further
			// down.
			Response.Write("<input type=hidden name=A value='D5_3_4'>");
			Response.Write("<tr bgcolor=#ffffff>");
			Response.Write("<td align=right><b>模版名称</b></td>");
			Response.Write("<td>" + PB3_1 + "</td>");
			Response.Write("</tr>");
			Response.Write("<tr bgcolor=#ffffff>");
			Response.Write("<td align=right><b>项目名称</b></td>");
			Response.Write("<td><input name=PB4_1 size=50 maxlength=50 value=''> 最多50字 </td>");
			Response.Write("</tr>");
			Response.Write("<tr bgcolor=#ffffff>");
			Response.Write("<td align=right valign=top><b>打分标准</b></td>");
			Response.Write("<td>");
			// Prefilled scoring standard: value,label pairs split by |, the format D5_3_3_SQL
			// parses into radio buttons.
			Response.Write("<textarea name=PB4_2 cols=100 rows=5>1,极差|2,差|3,一般|4,良|5,优</textarea>");
			Response.Write("<br>");
			Response.Write("格式：1,极差|2,差|3,一般|4,良|5,优");
			Response.Write("</td>");
			Response.Write("</tr>");
			Response.Write("<tr bgcolor=#ffffff>");
			Response.Write("<td align=right valign=top><b>影响率</b></td>");
			Response.Write("<td>");
			Response.Write("<textarea name=PB4_3 cols=100 rows=8></textarea>");
			Response.Write("<br>");
			Response.Write("格式：比如，帐号user1的影响率为1.2，张三影响率为1.5时就这样填，user1,1.2|张三,1.5|李四,2  ( 等于1的不用填 )");
			Response.Write("</td>");
			Response.Write("</tr>");
			Response.Write("<tr bgcolor=#ffffff>");
			Response.Write("<td colspan=2 align=center>");
			Response.Write("<br>");
			Response.Write("<input type=hidden name=PB3_ID value='" + PB3_ID + "'>");
			Response.Write("<input type=submit value=' 添 加  '> &nbsp; ");
			Response.Write("<input type=reset value=' 清 除 '>");
			Response.Write("<br>");
			Response.Write("</td>");
			Response.Write("</tr>");
			Response.Write("</form>");
			Response.Write("</table></td></tr></table>");
			Response.Write("<script>function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.PB4_1.value,'项目名称')==0) {document.L.PB4_1.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.PB4_2.value,'打分标准')==0) {document.L.PB4_2.select(); return false;}");
			Response.Write("}</script>");
			Response.Write("<table width=100% bgcolor=#cccccc cellspacing=1 cellpadding=2>");
			Response.Write("<tr bgcolor=#f0f0f0 height=30 align=center style=font-weight:900>");
			Response.Write("<td>项目名称</td>");
			Response.Write("<td>打分标准</td>");
			Response.Write("<td>操作</td>");
			Response.Write("</tr>");
			// Item list dispatch by database type, as in D5_3.
			switch (pnx.SelSQL())
			{
				case "0":
					D5_3_3_SQL(PB3_ID);
					break;
				case "1":
					D5_3_3_MDB(PB3_ID);
					break;
			}
			Response.Write("</table>");
		}
		private void D5_3_3_SQL(string PB3_ID)
		{
			// PB3_ID is kept in the pager URL so paging stays on the same template; the caller has
			// already passed it through IsIdList.
			string Url = "D5_3_3&PB3_ID=" + PB3_ID;
			string SQL = "";
			string PB4_ID, PB4_1, PB4_2, PB4_3;
			int PageSize = 12;
			int MinPage, MaxPage, X3;
			int MaxPageNum = 0;
			int NumS, NextN;
			string[] Radio = new string[100];
			string[] Radio2;
			string s1 = "";
			string s2 = "";
			string s3 = "";
			StringBuilder sb = new StringBuilder();
			// Counts only this template's items.
			SQL = "select count(*) as c from P_QZ_PB4 where PB3_ID=" + PB3_ID;
			MaxPageNum = Convert.ToInt32(pnx.GetMaxDB( SQL));
			string P1 = pnx.ck("NextPage");
			string P2 = pnx.ck("NextPage8");
			if (P1 != "")
			{
				NumS = Convert.ToInt32(P1);
			}
			else
			{
				NumS = 0;
			}
			if (P2 != "")
			{
				NumS = Convert.ToInt32(P2) - 1;
			}
			if (NumS * PageSize >= MaxPageNum)
			{
				NumS = MaxPageNum / PageSize;
			}
			if (NumS >= 0)
			{
				MaxPage = (NumS + 1) * PageSize;
			}
			else
			{
				MaxPage = PageSize;
			}
			MinPage = MaxPage - PageSize;
			X3 = MaxPageNum - MinPage;
			NextN = MaxPageNum / PageSize;
			if (NextN.ToString().IndexOf(".") > 0)
			{
				NextN++;
			}
			if (X3 > PageSize)
			{
				X3 = PageSize;
			}
			if (X3 <= PageSize)
			{
				MaxPage = MinPage + X3;
			}
			if (pnx.ck("PageEnd") == "Y")
			{
				MaxPage = MaxPageNum;
				MinPage = MaxPage - PageSize;
				NumS = NextN;
			}
			if (MaxPage < 1)
			{
				MaxPage = 1;
			}
			SQL = "select top " + MaxPage.ToString() + " * from P_QZ_PB4 where PB3_ID=" + PB3_ID;
			SqlConnection myConnection = new SqlConnection(pnx.MySQL());
			try
			{
				SqlCommand myCommand = new SqlCommand(SQL);
				myCommand.Connection = myConnection;
				myCommand.Connection.Open();
				SqlDataReader myRead = myCommand.ExecuteReader();
				for (int I1 = 0; I1 < MinPage; I1++)
				{
					myRead.Read();
				}
				for (int I1 = 0; I1 < PageSize; I1++)//主循环开始
				{
					if (myRead.Read())
					{
						PB4_ID = myRead["PB4_ID"].ToString();
						PB4_1 = myRead["PB4_1"].ToString();
						PB4_2 = myRead["PB4_2"].ToString();
						PB4_3 = myRead["PB4_3"].ToString();
						// Turns the stored standard into radio buttons: 1,极差|2,差 gives value 1
						// labelled 1.极差 and value 2 labelled 2.差. Empty segments, such as one
						// after a trailing |, are skipped, and a segment without a comma gets an
						// empty label, so 3 shows as "3.".
						Radio = PB4_2.Split('|');
						// The builder is cleared per row so each row gets only its own buttons.
						sb.Length = 0;
						for (int I2 = 0; I2 < Radio.Length; I2++)
						{
							s1 = Radio[I2].ToString();
							if (s1 != "")
							{
								Radio2 = s1.Split(',');
								s2 = Radio2[0].ToString();
								s3 = Radio2.Length > 1 ? Radio2[1].ToString() : "";
								sb.Append("<input type=radio name=PB4_2 value='" + s2 + "'>").Append(s2).Append(".").Append(s3).Append("&nbsp;&nbsp;");
							}
						}
						Response.Write("<tr bgcolor=#ffffff>");
						Response.Write("<td>" + PB4_1 + "</td>");
						Response.Write("<td>");
						Response.Write(sb);
						// The influence list is shown in an unnamed textarea outside any form, so
						// it is for reading only and never submitted.
						Response.Write("<br><textarea cols=80 rows=2>" + PB4_3 + "</textarea>");
						Response.Write("</td>");
						Response.Write("<td align=center>");
						// The edit (D5_3_8) and delete (D5_3_5) links carry both the item ID and
						// the template ID.
						Response.Write("<a href=TeldeLix.aspx?A=D5_3_8&PB4_ID=" + PB4_ID + "&PB3_ID=" + PB3_ID + " >修改</a><br><br>");
						Response.Write("<a href=javascript:IS(\"window.location.href='TeldeLix.aspx?A=D5_3_5&PB4_ID=" + PB4_ID + "&PB3_ID=" + PB3_ID + "'\",'真的要删除吗？') >删除</a>");
						Response.Write("</td>");
						Response.Write("</tr>");
					}
				}
				myCommand.Connection.Close();
				myConnection.Close();
			}
			finally
			{
				if (myConnection != null)
					myConnection.Dispose();
			}
			// The pager goes in its own row spanning all three columns.
			Response.Write("<tr bgcolor=#ffffff>");
			Response.Write("<td colspan=3>");
			Response.Write(pnx.PageEnd("", "", MaxPageNum, PageSize, NextN, NumS, Url));
			Response.Write("</td>");
			Response.Write("</tr>");
		}
		/// <summary>
		/// 检查是否为逗号分隔的数字ID列表
		/// </summary>
		private static bool IsIdList(string Ids)
		{
			// Examples: 12 and 4,7,9 pass; null, an empty string, 12 followed by a trailing comma,
			// 1;2 and values with spaces fail. \d also matches non-ASCII Unicode decimal digits.
			return !string.IsNullOrEmpty(Ids) && Regex.IsMatch(Ids, @"^\d+(,\d+)*$");
		}
    }
}

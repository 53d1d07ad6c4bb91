/*
 * Builds the admin page for a category's advanced tool settings and handles its delete and edit
 * posts, alongside helpers that list category IDs and recount per-record totals. D3_1_ToolsNB
 * writes two forms. The first lists every tool for the category type, using GetTools_Max for the
 * count and GetTools_Name for names and help. The second, Reg, wraps the category's P_QZ_BT1 rows
 * and posts A=D3_1_2_T_1 back to D3_1_2_T_1, which deletes a row and redraws the page, or loads
 * the row for D3_1_2_3. Query paths are chosen by pnx.SelSQL(): "0" takes SqlClient, "1" takes
 * OleDb, and other values skip the query.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AspxOS_Tools;
namespace TeldeLix
{
	public partial class TeldeLix : Page
	{	
		/// <summary>
		/// Recomputes B6_3_2 in P_QZ_B3 for each B6_ID that strSQL returns. The value is the number
		/// of rows carrying that B6_ID, summed over the numbered tables P_QZ_B5_0 through
		/// P_QZ_B5_{B5_TB}, both ends included. Example: Get_B5_TB() = 2 with counts 3, 0 and 5 in
		/// _0, _1 and _2 gives 8. strSQL must select a B6_ID column and runs on the OLE DB
		/// connection.
		/// </summary>
		private void IntBBS_MDB(string strSQL)
		{
			int B5_TB,i;
			// The upper table index is read once, before the reader opens, so every row is counted
			// over the same range.
			B5_TB=Get_B5_TB();
			string B6_ID="";
			int MX=0;
			using (OleDbConnection conn = new OleDbConnection(pnx.MyMDB()))	
			{				 
				OleDbCommand cmd = new OleDbCommand(strSQL);
				cmd.Connection = conn;
				cmd.Connection.Open();
				// The reader stays open for the whole loop, while the count queries and updates go
				// through pnx rather than through this command.
				OleDbDataReader dr = cmd.ExecuteReader();
				while(dr.Read())
				{
					B6_ID=dr["B6_ID"].ToString();
					// MX is reset for each row so one B6_ID's total does not carry into the next.
					MX=0;
					for(i=0;i<=B5_TB;i++)
					{
						// strSQL is reused as scratch; the reader was already executed with the
						// original text, so overwriting it does not change which rows are visited.
						strSQL="select count(B5_ID) as c from P_QZ_B5_"+i+" where B6_ID="+B6_ID;
						// A non-numeric result makes Convert.ToInt32 throw, which ends the loop
						// with the earlier rows already updated.
						MX+=Convert.ToInt32(pnx.GetMaxDB(strSQL));
					}
					// B6_ID is spliced in unquoted as read, the same way as in the count query.
					strSQL="update P_QZ_B3 set B6_3_2="+MX+" where B6_ID="+B6_ID;
					pnx.WriteDB(strSQL);
				}
				cmd.Connection.Close();
			}
		}

		/// <summary>
		/// Returns every B1_ID in P_QZ_B1 as one comma-separated string, picking the SqlClient or
		/// OleDb reader by pnx.SelSQL(); any value other than "0" or "1" returns an empty string.
		/// </summary>
		public string GetB1_ID()
		{
			string B1_ID="";
				switch(pnx.SelSQL())
				{
					case "0":
						B1_ID=GetB1_ID_SQL();
						break;
					case "1":
						B1_ID=GetB1_ID_MDB();
						break;
				}
			return B1_ID;
		}
		
		/// <summary>
		/// Joins all B1_ID values with commas. IDs 3, 7 and 12 build "3,7,12,", and TrimEnd drops
		/// the trailing comma to give "3,7,12". An empty table yields an empty string.
		/// </summary>
		public string GetB1_ID_SQL()
		{
			StringBuilder SB = new StringBuilder();
			SB.Length=0;
			string strSQL="select B1_ID from P_QZ_B1";
			string B1_ID;
			using (SqlConnection conn = new SqlConnection(pnx.MySQL()))	
			{						
				SqlCommand cmd = new SqlCommand(strSQL);
				cmd.Connection = conn;
				cmd.Connection.Open();
				SqlDataReader dr = cmd.ExecuteReader();
				while(dr.Read())
				{
					B1_ID=dr["B1_ID"].ToString();
					SB.Append(B1_ID).Append(",");
				}
				cmd.Connection.Close();
			}
			return SB.ToString().TrimEnd(',');
		}

		/// <summary>
		/// OLE DB counterpart of GetB1_ID_SQL, with the same query and the same joining; only the
		/// provider differs.
		/// </summary>
		public string GetB1_ID_MDB()
		{
			StringBuilder SB = new StringBuilder();
			SB.Length=0;
			string strSQL="select B1_ID from P_QZ_B1";
			string B1_ID;
			using (OleDbConnection conn = new OleDbConnection(pnx.MyMDB()))	
			{				 
				OleDbCommand cmd = new OleDbCommand(strSQL);
				cmd.Connection = conn;
				cmd.Connection.Open();
				OleDbDataReader dr = cmd.ExecuteReader();
				while(dr.Read())
				{
					B1_ID=dr["B1_ID"].ToString();
					SB.Append(B1_ID).Append(",");
				}
				cmd.Connection.Close();
			}
			return SB.ToString().TrimEnd(',');
		}

	
		/// <summary>
		/// Gives the number of tools for a category type. "B" yields 12, matching cases B_1 to B_12
		/// in GetTools_Name; any other type yields 0, so D3_1_ToolsNB lists no tools.
		/// </summary>
		private int GetTools_Max(string B1_5)
		{
			int MX=0;
			switch(B1_5)
			{
				case "B":
					MX=12;
					break;
			}
			return MX;
		}
		
		/// <summary>
		/// For tool key A (for example "B_3"), sets Tools_Name1 to the display name and HtmlCode to
		/// the form fields plus a ckck() script for form L. BT1_2 and BT1_3 are the stored values
		/// pre-filled into those fields. Tools_Help is only appended to, never reset, so repeated
		/// calls build one cumulative help list.
		/// </summary>
		private void GetTools_Name(string A,ref string Tools_Name1,ref string Tools_Help,ref string HtmlCode,string BT1_2,string BT1_3)
		{
			string BB;
			int BB_M=0,BB_i,BB_R=1;
			string BB_Name="",BB_name="",BB_HtmlCode="";
			// Name and markup are cleared first, so an unrecognised A returns both empty and
			// leaves Tools_Help untouched.
			Tools_Name1="";
			HtmlCode="";
			StringBuilder JG_HTML = new StringBuilder();
			// BT1_3 passes through pnx.strGL before any case places it in the markup.
			BT1_3=pnx.strGL(BT1_3);
			switch(A)
			{
				case "B_1":
					BB="B_1";
					Tools_Name1="阅读条件";
					Tools_Help+="<li><b>阅读条件：</b>只让符合条件的会员阅读";
					// B_1 offers seven radio choices. Each label comes from pnx.GetTools_Name for
					// keys B_1_1 to B_1_7, which also receives Tools_Help by reference.
					BB_M=7;
					for(BB_i=1;BB_i<=BB_M;BB_i++)
					{
						// BB_R counts the cells in the current row. A row opens when BB_R is 1,
						// and after the eighth cell BB_R passes 8, the row closes and the counter
						// resets to 1.
						if(BB_R.ToString()=="1"){JG_HTML.Append("<tr bgcolor=#ffffff>");}
						BB_Name=BB_i.ToString();
						BB_name=BB+"_"+BB_Name;
						pnx.GetTools_Name(BB_name,ref BB_HtmlCode,ref Tools_Help);
						JG_HTML.Append("<td><table width=100% cellspacing=0 cellpadding=0><td width=20><input type=radio name=BT1_2 value='"+BB_Name+"'></td><td>"+BB_i+"."+BB_HtmlCode+"</td></table></td>");
						BB_R+=1;
						if(BB_R>8){JG_HTML.Append("</tr>");BB_R=1;}
					}
					JG_HTML.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0><td align=right>级别/积分/通行帐号：<br>(帐号之间用,号分隔)</td><td><textarea name=BT1_3 cols=88 rows=8>"+BT1_3+"</textarea></td></table></td></tr>");
					JG_HTML.Append("<script>");
						JG_HTML.Append("function ckck()");
						JG_HTML.Append("{");
							// The generated ckck() counts the checked BT1_2 radios in form L.
							// Choices 6 and 7 also require BT1_3 to pass CkTxt2 and CkNum, and
							// checking nothing blocks the submit with an alert.
							JG_HTML.Append("n=L.elements.length;S=0;");
							JG_HTML.Append("for(i=0;i<n;i++)");
							JG_HTML.Append("{");
								JG_HTML.Append("if(L.elements[i].name=='BT1_2')");
								JG_HTML.Append("{");
									JG_HTML.Append("if(L.elements[i].checked==true)");
									JG_HTML.Append("{");
										JG_HTML.Append("S++;");
										JG_HTML.Append("a=L.elements[i].value;");
										JG_HTML.Append("if(a=='6'||a=='7')");
										JG_HTML.Append("{");
											JG_HTML.Append("if(CkTxt2(document.L.BT1_3.value,'级别数＼积分数')==0) {document.L.BT1_3.select(); return false;}");
											JG_HTML.Append("if(CkNum(document.L.BT1_3.value,'级别数＼积分数')==0) {document.L.BT1_3.select(); return false;}");
										JG_HTML.Append("}");
									JG_HTML.Append("}");
								JG_HTML.Append("}");
							JG_HTML.Append("}");
							JG_HTML.Append("if(S<1){alert('请选择一个选项！');return false;}");
						JG_HTML.Append("}");
					JG_HTML.Append("</script>");
					break;
				case "B_2":
					BB="B_2";
					Tools_Name1="关闭发贴栏";
					Tools_Help+="<li><b>关闭发贴栏：</b>可以禁止和不显示论坛的版块的发贴和回贴功能";
					// B_2 keeps its on/off flag in BT1_2 as "Y" and the allowed poster groups 1 to
					// 5 in BT1_3. Each group box is checked when pnx.IsIN finds its number in
					// BT1_3.
					JG_HTML.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0><td>关闭发贴栏：<input type=checkbox name=BT1_2 value='Y'");if(BT1_2=="Y"){JG_HTML.Append(" checked");}JG_HTML.Append("></td></table>");
					JG_HTML.Append("<table width=100% bgcolor=#888888 cellspacing=1 cellpadding=2>");
						JG_HTML.Append("<tr><td align=center height=20 bgcolor=#f0f0f0>只允许以下身份用户发贴</td></tr>");
						JG_HTML.Append("<tr bgcolor=#ffffff><td>");
						JG_HTML.Append("<input type=checkbox name=BT1_3 value=1 ");if(pnx.IsIN("1",BT1_3)=="Y"){JG_HTML.Append(" checked ");} JG_HTML.Append(">1.论坛贴子管理员&nbsp;&nbsp;");
						JG_HTML.Append("<input type=checkbox name=BT1_3 value=2 ");if(pnx.IsIN("2",BT1_3)=="Y"){JG_HTML.Append(" checked ");} JG_HTML.Append(">2.大版主&nbsp;&nbsp;");
						JG_HTML.Append("<input type=checkbox name=BT1_3 value=3 ");if(pnx.IsIN("3",BT1_3)=="Y"){JG_HTML.Append(" checked ");} JG_HTML.Append(">3.版主&nbsp;&nbsp;");
						JG_HTML.Append("<input type=checkbox name=BT1_3 value=4 ");if(pnx.IsIN("4",BT1_3)=="Y"){JG_HTML.Append(" checked ");} JG_HTML.Append(">4.贵宾&nbsp;&nbsp;");
						JG_HTML.Append("<input type=checkbox name=BT1_3 value=5 ");if(pnx.IsIN("5",BT1_3)=="Y"){JG_HTML.Append(" checked ");} JG_HTML.Append(">5.通行证&nbsp;&nbsp;");
						JG_HTML.Append("</td></tr>");
					JG_HTML.Append("</table>");
					JG_HTML.Append("</td></tr>");
					// B_2 has no client-side check, so ckck() is defined with an empty body.
					JG_HTML.Append("<script>function ckck(){}</script>");
					break;
				case "B_3":
					BB="B_3";
					Tools_Name1="个人空间";
					Tools_Help+="<li><b>个人空间：</b>指定一个拥有者后，其它会员不能进入，拥有人可以自行发放通行证给朋友 ";
					// B_3 puts the owner account in BT1_2 (at most 20 characters) and the
					// comma-separated pass list in BT1_3; ckck() checks only the owner field.
					JG_HTML.Append("<tr><td><table width=100% cellspacing=0 cellpadding=0><td width=150 align=right>拥有者帐号：</td><td><input name=BT1_2 value='"+BT1_2+"' maxlength=20></td></table></td></tr>");
					JG_HTML.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0><td width=150 align=right>通行帐号：<br>(帐号之间用“,”号分隔)</td><td><textarea name=BT1_3 cols=88 rows=8>"+BT1_3+"</textarea></td></table></td></tr>");
					JG_HTML.Append("<script>");
						JG_HTML.Append("function ckck()");
						JG_HTML.Append("{");
							JG_HTML.Append("if(CkTxt2(document.L.BT1_2.value,'拥有者帐号')==0) {document.L.BT1_2.select(); return false;}");
						JG_HTML.Append("}");
					JG_HTML.Append("</script>");
					break;
				case "B_4":
					BB="B_4";
					Tools_Name1="简要说明";
					Tools_Help+="<li><b>简要说明：</b>给版块作一些说明，好让访客明白版块的内容范畴";
					JG_HTML.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0><td width=150 align=right>简要说明：</td><td><textarea name=BT1_3 cols=88 rows=8>"+BT1_3+"</textarea></td></table></td></tr>");
					JG_HTML.Append("<script>function ckck(){}</script>");
					break;
				case "B_5":
					BB="B_5";
					Tools_Name1="个性化列表代码";
					Tools_Help+="<li><b>列表代码：</b>这个代码用来取代社区中的代码，使这个栏目能与别的栏目不相同的形式出现。";
					JG_HTML.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0>");
					JG_HTML.Append("<tr><td align=right>列表代码代码：<br>");
					// B_5, B_7, B_8 and B_9 share this layout: an enable checkbox in BT1_2 and the
					// code text in BT1_3, which ckck() checks with CkTxt2.
					JG_HTML.Append("启用：<input type=checkbox name=BT1_2 value='Y'");if(BT1_2=="Y"){JG_HTML.Append(" checked");} JG_HTML.Append(">");
					JG_HTML.Append("</td><td><textarea name=BT1_3 cols=88 rows=25>"+BT1_3+"</textarea></td></tr>");
					JG_HTML.Append("</table></td></tr>");
					JG_HTML.Append("<script>");
						JG_HTML.Append("function ckck()");
						JG_HTML.Append("{");
							JG_HTML.Append("if(CkTxt2(document.L.BT1_3.value,'网页代码')==0) {document.L.BT1_3.select(); return false;}");
						JG_HTML.Append("}");
					JG_HTML.Append("</script>");
					break;
				case "B_6":
					BB="B_6";
					Tools_Name1="游客发言";
					Tools_Help+="<li><b>游客发言：</b>";
					// Unlike the other on/off tools, B_6 keeps its "Y" flag in BT1_3, not BT1_2.
					JG_HTML.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0><td>允许游客发言：<input type=checkbox name=BT1_3 value='Y'");if(BT1_3=="Y"){JG_HTML.Append(" checked");} JG_HTML.Append("></td></table></td></tr>");
					JG_HTML.Append("<script>function ckck(){}</script>");
					break;
				case "B_7":
					BB="B_7";
					Tools_Name1="分类图标";
					Tools_Help+="<li><b>分类图标：</b>标志图路径，比如：&lt;img src=bbs/img/tree_3.gif&gt;";
					JG_HTML.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0>");
					JG_HTML.Append("<tr><td align=right>分类图标HTML代码：<br>");
					JG_HTML.Append("启用：<input type=checkbox name=BT1_2 value='Y'");if(BT1_2=="Y"){JG_HTML.Append(" checked");} JG_HTML.Append(">");
					JG_HTML.Append("</td><td><textarea name=BT1_3 cols=88 rows=8>"+BT1_3+"</textarea></td></tr>");
					JG_HTML.Append("</table></td></tr>");
					JG_HTML.Append("<script>");
						JG_HTML.Append("function ckck()");
						JG_HTML.Append("{");
							JG_HTML.Append("if(CkTxt2(document.L.BT1_3.value,'分类图标代码')==0) {document.L.BT1_3.select(); return false;}");
						JG_HTML.Append("}");
					JG_HTML.Append("</script>");
					break;
				case "B_8":
					BB="B_8";
					Tools_Name1="链接转向";
					Tools_Help+="<li><b>链接转向：</b>自动将连接指向转换到所设定的网址链接中去";
					JG_HTML.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0>");
					JG_HTML.Append("<tr><td align=right>链接转向：<br>");
					JG_HTML.Append("启用：<input type=checkbox name=BT1_2 value='Y'");if(BT1_2=="Y"){JG_HTML.Append(" checked");} JG_HTML.Append(">");
					JG_HTML.Append("</td><td><textarea name=BT1_3 cols=88 rows=5>"+BT1_3+"</textarea></td></tr>");
					JG_HTML.Append("</table></td></tr>");
					JG_HTML.Append("<script>");
						JG_HTML.Append("function ckck()");
						JG_HTML.Append("{");
							JG_HTML.Append("if(CkTxt2(document.L.BT1_3.value,'链接转向')==0) {document.L.BT1_3.select(); return false;}");
						JG_HTML.Append("}");
					JG_HTML.Append("</script>");
					break;
				case "B_9":
					BB="B_9";
					Tools_Name1="个性化阅读代码";
					Tools_Help+="<li><b>阅读代码：</b>这个代码用来取代社区中的代码，使这个栏目能与别的栏目不相同的形式出现。";
					JG_HTML.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0>");
					JG_HTML.Append("<tr><td align=right>阅读代码代码：<br>");
					JG_HTML.Append("启用：<input type=checkbox name=BT1_2 value='Y'");if(BT1_2=="Y"){JG_HTML.Append(" checked");} JG_HTML.Append(">");
					JG_HTML.Append("</td><td><textarea name=BT1_3 cols=88 rows=25>"+BT1_3+"</textarea></td></tr>");
					JG_HTML.Append("</table></td></tr>");
					JG_HTML.Append("<script>");
						JG_HTML.Append("function ckck()");
						JG_HTML.Append("{");
							JG_HTML.Append("if(CkTxt2(document.L.BT1_3.value,'广告代码')==0) {document.L.BT1_3.select(); return false;}");
						JG_HTML.Append("}");
					JG_HTML.Append("</script>");
					break;
				case "B_10":
					BB="B_10";
					Tools_Name1="自动过时";
					Tools_Help+="<li><b>自动过时：</b>不是指定的会员只能阅读过去 N 小时的贴，指定会员名单中多个帐号间用“,”分隔。";
					JG_HTML.Append("<tr bgcolor=#ffffff><td colspan=68><table cellspacing=0 cellpadding=0>");
					JG_HTML.Append("<tr><td align=right>设置过时时间（小时）：");
					// B_10 stores the hour count in BT1_2, which ckck() checks with CkTxt2 and
					// CkNum, and keeps the listed accounts in BT1_3.
					JG_HTML.Append("</td><td><input name=BT1_2 onKeyPress=isnum()  value='"+BT1_2+"'></td></tr>");
					JG_HTML.Append("<tr><td align=right>指定会员：</td><td><textarea name=BT1_3 cols=88 rows=8>"+BT1_3+"</textarea></td></tr>");
					JG_HTML.Append("</table></td></tr>");
					JG_HTML.Append("<script>");
						JG_HTML.Append("function ckck()");
						JG_HTML.Append("{");
							JG_HTML.Append("if(CkTxt2(document.L.BT1_2.value,'时间')==0) {document.L.BT1_2.select(); return false;}");
							JG_HTML.Append("if(CkNum(document.L.BT1_2.value,'时间')==0) {document.L.BT1_2.select(); return false;}");
						JG_HTML.Append("}");
					JG_HTML.Append("</script>");
					break;
				case "B_11":
					BB="B_11";
					Tools_Name1="自动关闭";
					Tools_Help+="<li><b>自动关闭：</b>指定自动关闭的时间范围。时间之间用“,”号隔开，如：从晚上10点到临晨3点自动关闭就写：22,23,1,2,3";
					JG_HTML.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0>");
					JG_HTML.Append("<tr><td align=right>自动关闭时间(0-23)：");
					// B_11 keeps the closing hours as one comma-separated string in BT1_3, for
					// example "22,23,1,2,3"; ckck() runs only CkTxt2 on it.
					JG_HTML.Append("</td><td><input name=BT1_3 value='"+BT1_3+"' size=50></td></tr>");
					JG_HTML.Append("</table></td></tr>");
					JG_HTML.Append("<script>");
						JG_HTML.Append("function ckck()");
						JG_HTML.Append("{");
							JG_HTML.Append("if(CkTxt2(document.L.BT1_3.value,'时间')==0) {document.L.BT1_3.select(); return false;}");
						JG_HTML.Append("}");
					JG_HTML.Append("</script>");
					break;
				case "B_12":
					BB="B_12";
					Tools_Name1="版主名单";
					Tools_Help+="<li><b>版主名单：</b>版主帐号之间用＂,＂号分隔。";
					JG_HTML.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0>");
					// B_12 keeps the moderator list in BT1_3, with accounts separated by commas.
					JG_HTML.Append("<tr><td align=right>版主名单：</td><td><textarea name=BT1_3 cols=88 rows=8>"+BT1_3+"</textarea></td></tr>");
					JG_HTML.Append("</table></td></tr>");
					JG_HTML.Append("<script>");
						JG_HTML.Append("function ckck()");
						JG_HTML.Append("{");
							JG_HTML.Append("if(CkTxt2(document.L.BT1_3.value,'版主名单')==0) {document.L.BT1_3.select(); return false;}");
						JG_HTML.Append("}");
					JG_HTML.Append("</script>");
					break;
			}
			HtmlCode=JG_HTML.ToString();JG_HTML.Length=0;
		}
		
		/// <summary>
		/// Renders the tool settings page for category B1_ID of type B1_5. It writes the add form
		/// listing every tool for that type, then the category's existing P_QZ_BT1 rows inside form
		/// Reg.
		/// </summary>
		private void D3_1_ToolsNB(string B1_ID,string B1_5)
		{
			// Banner_Admin runs before the ID check, so the banner is written even when a bad
			// B1_ID ends the method.
			Banner_Admin();
			// B1_ID goes unquoted into the queries below, so it must be all digits; a null or
			// empty value also fails the pattern.
			if(!Regex.IsMatch(B1_ID+"","^[0-9]+$")){return;}
			string strSQL="select B1_1 from P_QZ_B1 where B1_ID="+B1_ID;
			// B1_1 is used only in the list heading further down.
			string B1_1=pnx.GetDB(strSQL,"B1_1");
			
			
			pnx.JsCo();
			pnx.JsIs();
			pnx.JsCk();
			Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：分类的创建与管理</td></tr></table>");
			Response.Write("<table width=100% bgcolor=#ffffff >");
				Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
				Response.Write("<tr align=right><td colspan=8 class=ad><a href=javascript:CO('Set_1') ><b>添加功能</b></a></td></tr>");
				// Form L posts A=D3_1_2_1 with the chosen BT1_1 tool key; the ck() script below
				// requires one key to be checked.
				Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ck())>");
				Response.Write("<tr><td>");//分类分支START
				
				//分类添加功能
				Response.Write("<table bgcolor=#eeeeee width=100% cellspacing=2 cellpadding=0 ID=Set_1 style='display:none;border:1 solid #888' >");
				Response.Write("<tr bgcolor=#ffffff><td height=25 colspan=68 align=center bgcolor=#dddddd><b>高级功能／设置列表</b></td></tr>");
				string Tools_Name1="",Tools_Name="",Tools_Help="",HtmlCode="";
				int Tools_R=1;
				int Tools_M=0;
				// For "B", GetTools_Max gives 12, so Tools_M is 13 and the loop runs Tools_i =
				// 1..12, producing keys B_1 to B_12. Other types give Tools_M = 1 and no
				// iterations.
				Tools_M=GetTools_Max(B1_5)+1;
				for(int Tools_i=1;Tools_i<Tools_M;Tools_i++)
				{
					if(Tools_R.ToString()=="1"){Response.Write("<tr bgcolor=#ffffff>");}
					Tools_Name=B1_5+"_"+Tools_i;
					// Empty stored values are passed because only the name and help text are used
					// here; the returned HtmlCode is not written.
					GetTools_Name(Tools_Name,ref Tools_Name1,ref Tools_Help,ref HtmlCode,"","");
					Response.Write("<td>");
						Response.Write("<table width=100% cellspacing=0 cellpadding=0>");
						Response.Write("<td width=20><input type=radio name=BT1_1 value='"+HtmlAttr(Tools_Name)+"'></td>");
						Response.Write("<td>"+Tools_i+"."+Tools_Name1+"</td>");
						Response.Write("</table>");
					Response.Write("</td>");
					Tools_R+=1;
					// Rows wrap after eight cells, using the same counter scheme as GetTools_Name.
					if(Tools_R>8){Response.Write("</tr>");Tools_R=1;}
				}
				// Tools_Help now holds every help entry appended during the loop, because
				// GetTools_Name adds to it rather than resetting it.
				Response.Write("<tr bgcolor=#ffffff><td colspan=68><br><font color=red>功能说明：</font><br> "+Tools_Help+"</td></tr>");
				Response.Write("<tr><td height=16 colspan=68><hr></td></tr>");
				Response.Write("<input type=hidden name=B1_ID value='"+B1_ID+"'><input type=hidden name=B1_5 value='"+HtmlAttr(B1_5)+"'><input type=hidden name=A value='D3_1_2_1'>");
				Response.Write("<tr bgcolor=#ffffff><td align=center colspan=68><br><input type=submit value=' 确 定 '> <br><br></td></tr>");
				Response.Write("</table>");
				
				Response.Write("</td></tr>");
				Response.Write("</form>");
			Response.Write("</table>");
			
			Response.Write("<script>");
				Response.Write("function ck()");
				Response.Write("{");
					Response.Write("n=L.elements.length;S=0;");
					Response.Write("for(i=0;i<n;i++){if(L.elements[i].name=='BT1_1'){if(L.elements[i].checked==true){S++;}}}");
					Response.Write("if(S<1){alert('请选择一个选项！');return false;}");
				Response.Write("}");
			Response.Write("</script>");
			
			//START分类列表
			Response.Write("<style>");
			Response.Write(".nb_tr{background-color:#f0f0f0}");
			Response.Write(".nb_trm{background-color:#f0f0ff}");
			Response.Write("</style>");
			Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
			Response.Write("<td align=center>");
			Response.Write("<table cellSpacing=2 cellPadding=2 width=98%>");
			Response.Write("<tr>");
			Response.Write("<td align=center colspan=8 height=38>--== <b>[ <font color=red>"+B1_1+"</font> ]高级功能／设置列表</b>  ==--</td>");
			Response.Write("</tr>");
			// Forms R and RR have only hidden fields; the UnLock, LookA, LookD and LookYN scripts
			// below fill those fields and submit the forms.
			Response.Write("<form name=R method=post action='TeldeLix.aspx'><input type=hidden name=B1_5 value='"+HtmlAttr(B1_5)+"'><input type=hidden name=A value='D3_1_Look'><input type=hidden name=Sel value=''></form>");
			Response.Write("<form name=RR method=post action='TeldeLix.aspx'><input type=hidden name=B1_5 value='"+HtmlAttr(B1_5)+"'><input type=hidden name=B1_ID value=''><input type=hidden name=A value=''><input type=hidden name=Sel value=''><input type=hidden name=DB value=''></form>");
			// Form Reg opens here and closes at the end of the action row. The rows written by
			// D3_1_Tools_SQL or D3_1_Tools_MDB therefore fall inside it and post together with
			// Sel, B1_5 and B1_ID.
			Response.Write("<form name=Reg method=post action='TeldeLix.aspx' onsubmit=return(Ck2())><input type=hidden name=A value='D3_1_2_T_1'>");
			Response.Write("<tr><td>"); 
			Response.Write("<table width=100% cellspacing=1 cellpadding=0>");
			Response.Write("<tr align=center height=20 bgcolor=#dddddd><td>功能/名称/要求</td></tr>");
			strSQL="select * from P_QZ_BT1 where B1_ID="+B1_ID;
			// pnx.SelSQL() chooses the row writer: "0" for SqlClient, "1" for OLE DB; any other
			// value writes no rows.
			switch(pnx.SelSQL())
			{
				case "0":
					D3_1_Tools_SQL(strSQL,B1_5);
					break;
				case "1":
					D3_1_Tools_MDB(strSQL,B1_5);
					break;
			}
			Response.Write("<tr><td colspan=18><hr><input type=radio name=Sel value='Del'>删除&nbsp;&nbsp;&nbsp;&nbsp;");
			Response.Write("<input type=radio name=Sel value='Edit'>修改&nbsp;&nbsp;&nbsp;&nbsp;");
			Response.Write("<input type=hidden name=B1_5 value='"+HtmlAttr(B1_5)+"'><input type=hidden name=B1_ID value='"+B1_ID+"'><input type=button value=' 返 回 ' onclick=window.history.go(-1)>&nbsp;&nbsp;&nbsp;&nbsp;<input type=submit value=' 执 行 '></form>");
			Response.Write("<br><font color=red>说明：</font>锁定功能是方便管理员对分类进行管理用的。比如当网站建有很多的分类时，通过锁定要操作的分类就能只显示要修改的分类系，方便管理和加快速度。");
			Response.Write("</td></tr></table></td></tr>");
			Response.Write("<script>");
				Response.Write("function Ck2()");
				Response.Write("{");
					Response.Write("n=Reg.elements.length;S=0;");
					// Ck2 requires one checked BT1_ID and one checked Sel before Reg may submit;
					// D3_1_2_T_1 reads BT1_ID as the row to act on.
					Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='BT1_ID'){if(Reg.elements[i].checked==true){S++;}}}");
					Response.Write("if(S<1){alert('请选择分类！');return false;}");
					Response.Write("S=0;");
					Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='Sel'){if(Reg.elements[i].checked==true){S++;}}}");
					Response.Write("if(S<1){alert('请选择一个要操作的功能！');return false;}");
				Response.Write("}");
				Response.Write("function UnLock()");
				Response.Write("{");
					Response.Write("document.R.Sel.value='UnLock';document.R.submit();return;");
				Response.Write("}");
				Response.Write("function LookA()");
				Response.Write("{");
					Response.Write("document.R.Sel.value='A';document.R.submit();return;");
				Response.Write("}");
				Response.Write("function LookD()");
				Response.Write("{");
					Response.Write("document.R.Sel.value='D';document.R.submit();return;");
				Response.Write("}");
				Response.Write("function LookYN(B1_ID,YN,URL,DB)");
				Response.Write("{");
					// LookYN sets RR's action field A from its URL argument, along with DB, Sel
					// and B1_ID, and then submits RR.
					Response.Write("document.RR.A.value=URL;document.RR.DB.value=DB;document.RR.Sel.value=YN;document.RR.B1_ID.value=B1_ID;document.RR.submit();return;");
				Response.Write("}");
			Response.Write("</script>");
			Response.Write("</table>");
			Response.Write("</td>");
			Response.Write("</TR>");
			Response.Write("</table>");
			//END分类列表
		}
		
		/// <summary>
		/// Handles a Reg post, where BT1_ID picks a P_QZ_BT1 row and Sel chooses Del or Edit; any
		/// other Sel does nothing.
		/// </summary>
		private void D3_1_2_T_1()
		{
			string strSQL;
			string B6_ID=pnx.cf("BT1_ID");
			string B3_2;
			string B1_ID=pnx.cf("B1_ID");
			string B1_5=pnx.cf("B1_5");
			string Sel=pnx.cf("Sel");
			// AdminNB(B1_5) runs before the ID checks, whatever the outcome.
			AdminNB(B1_5);
			// Both IDs go unquoted into the SQL below, so each must be all digits; if either
			// fails, the method returns without writing anything itself.
			if(!Regex.IsMatch(B6_ID+"","^[0-9]+$") || !Regex.IsMatch(B1_ID+"","^[0-9]+$")){return;}
			switch(Sel)
			{
				case "Del":
					strSQL="delete from P_QZ_BT1 where BT1_ID="+B6_ID;
					pnx.WriteDB(strSQL);
					// After the delete, pnx.Ref_NB and pnx.Ref_NBT run for the type and the
					// category. The settings page is then redrawn from the updated table.
					pnx.Ref_NB(B1_5);pnx.Ref_NBT(B1_ID);D3_1_ToolsNB(B1_ID,B1_5);
					break;
				case "Edit":
					strSQL="select BT1_1 from P_QZ_BT1 where BT1_ID="+B6_ID;
					// The row's BT1_1 value is read and handed to D3_1_2_3 along with the row,
					// category and type IDs.
					B3_2=pnx.GetDB(strSQL,"BT1_1");
					D3_1_2_3(B6_ID,B3_2,B1_ID,B1_5);
					break;
			}
		}
		
	}
}

/*
 * Serves admin actions that edit and delete ad size and price rows in P_QZ_AD2, send a bulk mail
 * one address per request, and list registration status per module, plus the shared admin banner
 * and the load wiring. The edit form from D5_4_2 posts A=D5_4_3, which writes the row back through
 * SqlNum and SqlText, while D5_4_4 deletes a row. Bulk mail runs D5_5, which shows the form, then
 * D5_5_1, which stores the subject, body and a 1-based counter in Application state, then D5_5_2,
 * which mails the address at the counter's position and refreshes itself until none remain.
 * HtmlAttr, SqlText and SqlNum escape values before they are spliced into markup or SQL.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Text;
namespace TeldeLix
{
	public partial class TeldeLix : Page
	{
		/// <summary>
		/// One helper instance per page object; every action below reads request values, redirects,
		/// queries and writes the database and emits client script through it.
		/// </summary>
		AspxOS_Tools.pnx pnx = new AspxOS_Tools.pnx();
		/***********************************/
		private void D5_4_2()	//广告尺寸价格修改
		/***********************************/
		{
			// Checks the A14 permission before any markup is written.
			GetPower("A14","1");
			Banner_Admin();//标题
			pnx.JsCk();//检测
			string sqlstr;
			string AD2_ID;
			// One slot per column named in the GetDB2 call below, in the same order: index 0 is
			// AD2_1 and index 10 is AD2_5.
			string[] DB_DATA = new string[11];
			string AD2_1;
			string AD2_2;
			string AD2_3_1;
			string AD2_3_2;
			string AD2_3_3;
			string AD2_3_4;
			string AD2_4_1;
			string AD2_4_2;
			string AD2_4_3;
			string AD2_4_4;
			string AD2_5;
			AD2_ID = pnx.ck("AD2_ID");
			// An empty AD2_ID sends the user back to the D5_4 list with a prompt to choose a row.
			if (AD2_ID == "") {pnx.GoTo("TeldeLix.aspx?A=D5_4","请选择！");}
			// Fills all 11 slots with empty strings so the ToString calls below never hit null for
			// a slot the lookup leaves unset.
			for(int i=0;i<11;i++) {DB_DATA[i]="";}
			// The ID is compared as a quoted text literal; SqlText doubles any single quote, so an
			// ID of a'b becomes 'a''b'.
			sqlstr = "select * from P_QZ_AD2 where AD2_ID='" + SqlText(AD2_ID)+ "'"; 
			// The column order in this list fixes which DB_DATA index each value lands in;
			// changing it means changing the assignments below to match.
			pnx.GetDB2(sqlstr,"AD2_1,AD2_2,Ad2_3_1,Ad2_3_2,Ad2_3_3,Ad2_3_4,AD2_4_1,AD2_4_2,AD2_4_3,AD2_4_4,AD2_5",
				ref DB_DATA);
			AD2_1 = DB_DATA[0].ToString();
			AD2_2 = DB_DATA[1].ToString();
			AD2_3_1 = DB_DATA[2].ToString();
			AD2_3_2 = DB_DATA[3].ToString();
			AD2_3_3 = DB_DATA[4].ToString();
			AD2_3_4 = DB_DATA[5].ToString();
			AD2_4_1 = DB_DATA[6].ToString();
			AD2_4_2 = DB_DATA[7].ToString();
			AD2_4_3 = DB_DATA[8].ToString();
			AD2_4_4 = DB_DATA[9].ToString();
			AD2_5 = DB_DATA[10].ToString();
			Page.Response.Write("<style>");		
			Page.Response.Write(".inputcode{color:#00f;}");
			Page.Response.Write(".inputcode2{color:#00f;background-color:#eee}");
			Page.Response.Write("</style>");
            Page.Response.Write("<style>img{cursor:hand}</style>");
			Page.Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style>");
			Page.Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：广告尺寸规格设定</td></tr></table>");
			Page.Response.Write("<table width=100% bgcolor=#ffffff >");
			Page.Response.Write("<tr height=50 bgcolor=#f0f0f0>");
			Page.Response.Write("<td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td>");
			Page.Response.Write("</tr>");
			Page.Response.Write("<tr>");
			Page.Response.Write("<td>");
			Page.Response.Write("<table cellspacing=1 bgcolor=#cccccc width=100%>");
			// The form posts back to this page; the hidden A field set to D5_4_3 further down
			// decides which action handles the post, and ck() returning false cancels it.
			Page.Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ck())>");
			Page.Response.Write("<tr bgcolor=#ffffff>");
			Page.Response.Write("<td align=right>宽度：</td>");
			// Every stored value passes through HtmlAttr because the attribute is delimited by
			// single quotes, and a quote in the data would otherwise end the attribute early.
			Page.Response.Write("<td><input name=AD2_1 maxlength=5 value='"+HtmlAttr(AD2_1)+"' onKeyPress=isnum()> </td>");
			Page.Response.Write("</tr>");
			Page.Response.Write("<tr bgcolor=#ffffff>");
			Page.Response.Write("<td align=right>高度：</td>");
			Page.Response.Write("<td><input name=AD2_2 maxlength=5 value='"+HtmlAttr(AD2_2)+"' onKeyPress=isnum()> </td>");
			Page.Response.Write("</tr>");
			Page.Response.Write("<tr bgcolor=#ffffff>");
			Page.Response.Write("<td align=right>显示价(次/积分)：</td>");
			Page.Response.Write("<td>");
			Page.Response.Write("飘动:<input size=8 name=AD2_3_1  value='"+HtmlAttr(AD2_3_1)+"' onKeyPress=isnum()>&nbsp;&nbsp;");
			Page.Response.Write("左浮:<input size=8 name=AD2_3_2  value='"+HtmlAttr(AD2_3_2)+"' onKeyPress=isnum()>&nbsp;&nbsp;");
			Page.Response.Write("右浮:<input size=8 name=AD2_3_3  value='"+HtmlAttr(AD2_3_3)+"' onKeyPress=isnum()>&nbsp;&nbsp;");
			Page.Response.Write("固定:<input size=8 name=AD2_3_4  value='"+HtmlAttr(AD2_3_4)+"' onKeyPress=isnum()>&nbsp;&nbsp;");
			Page.Response.Write("</td>");
			Page.Response.Write("</tr>");
			Page.Response.Write("<tr bgcolor=#ffffff>");
			Page.Response.Write("<td align=right>点击价(次/积分)：</td>");
			Page.Response.Write("<td>");
			Page.Response.Write("飘动:<input size=8 name=AD2_4_1  value='"+HtmlAttr(AD2_4_1)+"' onKeyPress=isnum()>&nbsp;&nbsp;");
			Page.Response.Write("左浮:<input size=8 name=AD2_4_2  value='"+HtmlAttr(AD2_4_2)+"' onKeyPress=isnum()>&nbsp;&nbsp;");
			Page.Response.Write("右浮:<input size=8 name=AD2_4_3  value='"+HtmlAttr(AD2_4_3)+"' onKeyPress=isnum()>&nbsp;&nbsp;");
			Page.Response.Write("固定:<input size=8 name=AD2_4_4  value='"+HtmlAttr(AD2_4_4)+"' onKeyPress=isnum()>&nbsp;&nbsp;");
			Page.Response.Write("</td>");
			Page.Response.Write("</tr>");
			Page.Response.Write("<tr bgcolor=#ffffff>");
			Page.Response.Write("<td align=right>位置说明：</td>");
			Page.Response.Write("<td><input name=AD2_5 maxlength=50 size=50 value='"+HtmlAttr(AD2_5)+"'> 广告显示的页面位置说明(最多50字)</td>");
			Page.Response.Write("</tr>");
			Page.Response.Write("<tr bgcolor=#ffffff>");
			Page.Response.Write("<td colspan=2 align=center>");
			Page.Response.Write("<br>");
			// Carries the row ID through the post, since D5_4_3 reads AD2_ID from the posted
			// fields rather than the query string.
			Page.Response.Write("<input type=hidden name=AD2_ID value='"+HtmlAttr(AD2_ID)+"'>");
			Page.Response.Write("<input type=hidden name=A value='D5_4_3'>");
			Page.Response.Write("<input type=submit value=' 修 改  '> &nbsp; ");
			Page.Response.Write("<br>");
			Page.Response.Write("</td>");
			Page.Response.Write("</tr>");
			Page.Response.Write("</form>");
			Page.Response.Write("</table>");
			Page.Response.Write("</td>");
			Page.Response.Write("</tr>");
			Page.Response.Write("</table>");
			// Client-side check run on submit: fields are tested in on-screen order, and the first
			// one CkTxt2 rejects (returns 0) is selected and stops the submit; if all pass the
			// function returns nothing and the post goes ahead.
			Page.Response.Write("<script>function ck()");
			Page.Response.Write("{");
			Page.Response.Write("if(CkTxt2(document.L.AD2_1.value,'宽')==0) {document.L.AD2_1.select(); return	false;}");
			Page.Response.Write("if(CkTxt2(document.L.AD2_2.value,'高')==0) {document.L.AD2_2.select(); return	false;}");
			Page.Response.Write("if(CkTxt2(document.L.AD2_3_1.value,'显示价')==0) {document.L.AD2_3_1.select(); return	false;}");
			Page.Response.Write("if(CkTxt2(document.L.AD2_3_2.value,'显示价')==0) {document.L.AD2_3_2.select(); return	false;}");
			Page.Response.Write("if(CkTxt2(document.L.AD2_3_3.value,'显示价')==0) {document.L.AD2_3_3.select(); return	false;}");
			Page.Response.Write("if(CkTxt2(document.L.AD2_3_4.value,'显示价')==0) {document.L.AD2_3_4.select(); return	false;}");
			Page.Response.Write("if(CkTxt2(document.L.AD2_4_1.value,'点击价')==0) {document.L.AD2_4_1.select(); return	false;}");
			Page.Response.Write("if(CkTxt2(document.L.AD2_4_2.value,'点击价')==0) {document.L.AD2_4_2.select(); return	false;}");
			Page.Response.Write("if(CkTxt2(document.L.AD2_4_3.value,'点击价')==0) {document.L.AD2_4_3.select(); return	false;}");
			Page.Response.Write("if(CkTxt2(document.L.AD2_4_4.value,'点击价')==0) {document.L.AD2_4_4.select(); return	false;}");
			Page.Response.Write("if(CkTxt2(document.L.AD2_5.value,'位置说明')==0) {document.L.AD2_5.select(); return	false;}");
			Page.Response.Write("}");
			Page.Response.Write("</script>");
		}
		/***********************************/
		private void D5_4_3()	//广告尺寸价格修改-执行
		/***********************************/
		{
			// The permission check is repeated because this handler is reached by its own request,
			// not from inside D5_4_2.
			GetPower("A14","1");
			string sqlstr;
			string AD2_ID;
			string AD2_1;
			string AD2_2;
			string AD2_3_1;
			string AD2_3_2;
			string AD2_3_3;
			string AD2_3_4;
			string AD2_4_1;
			string AD2_4_2;
			string AD2_4_3;
			string AD2_4_4;
			string AD2_5;
			// cf reads each posted field by the same name the form in D5_4_2 gives it.
			AD2_ID = pnx.cf("AD2_ID");
			AD2_1 = pnx.cf("AD2_1");
			AD2_2 = pnx.cf("AD2_2");
			AD2_3_1 = pnx.cf("AD2_3_1");
			AD2_3_2 = pnx.cf("AD2_3_2");
			AD2_3_3 = pnx.cf("AD2_3_3");
			AD2_3_4 = pnx.cf("AD2_3_4");
			AD2_4_1 = pnx.cf("AD2_4_1");
			AD2_4_2 = pnx.cf("AD2_4_2");
			AD2_4_3 = pnx.cf("AD2_4_3");
			AD2_4_4 = pnx.cf("AD2_4_4");
			AD2_5 = pnx.cf("AD2_5");
			// Only width and height are required; blank price fields pass through and SqlNum turns
			// them into 0.
			if (AD2_1=="" | AD2_2=="") {pnx.GoTo("TeldeLix.aspx?A=D5_4","请填写完整！");}	
			// Numeric columns are written unquoted after SqlNum, text columns quoted after
			// SqlText; for example a posted AD2_3_1 of 12.5 is written as 12.5, while abc or an
			// empty value is written as 0.
			sqlstr = "update P_QZ_AD2 set AD2_1=" + SqlNum(AD2_1) + ",AD2_2=" + SqlNum(AD2_2) + 
				",AD2_3_1=" + SqlNum(AD2_3_1) + ",AD2_3_2=" + SqlNum(AD2_3_2) +
				",AD2_3_3=" + SqlNum(AD2_3_3) + ",AD2_3_4=" + SqlNum(AD2_3_4) + 
				",AD2_4_1=" + SqlNum(AD2_4_1) + ",AD2_4_2=" + SqlNum(AD2_4_2) + 
				",AD2_4_3=" + SqlNum(AD2_4_3) + ",AD2_4_4=" + SqlNum(AD2_4_4) + 
				",AD2_5='" + SqlText(AD2_5) + "'"+
				" where AD2_ID='" + SqlText(AD2_ID) + "'"; 
			pnx.WriteDB(sqlstr);
			AD2_UP(AD2_ID);
			pnx.GoTo("TeldeLix.aspx?A=D5_4");
		}
		/***********************************/
		private void D5_4_4()	//广告尺寸价格修改-删除
		/***********************************/
		{
			GetPower("A14","1");
			string sqlstr;
			string AD2_ID;
			// Unlike D5_4_2 there is no empty check here: an empty AD2_ID yields where AD2_ID=''
			// and removes only rows whose ID is an empty string.
			AD2_ID = pnx.ck("AD2_ID");
			sqlstr = "delete from P_QZ_AD2 where AD2_ID='" + SqlText(AD2_ID) + "'"; 
			pnx.WriteDB(sqlstr);
			AD2_UP(AD2_ID);
			pnx.GoTo("TeldeLix.aspx?A=D5_4");
		}
		private static string SqlText(string value)
		{
			// Doubles each single quote so the value stays inside a '...' SQL literal, e.g. it's
			// becomes it''s; null becomes an empty string.
			return value == null ? "" : value.Replace("'", "''");
		}
		private static string HtmlAttr(string value)
		{
			// HTML-encodes the value and then forces any remaining apostrophe to &#39;, so the
			// result can sit inside a single-quoted attribute or a textarea; null gives an empty
			// string.
			return value == null ? "" : HttpUtility.HtmlEncode(value).Replace("'", "&#39;");
		}
		private static string SqlNum(string value)
		{
			decimal number;
			// Returns the text unchanged only if it parses as a decimal with at most a leading
			// sign and a decimal point in invariant culture, otherwise 0. So -3.5 passes, while
			// 1,000, 1e3, a value with surrounding spaces, an empty string and null all become 0.
			if (decimal.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number)) {return value;}
			return "0";
		}
		
		/***********************************/
		private void D5_5()	//邮件群发管理
		/***********************************/
		{
			Banner_Admin();//标题
			// Two gates: the user must be logged in (User_HY gives Y), and is refused only when
			// both the A1 and A2 level-2 checks return N, so either power is enough.
			if (pnx.User_HY(LoginName,"") != "Y") {pnx.GoTo("TeldeLix.aspx?A=D1_2","很抱歉！您还没有登陆。");}
			if (pnx.User_Power(LoginName,"A1","2") == "N" && pnx.User_Power(LoginName,"A2","2") == "N") {pnx.GoTo("TeldeLix.aspx?A=D1_2","权限不够！");}
			pnx.JsCo();//全选/反选
			pnx.JsIs();//数字
			pnx.JsCk();//检测
			string Mail_BT;
			string Mail_TXT;
			// Appending a null string adds nothing, so a missing Application entry reads as an
			// empty string rather than null when it is written into the form.
			StringBuilder tsb=new StringBuilder();
			tsb.Append((string)(Application["Mail_BT"]));
			Mail_BT = tsb.ToString();
			tsb.Length=0;
			tsb.Append((string)(Application["Mail_TXT"]));
			Mail_TXT = tsb.ToString();
			tsb.Length=0;

			// Hidden box J holds an iframe named temp. The mail form targets that frame and shows
			// J on submit, so the sending loop runs and reports inside it while this page stays
			// put.
			Page.Response.Write("<div ID=J style='position:absolute;top:380;left:100;display:none;border:2 solid #acd'><iframe name=temp taret=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=600 height=200 frameborder=0></iframe></div>");
			Page.Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style>");
			Page.Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：邮件群发管理</td></tr></table>");
			Page.Response.Write("<table width=100% bgcolor=#ffffff >");
			Page.Response.Write("<tr height=50 bgcolor=#f0f0f0>");
			Page.Response.Write("<td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td>");
			Page.Response.Write("</tr>");
			Page.Response.Write("</table>");
			Page.Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
			Page.Response.Write("<td align=center>");
			Page.Response.Write("<table cellSpacing=1 cellPadding=0 width=100%>");
			Page.Response.Write("<tr>");
			Page.Response.Write("<td align=center colspan=18 height=38>--== 邮 件 内 容  ==--</td>");
			Page.Response.Write("</tr>");
			// Posts A=D5_5_1 into the temp frame.
			Page.Response.Write("<form name=L method=post action='TeldeLix.aspx' target=temp onsubmit=J.style.display=''><input type=hidden name=A value='D5_5_1'>");
			Page.Response.Write("<tr bgcolor=#d8d8d8><td>邮件标题：</td><td><input name=BT value='"+HtmlAttr(Mail_BT)+"' size=50></td></tr>");//Mail_BT  
			Page.Response.Write("<tr bgcolor=#d8d8d8><td>邮件内容：</td><td><textarea name=story cols=100 rows=8>"+HtmlAttr(Mail_TXT)+"</textarea></td></tr>");//Mail_TXT
			// The AG box set to Y continues a run, and D5_5_1 then keeps the stored counter,
			// subject and body. The stop button hides J and loads temp.aspx into the frame, which
			// replaces the self-refreshing send page and so ends the chain.
			Page.Response.Write("<tr bgcolor=#d8d8d8 height=50><td colspan=2 align=center><input type=checkbox name=AG value=Y>续发&nbsp;&nbsp;<input type=submit value='开始发信'>&nbsp;&nbsp;<input type=button value='终止发信' onclick=J.style.display='none';window.open('temp.aspx','temp','')></td></tr>");
			Page.Response.Write("</form>");
			Page.Response.Write("</table>");
			Page.Response.Write("</td>");
			Page.Response.Write("</TR>");
			Page.Response.Write("</table>");
		}
		/***********************************/
		private void D5_5_1()
		/***********************************/
		{
			if (pnx.User_HY(LoginName,"") != "Y") {pnx.GoTo("TeldeLix.aspx?A=D1_2","很抱歉！您还没有登陆。");}
			if (pnx.User_Power(LoginName,"A1","2") == "N" && pnx.User_Power(LoginName,"A2","2") == "N") {pnx.GoTo("TeldeLix.aspx?A=D1_2","权限不够！");}
			string AG;
			string Mail_BT;
			string Mail_TXT;
			AG = pnx.cfw2("AG");
			Mail_BT = pnx.cfw2("BT");
			Mail_TXT = pnx.cfw2("story");
			// Starting a new run resets the counter to 1 and stores the posted subject and body
			// together under the Application lock. When continuing, the posted subject and body
			// are ignored and the stored ones are used.
			if (AG != "Y")
			{
				Application.Lock();
				Application["Mail_Max"]  = 1;
				Application["Mail_BT"]  = Mail_BT;
				Application["Mail_TXT"]  = Mail_TXT;
				Application.UnLock();
			} 
			// The first message is sent in this same request.
			D5_5_2();
		}
		private void D5_5_2()	//邮件群发管理-发信
		{			
			if (pnx.User_HY(LoginName,"") != "Y") {pnx.GoTo("TeldeLix.aspx?A=D1_2","很抱歉！您还没有登陆。");}
			if (pnx.User_Power(LoginName,"A1","2") == "N" && pnx.User_Power(LoginName,"A2","2") == "N") {pnx.GoTo("TeldeLix.aspx?A=D1_2","权限不够！");}
			string SoftId;
			string UserID = "";
			string UserIP = "";
			string Mf = "N";
			string RegDate = "";
			string Upgrade = "";
			string PNum = "";
			int UserNum = 0;
			SoftId = "2";//论坛版本编号
			// IsReg fills the ref variables; only Mf is used here, and N stops the request with a
			// message through Response.End.
			pnx.IsReg(evvitor(), SoftId,ref UserID,ref UserIP,ref UserNum,ref Mf,ref RegDate,ref Upgrade,ref PNum);
			if (Mf == "N") {
				Page.Response.Write("商业版论坛才能使用本功能！");Page.Response.End();
			}
			string Em;
			string Mail_BT;
			string Mail_TXT;
			string Mail_Max;
			int Maxnum;
			StringBuilder tsb=new StringBuilder();
			tsb.Append((string)(Application["Mail_BT"]));
			Mail_BT = tsb.ToString();tsb.Length=0;
			tsb.Append((string)(Application["Mail_TXT"]));
			Mail_TXT = tsb.ToString();tsb.Length=0;
			// Mail_Max is stored as an int, so it goes through Append(object); a missing entry
			// appends nothing and becomes 0 on the next line.
			tsb.Append(Application["Mail_Max"]);
			Mail_Max = tsb.ToString();tsb.Length=0;
			if (Mail_Max == "") {Mail_Max = "0";}
			// Maxnum is the 1-based position in P_QZ_U1 of the address to mail in this request.
			Maxnum = Convert.ToInt32(Mail_Max);
			Em = "";
			// SelSQL 0 reads through SQL Server and 1 through the OleDb database; any other value
			// leaves Em as an empty string, which is not null, so the end-of-list check below does
			// not fire.
			switch(pnx.SelSQL())
			{
					case "0" : Em = D5_5_3_SQL(Mail_Max);break;
					case "1" : Em = D5_5_3_MDB(Mail_Max);break;
			}
			// A null address means no row exists at position Maxnum, so the list is finished and
			// the refresh chain stops here.
			if (Em == null) {
				Page.Response.Write("邮件已全部发送完毕！");Page.Response.End();
			}
			// The counter advances before sending, so a failed send is not retried: with a counter
			// of 1, row 1 is mailed and 2 is stored for the next refresh.
			Maxnum = Maxnum + 1;
			Application.Lock();
			Application["Mail_Max"] = Maxnum; 
			Application.UnLock();
			// Shows the counter read at the start of this request, not the advanced value.
			Page.Response.Write("已发送件："+Mail_Max+"件。<br>现正在发邮件到："+Em+"中...<br>");
			if (pnx.SendMail(Em , Mail_BT , Mail_TXT)=="N") {
				Page.Response.Write("<br>可能无法连接邮件服务器的原因，邮件发送失败！");
			}
			else {
				Page.Response.Write("<br>邮件发送成功！");
			}
			// Reloads D5_5_2 at once inside the frame, so mail goes out one address per round trip
			// until the null check above ends it.
			Page.Response.Write("<meta http-equiv='refresh' content='0;url=TeldeLix.aspx?A=D5_5_2'>");
		}
		private string D5_5_3_SQL(string Max)
		{
			// Returns the U1_5 value of row Max among the first Max rows, or null when there are
			// fewer. With Max 3 it selects top 3, reads past two rows and returns the third; with
			// only two rows in the table the third Read fails and null comes back. The query has
			// no ORDER BY, so which row sits at a position is up to the database.
			string SqlStr;
			string UN=null;
			int iMax =Convert.ToInt32(Max);
			SqlStr =  "select top " + Max + " U1_5 from P_QZ_U1";
			// The using block disposes the connection even if a Read throws.
			using (SqlConnection cnn = new SqlConnection(pnx.MySQL()))
			{
				SqlCommand cmd = new SqlCommand(SqlStr); 
				cmd.Connection = cnn;
				cmd.Connection.Open();
				SqlDataReader dr=cmd.ExecuteReader();
				if (iMax>1)
				{
					for (int i=1;i<iMax;i++)
					{
						dr.Read();						
					}
				}
				if(dr.Read())
				{	
					UN =dr["U1_5"].ToString();
				}
				cmd.Connection.Close();
				cnn.Close();
			}
			return UN;
		}
		private string D5_5_3_MDB(string Max)
		{
			// Same lookup as D5_5_3_SQL through OleDb. iMax is raised to at least 1 for the skip
			// loop, but the query text still uses the Max string as given.
			string SqlStr;
			string UN=null;
			int iMax =Convert.ToInt32(Max);
			if (iMax<1) {iMax = 1;}
			SqlStr =  "select top " + Max + " U1_5 from P_QZ_U1";
			using (OleDbConnection cnn = new OleDbConnection(pnx.MyMDB()))
			{
				OleDbCommand cmd = new OleDbCommand(SqlStr); 
				cmd.Connection = cnn;
				cmd.Connection.Open();
				OleDbDataReader dr=cmd.ExecuteReader();
				for (int i=1;i<iMax;i++)
				{
					dr.Read();						
				}
				if(dr.Read())
				{	
					UN =dr["U1_5"].ToString();
				}
				cmd.Connection.Close();
				cnn.Close();
			}
			return UN;
		}
		/****************************************************/
		private void Banner_Admin()//自定义标题
		/****************************************************/
		{
			// Writes the shared admin style sheet and body tag; the admin pages call it before
			// their own markup, so the F1, F2 and F3 classes they use are defined here.
			Page.Response.Write("<style>");
			Page.Response.Write("body,td,input,select,textarea{font-size:12px}");
			Page.Response.Write("input,select,textarea{border:1 solid #888}");
			Page.Response.Write("A:active{color:#000;text-decoration:none}");
			Page.Response.Write("A:visited{color:#000;text-decoration:none}");
			Page.Response.Write("A:hover{color: #00f;text-decoration:underline}");
			Page.Response.Write("A{color:#000;text-decoration:none}");
			Page.Response.Write(".F1{color:#fff;FILTER:glow(color=#000000,strength=2;)}");
			Page.Response.Write(".F2{color:#000;FILTER:glow(color=#ffffff,strength=2;)}");
			Page.Response.Write(".F3{font-size:18;color:#000;font-weight:900;FILTER:glow(color=#ffffff,strength=2;)}");
			Page.Response.Write("</style>");
			Page.Response.Write("<body bgcolor=#7B9AE7 topmargin=2>");
			Page.Response.Write("<table width=100%><tr align=right><td class=F2><a class=link1 href=http://www.portal.example target=_blank>策划、编程、设计、开发、美工：张立 </a></td></tr></table>");
		}
		/***************************************/
		private void REF(string B1_5)
		{
			// Calls Ref_NB for the key, then removes the cached NB_Tree_ and NB_List_ entries for
			// that same key under the Application lock.
			pnx.Ref_NB(B1_5);
			Application.Lock();   
			Application.Remove("NB_Tree_" + B1_5);
			Application.Remove("NB_List_" + B1_5);		
			Application.UnLock();
		}
		/***************************************/
		private void MyCard()
		{
			Banner_Admin();//标题
			GetPower("A0","2");
			//授权证书
			string SoftId;
			string UserID = "";
			string UserIP = "";
			string Mf = "N";
			string RegDate = "";
			string Upgrade = "";
			string PNum = "";
			int UserNum = 0;
			string iUserNum;
			string ts;
			Page.Response.Write("<body><center>");
			Page.Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：查看注册信息卡</td></tr></table>");
			Page.Response.Write("<table width=100% bgcolor=#ffffff >");
			Page.Response.Write("<tr height=50 bgcolor=#f0f0f0>");
			Page.Response.Write("<td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td>");
			Page.Response.Write("</tr>");
			Page.Response.Write("<table bgcolor=#f0f0f0 width=100%>");
			Page.Response.Write("<tr align=center style=font-weight:900 bgcolor=#e8e8f8 height=30><td>模块名称</td><td>版本</td><td>最大值</td><td>注册状态</td><td>注册时间</td><td>可持续升级至</td><td>当时实际费用</td></tr>");
			// Loops from 0 through SoftNum inclusive, asking IsReg about each module with a fresh
			// evvitor token and writing one table row per module.
			for(int i=0;i<=pnx.SoftNum();i++)
			{
				SoftId=i.ToString();
				ts="未注";
				pnx.IsReg(evvitor(), SoftId, ref UserID, ref UserIP, ref UserNum,ref Mf,ref RegDate,ref Upgrade,ref PNum);
				Page.Response.Write("<tr bgcolor=#ffffff>");
				Page.Response.Write("<td>"+UserID+"</td>");
				Page.Response.Write("<td>ver " + SoftId + ".*</td>");
				iUserNum = UserNum.ToString();
				// With Mf Y the status turns into 已注 only on SQL Server (on the OleDb database it
				// stays 未注) and the maximum shows 不限; with Mf not Y, the OleDb database shows 不限
				// and SQL Server shows UserNum.
				if (Mf=="Y")
				{ 
					if(pnx.SelSQL()=="0"){ts = "已注";}
					iUserNum = "不限";
					ts = "<font color=red>" + ts + "</font>";
				}
				else {if(pnx.SelSQL()=="1"){iUserNum = "不限";}
				}
				Page.Response.Write("<td>"+iUserNum+"</td>");
				Page.Response.Write("<td align=center><font color=red>"+ts+"</font></td>");
				Page.Response.Write("<td>"+RegDate+"</td>");
				Page.Response.Write("<td>"+Upgrade+"</td>");//可持续升级至
				Page.Response.Write("<td>"+PNum+"</td>");
				Page.Response.Write("</tr>"); 
			}
			Page.Response.Write("</table>");
			Page.Response.Write("</table></center>");
		}
		/// <summary>
		/// Builds a token from the local year, month, day, hour and minute joined without padding,
		/// so it changes each minute and its length varies. Pass one replaces each character with
		/// its char code plus 3 plus its index, joined by hyphens; pass two does the same with 30
		/// over the characters of that result, hyphens included. For example '2' (code 50) at index
		/// 0 gives 53, and then '5' (53) at index 0 gives 83, '3' (51) at 1 gives 82 and '-' (45)
		/// at 2 gives 77.
		/// </summary>
		private 
		string evvitor()
		/***************************/
		{
			string str = "";
			string dstr = "";
			int addcode = 3;
			int addcode2 = 30;
			int i;
			DateTime currentTime = DateTime.Now ;
			str = currentTime.Year.ToString() + currentTime.Month.ToString() + currentTime.Day.ToString()
				+ currentTime.Hour.ToString() + currentTime.Minute.ToString();
			StringBuilder sb=new StringBuilder();//转码-1
			for(i=0;i<str.Length;i++)
			{
				sb.Append(str[i]+addcode+i).Append("-");
			}
			str=sb.ToString().TrimEnd('-');
			sb.Length=0;
			for(i=0;i<str.Length;i++)
			{
				sb.Append(str[i]+addcode2+i).Append("-");
			}
			dstr=sb.ToString().TrimEnd('-');
			return dstr;
		}

		/// <summary>
		/// Hooks Page_Load onto Load before the base OnInit runs.
		/// </summary>
		override protected void OnInit(EventArgs e){InitializeComponent();base.OnInit(e);}
		private void InitializeComponent(){this.Load += new EventHandler(this.Page_Load);}
	}
}

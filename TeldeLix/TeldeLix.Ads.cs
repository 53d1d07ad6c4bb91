/*
 * Runs the ad-management screens of the TeldeLix admin page, plus a database restore from a file
 * in the site folder. D4_3 writes an add form that posts to D4_3_2 and a list form that posts to
 * D4_3_3. The list rows come from D4_3_SQL or D4_3_MDB, chosen by pnx.SelSQL(), and each row links
 * to D4_3_4 to flip play state and to D4_5 to edit. D4_2_3, D4_3_2 and D4_3_3 call GetPower("A0",
 * "2") first. D4_3_4 and D4_5 instead admit a user whose A0 power is 1 or 2, or whose account
 * pnx.IsIN matches against the row's B8_9 manager list. Ref_B8 runs on every id touched by D4_3_3
 * and D4_3_4 after their database step.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Web.UI.HtmlControls;
using AspxOS_Tools;

namespace TeldeLix
{
	public partial class TeldeLix : Page
	{
		/// <summary>
		/// 还原数据库
		/// </summary>
		private void D4_2_3()
		{
			// GetPower is called before the backup file name is even read, the same way the other
			// admin-only actions here start.
			GetPower("A0", "2");
			string Exec_string_SQL;
			string URL;
			// Backslashes, forward slashes and spaces are stripped so the requested name cannot
			// climb into another folder; for example "bak/old 1" becomes "bakold1".
			URL = pnx.cf("T").Replace("\\", "").Replace("/", "").Replace(" ", "");
			// A name that is empty after stripping falls back to the fixed file name SQL_BAK.
			if (URL == "")
			{
				URL = "SQL_BAK";
			}
			// The file is resolved against the mapped physical folder of the current request, so a
			// folder of C:\site with the default name gives C:\site/SQL_BAK.
			URL = Server.MapPath("") + "/" + URL;
			try
			{
				// Single quotes in the path are doubled so the path stays inside the quoted disk
				// literal; the target database name is taken from pnx.GetMy("I4").
				Exec_string_SQL = "restore database " + pnx.GetMy("I4") + " from disk='" + URL.Replace("'", "''") + "'";
				pnx.WriteSql(Exec_string_SQL);
				// Backslashes are doubled only in the success message, so C:\site appears as
				// C:\\site in the text handed to pnx.GoTo.
				pnx.GoTo("TeldeLix.aspx?A=D1_2", "从文件：" + URL.Replace("\\", "\\\\") + " 还原成功！");
			}
			catch (Exception )
			{
				// Every exception from the restore, whatever its cause, produces this same message
				// about lacking exclusive access to the database.
				pnx.GoTo("TeldeLix.aspx?A=D1_2", "因为数据库正在使用，所以未能获得对数据库的排它访问权。还原操作失败！");
			}
		}


		#region "D4_3" Banner广告管理
		/// <summary>
		/// Builds the ad screen in one pass: a collapsed add form posting A=D4_3_2, then a list
		/// form posting A=D4_3_3 whose rows are written by the database-specific method.
		/// </summary>
		private void D4_3()
		{
			Banner_Admin();
			pnx.JsCo();
			pnx.JsCk();
			Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：广告管理</td></tr></table>");
			Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
			// The link passes Set_1, the id of the add-form table, which starts hidden with
			// display:none.
			Response.Write("<tr align=right><td colspan=8 class=ad><a href=javascript:CO('Set_1') ><b>添加新广告</b></a></td></tr>");
			Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ck())>");
			Response.Write("<tr><td><table width=100% ID=Set_1 style=display:none>");
			Response.Write("<tr><td align=right>类型：</td><td>");
			// B8_1 stores the ad type as 1 drifting, 2 floating or 3 fixed, with fixed
			// preselected; the list rows decode these same values back to labels.
			Response.Write("<input type=radio name=B8_1 value='1'>飘动&nbsp;&nbsp; ");
			Response.Write("<input type=radio name=B8_1 value='2'>浮动&nbsp;&nbsp; ");
			Response.Write("<input type=radio name=B8_1 value='3' checked>固定&nbsp;&nbsp; ");
			Response.Write("</td></tr>");
			Response.Write("<tr><td align=right>位置(仅浮动)：</td><td>");
			// B8_10 stores the side, 1 left or 2 right, and the label marks it as meaningful only
			// for the floating type.
			Response.Write("<input type=radio name=B8_10 value='1' checked>左边&nbsp;&nbsp; ");
			Response.Write("<input type=radio name=B8_10 value='2'>右边&nbsp;&nbsp; ");
			Response.Write("</td></tr>");
			// Width and height default to 468 by 60, are capped at five characters, and call isnum
			// on every key press.
			Response.Write("<tr><td align=right>宽度：</td><td><input type=text name=B8_2 value='468' maxlength=5 size=5 onKeyPress=isnum()> </td></tr>");
			Response.Write("<tr><td align=right>高度：</td><td><input type=text name=B8_3 value='60' maxlength=5 size=5 onKeyPress=isnum()> </td></tr>");
			Response.Write("<tr><td align=right>播放：</td><td>");
			// B8_4 stores the play state, 0 stopped and 1 playing; new ads start as playing.
			Response.Write("<input type=radio name=B8_4 value='0'>停 &nbsp;&nbsp;");
			Response.Write("<input type=radio name=B8_4 value='1' checked>播 &nbsp;&nbsp;");
			Response.Write("</td></tr>");
			Response.Write("<tr><td align=right>文件类型：</td><td>");
			// B8_5 stores the file type, 1 image, 2 text, 3 Flash or 4 media, and it decides which
			// preview markup the list draws for the row.
			Response.Write("<input type=radio name=B8_5 value='1' checked>图片 &nbsp;&nbsp;");
			Response.Write("<input type=radio name=B8_5 value='2'>文字 &nbsp;&nbsp;");
			Response.Write("<input type=radio name=B8_5 value='3'>Flash &nbsp;&nbsp;");
			Response.Write("<input type=radio name=B8_5 value='4'>媒体 &nbsp;&nbsp;");
			Response.Write("</td></tr>");
			Response.Write("<tr><td align=right>文件地址、路径：</td><td><input type=text name=B8_6 value='' maxlength=250 size=50></td></tr>");
			Response.Write("<tr><td align=right>链接地址：</td><td><input type=text name=B8_7 value='http://' maxlength=250 size=50></td></tr>");
			Response.Write("<tr><td align=right>说明：</td><td><input type=text name=B8_8 value='' maxlength=250 size=50 > </td></tr>");
			// B8_9 is a comma-separated account list, and D4_3_4 and D4_5 later test it with
			// pnx.IsIN to let those accounts act on this ad.
			Response.Write("<tr><td align=right>广告管理员：</td><td><input type=text name=B8_9 value='' maxlength=250 size=50 > 帐号与帐号之间用逗号分开</td></tr>");
			Response.Write("<tr><td align=right>帮助：</td><td>此名单中的广告管理员只有以下权限：可以修改图片，可以控制播放状态。不能改链接地址或删除广告</td></tr>");
			Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
			// The hidden A value routes the post to the insert handler D4_3_2.
			Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D4_3_2'><input type=submit value=' 添 加 '> <br><br></td></tr>");
			Response.Write("</table></td></tr></form></table>");
			Response.Write("<script>function ck()");
			Response.Write("{");
			// When CkTxt2 returns 0, ck() selects the offending field and returns false, which
			// cancels the submit.
			Response.Write("if(CkTxt2(document.L.B8_2.value,'宽')==0) {document.L.B8_2.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.B8_3.value,'高')==0) {document.L.B8_3.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.B8_6.value,'文件地址、路径')==0) {document.L.B8_6.select(); return false;}");
			Response.Write("if(document.L.B8_7.value.length<13) {alert('请填写链接地址！');document.L.B8_7.select(); return false;}");
			Response.Write("}</script>");

			Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
			Response.Write("<td align=center>");
			Response.Write("<table bgcolor=#cccccc cellSpacing=1 cellPadding=2 width=100%>");
			Response.Write("<tr bgcolor=#ffffff>");
			Response.Write("<td align=center colspan=11 height=38>--== 广 告 列 表  ==--</td>");
			Response.Write("</tr>");
			// Each row writes a checkbox named B8_ID, so every checked id reaches D4_3_3 under
			// that one field name.
			Response.Write("<form name=Reg method=post action='TeldeLix.aspx' onsubmit=return(Ck2())><input type=hidden name=A value='D4_3_3'>");
			Response.Write("<tr align=center bgcolor=#f0f0f0 height=30>");
			Response.Write("<td>选择</td><td>广告链接地址</td><td>类型</td><td>位置</td><td>宽*高</td><td>文件类型</td><td colspan=2>广告管理员名单/说明</td><td>播放</td><td colspan=2>操作员</td>");
			Response.Write("</tr>");
			// All rows of P_QZ_B8 are listed with no filter or ORDER BY, so their order is
			// whatever the database returns.
			string strSQL = "select * from P_QZ_B8";
			// "0" reads through SqlClient and "1" through OleDb; any other value still writes the
			// header and footer but no rows.
			switch (pnx.SelSQL())
			{
				case "0":
					D4_3_SQL(strSQL);
					break;
				case "1":
					D4_3_MDB(strSQL);
					break;
			}

			Response.Write("<tr bgcolor=#ffffff>");
			Response.Write("<td colspan=11>");
			// Del is the only action the form offers and the only Sel value D4_3_3 acts on.
			Response.Write("<input type=radio name=Sel value='Del'>删除&nbsp;&nbsp;&nbsp;&nbsp;");
			Response.Write("<input type=submit value=' 执 行 '>");
			Response.Write("</td></tr></form></table></td></tr>");
			Response.Write("<script>");
			Response.Write("function Ck2()");
			Response.Write("{");
			// Ck2 counts the checked B8_ID boxes and then the checked Sel radios, and cancels the
			// post when either count is zero.
			Response.Write("n=Reg.elements.length;S=0;");
			Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='B8_ID'){if(Reg.elements[i].checked==true){S++;}}}");
			Response.Write("if(S<1){alert('请选择！');return false;}");
			Response.Write("S=0;");
			Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='Sel'){if(Reg.elements[i].checked==true){S++;}}}");
			Response.Write("if(S<1){alert('请选择一个要操作的功能！');return false;}");
			Response.Write("}");
			Response.Write("</script>");

			Response.Write("</table>");
			Response.Write("</td>");
			Response.Write("</TR>");
			Response.Write("</table>");
		}

		//SQL
		private void D4_3_SQL(string strSQL)
		{
			// Writes one table row per ad read over SQL Server, with the same cells as D4_3_MDB,
			// so any change to the row markup has to be made in both methods.
			string DB_ID, U1_1, B8_1, B8_2, B8_3, B8_4, B8_5, B8_6, B8_7, B8_8, B8_9, B8_10, U1_0;
			U1_0 = "";
			string URL;
			string CON_URL = "";
			int sekk = 0;
			// The using block disposes the connection even if reading throws, so the Close call at
			// the end only matters on the normal path.
			SqlConnection objConnection = new SqlConnection(pnx.MySQL());
			using (objConnection)
			{
				SqlCommand objCommand = new SqlCommand(strSQL);
				objCommand.Connection = objConnection;
				objCommand.Connection.Open();
				SqlDataReader objDataReader = objCommand.ExecuteReader();
				while (objDataReader.Read())
				{
					DB_ID = objDataReader["B8_ID"].ToString();
					// Text columns are HTML-encoded before they go into cells or double-quoted
					// attributes; B8_1, B8_4, B8_5 and B8_10 are read raw because they only feed
					// comparisons.
					U1_1 = HttpUtility.HtmlEncode(objDataReader["U1_1"].ToString());
					B8_1 = objDataReader["B8_1"].ToString();
					B8_2 = HttpUtility.HtmlEncode(objDataReader["B8_2"].ToString());
					B8_3 = HttpUtility.HtmlEncode(objDataReader["B8_3"].ToString());
					B8_4 = objDataReader["B8_4"].ToString();
					B8_5 = objDataReader["B8_5"].ToString();
					B8_6 = HttpUtility.HtmlEncode(objDataReader["B8_6"].ToString());
					B8_7 = HttpUtility.HtmlEncode(objDataReader["B8_7"].ToString());
					B8_8 = HttpUtility.HtmlEncode(objDataReader["B8_8"].ToString());
					B8_9 = HttpUtility.HtmlEncode(objDataReader["B8_9"].ToString());
					B8_10 = objDataReader["B8_10"].ToString();
					sekk++;
					Response.Write("<tr align=center bgcolor=#ffffff>");
					Response.Write("<td align=left><input type=checkbox name=B8_ID value='" + DB_ID + "'></td>");
					// This label remains as the preview when B8_5 holds none of the four known
					// values, and the type cell is then left empty.
					URL = "链接地址";
					CON_URL = "";
					// B8_5 picks an 80 by 50 preview and a type label; for example "1" gives an
					// img tag, "2" shows the path text itself, and "3" builds an object and embed
					// pair.
					switch (B8_5)
					{
						case "1":
							CON_URL = "图片";
							URL = "<img src=\"" + B8_6 + "\" height=50 width=80 border=0>";
							break;
						case "2":
							CON_URL = "文字";
							URL = B8_6;
							break;
						case "3":
							CON_URL = "Flash";
							URL = "<object classid='clsid:D27CDB6E-AE6D-11cf-96B8-444553540000' codebase='http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0' width=80 height=50><param name='movie' value=\"" + B8_6 + "\"><param name='quality' value='high'><embed src=\"" + B8_6 + "\" quality='high' pluginspage='http://www.macromedia.com/go/getflashplayer' type='application/x-shockwave-flash' width=80 height=50></embed></object>";
							break;
						case "4":
							CON_URL = "媒体";
							URL = "<OBJECT classid=CLSID:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA id=video2 width=80 height=50><PARAM NAME=SRC VALUE=\"" + B8_6 + "\"><PARAM NAME=AUTOSTART VALUE=-1><PARAM NAME=CONTROLS VALUE=controlpanel><PARAM NAME=CONSOLE VALUE=Clip1></OBJECT>";
							break;
					}

					// Whatever preview was chosen is wrapped in a link to B8_7 that opens in a new
					// window, with the same address as its title.
					Response.Write("<td><a href=\"" + B8_7 + "\" title=\"" + B8_7 + "\" target=_blank>" + URL + "</a></td>");
					URL = "";
					// B8_1 maps to the type label; any value other than 1, 2 or 3 leaves the cell
					// blank.
					switch (B8_1)
					{
						case "1":
							URL = "飘动";
							break;
						case "2":
							URL = "浮动";
							break;
						case "3":
							URL = "固定";
							break;
					}

					Response.Write("<td>" + URL + "</td>");
					URL = "";
					// B8_10 maps to a left or right label, and any other value leaves the cell
					// blank.
					switch (B8_10)
					{
						case "1":
							URL = "左";
							break;
						case "2":
							URL = "右";
							break;
					}

					Response.Write("<td>" + URL + "</td>");
					Response.Write("<td>" + B8_2 + "*" + B8_3 + "</td>");
					Response.Write("<td>" + CON_URL + "</td>");
					Response.Write("<td align=left colspan=2>");
					Response.Write("管理名单：<input type=text size=20 value=\"" + B8_9 + "\">&nbsp;&nbsp;");
					Response.Write("备注：<input type=text size=20 value=\"" + B8_8 + "\">");
					// The embed snippet is a script tag pointing at BradaTor_User.aspx with A=D2_3
					// and this row's id; it is selected on hover so it can be copied.
					Response.Write("<br>调用代码：<input type=text size=50 value='<script src=BradaTor_User.aspx?A=D2_3&ID=" + DB_ID + "></script>' onmouseover=this.select()>");
					Response.Write("</td>");
					Response.Write("<td>");
					// The link always requests the opposite state: a row with B8_4 "1" links with
					// B8_4=0, and any other value shows a red stop link carrying B8_4=1, so one
					// click flips it.
					if (B8_4 == "1")
					{
						Response.Write("<a href=TeldeLix.aspx?A=D4_3_4&B8_ID=" + DB_ID + "&B8_4=0>播</a>");
					}
					else
					{
						Response.Write("<a style=color:red href=TeldeLix.aspx?A=D4_3_4&B8_ID=" + DB_ID + "&B8_4=1>停</a>");
					}

					Response.Write("</td>");
					// U1_1 holds the account name that D4_3_2 stored from LoginName when the ad
					// was added.
					Response.Write("<td>" + U1_1 + "</td>");
					Response.Write("<td><a href=TeldeLix.aspx?A=D4_5&B8_ID=" + DB_ID + ">修改</a></td>");
					Response.Write("</tr>");
				}
				objConnection.Close();
			}
		}

		//MDB
		private void D4_3_MDB(string strSQL)
		{
			// Mirrors D4_3_SQL over OleDb with the connection string from pnx.MyMDB(), and writes
			// the same row markup cell for cell.
			string DB_ID, U1_1, B8_1, B8_2, B8_3, B8_4, B8_5, B8_6, B8_7, B8_8, B8_9, B8_10, U1_0;
			U1_0 = "";
			string URL;
			string CON_URL = "";
			int sekk = 0;
			OleDbConnection objConnection = new OleDbConnection(pnx.MyMDB());
			using (objConnection)
			{
				OleDbCommand objCommand = new OleDbCommand(strSQL);
				objCommand.Connection = objConnection;
				objCommand.Connection.Open();
				OleDbDataReader objDataReader = objCommand.ExecuteReader();
				while (objDataReader.Read())
				{
					DB_ID = objDataReader["B8_ID"].ToString();
					U1_1 = HttpUtility.HtmlEncode(objDataReader["U1_1"].ToString());
					B8_1 = objDataReader["B8_1"].ToString();
					B8_2 = HttpUtility.HtmlEncode(objDataReader["B8_2"].ToString());
					B8_3 = HttpUtility.HtmlEncode(objDataReader["B8_3"].ToString());
					B8_4 = objDataReader["B8_4"].ToString();
					B8_5 = objDataReader["B8_5"].ToString();
					B8_6 = HttpUtility.HtmlEncode(objDataReader["B8_6"].ToString());
					B8_7 = HttpUtility.HtmlEncode(objDataReader["B8_7"].ToString());
					B8_8 = HttpUtility.HtmlEncode(objDataReader["B8_8"].ToString());
					B8_9 = HttpUtility.HtmlEncode(objDataReader["B8_9"].ToString());
					B8_10 = objDataReader["B8_10"].ToString();
					sekk++;
					Response.Write("<tr align=center bgcolor=#ffffff>");
					Response.Write("<td align=left><input type=checkbox name=B8_ID value='" + DB_ID + "'></td>");
					URL = "链接地址";
					CON_URL = "";
					switch (B8_5)
					{
						case "1":
							CON_URL = "图片";
							URL = "<img src=\"" + B8_6 + "\" height=50 width=80 border=0>";
							break;
						case "2":
							CON_URL = "文字";
							URL = B8_6;
							break;
						case "3":
							CON_URL = "Flash";
							URL = "<object classid='clsid:D27CDB6E-AE6D-11cf-96B8-444553540000' codebase='http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0' width=80 height=50><param name='movie' value=\"" + B8_6 + "\"><param name='quality' value='high'><embed src=\"" + B8_6 + "\" quality='high' pluginspage='http://www.macromedia.com/go/getflashplayer' type='application/x-shockwave-flash' width=80 height=50></embed></object>";
							break;
						case "4":
							CON_URL = "媒体";
							URL = "<OBJECT classid=CLSID:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA id=video2 width=80 height=50><PARAM NAME=SRC VALUE=\"" + B8_6 + "\"><PARAM NAME=AUTOSTART VALUE=-1><PARAM NAME=CONTROLS VALUE=controlpanel><PARAM NAME=CONSOLE VALUE=Clip1></OBJECT>";
							break;
					}

					Response.Write("<td><a href=\"" + B8_7 + "\" title=\"" + B8_7 + "\" target=_blank>" + URL + "</a></td>");
					URL = "";
					switch (B8_1)
					{
						case "1":
							URL = "飘动";
							break;
						case "2":
							URL = "浮动";
							break;
						case "3":
							URL = "固定";
							break;
					}

					Response.Write("<td>" + URL + "</td>");
					URL = "";
					switch (B8_10)
					{
						case "1":
							URL = "左";
							break;
						case "2":
							URL = "右";
							break;
					}

					Response.Write("<td>" + URL + "</td>");
					Response.Write("<td>" + B8_2 + "*" + B8_3 + "</td>");
					Response.Write("<td>" + CON_URL + "</td>");
					Response.Write("<td align=left colspan=2>");
					Response.Write("管理名单：<input type=text size=20 value=\"" + B8_9 + "\">&nbsp;&nbsp;");
					Response.Write("备注：<input type=text size=20 value=\"" + B8_8 + "\">");
					Response.Write("<br>调用代码：<input type=text size=50 value='<script src=BradaTor_User.aspx?A=D2_3&ID=" + DB_ID + "></script>' onmouseover=this.select()>");
					Response.Write("</td>");
					Response.Write("<td>");
					if (B8_4 == "1")
					{
						Response.Write("<a href=TeldeLix.aspx?A=D4_3_4&B8_ID=" + DB_ID + "&B8_4=0>播</a>");
					}
					else
					{
						Response.Write("<a style=color:red href=TeldeLix.aspx?A=D4_3_4&B8_ID=" + DB_ID + "&B8_4=1>停</a>");
					}

					Response.Write("</td>");
					Response.Write("<td>" + U1_1 + "</td>");
					Response.Write("<td><a href=TeldeLix.aspx?A=D4_5&B8_ID=" + DB_ID + ">修改</a></td>");
					Response.Write("</tr>");
				}
				objConnection.Close();
			}
		}



		/// <summary>
		/// 添加广告
		/// </summary>
		private void D4_3_2()
		{
			// Adding requires the same GetPower check as restore and batch delete, unlike
			// play/stop and edit, which also admit the listed managers.
			GetPower("A0", "2");
			string strSQL;
			// All ten fields are read through pnx.cfw under the names that the D4_3 add form
			// posts.
			string B8_1 = pnx.cfw("B8_1");
			string B8_2 = pnx.cfw("B8_2");
			string B8_3 = pnx.cfw("B8_3");
			string B8_4 = pnx.cfw("B8_4");
			string B8_5 = pnx.cfw("B8_5");
			string B8_6 = pnx.cfw("B8_6");
			string B8_7 = pnx.cfw("B8_7");
			string B8_8 = pnx.cfw("B8_8");
			string B8_9 = pnx.cfw("B8_9");
			string B8_10 = pnx.cfw("B8_10");
			// The column list and value list must stay in the same order; every value, including
			// width and height, is inserted as a quoted string, and U1_1 records LoginName as the
			// creator.
			strSQL = "insert into P_QZ_B8(B8_1,B8_2,B8_3,B8_4,B8_5,B8_6,B8_7,B8_8,B8_9,B8_10,U1_1) values('" + B8_1 + "','" + B8_2 + "','" + B8_3 + "','" + B8_4 + "','" + B8_5 + "','" + B8_6 + "','" + B8_7 + "','" + B8_8 + "','" + B8_9 + "','" + B8_10 + "','" + LoginName + "')";
			pnx.WriteDB(strSQL);
			pnx.GoTo("TeldeLix.aspx?A=D4_3");
		}



		/// <summary>
		/// 批量操作广告
		/// </summary>
		private void D4_3_3()
		{
			GetPower("A0", "2");
			string strSQL;
			// Several checked boxes share the name B8_ID, so the handler expects a comma-separated
			// id list here.
			string B8_ID = pnx.cfw("B8_ID");//ID
			string Sel = pnx.cfw("Sel");//动作选择
			// Only digit runs separated by commas, with optional whitespace, are accepted: "3,
			// 7,12" passes while "3,,7" or "3;7" do not, which keeps the value fit to paste into
			// IN(...).
			if (B8_ID == "" || !Regex.IsMatch(B8_ID, "^\\s*[0-9]+(\\s*,\\s*[0-9]+)*\\s*$"))
			{
				pnx.GoTo("TeldeLix.aspx?A=D4_3");
			}
			// Only "Del" changes the database, and any other Sel value goes straight to the Ref_B8
			// loop.
			switch (Sel)
			{
				case "Del":
					strSQL = "delete from P_QZ_B8 where B8_ID in(" + B8_ID + ")";
					pnx.WriteDB(strSQL);
					break;
			}

			// Each id is trimmed before Ref_B8 runs, so "3, 7" yields "3" and "7"; this runs after
			// the delete as well.
			foreach (string ID in B8_ID.Split(',')) { Ref_B8(ID.Trim()); }
			pnx.GoTo("TeldeLix.aspx?A=D4_3");
		}


		/// <summary>
		/// 停 播 操作广告
		/// </summary>
		private void D4_3_4()
		{
			// The A0 power is fetched as a value instead of calling GetPower, so that accounts
			// listed in the ad's B8_9 can also use this action.
			string power = pnx.User_U3_2_Get(LoginName, "A0");
			string strSQL;
			string B8_ID = pnx.ckw("B8_ID");//ID
			string B8_4 = pnx.ckw("B8_4");//动作选择
			// B8_ID must be digits only because it is appended unquoted to both where clauses;
			// B8_4 only has to be non-empty and is not limited to 0 or 1.
			if (B8_ID == "" || B8_4 == "" || !Regex.IsMatch(B8_ID, "^[0-9]+$"))
			{
				pnx.GoTo("TeldeLix.aspx?A=D4_3");
			}
			// The manager list is read from the target row first, so permission is decided per ad.
			strSQL = "select B8_9 from P_QZ_B8 where B8_ID=" + B8_ID;
			string B8_9 = pnx.GetDB(strSQL, "B8_9");
			// Access is granted when power is "1" or "2", or when pnx.IsIN returns anything other
			// than "N" for LoginName against that row's B8_9.
			if (power != "1" && power != "2" && pnx.IsIN(LoginName, B8_9) == "N")
			{
				pnx.GoTo("TeldeLix.aspx?A=D4_3", "权限不够！");
			}
			// Single quotes in the requested state are doubled before it is written inside the
			// quoted literal.
			strSQL = "update P_QZ_B8 set B8_4='" + B8_4.Replace("'", "''") + "' where B8_ID=" + B8_ID;
			pnx.WriteDB(strSQL);
			// Ref_B8 runs for the single changed id after the update.
			Ref_B8(B8_ID);

			pnx.GoTo("TeldeLix.aspx?A=D4_3");
		}


		/// <summary>
		/// 修改广告
		/// </summary>
		private void D4_5()
		{
			// Uses the same per-ad access rule as D4_3_4: power 1 or 2, or LoginName accepted by
			// pnx.IsIN against the row's B8_9.
			string power = pnx.User_U3_2_Get(LoginName, "A0");
			string strSQL;
			string B8_ID = pnx.ckw("B8_ID");//ID
			if (B8_ID == "" || !Regex.IsMatch(B8_ID, "^[0-9]+$"))
			{
				pnx.GoTo("TeldeLix.aspx?A=D4_3");
			}
			strSQL = "select B8_9 from P_QZ_B8 where B8_ID=" + B8_ID;
			string B8_9 = pnx.GetDB(strSQL, "B8_9");
			if (power != "1" && power != "2" && pnx.IsIN(LoginName, B8_9) == "N")
			{
				pnx.GoTo("TeldeLix.aspx?A=D4_3", "权限不够！");
			}
			string[] j;
			// All eleven slots start as empty strings, so any field that GetDB2 does not fill
			// still gives "" instead of null for the ToString calls below.
			j = new string[11];
			for (int i = 0; i < 11; i++)
			{
				j[i] = "";
			}

			Banner_Admin();
			strSQL = "select * from P_QZ_B8 where B8_ID=" + B8_ID;
			// GetDB2 fills j in field-list order, so j[0] is U1_1, j[1] is B8_1 and so on up to
			// j[10], which is B8_10; adding a field means enlarging j as well.
			pnx.GetDB2(strSQL, "U1_1,B8_1,B8_2,B8_3,B8_4,B8_5,B8_6,B8_7,B8_8,B8_9,B8_10", ref j);
			string B8_1 = j[1].ToString();
			string B8_2 = j[2].ToString();
			string B8_3 = j[3].ToString();
			string B8_4 = j[4].ToString();
			string B8_5 = j[5].ToString();
			string B8_6 = j[6].ToString();
			string B8_7 = j[7].ToString();
			string B8_8 = j[8].ToString();
			// B8_9 is replaced with the value from the full record, and that is the list shown in
			// the manager input below.
			B8_9 = j[9].ToString();
			string B8_10 = j[10].ToString();
			pnx.JsCk();
			Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：广告管理</td></tr></table>");
			Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
			Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ck())>");
			Response.Write("<tr><td align=right>类型：</td><td>");
			// Each radio is marked checked only when the stored value equals its own, so a stored
			// value outside the offered set leaves the whole group unchecked.
			Response.Write("<input type=radio name=B8_1 value='1'");
			if (B8_1 == "1")
			{
				Response.Write(" checked ");
			}

			Response.Write(">飘动&nbsp;&nbsp; ");
			Response.Write("<input type=radio name=B8_1 value='2'");
			if (B8_1 == "2")
			{
				Response.Write(" checked ");
			}

			Response.Write(">浮动&nbsp;&nbsp; ");
			Response.Write("<input type=radio name=B8_1 value='3'");
			if (B8_1 == "3")
			{
				Response.Write(" checked ");
			}

			Response.Write(">固定&nbsp;&nbsp; ");
			Response.Write("</td></tr>");
			Response.Write("<tr><td align=right>位置(仅浮动)：</td><td>");
			Response.Write("<input type=radio name=B8_10 value='1'");
			if (B8_10 == "1")
			{
				Response.Write(" checked ");
			}

			Response.Write(">左边&nbsp;&nbsp; ");
			Response.Write("<input type=radio name=B8_10 value='2'");
			if (B8_10 == "2")
			{
				Response.Write(" checked ");
			}

			Response.Write(">右边&nbsp;&nbsp; ");
			Response.Write("</td></tr>");
			// Stored text is HTML-encoded before it is placed inside the double-quoted value
			// attributes.
			Response.Write("<tr><td align=right>宽度：</td><td><input type=text name=B8_2 value=\"" + HttpUtility.HtmlEncode(B8_2) + "\" maxlength=5 size=5 onKeyPress=isnum()> </td></tr>");
			Response.Write("<tr><td align=right>高度：</td><td><input type=text name=B8_3 value=\"" + HttpUtility.HtmlEncode(B8_3) + "\" maxlength=5 size=5 onKeyPress=isnum()> </td></tr>");
			Response.Write("<tr><td align=right>播放：</td><td>");
			Response.Write("<input type=radio name=B8_4 value='0'");
			if (B8_4 == "0")
			{
				Response.Write(" checked ");
			}

			Response.Write(">停 &nbsp;&nbsp;");
			Response.Write("<input type=radio name=B8_4 value='1'");
			if (B8_4 == "1")
			{
				Response.Write(" checked ");
			}

			Response.Write(">播 &nbsp;&nbsp;");
			Response.Write("</td></tr>");
			Response.Write("<tr><td align=right>文件类型：</td><td>");
			Response.Write("<input type=radio name=B8_5 value='1'");
			if (B8_5 == "1")
			{
				Response.Write(" checked ");
			}

			Response.Write(">图片 &nbsp;&nbsp;");
			Response.Write("<input type=radio name=B8_5 value='2'");
			if (B8_5 == "2")
			{
				Response.Write(" checked ");
			}

			Response.Write(">文字 &nbsp;&nbsp;");
			Response.Write("<input type=radio name=B8_5 value='3'");
			if (B8_5 == "3")
			{
				Response.Write(" checked ");
			}

			Response.Write(">Flash &nbsp;&nbsp;");
			Response.Write("<input type=radio name=B8_5 value='4'");
			if (B8_5 == "4")
			{
				Response.Write(" checked ");
			}

			Response.Write(">媒体 &nbsp;&nbsp;");
			Response.Write("</td></tr>");
			Response.Write("<tr><td align=right>文件地址、路径：</td><td><input type=text name=B8_6 value=\"" + HttpUtility.HtmlEncode(B8_6) + "\" maxlength=250 size=50></td></tr>");
			Response.Write("<tr><td align=right>链接地址：</td><td><input type=text name=B8_7 value=\"" + HttpUtility.HtmlEncode(B8_7) + "\" maxlength=250 size=50></td></tr>");
			Response.Write("<tr><td align=right>说明：</td><td><input type=text name=B8_8 value=\"" + HttpUtility.HtmlEncode(B8_8) + "\" maxlength=250 size=50 > </td></tr>");
			Response.Write("<tr><td align=right>广告管理员：</td><td><input type=text name=B8_9 value=\"" + HttpUtility.HtmlEncode(B8_9) + "\" maxlength=250 size=50 > 帐号与帐号之间用逗号分开</td></tr>");
			Response.Write("<tr><td align=right>帮助：</td><td>此名单中的广告管理员只有以下权限：可以修改图片，可以控制播放状态。不能改链接地址或删除广告</td></tr>");
			Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
			// The hidden B8_ID and A=D4_5_2 send the save to D4_5_2 for the same ad.
			Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=B8_ID value='" + B8_ID + "'><input type=hidden name=A value='D4_5_2'><input type=submit value=' 确 定 '> <br><br></td></tr>");
			Response.Write("</form></table>");
			// These are the same client checks as the add form, including the 13-character minimum
			// for the link address.
			Response.Write("<script>function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.B8_2.value,'宽')==0) {document.L.B8_2.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.B8_3.value,'高')==0) {document.L.B8_3.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.B8_6.value,'文件地址、路径')==0) {document.L.B8_6.select(); return false;}");
			Response.Write("if(document.L.B8_7.value.length<13) {alert('请填写链接地址！');document.L.B8_7.select(); return false;}");
			Response.Write("}</script>");
		}

		#endregion





	}
}

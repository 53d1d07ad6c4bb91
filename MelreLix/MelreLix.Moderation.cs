/*
 * Renders a moderation queue for a forum board and applies the bulk actions chosen on it. D2_1
 * builds the page from a database template, writes the client-side script and hidden forms, splits
 * the template at the topic-list marker, and picks count and list queries over P_QZ_B2 from the
 * Sel request value and the optional list of sub-board IDs. D2_2 hands those queries to a SQL
 * Server or an OLE DB variant, which page through the rows, render each with ListBBS_HS and close
 * the Lg form with the action bar from RunPowerHS. The Lg form carries A=D2_3, and D2_3 reads the
 * checked "topic|table|post" triples, then deletes, restores or approves each one before
 * redirecting to the list at D2_0.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data.OleDb;
using AspxOS_Tools;
using System.Text.RegularExpressions;
namespace MelreLix
{
	/// <summary>
	/// 插件示意
	/// </summary>
	public partial class MelreLix:System.Web.UI.Page
	{
		/// <summary>
		/// Builds the whole queue page for board TreeID; TreeID_Sub, when not empty, is a comma
		/// list of board IDs placed straight into an SQL in(...) clause to narrow the queue.
		/// </summary>
		private void D2_1(string TreeID,string TreeID_Sub)
		{
			//--------------------------------------------------------------//
			web_head("6");
			pnx.JsCo();
			pnx.User_WZ(LoginName,M1_1,TreeID);
			string Sel=pnx.ckw2("Sel");
			// Sel defaults to "0"; "5" selects rows whose B6_7 is '5' and any other value takes
			// the other branch below, and the same Sel later decides which radio buttons
			// RunPowerHS offers.
			if(Sel=="")
			{
				Sel="0";
			}
			string TreeIDName=pnx.NB_Get(M1_1,TreeID,"B1_1");
			string MyPower=pnx.User_Power(LoginName,"A4","5");//本版权限
			int MyAdminLev=0;
			string MyAdmin="";
			// NB_Admin fills MyAdmin (the moderator text for the header) and MyAdminLev by
			// reference; both start empty or zero in case it leaves them unchanged.
			pnx.NB_Admin(LoginName,M1_1,TreeID,ref MyAdmin,ref MyAdminLev);
			StringBuilder HTM0=new StringBuilder();
			HTM0.Append(pnx.ReadMB(M1_1,"6","M1_5"));
			HTM0.Replace("<!--本版版主-->",MyAdmin);
			HTM0.Replace("<!--本版名称-->",TreeIDName);
			HTM0.Replace("<!--分类编号-->",TreeID);
			// SK is given the sub-board list, not TreeID, so the pending count follows the same
			// scope as the list query.
			HTM0.Replace("<!--待审核数-->",SK(TreeID_Sub).ToString());
			HTM0.Replace("<!--你的位置-->",GetYourWZ(TreeID));
			HTM0.Replace("<!--我感兴趣的栏目-->",pnx.NB_List_My(M1_1,LoginName));
			HTM0.Replace("<!--区公用代码-->",MB_Menu);
			HTM0.Replace("<!--树形导航-->",pnx.NB_List(M1_1,TreeID,LoginName));
			//JS区
			Response.Write("<script>function E(j){x='if('+j+'.style.display==\"none\"){'+j+'.style.display=\"\";document.images.E'+j+'.src=\"bbs/img/o.gif\";}else{'+j+'.style.display=\"none\";document.images.E'+j+'.src=\"bbs/img/p.gif\";}';eval(x);B6_ID=j.replace('E','');T='document.all.BT_'+B6_ID+'.innerHTML=\"<table width=100% bgcolor=#ffffcc><td>Loading ...</td></table>\"';eval(T);BBS_Temp.A.value='D1_7_1';BBS_Temp.TD.value=B6_ID;document.BBS_Temp.target='temp';document.BBS_Temp.submit();return;}</script>");
			JsMenu(LoginName);
			Response.Write("<script>");
			Response.Write("function BBS_CZ(Sel)");
			Response.Write("{");
			// Every BBS_CZ action needs the T field of BBS_Temp, which the form below presets to
			// TreeID, so it only warns when no board ID was rendered.
			Response.Write("T=BBS_Temp.T.value;if(T==''){alert('请选择一个版块！');return;}");
			Response.Write("switch(Sel)");
			Response.Write("{");
			Response.Write("case 'SendNew':");
			Response.Write("BBS_Temp.A.value='D1_3';BBS_Temp.SelCZ.value='SendNew';document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");
			Response.Write("break;");		
			Response.Write("case 'SendXzb':");
			Response.Write("BBS_Temp.A.value='D1_5';document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");
			Response.Write("break;");		
			Response.Write("}");
			Response.Write("}");
			Response.Write("function SelAll()");
			Response.Write("{");
			Response.Write("n=Lg.elements.length;");
			Response.Write("for(i=0;i<n;i++){if(Lg.elements[i].name=='B6_ID'){Lg.elements[i].checked=Lg.All.checked}}");
			Response.Write("}");
			Response.Write("function SK()");
			Response.Write("{");
			Response.Write("BBS_Temp.A.value='D2_5';document.BBS_Temp.target='Main';document.BBS_Temp.submit();return;");
			Response.Write("}");
			Response.Write("function LT(Sel)");
			Response.Write("{");
			Response.Write("BBS_Temp.A.value='D1_2';BBS_Temp.CZ.value=Sel;document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");
			Response.Write("}");
			Response.Write("function LookBBS(Sel)");
			Response.Write("{");
			Response.Write("A='_self';");
			// The List form's win radios choose whether a post opens in this window or a new one.
			Response.Write("if(List.win[0].checked==true){A='_self'}");
			Response.Write("if(List.win[1].checked==true){A='_blank'}");
			Response.Write("BBS_Temp.A.value='D1_4';BBS_Temp.TD.value=Sel;document.BBS_Temp.target=A;document.BBS_Temp.submit();return;");
			Response.Write("}");
			Response.Write("</script>");
			//-------------------------------------------------------------------
			//--------------------------------------------------------------------
			Response.Write("<table cellspacing=0 cellpadding=0>");
			Response.Write("<tr>");
			// The 1x1 iframe named temp is the target that the E script submits BBS_Temp into, so
			// D1_7_1 loads without leaving the page.
			Response.Write("<td><iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe></td>");
			Response.Write("</tr>");
				Response.Write("<form name=BBS_Temp method=post action='MelreLix.aspx'>");
				// BBS_Temp is the one hidden form that all the script functions above fill in and
				// submit; A picks the server action and TD carries the item ID.
				Response.Write("<input type=hidden name=A value=''><input type=hidden name=CZ value=''><input type=hidden name=T value='"+TreeID+"'>");
				Response.Write("<input type=hidden name=TD value=''><input type=hidden name=SelCZ value=''><input type=hidden name=SelCZ_T value=''>");
				Response.Write("</form>");
				Response.Write("<form name=SH method=post action=MelreLix.aspx>");
				Response.Write("<input type=hidden name=Search><input type=hidden name=ST><input type=hidden name=TT><input type=hidden name=A value='D1_2'>");
				Response.Write("<input type=hidden name=T>");
				Response.Write("</form>");
			Response.Write("</table>");
			//----面频
			Regex r=new Regex("<!--主题列表-->");
			// The template splits at the topic-list marker: s[0] is written as the header, s[1] is
			// the row template repeated per post, and s[2] is written after the rows.
			string[] s=r.Split(HTM0.ToString());
			// With fewer than two parts there is no row template, so an error box is written and
			// Response.End stops the request.
			if(s.Length<2)
			{
				Response.Write("<center><table width=100%><td align=center height=600 style=color:#f00;font-size=16;font-weight:900>");
				Response.Write("没有发现可用模版！");
				Response.Write("请确信数据库中有模版资料。");
				Response.Write("</td></table></center>");
				Response.End();
			}
			Response.Write(s[0]);
			string SQL0="";
			string SQL="";
			// Each branch pairs a count query with a list query that shares its filter; the list
			// query starts with a space and lacks "select top", because D2_2_SQL and D2_2_MDB
			// prepend " select top N".
			if(TreeID_Sub!="")
			{
				if(Sel=="5")
				{					
					SQL0="select count(B6_ID) as c from P_QZ_B2 where B6_7='5' and B1_ID in("+TreeID_Sub+")";
					SQL=" * from P_QZ_B2 where B6_7='5' and B1_ID in("+TreeID_Sub+") order by B6_7 Desc,B6_1 DESC";
				}
				else
				{
					SQL0="select count(B6_ID) as c from P_QZ_B2 where B6_7<>'' and B1_ID in("+TreeID_Sub+")";
					SQL=" * from P_QZ_B2 where B6_7<>'' and B1_ID in("+TreeID_Sub+") order by B6_7 Desc,B6_1 DESC";
				}
			}
			else
			{
				if(Sel=="5")
				{					
					SQL0="select count(B6_ID) as c from P_QZ_B2 where B6_7='5' ";
					SQL=" * from P_QZ_B2 where B6_7='5' order by B6_7 Desc,B6_1 DESC";
				}
				else
				{
					SQL0="select count(B6_ID) as c from P_QZ_B2 where B6_7<>'5' ";
					SQL=" * from P_QZ_B2 where B6_7<>'5' order by B6_7 Desc,B6_1 DESC";
				}
			}
			// Row rendering and paging happen inside D2_2, between the template header already
			// written and the footer written next.
			D2_2(SQL0,SQL,TreeID,TreeID_Sub,s[1].ToString(),MyPower,MyAdminLev,Sel);
			//------------
			Response.Write(s[2]);
			//----
			Response.Write("<script>window.focus();</script>");
			web_end();
		}
		//-------------------------------------------------逻辑处理区
		private void D2_2(string MaxSQL,string T_SQL,string TreeID,string TreeID_Sub,string HTM1,string MyPower,int MyAdminLev,string Sel)
		{
			//------------------------
				switch (pnx.SelSQL())
				{
					// SelSQL picks the backend: "0" takes the SqlClient path and "1" the OleDb
					// path; any other value writes no rows, form or pager.
					case "0"://sql
						D2_2_SQL(MaxSQL,T_SQL,TreeID,TreeID_Sub,HTM1,MyPower,MyAdminLev,Sel);
						break;
					case "1"://ms
						D2_2_MDB(MaxSQL,T_SQL,TreeID,TreeID_Sub,HTM1,MyPower,MyAdminLev,Sel);
						break;
				} 
		}
		private void D2_2_SQL(string MaxSQL,string T_SQL,string TreeID,string TreeID_Sub,string HTM1,string MyPower,int MyAdminLev,string Sel)
		{
			//-----------
			System.Text.StringBuilder Rec=new System.Text.StringBuilder();
			// The Lg form opened here wraps every row's checkbox and the action bar, and is closed
			// only after RunPowerHS, so everything checked posts together with A=D2_3.
			Response.Write("<form name=Lg method=post action=MelreLix.aspx target=_self><input type=hidden name=A value='D2_3'><input type=hidden name=T value='"+TreeID+"'>");
			string URL="D2_0&T="+TreeID;
			string MyPageSize;
			// Page size is 18 unless the setting "9_12" holds a value; a non-numeric value makes
			// Convert.ToInt32 throw.
			int PageSize=18;
			int AllRecord=0;
			int NextPage=0;
			int PageCount=0;
			MyPageSize=pnx.GetSet("9_12");//用户定制
			if(MyPageSize!="")
			{
				PageSize=Convert.ToInt32(MyPageSize);
			}
			int i=0;
			int PageSize2;
			string B6_ID,B5_TB,B5_ID,B6_1,B6_4,B6_5,B6_6,B6_7,B6_13,B6_14,B6_17,B6_18,B1_ID2,U1_1;
			// The second size from "9_13" (default 18) is passed to ListBBS_HS as PageNo2.
			string PageSize2_temp=pnx.GetSet("9_13");//用户定制
			if(PageSize2_temp=="")
			{
				PageSize2_temp="18";
			}
			PageSize2=Convert.ToInt32(PageSize2_temp);
			AllRecord=Convert.ToInt32(pnx.GetSqlMax(MaxSQL));//计算最大记录数
			string Sql2;
			int MyRecord,StartNum,EndNum;					                                                     				
			// NextPage is a zero-based page index; a NextPage8 value is one-based and overrides it
			// after subtracting one.
			string T_PageSize=pnx.ck("NextPage");
			string T_PageSize8 = pnx.ck("NextPage8");
			if(T_PageSize!="")
			{
				NextPage=Convert.ToInt32(T_PageSize);
			}
			else
			{
				NextPage=0;
			}						
			if(T_PageSize8!="")
			{
				NextPage=Convert.ToInt32(T_PageSize8)-1;
			}
			// Out-of-range pages are clamped to the last one: with 40 rows, page size 18 and
			// NextPage 5, 90>=40 so NextPage becomes 40/18=2.
			if(NextPage*PageSize>=AllRecord)
			{
				NextPage=AllRecord/PageSize;
			}
			if(NextPage>=0)
			{
				// The window is computed from its end: for NextPage 2 EndNum is 54 and StartNum
				// 36, so MyRecord is 40-36=4.
				EndNum=(NextPage+1)*PageSize;
			}
			else
			{
				EndNum=PageSize;
			}
			StartNum=EndNum-PageSize;
			MyRecord=AllRecord-StartNum;
			// Integer division happens before the 0.5 is added and the cast truncates, so
			// PageCount is the plain quotient; 40 rows at 18 gives 2.
			PageCount=(int)(AllRecord/PageSize+0.5);
			if(MyRecord>PageSize)
			{
				MyRecord=PageSize;
			}
			// After the clamp above MyRecord never exceeds PageSize, so EndNum becomes StartNum
			// plus the rows left on that page; 36+4=40 in the example.
			if(MyRecord<=PageSize)
			{
				EndNum=StartNum+MyRecord;
			}
			// PageEnd=Y jumps to the last full window ending at AllRecord; with fewer rows than a
			// page StartNum goes negative, so the skip loop below does nothing and reading stops
			// when the reader runs out.
			if(pnx.ck("PageEnd")=="Y")
			{
				EndNum=AllRecord;
				StartNum=EndNum-PageSize;
				NextPage=PageCount;
			}
			// EndNum is kept at least 1 so the query is never "select top 0"; an empty queue still
			// yields no rows because Read returns false.
			if(EndNum<1)
			{
				EndNum=1;
			}
			Rec.Length=0;
			// The query fetches the first EndNum rows and the reader skips StartNum of them, so
			// paging happens in this loop rather than in SQL.
			Sql2=" select top "+EndNum.ToString()+T_SQL;
			
			//----------
			using(SqlConnection myConnection=new SqlConnection(pnx.MySQL()))
			{
				SqlCommand myCommand=new SqlCommand(Sql2);
				myCommand.Connection=myConnection;
				myCommand.Connection.Open();
				SqlDataReader myDataReader=myCommand.ExecuteReader();	
				for(int TEMP=0;TEMP<StartNum;TEMP++){myDataReader.Read();}//偏移量
			
				// Reading stops early when the reader runs out, so a short last page renders only
				// the rows that exist.
				for(int i1=StartNum;i1<EndNum;i1++)
				{
					if(myDataReader.Read())
					{
						// i cycles 1,2,1,2 and becomes the CSS row number that alternates row
						// backgrounds.
						i++;
						if(i>2)
						{
							i=1;
						}
						//----
						B6_ID=myDataReader["B6_ID"].ToString();
						B5_ID=myDataReader["B5_ID"].ToString();
						B5_TB=myDataReader["B5_TB"].ToString();
						B1_ID2=myDataReader["B1_ID"].ToString();
						B6_1=myDataReader["B6_1"].ToString();
						B6_4=myDataReader["B6_4"].ToString();
						B6_5=myDataReader["B6_5"].ToString();
						B6_6=myDataReader["B6_6"].ToString();
						B6_7=myDataReader["B6_7"].ToString();
						B6_13=myDataReader["B6_13"].ToString();
						B6_14=myDataReader["B6_14"].ToString();
						B6_17=myDataReader["B6_17"].ToString();
						B6_18=myDataReader["B6_18"].ToString();
						B5_TB=myDataReader["B5_TB"].ToString();
						U1_1=myDataReader["U1_1"].ToString();
						Response.Write(ListBBS_HS(TreeID,B1_ID2,HTM1,U1_1,B6_ID,B5_TB,B5_ID,B6_1,B6_4,B6_5,B6_6,B6_7,B6_13,B6_14,B6_17,B6_18,PageSize2,i,NextPage.ToString()));
					}
				}
					myCommand.Connection.Close();
					myConnection.Close();
			}
			// The action bar goes inside the Lg form so its Sel radio and submit button post with
			// the checked rows.
			RunPowerHS(MyPower,MyAdminLev,Sel);
			//------------
			Response.Write("</form>");
			// The pager receives the computed page count, the current index and URL, which returns
			// to D2_0 for this board.
			Response.Write(pnx.PageEnd(M1_1,"7",AllRecord,PageSize,PageCount,NextPage,URL));
		}
		/// <summary>
		/// Mirrors D2_2_SQL step for step for an Access database: the count comes from GetMdbMax,
		/// the connection string from MyMDB, and each row is read into local copies before
		/// rendering.
		/// </summary>
		private void D2_2_MDB(string MaxSQL,string T_SQL,string TreeID,string TreeID_Sub,string HTM1,string MyPower,int MyAdminLev,string Sel)
		{
			//-----------
			System.Text.StringBuilder Rec=new System.Text.StringBuilder();
			Response.Write("<form name=Lg method=post action=MelreLix.aspx target=_self><input type=hidden name=A value='D2_3'><input type=hidden name=T value='"+TreeID+"'>");
			string URL="D2_0&T="+TreeID;
			string MyPageSize;
			int PageSize=18;
			int AllRecord=0;
			int NextPage=0;
			int PageCount=0;
			MyPageSize=pnx.GetSet("9_12");//用户定制
			if(MyPageSize!="")
			{
				PageSize=Convert.ToInt32(MyPageSize);
			}
			int i=0;
			int PageSize2;
			string B5_TB;
			string PageSize2_temp=pnx.GetSet("9_13");//用户定制
			if(PageSize2_temp=="")
			{
				PageSize2_temp="18";
			}
			PageSize2=Convert.ToInt32(PageSize2_temp);
			AllRecord=Convert.ToInt32(pnx.GetMdbMax(MaxSQL));//计算最大记录数
			string Sql2;
			int MyRecord,StartNum,EndNum;					                                                     				
			string T_PageSize=pnx.ck("NextPage");
			string T_PageSize8 = pnx.ck("NextPage8");
			if(T_PageSize!="")
			{
				NextPage=Convert.ToInt32(T_PageSize);
			}
			else
			{
				NextPage=0;
			}						
			if(T_PageSize8!="")
			{
				NextPage=Convert.ToInt32(T_PageSize8)-1;
			}
			if(NextPage*PageSize>=AllRecord)
			{
				NextPage=AllRecord/PageSize;
			}
			if(NextPage>=0)
			{
				EndNum=(NextPage+1)*PageSize;
			}
			else
			{
				EndNum=PageSize;
			}
			StartNum=EndNum-PageSize;
			MyRecord=AllRecord-StartNum;
			// Same truncating page count as the SqlClient path: 40 rows at 18 per page gives 2.
			PageCount=(int)(AllRecord/PageSize+0.5);
			if(MyRecord>PageSize)
			{
				MyRecord=PageSize;
			}
			if(MyRecord<=PageSize)
			{
				EndNum=StartNum+MyRecord;
			}
			if(pnx.ck("PageEnd")=="Y")
			{
				EndNum=AllRecord;
				StartNum=EndNum-PageSize;
				NextPage=PageCount;
			}
			if(EndNum<1)
			{
				EndNum=1;
			}
			// As in the SqlClient path, the first EndNum rows are fetched and the first StartNum
			// are skipped on the reader below.
			Sql2=" select top "+EndNum.ToString()+T_SQL;
			
			//----------
			using(OleDbConnection myConnection=new OleDbConnection(pnx.MyMDB()))
			{
				OleDbCommand myCommand=new OleDbCommand(Sql2);
				myCommand.Connection=myConnection;
				myCommand.Connection.Open();
				OleDbDataReader myDataReader=myCommand.ExecuteReader();	
				for(int TEMP=0;TEMP<StartNum;TEMP++){myDataReader.Read();}
			
				for(int i1=StartNum;i1<EndNum;i1++)
				{
					if(myDataReader.Read())
					{
						i++;
						if(i>2)
						{
							i=1;
						}
						//----
						string B6_ID1=myDataReader["B6_ID"].ToString();
						string B5_ID1=myDataReader["B5_ID"].ToString();
						string B5_TB1=myDataReader["B5_TB"].ToString();
						string B1_ID1=myDataReader["B1_ID"].ToString();
						string B6_11=myDataReader["B6_1"].ToString();
						string B6_41=myDataReader["B6_4"].ToString();
						string B6_51=myDataReader["B6_5"].ToString();
						string B6_61=myDataReader["B6_6"].ToString();
						string B6_71=myDataReader["B6_7"].ToString();
						string B6_131=myDataReader["B6_13"].ToString();
						string B6_141=myDataReader["B6_14"].ToString();
						string B6_171=myDataReader["B6_17"].ToString();
						string B6_181=myDataReader["B6_18"].ToString();
						B5_TB=myDataReader["B5_TB"].ToString();
						string U1_11=myDataReader["U1_1"].ToString();
						// Rows are written with the same ListBBS_HS template fill as the SqlClient
						// path, so both backends render identical markup.
						Response.Write(ListBBS_HS(TreeID,B1_ID1,HTM1,U1_11,B6_ID1,B5_TB1,B5_ID1,B6_11,B6_41,B6_51,B6_61,B6_71,B6_131,B6_141,B6_171,B6_181,PageSize2,i,NextPage.ToString()));
					}
				}
				myCommand.Connection.Close();
				myConnection.Close();
			}
			RunPowerHS(MyPower,MyAdminLev,Sel);
			//------------
			Response.Write("</form>");
			Response.Write(pnx.PageEnd(M1_1,"7",AllRecord,PageSize,PageCount,NextPage,URL));
			
		}
		/// <summary>
		/// 删除队列中的贴子前：删除它的附件，作者放入 AB[0]；返回要删的范围——主题贴代表整个主题，回复只代表自己。
		/// </summary>
		private string D2_3_Post(string B6_ID,string B5_TB,string B5_ID,ref string[] AB)
		{
			// GetDB2 fills AB[0] with the author and AB[1] with SubID from the post table chosen
			// by B5_TB; AB is shared with the caller, which reads AB[0] afterwards.
			pnx.GetDB2("select U1_1,SubID from P_QZ_B5_"+B5_TB+" where B5_ID="+B5_ID,"U1_1,SubID",ref AB);
			// SubID "0" marks a topic's first post: DelB9 runs and the returned scope is the whole
			// topic by B6_ID; otherwise attachment files are removed through the backend's DelFile
			// method and the scope is just that post.
			if(AB[1]=="0"){DelB9(B6_ID);return "B6_ID="+B6_ID;}
			if(pnx.SelSQL()=="0"){DelFile_SQL(B5_TB,B5_ID);}else{DelFile_MDB(B5_TB,B5_ID);}
			return "B5_ID="+B5_ID;
		}
		/// <summary>
		/// Writes the bulk-action row: the two delete choices always appear, restore ("20") only
		/// when Sel is "0" and approve ("Pass") only when Sel is "5"; these values are the cases
		/// D2_3 switches on.
		/// </summary>
		private void RunPowerHS(string MyPower,int MyAdminLev,string Sel)
		{
			Response.Write("<tr bgcolor=#ffffff>");
			Response.Write("<td colspan=18 class=MyP1>");
				Response.Write("<table class=MyP2 width=100% cellspacing=0 cellpadding=0>");
					Response.Write("<tr class=rp1>");
						Response.Write("<td><input class=inL type=checkbox name=All onclick=SelAll()>全选</td>");
							Response.Write("<td><input class=inL type=radio name=Sel value='15' title='真正从数据库中删除,不扣分'><font color=red>删除</font></td>");
							Response.Write("<td><input class=inL type=radio name=Sel value='16' title='真正从数据库中删除'><b><font color=red>删除并扣分</font></b></td>");
							if(Sel=="0")
							{
							Response.Write("<td><input class=inL type=radio name=Sel value='20'>还原</td>");
							}
							if(Sel=="5")
							{
								Response.Write("<td><input type=radio name=Sel value='Pass'>审核通过</td>&nbsp;&nbsp;&nbsp;&nbsp;");
							}
							Response.Write("<td align=right><input type=submit value='执&nbsp;&nbsp;行'></td>");
					Response.Write("</tr>");
				Response.Write("</table>");
			Response.Write("</td></tr>");
		}
		/// <summary>
		/// Returns one filled copy of the row template HTM1; j is the alternating CSS number and
		/// NextPage is inserted so row links can return to the same page.
		/// </summary>
		private object ListBBS_HS(string B1_ID,string B1_ID2,string HTM1,string U1_1,string B6_ID,string B5_TB,string B5_ID,string B6_1,string B6_4,string B6_5,string B6_6,string B6_7,string B6_13,string B6_14,string B6_17,string B6_18,int PageNo2,int j,string NextPage)
		{
			
			string B1_ID_name;
			StringBuilder HTM0=new StringBuilder();
			StringBuilder temp1=new StringBuilder("");
			// The board name is looked up per row from the row's own board ID, since a sub-board
			// list can mix boards.
			B1_ID_name=pnx.NB_Get(M1_1,B1_ID2,"B1_1");
			HTM0.Append(HTM1);
			// The title is built from an optional face icon, then the UBB-converted B6_14 text,
			// wrapped in a font color tag only when B6_18 is set.
			if(B6_13!="")
			{
				temp1.Append("<img src=bbs/face/face"+B6_13+".gif align=absmiddle>");
			}
				if(B6_18!="")
				{
					temp1.Append("<font color="+B6_18+">"+pnx.ubb2(B6_14)+"</font>");
				}
				else
				{
					temp1.Append(pnx.ubb2(B6_14));
				}
			HTM0.Replace("<!--CSS变换号-->",j.ToString());//背景变换号
			HTM0.Replace("<!--主题编号-->",B6_ID);
			HTM0.Replace("<!--贴子编号-->",B5_ID);
			HTM0.Replace("<!--表号-->",B5_TB);
			HTM0.Replace("<!--分类名称-->",B1_ID_name);
			HTM0.Replace("<!--下一页号-->",NextPage);
			HTM0.Replace("<!--贴子标题-->",temp1.ToString());
			temp1.Length=0;
			// GetTypeBBS turns B6_5, B6_6 and B6_4 into the post-type markup.
			HTM0.Replace("<!--贴子类型-->",GetTypeBBS(B6_5,B6_6,B6_4));
			HTM0.Replace("<!--字节数-->",B6_17);
			HTM0.Replace("<!--发贴时间-->",B6_1);
			HTM0.Replace("<!--作者帐号-->",U1_1);
			return HTM0.ToString();
		}
		private void D2_3()
		{
				string B6_ID,B6_ID_temp,B6_ID_temp2,Sel,SQL1,B5_TB_TEMP,B5_ID_TEMP,T,B6_2,SubID,B5_Where;
				// AB has three slots because the Pass case reads three columns into it; the delete
				// cases reuse it through D2_3_Post.
				string[] AB=new string[3];
				AB[0]="";AB[1]="";AB[2]="";
				B6_ID=pnx.ckw2("B6_ID");
				Sel=pnx.ckw2("Sel");	
				T=pnx.ckw2("T");	
				string[] Zero,StringTemp;
				int e;
				// Checked rows arrive as one comma-joined B6_ID value, each entry expected as
				// "topic|table|post".
				StringTemp=B6_ID.Split(new Char[] {','});
				if(B6_ID==""){pnx.GoTo("MelreLix.aspx?A=D1_2&T="+T,"请选择要操作的贴子！");}
				if(Sel==""){pnx.GoTo("MelreLix.aspx?A=D1_2&T="+T,"请选择要执行的功能！");} 
				string MyPower=pnx.User_Power(LoginName,"A4","5");//本版权限
				int MyAdminLev=0; 
				string MyAdmin="";
				pnx.NB_Admin(LoginName,M1_1,T,ref MyAdmin,ref MyAdminLev);
				// Each case checks permission, processes every valid entry, refreshes the board's
				// cached lists and then redirects; the redirect after the switch covers the Pass
				// case and any unmatched Sel.
				switch (Sel)
				{ 
					case "15":
					{
						// Only MyPower decides here; moderator level is not consulted for plain
						// delete.
						if (MyPower=="N"){pnx.GoTo("MelreLix.aspx?A=D1_2&T="+T,"权限不够！");}
						for (e=0;e<StringTemp.Length;e++)
						{	
							B6_ID_temp=StringTemp[e].ToString();;
							if (B6_ID_temp!="")
							{
								B6_ID_temp2=B6_ID_temp;
								Zero=B6_ID_temp2.Split(new Char[] {'|'});//分割
								B6_ID=Zero[0].ToString();
								B5_TB_TEMP=Zero[1].ToString();
								B5_ID_TEMP=Zero[2].ToString();
								// Entries whose three parts are not all digits are skipped, so
								// only numeric IDs reach the SQL built below.
								if(!Regex.IsMatch(B6_ID+"|"+B5_TB_TEMP+"|"+B5_ID_TEMP,"^[0-9]+\\|[0-9]+\\|[0-9]+$")){continue;}
								B5_Where=D2_3_Post(B6_ID,B5_TB_TEMP,B5_ID_TEMP,ref AB);//删除相关管理记录
								// Rows go from the post table first, then from the queue P_QZ_B2,
								// both by the scope D2_3_Post returned, and a topic scope removes
								// every post of the topic.
								SQL1="delete from P_QZ_B5_"+B5_TB_TEMP+" where "+B5_Where;pnx.WriteDB(SQL1);
								SQL1="delete from P_QZ_B2 where "+B5_Where;pnx.WriteDB(SQL1);
								// The topic row in P_QZ_B3 is removed only once no post of that
								// topic is left in the post table.
								SQL1="select B5_ID from P_QZ_B5_"+B5_TB_TEMP+" where B6_ID="+B6_ID;
								if(pnx.CkDB(SQL1)=="N")
								{
									SQL1="delete from P_QZ_B3 where B6_ID="+B6_ID;//删除主题
									pnx.WriteDB(SQL1);
								}
								Del_Ref(B6_ID);//删除更新链接	
							}//COU1
						}
						// Reply counts and board lists are rebuilt once after the loop rather than
						// per entry.
						New_HS(T);//新的回复数量		
						Ref_ListBBS(T);						
						Ref_ListZD();
						pnx.GoTo("MelreLix.aspx?A=D2_0&T="+T);
						break;
					}//CASE15
					case "16":
					{
						if (MyPower=="N"){pnx.GoTo("MelreLix.aspx?A=D1_2&T="+T,"权限不够！");}
						for (e=0;e<StringTemp.Length;e++)
						{	
							B6_ID_temp=StringTemp[e].ToString();
							if (B6_ID_temp!="")
							{
								B6_ID_temp2=B6_ID_temp;
								Zero=B6_ID_temp2.Split(new Char[] {'|'});//分割
								B6_ID=Zero[0].ToString();
								B5_TB_TEMP=Zero[1].ToString();
								B5_ID_TEMP=Zero[2].ToString();
								if(!Regex.IsMatch(B6_ID+"|"+B5_TB_TEMP+"|"+B5_ID_TEMP,"^[0-9]+\\|[0-9]+\\|[0-9]+$")){continue;}
								B5_Where=D2_3_Post(B6_ID,B5_TB_TEMP,B5_ID_TEMP,ref AB);//删除相关管理记录
								// Del_16 needs the author that D2_3_Post just put in AB[0], so it
								// must run after D2_3_Post and before the rows are gone.
								Del_16(B6_ID,AB[0]);//解除层叠关系
								SQL1="delete from P_QZ_B5_"+B5_TB_TEMP+" where "+B5_Where;pnx.WriteDB(SQL1);
								SQL1="delete from P_QZ_B2 where "+B5_Where;pnx.WriteDB(SQL1);
								SQL1="select B5_ID from P_QZ_B5_"+B5_TB_TEMP+" where B6_ID="+B6_ID;
								if(pnx.CkDB(SQL1)=="N")
								{
									SQL1="delete from P_QZ_B3 where B6_ID="+B6_ID;//主题
									pnx.WriteDB(SQL1);
								}
								// Unlike case 15, the topic-centred refresh runs per entry with
								// B6_ID, and Ref_ListBBS is not called for T after the loop.
								Ref_ListBBS(B6_ID);//与主题为中心的贴子关系
								Del_Ref(B6_ID);	//删除更新链接
							}
						}
						New_HS(T);//新的回复数量						
						Ref_ListZD();
						pnx.GoTo("MelreLix.aspx?A=D2_0&T="+T);
						break;
					}//CASE16
					case "20":
					{
						// Restore is refused only when the user lacks the board power and also
						// holds no moderator level here.
						if (MyPower=="N" && MyAdminLev<1){pnx.GoTo("MelreLix.aspx?A=D1_2&T="+T,"权限不够！");}
						for (e=0;e<StringTemp.Length;e++)
						{	
							B6_ID_temp=StringTemp[e].ToString();
							if (B6_ID_temp!="")
							{
								B6_ID_temp2=B6_ID_temp;
								Zero=B6_ID_temp2.Split(new Char[] {'|'});
								B6_ID=Zero[0].ToString();
								B5_TB_TEMP=Zero[1].ToString();
								B5_ID_TEMP=Zero[2].ToString();
								if(!Regex.IsMatch(B6_ID+"|"+B5_TB_TEMP+"|"+B5_ID_TEMP,"^[0-9]+\\|[0-9]+\\|[0-9]+$")){continue;}
								SQL1="select SubID from P_QZ_B5_"+B5_TB_TEMP+" where B5_ID="+B5_ID_TEMP;
								// Restoring a topic's first post restores it with every post of
								// that topic whose B6_7 is '0'; a reply restores only itself.
								B5_Where=pnx.GetDB(SQL1,"SubID")=="0"?"B6_ID="+B6_ID+" and B6_7='0'":"B5_ID="+B5_ID_TEMP;//主题连同回复
								// Restored rows get B6_7 and B6_20 set to '1', leave the queue,
								// and the topic row and its cached copy (B6_3_Up then B6_3_Ref)
								// are marked '1' as well.
								SQL1="update P_QZ_B5_"+B5_TB_TEMP+" set B6_7='1',B6_20='1' where "+B5_Where;pnx.WriteDB(SQL1);
								SQL1="delete from P_QZ_B2 where "+B5_Where;pnx.WriteDB(SQL1);
								SQL1="update P_QZ_B3 set B6_7='1' where B6_ID="+B6_ID;pnx.WriteDB(SQL1);								
								B6_3_Up(B6_ID,"B6_7","1","Y");
								B6_3_Ref(B6_ID);//刷新
							}
						}
						New_HS(T);//新的回复数量	（这里未用处）					
						Ref_ListBBS(T);//更新主题所在贴子与主题贴子关系							
						Ref_ListZD();					
						pnx.GoTo("MelreLix.aspx?A=D2_0&T="+T);
						break;
					}
					case "Pass":
					{
						// Users holding neither listed power approve an entry only when NB_Admin
						// reports a moderator level above zero for board T; users holding either
						// approve every entry in the else branch.
						if(pnx.User_Power(LoginName,"A1","4")=="N"  && pnx.User_Power(LoginName,"A4","7")=="N")
						{
							for (int i2=0;i2<StringTemp.Length;i2++)
						{	
							B6_ID_temp=StringTemp[i2].ToString();
							if (B6_ID_temp!="")
							{
								B6_ID_temp2=B6_ID_temp;
								Zero=B6_ID_temp2.Split(new Char[] {'|'});
								B6_ID=Zero[0].ToString();
								B5_TB_TEMP=Zero[1].ToString();
								B5_ID_TEMP=Zero[2].ToString();
								if(!Regex.IsMatch(B6_ID+"|"+B5_TB_TEMP+"|"+B5_ID_TEMP,"^[0-9]+\\|[0-9]+\\|[0-9]+$")){continue;}
								SQL1="select U1_1,SubID,B6_14 from P_QZ_B5_"+B5_TB_TEMP+" where B5_ID="+B5_ID_TEMP;
								// Author, SubID and title are read before the update so the author
								// can be credited and, for replies, recorded as last poster.
								pnx.GetDB2(SQL1,"U1_1,SubID,B6_14",ref AB);
								B6_2=AB[0].ToString();
								SubID=AB[1].ToString();
								string B6_14=AB[2].ToString();
								string TreeID_Sub=B6_3_Read(B6_ID,"B1_ID");
								pnx.NB_Admin(LoginName,M1_1,T,ref MyAdmin,ref MyAdminLev);
								if(MyAdminLev>0)
								{
									SQL1="update P_QZ_B5_"+B5_TB_TEMP+" set B6_7='1' where B5_ID="+B5_ID_TEMP;pnx.WriteDB(SQL1);
									SQL1="delete from P_QZ_B2 where B5_ID="+B5_ID_TEMP;pnx.WriteDB(SQL1);
									if(SubID=="0")//主题
									{
										// A first post is counted through Write_NewDB and two
										// B13_Up counters, and its topic is marked '1' in both
										// P_QZ_B3 and the cache.
										pnx.Write_NewDB(M1_1,TreeID_Sub,B6_14,B6_2,B6_ID,1,1,1,-1);//添加记录/更新数量
										pnx.B13_Up("1",1);//心情
										pnx.B13_Up("2",1);//总体
										SQL1="update P_QZ_B3 set B6_7='1' where B6_ID="+B6_ID;pnx.WriteDB(SQL1);
										B6_3_Up(B6_ID,"B6_7","1","Y");
										B6_3_Ref(B6_ID);
									}
									else
									{
										// For a reply the cached topic gets the current time, a
										// reply count one higher and the new last poster, and
										// those cached values are then copied into P_QZ_B3 so both
										// stay equal.
										pnx.Write_UpDB(M1_1,TreeID_Sub,B6_2,B6_ID,1,1,-1);//添加记录/更新数量（成功回短信用）
										pnx.B13_Up("2",1);//总体
										B6_3_Up(B6_ID,"B6_2",DateTime.Now.ToString(),"Y");
										B6_3_Up(B6_ID,"B6_3_2",(Convert.ToInt32(B6_3_Read(B6_ID,"B6_3_2"))+1).ToString(),"Y");//发言数
										B6_3_Up(B6_ID,"U1_1_2",B6_2,"Y");//最后跟贴
										B6_3_Ref(B6_ID);//刷新
										// The author name has single quotes doubled before going
										// into the quoted SQL literal.
										SQL1="update P_QZ_B3 set B6_2='"+B6_3_Read(B6_ID,"B6_2")+"',B6_3="+B6_3_Read(B6_ID,"B6_3")+",B6_3_2="+B6_3_Read(B6_ID,"B6_3_2")+",U1_1_2='"+B6_2.Replace("'","''")+"' where B6_ID="+B6_ID;
										pnx.WriteDB(SQL1);
									}//IF END
								}//IF END
							}
						}
						}//IF
						else
						{
							for (int i2=0;i2<StringTemp.Length;i2++)
						{	
							B6_ID_temp=StringTemp[i2].ToString();
							if (B6_ID_temp!="")
							{
								B6_ID_temp2=B6_ID_temp;
								Zero=B6_ID_temp2.Split(new Char[] {'|'});
								B6_ID=Zero[0].ToString();
								B5_TB_TEMP=Zero[1].ToString();
								B5_ID_TEMP=Zero[2].ToString();
								if(!Regex.IsMatch(B6_ID+"|"+B5_TB_TEMP+"|"+B5_ID_TEMP,"^[0-9]+\\|[0-9]+\\|[0-9]+$")){continue;}
								// This branch marks the post approved and removes it from the
								// queue before reading its author and SubID; the row is updated,
								// not deleted, so the read still finds it.
								SQL1="update P_QZ_B5_"+B5_TB_TEMP+" set B6_7='1' where B5_ID="+B5_ID_TEMP;pnx.WriteDB(SQL1);
								SQL1="delete from P_QZ_B2 where B5_ID="+B5_ID_TEMP;pnx.WriteDB(SQL1);
								SQL1="select U1_1,SubID,B6_14 from P_QZ_B5_"+B5_TB_TEMP+" where B5_ID="+B5_ID_TEMP;
								pnx.GetDB2(SQL1,"U1_1,SubID,B6_14",ref AB);
								B6_2=AB[0].ToString();SubID=AB[1].ToString();
								string B6_14=AB[2].ToString();
								string TreeID_Sub=B6_3_Read(B6_ID,"B1_ID");
								if(SubID=="0")//主题
										{
											B6_3_Up(B6_ID,"B6_7","1","Y");
											B6_3_Ref(B6_ID);
											SQL1="update P_QZ_B3 set B6_7='1' where B6_ID="+B6_ID;pnx.WriteDB(SQL1);
											pnx.Write_NewDB(M1_1,TreeID_Sub,B6_14,B6_2,B6_ID,1,1,1,-1);//添加记录/更新数量
											pnx.B13_Up("1",1);//心情
											pnx.B13_Up("2",1);//总体
										}
										else
										{
											B6_3_Up(B6_ID,"B6_2",DateTime.Now.ToString(),"Y");
											B6_3_Up(B6_ID,"B6_3_2",(Convert.ToInt32(B6_3_Read(B6_ID,"B6_3_2"))+1).ToString(),"Y");//发言数
											B6_3_Up(B6_ID,"U1_1_2",B6_2,"Y");//最后跟贴
											B6_3_Ref(B6_ID);//刷新
											SQL1="update P_QZ_B3 set B6_2='"+B6_3_Read(B6_ID,"B6_2")+"',B6_3="+B6_3_Read(B6_ID,"B6_3")+",B6_3_2="+B6_3_Read(B6_ID,"B6_3_2")+",U1_1_2='"+B6_2.Replace("'","''")+"' where B6_ID="+B6_ID;
										pnx.WriteDB(SQL1);
											pnx.Write_UpDB(M1_1,TreeID_Sub,B6_2,B6_ID,1,1,-1);//添加记录/更新数量（成功回短信用）
											pnx.B13_Up("2",1);//总体
										}//IF END
							}
						}
							// New_HS runs only for users taking this unconditional branch.
							New_HS(T);//新的回复数量	（这里未用处）
						}
						break;
					}
					
				}//SEL END
			pnx.GoTo("MelreLix.aspx?A=D2_0&T="+T);
		}
	}
}

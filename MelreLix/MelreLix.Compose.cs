/*
 * Builds the compose page for a forum section and moves post storage to a new numbered table once
 * the current one is full. D1_3 reads the section id and the action fields SelCZ, SelCZ_T and
 * SelCZ_T2 from the request, and redirects away when posting is not allowed. For a quote, reply or
 * edit it loads the existing post to prefill the form. It then splits the section template on a
 * marker, fills the form placeholders and writes the page, whose form posts back with A=D1_3_1.
 * SqlNum turns request values into plain numbers before they go into SQL text, and New_B5_TB reads
 * the current table number through Get_B5_TB.
 */
using System;
using System.Text;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;

namespace MelreLix
{
	public partial class MelreLix : System.Web.UI.Page
	{
		private void D1_3()
		{
			web_head("9");
			pnx.JsCo();pnx.JsCk();

			string SQL;
			string T="";
			string BSel;
			string MB_V;
			string T_V;
			string xuan_q="";
			string BSelCZ=pnx.cf("SelCZ");
			string BSelCZ_T=pnx.cf("SelCZ_T");
			string BSelCZ_T2=pnx.cf("SelCZ_T2");
			string BBS_Main_GS="";
			string BBS_BZ="";
			string SubID="1";
			string BBS_GS;
			string CopyShield;
			string TopicState;
			string TitleLong="";
			// Every slot starts as an empty string, so the ToString calls below never meet a null
			// slot that was not filled.
			string[] SWArray=new string[8];
			for(int i=0;i<8;i++)
			{
				SWArray[i]="";
			}

			T=pnx.cf("T");
			
			// A missing section id, or one equal to "0", sends the user back to the section route
			// with a message.
			if(T=="" || T=="0")
			{
				pnx.GoTo("MelreLix.aspx?A=D1_2&T="+T,"没有所在版块的信息！");
			}
			pnx.User_WZ(LoginName,M1_1,T);
			string strIsProhibitSpeak="";
			string BBS_PD_GB="";
			pnx.NB_Get(M1_1,T,"B1_1");
			
			int UserOnlineLong=0;
			int User_U1_16=0;
			int User_U1_18=0;
			int User_U1_19=0;
			UserOnlineLong=System.Convert.ToInt32(pnx.User_Read(LoginName,"U1_14"));
			User_U1_16=System.Convert.ToInt32(pnx.User_Read(LoginName,"U1_16"));
			User_U1_18=System.Convert.ToInt32(pnx.User_Read(LoginName,"U1_18"));
			User_U1_19=System.Convert.ToInt32(pnx.User_Read(LoginName,"U1_19"));

			string BBS_WX_Admin_Y_N=pnx.User_Power(LoginName,"A4","5");
			int BBS_WX_Admin_PD=0;
            string BBS_WX_Admin="";
			pnx.NB_Admin(LoginName,M1_1,T,ref BBS_WX_Admin,ref BBS_WX_Admin_PD);

			string NBT_B_1;
			string NBT_B_1_D;
			string NBT_B_1_D2;
			string NBT_B_1_Name;
			NBT_B_1="";
			NBT_B_1_D="";
			NBT_B_1_D2="";
			NBT_B_1_Name="";
			pnx.NBT_Get(T,"B_1",ref NBT_B_1,ref NBT_B_1_D);
			if(NBT_B_1!="")
			{
				pnx.GetTools_Name("B_1_"+NBT_B_1,ref NBT_B_1_Name,ref NBT_B_1_D2);
				strIsProhibitSpeak="<span class=need>本版阅读条件：[ "+NBT_B_1_Name+" ↑ "+NBT_B_1_D+" ]</span>";
			}
			// BBS_PD_GB is derived from the four user counters read above and is only passed on to
			// Play_XZB at the end.
			BBS_PD_GB=GetMyGB(UserOnlineLong,User_U1_16,User_U1_18,User_U1_19);
			JsMenu(LoginName);
			StringBuilder H=new StringBuilder();
			StringBuilder BBS_Body=new StringBuilder();
			StringBuilder BBS_MB_Read=new StringBuilder();
			StringBuilder SB_body=new StringBuilder();
			MB_V=pnx.ReadMB(M1_1,"9","M1_5");
			SB_body.Append(MB_V);
			SB_body.Replace("<!--本版广播-->",strIsProhibitSpeak);
			SB_body.Replace("<!--区公用代码-->",MB_Menu);
			SB_body.Replace("<!--树形导航-->",pnx.NB_List(M1_1,T,LoginName));
			// Each later failing check overwrites HomeWH, so the message shown is the last failing
			// one. For example, a guest in a section whose B_2 is "Y" gets the closed-section
			// text. When B_6 is "Y", only the B_2 check can block posting.
			string HomeWX="Y";string B6_Y=pnx.NBT_Get(T,"B_6");string HomeWH="本版已不再接受用户发表主题！";
			if(B6_Y!="Y" && Application["OL_User_"+LoginName+"_U1_1"]==null){HomeWX="N";HomeWH="本版不接受用游客发表主题！";}
			if(pnx.NBT_Get(T,"B_2")=="Y"){HomeWX="N";HomeWH="本版已关闭发贴功能！";}
			if(User_U1_16<1 && B6_Y!="Y"){HomeWX="N";HomeWH="你的可用积分太低了，不能使用发贴功能！";}
			if(User_U1_19<1 && B6_Y!="Y"){HomeWX="N";HomeWH="你的信用太低了，不能使用发贴功能！";}
			if(HomeWX=="N"){pnx.GoTo("MelreLix.aspx?A=D1_2&T="+T,HomeWH);}
			// SelCZ picks the mode: "YinYong" quotes a post, "HuiFu" replies to one, and "Edit"
			// loads a post for editing. Any other value, such as the SendNew that BBS_CZ submits,
			// leaves the body empty.
			switch(BSelCZ)
			{
				case "YinYong":
					BBS_Body.Length=0;
					// T is replaced with the section id stored with the topic, so the redirects
					// and hidden fields below point at that section and not at the requested one.
					// T_V is the suffix of the storage table.
					T=B6_3_Read(BSelCZ_T,"B1_ID");
					T_V=B6_3_Read(BSelCZ_T,"B5_TB");
					// SqlNum keeps the id numeric, and a non-number becomes 0.
					SQL="select U1_1,B6_1,B6_15,B6_5,B6_11 from P_QZ_B5_"+T_V+" where B5_ID="+SqlNum(BSelCZ_T2);
					pnx.GetDB2(SQL,"U1_1,B6_1,B6_5,B6_11,B6_15",ref SWArray);
					xuan_q=SWArray[0].ToString();
					BBS_GS=SWArray[1].ToString();
					TitleLong=SWArray[2].ToString();
					CopyShield=SWArray[3].ToString();
					BSel=SWArray[4].ToString();

					TopicState=B6_3_Read(BSelCZ_T,"B6_9");
					// Quoting is refused when TitleLong is "2" or CopyShield is "Y". Otherwise
					// topic state "1" (closed) redirects, and state "2" (locked) lets only the
					// topic author through. Any other state appends a quote block in bracket
					// markup holding the author, the time and the quoted text.
					if(TitleLong!="2" && CopyShield!="Y"){
						if(TopicState=="1"){pnx.GoTo("MelreLix.aspx?A=D1_2&T="+T,"本贴已关闭！");}
						else if(TopicState=="2" && B6_3_Read(BSelCZ_T,"U1_1")!=LoginName){pnx.GoTo("MelreLix.aspx?A=D1_2&T="+T,"本贴已加锁，只有作者本人能回复！");}
						else
						{
							BBS_Body.Append("[b]以下是引用 [i]").Append(xuan_q).Append(" 在 ").Append(BBS_GS).Append("[/i] 的发言：[/b][quote]").Append(BSel).Append("[/quote]");
						}
					}
					else
					{
						Response.Write("<script>alert('为保障作者的权利，此贴禁止引用！')</script>");
					}
					break;
				case "HuiFu":
					// A reply reads the section and table from SelCZ_T2, while quote and edit use
					// SelCZ_T, and it looks the row up by B6_ID. The fetched author is used only
					// for the lock check.
					T=B6_3_Read(BSelCZ_T2,"B1_ID");
					T_V=B6_3_Read(BSelCZ_T2,"B5_TB");
					SQL="select U1_1 from P_QZ_B5_"+T_V+" where B6_ID="+SqlNum(BSelCZ_T2);
					pnx.GetDB2(SQL,"U1_1",ref SWArray);
					xuan_q=SWArray[0].ToString();
					TopicState=B6_3_Read(BSelCZ_T2,"B6_9");
					if(TopicState=="1"){pnx.GoTo("MelreLix.aspx?A=D1_2&T="+T,"本贴已关闭！");}
					else if(TopicState=="2" && xuan_q!=LoginName){pnx.GoTo("MelreLix.aspx?A=D1_2&T="+T,"本贴已加锁，只有作者本人能回复！");}
					break;
				case "Edit":
					T_V=B6_3_Read(BSelCZ_T,"B5_TB");
					SQL="select * from P_QZ_B5_"+T_V+" where B5_ID="+SqlNum(BSelCZ_T2);
					pnx.GetDB2(SQL,"U1_1,B6_1,B6_14,B6_15,B6_23,SubID",ref SWArray);
					// Slots hold the author, the post time, the title, the body, the B6_23 source
					// and SubID, in the order given to GetDB2.
					xuan_q=SWArray[0].ToString();
				BBS_GS=SWArray[1].ToString();
				BBS_BZ=SWArray[2].ToString();
				BSel=SWArray[3].ToString();
				BBS_Main_GS=SWArray[4].ToString();
				SubID=SWArray[5].ToString();
				
				// Users with neither the A4 power nor a section-admin count are held to an edit
				// window in minutes, taken from setting 10_2 with a default of 1. With the setting
				// at 30 and a post made at 10:00, editing at 10:31 redirects and editing at 10:30
				// is allowed.
				if(BBS_WX_Admin_Y_N=="N" && BBS_WX_Admin_PD<1)
				{
					int Max_Edit_Time=1;
					MB_V=pnx.GetSet("10_2");//发贴后的编辑时间，系统变量
					if(MB_V!=""){Max_Edit_Time=System.Convert.ToInt32(MB_V);}
					MB_V=BBS_GS;
					// The cast drops fractional minutes, so 30.9 minutes counts as 30.
					int T_V_Time=(int)(System.DateTime.Now-System.Convert.ToDateTime(MB_V)).TotalMinutes;
					if(T_V_Time>Max_Edit_Time)
					{
						pnx.GoTo("MelreLix.aspx?A=D1_2&T="+T,"从发贴到现在已经太长时间了，不允许编辑了！");
					}
					if(LoginName!=xuan_q)
					{
						pnx.GoTo("MelreLix.aspx?A=D1_2&T="+T,"只能编辑自已发的贴子！");
					}
				}

				// This check covers everyone. A section admin without the global A4 "Y" still
				// cannot edit another user's post.
				if(LoginName!=xuan_q && BBS_WX_Admin_Y_N!="Y")
				{
					pnx.GoTo("MelreLix.aspx?A=D1_4&T="+T+"&TD="+BSelCZ_T,"权限不够！");
				}
				BBS_Body.Append(BSel);
					break;
			}
			// Emits BBS_CZ and the hidden BBS_Temp form it submits. BBS_CZ needs a non-empty T,
			// then posts either D1_3 with SelCZ=SendNew or D1_5.
			Response.Write("<script>");
Response.Write("function BBS_CZ(Sel)");
Response.Write("{");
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
Response.Write("</script>");
			Response.Write("<table cellspacing=0 cellpadding=0>");
			Response.Write("<tr>");
			Response.Write("<td><iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe></td>");
			Response.Write("</tr>");
			Response.Write("<form name=BBS_Temp method=post action='MelreLix.aspx'>");
			// HtmlEncode keeps quote characters in T from breaking out of the attribute.
			Response.Write("<input type=hidden name=A value=''><input type=hidden name=CZ value=''><input type=hidden name=T value=\""+Server.HtmlEncode(T)+"\">");
			Response.Write("<input type=hidden name=TD value=''><input type=hidden name=SelCZ value=''><input type=hidden name=SelCZ_T value=''>");
			Response.Write("</form>");
			Response.Write("</table>");
			
			// Two[0] is written before the form, Two[1] becomes the form body and Two[2] follows
			// it. The template needs the marker at least twice, or indexing Two[1] or Two[2]
			// throws IndexOutOfRangeException.
			Regex r=new Regex("<!--发贴页面-->");
			string[] Two=r.Split(SB_body.ToString());
			H.Append(Two[0]);
			BBS_MB_Read.Append(Two[1]);
			SQL="";BBS_GS="";
			// BBS_GS and SQL are reused as scratch text here. For anything but a new topic, radios
			// 2, 3 and 7 get the disabled attribute.
			if(BSelCZ!="SendNew")
			{
				BBS_GS=" disabled ";
			}
			SQL="<input type=checkbox name=B8 value='Y'>";
			BBS_MB_Read.Replace("<!--版权盾-->",SQL);
			SQL="<input type=radio name=B3 value='1'>";
			BBS_MB_Read.Replace("<!--收费帖-->",SQL);
			SQL="<input type=radio name=B3 value='2'"+BBS_GS+">";
			BBS_MB_Read.Replace("<!--专家帖-->",SQL);
			SQL="<input type=radio name=B3 value='3'"+BBS_GS+">";
			BBS_MB_Read.Replace("<!--回复帖-->",SQL);
			SQL="<input type=radio name=B3 value='4'>";
			BBS_MB_Read.Replace("<!--版主帖-->",SQL);
			SQL="<input type=radio name=B3 value='5'>";
			BBS_MB_Read.Replace("<!--将军帖-->",SQL);
			SQL="<input type=radio name=B3 value='6'>";
			BBS_MB_Read.Replace("<!--文章帖-->",SQL);
			SQL="<input type=radio name=B3 value='7'"+BBS_GS+">";
			BBS_MB_Read.Replace("<!--散分帖-->",SQL);
			BBS_MB_Read.Replace("<!--源代码-->",pnx.strGL(BBS_Main_GS));
			
			// A body kept in the session under BBS_Temp_B6_15 replaces whatever body was built
			// above, including a quote or the edited text.
			if(Session["BBS_Temp_B6_15"]!=null)
			{
				BBS_Body.Length=0;
				BBS_Body.Append(Session["BBS_Temp_B6_15"]);
			}
			BBS_MB_Read.Replace("<!--内容-->",pnx.strGL(BBS_Body.ToString()));
			Response.Write("<script src='bbs/js/ubb.js'></script>");
			Response.Write("<script>function BT(){if(LgS.bt2.options[document.LgS.bt2.selectedIndex].value.length>=1){LgS.B1.value=document.LgS.bt2.options[document.LgS.bt2.selectedIndex].value+LgS.B1.value}}</script>");
			Response.Write("<iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe>");
			Response.Write(H);
			//发表 D1_3_1
			Response.Write("<form name=LgS method=post action='MelreLix.aspx' onsubmit=return(ck())><input type=hidden name=A value='D1_3_1'>");
			Response.Write("<input type=hidden name=T value=\""+Server.HtmlEncode(T)+"\"><input type=hidden name=SelCZ value=\""+Server.HtmlEncode(BSelCZ)+"\">");
			Response.Write("<input type=hidden name=SelCZ_T value=\""+Server.HtmlEncode(BSelCZ_T)+"\"><input type=hidden name=SelCZ_T2 value=\""+Server.HtmlEncode(BSelCZ_T2)+"\">");
			Response.Write(BBS_MB_Read);
			Response.Write("</form>");
			Response.Write(Two[2]);//发贴页面
			Response.Write("<script>");
			Response.Write("function ck()");
			Response.Write("{");
			// Radios are addressed by position, which assumes the template lists them in value
			// order: [0] is value 1, [1] is 2, [4] is 5, [5] is 6 and [6] is 7. Values 3 and 4
			// need no number in B4.
			Response.Write("if(LgS.B3[0].checked==true){if(CkNum(document.LgS.B4.value,'收费数字')==0){document.LgS.B4.select();return false}};");
			Response.Write("if(LgS.B3[1].checked==true){if(CkNum(document.LgS.B4.value,'专家数字')==0){document.LgS.B4.select();return false}};");
			Response.Write("if(LgS.B3[4].checked==true){if(CkNum(document.LgS.B4.value,'等级数字')==0){document.LgS.B4.select();return false}};");
			Response.Write("if(LgS.B3[5].checked==true){if(CkNum(document.LgS.B4.value,'文章数字')==0){document.LgS.B4.select();return false}};");
			Response.Write("if(LgS.B3[6].checked==true){if(CkNum(document.LgS.B4.value,'散分数字')==0){document.LgS.B4.select();return false}};");
			Response.Write("if(GetLen(document.LgS.B1.value)>50){document.LgS.B1.select(); alert('标题太长，最多50个字');return false;}");
			Response.Write("if(CkTxt2(document.LgS.story.value,'内容')==0) {document.LgS.story.select(); return false;}");
			// SubID stays "1" unless Edit loads another value, so this title check is emitted only
			// when editing a post whose SubID differs from "1".
			if(BSelCZ!="YinYong" && BSelCZ!="HuiFu" && SubID!="1"){Response.Write("if(CkTxt2(document.LgS.B1.value,'标题')==0) {document.LgS.B1.select(); return false;}");}
			Response.Write("}");
			Response.Write("function ctlent(){if(event.ctrlKey && window.event.keyCode==13){if(ck()!=false){document.LgS.submit();return;}}}");
			Response.Write("</script>");
			if(BBS_BZ!="")
			{
				// The try block keeps a page without LgS.B1 from raising a script error when the
				// stored title is filled in.
				Response.Write("<script>try{LgS.B1.value='"+pnx.strGL2(BBS_BZ)+"'}catch(e){};</script>");
			}
			Temp_B6();
			Play_XZB(T,strIsProhibitSpeak,BBS_PD_GB);
			web_end();
		}

		/// <summary>
		/// Returns the parsed value as plain digits, so "007" becomes "7" and " 12 " becomes "12".
		/// Text that is not a number, or a value beyond the long range, gives "0".
		/// </summary>
		private static string SqlNum(string Value)
		{
			long Num;
			if(long.TryParse(Value,out Num)){return Num.ToString();}
			return "0";
		}
		
		/// <summary>
		/// Reads setting 12 as the current storage table number, with empty meaning 0. A
		/// non-numeric setting makes Convert throw FormatException.
		/// </summary>
		private int Get_B5_TB()
		{
			string abc=pnx.GetSet("12");
			if(abc==""){abc="0";}
			int B_TB=System.Convert.ToInt32(abc);
			return B_TB;
		}
		/// <summary>
		/// Counts the rows of P_QZ_B5_{B5_TB} and, once the count reaches MaxTB, moves to the next
		/// table number. For example, with setting 12 at 3, MaxTB at 50000 and P_QZ_B5_3 holding
		/// 50000 rows, B5_TB becomes "4" and P_QZ_B5_4 is created. The new number comes from the
		/// setting, not from the B5_TB passed in.
		/// </summary>
		private void New_B5_TB(int MaxTB,ref string B5_TB)
		{
			StringBuilder SS=new StringBuilder();
			string SQL;
			int B_NUM=0;
			SQL="select count(B5_ID) as c from P_QZ_B5_"+B5_TB;
			try
			{
				B_NUM=System.Convert.ToInt32(pnx.GetMaxDB(SQL));
			}
			catch (Exception)
			{
				// When the count fails, setting 12 and its cached copy are reset to 0 and B5_TB to
				// "0". B_NUM stays 0, so no new table follows unless MaxTB is 0 or less.
				SQL="update P_QZ_S1 set S1_2='0' where S1_1='12'";
				pnx.WriteDB(SQL);
				
				// The lock serializes this write to application state shared by all requests.
				Application.Lock();
				Application["Set_S1_2_12"]=0;
				Application.UnLock();

				B5_TB="0";
			}
			if(B_NUM>=MaxTB)
			{
				B5_TB=(Get_B5_TB()+1).ToString();
				SQL="select * from P_QZ_S1 where S1_1='12'";
				// Updates the setting row when it exists and inserts it otherwise, so setting 12
				// ends up as a single row.
				if(pnx.CkDB(SQL)=="Y")
				{
					SQL="update P_QZ_S1 set S1_2='"+B5_TB+"' where S1_1='12'";
					pnx.WriteDB(SQL);
				}
				else
				{
					SQL="insert into P_QZ_S1(S1_1,S1_2) values('12','"+B5_TB+"')";
					pnx.WriteDB(SQL);
				}
				
				Application.Lock();
				Application["Set_S1_2_12"]=B5_TB;
				Application.UnLock();

				SS.Length=0;
				SS.Append("CREATE TABLE [dbo].[P_QZ_B5_"+B5_TB+"] (");
				SS.Append("[B5_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
				SS.Append("[B6_ID] [decimal](18, 0) NOT NULL ,");
				SS.Append("[SubID] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_1] [datetime] NULL ,");
				SS.Append("[B6_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_5] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_6] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_7] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_10] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_11] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_12] [int] NULL ,");
				SS.Append("[B6_13] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_14] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_15] [text] COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_16] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_17] [int] NULL ,");
				SS.Append("[B6_18] [nvarchar] (7) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_19] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_20] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_21] [nvarchar] (4000) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_22] [nvarchar] (4000) COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_23] [text] COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_24] [text] COLLATE Chinese_PRC_CI_AS NULL ,");
				SS.Append("[B6_25] [text] COLLATE Chinese_PRC_CI_AS NULL ");
				SS.Append(") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
				SS.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_B5_4] ON [dbo].[P_QZ_B5_"+B5_TB+"]([B6_ID] DESC , [SubID], [B6_1]) ON [PRIMARY]");
				SS.Append("CREATE  INDEX [IX_P_QZ_B5] ON [dbo].[P_QZ_B5_"+B5_TB+"]([B6_ID] DESC ) ON [PRIMARY]");
				SS.Append("CREATE  INDEX [IX_P_QZ_B5_1] ON [dbo].[P_QZ_B5_"+B5_TB+"]([B6_1] DESC ) ON [PRIMARY]");
				SS.Append("CREATE  INDEX [IX_P_QZ_B5_2] ON [dbo].[P_QZ_B5_"+B5_TB+"]([B6_7] DESC ) ON [PRIMARY]");
				SS.Append("CREATE  INDEX [IX_P_QZ_B5_3] ON [dbo].[P_QZ_B5_"+B5_TB+"]([B6_17] DESC ) ON [PRIMARY]");
				SS.Append("CREATE  INDEX [IX_P_QZ_B5_5] ON [dbo].[P_QZ_B5_"+B5_TB+"]([B6_10] DESC ) ON [PRIMARY]");
				// Case "0" runs the full CREATE TABLE and index batch. Case "1" copies the
				// structure of P_QZ_B5_0 with SELECT INTO and a B5_ID=null filter that no row
				// meets, so only the columns are copied. Errors in both cases are swallowed, so a
				// table that already exists does not stop the method. Any other value returns
				// without creating a table, after the setting and cache were already updated.
				switch(pnx.SelSQL())
				{
					case "0":
						SQL=SS.ToString();
						try
						{
							pnx.WriteSql(SQL);
						}
						catch (Exception)
						{
						}
						break;
					case "1":
						SQL="select top 1 * into P_QZ_B5_"+B5_TB+" from P_QZ_B5_0 where B5_ID=null";
						try
						{
							pnx.WriteMdb(SQL);
						}
						catch (Exception)
						{
						}
						break;
					default:
						return;
				}
			}
		}
	}
}

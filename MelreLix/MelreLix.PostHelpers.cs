/*
 * Runs timed maintenance and builds the page shown after a forum post is submitted. Auto_Do starts
 * cleanup jobs when pnx.Auto_Do answers "Y" for a key and interval. GetNewID picks the SQL Server
 * or Access route to learn a new post's B6_ID. Temp_B6 and Temp_B6_Ref restore or drop draft text
 * kept in Session. D1_3_2 fills the result template, then writes the script functions and hidden
 * forms its buttons post through.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Cryptography;
using System.Text;

namespace MelreLix
{
	public partial class MelreLix : System.Web.UI.Page
	{
		private void Auto_Do()
		{
			// With the site key M1_1 and interval 60, clearing of cached tree lists and message
			// pruning run together.
			if(pnx.Auto_Do(M1_1,60)=="Y"){
				pnx.Auto_Clear("ListBBS_TreeID_");
				Auto_Del_SJ();
			}

			if(pnx.Auto_Do("B6_3",1)=="Y")
			{
				B6_3_Clear();
			}

			//自动检测是否要删除置顶标志
			if(pnx.Auto_Do("Del_ZD",10)=="Y")
			{
				// Flags '2' and '4' whose B6_8 time has already passed, by Access-style minute
				// DateDiff, are reset to '1'.
				string SQL="update P_QZ_B3 set B6_7='1' where B6_7<>'0' and (B6_7='2' or B6_7='4') and DateDiff(\"n\",B6_8,'"+DateTime.Now+"')>0";
				pnx.WriteDB(SQL);
			}
		}

		private void Auto_Del_SJ()
		{
			//时间过滤
			string SQL;
			string date="30";
			string GetP=pnx.GetSet("10_5_1");
			int days;
			// The setting replaces the 30-day default only when it parses as an integer: "45"
			// keeps 45 days, while "" or "abc" keeps 30.
			if(GetP!="" && int.TryParse(GetP,out days)){date=days.ToString();}
			// Messages of types 7, 8, 11 and 12 are never deleted here, whatever their SJ_4 age.
			SQL="delete from P_QZ_SJ where SJ_1<>'7' and SJ_1<>'8' and SJ_1<>'11' and SJ_1<>'12' and DateDiff(\"d\",SJ_4,'"+DateTime.Now+"')>"+date;
			pnx.WriteDB(SQL);
		}

		private string GetNewID(string strSQL)
		{
			string newID="";

			// "0" takes the SQL Server route and "1" the Access route; any other value returns an
			// empty string.
			switch(pnx.SelSQL())
			{
				case "0":
					newID=GetNewID_SQL(strSQL);
					break;
				case "1":
					newID=GetNewID_MDB(strSQL);
					break;
			}

			return newID;
		}

		private string GetNewID_SQL(string strSQL)
		{
			string newID="";
			pnx.WriteSql(strSQL,ref newID);
			return newID;
		}

		private string GetNewID_MDB(string strSQL)
		{
			//如果是Access数据库
			pnx.WriteMdb(strSQL);
			// After the insert, the newest B6_ID under the current login is taken as the new post;
			// a null login becomes an empty name and single quotes are doubled inside the literal.
			strSQL="select top 1 B6_ID from P_QZ_B3 where U1_1='"+(LoginName ?? "").Replace("'","''")+"' order by B6_ID Desc";
			string newID=pnx.GetMdb(strSQL,"B6_ID");
			return newID;
		}

		private void Temp_B6()
		{
			//恢复帖子发表页面
			if(Session["BBS_Temp_TP_TXT"]!=null){Response.Write("<script>try{LgS.TP_TXT.value='"+pnx.strGL2(Session["BBS_Temp_TP_TXT"].ToString())+"'}catch(e){};</script>");}
			// Each draft field is written back into its form control only when its Session key
			// exists; the try/catch stops a page without that control from raising a script error.
			if(Session["BBS_Temp_B6_14"]!=null){Response.Write("<script>try{LgS.B1.value='"+pnx.strGL2(Session["BBS_Temp_B6_14"].ToString())+"'}catch(e){};</script>");}
			if(Session["BBS_Temp_Code"]!=null){Response.Write("<script>try{LgS.MyCode.value='"+pnx.strGL2(Session["BBS_Temp_Code"].ToString())+"'}catch(e){};</script>");}
		}

		private static string AttrEncode(string s)
		{
			// Null becomes empty, and single quotes are encoded so values fit the single-quoted
			// attributes written below, as in the T field.
			return HttpUtility.HtmlEncode(s ?? "").Replace("'","&#39;");
		}

		private void Temp_B6_Ref()
		{
			//清除帖子发表页面
			Session.Remove("BBS_Temp_TP_TXT");
			Session.Remove("BBS_Temp_B6_14");
			Session.Remove("BBS_Temp_B6_15");
			Session.Remove("BBS_Temp_Code");
		}

		private void D1_3_2(string TreeID,string B6_ID,string SK,int GetU1_16,int GetU1_19,int GetU1_26)
		{
			web_head("5");
			pnx.JsCo();

			//位置导航
			pnx.User_WZ(LoginName,M1_1,TreeID);

			//在线名单
			string Tro="";int Tr1=0;int Tr2=0;int Tr3=0;int Tr4=0;
			// Tr1 to Tr4 and Tro come back by ref and feed the site, forum, member, guest and
			// name-list placeholders below.
			pnx.User_WZ(M1_1,TreeID,ref Tr1,ref Tr2,ref Tr3,ref Tr4,ref Tro);

			//版名
			string B1_1=pnx.NB_Get(M1_1,TreeID,"B1_1");

			//可用分
			int U1_16=0;
			Convert.ToInt32(pnx.User_Read(LoginName,"U1_14"));
			U1_16=Convert.ToInt32(pnx.User_Read(LoginName,"U1_16"));
			Convert.ToInt32(pnx.User_Read(LoginName,"U1_18"));
			int U1_19=Convert.ToInt32(pnx.User_Read(LoginName,"U1_19"));

			//论坛管理权限
			pnx.User_Power(LoginName,"A4","5");

			int o=0;
			string UserAdmin="";

			pnx.NB_Admin(LoginName,M1_1,TreeID,ref UserAdmin,ref o);
			StringBuilder sb = new StringBuilder();

			// Placeholders are HTML comments in template "5"; only the tree and post IDs are
			// HTML-encoded before insertion.
			sb.Append(pnx.ReadMB(M1_1,"5","M1_5"));
			sb.Replace("<!--本版版主-->",UserAdmin);
			sb.Replace("<!--本版名称-->",B1_1);
			sb.Replace("<!--分类编号-->",AttrEncode(TreeID));
			sb.Replace("<!--贴子编号-->",AttrEncode(B6_ID));
			sb.Replace("<!--可用分变动-->",GetU1_16.ToString());
			sb.Replace("<!--可用分-->",U1_16.ToString());
			sb.Replace("<!--信用分变动-->",GetU1_19.ToString());
			sb.Replace("<!--信用分-->",U1_19.ToString());
			sb.Replace("<!--积分池变动-->",GetU1_26.ToString());
			sb.Replace("<!--审核信息-->",SK);
			sb.Replace("<!--网站在线-->",Tr1.ToString());
			sb.Replace("<!--论坛在线-->",Tr2.ToString());
			// The board count is members plus guests, so 5 members and 2 guests show 7.
			sb.Replace("<!--本版在线-->",(Tr3+Tr4).ToString());
			sb.Replace("<!--在线会员-->",Tr3.ToString());
			sb.Replace("<!--在线游客-->",Tr4.ToString());
			sb.Replace("<!--在线名单-->",Tro);
			sb.Replace("<!--你的位置-->",GetYourWZ(TreeID));
			sb.Replace("<!--我感兴趣的栏目-->",pnx.NB_List_My(M1_1,LoginName));
			sb.Replace("<!--区公用代码-->",MB_Menu);
			sb.Replace("<!--树形导航-->",pnx.NB_List(M1_1,TreeID,LoginName));
			Response.Write(sb);
		
			//功能菜单
			JsMenu(LoginName);

			Response.Write("<script>");

			Response.Write("function BBS_CZ(Sel)");
			Response.Write("{");
			// Every action first needs a board ID in the hidden T field; otherwise it alerts and
			// stops.
			Response.Write("T=BBS_Temp.T.value;if(T==''){alert('请选择一个版块！');return;}");
			Response.Write("switch(Sel)");
			Response.Write("{");
			//发表帖子
			Response.Write("case 'SendNew':");//重新发表
			Response.Write("BBS_Temp.A.value='D1_3';BBS_Temp.SelCZ.value='SendNew';document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");Response.Write("break;");

			Response.Write("case 'SendXzb':");//发表选祖帖
			Response.Write("BBS_Temp.A.value='D1_5';document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");Response.Write("break;");			
			
			Response.Write("}");
			Response.Write("}");
			
			//子方法
			//全选
			Response.Write("function SelAll()");
			Response.Write("{");
			Response.Write("n=Lg.elements.length;");
			Response.Write("for(i=0;i<n;i++){if(Lg.elements[i].name=='B6_ID'){Lg.elements[i].checked=Lg.All.checked}}");
			Response.Write("}");

			//送审
			Response.Write("function SK()");
			Response.Write("{");
			// Unlike the other actions, review submission posts D2_5 into the frame named Main.
			Response.Write("BBS_Temp.A.value='D2_5';document.BBS_Temp.target='Main';document.BBS_Temp.submit();return;");
			Response.Write("}");

			Response.Write("</script>");
			Response.Write("<table cellspacing=0 cellpadding=0>");
			Response.Write("<tr>");
			Response.Write("<td><iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe></td>");
			Response.Write("</tr>");

			Response.Write("<form name=BBS_Temp method=post action='MelreLix.aspx'>");
			// BBS_CZ and SK fill these fields before submitting; T starts with the encoded tree
			// ID.
			Response.Write("<input type=hidden name=A value=''><input type=hidden name=CZ value=''><input type=hidden name=T value='"+AttrEncode(TreeID)+"'>");
			Response.Write("<input type=hidden name=TD value=''><input type=hidden name=SelCZ value=''><input type=hidden name=SelCZ_T value=''>");
			Response.Write("</form>");

			//搜索
			Response.Write("<form name=SH method=post action=MelreLix.aspx>");
			Response.Write("<input type=hidden name=Search><input type=hidden name=ST><input type=hidden name=TT><input type=hidden name=A value='D1_2'>");
			Response.Write("<input type=hidden name=T>");
			Response.Write("</form>");


			Response.Write("</table>");
			Response.Write("<script>window.focus();</script>");

			// Paired with web_head("5") at the top, this runs after all content is written.
			web_end();
		}
	}
}

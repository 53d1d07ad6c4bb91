/*
 * Head of the admin page class. Page_Load first validates the call token and licence, reads the
 * login cookie, and then dispatches on query value A to one handler, falling back to the home menu
 * D1_2. Handlers protect themselves through GetPower or AdminNB, which redirect with GoTo when the
 * user is not logged in or lacks the right. This part also holds the home menu, the table-creation
 * selector, the category tree page and the add-subcategory form.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;

namespace TeldeLix
{
	/// <summary>
	/// 后台管理：类头（字段、Page_Load 分派、权限检查、首页 D1_2、建表 D2_2、分类树 D3_1）。
	/// </summary>
	public partial class TeldeLix : System.Web.UI.Page
	{
		string LoginName;
		string AspxOS_NO,AspxOS_Name="",AspxOS_Ver="",AspxOS_Reg="";int AspxOS_Max;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// belrinia and pnx now refer to the same helper object.
			belrinia = pnx;
			AspxOS_NO = "0";
			string AspxOS_Web="",AspxOS_KeyWord="",AspxOS_Description="";
			// IsReg ends the page on a bad token, so no handler below runs without a valid
			// evvitor() value; module number "0" names the home module.
			pnx.IsReg(evvitor(), AspxOS_NO, ref AspxOS_Name, ref AspxOS_Ver, ref AspxOS_Max, ref AspxOS_Reg,ref AspxOS_Web,ref AspxOS_KeyWord,ref AspxOS_Description);
			// The login name comes from cookie p1 and is used by every permission check.
			LoginName = pnx.Cook_Read("p1");
			pnx.User_Login_CK(LoginName);
			string A = pnx.ck("A");
			// Each case returns after its handler; an empty or unknown A shows the admin home.
			switch(A)
			{
				case "D2_2": D2_2(); return;
				case "D2_2_4": D2_2_4(); return;
				case "D3_1": D3_1(); return;
				case "D3_1_Look": D3_1_Look(); return;
				case "D3_1_1": D3_1_1(); return;
				case "D3_1_2": D3_1_2(); return;
				case "D3_1_2_L": D3_1_2_L(); return;
				case "D3_1_2_1": D3_1_2_1(); return;
				case "D3_1_2_2": D3_1_2_2(); return;
				case "D3_1_2_4": D3_1_2_4(); return;
				case "D3_1_2_T_1": D3_1_2_T_1(); return;
				case "D3_1_4": D3_1_4(); return;
				case "D3_1_5": D3_1_5(); return;
				case "D3_1_6": D3_1_6(); return;
				case "D3_1_7": D3_1_7(); return;
				case "D3_1_8": D3_1_8(); return;
				case "D3_1_9": D3_1_9(); return;
				case "D4_1": D4_1(); return;
				case "D4_1_2": D4_1_2(); return;
				case "D4_1_3": D4_1_3(); return;
				case "D4_1_4": D4_1_4(); return;
				case "D4_1_5": D4_1_5(); return;
				case "D4_1_6": D4_1_6(); return;
				case "D4_2": D4_2(); return;
				case "D4_2_1": D4_2_1(); return;
				case "D4_2_2": D4_2_2(); return;
				case "D4_2_3": D4_2_3(); return;
				case "D4_3": D4_3(); return;
				case "D4_3_2": D4_3_2(); return;
				case "D4_3_3": D4_3_3(); return;
				case "D4_3_4": D4_3_4(); return;
				case "D4_5": D4_5(); return;
				case "D4_5_2": D4_5_2(); return;
				case "D4_6": D4_6(); return;
				case "D4_6_3": D4_6_3(); return;
				case "D4_6_4": D4_6_4(); return;
				case "D4_6_5": D4_6_5(); return;
				case "D4_6_6": D4_6_6(); return;
				case "D4_6_7": D4_6_7(); return;
				case "D4_6_9_1": D4_6_9_1(); return;
				case "D5_1": D5_1(); return;
				case "D5_1_2": D5_1_2(); return;
				case "D5_1_3": D5_1_3(); return;
				case "D5_1_4": D5_1_4(); return;
				case "D5_2": D5_2(); return;
				case "D5_2_1": D5_2_1(); return;
				case "D5_2_2": D5_2_2(); return;
				case "D5_2_3": D5_2_3(); return;
				case "D5_2_4": D5_2_4(); return;
				case "D5_2_5": D5_2_5(); return;
				case "D5_3": D5_3(); return;
				case "D5_3_1": D5_3_1(); return;
				case "D5_3_2": D5_3_2(); return;
				case "D5_3_3": D5_3_3(); return;
				case "D5_3_4": D5_3_4(); return;
				case "D5_3_5": D5_3_5(); return;
				case "D5_3_6": D5_3_6(); return;
				case "D5_3_7": D5_3_7(); return;
				case "D5_3_8": D5_3_8(); return;
				case "D5_3_9": D5_3_9(); return;
				case "D5_4": D5_4(); return;
				case "D5_4_1": D5_4_1(); return;
				case "D5_4_2": D5_4_2(); return;
				case "D5_4_3": D5_4_3(); return;
				case "D5_4_4": D5_4_4(); return;
				case "D5_5": D5_5(); return;
				case "D5_5_1": D5_5_1(); return;
				case "D5_5_2": D5_5_2(); return;
				case "MyCard": MyCard(); return;
				case "Banner_Admin": Banner_Admin(); return;
				default: D1_2(); return;
			}
		}

		/// <summary>权限检查：未登陆或没有权限 U3_1 的 U3_2 级时，提示后转到后台首页。</summary>
		private void GetPower(string U3_1,string U3_2)
		{
			// Unlike a plain "N" test, any login state other than "Y" is refused here. GoTo ends
			// the page, so the second check runs only for logged-in users.
			if (pnx.User_HY(LoginName,"") != "Y") {pnx.GoTo("TeldeLix.aspx?A=D1_2","很抱歉！您还没有登陆。");}
			if (pnx.User_Power(LoginName,U3_1,U3_2) == "N") {pnx.GoTo("TeldeLix.aspx?A=D1_2","权限不够！");}
		}

		/// <summary>站长权限（建 SQL 数据表）。</summary>
		private void GetPower1()
		{
			GetPower("A0","1");
		}

		/// <summary>分类管理权限。</summary>
		private void AdminNB(string B1_5)
		{
			// Every category type needs the same A0 level 2 right.
			GetPower("A0","2");
		}

		/// <summary>测试 SQL Server 连接：失败时 flag 为 N；html 为报告。</summary>
		private void TestSQL(ref string flag,ref string html)
		{
			try
			{
				// This always tests SQL Server, whatever SelSQL says. Opening and then disposing
				// is the whole test, and any exception sets flag to N.
				using (SqlConnection cn = new SqlConnection(pnx.MySQL())) {cn.Open();}
				flag = "Y";
				html = "SQL数据库连接成功！<br>";
			}
			catch (Exception)
			{
				flag = "N";
				html = "<font color=red>SQL数据库连接失败！请检查web.config中的连接设置。</font><br>";
			}
		}

		/// <summary>当前回复分表 P_QZ_B5_n 的编号：设置 12，空为 0（同论坛的 Get_B5_TB）。</summary>
		private int Get_B5_TB()
		{
			string TB = pnx.GetSet("12");
			// A non-empty setting 12 must be numeric for Convert.ToInt32.
			return TB == "" ? 0 : Convert.ToInt32(TB);
		}

		/***********************************/
		private void D1_2()	//后台首页
		/***********************************/
		{
			Banner_Admin();
			Response.Write("<table width=100%><tr><td class=F1>&nbsp;后台管理</td></tr></table>");
			Response.Write("<table width=100% bgcolor=#ffffff><tr height=50 bgcolor=#f0f0f0><td align=center class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr><tr><td>");
			// Guests only get the login link; the menu below is written just for logged-in users.
			if (pnx.User_HY(LoginName,"") != "Y")
			{
				Response.Write("很抱歉！您还没有登陆。<a href=AspxOS_User.aspx?A=D1_1_4>请先登陆</a>");
			}
			else
			{
				Response.Write("<ul>");
				Response.Write("<li><a href=TeldeLix.aspx?A=D2_2>创建SQL数据表</a>");
				Response.Write("<li>分类管理：<a href=TeldeLix.aspx?A=D3_1&B1_5=B>论坛</a> | <a href=TeldeLix.aspx?A=D3_1&B1_5=N>新闻</a> | <a href=TeldeLix.aspx?A=D3_1&B1_5=PB>评分</a>");
				Response.Write("<li><a href=TeldeLix.aspx?A=D4_1>自定义网页</a>");
				Response.Write("<li><a href=TeldeLix.aspx?A=D4_2>备份数据库</a> | <a href=TeldeLix.aspx?A=D4_2_1>还原数据库</a>");
				Response.Write("<li><a href=TeldeLix.aspx?A=D4_3>广告管理</a>");
				Response.Write("<li>风格方案：<a href=TeldeLix.aspx?A=D4_6_4>方案列表</a> | 新方案 <a href=TeldeLix.aspx?A=D4_6&M1_1=I>首页</a> <a href=TeldeLix.aspx?A=D4_6&M1_1=U>会员中心</a> <a href=TeldeLix.aspx?A=D4_6&M1_1=B>论坛</a> <a href=TeldeLix.aspx?A=D4_6&M1_1=N>新闻</a> <a href=TeldeLix.aspx?A=D4_6&M1_1=PB>评分</a>");
				Response.Write("<li><a href=TeldeLix.aspx?A=D5_1>域名管理</a>");
				Response.Write("<li><a href=TeldeLix.aspx?A=D5_2>模板导入</a> | <a href=TeldeLix.aspx?A=D5_2_3>模板导出</a>");
				Response.Write("<li><a href=TeldeLix.aspx?A=D5_3>评比模版库</a>");
				Response.Write("<li><a href=TeldeLix.aspx?A=D5_4>广告尺寸价格</a>");
				Response.Write("<li><a href=TeldeLix.aspx?A=D5_5>邮件群发</a>");
				Response.Write("<li><a href=TeldeLix.aspx?A=MyCard>注册信息卡</a>");
				Response.Write("</ul>");
			}
			Response.Write("</td></tr></table>");
		}

		/***********************************/
		private void D2_2()	//创建SQL数据表：选择
		/***********************************/
		{
			GetPower1();
			Banner_Admin();
			// The array holds id,name pairs. The ids, not the table names, are posted as Sel, and
			// they are not contiguous.
			string[] T = "1,P_QZ_B1,2,P_QZ_B2,3,P_QZ_B3,4,P_QZ_B4,5,P_QZ_B5_0,6,P_QZ_B12,7,P_QZ_B7,8,P_QZ_B8,9,P_QZ_B9,10,P_QZ_B10,11,P_QZ_B11,12,P_QZ_MB,13,P_QZ_S1,14,P_QZ_U1,15,P_QZ_U1_1,17,P_QZ_U3,18,P_QZ_U4,19,P_QZ_U5,20,P_QZ_U6,21,P_QZ_U7,22,P_QZ_U8,23,P_QZ_U9,24,P_QZ_BT1,25,P_QZ_W1,26,P_QZ_W2,27,P_QZ_FTP,29,P_QZ_B13,30,P_QZ_B14,31,P_QZ_B15,32,P_QZ_SJ,33,P_QZ_PB1,34,P_QZ_PB2,35,P_QZ_Count,36,P_QZ_Count1,37,P_QZ_Count2,38,P_QZ_PB3,39,P_QZ_PB4,40,P_QZ_N1,41,P_QZ_N2,42,P_QZ_N5,43,P_QZ_N9,44,P_QZ_AD1,45,P_QZ_AD2".Split(',');
			Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：创建SQL数据表</td></tr></table>");
			Response.Write("<form name=L method=post action='TeldeLix.aspx' target=temp><input type=hidden name=A value='D2_2_4'><table width=100% bgcolor=#ffffff><tr>");
			for (int i = 0; i < T.Length; i += 2)
			{
				Response.Write("<td><input type=checkbox name=Sel value='" + T[i] + "'>" + T[i + 1] + "</td>");
				// The loop steps by 2, so i=10 is the sixth pair, and each row closes after six
				// checkboxes (i=10, 22, 34…).
				if (i % 12 == 10) Response.Write("</tr><tr>");
			}
			Response.Write("</tr><tr><td colspan=6 align=center><input type=submit value=' 创 建 '></td></tr></table></form>");
			// The form targets this iframe, so the creation result shows without leaving the
			// selector.
			Response.Write("<iframe name=temp src=temp.aspx width=620 height=220 frameborder=0></iframe>");
		}

		/***********************************/
		private void D3_1()	//分类的创建与管理
		/***********************************/
		{
			string B1_5 = pnx.ckw2("B1_5");
			// An empty B1_5 defaults to the forum tree.
			if (B1_5 == "") B1_5 = "B";
			Banner_Admin();
			// The banner is written before the permission check, so a refused user sees it above
			// the redirect script.
			AdminNB(B1_5);
			pnx.JsCo();pnx.JsIs();pnx.JsCk();
			// X toggles the row group j and swaps its line image between open and closed.
			Response.Write("<script>function X(j){x='if('+j+'.style.display==\"none\"){'+j+'.style.display=\"\";document.images.P'+j+'.src=\"admin/img/line_0.gif\";}else{'+j+'.style.display=\"none\";document.images.P'+j+'.src=\"admin/img/line_2.gif\";}';eval(x);}</script>");
			// NBC hides every category group except ID2. A try around each id skips ids with no
			// matching element.
			Response.Write("<script>function NBC(ID2){NB_ID=new Array(" + pnx.NB_All_ID(B1_5) + ");for(i=0;i<NB_ID.length;i++){ID=NB_ID[i];try{if(ID!=ID2){eval('T'+ID+'.style.display=\"none\";document.images.PT'+ID+'.src=\"admin/img/line_2.gif\"');}}catch(e){}}}</script>");
			Response.Write("<style>.nb_tr{background-color:#f0f0f0}.nb_trm{background-color:#f0f0ff}.IL1,.IL3{display:inline-block;width:50px;background-color:#ddd}.IL2{display:inline-block;width:500px}.IL4,.IL5{display:inline-block;width:50px;text-align:center}</style>");
			Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：分类的创建与管理（<a href=TeldeLix.aspx?A=D3_1&B1_5=B>论坛</a> | <a href=TeldeLix.aspx?A=D3_1&B1_5=N>新闻</a> | <a href=TeldeLix.aspx?A=D3_1&B1_5=PB>评分</a>）</td></tr></table>");
			Response.Write("<table width=100% bgcolor=#ffffff><tr align=right><td class=ad><a href=javascript:CO('Set_1')><b>添加新分类</b></a></td></tr></table>");
			Response.Write("<form name=L method=post action='TeldeLix.aspx'><table width=100% ID=Set_1 bgcolor=#ffffff>");
			Response.Write("<tr><td align=right>分类名称：</td><td><input name=B1_1 size=20> ( 20个字符以内 )</td></tr>");
			Response.Write("<tr><td align=right>分类排序：</td><td><input name=B1_2 value=1 size=4> ( 值越小排列越前。 )</td></tr>");
			Response.Write("<tr><td align=right>首页显示：</td><td><input type=radio name=B1_3 value='Y' checked>显示 <input type=radio name=B1_3 value='N'>隐藏</td></tr>");
			Response.Write("<tr><td align=right>开/关：</td><td><input type=radio name=B1_4 value='Y' checked>开放 <input type=radio name=B1_4 value='N'>关闭</td></tr>");
			Response.Write("<tr><td colspan=2 align=center><input type=hidden name=B1_5 value='" + B1_5 + "'><input type=hidden name=A value='D3_1_1'><input type=submit value=' 添 加 '></td></tr></table></form>");

			// The hidden forms R and RR are filled and submitted by LookA, LookD, UnLock, pxU, pxD
			// and LookYN below.
			Response.Write("<form name=R method=post action='TeldeLix.aspx'><input type=hidden name=B1_5 value='" + B1_5 + "'><input type=hidden name=A value='D3_1_Look'><input type=hidden name=Sel value=''></form>");
			Response.Write("<form name=RR method=post action='TeldeLix.aspx'><input type=hidden name=B1_5 value='" + B1_5 + "'><input type=hidden name=B1_ID value=''><input type=hidden name=A value=''><input type=hidden name=Sel value=''><input type=hidden name=DB value=''></form>");
			Response.Write("<div align=center>--== 类 别 列 表  ==-- <a href=javascript:LookA()>展开</a> | <a href=javascript:LookD()>收起</a> | <a href=javascript:UnLock()>解锁</a></div>");
			Response.Write("<form name=Reg method=post action='TeldeLix.aspx' onsubmit=return(Ck2())><input type=hidden name=A value='D3_1_2'><input type=hidden name=B1_5 value='" + B1_5 + "'>");

			string Menu = "";
			// The expand state comes from the session; an empty Menu leaves it at the default.
			if (Session["LookBBS_NB"] != null) { Menu = Session["LookBBS_NB"].ToString(); }
			string strSQL = "select * from P_QZ_B1 where SubID=0 and B1_5='" + SqlString(B1_5) + "' order by B1_2";
			// A locked category replaces the top-level query with just that row, and Menu "A"
			// shows it expanded.
			if (Session["LockBBS_NB"] != null) { strSQL = "select * from P_QZ_B1 where B1_ID=" + SqlId(Session["LockBBS_NB"].ToString()) + " and B1_5='" + SqlString(B1_5) + "'"; Menu = "A"; }
			// Only "0" and "1" draw the tree; any other SelSQL value writes no list.
			switch (pnx.SelSQL())
			{
				case "0":
					D3_1_SQL(strSQL, Menu, B1_5);
					break;
				case "1":
					D3_1_MDB(strSQL, Menu, B1_5);
					break;
			}
			Response.Write("<hr><select name=Sel><option value=''>选择操作</option><option value='Edit'>修改</option><option value='Sub'>添加子类</option><option value='Move'>移动</option><option value='Del'>删除</option><option value='Lock'>锁定</option><option value='Tools'>高级功能</option><option value='INT'>整理</option><option value='Lost'>收集</option></select> <input type=submit value=' 执 行 '></form>");
			Response.Write("<script>");
			// At least one checked B1_ID is required unless the action is Lost. Del and Lost also
			// ask for confirmation.
			Response.Write("function Ck2(){n=Reg.elements.length;S=0;for(i=0;i<n;i++){if(Reg.elements[i].name=='B1_ID'&&Reg.elements[i].checked==true){S++;}}if(S<1&&Reg.Sel.value!='Lost'){alert('请选择分类！');return false;}if(Reg.Sel.value==''){alert('请选择一个要操作的功能！');return false;}if(Reg.Sel.value=='Del'||Reg.Sel.value=='Lost'){return IS('真的要执行吗？');}}");
			Response.Write("function UnLock(){document.R.Sel.value='UnLock';document.R.submit();}");
			Response.Write("function LookA(){document.R.Sel.value='A';document.R.submit();}");
			Response.Write("function LookD(){document.R.Sel.value='D';document.R.submit();}");
			Response.Write("function pxU(B1_ID){document.RR.A.value='D3_1_5';document.RR.B1_ID.value=B1_ID;document.RR.submit();}");
			Response.Write("function pxD(B1_ID){document.RR.A.value='D3_1_6';document.RR.B1_ID.value=B1_ID;document.RR.submit();}");
			// LookYN reuses RR for any target action, with YN as Sel and DB as the extra value.
			Response.Write("function LookYN(B1_ID,YN,URL,DB){document.RR.A.value=URL;document.RR.DB.value=DB;document.RR.Sel.value=YN;document.RR.B1_ID.value=B1_ID;document.RR.submit();}");
			Response.Write("</script>");
		}

		/***********************************/
		private void D3_1_Sub(string B1_ID,string B1_5)	//添加子类
		/***********************************/
		{
			Banner_Admin();
			AdminNB(B1_5);
			pnx.JsCk();
			Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：添加子类（上级：" + pnx.NB_Get(B1_5, SqlId(B1_ID), "B1_1") + "）</td></tr></table>");
			Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ck())><table width=100% bgcolor=#ffffff>");
			Response.Write("<tr><td align=right>分类名称：</td><td><input name=B1_1 size=20> ( 20个字符以内 )</td></tr>");
			Response.Write("<tr><td align=right>分类排序：</td><td><input name=B1_2 value=1 size=4> ( 值越小排列越前。 )</td></tr>");
			Response.Write("<tr><td align=right>首页显示：</td><td><input type=radio name=B1_3 value='Y' checked>显示 <input type=radio name=B1_3 value='N'>隐藏</td></tr>");
			Response.Write("<tr><td align=right>开/关：</td><td><input type=radio name=B1_4 value='Y' checked>开放 <input type=radio name=B1_4 value='N'>关闭</td></tr>");
			// The parent id travels as hidden B1_ID to action D3_1_7.
			Response.Write("<tr><td colspan=2 align=center><input type=hidden name=B1_5 value='" + HtmlAttr(B1_5) + "'><input type=hidden name=B1_ID value='" + SqlId(B1_ID) + "'><input type=hidden name=A value='D3_1_7'><input type=submit value=' 添 加 '></td></tr></table></form>");
			// Submission stops when either the name check or the numeric sort-order check returns
			// 0.
			Response.Write("<script>function ck(){if(CkTxt2(document.L.B1_1.value,'分类名称')==0){return false;}if(CkNum(document.L.B1_2.value,'分类排序')==0){return false;}}</script>");
		}
	}
}

/*
 * Serves the page that shows a user's point balance and converts points to and from three other
 * currencies (silver sand, gold sand and community coin) at configured rates. Page_Load fills the
 * license and user fields, then dispatches on belrinia.ck("A"): "D1_2" runs the conversion, and
 * anything else renders the display. D1_1 must call web_head first, because that sets MB_Menu,
 * which the body template then takes in. It ends with web_end, which closes the response. Both
 * D1_1 and D1_2 read the rates the same way, so a change to one must be mirrored in the other.
 */
using System;
using System.Text;
using AspxOS_Tools;


namespace AspxOS_YH
{
	/// <summary>
	/// 系统主类
	/// </summary>
	/// 名称：AspxOS_YH
	/// 描述：显示区页面入口程序。
	/// 日期：2006-4-24 16:15:23.
	public class AspxOS_YH : System.Web.UI.Page
	{
		pnx belrinia = new pnx();//系统函数集类.
		/// <summary>
		/// Taken at the start of Page_Load and handed to belrinia.End in web_end.
		/// </summary>
		DateTime BeginTime;

		string AspxOS_NO;//授权代号.
		/// <summary>
		/// Name, version and AspxOS_Reg are filled by reference from IsReg in Page_Load, while
		/// AspxOS_Chg is set directly there; all are passed to PowerBy in web_head.
		/// </summary>
		string AspxOS_Name;
		string AspxOS_Ver;
		string AspxOS_Chg;
		string AspxOS_Reg;

		string M1_1;//模块代号.
		/// <summary>
		/// Menu markup loaded in web_head and substituted into the body in D1_1; it stays null
		/// until web_head has run.
		/// </summary>
		string MB_Menu;

		string LoginName;//在线用户.
		/// <summary>
		/// Filled by reference from IsReg; nothing else in this class reads it.
		/// </summary>
		int AspxOS_Max;//最大人数.域内有效.

		private void Page_Load(object sender, System.EventArgs e)
		{
			//程序开始运行时间.
			BeginTime = DateTime.Now;

			//模块代号.
			M1_1 = "YH";

			//授权代号.演示版授权.以后根据自己公司的情况更改.
			AspxOS_NO = "1";
			AspxOS_Chg = "0";

			#region 授权.
			string UserLog = "";
			string SysLog = "";
			string SysCache = "";
			// evvitor() runs first, so the string handed in depends on the current minute; the
			// three log and cache strings only receive ref outputs and are not read afterward.
			belrinia.IsReg(evvitor(), AspxOS_NO,ref AspxOS_Name,ref AspxOS_Ver,ref AspxOS_Max,ref AspxOS_Reg,ref UserLog,ref SysLog,ref SysCache);
			#endregion

			#region 在线用户登录.
			// Every later user read or update in this class keys off this name.
			LoginName = belrinia.Cook_Read("p1");//这里又在系统入口页面产生了一个Cook.
			belrinia.User_Login_CK(LoginName);
			#endregion

			#region 调用方法.
			// Any value other than "D1_2", including "D1_1", renders the display page.
			switch(belrinia.ck("A"))
			{
				case "D1_1":D1_1();break;
				case "D1_2":D1_2();break;
				default:D1_1();break;
			}
			#endregion
		}


		#region 第一部分：显示代码区.

		#region web_head() 显示头部.
		/// <summary>
		/// 显示头部.
		/// </summary>
		/// <param name="M1_2">菜单代号.</param>
		void web_head(string M1_2)
		{
			//菜单部分.
			MB_Menu = belrinia.ReadMB(M1_1,"02","M1_5");

			// Stays empty unless css fills it by reference; it is then emitted as the client-side
			// variable url.
			string AspxOS_Url = "";
			Response.Write(belrinia.PowerBy(AspxOS_NO,AspxOS_Name,AspxOS_Ver,AspxOS_Chg,AspxOS_Reg));
			belrinia.css(M1_1, M1_2,ref AspxOS_Url);
			//验证码.
			belrinia.scriptValue("aspxos_user.aspx", LoginName);
			Response.Write("<script>url='"+AspxOS_Url+"'</script>");
		}
		#endregion

		#region web_end() 显示尾部.
		/// <summary>
		/// 显示尾部.
		/// </summary>
		void web_end()
		{
			Response.Write(belrinia.End(BeginTime));
			// Response.End stops the page, so nothing after web_end in a caller runs.
			Response.End();
		}
		#endregion

		/// <summary>
		/// 显示显示层.
		/// </summary>
		void D1_1()
		{
			// Must come first: it sets MB_Menu, which the body replace below inserts.
			web_head("1");
			//用户访问数量.
			belrinia.User_WZ(LoginName, M1_1, "1");

			string Set;
			// Default rate of 100 for each step, kept whenever the matching setting comes back as
			// an empty string.
			string shayin = "100";
			string jinsha = "100";
			string community = "100";

			string U1_16 = belrinia.User_Read(LoginName,  "U1_16");
			string U1_27 = belrinia.User_Read(LoginName,  "U1_27");
			string U1_28 = belrinia.User_Read(LoginName,  "U1_28");
			string U1_29 = belrinia.User_Read(LoginName,  "U1_29");

			//兑换率.
			Set = belrinia.GetSet("13_5_1");
			if (Set != ""){shayin = Set;}
			Set = belrinia.GetSet("13_6_1");
			if (Set != ""){jinsha = Set;}
			Set = belrinia.GetSet("13_7_1");
			if (Set != ""){community = Set;}

			string one_scale = shayin;
			// Rates compound: with the defaults, one silver costs 100 points, one gold 100*100 =
			// 10000 and one community coin 100*100*100 = 1000000.
			string two_scale = (Convert.ToInt32(shayin) * Convert.ToInt32(jinsha)).ToString();
			string three_scale = (Convert.ToInt32(shayin) * Convert.ToInt32(jinsha) * Convert.ToInt32(community)).ToString();
			

			#region web表示.

			#region 显示区主体.
			StringBuilder Code = new StringBuilder();
			Code.Append(belrinia.ReadMB(M1_1,"1","M1_5"));
			Code.Replace("<!--区公用代码-->",MB_Menu);
			Code.Replace("<!--银砂：积分-->",one_scale);
			Code.Replace("<!--金砂：积分-->",two_scale);
			Code.Replace("<!--社区币：积分-->",three_scale);

			// Balances are U1_16 points, U1_27 silver, U1_28 gold and U1_29 community coins,
			// matching the placeholders.
			Code.Replace("<!--积分-->",U1_16);
			Code.Replace("<!--银砂-->",U1_27);
			Code.Replace("<!--金砂-->",U1_28);
			Code.Replace("<!--社区币-->",U1_29);

			belrinia.JsCk();
			Response.Write(Code);
			//JavaScript.
			Response.Write("<script>");
			// The first three forms carry their rate in a Set field; the last three carry the
			// user's balance of the matching currency.
			Response.Write("a1=parseInt(document.L1.Set.value);");
			Response.Write("a2=parseInt(document.L2.Set.value);");
			Response.Write("a3=parseInt(document.L3.Set.value);");
			Response.Write("a4=parseInt(document.L4.U1_27.value);");
			Response.Write("a5=parseInt(document.L5.U1_28.value);");
			Response.Write("a6=parseInt(document.L6.U1_29.value);");
			// The points balance is written straight into the script, so max1 to max3 are how many
			// units the points can buy; with 25000 points and a rate of 10000, max2 is 2.
			Response.Write("b="+U1_16+";");
			Response.Write("max1=parseInt(b/a1);");
			Response.Write("max2=parseInt(b/a2);");
			Response.Write("max3=parseInt(b/a3);");
			Response.Write("max4=parseInt(a4);");
			Response.Write("max5=parseInt(a5);");
			Response.Write("max6=parseInt(a6);");
			

			// Each ckN checks its form's Y1_1 amount: CkTxt2 returning 0 stops submission, and the
			// amount must lie between 1 and maxN.
			Response.Write("function ck1()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L1.Y1_1.value,'兑换数')==0) {return false;}");
			Response.Write("max0=parseInt(L1.Y1_1.value);");
			Response.Write("if(max0>max1) {alert('你最多只能兑换'+max1+'！');return false;}");
			Response.Write("if(max0<1) {alert('兑换数不能小于1！');return false;}");
			Response.Write("}");

			Response.Write("function ck2()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L2.Y1_1.value,'兑换数')==0) {return false;}");
			Response.Write("max0=parseInt(L2.Y1_1.value);");
			Response.Write("if(max0>max2) {alert('你最多只能兑换'+max2+'！');return false;}");
			Response.Write("if(max0<1) {alert('兑换数不能小于1！');return false;}");
			Response.Write("}");

			Response.Write("function ck3()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L3.Y1_1.value,'兑换数')==0) {return false;}");
			Response.Write("max0=parseInt(L3.Y1_1.value);");
			Response.Write("if(max0>max3) {alert('你最多只能兑换'+max3+'！');return false;}");
			Response.Write("if(max0<1) {alert('兑换数不能小于1！');return false;}");
			Response.Write("}");

			Response.Write("function ck4()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L4.Y1_1.value,'兑换数')==0) {return false;}");
			Response.Write("max0=parseInt(L4.Y1_1.value);");
			Response.Write("if(max0>max4) {alert('你最多只能兑换'+max4+'！');return false;}");
			Response.Write("if(max0<1) {alert('兑换数不能小于1！');return false;}");
			Response.Write("}");

			Response.Write("function ck5()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L5.Y1_1.value,'兑换数')==0) {return false;}");
			Response.Write("max0=parseInt(L5.Y1_1.value);");
			Response.Write("if(max0>max5) {alert('你最多只能兑换'+max5+'！');return false;}");
			Response.Write("if(max0<1) {alert('兑换数不能小于1！');return false;}");
			Response.Write("}");

			Response.Write("function ck6()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L6.Y1_1.value,'兑换数')==0) {return false;}");
			Response.Write("max0=parseInt(L6.Y1_1.value);");
			Response.Write("if(max0>max6) {alert('你最多只能兑换'+max6+'！');return false;}");
			Response.Write("if(max0<1) {alert('兑换数不能小于1！');return false;}");
			Response.Write("}");

			// Each amount box starts filled with the largest allowed value.
			Response.Write("L1.Y1_1.value=max1;");
			Response.Write("L2.Y1_1.value=max2;");
			Response.Write("L3.Y1_1.value=max3;");
			Response.Write("L4.Y1_1.value=max4;");
			Response.Write("L5.Y1_1.value=max5;");
			Response.Write("L6.Y1_1.value=max6;");

			Response.Write("</script>");
			#endregion
			#endregion

			web_end();
		}

		void D1_2()
		{
			// Conversion needs a logged-in user; the message is passed to GoTo along with the
			// login page.
			if (belrinia.User_HY(LoginName, "") == "N") {belrinia.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");}

			string Sel = belrinia.cfw2("Sel");
			string Y1_1 = belrinia.cfw2("Y1_1");
			// Sel picks the conversion direction and Y1_1 the amount; both must be present.
			if (Y1_1 == "" || Sel == ""){belrinia.GoTo("AspxOS_YH.aspx","数据填写不正确！");}

			//修改在线及总用户数量.
			belrinia.User_Read2(LoginName);

			//兑换率.
			string Set;
			string shayin = "100";
			string jinsha = "100";
			string community = "100";
			//用户原有数量.
			int U1_16 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_16"));
			int U1_27 = Convert.ToInt32(belrinia.User_Read(LoginName,  "U1_27"));
			int U1_28 = Convert.ToInt32(belrinia.User_Read(LoginName,  "U1_28"));
			int U1_29 = Convert.ToInt32(belrinia.User_Read(LoginName,  "U1_29"));
			//兑换数量.
			int Y1_3 = Convert.ToInt32(Y1_1);
			if (Y1_3 < 1){belrinia.GoTo("AspxOS_YH.aspx","数据填写不正确！");}

			//兑换率.
			Set = belrinia.GetSet("13_5_1");
			if (Set != ""){shayin = Set;}
			Set = belrinia.GetSet("13_6_1");
			if (Set != ""){jinsha = Set;}
			Set = belrinia.GetSet("13_7_1");
			if (Set != ""){community = Set;}

			int one_scale = Convert.ToInt32(shayin);
			int two_scale = Convert.ToInt32(shayin) * Convert.ToInt32(jinsha);
			int three_scale = Convert.ToInt32(shayin) * Convert.ToInt32(jinsha) * Convert.ToInt32(community);

			// Cases 1 to 3 spend points to buy silver, gold or community coins; cases 4 to 6 sell
			// them back at the same rates. Any other Sel matches no case and reaches the final
			// GoTo.
			switch(Sel)
			{
				case "1":
					// checked makes an overflowing cost throw OverflowException instead of
					// wrapping to a small or negative number.
					int th1 = checked(Y1_3 * one_scale);
					if (th1 > U1_16) {belrinia.GoTo("AspxOS_YH.aspx","你没有这么多积分兑换！");}
					U1_16 = U1_16 - th1;
					U1_27 = checked(U1_27 + Y1_3);
					// Points and currency are written by two separate calls, points first.
					belrinia.User_Up(LoginName, "U1_16",U1_16);
					belrinia.User_Up(LoginName, "U1_27",U1_27);
					belrinia.GoTo("AspxOS_YH.aspx");
				break;

				case "2":
					// Example: buying 3 gold at the default rate gives th2 = 3 * 10000 = 30000,
					// refused when U1_16 is 25000.
					int th2 = checked(Y1_3 * two_scale);
					if (th2 > U1_16) {belrinia.GoTo("AspxOS_YH.aspx","你没有这么多积分兑换！");}
					U1_16 = U1_16 - th2;
					U1_28 = checked(U1_28 + Y1_3);
					belrinia.User_Up(LoginName, "U1_16",U1_16);
					belrinia.User_Up(LoginName, "U1_28",U1_28);
					belrinia.GoTo("AspxOS_YH.aspx");
				break;

				case "3":
					int th3 = checked(Y1_3 * three_scale);
					if (th3 > U1_16) {belrinia.GoTo("AspxOS_YH.aspx","你没有这么多积分况换！");}
					U1_16 = U1_16 - th3;
					U1_29 = checked(U1_29 + Y1_3);
					belrinia.User_Up(LoginName, "U1_16",U1_16);
					belrinia.User_Up(LoginName, "U1_29",U1_29);
					belrinia.GoTo("AspxOS_YH.aspx");
				break;
				
				// th1, th2 and th3 are declared in earlier sections, but C# scopes them to the
				// whole switch block, so these cases only assign them.
				case "4":
					if (Y1_3 > U1_27) {belrinia.GoTo("AspxOS_YH.aspx","你没有这么多银砂！");}
					// Selling checks the currency balance first, then points rise by amount times
					// rate; selling 2 silver at rate 100 adds 200 points.
					th1 = checked(Y1_3 * one_scale);
					U1_16 = checked(U1_16 + th1);
					U1_27 = U1_27 - Y1_3;
					belrinia.User_Up(LoginName, "U1_16",U1_16);
					belrinia.User_Up(LoginName, "U1_27",U1_27);
					belrinia.GoTo("AspxOS_YH.aspx");
				break;

				case "5":
					if (Y1_3 > U1_28) {belrinia.GoTo("AspxOS_YH.aspx","你没有这么多银砂！");}
					th2 = checked(Y1_3 * two_scale);
					U1_16 = checked(U1_16 + th2);
					U1_28 = U1_28 - Y1_3;
					belrinia.User_Up(LoginName, "U1_16",U1_16);
					belrinia.User_Up(LoginName, "U1_28",U1_28);
					belrinia.GoTo("AspxOS_YH.aspx");
				break;

				case "6":
					if (Y1_3 > U1_29) {belrinia.GoTo("AspxOS_YH.aspx","你没有这么多银砂！");}
					th3 = checked(Y1_3 * three_scale);
					U1_16 = checked(U1_16 + th3);
					U1_29 = U1_29 - Y1_3;
					belrinia.User_Up(LoginName, "U1_16",U1_16);
					belrinia.User_Up(LoginName, "U1_29",U1_29);
					belrinia.GoTo("AspxOS_YH.aspx");
				break;
			}

			belrinia.GoTo("AspxOS_YH.aspx");
		}
		#endregion

		#region 第二部分. 获取流水号.
		/// <summary>
		/// 获取流水号.
		/// </summary>
		/// <returns></returns>
		string evvitor()
		{
			// No is fixed at "1", which equals cs.ToString(), so the branch below runs with type
			// "2".
			string No = "1";//要输入返回类型.
			string year="",month="",day="",hour="",minute="",type="";

			int year_i=0,month_i=0,day_i=0,hour_i=0,minute_i=0;

			int cf=3;//层数.
			int ff=30;//方幂

			//自定义常量,不能作为变量使用．
			const int cs = 1;

			string No_Val="";

			//取当前日期.
			//---------------------------------------------------------------------------------
			if (No == cs.ToString())
			{
				switch(No)
				{
					case "0":type=(cs+1).ToString();break;//用于测试模式,激活下一条case代码.
					case "1":type=(cs+1).ToString();break;
					case "2":type=(cs+2).ToString();break;
					case "3":type=(cs+3).ToString();break;
					case "4":type=(cs+4).ToString();break;
					case "5":type=(cs+5).ToString();break;
				}

				//直接跳出.
				if (type == "4"){No_Val = year + "-" + month + "-" + day;return No_Val;}

				// The type "2" branch below overwrites these padded values with unpadded ones, so
				// month 4, day 5, hour 9 and minute 7 contribute "4", "5", "9" and "7".
				if(month_i<10){month = "0" + month_i.ToString();}
				if(day_i<10){day = "0" + day_i.ToString();}
				if(hour_i<10){hour = "0" + hour_i.ToString();}
				if(minute_i<10){minute="0" + minute_i.ToString();}


				//配置显示格式：1-年月日,2-完整格式,3-时分,4-年月日时分
				if(type=="1"){ No_Val = year + month + day;}
				if(type=="3"){ No_Val = hour + ":" + minute;}
				if(type=="2")
				{
					DateTime dt = DateTime.Now;
					year_i = dt.Year;
					month_i = dt.Month;
					day_i = dt.Day;
					hour_i = dt.Hour;
					minute_i = dt.Minute;
					year = year_i.ToString();
					month = month_i.ToString();
					day = day_i.ToString();
					hour = hour_i.ToString();
					minute = minute_i.ToString();
					
					No_Val = year + month + day + hour + minute;//亦可加入秒！
				}

			}
			//---------------------------------------------------------------------------------
			//打乱排列顺序，如果不打乱，只自增不就行了？
			No = No_Val;
			int i = 0;
			StringBuilder cengKeep = new StringBuilder();
            for (i=0; i< No.Length; i++)
            {
                // A char plus an int gives an int, so each character code plus 3 plus its index is
                // appended as a number: "20" becomes "53-52".
                cengKeep.Append(No[i]+cf+i).Append("-");
			}
			// TrimEnd drops the trailing separator, and setting Length to 0 clears the builder for
			// reuse.
			No = cengKeep.ToString().TrimEnd(new char[]{'-'});//四层.
			cengKeep.Length = 0;

            for (i=0; i< No.Length; i++)
            {
                // The second pass walks the first result's characters, hyphens included, adding 30
                // plus the index: "53-52" becomes "83-82-77-86-84".
                cengKeep.Append(No[i]+ff+i).Append("-");
			}
			No = cengKeep.ToString().TrimEnd(new char[]{'-'});//四层.
			cengKeep.Length = 0;
			return No;
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Hooks Page_Load to the Load event before the base initialisation runs.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}

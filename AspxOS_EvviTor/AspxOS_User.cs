/*
 * Serves one page whose member-area features are all chosen by the action code "A": registration,
 * login and logout, own and other profiles, daily point claims, password change and reset, in-site
 * mail, bookmarks with categories, contacts, notes, friends, online lists, a cached ranking widget
 * and an ad widget. Page_Load fills the shared fields (start time, region code "U", license
 * values, current name) and hands control to exactly one handler. Page handlers call web_head,
 * which also sets MB_Menu, then write a pnx.ReadMB template with its <!--...--> placeholders
 * replaced, and finish with web_end, which ends the response. Form handlers write to the database
 * and pass a target URL to pnx.GoTo. Most database lists have a SqlClient method and an OleDb
 * twin, picked by pnx.SelSQL returning "0" or "1".
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;


namespace AspxOS_EvviTor
{
    /// <summary>
    /// Derives from Page directly and uses no server controls: every byte of output goes through
    /// Response.Write, so the handlers produce the HTML and script and end the response themselves.
    /// </summary>
    public class AspxOS_User : System.Web.UI.Page
    {
        /// <summary>
        /// Single helper instance shared by every handler in the request; nearly all template,
        /// user-field, settings and navigation calls go through it.
        /// </summary>
        AspxOS_Tools.pnx pnx = new AspxOS_Tools.pnx();
		/// <summary>
		/// Per-request state. BeginTime feeds the timing footer; the AspxOS_* values come back by
		/// ref from pnx.IsReg in Page_Load, and AspxOS_Reg with AspxOS_Max drive the user cap in
		/// D1_1_2. M1_1 is the region code for every template and location call. MB_Menu is set
		/// only in web_head, so a handler must call web_head before substituting it.
		/// </summary>
		DateTime BeginTime;string AspxOS_NO,AspxOS_Name,AspxOS_Ver,AspxOS_Chg,AspxOS_Reg,M1_1,MB_Menu,LoginName;int AspxOS_Max;
        /// <summary>
        /// 面向系列一号机制数据操作系统 2006-04-18
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Taken before any handler runs, so the footer written by web_end measures the whole
            // request.
            BeginTime = System.DateTime.Now;
            // Passed as the first argument of every ReadMB, css, User_WZ and PageEnd call in this
            // class, so all templates here come from region "U".
            M1_1 = "U";//大区辨别码。
            // AspxOS_NO identifies this module to pnx.IsReg and pnx.PowerBy; AspxOS_Chg is only
            // handed on to PowerBy.
            AspxOS_NO = "1";
            AspxOS_Chg = "2";
            string AspxOS_Web="";
            string AspxOS_KeyWord="";
            string AspxOS_Description="";
            // Fills name, version, user limit, registration flag and three site strings by ref;
            // the first argument is the minute-based token from evvitor.
            pnx.IsReg(evvitor(), AspxOS_NO, ref AspxOS_Name, ref AspxOS_Ver, ref AspxOS_Max, ref AspxOS_Reg,ref AspxOS_Web,ref AspxOS_KeyWord,ref AspxOS_Description);
            // LoginName is the value pnx.Cook_Read gives for "p1" and can be empty for a guest;
            // most handlers check it again through pnx.User_HY before touching member data.
            LoginName = pnx.Cook_Read("p1");
            pnx.User_Login_CK(LoginName);
            // The action code. Each case below runs one handler and returns; a code not listed,
            // including an empty one, falls through to the login form.
            string A = pnx.ck("A");
            switch(A)
            {
                case "GetEmail":
                    GetEmail();
                    return;
                case "LookUser":
                    LookUser();
                    return;
                // Plain LookOnline and LookOnline_Reg both list registered users; only
                // LookOnline_Guest lists guests.
                case "LookOnline":
                    LookOnline("Reg");
                    return;
                case "LookOnline_Reg":
                    LookOnline("Reg");
                    return;
                case "LookOnline_Guest":
                    LookOnline("Guest");
                    return;
                case "D2_1":
                    D2_1();
                    return;
                case "D2_2":
                    D2_2();
                    return;
                case "D1_1":
                    D1_1();
                    return;
                case "D1_1_1":
                    D1_1_1();
                    return;
                case "D1_1_2":
                    D1_1_2();
                    return;
                case "D1_1_3":
                    D1_1_3();
                    return;
                case "D1_1_4":
                    D1_1_4();
                    return;
                case "D1_1_5":
                    D1_1_5();
                    return;
                case "D1_1_6":
                    D1_1_6();
                    return;
                case "D1_1_7":
                    D1_1_7();
                    return;
                case "D1_2":
                    D1_2();
                    return;
                case "D1_2_1":
                    D1_2_1();
                    return;
                case "D1_3":
                    D1_3();
                    return;
                case "D1_3_1":
                    D1_3_1();
                    return;
                case "D1_3_2":
                    D1_3_2();
                    return;
                case "D1_3_3":
                    D1_3_3();
                    return;
                case "D1_3_4":
                    D1_3_4();
                    return;
                case "D1_4":
                    D1_4();
                    return;
                case "D1_4_1":
                    D1_4_1();
                    return;
                case "D1_4_2":
                    D1_4_2();
                    return;
                case "D1_4_3":
                    D1_4_3();
                    return;
                case "D1_4_4":
                    D1_4_4();
                    return;
                case "D1_4_6":
                    D1_4_6();
                    return;
                case "D1_4_7":
                    D1_4_7();
                    return;
                case "D1_4_8":
                    D1_4_8();
                    return;
                case "D1_5":
                    D1_5();
                    return;
                case "D1_5_1":
                    D1_5_1();
                    return;
                case "D1_5_2":
                    D1_5_2();
                    return;
                case "D1_5_3":
                    D1_5_3();
                    return;
                case "D1_5_4":
                    D1_5_4();
                    return;
                case "D1_5_5":
                    D1_5_5();
                    return;
                case "D1_5_6":
                    D1_5_6();
                    return;
                case "D1_6":
                    D1_6();
                    return;
                case "D1_6_1":
                    D1_6_1();
                    return;
                case "D1_6_3":
                    D1_6_3();
                    return;
                case "D1_6_4":
                    D1_6_4();
                    return;
                case "D1_6_5":
                    D1_6_5();
                    return;
                case "D1_7":
                    D1_7();
                    return;
                case "D1_7_1":
                    D1_7_1();
                    return;
                case "D1_7_2":
                    D1_7_2();
                    return;
                case "D1_7_3":
                    D1_7_3();
                    return;
                case "D1_7_4":
                    D1_7_4();
                    return;
                case "D1_7_5":
                    D1_7_5();
                    return;
                case "D1_8":
                    D1_8();
                    return;
                case "D2_3":
                    D2_3();
                    return;
            }
            // Default action when no case matched: show the login form.
            D1_1_4();

        }
        //*************************************************************************
        private void web_head(string M1_2)
        {
			// Template "02" of the region is the menu block that every page substitutes for
			// <!--区公用代码-->.
			MB_Menu = pnx.ReadMB(M1_1,"02","M1_5");
			string PageName="";
			
			Response.Write(pnx.PowerBy(AspxOS_NO,AspxOS_Name,AspxOS_Ver,AspxOS_Chg,AspxOS_Reg));
			// PageName comes back by ref and is written below as the client-side variable url.
			pnx.css(M1_1,M1_2,ref PageName);
			pnx.scriptValue("aspxos_user.aspx",LoginName);
			Response.Write("<script>url='"+PageName+"'</script>");
            
        }
        /// <summary>
        /// Closes every rendered page. Callers depend on it never returning normally: in ASP.NET
        /// Response.End raises ThreadAbortException, so statements after a web_end call do not run.
        /// </summary>
        private void web_end()
        {
			// pnx.End receives the start time taken in Page_Load, so the footer covers the whole
			// request.
			Response.Write(pnx.End(BeginTime));
			Response.End();// 禁止此方法后面的一切操作
        }
		//*************************************************************************
        private void D1_1()
        {
			web_head("1");
			pnx.User_WZ(LoginName,M1_1,"1");
			
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();
            
			HTM.Append(pnx.ReadMB(M1_1,"1","M1_5"));
			Response.Write(HTM.Replace("<!--区公用代码-->",MB_Menu));
			
			web_end();
        }
        //*************************************************************************
        private void D1_1_1()
        {
			web_head("2");
			pnx.User_WZ(LoginName,M1_1,"2");

            // Written before the validator script, which calls CkTxt, CkTxt2, GetLen and CkEmail.
            pnx.JsCk();
			
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();
			System.Text.StringBuilder HTM2 = new System.Text.StringBuilder();
			HTM.Append(pnx.ReadMB(M1_1,"2","M1_5"));
			HTM2.Append(pnx.ReadMB(M1_1,"2A","M1_5"));
			// A zero-size frame named temp; the reply written by D1_1_2 addresses parent.document
			// and window.top, which fits a reply loaded inside a child frame like this one.
			Response.Write("<iframe name=temp taret=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=0 height=0 frameborder=0></iframe>");

            // The hour is text from "0" to "23" and is tested for membership in the GetSet "1"
            // value by pnx.IsIN.
            string Hour=System.DateTime.Now.Hour.ToString();//取得当前时间
			string SetIN=pnx.GetSet("1");//设置区间授权时间。
			// Inside that value, template "2A" is shown with the range placed in <!--时间范围--> and
			// no validator; otherwise template "2" and its validator are written.
			if (pnx.IsIN(Hour,SetIN)=="Y")
			{
				Response.Write(HTM2.Replace("<!--时间范围-->",SetIN).Replace("<!--区公用代码-->",MB_Menu));
			}
			else
			{
			
				Response.Write(HTM.Replace("<!--区公用代码-->",MB_Menu));
				// Validator order: account present and passing CkTxt, at least 3 by GetLen;
				// password present and at least 4; confirmation equal to it; e-mail present and
				// passing CkEmail. Each failure selects the field and returns false so the form is
				// not sent.
				Response.Write("<script>function ck()");
				Response.Write("{");
				Response.Write("if(CkTxt2(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
				Response.Write("if(CkTxt(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
				Response.Write("if(GetLen(document.L.LoginName.value)<3){document.L.LoginName.select(); alert('登陆帐号太短，最少要3个字以上');return false;}");
				Response.Write("if(CkTxt2(document.L.LoginPwd.value,'登陆密码')==0) {document.L.LoginPwd.select(); return false;}");
				Response.Write("if(GetLen(document.L.LoginPwd.value)<4){document.L.LoginPwd.select(); alert('登陆密码太短，最少要4个字以上');return false;}");
				Response.Write("if(CkTxt2(document.L.LoginPwd2.value,'确认登陆密码')==0) {document.L.LoginPwd2.select(); return false;}");
				Response.Write("if(document.L.LoginPwd.value!=document.L.LoginPwd2.value){document.L.LoginPwd2.select(); alert('两次输入密码不相同');return false;}");
				Response.Write("if(CkTxt2(document.L.EMail.value,'电子邮箱地址')==0){document.L.EMail.select(); return false;}");
				Response.Write("if(CkEmail(document.L.EMail.value,'电子邮箱地址')==0){document.L.EMail.select(); return false;}");
				Response.Write("}</script>");


            }
			
			// Saves the session ID under Temp_ID; it has to come before web_end, since nothing
			// after that runs.
			Session["Temp_ID"]=Session.SessionID;

			web_end();

        }
        //************
        private void D1_1_2()
        {
            // One-argument IsReg overload, given a fresh evvitor token.
            pnx.IsReg(evvitor());

            // Where the browser goes after success; D1_1_3, the own-profile page, when nothing is
            // given.
            string GoToBack=pnx.ckw("pnx.GoToBack");
			if(GoToBack==""){GoToBack="AspxOS_User.aspx?A=D1_1_3";}

            //新用户总数。
            int curMax;
			// The cap applies only when pnx.SelSQL is "0" (the SqlClient database) and AspxOS_Reg
			// is "N". The test is count > AspxOS_Max, so with a limit of 100 a site holding
			// exactly 100 users still accepts the 101st, and only attempts after that are refused.
			if(pnx.SelSQL()=="0")
			{
                curMax=0;
                if(AspxOS_Reg=="N")
                {
                    string SQL="select count(U1_ID) as c from P_QZ_U1";
                    curMax=Convert.ToInt32(pnx.GetMaxDB(SQL));
                    if(curMax>AspxOS_Max)
                    {
                        Response.Write("<script>alert('对不起！免费版最大用户数为"+AspxOS_Max+"，现总数已超过最大值。\\n\\n请购买正式版，作者联系地址：http://www.vendor.example')</script>");
                        Response.Write("<script>window.top.location.href='http://www.vendor.example';</script>");
                        // Ends the reply before User_Reg is called, so no account is created.
                        Response.End();
                    }
                }
            }

			
            // Every outcome below writes into this one script element, which is closed after the
            // switch; a User_Reg result not listed leaves it empty.
            Response.Write("<script>");
            						
			// User_Reg returns a code: LoginName for a protected name, CName2 for a banned word in
			// the phone field, Email or CName3 for an e-mail or phone already in use, LoginName2
			// for a taken account, Y for success. Each failure alerts and selects the matching
			// field in the parent document.
			switch (pnx.User_Reg(evvitor())) 
            {
				case "LoginName":
					Response.Write("alert('注册失败！登陆帐号属于系统保护帐号，不接受外部注册！');parent.document.all.L.LoginName.select();");
					break;
				case "CName2":
					Response.Write("alert('注册失败！手机号中含有系统禁用词！');parent.document.all.L.CName.select();");
					break;
				case "Email":
					Response.Write("alert('注册失败！Email已经有人使用了！');parent.document.all.L.EMail.select();");
					break;
				case "CName3":
					Response.Write("alert('注册失败！手机号已经有人使用了！');parent.document.all.L.CName.select();");
					break;
				case "LoginName2":
					Response.Write("alert('注册失败！登陆帐号已经有人使用了！');parent.document.all.L.LoginName.select();");
					break;
					
				case "Y":
					// Records the new name through B14_Up under key "0"; LookOnline shows
					// B14_Read("0","B14_2") as the newest member, and B13 key "4" below is its
					// member total.
					pnx.B14_Up("0",pnx.GL_Login(pnx.cf("LoginName")));
                    // 更新
                    pnx.B13_Up("4",pnx.GetMaxDB("select count(*) as c from P_QZ_U1"));
                    //缓存更新
					Application.Remove("OnLineTime");
					Application.Remove("NewUser");
					Application.Remove("MaxUser");
					// window.top is navigated, not the frame, so the whole page moves to GoToBack.
					Response.Write("alert('恭喜你！注册成功！');window.top.location.href='"+GoToBack+"';");
					break;
			}
			Response.Write("</script>");

			// Ends without web_end: this reply is script only, with no head or footer.
			Response.End();
        }
        //*************************************************************************
        private void D1_1_3()
        {
        
			web_head("4");
			pnx.User_WZ(LoginName,M1_1,"4");
			
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();
			HTM.Append(pnx.ReadMB(M1_1,"4","M1_5"));
			

			string U1_1T=pnx.Cook_Read("p2");//取得加密后的用户帐号。
			
			// Only an exact "N" from User_HY sends the visitor to the login form here.
			if(pnx.User_HY(LoginName,"")=="N")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}

			string U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_20,U1_21,U1_22,U1_24,U1_25,U1_27,U1_28,U1_29,U1_30,U1_31,U1_32,U1_33,U1_34;

			// One pnx.User_Read call per column; the columns U1_2 to U1_34 feed the template
			// placeholders further down.
			U1_2=pnx.User_Read(LoginName,"U1_2");
			U1_3=pnx.User_Read(LoginName,"U1_3");
			U1_4=pnx.User_Read(LoginName,"U1_4");
			U1_5=pnx.User_Read(LoginName,"U1_5");
			U1_6=pnx.User_Read(LoginName,"U1_6");
			U1_7=pnx.User_Read(LoginName,"U1_7");
			U1_8=pnx.User_Read(LoginName,"U1_8");
			U1_9=pnx.User_Read(LoginName,"U1_9");
			U1_10=pnx.User_Read(LoginName,"U1_10");
			U1_11=pnx.User_Read(LoginName,"U1_11");

			// Replaces the raw signature with the User_U1_11ubb form, which is what <!--签名-->
			// receives.
			U1_11=pnx.User_U1_11ubb(LoginName);
			
			U1_12=pnx.User_Read(LoginName,"U1_12");
			U1_13=pnx.User_Read(LoginName,"U1_13");
			U1_14=pnx.User_Read(LoginName,"U1_14");
			U1_15=pnx.User_Read(LoginName,"U1_15");
			U1_16=pnx.User_Read(LoginName,"U1_16");
			U1_17=pnx.User_Read(LoginName,"U1_17");
			U1_18=pnx.User_Read(LoginName,"U1_18");
			U1_19=pnx.User_Read(LoginName,"U1_19");
			U1_20=pnx.User_Read(LoginName,"U1_20");
			U1_21=pnx.User_Read(LoginName,"U1_21");
			U1_22=pnx.User_Read(LoginName,"U1_22");
			U1_24=pnx.User_Read(LoginName,"U1_24");
			U1_25=pnx.User_Read(LoginName,"U1_25");
			// U1_26 is the point pool. Convert.ToInt32 throws FormatException on empty or
			// non-numeric text, so the stored value must be an integer string.
			int GameScore=Convert.ToInt32(pnx.User_Read(LoginName,"U1_26"));
			U1_27=pnx.User_Read(LoginName,"U1_27");
			U1_28=pnx.User_Read(LoginName,"U1_28");
			U1_29=pnx.User_Read(LoginName,"U1_29");
			U1_30=pnx.User_Read(LoginName,"U1_30");
			U1_31=pnx.User_Read(LoginName,"U1_31");
			U1_32=pnx.User_Read(LoginName,"U1_32");
			U1_33=pnx.User_Read(LoginName,"U1_33");
			U1_34=pnx.User_Read(LoginName,"U1_34");
			
			
			string U1_21T;
			// Avatar markup built from U1_10, U1_20, U1_21 and U1_22, the same four fields the
			// edit form D1_2 works with.
			U1_21T=pnx.User_Face(U1_10,U1_20,U1_21,U1_22);
			int Time;//Time；相距时间
			int Next;//Next；下次活动时间
			int Num=0;//Num：正在循环下标
			int EFF=0;//EFF：下一次等级
			int NextEFF=0;//NextEFF：下一次等级时间
			// The returned level drives Num and the title lookup; EFF and NextEFF come back by ref
			// for the two score placeholders.
			Num=pnx.User_Lev(LoginName,ref EFF,ref NextEFF);
			
			DateTime NowTime = System.DateTime.Now;
			// U1_25 is the time of the last claim; when empty it is treated as exactly one day
			// ago, which makes Time come out at 0 and shows the claim button at once.
			if (U1_25=="") {U1_25=NowTime.AddDays(-1).ToString();}
			DateTime LastTime=Convert.ToDateTime(U1_25);
			TimeSpan Tsp = NowTime-LastTime;
			//只能换算为总的分钟数
			Time=(int)Tsp.TotalMinutes;
			// Time is what is left of a 1440-minute window starting at U1_25: a claim 600 minutes
			// ago leaves 840, one 1500 minutes ago gives -60 and the button.
			Time=1440-Time;//换算为今日距离24点相距分钟
			// GameSum first holds the divisor text, "2" or the GetSet "9_8" value, and is reused
			// further down for the countdown text.
			string GameSum="2";
			if (pnx.GetSet("9_8")!="") {GameSum=pnx.GetSet("9_8");}
			// Claimable points: credit U1_19 times half the absolute GameSum, by integer division,
			// plus 100 per level. With U1_19 = 50, GameSum "4" and level 3 that is 50*2 + 300 =
			// 400. GameSum "3" halves to 1, and "1" halves to 0, leaving only the level bonus.
			Next=Convert.ToInt32(U1_19)*(Math.Abs(Convert.ToInt32(GameSum))/2)+100*Num;
			// Never more than the pool holds: a pool of 250 caps the 400 above to 250.
			if (Next>GameScore) {Next=GameScore;}

            HTM.Replace("<!--区公用代码-->",MB_Menu);
            HTM.Replace("<!--帐号-->",LoginName);
			HTM.Replace("<!--手机-->",U1_2);
			// Stored sex codes 1 and 2 become 男 and 女; any other value passes through unchanged.
			HTM.Replace("<!--性别-->",U1_9.Replace("1","男").Replace("2","女"));
			HTM.Replace("<!--邮箱-->",U1_5);
			HTM.Replace("<!--注册时间-->",U1_4);
			HTM.Replace("<!--上次活动时间-->",U1_6);
			HTM.Replace("<!--上次登陆IP-->",U1_7);
			// U1_8 is the hidden-login flag stored at login: Y shows 隐身, N shows 普通.
			HTM.Replace("<!--登陆方式-->",U1_8.Replace("Y","隐身").Replace("N","普通"));
			HTM.Replace("<!--联络方式1-->",U1_12);
			HTM.Replace("<!--联络方式2-->",U1_13);
			HTM.Replace("<!--发贴总数-->",U1_14);
			HTM.Replace("<!--精华总数-->",U1_15);
			HTM.Replace("<!--积分-->",U1_16);
			HTM.Replace("<!--专家分-->",U1_17);
			HTM.Replace("<!--被删贴数-->",U1_18);
			HTM.Replace("<!--信用值-->",U1_19);
			HTM.Replace("<!--头像-->",U1_21T);
			HTM.Replace("<!--签名-->",U1_11);
			HTM.Replace("<!--在线积分-->",U1_24);
			HTM.Replace("<!--积分池-->",GameScore.ToString());//积分池
			HTM.Replace("<!--银砂-->",U1_27);
			HTM.Replace("<!--金砂-->",U1_28);
			HTM.Replace("<!--总存款-->",U1_29);
			HTM.Replace("<!--冻结款-->",U1_30);
			HTM.Replace("<!--累计支出-->",U1_31);
			HTM.Replace("<!--等级分-->",EFF.ToString());
			HTM.Replace("<!--升级级分-->",NextEFF.ToString());
			HTM.Replace("<!--等级-->",Num.ToString());
			// The title depends on the level and on the B15_4 value of the group record named by
			// U1_34; B15_1 of the same record is shown as the group name.
			HTM.Replace("<!--等级称号-->",pnx.User_LevTxt(Num,pnx.B15_Read(U1_34,"B15_4")));
			HTM.Replace("<!--可转积分-->",Next.ToString());
			HTM.Replace("<!--组织帮派-->",pnx.B15_Read(U1_34,"B15_1"));
			

            
			// A positive Time shows the minutes left; zero or less shows a one-button form posting
			// A=D1_1_7, which repeats the same computation before paying anything.
			if (Time>0)
			{
				GameSum=Time.ToString()+"分钟";
				HTM.Replace("<!--时间距离-->",GameSum);
				
			}
			else
			{
				GameSum="<table cellspacing=0 cellpadding=0><form name=LZ method=post action='AspxOS_User.aspx'><tr><td><input type=submit value='领取积分' class=BTZH></td></tr><input type=hidden name=A value='D1_1_7'></form></table>";
				HTM.Replace("<!--时间距离-->",GameSum);
			}
			
			pnx.JsSetPicW("480");
			Response.Write(HTM);
			
			web_end();

        }
        /// <summary>
        /// Another member's profile, chosen by the LookUser value. Requires a login and reads the
        /// same fields as D1_1_3 for that name, but has no claim countdown, so &lt;!--可转积分--&gt;
        /// and &lt;!--时间距离--&gt; are not filled.
        /// </summary>
        private void LookUser()
        {
			web_head("4");
			pnx.User_WZ(LoginName,M1_1,"4");
			string HTM_SEL="";
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();
			string LookUser=pnx.ck("LookUser");

			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}

			// User_Power for right "A1" decides visibility: "N" means the viewer only sees what
			// the target allows.
			HTM_SEL=pnx.User_Power(LoginName,"A1","2");//这里一索引地址，登陆用户自然也就不限。
			HTM.Append(pnx.ReadMB(M1_1,"4","M1_5"));
			string U1_1,U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_20,U1_21,U1_22,U1_24,U1_25,U1_27,U1_28,U1_29,U1_30,U1_31,U1_32,U1_33,U1_34;
			U1_1=LookUser;
			U1_2=pnx.User_Read(U1_1,"U1_2");
			U1_3=pnx.User_Read(U1_1,"U1_3");
			U1_4=pnx.User_Read(U1_1,"U1_4");
			U1_5=pnx.User_Read(U1_1,"U1_5");
			U1_6=pnx.User_Read(U1_1,"U1_6");
			U1_7=pnx.User_Read(U1_1,"U1_7");
			U1_8=pnx.User_Read(U1_1,"U1_8");
			U1_9=pnx.User_Read(U1_1,"U1_9");
			U1_10=pnx.User_Read(U1_1,"U1_10");
			U1_11=pnx.User_Read(U1_1,"U1_11");
			U1_11=pnx.User_U1_11ubb(U1_1);
			U1_12=pnx.User_Read(U1_1,"U1_12");
			U1_13=pnx.User_Read(U1_1,"U1_13");
			U1_14=pnx.User_Read(U1_1,"U1_14");
			U1_15=pnx.User_Read(U1_1,"U1_15");
			U1_16=pnx.User_Read(U1_1,"U1_16");
			U1_17=pnx.User_Read(U1_1,"U1_17");
			U1_18=pnx.User_Read(U1_1,"U1_18");
			U1_19=pnx.User_Read(U1_1,"U1_19");
			U1_20=pnx.User_Read(U1_1,"U1_20");
			U1_21=pnx.User_Read(U1_1,"U1_21");
			U1_22=pnx.User_Read(U1_1,"U1_22");
			U1_24=pnx.User_Read(U1_1,"U1_24");
			U1_25=pnx.User_Read(U1_1,"U1_25");
			// Same integer requirement on U1_26 as on the own-profile page.
			int GameScore=Convert.ToInt32(pnx.User_Read(U1_1,"U1_26"));
			U1_27=pnx.User_Read(U1_1,"U1_27");
			U1_28=pnx.User_Read(U1_1,"U1_28");
			U1_29=pnx.User_Read(U1_1,"U1_29");
			U1_30=pnx.User_Read(U1_1,"U1_30");
			U1_31=pnx.User_Read(U1_1,"U1_31");
			U1_32=pnx.User_Read(U1_1,"U1_32");
			U1_33=pnx.User_Read(U1_1,"U1_33");
			U1_34=pnx.User_Read(U1_1,"U1_34");

			// A restricted viewer looking at someone else always loses the IP and the money fields
			// U1_27 to U1_31; phone, e-mail, sex and the two contact fields are hidden only when
			// their column number is in the target's U1_32 list. With U1_32 = "2,12" the phone and
			// first contact show 隐藏. Looking at oneself hides nothing.
			if ((HTM_SEL=="N")&&(LoginName!=U1_1)) 
			{
				U1_7="隐藏";
				U1_27="隐藏";
				U1_28="隐藏";
				U1_29="隐藏";
				U1_30="隐藏";
				U1_31="隐藏";
				if (pnx.IsIN("2",U1_32)=="Y") {U1_2="隐藏";}
				if (pnx.IsIN("5",U1_32)=="Y") {U1_5="隐藏";}
				if (pnx.IsIN("9",U1_32)=="Y") {U1_9="隐藏";}
				if (pnx.IsIN("12",U1_32)=="Y") {U1_12="隐藏";}
				if (pnx.IsIN("13",U1_32)=="Y") {U1_13="隐藏";}
			}
			string U1_21T=pnx.User_Face(U1_10,U1_20,U1_21,U1_22);
			int Num=0;
			int EFF=0;
			int NextEFF=0;
			Num=pnx.User_Lev(U1_1,ref EFF,ref NextEFF);

            HTM.Replace("<!--区公用代码-->",MB_Menu);
            HTM.Replace("<!--帐号-->",U1_1);
			HTM.Replace("<!--手机-->",U1_2);
			// Runs after the hiding step, so a hidden sex keeps the text 隐藏, untouched by the 1/2
			// mapping.
			HTM.Replace("<!--性别-->",U1_9.Replace("1","男").Replace("2","女"));
			HTM.Replace("<!--邮箱-->",U1_5);
			HTM.Replace("<!--注册时间-->",U1_4);
			HTM.Replace("<!--上次活动时间-->",U1_6);
			HTM.Replace("<!--上次登陆IP-->",U1_7);
			HTM.Replace("<!--登陆方式-->",U1_8.Replace("Y","隐身").Replace("N","普通"));
			HTM.Replace("<!--联络方式1-->",U1_12);
			HTM.Replace("<!--联络方式2-->",U1_13);
			HTM.Replace("<!--发贴总数-->",U1_14);
			HTM.Replace("<!--精华总数-->",U1_15);
			HTM.Replace("<!--积分-->",U1_16);
			HTM.Replace("<!--专家分-->",U1_17);
			HTM.Replace("<!--被删贴数-->",U1_18);
			HTM.Replace("<!--信用值-->",U1_19);
			HTM.Replace("<!--头像-->",U1_21T);
			HTM.Replace("<!--签名-->",U1_11);
			HTM.Replace("<!--在线积分-->",U1_24);
			HTM.Replace("<!--积分池-->",GameScore.ToString());//积分池
			HTM.Replace("<!--银砂-->",U1_27);
			HTM.Replace("<!--金砂-->",U1_28);
			HTM.Replace("<!--总存款-->",U1_29);
			HTM.Replace("<!--冻结款-->",U1_30);
			HTM.Replace("<!--累计支出-->",U1_31);
			HTM.Replace("<!--等级分-->",EFF.ToString());
			HTM.Replace("<!--升级级分-->",NextEFF.ToString());
			HTM.Replace("<!--等级-->",Num.ToString());
			HTM.Replace("<!--等级称号-->",pnx.User_LevTxt(Num,pnx.B15_Read(U1_34,"B15_4")));
			HTM.Replace("<!--组织帮派-->",pnx.B15_Read(U1_34,"B15_1"));

			
			Response.Write(HTM);
			
			web_end();
        }
        //*************************************************************************
        private void D1_1_4()
        {
            web_head("3");
			pnx.User_WZ(LoginName,M1_1,"3");
			pnx.JsCk();
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();
			HTM.Append(pnx.ReadMB(M1_1,"3","M1_5"));
			string ThisIP=Request.UserHostAddress;//登陆的是你的IP。
			
			Response.Write(HTM.Replace("<!--区公用代码-->",MB_Menu));
			
			Response.Write("<script>function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
			Response.Write("if(CkTxt(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.LoginPwd.value,'登陆密码')==0) {document.L.LoginPwd.select(); return false;}");
			Response.Write("}");
			Response.Write("</script>");
			web_end();
        }
        //************
        private void D1_1_5()
        {
            string sql;
			// These locals hide the LoginName field: LoginName here is the posted account, while
			// this.LoginName is the name read in Page_Load.
			string LoginName,L,LoginPwd,LPwd,Hidden,UrlRef;
			string CanLogin="N";
			string ReIP=Request.UserHostAddress;
			double Cook;
			DateTime NowTime=System.DateTime.Now;
			UrlRef=pnx.GCK("pnx.UrlRef");
			
			LoginName=pnx.GL_Login(pnx.cf("LoginName"));//先取得加密后的登陆名(用于数据库查询)，然后解密，给一个变量专门放登陆名。
			LoginPwd=pnx.cf("LoginPwd");//取得用户登陆密码。
			// Only the pnx.MD5 form reaches the login check, matching the U1_3 values written by
			// the password handlers D1_3_1 and D1_3_4.
			LPwd=pnx.MD5(LoginPwd);//加密后的登陆密码。
			Hidden=pnx.cf("Hidden");//是否隐身
			Cook=Convert.ToDouble(pnx.cf("Cook"));//取得你的Cook设置。
			string GoToBack=pnx.cfw("GoToBack");
            // A posted GoToBack wins; otherwise the value pnx.GCK holds under "pnx.GoToBack" is
            // used.
            if(GoToBack==""){GoToBack=pnx.GCK("pnx.GoToBack");}


            // 踢人-提交登陆注销
            pnx.User_Login_Out(this.LoginName);
            //开始登陆
            pnx.User_Login(evvitor(),LoginName,LPwd,Hidden,Cook,ReIP,ref CanLogin);
            // Only the exact string "Y" means success; CanLogin starts as "N", so a User_Login
            // call that leaves it untouched counts as a failure.
            if (CanLogin=="Y")
			{
				// The three User_Up2 calls and the update statement store the same three values:
				// time of this login, IP and hidden flag.
				pnx.User_Up2(LoginName,"U1_6",NowTime.ToString());pnx.User_Up2(LoginName,"U1_7",ReIP);pnx.User_Up2(LoginName,"U1_8",Hidden);
				sql="update P_QZ_U1 set U1_6='"+NowTime+"',U1_7='"+ReIP+"',U1_8='"+Hidden+"' where U1_1='"+LoginName+"'";pnx.WriteDB(sql);
				// Clears failed-login rows for this IP or this account, plus any whose U1_5 date
				// is before today, so a success wipes the failure record.
				sql="delete from P_QZ_U1_1 where U1_2='"+ReIP+"' or U1_1='"+LoginName+"' or DateDiff(\"d\",U1_5,'"+System.DateTime.Now+"')>0";pnx.WriteDB(sql);
				// An empty target, or the page's own lowercase name, sends the user to the profile
				// page instead of back here.
				if(GoToBack==""||GoToBack=="aspxos_user.aspx")
                {
                    pnx.GoTo("AspxOS_User.aspx?A=D1_1_3");
                }
				else
                {
                    pnx.GoTo(GoToBack);
                }
				// Stops here in case pnx.GoTo returns, so a success never reaches the failure
				// steps below.
				return;
			}
			// Failure paths return to the login form unless a target was given.
			if(GoToBack==""){GoToBack="AspxOS_User.aspx?A=D1_1_4";}
			
			// Code "A" means the account is already online; no failure row is written for it.
			if (CanLogin=="A")
			{
				pnx.GoTo(GoToBack,"有相同的帐号在线，请等会再登陆！");
				return;
			}
			//去登陆失败记录表中读取登陆信息，然后判断IP刷新状态是否可以登陆，如果可以刷
			//新，则添加跳转刷新判断语句，并跳转到上一页，否则直接弹出错误，登陆失败！

			pnx.User_Login_Out(this.LoginName);
			// Logs the failed attempt with the posted account, the posted password and the IP.
			pnx.User_Login_Err(LoginName,LoginPwd,ReIP);
			pnx.GoTo(GoToBack,"登陆失败！");
        }
        //************
        private void D1_1_6()
        {
            // Logout: ends the current name's login and shows the login form.
            pnx.User_Login_Out(LoginName);
            pnx.GoTo("AspxOS_User.aspx?A=D1_1_4");
        }
        //*************************************************************************
        private void D1_1_7()
        {
			string Num;
			DateTime NowTime=System.DateTime.Now;
			pnx.Cook_Read("p2");
			// A missing login is sent to D1_1_3 rather than to the login form.
			if(pnx.User_HY(LoginName,"")=="N")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_3","很抱歉！您还没有登陆。");
			}
			string U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_17,U1_18,U1_19,U1_20,U1_21,U1_22,U1_24,U1_25,U1_27,U1_28,U1_29,U1_30,U1_31,U1_32;
			U1_2=pnx.User_Read(LoginName,"U1_2");
			U1_3=pnx.User_Read(LoginName,"U1_3");
			U1_4=pnx.User_Read(LoginName,"U1_4");
			U1_5=pnx.User_Read(LoginName,"U1_5");
			U1_6=pnx.User_Read(LoginName,"U1_6");
			U1_7=pnx.User_Read(LoginName,"U1_7");
			U1_8=pnx.User_Read(LoginName,"U1_8");
			U1_9=pnx.User_Read(LoginName,"U1_9");
			U1_10=pnx.User_Read(LoginName,"U1_10");
			U1_11=pnx.User_Read(LoginName,"U1_11");
			U1_11=pnx.User_U1_11ubb(LoginName);
			U1_12=pnx.User_Read(LoginName,"U1_12");
			U1_13=pnx.User_Read(LoginName,"U1_13");
			U1_14=pnx.User_Read(LoginName,"U1_14");
			U1_15=pnx.User_Read(LoginName,"U1_15");
			// Points must be integer text here, since the payout is added to them.
			int U1_16=Convert.ToInt32(pnx.User_Read(LoginName,"U1_16"));
			U1_17=pnx.User_Read(LoginName,"U1_17");
			U1_18=pnx.User_Read(LoginName,"U1_18");
			U1_19=pnx.User_Read(LoginName,"U1_19");
			U1_20=pnx.User_Read(LoginName,"U1_20");
			U1_21=pnx.User_Read(LoginName,"U1_21");
			U1_22=pnx.User_Read(LoginName,"U1_22");
			U1_24=pnx.User_Read(LoginName,"U1_24");
			U1_25=pnx.User_Read(LoginName,"U1_25");
			int GameScore=Convert.ToInt32(pnx.User_Read(LoginName,"U1_26"));
			U1_27=pnx.User_Read(LoginName,"U1_27");
			U1_28=pnx.User_Read(LoginName,"U1_28");
			U1_29=pnx.User_Read(LoginName,"U1_29");
			U1_30=pnx.User_Read(LoginName,"U1_30");
			U1_31=pnx.User_Read(LoginName,"U1_31");
			U1_32=pnx.User_Read(LoginName,"U1_32");
			int Time;//Time；相距时间
			int Next;//Next；下次活动时间
			int Num2=0;//Num2：正在循环下标
			int EFF=0;//EFF：积分内存
			int NextEFF=0;//NextEFF：级分
			Num2=pnx.User_Lev(LoginName,ref EFF,ref NextEFF);
			
			if (U1_25=="") {U1_25=NowTime.AddDays(-1).ToString();}
			DateTime LastTime=Convert.ToDateTime(U1_25);
			TimeSpan Tsp = NowTime-LastTime;
			//只能换算为总的分钟数
			Time=(int)Tsp.TotalMinutes;
			Time=1440-Time;//换算为今日距离24点相距分钟
			Num="2";
			if (pnx.GetSet("9_8")!="") {Num=pnx.GetSet("9_8");}
			// Same formula as the profile page, so the amount paid equals the amount shown: credit
			// times half the absolute divisor, plus 100 per level, then capped by the pool.
			Next=Convert.ToInt32(U1_19)*(Math.Abs(Convert.ToInt32(Num))/2)+100*Num2;
			if (Next>GameScore) {Next=GameScore;}
			// A second post inside the window pays nothing: the first claim set U1_25 to now,
			// which makes Time about 1440.
			if (Time<1)
			{
				// Example: pool 250, points 1000 and Next capped at 250 leave pool 0 and points
				// 1250.
				GameScore=GameScore-Next;U1_16=U1_16+Next;
				U1_25=NowTime.ToString();
				pnx.User_Up(LoginName,"U1_26",GameScore);//积分池
				pnx.User_Up(LoginName,"U1_16",U1_16);//积分
				pnx.User_Up(LoginName,"U1_25",U1_25);
			}
			
			// Always returns to the profile page, whether or not anything was paid.
			pnx.GoTo("AspxOS_User.aspx?A=D1_1_3");

        }
        //*************************************************************************
        private void D1_2()
        {
			web_head("5");
			pnx.User_WZ(LoginName,M1_1,"5");
			
			pnx.JsCk();
			
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();
			System.Text.StringBuilder HTM_JS = new System.Text.StringBuilder();

			string U1_21;
			// Default avatar path; replaced by U1_10 when the user has one, and used for the
			// preview image and <!--头像编号-->.
			string U1_21T="face/10000.gif";
			
			HTM.Append(pnx.ReadMB(M1_1,"5","M1_5"));
			HTM_JS.Append(pnx.ReadMB(M1_1,"6","M1_5"));

			string U1_1T=pnx.Cook_Read("p2");//取得加密后的用户帐号。
				
			//取得数据
			string U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_20,U1_22,U1_24,U1_25,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31,U1_32,U1_33,U1_34;
            
			U1_2=pnx.User_Read(LoginName,"U1_2");
			U1_3=pnx.User_Read(LoginName,"U1_3");
			U1_4=pnx.User_Read(LoginName,"U1_4");
			U1_5=pnx.User_Read(LoginName,"U1_5");
			U1_6=pnx.User_Read(LoginName,"U1_6");
			U1_7=pnx.User_Read(LoginName,"U1_7");
			U1_8=pnx.User_Read(LoginName,"U1_8");
			U1_9=pnx.User_Read(LoginName,"U1_9");
			U1_10=pnx.User_Read(LoginName,"U1_10");
			U1_11=pnx.User_Read(LoginName,"U1_11");
			pnx.User_U1_11ubb(LoginName);
			U1_12=pnx.User_Read(LoginName,"U1_12");
			U1_13=pnx.User_Read(LoginName,"U1_13");
			U1_14=pnx.User_Read(LoginName,"U1_14");
			U1_15=pnx.User_Read(LoginName,"U1_15");
			U1_16=pnx.User_Read(LoginName,"U1_16");
			U1_17=pnx.User_Read(LoginName,"U1_17");
			U1_18=pnx.User_Read(LoginName,"U1_18");
			U1_19=pnx.User_Read(LoginName,"U1_19");
			U1_20=pnx.User_Read(LoginName,"U1_20");
			U1_21=pnx.User_Read(LoginName,"U1_21");
			U1_22=pnx.User_Read(LoginName,"U1_22");
			U1_24=pnx.User_Read(LoginName,"U1_24");
			U1_25=pnx.User_Read(LoginName,"U1_25");
			U1_26=pnx.User_Read(LoginName,"U1_26");
			U1_27=pnx.User_Read(LoginName,"U1_27");
			U1_28=pnx.User_Read(LoginName,"U1_28");
			U1_29=pnx.User_Read(LoginName,"U1_29");
			U1_30=pnx.User_Read(LoginName,"U1_30");
			U1_31=pnx.User_Read(LoginName,"U1_31");
			U1_32=pnx.User_Read(LoginName,"U1_32");
			U1_33=pnx.User_Read(LoginName,"U1_33");
			U1_34=pnx.User_Read(LoginName,"U1_34");


			if (U1_10!="") {U1_21T=U1_10;}
			string U1_22T=pnx.User_Face(U1_10,U1_20,U1_21,U1_22);
			//等级
			int EFF=0;//EFF：积分内存
			int NextEFF=0;//NextEFF：级分
			int Num=0;
			Num=pnx.User_Lev(LoginName,ref EFF,ref NextEFF);
            
            HTM.Replace("<!--区公用代码-->",MB_Menu);
            HTM.Replace("<!--帐号-->",LoginName);
			HTM.Replace("<!--手机-->",U1_2);
			// Sex stays as the stored code here, unlike on the display pages.
			HTM.Replace("<!--性别-->",U1_9);
			HTM.Replace("<!--邮箱-->",U1_5);
			HTM.Replace("<!--注册时间-->",U1_4);
			HTM.Replace("<!--上次活动时间-->",U1_6);
			HTM.Replace("<!--上次登陆IP-->",U1_7);
			HTM.Replace("<!--登陆方式-->",U1_8.Replace("Y","隐身").Replace("N","普通"));
			HTM.Replace("<!--联络方式1-->",U1_12);
			HTM.Replace("<!--联络方式2-->",U1_13);
			HTM.Replace("<!--发贴总数-->",U1_14);
			HTM.Replace("<!--精华总数-->",U1_15);
			HTM.Replace("<!--积分-->",U1_16);
			HTM.Replace("<!--专家分-->",U1_17);
			HTM.Replace("<!--被删贴数-->",U1_18);
			HTM.Replace("<!--信用值-->",U1_19);
			HTM.Replace("<!--头像-->",U1_22T);
			HTM.Replace("<!--头像编号-->",U1_21T);
			// The form receives the raw stored U1_11 text, not the rendered signature.
			HTM.Replace("<!--签名-->",U1_11);
			HTM.Replace("<!--在线积分-->",U1_24);
			HTM.Replace("<!--积分池-->",U1_26);
			HTM.Replace("<!--银砂-->",U1_27);
			HTM.Replace("<!--金砂-->",U1_28);
			HTM.Replace("<!--总存款-->",U1_29);
			HTM.Replace("<!--冻结款-->",U1_30);
			HTM.Replace("<!--累计支出-->",U1_31);
			HTM.Replace("<!--等级分-->",EFF.ToString());
			HTM.Replace("<!--升级级分-->",NextEFF.ToString());
			HTM.Replace("<!--等级-->",Num.ToString());
			HTM.Replace("<!--等级称号-->",pnx.User_LevTxt(Num,pnx.B15_Read(U1_34,"B15_4")));
			HTM.Replace("<!--组织帮派-->",pnx.B15_Read(U1_34,"B15_1"));
			
			Response.Write(HTM);
			Response.Write("<script>");
			// SF(a) copies the value of picker field a into Face and shows it in the LookPic
			// preview.
			Response.Write("function SF(a)");
			Response.Write("{");
			Response.Write("b=eval('Reg.'+a+'.value');");
			Response.Write("Reg.Face.value=b;");
			Response.Write("document.images.LookPic.src=b;");
			Response.Write("}");
			// AddP pages through numbered images face/NNNNN.gif six at a time: Jia moves forward
			// 6, Jian back 6, Look redraws from the number in NowP. A number above 11450, or below
			// 10001 when going back, calls RT, which resets to page 1 with NowP 10001.
			Response.Write("function AddP(a)");
			Response.Write("{");
			Response.Write("AddN=parseInt(Reg.AddNum.value);");
			Response.Write("f='face/';");
			Response.Write("if(a=='Jia')");
			Response.Write("{");
			Response.Write("Reg.AddNum.value++;");
			// Example: NowP 10001 plus 6 gives 10007, and the loop fills F1 to F6 with images
			// 10008 to 10013.
			Response.Write("NowP=parseInt(Reg.NowP.value)+6;");
			Response.Write("Reg.NowP.value=NowP;");
			Response.Write("for(i=1;i<7;i++)");
			Response.Write("{");
			Response.Write("M=NowP+i;");
			Response.Write("N=f+M+'.gif';");
			
			Response.Write("if(M>11450)");
			Response.Write("{");
			Response.Write("RT();");
			Response.Write("}");
			Response.Write("else");
			Response.Write("{");
			Response.Write("eval(\"Reg.F\"+i+\".value='\"+N+\"'\");");
			Response.Write("eval(\"document.images.F\"+i+\".src='\"+N+\"'\");");
			Response.Write("}");
			
			Response.Write("}");
			Response.Write("}");
			Response.Write("if(a=='Jian')");
			Response.Write("{");
			Response.Write("Reg.AddNum.value--;");
			Response.Write("NowP=parseInt(Reg.NowP.value)-6;");
			Response.Write("Reg.NowP.value=NowP;");
			Response.Write("for(i=1;i<7;i++)");
			Response.Write("{");
			Response.Write("M=NowP+i;");
			
			Response.Write("if(M<10001)");
			Response.Write("{");
			Response.Write("RT();");
			Response.Write("}");
			Response.Write("else");
			Response.Write("{");
			Response.Write("N=f+M+'.gif';");
			Response.Write("eval(\"Reg.F\"+i+\".value='\"+N+\"'\");");
			Response.Write("eval(\"document.images.F\"+i+\".src='\"+N+\"'\");");
			Response.Write("}");
			
			Response.Write("}");
			Response.Write("}");
			Response.Write("if(a=='Look')");
			Response.Write("{");
			Response.Write("NowP=parseInt(Reg.NowP.value)-1;");
			Response.Write("Reg.NowP.value=NowP;");
			Response.Write("for(i=1;i<7;i++)");
			Response.Write("{");
			Response.Write("M=NowP+i;");
			
			Response.Write("if(M>11450)");
			Response.Write("{");
			Response.Write("RT();");
			Response.Write("}");
			Response.Write("else");
			Response.Write("{");
			Response.Write("N=f+M+'.gif';");
			Response.Write("eval(\"Reg.F\"+i+\".value='\"+N+\"'\");");
			Response.Write("eval(\"document.images.F\"+i+\".src='\"+N+\"'\");");
			Response.Write("}");
			
			Response.Write("}");
			Response.Write("}");
			
			Response.Write("}");
			Response.Write("function RT()");
			Response.Write("{");
			Response.Write("Reg.AddNum.value='1';");
			Response.Write("Reg.NowP.value=10000+parseInt(Reg.AddNum.value);");
			Response.Write("}");
			// ck2 jumps to a typed page: it must be a number of at least 1, NowP becomes 10000
			// plus the page, and AddP("Look") subtracts one first, so page 1 shows images 10001 to
			// 10006.
			Response.Write("function ck2()");
			Response.Write("{");
			Response.Write("if(CkNum(document.Reg.AddNum.value,'页数')==0) {document.Reg.AddNum.select(); Reg.AddNum.value=1;return false;}");
			Response.Write("if(Reg.AddNum.value<1){alert('页数要大于0的数字');Reg.AddNum.value=1;return false;}");
			Response.Write("Reg.NowP.value=10000+parseInt(Reg.AddNum.value);");
			Response.Write("AddP('Look');");
			Response.Write("}");
			Response.Write("</script>");
			Response.Write("<script>");
			// LookPic shows the chosen system face and LookPicUP the uploaded image U1_20.
			Response.Write("document.images.LookPic.src='"+U1_21T+"';");
			Response.Write("document.images.LookPicUP.src='"+U1_20+"';");
			Response.Write("S10_8.innerHTML='"+pnx.GetSet("10_8")+"';");
			// Radio U1_22 is 1 for a system avatar or 2 for the uploaded one and is pre-checked
			// from the stored value; upload permission U1_21 shows as 通过 for Y and 待批 for N.
			Response.Write("SelPicHTML.innerHTML='");
			Response.Write("<input type=radio name=U1_22 value=1");
			if (U1_22=="1") {Response.Write(" checked ");}
			Response.Write(" onclick=document.images.SelPic.src=document.images.LookPic.src;>系统自带    <input type=radio name=U1_22 value=2");
			if (U1_22=="2") {Response.Write(" checked ");}
			Response.Write(" onclick=document.images.SelPic.src=document.images.LookPicUP.src;>我上传的  （ 上传头像的自由<b>使用权状态：</b><span ID=U1_21 style=color:red>"+U1_21.Replace("Y","通过").Replace("N","待批")+"</span> ） ");
			Response.Write("';");
			Response.Write("</script>");

			
			
			Response.Write("<script>");
			// Checks each U1_32 checkbox whose value is in the stored comma list; those numbers
			// are what LookUser hides from restricted viewers.
			Response.Write("function U1_32()");
			Response.Write("{");
			Response.Write("T='"+U1_32+"';");
			Response.Write("D=T.split(',');");
			Response.Write("m=D.length;");
			Response.Write("for(i=0;i<Reg.elements.length;i++){if(Reg.elements[i].name=='U1_32'){My=Reg.elements[i].value;");
			Response.Write("for(IsIn=0;IsIn<m;IsIn++){if(My==D[IsIn]){Reg.elements[i].checked=true}}");
			Response.Write("}}}");
			
			
			Response.Write("U1_32();");
			Response.Write("</script>");

			web_end();
        }
        //*************************************************************************
        private void D1_2_1()
        {
            string sql;
			string Face=pnx.cfw2("Face");
			
			string U1_2,U1_8,U1_11,U1_12,U1_13,U1_22;
			U1_2=pnx.cfw2("U1_2");
			
			string Email=pnx.cfw2("Email");
			string U1_9;
			U1_9=pnx.cfw2("Sex");
			U1_11=pnx.cfw2("U1_11");
			U1_12=pnx.cfw2("U1_12");
			U1_13=pnx.cfw2("U1_13");
			U1_22=pnx.cfw2("U1_22");
			// The signature passes through pnx.GL_Set6 before it is stored.
			U1_11=pnx.GL_Set6(U1_11);
			string U1_32;
			U1_32=pnx.cfw2("U1_32");
			string Now_U1_9="";
			int U1_16T;
			
			pnx.User_Read2(LoginName);
			Now_U1_9=pnx.User_Read(LoginName,"U1_9");
			// Only a changed sex costs points, and only when the balance is strictly above 10000:
			// 10001 leaves 1, while exactly 10000 is refused with an alert and the old sex is
			// kept.
			if (Now_U1_9!=U1_9) 
			{
				U1_16T=Convert.ToInt32(pnx.User_Read(LoginName,"U1_16"));
				if (U1_16T>10000) 
				{
					U1_16T=U1_16T-10000;
					pnx.User_Up(LoginName,"U1_9",U1_9);
					pnx.User_Up(LoginName,"U1_16",U1_16T);
				}
				else
				{
					Response.Write("<script>alert('改变性别需要超过1万点积分以上！')</script>");
				}
			}

			// The remaining fields are saved whatever happened to the sex change.
			pnx.User_Up2(LoginName,"U1_2",U1_2);
			pnx.User_Up2(LoginName,"U1_5",Email);
			pnx.User_Up2(LoginName,"U1_11",U1_11);
			// Placed right after the raw U1_11 is stored, so it works from the new signature text.
			pnx.User_U1_11ubb_Up(LoginName);
			pnx.User_Up2(LoginName,"U1_12",U1_12);
			pnx.User_Up2(LoginName,"U1_13",U1_13);
			pnx.User_Up2(LoginName,"U1_22",U1_22);
			pnx.User_Up2(LoginName,"U1_32",U1_32);
			pnx.User_Up2(LoginName,"U1_10",Face);
			
			// Sex and points are not part of this statement; they were saved through User_Up
			// above.
			sql="update P_QZ_U1 set U1_2='"+U1_2+"',U1_5='"+Email+"',U1_11='"+U1_11+"',U1_12='"+U1_12+"',U1_13='"+U1_13+"',U1_22='"+U1_22+"',U1_32='"+U1_32+"',U1_10='"+Face+"' where U1_1='"+LoginName+"'";
			pnx.WriteDB(sql);
			
			pnx.GoTo("AspxOS_User.aspx?A=D1_1_3");

        }
        //*************************************************************************
        private void D1_3()
        {
			web_head("7");
			pnx.User_WZ(LoginName,M1_1,"7");
			
			pnx.JsCk();
			
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();

			HTM.Append(pnx.ReadMB(M1_1,"7","M1_5"));
			Response.Write(HTM.Replace("<!--区公用代码-->",MB_Menu));
			
			Response.Write("<script>function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
			Response.Write("if(CkTxt(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.LoginPwd.value,'原来的密码')==0) {document.L.LoginPwd.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.NewLoginPwd.value,'新的密码')==0) {document.L.NewLoginPwd.select(); return false;}");
			Response.Write("if(GetLen(document.L.NewLoginPwd.value)<4){document.L.NewLoginPwd.select(); alert('新的密码太短，最少要4个字以上');return false;}");
			Response.Write("if(document.L.NewLoginPwd.value!=document.L.NewLoginPwd2.value){document.L.NewLoginPwd2.select(); alert('两次输入的新密码不相同');return false;}");
			Response.Write("}");
			Response.Write("L.LoginName.value='"+LoginName+"';");
			Response.Write("</script>");
			web_end();
        }
        //*************************************************************************
        private void D1_3_1()
        {
			string sql,LoginName,L,LPwd,LNewPwd,LoginPwd,LoginPwd2,Pwd="";
			string CanLogin="N";
			string ReIP=Request.UserHostAddress;
			
			LoginName=pnx.GL_Login(pnx.cf("LoginName"));//先取得加密后的登陆名(用于数据库查询)，然后解密，给一个变量专门放登陆名。
			LoginPwd=pnx.cf("LoginPwd");//取得用户登陆密码。
			LPwd=pnx.MD5(LoginPwd);//加密后的登陆密码。
			LNewPwd=pnx.cf("NewLoginPwd");//取得用户新加密后登陆密码。
			string GoToBack=pnx.cfw("GoToBack");
			string Verify;
			// User_U8_CK returns a non-empty message when that check applies to the account; the
			// message goes along to the login form.
			Verify=pnx.User_U8_CK(LoginName,"H3");
			if (Verify!="") {pnx.GoTo("AspxOS_User.aspx?A=D1_1_4",Verify);}

			Verify=pnx.User_U8_CK(LoginName,"H4");
			if (Verify!="") {pnx.GoTo("AspxOS_User.aspx?A=D1_1_4",Verify);}

			Verify=pnx.User_U8_CK(LoginName,"H5");
			if (Verify!="") {pnx.GoTo("AspxOS_User.aspx?A=D1_1_4",Verify);}

			//判断登陆密码是否匹配。
			Pwd=pnx.User_Read(LoginName,"U1_3");
			// Stored U1_3 is in hashed form, which is why the posted old password was hashed
			// before this comparison.
			if (LPwd==Pwd)
			{
				pnx.User_Up(LoginName,"U1_3",pnx.MD5(LNewPwd));
				CanLogin="Y";
			}
			else
			{
				CanLogin="N";
			}
			if (CanLogin=="Y")
			{
				if (GoToBack==""){GoToBack="AspxOS_User.aspx?A=D1_1_4";}
				// Success clears this IP's rows in P_QZ_U1_1, the table D1_1_5 clears on login.
				sql="delete from P_QZ_U1_1 where U1_2='"+ReIP+"'";pnx.WriteDB(sql);
				pnx.GoTo(GoToBack,"密码修改成功！");
				return;
			}
            // Failure returns to this form unless a target was given, and is logged like a failed
            // login.
            if (GoToBack==""){GoToBack="AspxOS_User.aspx?A=D1_3";}
			//添加登陆失败数据记录。
			pnx.User_Login_Err(LoginName,LoginPwd,ReIP);

			pnx.GoTo(GoToBack,"密码修改失败！");
        }
        //*************************************************************************
        private void D1_3_2()
        {
			web_head("8");
			pnx.User_WZ(LoginName,M1_1,"8");
			
			pnx.JsCk();

			System.Text.StringBuilder HTM = new System.Text.StringBuilder();

			HTM.Append(pnx.ReadMB(M1_1,"8","M1_5"));

            System.Text.StringBuilder HTM_JS = new System.Text.StringBuilder();

			HTM_JS.Append(pnx.ReadMB(M1_1,"9","M1_5"));
			// Two random bytes from RNGCryptoServiceProvider become the code as their decimal
			// texts joined, so bytes 7 and 200 give "7200"; codes are 2 to 6 digits long. Each
			// visit to this page replaces the previous code.
			byte[] MyRandom=new byte[2];
			new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(MyRandom);
			Session["CkNo"]=MyRandom[0].ToString()+MyRandom[1].ToString();
			Response.Write(HTM.Replace("<!--区公用代码-->",MB_Menu));
			
			Response.Write("<script>function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
			Response.Write("if(CkTxt(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
			Response.Write("}");
			// Pre-fills the account with the pnx.JieMi result for the pnx.GCK "pnx.L" value, using
			// a fresh evvitor token and pnx.GetKey.
			Response.Write("L.LoginName.value='"+pnx.JieMi(evvitor(),pnx.GCK("pnx.L"),pnx.GetKey())+"';");
			Response.Write("</script>");
			Response.Write(HTM_JS.Replace("<!--区公用代码-->",MB_Menu));
			Response.Write("<script>function ck2()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L2.LoginName.value,'登陆帐号')==0) {document.L2.LoginName.select(); return false;}");
			Response.Write("if(CkTxt(document.L2.LoginName.value,'登陆帐号')==0) {document.L2.LoginName.select(); return false;}");
			// The second form's old-password field takes the value sent by mail, which D1_3_4
			// compares with stored U1_3.
			Response.Write("if(CkTxt2(document.L2.LoginPwd.value,'原来密码的乱码')==0) {document.L2.LoginPwd.select(); return false;}");
			Response.Write("if(CkTxt2(document.L2.NewLoginPwd.value,'新的密码')==0) {document.L2.NewLoginPwd.select(); return false;}");
			Response.Write("if(GetLen(document.L2.NewLoginPwd.value)<4){document.L2.NewLoginPwd.select(); alert('新的密码太短，最少要4个字以上');return false;}");
			Response.Write("if(document.L2.NewLoginPwd.value!=document.L2.NewLoginPwd2.value){document.L2.NewLoginPwd2.select(); alert('两次输入的新密码不相同');return false;}");
			Response.Write("}");
			Response.Write("</script>");
			
			web_end();

        }
        //*************************************************************************
        private void D1_3_3()
        {
			string sql,LoginName,L,LPwd,LNewPwd,LoginPwd,LoginPwd2,U1_3="";
			
			LoginName=pnx.GL_Login(pnx.cf("LoginName"));//先取得加密后的登陆名(用于数据库查询)，然后解密，给一个变量专门放登陆名。
			string GoToBack=pnx.cfw("GoToBack");
			string Session_MyMail="";

			// A session without CkNo, for example after a timeout, ends with the 操作超时 message.
			if (System.Web.HttpContext.Current.Session["CkNo"]!=null)
			{
				Session_MyMail=System.Web.HttpContext.Current.Session["CkNo"].ToString();
			}
			// The code is written to U1_23, the field D1_3_4 compares the posted code against.
			if(Session_MyMail!="")
			{
				
				//更新头像使用状态。
				pnx.User_Up(LoginName,"U1_23",Session_MyMail);
				// pnx.MyUrl can list several domains separated by commas; only the first appears
				// in the mail.
				string strDomainName=pnx.MyUrl();
				string[] MyDo=strDomainName.Split(',');
				strDomainName=MyDo[0].ToString();

				//取得密码
				U1_3=pnx.User_Read(LoginName,"U1_3");
				//取得Email
				string U1_5=pnx.User_Read(LoginName,"U1_5");
				string EmailTitle="关于你在"+strDomainName+"中帐号找回密码的回信";
				// The mail carries both the code and the stored U1_3 value; D1_3_4 needs both,
				// typed exactly as sent.
				string EmailBody=LoginName+"您好！"+"您在"+strDomainName+"中的帐号密码找回可以按下面方式才能够重新更改，更改密码后即可使用新的密码来登陆社区，方法如下："
				+"<br><br>在找回密码的执行号输入栏输入："+Session_MyMail+"，然后在原密码输入栏输入："+U1_3+"，并输入帐号和新的密码，即可将此帐号的密码更新为新的密码，更新成功以后"+
				"就可以使用新的密码登陆了。<br><br><a href="+strDomainName+" target=_blank>"+strDomainName+"</a>";
                string Reg_Mail;
                Reg_Mail=pnx.SendMail(U1_5,EmailTitle,EmailBody);
                // SendMail returns "Y" on success; either way the user returns to D1_3_2 with a
                // message.
                if(Reg_Mail=="Y")
                {
                    pnx.GoTo("AspxOS_User.aspx?A=D1_3_2","密码更改确认号码已经发到与此帐号相关联的邮箱去了！");
                    return;
                }
                else
                {
                    pnx.GoTo("AspxOS_User.aspx?A=D1_3_2","信件发送失败！请与网站管理员联系。");
                    return;
                }
			}
			else
			{
				pnx.GoTo("AspxOS_User.aspx?A=D1_3_2","操作超时！");
			}
        }
        //*************************************************************************
        private void D1_3_4()
        {
            string sql,LoginName,L,LPwd,LNewPwd,LoginPwd,U1_3="";
			string CanLogin="N";
			string ReIP=Request.UserHostAddress;
			
			LoginName=pnx.GL_Login(pnx.cf("LoginName"));//先取得加密后的登陆名(用于数据库查询)，然后解密，给一个变量专门放登陆名。
			LoginPwd=pnx.cf("LoginPwd");
			string Session_MyMail=pnx.cf("U1_23");
			LNewPwd=pnx.cf("NewLoginPwd");//取得用户新加密后登陆密码。
			string GoToBack=pnx.cfw("GoToBack");

			string Verify;
			Verify=pnx.User_U8_CK(LoginName,"H3");
			if (Verify!="") {pnx.GoTo("AspxOS_User.aspx?A=D1_1_4",Verify);}

			Verify=pnx.User_U8_CK(LoginName,"H4");
			if (Verify!="") {pnx.GoTo("AspxOS_User.aspx?A=D1_1_4",Verify);}

			Verify=pnx.User_U8_CK(LoginName,"H5");
			if (Verify!="") {pnx.GoTo("AspxOS_User.aspx?A=D1_1_4",Verify);}

			//取得密码
			U1_3=pnx.User_Read(LoginName,"U1_3");
			//判断改密码标识是否匹配。
			string Pwd=pnx.User_Read(LoginName,"U1_23");
			// LoginPwd is compared unhashed because the mail sent the stored U1_3 value itself.
			// The non-empty test keeps an empty posted code from matching a cleared U1_23.
			if (LoginPwd==U1_3 && Pwd==Session_MyMail && Pwd!="")
			{
				pnx.User_Up(LoginName,"U1_3",pnx.MD5(LNewPwd));
				CanLogin="Y";
			}
			else
			{
				CanLogin="N";
			}

			if (CanLogin=="Y")
			{
				// Success clears this IP's rows in P_QZ_U1_1 and then empties U1_23, so a code
				// works only once.
				if (GoToBack==""){GoToBack="AspxOS_User.aspx?A=D1_1_4";}
				sql="delete from P_QZ_U1_1 where U1_2='"+ReIP+"'";pnx.WriteDB(sql);
				pnx.User_Up(LoginName,"U1_23","");//清除刷新密钥。
				pnx.GoTo(GoToBack,"恭喜你！密码重置成功，您可以使用新的密码来登陆了！");
				return;
			}
            if (GoToBack==""){GoToBack="AspxOS_User.aspx?A=D1_3_2";}
			//添加登陆失败数据记录。
			pnx.User_Login_Err(LoginName,LoginPwd,ReIP);

			pnx.GoTo(GoToBack,"密码重置失败！");
        }
        //*************************************************************************
        public string MyFriend_SQL(string strSQL)
        {
			System.Text.StringBuilder B = new System.Text.StringBuilder();
			object MyFriend;
			SqlConnection Conn= new SqlConnection(pnx.MySQL());
			try
			{
				SqlCommand Comm= new SqlCommand(strSQL);
				Comm.Connection=Conn;
				Comm.Connection.Open();
				SqlDataReader Read=Comm.ExecuteReader();
				while (Read.Read())
				{
					MyFriend=Read["U1_1_2"];
					B.Append("<option value='").Append(MyFriend).Append("'>").Append(MyFriend).Append("</option>");
				}
				Comm.Connection.Close();
				Conn.Close();
			}
			finally
			{
				if(Conn != null)
				Conn.Dispose();
			}
			return B.ToString();
        }
        /// <summary>
        /// OleDb twin of MyFriend_SQL for the database pnx.MyMDB names.
        /// </summary>
        public string MyFriend_MDB(string strSQL)
        {
			System.Text.StringBuilder B = new System.Text.StringBuilder();
			object MyFriend;
			OleDbConnection Conn= new OleDbConnection(pnx.MyMDB());
			try
			{
				OleDbCommand Comm= new OleDbCommand(strSQL);
				Comm.Connection=Conn;
				Comm.Connection.Open();
				OleDbDataReader Read=Comm.ExecuteReader();
				while (Read.Read())
				{
					MyFriend=Read["U1_1_2"];
					B.Append("<option value='").Append(MyFriend).Append("'>").Append(MyFriend).Append("</option>");
				}
				Comm.Connection.Close();
				Conn.Close();
			}
			finally
			{
				if(Conn != null)
				Conn.Dispose();
			}
			return B.ToString();
        }
        //**********************************************
        private void D1_4()
        {
			web_head("10");
			pnx.User_WZ(LoginName,M1_1,"10");

			pnx.JsCk();
			pnx.JsCo();
			
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();
			
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
						
			string SQL;
			HTM.Append(pnx.ReadMB(M1_1,"10","M1_5"));
			
			//好友名单代码
			string MyFriend="";
			// Friends are the P_QZ_U9 rows whose U1_1 is the current user; U1_1_2 holds the
			// friend's name.
			SQL="select U1_1_2 from P_QZ_U9 where U1_1='"+LoginName+"'";
			// SelSQL "0" uses the SqlClient reader and "1" the OleDb one; any other value leaves
			// the friend list empty.
			switch(pnx.SelSQL())
			{
				case "0":
					MyFriend=MyFriend_SQL(SQL);
					break;
				case "1":
					MyFriend=MyFriend_MDB(SQL);
					break;
			}

			HTM.Replace("<!--好友名单-->",MyFriend).Replace("<!--区公用代码-->",MB_Menu);
			System.Text.RegularExpressions.Regex re=new System.Text.RegularExpressions.Regex("<!--信件列表-->");
			// The template must hold three <!--信件列表--> markers: Htm[0] head, Htm[1] one mail row,
			// Htm[2] toolbar, Htm[3] tail. With fewer, the index lookups below throw
			// IndexOutOfRangeException.
			String[] Htm=re.Split(HTM.ToString());
			Response.Write(Htm[0]);
			// Any SelSQL value other than "0" or "1" writes no list at all.
			switch(pnx.SelSQL())
			{
				case "0":
					D1_4_SQL(LoginName,"1","D1_4",Htm[1].ToString(),Htm[2].ToString(),Htm[3].ToString());
					break;
				case "1":
					D1_4_MDB(LoginName,"1","D1_4",Htm[1].ToString(),Htm[2].ToString(),Htm[3].ToString());
					break;
			}

			Response.Write("<script>");
			// MF copies the chosen friend into the recipient field.
			Response.Write("function MF(){if(L.friend.options[document.L.friend.selectedIndex].value.length>=1){L.U1_1_2.value=document.L.friend.options[document.L.friend.selectedIndex].value}}");
			Response.Write("function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.U7_1.value,'标题')==0) {document.L.U7_1.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.U1_1_2.value,'收信人帐号')==0) {document.L.U1_1_2.select(); return false;}");
			Response.Write("}");
			// CZ needs at least one checked SelID and one checked MySel; only Del is mapped here,
			// to D1_4_3.
			Response.Write("function CZ()");
			Response.Write("{");
			Response.Write("n=L2.elements.length;S=0;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){if(L2.elements[i].checked==true){S++;}}}");
			Response.Write("if(S<1){alert('请选择一个信件！');return false;}");
			Response.Write("S=0;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='MySel'){if(L2.elements[i].checked==true){SEL=L2.elements[i].value;S++;}}}");
			Response.Write("if(S<1){alert('请选择一个操作功能！');return false;}");
			Response.Write("switch(SEL)");
			Response.Write("{");
			Response.Write("case 'Del':");
			Response.Write("document.L2.A.value='D1_4_3';");
			Response.Write("break;");
			Response.Write("}");
			Response.Write("document.L2.target='_self';document.L2.submit();return;");
			Response.Write("}");
			// Sel copies the state of the All checkbox to every SelID box.
			Response.Write("function Sel()");
			Response.Write("{");
			Response.Write("n=L2.elements.length;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){L2.elements[i].checked=L2.All.checked}}");
			Response.Write("}");
			Response.Write("</script>");
			Response.Write("<script>L.U1_1.value='"+LoginName+"'</script>");

			web_end();
        }
        /// <summary>
        /// Writes one page of mail rows for box A and then the trailing parts. A "1" is the inbox
        /// (recipient U1_1_2, U7_4 'N'), "2" the recipient's deleted mail (U7_4 'Y'), "3" sent mail
        /// (sender U1_1, U7_3 'N'); any other value means the inbox.
        /// </summary>
        private void D1_4_SQL(string U1_1T,string A,string ThisUrl,string HTM,string HTM2,string HTM3)
        {	
			
			System.Text.StringBuilder H = new System.Text.StringBuilder();
			const int Max=2;//样式类别
			int H_1=0;
			string U7_ID,U1_1,U7_1,U7_5,U7_6,SQL;
			string SQLM="";
			//得到总数量NUM
			string NUMSQL;
			string INBOX="";
			// 18 rows per page unless GetSet "9_4" is set; Convert.ToInt16 throws for values above
			// 32767.
			int MaxPage=18;
			//页面数
			int PageNext,NowPage,PageM;//当前页面
			int NUM=0;//记录数
			if (pnx.GetSet("9_4")!="") {MaxPage=Convert.ToInt16(pnx.GetSet("9_4"));}
			
			switch(A)
			{
				case "1":
					SQLM="select count(*) as c from P_QZ_U7 where U7_4='N' and U1_1_2='"+U1_1T+"'";
					INBOX=" U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_4='N' and U1_1_2='"+U1_1T+"' order by U7_ID DESC";
					break;
				case "2":
					SQLM="select count(*) as c from P_QZ_U7 where U7_4='Y' and U1_1_2='"+U1_1T+"'";
					INBOX=" U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_4='Y' and U1_1_2='"+U1_1T+"' order by U7_ID DESC";
					break;
				case "3":
					SQLM="select count(*) as c from P_QZ_U7 where U7_3='N' and U1_1='"+U1_1T+"'";
					INBOX=" U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_3='N' and U1_1='"+U1_1T+"' order by U7_ID DESC";
					break;
				default:
					SQLM="select count(*) as c from P_QZ_U7 where U7_4='N' and U1_1_2='"+U1_1T+"'";
					INBOX=" U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_4='N' and U1_1_2='"+U1_1T+"' order by U7_ID DESC";
					break;
			}

			// NUM is the number of mails in the chosen box.
			NUM=Convert.ToInt32(pnx.GetSqlMax(SQLM));

			string NextPage=pnx.ck("NextPage");
			string NextPage8=pnx.ck("NextPage8");
			// NextPage is a 0-based page number; NextPage8, when present, is 1-based and overrides
			// it.
			if(NextPage!=""){PageNext=Convert.ToInt32(NextPage);}else{PageNext=0;}
			if(NextPage8!=""){PageNext=Convert.ToInt32(NextPage8)-1;}
			// Paging trace with NUM 40 and 18 per page: NextPage 5 gives 90 >= 40, so the page
			// becomes 40/18 = 2; NowPage 54, PageM 36, PageNext 40-36 = 4, then NowPage 36+4 = 40.
			// The query takes the top 40, skips 36 and shows 4.
			if (PageNext*MaxPage>=NUM) {PageNext=NUM/MaxPage;}
			// A negative page, such as NextPage8 "0", takes the else branch and shows the first
			// page.
			if(PageNext>=0){NowPage=(PageNext+1)*MaxPage;}else{NowPage=MaxPage;}
			PageM=NowPage-MaxPage;PageNext=NUM-PageM;
			int CountPage;//总页数
			// Total pages by integer division, so 40/18 gives 2.
			CountPage=NUM/MaxPage;
			if(CountPage.ToString().IndexOf(".")>0) {CountPage=CountPage+1;}
			if(PageNext>MaxPage) {PageNext=MaxPage;}
			if (PageNext<=MaxPage) {NowPage=PageM+PageNext;}
			// PageEnd "Y" shows the last MaxPage mails: with NUM 40, NowPage is 40 and PageM 22,
			// so rows 23 to 40.
			if(pnx.ck("PageEnd")=="Y")
			{
				NowPage=NUM;
				PageM=NowPage-MaxPage;
				PageNext=CountPage;
			}
			// With no mail NowPage works out as 0; raising it to 1 keeps the query from asking for
			// top 0.
			if(NowPage<1){NowPage=1;}
			SQL="select top "+NowPage.ToString()+INBOX;
		
			SqlConnection Conn= new SqlConnection(pnx.MySQL());
			try
			{
				SqlCommand Comm= new SqlCommand(SQL);
				Comm.Connection=Conn;
				Comm.Connection.Open();
				SqlDataReader Read=Comm.ExecuteReader();
				// The readers only move forward, so the first PageM rows are read and thrown away
				// before the visible ones; ordering by U7_ID DESC puts the newest mail first.
				for(int i=0;i<PageM;i++) {Read.Read();}
				for(int i=PageM;i<NowPage;i++)
				{
					if (Read.Read())
					{
						// H_1 runs 1, 2, 1, 2 to alternate the row's CSS class.
						H_1++;
						U7_ID=Read["U7_ID"].ToString();
						U1_1=Read["U1_1"].ToString();
						U7_1=Read["U7_1"].ToString();
						U7_5=Read["U7_5"].ToString();
						U7_6=Read["U7_6"].ToString();
						//HTML
						if(H_1>Max) {H_1=1;}
						// U7_6 'Y' marks unread mail with the newmail icon; D1_4_6 sets it to 'N'
						// when the mail is opened.
						if(U7_6=="Y"){U7_6="<img src=user/img/newmail.gif>";}else{U7_6="<img src=user/img/mail.gif height=14>";}
						H.Length=0;H.Append(HTM);
						Response.Write(H.Replace("<!--CSS变换号-->",H_1.ToString()).Replace("<!--信件编号-->",U7_ID).Replace("<!--信件状态-->",U7_6).Replace("<!--信件标题-->",U7_1).Replace("<!--发信人-->",U1_1).Replace("<!--发信时间-->",U7_5));
					}
				}
				Comm.Connection.Close();
				Conn.Close();
			}
			finally
			{
				if(Conn != null)
				Conn.Dispose();
			}
			// Inbox and sent pages get the template toolbar; the deleted-mail page D1_4_7 gets the
			// restore toolbar from D1_4_7T instead.
			switch(ThisUrl)
			{
				case "D1_4":
					Response.Write(HTM2);
					break;
				case "D1_4_7":
					D1_4_7T();
					break;
				case "D1_4_8":
					Response.Write(HTM2);
					break;
			}
			Response.Write(HTM3);
			// The pager gets section "14" and the ThisUrl action, so its links return to the same
			// box.
			Response.Write(pnx.PageEnd(M1_1,"14",NUM,MaxPage,CountPage,PageNext,ThisUrl));

        }
        /// <summary>
        /// OleDb twin of D1_4_SQL: same boxes, paging and row output, with the count from
        /// pnx.GetMdbMax.
        /// </summary>
        private void D1_4_MDB(string U1_1T,string A,string ThisUrl,string HTM,string HTM2,string HTM3)
        {	
			
			System.Text.StringBuilder H = new System.Text.StringBuilder();
			const int Max=2;//样式类别
			int H_1=0;
			string U7_ID,U1_1,U7_1,U7_5,U7_6,SQL;
			string SQLM="";
			//得到总数量NUM
			string NUMSQL;
			string INBOX="";
			int MaxPage=18;
			//页面数
			int PageNext,NowPage,PageM;//当前页面
			int NUM=0;//记录数
			if (pnx.GetSet("9_4")!="") {MaxPage=Convert.ToInt16(pnx.GetSet("9_4"));}
			
			switch(A)
			{
				case "1":
					SQLM="select count(*) as c from P_QZ_U7 where U7_4='N' and U1_1_2='"+U1_1T+"'";
					INBOX=" U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_4='N' and U1_1_2='"+U1_1T+"' order by U7_ID DESC";
					break;
				case "2":
					SQLM="select count(*) as c from P_QZ_U7 where U7_4='Y' and U1_1_2='"+U1_1T+"'";
					INBOX=" U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_4='Y' and U1_1_2='"+U1_1T+"' order by U7_ID DESC";
					break;
				case "3":
					SQLM="select count(*) as c from P_QZ_U7 where U7_3='N' and U1_1='"+U1_1T+"'";
					INBOX=" U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_3='N' and U1_1='"+U1_1T+"' order by U7_ID DESC";
					break;
				default:
					SQLM="select count(*) as c from P_QZ_U7 where U7_4='N' and U1_1_2='"+U1_1T+"'";
					INBOX=" U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_4='N' and U1_1_2='"+U1_1T+"' order by U7_ID DESC";
					break;
			}

			NUM=Convert.ToInt32(pnx.GetMdbMax(SQLM));

			string NextPage=pnx.ck("NextPage");
			string NextPage8=pnx.ck("NextPage8");
			if(NextPage!=""){PageNext=Convert.ToInt32(NextPage);}else{PageNext=0;}
			if(NextPage8!=""){PageNext=Convert.ToInt32(NextPage8)-1;}
			if (PageNext*MaxPage>=NUM) {PageNext=NUM/MaxPage;}
			if(PageNext>=0){NowPage=(PageNext+1)*MaxPage;}else{NowPage=MaxPage;}
			PageM=NowPage-MaxPage;PageNext=NUM-PageM;
			int CountPage;//总页数
			CountPage=NUM/MaxPage;
			if(CountPage.ToString().IndexOf(".")>0) {CountPage=CountPage+1;}
			if(PageNext>MaxPage) {PageNext=MaxPage;}
			if (PageNext<=MaxPage) {NowPage=PageM+PageNext;}
			if(pnx.ck("PageEnd")=="Y")
			{
				NowPage=NUM;
				PageM=NowPage-MaxPage;
				PageNext=CountPage;
			}
			if(NowPage<1){NowPage=1;}
			SQL="select top "+NowPage.ToString()+INBOX;
		
			OleDbConnection Conn= new OleDbConnection(pnx.MyMDB());
			try
			{
				OleDbCommand Comm= new OleDbCommand(SQL);
				Comm.Connection=Conn;
				Comm.Connection.Open();
				OleDbDataReader Read=Comm.ExecuteReader();
				for(int i=0;i<PageM;i++) {Read.Read();}
				for(int i=PageM;i<NowPage;i++)
				{
					if (Read.Read())
					{
						H_1++;
						U7_ID=Read["U7_ID"].ToString();
						U1_1=Read["U1_1"].ToString();
						U7_1=Read["U7_1"].ToString();
						U7_5=Read["U7_5"].ToString();
						U7_6=Read["U7_6"].ToString();
						//HTML
						if(H_1>Max) {H_1=1;}
						if(U7_6=="Y"){U7_6="<img src=user/img/newmail.gif>";}else{U7_6="<img src=user/img/mail.gif height=14>";}
						H.Length=0;H.Append(HTM);
						Response.Write(H.Replace("<!--CSS变换号-->",H_1.ToString()).Replace("<!--信件编号-->",U7_ID).Replace("<!--信件状态-->",U7_6).Replace("<!--信件标题-->",U7_1).Replace("<!--发信人-->",U1_1).Replace("<!--发信时间-->",U7_5));
					}
				}
				Comm.Connection.Close();
				Conn.Close();
			}
			finally
			{
				if(Conn != null)
				Conn.Dispose();
			}
			switch(ThisUrl)
			{
				case "D1_4":
					Response.Write(HTM2);
					break;
				case "D1_4_7":
					D1_4_7T();
					break;
				case "D1_4_8":
					Response.Write(HTM2);
					break;
			}
			Response.Write(HTM3);
			Response.Write(pnx.PageEnd(M1_1,"14",NUM,MaxPage,CountPage,PageNext,ThisUrl));
        }
        /// <summary>
        /// Toolbar row for the deleted-mail page: select-all box and the UnDel radio, which the CZ
        /// of D1_4_7 maps to D1_4_2.
        /// </summary>
        private void D1_4_7T()
        {
			Response.Write("<tr>");
			Response.Write("<td colspan=18>");
			Response.Write("<table bgcolor=#f0f0f0 class=run cellSpacing=1 cellPadding=0 width=100%>");
			Response.Write("<tr>");
			Response.Write("<td align=center width=28><input type=checkbox name=All onclick=Sel()></td><td>全选</td>");
			Response.Write("<td>");
			Response.Write("<input type=radio name=MySel value='UnDel'>还 原&nbsp;&nbsp;&nbsp;&nbsp;");
			Response.Write("</td>");
			Response.Write("</tr>");
			Response.Write("<tr><td colspan=18 align=right><input type=submit value=' 执行命令 '></td></tr>");
			Response.Write("</table>");
			Response.Write("</td></tr>");
        }
        //*************************************************************************
        private void D1_4_1()
        {
			pnx.IsReg(evvitor());
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			string U7_2T,U7_1T,U7_2,U1_1T,U1_1,sql;
			// The local names differ from the columns: U1_1T holds the title for column U7_1, U1_1
			// the body for U7_2, U7_2T the sender and U7_2 the recipient.
			U1_1T=pnx.cfw2("U7_1");
			U1_1=pnx.cfw2("U7_2");
			U7_2T=LoginName;
			
			//判断此用户是否存在
			U7_2=pnx.GL_Login(pnx.cf("U1_1_2"));
			// An empty U1_ID from User_Read is taken to mean there is no such user.
			if(pnx.User_Read(U7_2,"U1_ID")=="")
			{
				pnx.GoTo("AspxOS_User.aspx?A=D1_4","很抱歉！没有这个用户，发信失败！");
			}
			//判断结束
			int len=U1_1T.Length;
			// String.Remove keeps the first 100 characters, so a 130-character title loses its
			// last 30.
			if(len>100) {U1_1T=U1_1T.Remove(100,(len-100));}
		
			sql="insert into P_QZ_U7(U7_1,U7_2,U1_1,U1_1_2,U7_3,U7_4,U7_5,U7_6) values('"+U1_1T+"','"+U1_1+"','"+U7_2T+"','"+U7_2+"','N','N','"+DateTime.Now+"','Y')";
			pnx.WriteDB(sql);
			pnx.GoTo("AspxOS_User.aspx?A=D1_4");
        }
        //************
        private void D1_4_2()
        {
            // Restore from the deleted box: sets U7_4 back to 'N' on the selected mails received
            // by the current user.
            pnx.IsReg(evvitor());
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			string sql;
			string SelID=pnx.cf("SelID");
			// SelID goes into the SQL IN list only when it is a list of integers; otherwise
			// nothing is changed.
			if (IsIdList(SelID))
			{
				sql="update P_QZ_U7 set U7_4='N' where U1_1_2='"+LoginName+"' and U7_ID in("+SelID+")";
				pnx.WriteDB(sql);
			}
			Ref_Mail();

			pnx.GoTo("AspxOS_User.aspx?A=D1_4");
            
        }
		/// <summary>
		/// Drops the User_Email_MaxEmail, User_Email_MaxNewEmail and User_Email_Ref Session entries
		/// after every mail change, so they are not reused.
		/// </summary>
		private void Ref_Mail()
		{
			System.Web.HttpContext.Current.Session.Remove("User_Email_MaxEmail"); 
			System.Web.HttpContext.Current.Session.Remove("User_Email_MaxNewEmail"); 
			System.Web.HttpContext.Current.Session.Remove("User_Email_Ref"); 
		}
		/// <summary>
		/// True for one or more integers, each optionally negative, separated by single commas with
		/// no spaces: "3" and "3,-4,12" pass; "", null, "3, 4" and "3," fail. Most handlers splice
		/// ID values into SQL only after this test passes.
		/// </summary>
		private bool IsIdList(string S)
		{
			return S!=null && System.Text.RegularExpressions.Regex.IsMatch(S,"^-?[0-9]+(,-?[0-9]+)*$");
		}
        //************
        private void D1_4_3()
        {
            pnx.IsReg(evvitor());
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			
			string sql,SelID;
			string DelU7_4=pnx.GetSet("9_3");
			SelID=pnx.cf("SelID");
			if(DelU7_4=="") {DelU7_4="365";}
			if (IsIdList(SelID))
			{
				sql="update P_QZ_U7 set U7_4='Y' where U1_1_2='"+LoginName+"' and U7_ID in("+SelID+")";
				pnx.WriteDB(sql);
				sql="delete from P_QZ_U7 where U7_3='Y' and U7_4='Y'";
				pnx.WriteDB(sql);
				// With the default, datediff of more than 365 days between U7_5 and now removes
				// the row.
				sql="delete from P_QZ_U7 where datediff(\"d\",U7_5,'"+DateTime.Now+"')>"+DelU7_4;
				pnx.WriteDB(sql);
			}
			Ref_Mail();
			pnx.GoTo("AspxOS_User.aspx?A=D1_4");

        }
        //************
        private void D1_4_4()
        {
			// Sender deletes: marks the selected sent mails U7_3 'Y', removes rows deleted by both
			// sides, and returns to the sent box.
			pnx.IsReg(evvitor());
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			
			string sql,SelID;
			SelID=pnx.cf("SelID");
			if (IsIdList(SelID))
			{
				sql="update P_QZ_U7 set U7_3='Y' where U1_1='"+LoginName+"' and U7_ID in("+SelID+")";
				pnx.WriteDB(sql);
				sql="delete from P_QZ_U7 where U7_3='Y' and U7_4='Y'";
				pnx.WriteDB(sql);
			}
			Ref_Mail();
			pnx.GoTo("AspxOS_User.aspx?A=D1_4_8");

        }
        //************
        private void D1_4_6()
        {
			// Reads one received mail, page code "12". A valid ID marks it read and loads title,
			// body, date and sender; the reply helper and an optional SendTo prefill are written
			// as script.
			web_head("12");
			pnx.User_WZ(LoginName,M1_1,"12");
			
			pnx.JsCk();
			pnx.JsCo();
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();
			
			if(pnx.User_HY(LoginName,"")!="Y") //判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			string U7_1="",U7_2="",U7_5="",ID,U1_1="",SQL,SendTo="";
			string[] B = new string[4];
			// B starts as empty strings, so an invalid or unknown ID shows a blank mail instead of
			// failing.
			for(int i=0;i<4;i++){B[i]="";}
			ID=pnx.ck("ID");
			SendTo=pnx.ck("SendTo");
			if (IsIdList(ID))
			{
				// Both the read mark and the select only touch mail received by the current user.
				SQL="update P_QZ_U7 set U7_6='N' where U1_1_2='"+LoginName+"' and U7_ID="+ID;
				pnx.WriteDB(SQL);
				SQL="select U7_1,U7_2,U7_5,U1_1 from P_QZ_U7 where U1_1_2='"+LoginName+"' and U7_ID="+ID;
				pnx.GetDB2(SQL,"U7_1,U7_2,U7_5,U1_1",ref B);
				U7_1=B[0].ToString();
				U7_2=pnx.ubb(B[1].ToString());
				
				// Line breaks become the two-character text \r\n, so the body can sit inside a
				// script string.
				U7_2=U7_2.Replace("\r\n","\\r\\n");

				// The sender is shown as a link to their profile in a new window.
				U1_1="<a href=AspxOS_User.aspx?A=LookUser&LookUser="+B[3].ToString()+" target=_blank>"+B[3].ToString()+"</a>";

				U7_5=B[2].ToString();
			}
            HTM.Append(pnx.ReadMB(M1_1,"12","M1_5"));
			Response.Write(HTM.Replace("<!--区公用代码-->",MB_Menu).Replace("<!--信件标题-->",U7_1).Replace("<!--信件内容-->",U7_2).Replace("<!--发信人-->",U1_1).Replace("<!--发信日期-->",U7_5));
			Response.Write("<script>");
			Response.Write("function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.U7_1.value,'标题')==0) {document.L.U7_1.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.U1_1_2.value,'收信人帐号')==0) {document.L.U1_1_2.select(); return false;}");
			Response.Write("}");
			Response.Write("function HF()");
			Response.Write("{");
			// HF fills the recipient with the sender and the title with 回复： plus the old title,
			// escaping single quotes for the script string, then shows the SE block.
			Response.Write("document.L.U1_1_2.value='"+B[3].ToString()+"';");
			Response.Write("document.L.U7_1.value='回复："+B[0].ToString().Replace("'","\\'")+"';");
			Response.Write("document.all.SE.style.display='';");
			Response.Write("}");
			if (SendTo!="") {Response.Write("L.U1_1_2.value='"+SendTo+"';document.all.SE.style.display='';");}
			Response.Write("</script>");
			
			web_end();
        }
        //*************************************************************************
        private void D1_4_7()
        {///已删 10
			// Deleted-mail page: the inbox layout with box "2", and a CZ that maps Del to D1_4_3
			// and UnDel to D1_4_2.
			web_head("10");
			pnx.User_WZ(LoginName,M1_1,"10");
			pnx.JsCk();
			pnx.JsCo();

			System.Text.StringBuilder HTM = new System.Text.StringBuilder();
			
			if(pnx.User_HY(LoginName,"")!="Y") //判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}

			HTM.Append(pnx.ReadMB(M1_1,"10","M1_5"));
			HTM.Replace("<!--区公用代码-->",MB_Menu);
			System.Text.RegularExpressions.Regex re=new System.Text.RegularExpressions.Regex("<!--信件列表-->");
			String[] Htm=re.Split(HTM.ToString());
			Response.Write(Htm[0]);
			switch(pnx.SelSQL())
			{
				case "0":
					D1_4_SQL(LoginName,"2","D1_4_7",Htm[1].ToString(),Htm[2].ToString(),Htm[3].ToString());
					break;
				case "1":
					D1_4_MDB(LoginName,"2","D1_4_7",Htm[1].ToString(),Htm[2].ToString(),Htm[3].ToString());
					break;
			}

			Response.Write("<script>");
			Response.Write("function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.U7_1.value,'标题')==0) {document.L.U7_1.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.U1_1_2.value,'收信人帐号')==0) {document.L.U1_1_2.select(); return false;}");
			Response.Write("}");
			Response.Write("function CZ()");
			Response.Write("{");
			Response.Write("n=L2.elements.length;S=0;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){if(L2.elements[i].checked==true){S++;}}}");
			Response.Write("if(S<1){alert('请选择一个信件！');return false;}");
			Response.Write("S=0;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='MySel'){if(L2.elements[i].checked==true){SEL=L2.elements[i].value;S++;}}}");
			Response.Write("if(S<1){alert('请选择一个操作功能！');return false;}");
			Response.Write("switch(SEL)");
			Response.Write("{");
			Response.Write("case 'Del':");
			Response.Write("document.L2.A.value='D1_4_3';");
			Response.Write("break;");
			Response.Write("case 'UnDel':");
			Response.Write("document.L2.A.value='D1_4_2';");
			Response.Write("break;");
			Response.Write("}");
			Response.Write("document.L2.target='_self';document.L2.submit();return;");
			Response.Write("}");
			Response.Write("function Sel()");
			Response.Write("{");
			Response.Write("n=L2.elements.length;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){L2.elements[i].checked=L2.All.checked}}");
			Response.Write("}");
			Response.Write("</script>");
			Response.Write("<script>L.U1_1.value='"+LoginName+"'</script>");
			web_end();
        }
        /// <summary>
        /// Sent-mail page: box "3", where each row's sender column is the current user, and Del
        /// maps to D1_4_4.
        /// </summary>
        private void D1_4_8()
        {///已发 11
			web_head("10");
			pnx.User_WZ(LoginName,M1_1,"10");
			pnx.JsCk();
			pnx.JsCo();

			if(pnx.User_HY(LoginName,"")!="Y") //判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();
			HTM.Append(pnx.ReadMB(M1_1,"10","M1_5"));
			HTM.Replace("<!--区公用代码-->",MB_Menu);
			System.Text.RegularExpressions.Regex re=new System.Text.RegularExpressions.Regex("<!--信件列表-->");
			String[] Htm=re.Split(HTM.ToString());
			Response.Write(Htm[0]);
			switch(pnx.SelSQL())
			{
				case "0":
					D1_4_SQL(LoginName,"3","D1_4_8",Htm[1].ToString(),Htm[2].ToString(),Htm[3].ToString());
					break;
				case "1":
					D1_4_MDB(LoginName,"3","D1_4_8",Htm[1].ToString(),Htm[2].ToString(),Htm[3].ToString());
					break;
			}

			Response.Write("<script>");
			Response.Write("function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.U7_1.value,'标题')==0) {document.L.U7_1.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.U1_1_2.value,'收信人帐号')==0) {document.L.U1_1_2.select(); return false;}");
			Response.Write("}");
			Response.Write("function CZ()");
			Response.Write("{");
			Response.Write("n=L2.elements.length;S=0;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){if(L2.elements[i].checked==true){S++;}}}");
			Response.Write("if(S<1){alert('请选择一个信件！');return false;}");
			Response.Write("S=0;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='MySel'){if(L2.elements[i].checked==true){SEL=L2.elements[i].value;S++;}}}");
			Response.Write("if(S<1){alert('请选择一个操作功能！');return false;}");
			Response.Write("switch(SEL)");
			Response.Write("{");
			Response.Write("case 'Del':");
			Response.Write("document.L2.A.value='D1_4_4';");
			Response.Write("break;");
			Response.Write("}");
			Response.Write("document.L2.target='_self';document.L2.submit();return;");
			Response.Write("}");
			Response.Write("function Sel()");
			Response.Write("{");
			Response.Write("n=L2.elements.length;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){L2.elements[i].checked=L2.All.checked}}");
			Response.Write("}");
			Response.Write("</script>");
			Response.Write("<script>L.U1_1.value='"+LoginName+"'</script>");
			web_end();
        }
        //*************************************************************************
        private void D1_5()
        {
			web_head("13");
			pnx.User_WZ(LoginName,M1_1,"13");
			
			pnx.JsCk();
			pnx.JsCo();
			
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();

			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}

			string U4_1T,LookNBID;
			System.Text.StringBuilder S=new System.Text.StringBuilder();
			S.Length=0;
			// A posted LookNBID wins: "ALL" clears the filter and any other value is kept through
			// pnx.WCK with 0.05; when nothing is posted the earlier value is read back through
			// pnx.GCK.
			LookNBID= pnx.cf("LookNBID");//显示网站类别。
			if(LookNBID!="") 
			{
				if(LookNBID!="ALL") {pnx.WCK("pnx.LookNBID",LookNBID,0.05);}else{LookNBID="";}
			}else{LookNBID=pnx.GCK("pnx.LookNBID");}


			HTM.Append(pnx.ReadMB(M1_1,"13","M1_5"));
			// Comma list of category IDs, kept in Session by GetUrlCategories.
			U4_1T=GetUrlCategories(LoginName);//取得网站类别

			// An empty list still splits into one empty entry, which gives a single blank option.
			string[] NBIDS=U4_1T.Split(',');
			for (int i=0;i<NBIDS.Length;i++)
			{
				S.Append("<option value='").Append(NBIDS[i]);
				S.Append("'");
				if(NBIDS[i].ToString()==LookNBID && LookNBID!="") {S.Append(" selected ");}
				// The option text is the name GetUrlCategories stored under UrlNB_{id}_{user}.
				S.Append(">").Append(Session["UrlNB_"+NBIDS[i].ToString()+"_"+LoginName]).Append("</option>");
			}
			string MyNBID=S.ToString();
			HTM.Replace("<!--区公用代码-->",MB_Menu).Replace("<!--网站分类-->",MyNBID);
			System.Text.RegularExpressions.Regex re=new System.Text.RegularExpressions.Regex("<!--网址列表-->");
			// The template needs two <!--网址列表--> markers: head, one cell template, tail.
			String[] Htm=re.Split(HTM.ToString());
			Response.Write(Htm[0]);
			switch(pnx.SelSQL())
			{
				case "0":
					D1_5_SQL(LoginName,LookNBID,Htm[1].ToString(),Htm[2].ToString());
					break;
				case "1":
					D1_5_MDB(LoginName,LookNBID,Htm[1].ToString(),Htm[2].ToString());
					break;
			}

			Response.Write("<script>");
			// AddU requires URL, name and category and posts D1_5_1; AddN posts a new category
			// name to D1_5_2; AddC a new name to D1_5_5; AddD posts D1_5_6.
			Response.Write("function AddU()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.U4_1.value,'网址')==0) {document.L.U4_1.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.U4_2.value,'网站名称')==0) {document.L.U4_2.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.U4_1_2.value,'网站分类')==0) {return false;}");
			Response.Write("L.A.value='D1_5_1';document.L.submit();return;");
			Response.Write("}");
			Response.Write("function AddN()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.U4_1N.value,'网址分类')==0) {document.L.U4_1N.select(); return false;}");
			Response.Write("L.A.value='D1_5_2';document.L.submit();return;");
			Response.Write("}");
			Response.Write("function AddC()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.NewU4_1.value,'网址分类')==0) {document.L.NewU4_1.select(); return false;}");
			Response.Write("L.A.value='D1_5_5';document.L.submit();return;");
			Response.Write("}");
			Response.Write("function AddD()");
			Response.Write("{");
			Response.Write("L.A.value='D1_5_6';document.L.submit();return;");
			Response.Write("}");
			// GoToSel reloads this page with the chosen category as LookNBID.
			Response.Write("function GoToSel()");
			Response.Write("{");
			Response.Write("L.LookNBID.value=document.L.LookUrlNB.options[document.L.LookUrlNB.selectedIndex].value;");
			Response.Write("L.A.value='D1_5';document.L.submit();return;");
			Response.Write("}");
			Response.Write("function CZ()");
			Response.Write("{");
			Response.Write("n=L2.elements.length;S=0;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){if(L2.elements[i].checked==true){S++;}}}");
			Response.Write("if(S<1){alert('请选择一个网站！');return false;}");
			Response.Write("S=0;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='MySel'){if(L2.elements[i].checked==true){SEL=L2.elements[i].value;S++;}}}");
			Response.Write("if(S<1){alert('请选择一个操作功能！');return false;}");
			Response.Write("switch(SEL)");
			Response.Write("{");
			Response.Write("case 'Del':");
			Response.Write("document.L2.A.value='D1_5_3';");
			Response.Write("break;");
			Response.Write("case 'MoveTo':");
			Response.Write("document.L2.A.value='D1_5_4';");
			Response.Write("break;");
			Response.Write("}");
			Response.Write("document.L2.target='_self';document.L2.submit();return;");
			Response.Write("}");
			Response.Write("function Sel()");
			Response.Write("{");
			Response.Write("n=L2.elements.length;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){L2.elements[i].checked=L2.All.checked}}");
			Response.Write("}");
			Response.Write("</script>");
			Response.Write("<script>L.U1_1.value='"+LoginName+"'</script>");
			web_end();
        }
        /// <summary>
        /// Toolbar row with select-all, a MoveTo dropdown of the user's categories and Del; CZ on
        /// the page maps them to D1_5_4 and D1_5_3.
        /// </summary>
        private void D1_5T(string LoginName)
        {
			Response.Write("<tr class=top_table_td_bg2>");
			Response.Write("<td colspan=18>");
			Response.Write("<table cellSpacing=1 cellPadding=0 width=100%>");
			Response.Write("<tr>");
			Response.Write("<td align=center width=28><input type=checkbox name=All onclick=Sel()></td><td>全选</td>");
			Response.Write("<td>");
			Response.Write("<input type=radio name=MySel value='MoveTo'>");
			Response.Write("移动所选择的网站到分类==><select name=MoveTo>");
			string U4_1T=GetUrlCategories(LoginName);
			string[] NBIDS=U4_1T.Split(',');
			for (int i=0;i<NBIDS.Length;i++)
			{
				Response.Write("<option value='");
				Response.Write(NBIDS[i]);
				Response.Write("'>");
				Response.Write(Session["UrlNB_"+NBIDS[i].ToString()+"_"+LoginName]);
				Response.Write("</option>");
			}
			Response.Write("</select>&nbsp;&nbsp;&nbsp;&nbsp;");
			Response.Write("<input type=radio name=MySel value='Del'>删 除&nbsp;&nbsp;&nbsp;&nbsp;");
			Response.Write("</td>");
			Response.Write("</tr>");			
			Response.Write("<tr><td colspan=18 align=right><input type=submit value=' 执行命令 '></td></tr>");
			Response.Write("</table>");
			Response.Write("</td></tr>");
        }
        /// <summary>
        /// Returns the user's category IDs as a comma list, loading them only when the Session key
        /// UrlNB_ID_{user} is absent. The handlers that add, rename or delete a category remove
        /// that key so the next call reloads; names are kept under UrlNB_{id}_{user}.
        /// </summary>
        public string GetUrlCategories(string U1_1)
        {
            string ID="";
			if(Session["UrlNB_ID_"+U1_1]==null)
			{
				// Categories and bookmarks share P_QZ_U4: SubID 0 marks a category (U4_1 name,
				// U4_2 sort text), any other SubID is a bookmark in that category.
				string strSQL="select * from P_QZ_U4 where SubID=0 and U1_1='"+U1_1+"' order by U4_2";
				switch(pnx.SelSQL())
				{
					case "0":
						D1_5_NB_SQL(U1_1,strSQL);
						break;
					case "1":
						D1_5_NB_MDB(U1_1,strSQL);
						break;
				}
			}
			if(Session["UrlNB_ID_"+U1_1]!=null) {ID=Session["UrlNB_ID_"+U1_1].ToString();}
			return ID;

        }
        /// <summary>
        /// Reads the category rows through SqlClient, storing each name and the joined ID list in
        /// Session.
        /// </summary>
        private void D1_5_NB_SQL(string U1_1,string strSQL)
        {
			System.Text.StringBuilder S1 = new System.Text.StringBuilder();
			S1.Length=0;
			string MyID;
			SqlConnection Conn= new SqlConnection(pnx.MySQL());
			try
			{
				SqlCommand Comm= new SqlCommand(strSQL);
				Comm.Connection=Conn;
				Comm.Connection.Open();
				SqlDataReader Read=Comm.ExecuteReader();
				while (Read.Read())
				{
					MyID=Read["U4_ID"].ToString();
					S1.Append(MyID).Append(",");
					Session["UrlNB_"+MyID+"_"+U1_1]=Read["U4_1"];
				}
				Comm.Connection.Close();
				Conn.Close();
			}
			finally
			{
				if(Conn != null)
				Conn.Dispose();
			}
			// Stored even when empty, so a user with no categories is not queried again until the
			// key is removed.
			Session["UrlNB_ID_"+U1_1]=S1.ToString().TrimEnd(',');
        }
        /// <summary>
        /// OleDb twin of D1_5_NB_SQL.
        /// </summary>
        private void D1_5_NB_MDB(string U1_1,string strSQL)
        {
			System.Text.StringBuilder S1 = new System.Text.StringBuilder();
			S1.Length=0;
			string MyID;
			OleDbConnection Conn= new OleDbConnection(pnx.MyMDB());
			try
			{
				OleDbCommand Comm= new OleDbCommand(strSQL);
				Comm.Connection=Conn;
				Comm.Connection.Open();
				OleDbDataReader Read=Comm.ExecuteReader();
				while (Read.Read())
				{
					MyID=Read["U4_ID"].ToString();
					S1.Append(MyID).Append(",");
					Session["UrlNB_"+MyID+"_"+U1_1]=Read["U4_1"];
				}
				Comm.Connection.Close();
				Conn.Close();
			}
			finally
			{
				if(Conn != null)
				Conn.Dispose();
			}
			Session["UrlNB_ID_"+U1_1]=S1.ToString().TrimEnd(',');
        }
        //************
        private void D1_5_1()
        {
			pnx.IsReg(evvitor());
            string sql;
			string U4_1,U4_1N,U4_2,U1_1T;
			U4_1=pnx.cf("U4_1");
			U4_1N=pnx.cf("U4_1_2");
			U4_2=pnx.cf("U4_2");
			
			U1_1T=LoginName;
			// The category must be an integer; otherwise the user is sent back with a message and
			// return skips the insert.
			if(!IsIdList(U4_1N)) {pnx.GoTo("AspxOS_User.aspx?A=D1_5","请选择一个网站分类！");return;}
			sql="insert into P_QZ_U4(SubID,U1_1,U4_1,U4_2) values("+U4_1N+",'"+U1_1T+"','"+U4_1+"','"+U4_2+"')";
			pnx.WriteDB(sql);
			pnx.GoTo("AspxOS_User.aspx?A=D1_5");
        }
        //************
        private void D1_5_2()
        {
            // Adds a category row with SubID 0 and sort text '100', then drops the Session list so
            // the new category is loaded.
            pnx.IsReg(evvitor());
            string sql;
			string U4_1N,U1_1T;			
			U1_1T=LoginName;
			U4_1N=pnx.cf("U4_1N");
			sql="insert into P_QZ_U4(SubID,U1_1,U4_1,U4_2) values(0,'"+U1_1T+"','"+U4_1N+"','100')";
			pnx.WriteDB(sql);
			//重新读取此用户的网站分类
			Session.Remove("UrlNB_ID_"+U1_1T);
			pnx.GoTo("AspxOS_User.aspx?A=D1_5");
        }
        /// <summary>
        /// One page of bookmarks, four cells per table row. With a valid category U4_1N only that
        /// category is listed, otherwise all of the user's bookmarks.
        /// </summary>
        private void D1_5_SQL(string U1_1,string U4_1N,string HTM1,string HTM2)
        {
			
			System.Text.StringBuilder H = new System.Text.StringBuilder();
			const int Max=2;//样式类别
			int H_1=0;
			int H_2=0;
			const string ThisUrl="D1_5";

			string U4_ID,U4_1,U4_2,SQL;
			string SQLM="";
			//得到总数量NUM
			string NUMSQL;
			string INBOX="";
			// 72 per page unless GetSet "9_5" is set; the paging steps below are the same as in
			// D1_4_SQL.
			int MaxPage=72;
			//页面数
			int PageNext,NowPage,PageM;//当前页面
			int NUM=0;//记录数
			if (pnx.GetSet("9_5")!="") {MaxPage=Convert.ToInt16(pnx.GetSet("9_5"));}
			

			if(!IsIdList(U4_1N)) 
            {
                SQLM="select count(*) as c from P_QZ_U4 where SubID<>0 and U1_1='"+U1_1+"'";
                INBOX=" U4_1,U4_2,U4_ID from P_QZ_U4 where  SubID<>0 and U1_1='"+U1_1+"' order by U4_ID DESC";
            }
			else 
            {
                SQLM="select count(*) as c from P_QZ_U4 where SubID="+U4_1N+" and U1_1='"+U1_1+"'";
                INBOX=" U4_1,U4_2,U4_ID from P_QZ_U4 where  SubID="+U4_1N+" and U1_1='"+U1_1+"' order by U4_ID DESC";
            }


            NUM=Convert.ToInt32(pnx.GetSqlMax(SQLM));

			string NextPage=pnx.ck("NextPage");
			string NextPage8=pnx.ck("NextPage8");
			if(NextPage!=""){PageNext=Convert.ToInt32(NextPage);}else{PageNext=0;}
			if(NextPage8!=""){PageNext=Convert.ToInt32(NextPage8)-1;}
			if (PageNext*MaxPage>=NUM) {PageNext=NUM/MaxPage;}
			if(PageNext>=0){NowPage=(PageNext+1)*MaxPage;}else{NowPage=MaxPage;}
			PageM=NowPage-MaxPage;PageNext=NUM-PageM;
			int CountPage;//总页数
			CountPage=NUM/MaxPage;
			if(CountPage.ToString().IndexOf(".")>0) {CountPage=CountPage+1;}
			if(PageNext>MaxPage) {PageNext=MaxPage;}
			if (PageNext<=MaxPage) {NowPage=PageM+PageNext;}
			if(pnx.ck("PageEnd")=="Y")
			{
				NowPage=NUM;
				PageM=NowPage-MaxPage;
				PageNext=CountPage;
			}
			if(NowPage<1){NowPage=1;}
			SQL="select top "+NowPage.ToString()+INBOX;
		
			SqlConnection Conn= new SqlConnection(pnx.MySQL());
			try
			{
				SqlCommand Comm= new SqlCommand(SQL);
				Comm.Connection=Conn;
				Comm.Connection.Open();
				SqlDataReader Read=Comm.ExecuteReader();
				for(int i=0;i<PageM;i++) {Read.Read();}
				for(int i=PageM;i<NowPage;i++)
				{
					if (Read.Read())
					{
						U4_ID=Read["U4_ID"].ToString();
						U4_1=Read["U4_1"].ToString();
						U4_2=Read["U4_2"].ToString();
						//HTML
						if(H_2.ToString()=="0")
						{
							// H_2 counts cells in the current row; at 0 a new row opens with its
							// class alternating 1, 2.
							H_1++;
							if(H_1>Max) {H_1=1;}
							Response.Write("<tr class=top_table_td_bg"+H_1+">");
						}
						H_2++;
						H.Length=0;H.Append(HTM1);
						Response.Write(H.Replace("<!--网址编号-->",U4_ID).Replace("<!--网站网址-->",U4_1).Replace("<!--网站名称-->",U4_2));
						// After the fourth cell the row closes and the count starts again.
						if(H_2>3) {Response.Write("</tr>");H_2=0;}
					}
				}
				Comm.Connection.Close();
				Conn.Close();
				// Pads the last row to four cells: six bookmarks leave two in the second row, so
				// two empty cells are written before </tr>.
				if(H_2<4)
				{
					for(int i=0;i<(4-H_2);i++)
					{
						Response.Write("<td></td>");
					}
					Response.Write("</tr>");
				}
			}
			finally
			{
				if(Conn != null)
				Conn.Dispose();
			}

			D1_5T(U1_1);
			Response.Write(HTM2);
			Response.Write(pnx.PageEnd(M1_1,"14",NUM,MaxPage,CountPage,PageNext,ThisUrl));

        }
        /// <summary>
        /// OleDb twin of D1_5_SQL.
        /// </summary>
        private void D1_5_MDB(string U1_1,string U4_1N,string HTM1,string HTM2)
        {
			
			System.Text.StringBuilder H = new System.Text.StringBuilder();
			const int Max=2;//样式类别
			int H_1=0;
			int H_2=0;
			const string ThisUrl="D1_5";

			string U4_ID,U4_1,U4_2,SQL;
			string SQLM="";
			//得到总数量NUM
			string NUMSQL;
			string INBOX="";
			int MaxPage=72;
			//页面数
			int PageNext,NowPage,PageM;//当前页面
			int NUM=0;//记录数
			if (pnx.GetSet("9_5")!="") {MaxPage=Convert.ToInt16(pnx.GetSet("9_5"));}

			
			if(!IsIdList(U4_1N)) 
            {
                SQLM="select count(*) as c from P_QZ_U4 where SubID<>0 and U1_1='"+U1_1+"'";
                INBOX=" U4_1,U4_2,U4_ID from P_QZ_U4 where  SubID<>0 and U1_1='"+U1_1+"' order by U4_ID DESC";
            }
			else 
            {
                SQLM="select count(*) as c from P_QZ_U4 where SubID="+U4_1N+" and U1_1='"+U1_1+"'";
                INBOX=" U4_1,U4_2,U4_ID from P_QZ_U4 where  SubID="+U4_1N+" and U1_1='"+U1_1+"' order by U4_ID DESC";
            }

			
			NUM=Convert.ToInt32(pnx.GetMdbMax(SQLM));

			string NextPage=pnx.ck("NextPage");
			string NextPage8=pnx.ck("NextPage8");
			if(NextPage!=""){PageNext=Convert.ToInt32(NextPage);}else{PageNext=0;}
			if(NextPage8!=""){PageNext=Convert.ToInt32(NextPage8)-1;}
			if (PageNext*MaxPage>=NUM) {PageNext=NUM/MaxPage;}
			if(PageNext>=0){NowPage=(PageNext+1)*MaxPage;}else{NowPage=MaxPage;}
			PageM=NowPage-MaxPage;PageNext=NUM-PageM;
			int CountPage;//总页数
			CountPage=NUM/MaxPage;
			if(CountPage.ToString().IndexOf(".")>0) {CountPage=CountPage+1;}
			if(PageNext>MaxPage) {PageNext=MaxPage;}
			if (PageNext<=MaxPage) {NowPage=PageM+PageNext;}
			if(pnx.ck("PageEnd")=="Y")
			{
				NowPage=NUM;
				PageM=NowPage-MaxPage;
				PageNext=CountPage;
			}
			if(NowPage<1){NowPage=1;}
			SQL="select top "+NowPage.ToString()+INBOX;
		
			OleDbConnection Conn= new OleDbConnection(pnx.MyMDB());
			try
			{
				OleDbCommand Comm= new OleDbCommand(SQL);
				Comm.Connection=Conn;
				Comm.Connection.Open();
				OleDbDataReader Read=Comm.ExecuteReader();
				for(int i=0;i<PageM;i++) {Read.Read();}
				for(int i=PageM;i<NowPage;i++)
				{
					if (Read.Read())
					{
						U4_ID=Read["U4_ID"].ToString();
						U4_1=Read["U4_1"].ToString();
						U4_2=Read["U4_2"].ToString();
						//HTML
						if(H_2.ToString()=="0")
						{
							H_1++;
							if(H_1>Max) {H_1=1;}
							Response.Write("<tr class=top_table_td_bg"+H_1+">");
						}
						H_2++;
						H.Length=0;H.Append(HTM1);
						Response.Write(H.Replace("<!--网址编号-->",U4_ID).Replace("<!--网站网址-->",U4_1).Replace("<!--网站名称-->",U4_2));
						if(H_2>3) {Response.Write("</tr>");H_2=0;}
					}
				}
				Comm.Connection.Close();
				Conn.Close();
				if(H_2<4)
				{
					for(int i=0;i<(4-H_2);i++)
					{
						Response.Write("<td></td>");
					}
					Response.Write("</tr>");
				}
			}
			finally
			{
				if(Conn != null)
				Conn.Dispose();
			}

			D1_5T(U1_1);
			Response.Write(HTM2);
			Response.Write(pnx.PageEnd(M1_1,"14",NUM,MaxPage,CountPage,PageNext,ThisUrl));
        }
        //*************************************************************************
        private void D1_5_3()
        {
            // Deletes the selected bookmarks, only among rows owned by the current user.
            pnx.IsReg(evvitor());
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			
			string sql,SelID;
			SelID=pnx.cf("SelID");
			if (IsIdList(SelID))
			{
				sql="delete from P_QZ_U4 where U4_ID in("+SelID+") and U1_1='"+LoginName+"'";
				pnx.WriteDB(sql);
			}
			pnx.GoTo("AspxOS_User.aspx?A=D1_5");
        }
        //************
        private void D1_5_4()
        {
			// Moves the selected bookmarks to the MoveTo category; both values must be integer
			// lists.
			pnx.IsReg(evvitor());
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			
			string sql,SelID,MoveTo;
			SelID=pnx.cf("SelID");
			MoveTo=pnx.cf("MoveTo");
			if (IsIdList(SelID) && IsIdList(MoveTo))
			{
				sql="update P_QZ_U4 set SubID="+MoveTo+" where U4_ID in("+SelID+") and U1_1='"+LoginName+"'";
				pnx.WriteDB(sql);
			}
			pnx.GoTo("AspxOS_User.aspx?A=D1_5");

        }
        //************
        private void D1_5_5()
        {
			// Renames a category: U4_1_2 is the category ID and NewU4_1 the new name; the Session
			// list is dropped afterwards.
			pnx.IsReg(evvitor());
			if(pnx.User_HY(LoginName,"")!="Y") //判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			
			string sql,ID,U4_1;
			ID=pnx.cf("U4_1_2");
			U4_1=pnx.cf("NewU4_1");
			if (IsIdList(ID))
			{
				sql="update P_QZ_U4 set U4_1='"+U4_1+"' where U4_ID="+ID+" and U1_1='"+LoginName+"'";
				pnx.WriteDB(sql);
			}
			//重新读取此用户的网站分类
			Session.Remove("UrlNB_ID_"+LoginName);
			pnx.GoTo("AspxOS_User.aspx?A=D1_5");

        }
        //************
        private void D1_5_6()
        {
			// Deletes a category only when no row names it as SubID; otherwise the user is asked
			// to remove its bookmarks first.
			pnx.IsReg(evvitor());
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			
			string sql,ID;
			ID=pnx.cf("U4_1_2");//分类ID值
			if (IsIdList(ID))
			{
                //判断此分类下是否还有网站，有的话警告，没有的话删除此分类；此功能为后来新添加，解决问题两个，其一合理删除类别，类别存在网站 
                //漏删问题，其二隔离类别和网站直接的数据联系，以免隔断子类的联系。
                //判断此分类下面是否有网站
                sql="select U4_ID from P_QZ_U4 where SubID="+ID;
                // A "Y" from pnx.CkDB stops the delete with the message; this SubID test is not
                // limited to the current user.
                if(pnx.CkDB(sql)=="Y"){pnx.GoTo("AspxOS_User.aspx?A=D1_5","类别下面还有网站记录！请删除此类别下所有网站之后再进行这个操作。");return;}

                sql="delete from P_QZ_U4 where U4_ID="+ID+" and U1_1='"+LoginName+"'";
				pnx.WriteDB(sql);
			}
			//重新读取此用户的网站分类
			Session.Remove("UrlNB_ID_"+LoginName);
			pnx.GoTo("AspxOS_User.aspx?A=D1_5");

        }
        //*************************************************************************
        private void D1_6()
        {
			// Contacts page, page code "15": template head, paged list from D1_6_SQL or D1_6_MDB
			// between <!--通讯列表--> markers, and a CZ mapping Del to D1_6_3 and Chg to D1_6_4.
			web_head("15");
			pnx.User_WZ(LoginName,M1_1,"15");

			pnx.JsCk();
			pnx.JsCo();
			
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();
			
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			HTM.Append(pnx.ReadMB(M1_1,"15","M1_5"));
			HTM.Replace("<!--区公用代码-->",MB_Menu);
			System.Text.RegularExpressions.Regex re=new System.Text.RegularExpressions.Regex("<!--通讯列表-->");
			String[] Htm=re.Split(HTM.ToString());
			Response.Write(Htm[0]);
			switch(pnx.SelSQL())
			{
				case "0":
					D1_6_SQL(LoginName,"D1_6",Htm[1].ToString(),Htm[2].ToString());
					break;
				case "1":
					D1_6_MDB(LoginName,"D1_6",Htm[1].ToString(),Htm[2].ToString());
					break;
			}

			Response.Write("<script>");
			Response.Write("function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.U5_1.value,'姓名')==0) {document.L.U5_1.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.U5_2.value,'电话')==0) {document.L.U5_2.select(); return false;}");
			Response.Write("}");
			Response.Write("function CZ()");
			Response.Write("{");
			Response.Write("n=L2.elements.length;S=0;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){if(L2.elements[i].checked==true){S++;}}}");
			Response.Write("if(S<1){alert('请选择一个信件！');return false;}");
			Response.Write("S=0;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='MySel'){if(L2.elements[i].checked==true){SEL=L2.elements[i].value;S++;}}}");
			Response.Write("if(S<1){alert('请选择一个操作功能！');return false;}");
			Response.Write("switch(SEL)");
			Response.Write("{");
			Response.Write("case 'Del':");
			Response.Write("document.L2.A.value='D1_6_3';");
			Response.Write("break;");
			Response.Write("case 'Chg':");
			Response.Write("document.L2.A.value='D1_6_4';");
			Response.Write("break;");
			Response.Write("}");
			Response.Write("document.L2.target='_self';document.L2.submit();return;");
			Response.Write("}");
			Response.Write("function Sel()");
			Response.Write("{");
			Response.Write("n=L2.elements.length;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){L2.elements[i].checked=L2.All.checked}}");
			Response.Write("}");
			Response.Write("</script>");
			Response.Write("<script>L.U1_1.value='"+LoginName+"'</script>");
			web_end();
        }
        /// <summary>
        /// Toolbar row with select-all and the Chg and Del radios.
        /// </summary>
        private void D1_6T()
        {
			Response.Write("<tr class=top_table_td_bg2>");
			Response.Write("<td colspan=18>");
			Response.Write("<table cellSpacing=1 cellPadding=0 width=100%>");
			Response.Write("<tr>");
			Response.Write("<td align=center width=28><input type=checkbox name=All onclick=Sel()></td><td>全选</td>");
			Response.Write("<td>");
			Response.Write("<input type=radio name=MySel value='Chg'>修 改&nbsp;&nbsp;&nbsp;&nbsp;");
			Response.Write("<input type=radio name=MySel value='Del'>删 除&nbsp;&nbsp;&nbsp;&nbsp;");
			Response.Write("</td>");
			Response.Write("</tr>");			
			Response.Write("<tr><td colspan=18 align=right><input type=submit value=' 执行命令 '></td></tr>");
			Response.Write("</table>");
			Response.Write("</td></tr>");
        }
        /// <summary>
        /// One page of the user's contacts, newest U5_ID first, 18 per page unless GetSet "9_6" is
        /// set; paging as in D1_4_SQL. U5_1 is the name, U5_2 the phone, U5_3 the address.
        /// </summary>
        private void D1_6_SQL(string U1_1T,string ThisUrl,string HTM1,string HTM2)
        {
			
			System.Text.StringBuilder H = new System.Text.StringBuilder();
			const int Max=2;//样式类别
			int H_1=0;
			string U5_ID,U5_1,U5_2,U5_3,SQL;
			string SQLM="";
			//得到总数量NUM
			string NUMSQL;
			string INBOX="";
			int MaxPage=18;
			//页面数
			int PageNext,NowPage,PageM;//当前页面
			int NUM=0;//记录数
			if (pnx.GetSet("9_6")!="") {MaxPage=Convert.ToInt16(pnx.GetSet("9_6"));}
			SQLM="select count(*) as c from P_QZ_U5 where U1_1='"+U1_1T+"'";
			INBOX=" * from P_QZ_U5 where  U1_1='"+U1_1T+"' order by U5_ID DESC";

			
			NUM=Convert.ToInt32(pnx.GetSqlMax(SQLM));

			string NextPage=pnx.ck("NextPage");
			string NextPage8=pnx.ck("NextPage8");
			if(NextPage!=""){PageNext=Convert.ToInt32(NextPage);}else{PageNext=0;}
			if(NextPage8!=""){PageNext=Convert.ToInt32(NextPage8)-1;}
			if (PageNext*MaxPage>=NUM) {PageNext=NUM/MaxPage;}
			if(PageNext>=0){NowPage=(PageNext+1)*MaxPage;}else{NowPage=MaxPage;}
			PageM=NowPage-MaxPage;PageNext=NUM-PageM;
			int CountPage;//总页数
			CountPage=NUM/MaxPage;
			if(CountPage.ToString().IndexOf(".")>0) {CountPage=CountPage+1;}
			if(PageNext>MaxPage) {PageNext=MaxPage;}
			if (PageNext<=MaxPage) {NowPage=PageM+PageNext;}
			if(pnx.ck("PageEnd")=="Y")
			{
				NowPage=NUM;
				PageM=NowPage-MaxPage;
				PageNext=CountPage;
			}
			if(NowPage<1){NowPage=1;}
			SQL="select top "+NowPage.ToString()+INBOX;
		
			SqlConnection Conn= new SqlConnection(pnx.MySQL());
			try
			{
				SqlCommand Comm= new SqlCommand(SQL);
				Comm.Connection=Conn;
				Comm.Connection.Open();
				SqlDataReader Read=Comm.ExecuteReader();
				for(int i=0;i<PageM;i++) {Read.Read();}
				for(int i=PageM;i<NowPage;i++)
				{
					if (Read.Read())
					{
						H_1++;
						U5_ID=Read["U5_ID"].ToString();
						U5_1=Read["U5_1"].ToString();
						U5_2=Read["U5_2"].ToString();
						U5_3=Read["U5_3"].ToString();
						//HTML
						if(H_1>Max) {H_1=1;}
						H.Length=0;H.Append(HTM1);
						Response.Write(H.Replace("<!--CSS变换号-->",H_1.ToString()).Replace("<!--通讯编号-->",U5_ID).Replace("<!--通讯姓名-->",U5_1).Replace("<!--通讯电话-->",U5_2).Replace("<!--通讯地址-->",U5_3));
					}
				}
				Comm.Connection.Close();
				Conn.Close();
			}
			finally
			{
				if(Conn != null)
				Conn.Dispose();
			}

			D1_6T();
			Response.Write(HTM2);
			Response.Write(pnx.PageEnd(M1_1,"14",NUM,MaxPage,CountPage,PageNext,ThisUrl));

        }
        /// <summary>
        /// OleDb twin of D1_6_SQL.
        /// </summary>
        private void D1_6_MDB(string U1_1T,string ThisUrl,string HTM1,string HTM2)
        {
			
			System.Text.StringBuilder H = new System.Text.StringBuilder();
			const int Max=2;//样式类别
			int H_1=0;
			string U5_ID,U5_1,U5_2,U5_3,SQL;
			string SQLM="";
			//得到总数量NUM
			string NUMSQL;
			string INBOX="";
			int MaxPage=18;
			//页面数
			int PageNext,NowPage,PageM;//当前页面
			int NUM=0;//记录数
			if (pnx.GetSet("9_6")!="") {MaxPage=Convert.ToInt16(pnx.GetSet("9_6"));}
			SQLM="select count(*) as c from P_QZ_U5 where U1_1='"+U1_1T+"'";
			INBOX=" * from P_QZ_U5 where  U1_1='"+U1_1T+"' order by U5_ID DESC";

			
			NUM=Convert.ToInt32(pnx.GetMdbMax(SQLM));

			string NextPage=pnx.ck("NextPage");
			string NextPage8=pnx.ck("NextPage8");
			if(NextPage!=""){PageNext=Convert.ToInt32(NextPage);}else{PageNext=0;}
			if(NextPage8!=""){PageNext=Convert.ToInt32(NextPage8)-1;}
			if (PageNext*MaxPage>=NUM) {PageNext=NUM/MaxPage;}
			if(PageNext>=0){NowPage=(PageNext+1)*MaxPage;}else{NowPage=MaxPage;}
			PageM=NowPage-MaxPage;PageNext=NUM-PageM;
			int CountPage;//总页数
			CountPage=NUM/MaxPage;
			if(CountPage.ToString().IndexOf(".")>0) {CountPage=CountPage+1;}
			if(PageNext>MaxPage) {PageNext=MaxPage;}
			if (PageNext<=MaxPage) {NowPage=PageM+PageNext;}
			if(pnx.ck("PageEnd")=="Y")
			{
				NowPage=NUM;
				PageM=NowPage-MaxPage;
				PageNext=CountPage;
			}
			if(NowPage<1){NowPage=1;}
			SQL="select top "+NowPage.ToString()+INBOX;
		
			OleDbConnection Conn= new OleDbConnection(pnx.MyMDB());
			try
			{
				OleDbCommand Comm= new OleDbCommand(SQL);
				Comm.Connection=Conn;
				Comm.Connection.Open();
				OleDbDataReader Read=Comm.ExecuteReader();
				for(int i=0;i<PageM;i++) {Read.Read();}
				for(int i=PageM;i<NowPage;i++)
				{
					if (Read.Read())
					{
						H_1++;
						U5_ID=Read["U5_ID"].ToString();
						U5_1=Read["U5_1"].ToString();
						U5_2=Read["U5_2"].ToString();
						U5_3=Read["U5_3"].ToString();
						//HTML
						if(H_1>Max) {H_1=1;}
						H.Length=0;H.Append(HTM1);
						Response.Write(H.Replace("<!--CSS变换号-->",H_1.ToString()).Replace("<!--通讯编号-->",U5_ID).Replace("<!--通讯姓名-->",U5_1).Replace("<!--通讯电话-->",U5_2).Replace("<!--通讯地址-->",U5_3));
					}
				}
				Comm.Connection.Close();
				Conn.Close();
			}
			finally
			{
				if(Conn != null)
				Conn.Dispose();
			}

			D1_6T();
			Response.Write(HTM2);
			Response.Write(pnx.PageEnd(M1_1,"14",NUM,MaxPage,CountPage,PageNext,ThisUrl));
        }
        //*************************************************************************
        private void D1_6_1()
        {
			// Adds a contact for the current user, with the address cut to 250 characters.
			pnx.IsReg(evvitor());
			
			string sql;
			string U5_1,U5_2,U5_3,U1_1T;
			U5_1=pnx.cfw2("U5_1");
			U5_2=pnx.cfw2("U5_2");
			U5_3=pnx.cfw2("U5_3");
			
			U1_1T=LoginName;
			// Rejects only when both the name and LoginName are empty.
			if(U5_1==""&&U1_1T=="") {pnx.GoTo("AspxOS_User.aspx?A=D1_6","资料不全！");}

			int len=U5_3.Length;
			// A 300-character address keeps its first 250.
			if(len>250) {U5_3=U5_3.Remove(250,(len-250));}
		
			sql="insert into P_QZ_U5(U1_1,U5_1,U5_2,U5_3) values('"+U1_1T+"','"+U5_1+"','"+U5_2+"','"+U5_3+"')";
			pnx.WriteDB(sql);
			pnx.GoTo("AspxOS_User.aspx?A=D1_6");
        }
        //*************************************************************************
        private void D1_6_3()
        {
			// Deletes the selected contacts of the current user.
			pnx.IsReg(evvitor());
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			
			string sql,SelID;
			SelID=pnx.cf("SelID");
			if (IsIdList(SelID))
			{
				sql="delete from P_QZ_U5 where U5_ID in("+SelID+") and U1_1='"+LoginName+"'";
				pnx.WriteDB(sql);
			}
			pnx.GoTo("AspxOS_User.aspx?A=D1_6");

        }
        //************
        private void D1_6_4()
        {
			// Contact edit form, page code "17", filled from the record chosen by SelID and owned
			// by the user; A keeps empty strings when nothing is found.
			web_head("17");
			pnx.User_WZ(LoginName,M1_1,"17");

			pnx.JsCk();
			pnx.JsCo();
			
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();
			
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			string U5_1,U5_2,U5_3,SelID,SQL;
			string[] A={"","",""};
			SelID=pnx.cf("SelID");
			if(IsIdList(SelID))
			{
				SQL="select U5_1,U5_2,U5_3 from P_QZ_U5 where U5_ID="+SelID+" and U1_1='"+LoginName+"'";
				pnx.GetDB2(SQL,"U5_1,U5_2,U5_3",ref A);
				
			}
			U5_1=A[0].ToString();
			U5_2=A[1].ToString();
			U5_3=A[2].ToString();
			HTM.Append(pnx.ReadMB(M1_1,"17","M1_5"));
			Response.Write(HTM.Replace("<!--区公用代码-->",MB_Menu).Replace("<!--通讯编号-->",SelID).Replace("<!--通讯姓名-->",U5_1).Replace("<!--通讯电话-->",U5_2).Replace("<!--通讯地址-->",U5_3));
			Response.Write("<script>function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.U5_1.value,'姓名')==0) {document.L.U5_1.select(); return false;}");
			Response.Write("if(CkTxt2(document.L.U5_2.value,'电话')==0) {document.L.U5_2.select(); return false;}");
			Response.Write("}");
			Response.Write("</script>");
			Response.Write("<script>L.U1_1.value='"+LoginName+"'</script>");
			// The ID goes into the form so D1_6_5 knows which row to update.
			Response.Write("<script>L.U5_ID.value='"+SelID+"'</script>");
			web_end();
        }
        //************
        private void D1_6_5()
        {
			// Saves an edited contact. A non-integer U5_ID becomes "0", so the update then targets
			// ID 0 of this user.
			pnx.IsReg(evvitor());
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			
			string sql,U5_ID,U5_1,U5_2,U5_3;
			U5_ID=pnx.cf("U5_ID");
			U5_1=pnx.cfw2("U5_1");
			U5_2=pnx.cfw2("U5_2");
			U5_3=pnx.cfw2("U5_3");
			
			string U1_1T=LoginName;//用户帐号取自登陆，不取自表单。
			if(U5_1==""&&U1_1T=="") {pnx.GoTo("AspxOS_User.aspx?A=D1_6","资料不全！");}

			int len=U5_3.Length;
			if(len>250) {U5_3=U5_3.Remove(250,(len-250));}
		
			if(!IsIdList(U5_ID)) {U5_ID="0";}
			sql="update P_QZ_U5 set U5_1='"+U5_1+"',U5_2='"+U5_2+"',U5_3='"+U5_3+"' where U1_1='"+U1_1T+"' and U5_ID="+U5_ID;
			pnx.WriteDB(sql);
			pnx.GoTo("AspxOS_User.aspx?A=D1_6");

        }
        //*************************************************************************
        private void D1_7()
        {
			// Notes page, page code "18": list from D1_7_SQL or D1_7_MDB between <!--记事列表-->
			// markers; CZ maps Del to D1_7_3 and Chg to D1_7_4.
			web_head("18");
			pnx.User_WZ(LoginName,M1_1,"18");

			pnx.JsCk();
			pnx.JsCo();
			
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();
			
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			HTM.Append(pnx.ReadMB(M1_1,"18","M1_5"));
			HTM.Replace("<!--区公用代码-->",MB_Menu);
			System.Text.RegularExpressions.Regex re=new System.Text.RegularExpressions.Regex("<!--记事列表-->");
			String[] Htm=re.Split(HTM.ToString());
			Response.Write(Htm[0]);
			switch(pnx.SelSQL())
			{
				case "0":
					D1_7_SQL(LoginName,"D1_7",Htm[1].ToString(),Htm[2].ToString());
					break;
				case "1":
					D1_7_MDB(LoginName,"D1_7",Htm[1].ToString(),Htm[2].ToString());
					break;
			}

			Response.Write("<script>");
			Response.Write("function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.U6_1.value,'标题')==0) {document.L.U7_1.select(); return false;}");
			Response.Write("}");
			Response.Write("function CZ()");
			Response.Write("{");
			Response.Write("n=L2.elements.length;S=0;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){if(L2.elements[i].checked==true){S++;}}}");
			Response.Write("if(S<1){alert('请选择一个记录！');return false;}");
			Response.Write("S=0;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='MySel'){if(L2.elements[i].checked==true){SEL=L2.elements[i].value;S++;}}}");
			Response.Write("if(S<1){alert('请选择一个操作功能！');return false;}");
			Response.Write("switch(SEL)");
			Response.Write("{");
			Response.Write("case 'Del':");
			Response.Write("document.L2.A.value='D1_7_3';");
			Response.Write("break;");
			Response.Write("case 'Chg':");
			Response.Write("document.L2.A.value='D1_7_4';");
			Response.Write("break;");
			Response.Write("}");
			Response.Write("document.L2.target='_self';document.L2.submit();return;");
			Response.Write("}");
			Response.Write("function Sel()");
			Response.Write("{");
			Response.Write("n=L2.elements.length;");
			Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){L2.elements[i].checked=L2.All.checked}}");
			Response.Write("}");
			Response.Write("</script>");
			Response.Write("<script>L.U1_1.value='"+LoginName+"'</script>");
			web_end();
        }
        /// <summary>
        /// Toolbar row with select-all, Chg and Del.
        /// </summary>
        private void D1_7T()
        {
			Response.Write("<tr class=top_table_td_bg2>");
			Response.Write("<td colspan=18>");
			Response.Write("<table class=run cellSpacing=1 cellPadding=0 width=100%>");
			Response.Write("<tr>");
			Response.Write("<td align=center width=28><input type=checkbox name=All onclick=Sel()></td><td>全选</td>");
			Response.Write("<td>");
			Response.Write("<input type=radio name=MySel value='Chg'>修 改&nbsp;&nbsp;&nbsp;&nbsp;");
			Response.Write("<input type=radio name=MySel value='Del'>删 除&nbsp;&nbsp;&nbsp;&nbsp;");
			Response.Write("</td>");
			Response.Write("</tr>");			
			Response.Write("<tr><td colspan=18 align=right><input type=submit value=' 执行命令 '></td></tr>");
			Response.Write("</table>");
			Response.Write("</td></tr>");
        }
        /// <summary>
        /// One page of notes, newest U6_ID first, 18 per page unless GetSet "9_7" is set; paging as
        /// in D1_4_SQL. The title goes through pnx.ubb2 before it is placed.
        /// </summary>
        private void D1_7_SQL(string U1_1T,string ThisUrl,string HTM1,string HTM2)
        {
			
			System.Text.StringBuilder H = new System.Text.StringBuilder();
			const int Max=2;//样式类别
			int H_1=0;
			string U6_ID,U6_1,U6_3,SQL;
			string SQLM="";
			//得到总数量NUM
			string NUMSQL;
			string INBOX="";
			int MaxPage=18;
			//页面数
			int PageNext,NowPage,PageM;//当前页面
			int NUM=0;//记录数
			if (pnx.GetSet("9_7")!="") {MaxPage=Convert.ToInt16(pnx.GetSet("9_7"));}
			SQLM="select count(*) as c from P_QZ_U6 where U1_1='"+U1_1T+"'";
			INBOX=" U6_ID,U6_1,U6_3 from P_QZ_U6 where  U1_1='"+U1_1T+"' order by U6_ID DESC";

			
			NUM=Convert.ToInt32(pnx.GetSqlMax(SQLM));

			string NextPage=pnx.ck("NextPage");
			string NextPage8=pnx.ck("NextPage8");
			if(NextPage!=""){PageNext=Convert.ToInt32(NextPage);}else{PageNext=0;}
			if(NextPage8!=""){PageNext=Convert.ToInt32(NextPage8)-1;}
			if (PageNext*MaxPage>=NUM) {PageNext=NUM/MaxPage;}
			if(PageNext>=0){NowPage=(PageNext+1)*MaxPage;}else{NowPage=MaxPage;}
			PageM=NowPage-MaxPage;PageNext=NUM-PageM;
			int CountPage;//总页数
			CountPage=NUM/MaxPage;
			if(CountPage.ToString().IndexOf(".")>0) {CountPage=CountPage+1;}
			if(PageNext>MaxPage) {PageNext=MaxPage;}
			if (PageNext<=MaxPage) {NowPage=PageM+PageNext;}
			if(pnx.ck("PageEnd")=="Y")
			{
				NowPage=NUM;
				PageM=NowPage-MaxPage;
				PageNext=CountPage;
			}
			if(NowPage<1){NowPage=1;}
			SQL="select top "+NowPage.ToString()+INBOX;
		
			SqlConnection Conn= new SqlConnection(pnx.MySQL());
			try
			{
				SqlCommand Comm= new SqlCommand(SQL);
				Comm.Connection=Conn;
				Comm.Connection.Open();
				SqlDataReader Read=Comm.ExecuteReader();
				for(int i=0;i<PageM;i++) {Read.Read();}
				for(int i=PageM;i<NowPage;i++)
				{
					if (Read.Read())
					{
						H_1++;
						U6_ID=Read["U6_ID"].ToString();
						U6_1=pnx.ubb2(Read["U6_1"].ToString());
						U6_3=Read["U6_3"].ToString();
						//HTML
						if(H_1>Max) {H_1=1;}
						H.Length=0;H.Append(HTM1);
						Response.Write(H.Replace("<!--CSS变换号-->",H_1.ToString()).Replace("<!--记事编号-->",U6_ID).Replace("<!--记事标题-->",U6_1).Replace("<!--记事日期-->",U6_3));
					}
				}
				Comm.Connection.Close();
				Conn.Close();
			}
			finally
			{
				if(Conn != null)
				Conn.Dispose();
			}

			D1_7T();
			Response.Write(HTM2);
			Response.Write(pnx.PageEnd(M1_1,"14",NUM,MaxPage,CountPage,PageNext,ThisUrl));

        }
        /// <summary>
        /// OleDb twin of D1_7_SQL; here the title is written as stored.
        /// </summary>
        private void D1_7_MDB(string U1_1T,string ThisUrl,string HTM1,string HTM2)
        {
			
			System.Text.StringBuilder H = new System.Text.StringBuilder();
			const int Max=2;//样式类别
			int H_1=0;
			string U6_ID,U6_1,U6_3,SQL;
			string SQLM="";
			//得到总数量NUM
			string NUMSQL;
			string INBOX="";
			int MaxPage=18;
			//页面数
			int PageNext,NowPage,PageM;//当前页面
			int NUM=0;//记录数
			if (pnx.GetSet("9_7")!="") {MaxPage=Convert.ToInt16(pnx.GetSet("9_7"));}
			SQLM="select count(*) as c from P_QZ_U6 where U1_1='"+U1_1T+"'";
			INBOX=" U6_ID,U6_1,U6_3 from P_QZ_U6 where  U1_1='"+U1_1T+"' order by U6_ID DESC";

			
			NUM=Convert.ToInt32(pnx.GetMdbMax(SQLM));

			string NextPage=pnx.ck("NextPage");
			string NextPage8=pnx.ck("NextPage8");
			if(NextPage!=""){PageNext=Convert.ToInt32(NextPage);}else{PageNext=0;}
			if(NextPage8!=""){PageNext=Convert.ToInt32(NextPage8)-1;}
			if (PageNext*MaxPage>=NUM) {PageNext=NUM/MaxPage;}
			if(PageNext>=0){NowPage=(PageNext+1)*MaxPage;}else{NowPage=MaxPage;}
			PageM=NowPage-MaxPage;PageNext=NUM-PageM;
			int CountPage;//总页数
			CountPage=NUM/MaxPage;
			if(CountPage.ToString().IndexOf(".")>0) {CountPage=CountPage+1;}
			if(PageNext>MaxPage) {PageNext=MaxPage;}
			if (PageNext<=MaxPage) {NowPage=PageM+PageNext;}
			if(pnx.ck("PageEnd")=="Y")
			{
				NowPage=NUM;
				PageM=NowPage-MaxPage;
				PageNext=CountPage;
			}
			if(NowPage<1){NowPage=1;}
			SQL="select top "+NowPage.ToString()+INBOX;
		
			OleDbConnection Conn= new OleDbConnection(pnx.MyMDB());
			try
			{
				OleDbCommand Comm= new OleDbCommand(SQL);
				Comm.Connection=Conn;
				Comm.Connection.Open();
				OleDbDataReader Read=Comm.ExecuteReader();
				for(int i=0;i<PageM;i++) {Read.Read();}
				for(int i=PageM;i<NowPage;i++)
				{
					if (Read.Read())
					{
						H_1++;
						U6_ID=Read["U6_ID"].ToString();
						U6_1=Read["U6_1"].ToString();
						U6_3=Read["U6_3"].ToString();
						//HTML
						if(H_1>Max) {H_1=1;}
						H.Length=0;H.Append(HTM1);
						Response.Write(H.Replace("<!--CSS变换号-->",H_1.ToString()).Replace("<!--记事编号-->",U6_ID).Replace("<!--记事标题-->",U6_1).Replace("<!--记事日期-->",U6_3));
					}
				}
				Comm.Connection.Close();
				Conn.Close();
			}
			finally
			{
				if(Conn != null)
				Conn.Dispose();
			}

			D1_7T();
			Response.Write(HTM2);
			Response.Write(pnx.PageEnd(M1_1,"14",NUM,MaxPage,CountPage,PageNext,ThisUrl));
        }
        //*************************************************************************
        private void D1_7_1()
        {
			// Adds a note with its title cut to 100 characters and the current time in U6_3.
			pnx.IsReg(evvitor());
			string U6_1,U6_2,U1_1;
			string sql;
			
			U6_1=pnx.cf("U6_1");			
			U6_2=pnx.cf("U6_2");			
			U1_1=LoginName;
			
			int len=U6_1.Length;
			if(len>100) {U6_1=U6_1.Remove(100,(len-100));}
		
			sql="insert into P_QZ_U6(U1_1,U6_1,U6_2,U6_3) values('"+U1_1+"','"+U6_1+"','"+U6_2+"','"+System.DateTime.Now+"')";
			pnx.WriteDB(sql);
			pnx.GoTo("AspxOS_User.aspx?A=D1_7");
        }
        //************
        private void D1_7_2()
        {
			// Shows one note, page code "21", loaded by ID and owner; the title goes through ubb2
			// and the body through ubb, and the style lets long words wrap.
			web_head("21");
			pnx.User_WZ(LoginName,M1_1,"21");

			pnx.JsCk();
			pnx.JsCo();

			Response.Write("<style>");
			Response.Write(".B2{word-break:break-all;}");
			Response.Write("</style>");
			
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();
			
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			string U6_1,U6_2,U6_3,ID,SQL="";
			string[] A={"","",""};
			ID=pnx.ck("ID");
			if(IsIdList(ID))
			{
				SQL="select U6_1,U6_2,U6_3 from P_QZ_U6 where U6_ID="+ID+" and U1_1='"+LoginName+"'";
				pnx.GetDB2(SQL,"U6_1,U6_2,U6_3",ref A);
			}
			U6_1=pnx.ubb2(A[0].ToString());
			U6_2=pnx.ubb(A[1].ToString());
			U6_3=A[2].ToString();
			HTM.Append(pnx.ReadMB(M1_1,"21","M1_5"));
			Response.Write(HTM.Replace("<!--记录标题-->",U6_1).Replace("<!--记录内容-->",U6_2).Replace("<!--记录日期-->",U6_3).Replace("<!--区公用代码-->",MB_Menu));
			Response.Write("<script>function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.U6_1.value,'标题')==0) {document.L.U6_1.select(); return false;}");
			Response.Write("}");
			Response.Write("</script>");
			web_end();
        }
        //*************************************************************************
        private void D1_7_3()
        {
			// Deletes the selected notes of the current user.
			pnx.IsReg(evvitor());
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			
			string sql,SelID;
			SelID=pnx.cf("SelID");
			if (IsIdList(SelID))
			{
				sql="delete from P_QZ_U6 where U6_ID in("+SelID+") and U1_1='"+LoginName+"'";
				pnx.WriteDB(sql);
			}
			pnx.GoTo("AspxOS_User.aspx?A=D1_7");

        }
        //************
        private void D1_7_4()
        {
			// Note edit form, page code "20", filled from the record chosen by SelID; unlike the
			// other pages it does not call User_WZ.
			web_head("20");

			pnx.JsCk();
			pnx.JsCo();
			
			System.Text.StringBuilder HTM = new System.Text.StringBuilder();
			
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			string U6_1,U6_2,SelID,SQL;
			string[] A={"",""};
			SelID=pnx.cf("SelID");
			if(IsIdList(SelID))
			{
				SQL="select U6_1,U6_2 from P_QZ_U6 where U6_ID="+SelID+" and U1_1='"+LoginName+"'";
				pnx.GetDB2(SQL,"U6_1,U6_2",ref A);
			}
			U6_1=A[0].ToString();
			U6_2=A[1].ToString();
			HTM.Append(pnx.ReadMB(M1_1,"20","M1_5"));
			Response.Write(HTM.Replace("<!--记录编号-->",SelID).Replace("<!--记录标题-->",U6_1).Replace("<!--记录内容-->",U6_2).Replace("<!--区公用代码-->",MB_Menu));
			Response.Write("<script>function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.U6_1.value,'标题')==0) {document.L.U6_1.select(); return false;}");
			Response.Write("}");
			Response.Write("</script>");



			Response.Write("<script>");
			Response.Write("</script>");

			Response.Write("<script>L.U1_1.value='"+LoginName+"'</script>");
			web_end();
        }
        //************
        private void D1_7_5()
        {
			// Saves an edited note: title cut to 100 characters, a non-integer ID replaced by "0".
			pnx.IsReg(evvitor());
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			
			string sql,U6_ID,U6_1,U6_2,U1_1T;
			U6_ID=pnx.cfw2("U6_ID");
			U6_1=pnx.cfw2("U6_1");
			U6_2=pnx.cfw2("U6_2");
			U1_1T=LoginName;
			if(U6_1==""&&U1_1T=="") {pnx.GoTo("AspxOS_User.aspx?A=D1_7","资料不全！");}
		
			int len=U6_1.Length;
			if(len>100) {U6_1=U6_1.Remove(100,(len-100));}
		
			if(!IsIdList(U6_ID)) {U6_ID="0";}
			sql="update P_QZ_U6 set U6_1='"+U6_1+"',U6_2='"+U6_2+"' where U1_1='"+U1_1T+"' and U6_ID="+U6_ID;
			pnx.WriteDB(sql);
			pnx.GoTo("AspxOS_User.aspx?A=D1_7");

        }
        //*************************************************************************
        private void D1_8()
        {
			// Adds the Friend value to the current user's list unless that pair already exists,
			// answering with an alert only. Both names go through MyFriend_Exec as parameters.
			if(pnx.User_HY(LoginName,"")!="Y")//判断用户是否登陆。
			{
                // 跳转到登陆
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}
			string Friend=pnx.ck("Friend");//添加好友出发地址 。
			string sql="select U1_1 from P_QZ_U9 where U1_1={0} and U1_1_2={1}";//验证是否已经存在。
			object Had=MyFriend_Exec(sql,LoginName,Friend);
			// No row gives null from ExecuteScalar and a NULL column gives DBNull; both count as
			// not yet a friend.
			if(Had==null || Had==DBNull.Value)
			{
				sql="insert into P_QZ_U9(U1_1,U1_1_2) values({0},{1})";
				MyFriend_Exec(sql,LoginName,Friend);
				Response.Write("<script>alert('加入好友名单成功！')</script>");
			}
			else
			{
				Response.Write("<script>alert('已经在好友名单了！')</script>");
			}
			Response.End(); 
        }
        private object MyFriend_Exec(string strSQL,string U1_1,string U1_1_2)
        {
			IDbConnection Conn;
			if(pnx.SelSQL()=="0")
			{
				Conn=new SqlConnection(pnx.MySQL());
				strSQL=strSQL.Replace("{0}","@U1_1").Replace("{1}","@U1_1_2");
			}
			else
			{
				Conn=new OleDbConnection(pnx.MyMDB());
				strSQL=strSQL.Replace("{0}","?").Replace("{1}","?");
			}
			try
			{
				IDbCommand Comm=Conn.CreateCommand();
				Comm.CommandText=strSQL;
				IDbDataParameter P=Comm.CreateParameter();
				// Null arguments are sent as empty strings.
				P.ParameterName="@U1_1";P.Value=(U1_1==null)?"":U1_1;
				Comm.Parameters.Add(P);
				P=Comm.CreateParameter();
				P.ParameterName="@U1_1_2";P.Value=(U1_1_2==null)?"":U1_1_2;
				Comm.Parameters.Add(P);
				Conn.Open();
				object R=Comm.ExecuteScalar();
				Conn.Close();
				return R;
			}
			finally
			{
				// Disposed in finally even when Open or the command throws.
				Conn.Dispose();
			}
        }
        //*************************************************************************
        private void GetEmail()
        {
			// Answers with a bare script fragment setting MaxEmail and MaxNewEmail from
			// pnx.User_Email_CK; both stay "0" if it leaves them untouched.
			string MaxEmail="0";
			string MaxNewEmail="0";
			pnx.User_Email_CK(LoginName,ref MaxEmail,ref MaxNewEmail);
			Response.Write("MaxEmail='"+MaxEmail+"';MaxNewEmail='"+MaxNewEmail+"';");
			Response.End(); 
        }
        //***********用户在线
        private void LookOnline(string A)
        {   
			// Online list page, page code "22": member total and newest member, then one row per
			// online account or guest between the <!--在线列表--> markers.
			web_head("22");
			pnx.User_WZ(LoginName,M1_1,"22");
			pnx.JsCk();
			pnx.JsCo();
			string B1="";
			string B2="";

			System.Text.StringBuilder HTM1 = new System.Text.StringBuilder();

			HTM1.Append(pnx.ReadMB(M1_1,"22","M1_5"));
			// Reads the values D1_1_2 writes after each registration: B13 key "4" is the count,
			// B14 key "0" the newest name.
			B1=pnx.B13_Read("4");
			B2=pnx.B14_Read("0","B14_2");
			HTM1.Replace("<!--会员总数-->",B1).Replace("<!--最新会员-->",B2).Replace("<!--区公用代码-->",MB_Menu);
			System.Text.RegularExpressions.Regex re=new System.Text.RegularExpressions.Regex("<!--在线列表-->");
			String[] Htm=re.Split(HTM1.ToString());
			Response.Write(Htm[0]);
			HTM1.Length=0;HTM1.Append(Htm[1]);//静态HTML
			switch(A)
			{
				case "Reg":
					LookOnline_Reg(Htm[1].ToString());
					break;
				case "Guest":
					LookOnline_Guest(Htm[1].ToString());
					break;
				default:
					LookOnline_Reg(Htm[1].ToString());
					break;
			}
			Response.Write(Htm[2]);
			web_end();
        }
        /// <summary>
        /// One row per name in the comma list Application["OL_User"], with U1_6, U1_14, U1_16,
        /// U1_18 and U1_19 from User_Read and location, referrer and visited page from per-user
        /// Application keys.
        /// </summary>
        private void LookOnline_Reg(string HTM1)
        {   
			System.Text.StringBuilder HTM2 = new System.Text.StringBuilder();
			// Viewers whose User_Power for "A2" is "N" do not see referrer or visited address.
			string LTXT=pnx.User_Power(LoginName,"A2","2");
			int H_1=0;
			string HTM;

			string[] Zx;
			string Zx_Sum="";
			if(System.Web.HttpContext.Current.Application["OL_User"]!=null)
			{
				Zx_Sum=System.Web.HttpContext.Current.Application["OL_User"].ToString();
			}
			// An empty or missing list still splits into one empty name, which gives one row.
			Zx=Zx_Sum.Split(',');
			for(int i=0;i<Zx.Length;i++)
			{
				HTM2.Append(HTM1);
				H_1++;if(H_1>2){H_1=1;}
				string U_ZX,U_ZX_time="",U_ZX_UB="",U_ZX_G="",U_ZX_X="",U_ZX_M1_1="",U_ZX_M1_2="",U_ZX_XinYong="",U_ZX_From="",U_ZX_ToUrl="";
				
				U_ZX=Zx[i].ToString();
				U_ZX_time=pnx.User_Read(U_ZX,"U1_6");
				U_ZX_UB=pnx.User_Read(U_ZX,"U1_14");
				U_ZX_G=pnx.User_Read(U_ZX,"U1_16");
				U_ZX_X=pnx.User_Read(U_ZX,"U1_18");
				U_ZX_XinYong=pnx.User_Read(U_ZX,"U1_19");
				if(System.Web.HttpContext.Current.Application["OL_User_"+U_ZX+"_M1_1"]!=null)
				{
					U_ZX_M1_1=System.Web.HttpContext.Current.Application["OL_User_"+U_ZX+"_M1_1"].ToString();
				}
				if(System.Web.HttpContext.Current.Application["OL_User_"+U_ZX+"_M1_2"]!=null)
				{
					U_ZX_M1_2=System.Web.HttpContext.Current.Application["OL_User_"+U_ZX+"_M1_2"].ToString();
				}
				if(System.Web.HttpContext.Current.Application["OL_User_"+U_ZX+"_From"]!=null)
				{
					U_ZX_From=System.Web.HttpContext.Current.Application["OL_User_"+U_ZX+"_From"].ToString();
				}
				if(System.Web.HttpContext.Current.Application["OL_User_"+U_ZX+"_ToUrl"]!=null)
				{
					U_ZX_ToUrl=System.Web.HttpContext.Current.Application["OL_User_"+U_ZX+"_ToUrl"].ToString();
				}
				// pnx.GetMB turns the stored region and page codes into a page name; 页面 is added
				// only when a name comes back.
				HTM=pnx.GetMB(U_ZX_M1_1,U_ZX_M1_2);
				if(HTM!=""){HTM=HTM+"页面";}
				if(LTXT=="N")
				{
					U_ZX_From="";
					U_ZX_ToUrl="";
				}
				Response.Write(HTM2.Replace("<!--CSS变换号-->",H_1.ToString()).Replace("<!--在线帐号-->",U_ZX).Replace("<!--上次位置-->",HTM).Replace("<!--上次活动时间-->",U_ZX_time).Replace("<!--发表贴子-->",U_ZX_UB).Replace("<!--可用积分-->",U_ZX_G).Replace("<!--等级-->",U_ZX_X).Replace("<!--信用-->",U_ZX_XinYong).Replace("<!--来路-->",U_ZX_From).Replace("<!--访问-->",U_ZX_ToUrl));
				// Cleared so the next row starts again from the bare template.
				HTM2.Length=0;
			}
        }
        /// <summary>
        /// Guest rows from Application["OL_Guest"], with time and location from the OL_Guest_{id}_*
        /// keys; the member statistics placeholders are blanked.
        /// </summary>
        private void LookOnline_Guest(string HTM1)
        {   
			string LTXT=pnx.User_Power(LoginName,"A2","2");
			System.Text.StringBuilder HTM2 = new System.Text.StringBuilder();
			int H_1=0;
			string HTM;

			string[] Zx;
			string Zx_Sum="";
			if(System.Web.HttpContext.Current.Application["OL_Guest"]!=null)
			{
				Zx_Sum=System.Web.HttpContext.Current.Application["OL_Guest"].ToString();
			}
			Zx=Zx_Sum.Split(',');
			for(int i=0;i<Zx.Length;i++)
			{
				HTM2.Append(HTM1);
				H_1++;if(H_1>2){H_1=1;}
				string U_ZX,U_ZX_time="",U_ZX_M1_1="",U_ZX_M1_2="",U_ZX_From="",U_ZX_ToUrl="";
	
				U_ZX=Zx[i].ToString();
				if(System.Web.HttpContext.Current.Application["OL_Guest_"+U_ZX+"_U1_6"]!=null)
				{
					U_ZX_time=System.Web.HttpContext.Current.Application["OL_Guest_"+U_ZX+"_U1_6"].ToString();
				}
				if(System.Web.HttpContext.Current.Application["OL_Guest_"+U_ZX+"_M1_1"]!=null)
				{
					U_ZX_M1_1=System.Web.HttpContext.Current.Application["OL_Guest_"+U_ZX+"_M1_1"].ToString();
				}
				if(System.Web.HttpContext.Current.Application["OL_Guest_"+U_ZX+"_M1_2"]!=null)
				{
					U_ZX_M1_2=System.Web.HttpContext.Current.Application["OL_Guest_"+U_ZX+"_M1_2"].ToString();
				}
				if(System.Web.HttpContext.Current.Application["OL_Guest_"+U_ZX+"_From"]!=null)
				{
					U_ZX_From=System.Web.HttpContext.Current.Application["OL_Guest_"+U_ZX+"_From"].ToString();
				}
				if(System.Web.HttpContext.Current.Application["OL_Guest_"+U_ZX+"_ToUrl"]!=null)
				{
					U_ZX_ToUrl=System.Web.HttpContext.Current.Application["OL_Guest_"+U_ZX+"_ToUrl"].ToString();
				}

                HTM=pnx.GetMB(U_ZX_M1_1,U_ZX_M1_2);
				if(HTM!=""){HTM=HTM+"页面";}
				// Restricted viewers see 游客 plus the 0-based position instead of the identifier,
				// so the third guest shows as 游客2.
				if(LTXT=="N")
				{
					U_ZX="游客"+i;
					U_ZX_From="";
					U_ZX_ToUrl="";
				}
				Response.Write(HTM2.Replace("<!--CSS变换号-->",H_1.ToString()).Replace("<!--在线帐号-->",U_ZX).Replace("<!--上次位置-->",HTM).Replace("<!--上次活动时间-->",U_ZX_time).Replace("<!--发表贴子-->","").Replace("<!--可用积分-->","").Replace("<!--等级-->","").Replace("<!--信用-->","").Replace("<!--来路-->",U_ZX_From).Replace("<!--访问-->",U_ZX_ToUrl));
				HTM2.Length=0;
			}
			
        }
        //***********
        // 动员系统开始
        //***********
        private void D2_1()
        {
			// Ranking widget answered as script. TopType picks the column (1 points, 2 posts, 3
			// featured, 4 credit, 5 expert, 6 deleted posts, 7 online points, 8 point pool),
			// TopNum the row count, 8 by default, and TopDesc the order; the HTML is cached in
			// Application per TopNum and TopType and rebuilt at most every five minutes.
			string SQL="",DY_title="",URL="",TopNum,TopType,TopDesc;
			string U="",DY_TOP,DY_TOP_Htm,DY_TOP_Ref;
			DY_title=pnx.ck("dy_bt");
			URL=pnx.ckw2("URL");
			TopNum=pnx.ck("TopNum");
			TopType=pnx.ck("TopType");
			TopDesc=pnx.ck("TopDesc");
			// An absent TopDesc means descending; any value at all gives the default ascending
			// order.
			if(TopDesc==""){TopDesc="DESC";}else{TopDesc="";}
			if(TopNum==""){TopNum="8";}
			if(TopType==""){TopType="1";}
			// Convert.ToInt16 throws on a non-numeric TopNum before it can reach the query.
			int Max=Convert.ToInt16(TopNum);
			switch(TopType)
			{
				case "1": //积分
					U="U1_16";
					SQL="select top "+TopNum+" U1_1,"+U+" from P_QZ_U1 order by "+U+" "+TopDesc;
					break;
				case "2": //发贴总数
					U="U1_14";
					SQL="select top "+TopNum+" U1_1,"+U+" from P_QZ_U1 order by "+U+" "+TopDesc;
					break;
				case "3"://精华总数
					U="U1_15";
					// Types 3, 5 and 6 leave out users whose value is 0.
					SQL="select top "+TopNum+" U1_1,"+U+" from P_QZ_U1 where "+U+">0 order by "+U+" "+TopDesc;
					break;
				case "4"://信用值
					U="U1_19";
					SQL="select top "+TopNum+" U1_1,"+U+" from P_QZ_U1 order by "+U+" "+TopDesc;
					break;
				case "5"://专家分
					U="U1_17";
					SQL="select top "+TopNum+" U1_1,"+U+" from P_QZ_U1 where "+U+">0 order by "+U+" "+TopDesc;
					break;
				case "6"://被删除总数
					U="U1_18";
					SQL="select top "+TopNum+" U1_1,"+U+" from P_QZ_U1 where "+U+">0 order by "+U+" "+TopDesc;
					break;
				case "7"://在线积分
					U="U1_24";
					SQL="select top "+TopNum+" U1_1,"+U+" from P_QZ_U1 order by "+U+" "+TopDesc;
					break;
				case "8"://积分池
					U="U1_26";
					SQL="select top "+TopNum+" U1_1,"+U+" from P_QZ_U1 order by "+U+" "+TopDesc;
					break;
			}
			string S="";//S：历史标识字符串。
			System.Text.StringBuilder Si = new System.Text.StringBuilder();
			System.DateTime NowDate=System.DateTime.Now;//当前时间
			System.DateTime LastDate=NowDate.AddHours(-1);//上次时间
			double NowSS=100.0,NowTT=100.0;
			// Keys for this widget variant: TopNum 8 with TopType 1 gives DY_TOP_8_1, its HTML
			// under DY_TOP_8_1_Htm and its build time under DY_TOP_8_1_Ref.
			DY_TOP="DY_TOP_"+TopNum+"_"+TopType;
			DY_TOP_Htm=DY_TOP+"_Htm";//设置Application可调用 HTML值，如果有其它需要对接动员系统，可以直接调用DY_TOP_TopNum_TopType_Htm值。
			DY_TOP_Ref=DY_TOP+"_Ref";//设置检测Application刷新时间文件名。
			//检测DY_TOP_TopNum_TopType历史ID是否已经存在
			if(System.Web.HttpContext.Current.Application[DY_TOP]!=null)
			{//存在读取，不存读默认值
				// The registry of active variants is a comma list in Application["DY_TOP_ID"]; it
				// is read only when Application[DY_TOP] is set.
				S=System.Web.HttpContext.Current.Application["DY_TOP_ID"].ToString();
			}
			//检测读取历史注册表
			if(System.Web.HttpContext.Current.Application["DY_TOP_Ref"]!=null)
			{
				// The sweep below is timed by the Application entry named literally DY_TOP_Ref;
				// without it LastDate stays one hour back, so the sweep runs.
				LastDate=Convert.ToDateTime(System.Web.HttpContext.Current.Application["DY_TOP_Ref"].ToString());
			}
			//判断历史注册表是否到期，如果到期就检查读取注册表，有注册就重写，没注册就补注当前值，否则不用
			NowTT=(NowDate-LastDate).TotalMinutes;
			// More than 5 minutes since that time: the registry is rebuilt under the Application
			// lock, keeping variants built within 1200 seconds and removing the cached HTML and
			// time of older ones. A variant with no stored time counts as fresh.
			if (NowTT>5){//5分钟不用刷新，再精确换算秒。
				string[] A1=S.Split(',');
				System.Web.HttpContext.Current.Application.Lock();
				for(int i=0;i<A1.Length;i++) //遍历所有注册这个相关动员系统表的用户
				{
					LastDate=NowDate;
					string DY_ID=A1[i].ToString();
					if (System.Web.HttpContext.Current.Application[(DY_ID+"_Ref")]!=null)
					{
						LastDate=Convert.ToDateTime(System.Web.HttpContext.Current.Application[DY_ID+"_Ref"].ToString());
					}
					NowSS=(NowDate-LastDate).TotalSeconds;
					// 1200 seconds is 20 minutes; a variant last built 25 minutes ago is dropped
					// from the list and its cache freed.
					if (NowSS>1200){//20分钟不刷新就注销
						System.Web.HttpContext.Current.Application.Remove(DY_ID+"_Ref");
						System.Web.HttpContext.Current.Application.Remove(DY_ID+"_Htm");
					}
					else
					{//保留20分钟内的访问者
						Si.Append(DY_ID).Append(",");
					}
				}
				S=Si.ToString().TrimEnd(',');
			}
			// 判断历史注册表里有没有自己，没有则需要注册
			if(pnx.IsIN(DY_TOP,S)=="N"){S=S+","+DY_TOP;}
			//写入记录当前用户注册到历史注册表
			System.Web.HttpContext.Current.Application["DY_TOP_ID"]=S;
			// The registry is stored after this variant is appended when pnx.IsIN did not find it;
			// starting from an empty list this gives a leading comma, as in ",DY_TOP_8_1".
			System.Web.HttpContext.Current.Application.UnLock();
			//读取没有访问再提供最新的一份数据
			if(System.Web.HttpContext.Current.Application[DY_TOP_Ref]!=null)
			{//每5分钟更新一次
				// With a stored build time NowSS becomes the minutes since then; without one it
				// keeps its earlier value, 100 unless the sweep ran, in which case it holds the
				// last seconds figure from the sweep.
				LastDate=Convert.ToDateTime(System.Web.HttpContext.Current.Application[DY_TOP_Ref].ToString());
				NowSS=(NowDate-LastDate).TotalMinutes;
			}
			// Past 5 the cached HTML is removed and a new build time stored under the lock, so the
			// check below finds no HTML and queries again.
			if (NowSS>5){//5分钟就刷新
				System.Web.HttpContext.Current.Application.Lock();
				System.Web.HttpContext.Current.Application.Remove(DY_TOP_Htm);
				System.Web.HttpContext.Current.Application[DY_TOP_Ref]=NowDate;//重新写入一个新时间所有访问者都取历史这列表，并更新些注册信息。
				System.Web.HttpContext.Current.Application.UnLock();
			}
			//判断注册目标是否存在，存在直接输出，否则刷新初始化。
			if(System.Web.HttpContext.Current.Application[DY_TOP_Htm]==null)
			{
				switch(pnx.SelSQL())
				{
					case "0":
						D2_1_SQL(SQL,DY_title,URL,DY_TOP_Htm,U,Max);
						break;
					case "1":
						D2_1_MDB(SQL,DY_title,URL,DY_TOP_Htm,U,Max);
						break;
				}
			}
			// The cached document.write statement is the whole reply; there is no web_head or
			// web_end.
			Response.Write(System.Web.HttpContext.Current.Application[DY_TOP_Htm]);
        }
		/// <summary>
		/// Builds the ranking table from at most Max rows of strSQL and stores it in Application as
		/// a document.write statement. Each name links to URL with A=LookUser for that name; the
		/// second cell is column U.
		/// </summary>
		private void D2_1_SQL(string strSQL,string dy_bt,string URL,string DY_TOP_Htm,string U,int Max)
		{
			System.Text.StringBuilder B = new System.Text.StringBuilder();
			B.Append("<table class=DY_TOP_TB  cellspacing=1>");
			if (dy_bt!="") {B.Append("<tr class=DY_TOP_TR_BT><td colspan=2 class=DY_TOP_TD_BT>"+dy_bt+"</td></tr>");}
			string User_Name;
			SqlConnection Conn= new SqlConnection(pnx.MySQL());
			try
			{
				SqlCommand Comm= new SqlCommand(strSQL);
				Comm.Connection=Conn;
				Comm.Connection.Open();
				SqlDataReader Read=Comm.ExecuteReader();
				for (int i=0;i<Max;i++)
				{
					if (Read.Read())
					{
						User_Name=Read["U1_1"].ToString();
						B.Append("<tr class=DY_TOP_TR>");
						B.Append("<td class=DY_TOP>");
						B.Append("<a href="+URL+"?A=LookUser&LookUser="+User_Name+" target=_blank class=DY_TOP_URL>");
						B.Append(User_Name);
						B.Append("</a></td><td>").Append(Read[U]).Append("</td>");
						B.Append("</tr>");
					}
				}
				Comm.Connection.Close();
				Conn.Close();
			}
			finally
			{
				if(Conn != null)
				Conn.Dispose();
			}
			B.Append("</table>");
			// Double quotes are escaped so the HTML fits inside the double-quoted document.write
			// string.
			B.Replace("\"","\\\"");
			// Stored under the Application lock, since other requests read the same key.
			System.Web.HttpContext.Current.Application.Lock();
			System.Web.HttpContext.Current.Application[DY_TOP_Htm]="document.write(\""+B.ToString()+"\");";
			System.Web.HttpContext.Current.Application.UnLock();
			B.Length=0;
		}
		/// <summary>
		/// OleDb twin of D2_1_SQL.
		/// </summary>
		private void D2_1_MDB(string strSQL,string dy_bt,string URL,string DY_TOP_Htm,string U,int Max)
		{
			System.Text.StringBuilder B = new System.Text.StringBuilder();
			B.Append("<table class=DY_TOP_TB  cellspacing=1>");
			if (dy_bt!="") {B.Append("<tr class=DY_TOP_TR_BT><td colspan=2 class=DY_TOP_TD_BT>"+dy_bt+"</td></tr>");}
			string User_Name;
			OleDbConnection Conn= new OleDbConnection(pnx.MyMDB());
			try
			{
				OleDbCommand Comm= new OleDbCommand(strSQL);
				Comm.Connection=Conn;
				Comm.Connection.Open();
				OleDbDataReader Read=Comm.ExecuteReader();
				for (int i=0;i<Max;i++)
				{
					if (Read.Read())
					{
						User_Name=Read["U1_1"].ToString();
						B.Append("<tr class=DY_TOP_TR>");
						B.Append("<td class=DY_TOP>");
						B.Append("<a href="+URL+"?A=LookUser&LookUser="+User_Name+" target=_blank class=DY_TOP_URL>");
						B.Append(User_Name);
						B.Append("</a></td><td>").Append(Read[U]).Append("</td>");
						B.Append("</tr>");
					}
				}
				Comm.Connection.Close();
				Conn.Close();
			}
			finally
			{
				if(Conn != null)
				Conn.Dispose();
			}
			B.Append("</table>");
			B.Replace("\"","\\\"");
			System.Web.HttpContext.Current.Application.Lock();
			System.Web.HttpContext.Current.Application[DY_TOP_Htm]="document.write(\""+B.ToString()+"\");";
			System.Web.HttpContext.Current.Application.UnLock();
			B.Length=0;
		}
        // 动员系统结束
        //***********
        // 调用网址列表
        //***********
        private void D2_2()
        {
            // The output of this action comes entirely from pnx.Web_WZ.
            pnx.Web_WZ();
        }//************
       	/// <summary>
       	/// Ad widget for B8 record ID. Loads the record once into Application keys B8_ID_{ID}_{n},
       	/// builds Src from display type B8_5, and writes it through a flying or sliding script or a
       	/// plain document.write, as mode B8_1 chooses.
       	/// </summary>
       	private void D2_3()
        {
			string SQL;
			
			string ID=pnx.ckw2("ID");
			// A non-integer ID ends the response with no output.
			if(!IsIdList(ID)) {Response.End();}
			const int SIZE=11;
			string U1_1="",B8_1="",B8_2="",B8_3="",B8_4="",B8_5="",B8_6="",B8_7="",B8_8="",B8_9="",B8_10="";
			// 加入结构缓存
			if(System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_1"]==null)
			{
				// Only records with B8_4 '1' are read; with no match every slot stays empty, the
				// empty strings are cached, no mode matches, and nothing is written.
				string[] Y = new string[SIZE];//储存数据的数组。
				for(int i=0;i<SIZE;i++) {Y[i]="";}
                SQL="select * from P_QZ_B8 where B8_4='1' and B8_ID="+ID;
				pnx.GetDB2(SQL,"U1_1,B8_1,B8_2,B8_3,B8_4,B8_5,B8_6,B8_7,B8_8,B8_9,B8_10",ref Y);
				U1_1=Y[0].ToString();
				B8_1=Y[1].ToString();
				B8_2=Y[2].ToString();
				B8_3=Y[3].ToString();
				B8_4=Y[4].ToString();
                B8_5=Y[5].ToString();
				B8_6=Y[6].ToString();
				B8_7=Y[7].ToString();
				B8_8=Y[8].ToString();
				B8_9=Y[9].ToString();
				B8_10=Y[10].ToString();
				System.Web.HttpContext.Current.Application.Lock();
                // Stored under the lock; later requests test only the _1 key to decide whether to
                // load.
                System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_1"]=B8_1;
				System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_2"]=B8_2;
				System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_3"]=B8_3;
				System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_4"]=B8_4;
				System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_5"]=B8_5;
				System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_6"]=B8_6;
				System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_7"]=B8_7;
				System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_10"]=B8_10;
				System.Web.HttpContext.Current.Application.UnLock();
			}
			B8_1=System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_1"].ToString();
			B8_2=System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_2"].ToString();
			B8_3=System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_3"].ToString();
			B8_4=System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_4"].ToString();
			B8_5=System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_5"].ToString();
			B8_6=System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_6"].ToString();
			B8_7=System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_7"].ToString();
			B8_10=System.Web.HttpContext.Current.Application["B8_ID_"+ID+"_10"].ToString();
			
			// Text used when B8_5 is none of 1 to 4.
			string Src="链接地址";
			
			// B8_5: 1 an image of width B8_2 and height B8_3 from B8_6 linked to B8_7; 2 the raw
			// B8_6 text; 3 a Flash object and 4 a video object, both sized the same way and linked
			// to B8_7.
			switch(B8_5)
			{//开始判断图片显示语句
				case "1":
					Src="<a href="+B8_7+" target=_blank><img src="+B8_6+" width="+B8_2+" height="+B8_3+" border=0></a>";
					break;
				case "2":
					Src=B8_6;
					break;
				case "3":
					Src="<a href="+B8_7+" target=_blank><object classid=clsid:D27CDB6E-AE6D-11cf-96B8-444553540000 codebase=http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0 width="+B8_2+" height="+B8_3+"><param name=movie value="+B8_6+"><param name=quality value=high><embed src="+B8_6+" quality=high pluginspage=http://www.macromedia.com/go/getflashplayer type=application/x-shockwave-flash width="+B8_2+" height="+B8_3+"></embed></object></a>";
					break;
				case "4"://视频对象
					Src="<a href="+B8_7+" target=_blank><OBJECT classid=CLSID:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA id=video2 width="+B8_2+" height="+B8_3+"><PARAM NAME=SRC VALUE="+B8_6+"><PARAM NAME=AUTOSTART VALUE=-1><PARAM NAME=CONTROLS VALUE=controlpanel><PARAM NAME=CONSOLE VALUE=Clip1></OBJECT></a>";
					break;
			}
			string Slide="";
			// B8_10 picks the slide side, 1 Left and 2 Right, used by mode 2.
			switch(B8_10)
			{
				case "1":
					Slide="Left";
					break;
				case "2":
					Slide="Right";
					break;
			}
			//判断模式
			switch(B8_1)
			{
				case "1":
					// Mode 1 passes "Fly" and mode 2 the slide side to pnx.JsFly2, with the ID,
					// Src, two "0" values and B8_2; mode 3 writes Src inside a single-quoted
					// document.write.
					pnx.JsFly2(ID,Src,"0","0","Fly",B8_2);
					break;
				case "2":
					pnx.JsFly2(ID,Src,"0","0",Slide,B8_2);
					break;
				case "3":
					Response.Write("document.write('");
					Response.Write(Src);
					Response.Write("');");
					break;
			}
        }
        /// <summary>
        /// Builds a token that changes every minute. The year, month, day, hour and minute are
        /// joined as text without zero padding, then encoded twice: each character's code plus an
        /// offset plus its index, joined with "-". Because char plus int is an int, codes are used,
        /// not digits: a '1' at index 0 becomes 49+3+0 = 52. The second pass covers that whole
        /// text, separators included: '5' at index 0 gives 53+30+0 = 83, and a '-' at index 2 gives
        /// 45+30+2 = 77.
        /// </summary>
        private string evvitor()
        {
				int Auto=3,num=30;
				DateTime NowTime=DateTime.Now;
				string B=NowTime.Year.ToString()+NowTime.Month.ToString()+NowTime.Day.ToString()+NowTime.Hour.ToString()+NowTime.Minute.ToString();
				System.Text.StringBuilder U = new System.Text.StringBuilder();
				int j,k;
				for(j=0;j<B.Length;j++) {U.Append(B[j]+Auto+j).Append("-");}
					
					string U1=U.ToString();
					B=U1.TrimEnd('-');
					
					U.Length=0;
					for(k=0;k<B.Length;k++)
					{
						U.Append(B[k]+num+k).Append("-");
					}
					
					string U2=U.ToString();
					return U2.TrimEnd('-');
        }
		/// <summary>
		/// Attaches Page_Load to Load through InitializeComponent before base.OnInit runs; without
		/// this no action would be dispatched.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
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
	}
}

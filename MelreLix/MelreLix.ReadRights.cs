/*
 * Decides what a reader of a forum post may see and builds the matching HTML. LookBBS checks
 * board-level conditions for TreeID through pnx lookups and passes a target URL and message to
 * pnx.GoTo for each check that fails. LookTxt then decides for one post whether its content is
 * shown, returning the decision in OK ("Y" or "N") and the notices and forms to display in MSG.
 * LookTP fills a vote template from the post's option lines and ballot log, and GetSF turns a user
 * name into an HTML role badge. All four methods read the page's LoginName, and LookBBS, LookTP
 * and GetSF also pass M1_1 to pnx.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Mail;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using AspxOS_Tools;

namespace MelreLix
{
	public partial class MelreLix : Page
	{
		/// <summary>
		/// Shared by every method here for rights, settings, template and database lookups.
		/// </summary>
		AspxOS_Tools.pnx pnx = new AspxOS_Tools.pnx();
		AspxOS_Tools.pnx belrinia = new AspxOS_Tools.pnx();

		/*==========================================================================*/
		// 加载内容
		/*==========================================================================*/
		private void LookTxt(string MyPower,int MyAdminLev,string B15_Power,int MyU1_14,int MyU1_18,string U1_1_ZZ,string U1_1,
		string TreeID,string SubID,string B6_ID,string B5_ID,string B5_TB,
		string B6_5_ZZ, string B6_5, string B6_6_ZZ, string B6_6,string B6_19,string B6_22,
        ref string OK, ref string MSG)
        {
			// LookTxt works in stages on one StringBuilder: the hide flag B6_19, the switch on
			// B6_5_ZZ, the switch on B6_5, then a final named-reader check on B6_22. The B6_5
			// cases "1", "4", "5" and "6" assign OK directly, so they replace whatever the B6_5_ZZ
			// switch decided. B6_OK carries the reply requirement only into the default branch.
			string Sql;
			string B6_OK="Y";

			StringBuilder Builder = new StringBuilder();
            Builder.Length = 0;

            // OK starts as "N", so both early returns below deny the content.
            OK = "N";
            // 屏蔽
            if (B6_19 != "")
            {
                // "1" stops readers who lack all three rights; privileged readers get the notice
                // appended and continue to the checks below.
                if (B6_19 == "1")
                {
                    if (MyPower == "N" && MyAdminLev < 1 && B15_Power == "N")
                    {
                        MSG = "<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>* * * 本贴内容已屏蔽 * * *</div></center>";
                        return;
                    }
                    Builder.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>* * * 本贴内容已屏蔽 * * *</div></center>");
                }
                else if (B6_19 == "2" && LoginName != U1_1)
                {
                    // For "2" only the author U1_1 is exempt; unprivileged readers return with OK
                    // "N" and MSG left as the caller passed it.
                    if (MyPower == "N" && MyAdminLev < 1 && B15_Power == "N") return;
                    Builder.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>* * * 本贴内容已自屏蔽 * * *</div></center>");
                }
            }

            // 悬赏
            switch (B6_5_ZZ)//悬赏帖
            {
                case "2"://悬赏积分
                    // Convert.ToInt32 gives 0 for null and throws on non-numeric text, so B6_6_ZZ
                    // must be numeric here and in case "7".
                    if (System.Convert.ToInt32(B6_6_ZZ) <= 0) break;
                    
                    // The award form appears only when the viewer is U1_1_ZZ but not U1_1; it
                    // posts A=D1_6 with Sel=2 into the frame named temp.
                    if (LoginName != U1_1  && U1_1_ZZ == LoginName)
                    {
                        Builder.Append("<table width=100%><td align=right><form name=SFT");
                        Builder.Append(B5_ID);
                        Builder.Append(" method=post action=MelreLix.aspx target=temp onsubmit=return(cb('SFT");
                        Builder.Append(B5_ID);
                        Builder.Append("'))><input type=hidden name=B6_ID value='");
                        Builder.Append(B6_ID);
                        Builder.Append("'><input type=hidden name=U1_1 value='");
                        Builder.Append(U1_1);
                        Builder.Append("'><input type=hidden name=B5_ID value='");
                        Builder.Append(B5_ID);
                        Builder.Append("'><input type=hidden name=B5_TB value='");
                        Builder.Append(B5_TB);
                        Builder.Append("'><input type=hidden name=T value='");
                        Builder.Append(TreeID);
                        Builder.Append("'><input type=hidden name=A value='D1_6'><input type=hidden name=Sel value='2'><input class=in name=B6_6 value=0 size=4 onKeyPress=isnum()> <input type=submit value='给分' class=input></form></td></table>");
                    }
                    // The bounty notice with the B6_6_ZZ amount is shown on the SubID "0" entry
                    // when U1_1 equals U1_1_ZZ, to every viewer except U1_1_ZZ.
                    if (U1_1_ZZ != LoginName && U1_1_ZZ == U1_1 && SubID == "0") Builder.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>***作者悬赏" + B6_6_ZZ + "点专家分给能解答此题的人。***</div></center>");

                    break;
                case "3"://回复才能看
                    // Readers with MyPower "Y", an admin level of 1 or more, or who are U1_1_ZZ
                    // skip the reply check and get OK "Y".
                    if (MyPower != "Y" && MyAdminLev < 1 && U1_1_ZZ != LoginName)
                    {
                        long B6_Num;
                        // B6_ID is parsed to a long so only its numeric form reaches the query; if
                        // parsing fails, the lookup is skipped and the SubID check below runs.
                        if (long.TryParse(B6_ID, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out B6_Num))
                        {
                            // Looks for a SubID '1' row by the current user in the table named
                            // from B5_TB, with ']' doubled in the table name and "'" doubled in
                            // the user name.
                            Sql = "select top 1 B6_ID from [P_QZ_B5_" + (B5_TB ?? "").Replace("]", "]]") + "] where SubID='1' and B6_ID=" + B6_Num.ToString(System.Globalization.CultureInfo.InvariantCulture) + " and U1_1='" + (LoginName == null ? null : LoginName.Replace("'", "''")) + "'";
                            // This break leaves the whole switch, so no notice is added once a
                            // reply is found.
                            if (pnx.CkDB(Sql) == "Y") { OK = "Y"; break; }
                        }
                        // The notice and B6_OK "N" apply only to the SubID "0" entry; other
                        // entries keep B6_OK "Y".
                        if (SubID == "0")
                        {
                            B6_OK = "N";
                        Builder.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>* * * 回复后才能阅读本贴内容 * * *</div></center>");
                        }
                    }
                    else { OK = "Y"; }
                    break;
                case "7"://悬赏版块积分
                    if (System.Convert.ToInt32(B6_6_ZZ) > 0)//被悬赏
                    {
                        // Same award form as case "2" but with Sel=7 and form name prefix ZuanZT.
                        if (LoginName != U1_1 && U1_1_ZZ == LoginName)
                        {
                            Builder.Append("<table width=100%><td align=right><form name=ZuanZT");
                            Builder.Append(B5_ID);
                            Builder.Append(" method=post action=MelreLix.aspx target=temp onsubmit=return(cb('ZuanZT");
                            Builder.Append(B5_ID);
							Builder.Append("'))><input type=hidden name=Sel value='7'><input type=hidden name=B6_ID value='");
                            Builder.Append(B6_ID);
                            Builder.Append("'><input type=hidden name=B5_ID value='");
                            Builder.Append(B5_ID);
                            Builder.Append("'><input type=hidden name=B5_TB value='");
                            Builder.Append(B5_TB);
                            Builder.Append("'><input type=hidden name=T value='");
                            Builder.Append(TreeID);
                            Builder.Append("'><input type=hidden name=U1_1 value='");
                            Builder.Append(U1_1);
							Builder.Append("'><input type=hidden name=A value='D1_6'><input class=in name=B6_6 value=0 size=4 onKeyPress=isnum()> <input type=submit value='给分' class=input1></form></td></table>");
						}
						else if (SubID == "0" && U1_1_ZZ != LoginName) { Builder.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>***作者准备把"+ B6_6_ZZ + "点积分转赠给回复者。( 个人所得税：20% )***</div><input type=button value='本贴还没转帐:D'></div></center>"); }
					}
					// Case "7" sets OK to "Y" whether or not a transfer is pending.
					OK="Y";
					break;
			}

            // 权限
            switch (B6_5)//附加权限
            {
                case "1"://需要点数才能看
                    // The Session key "B6_5_1_" plus B5_ID is the per-post marker checked here;
                    // while it is null, unprivileged readers who are not the author get a purchase
                    // form for B6_6 points and OK "N".
                    if (Session["B6_5_1_" + B5_ID] == null && MyPower != "Y" && MyAdminLev < 1 && U1_1 != LoginName)
                    {
                        Builder.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>***<b>每次</b>阅读本贴的内容会扣除：");
						Builder.Append(B6_6);
						Builder.Append("点的积分，你要购买吗？***</div><form method=post action=MelreLix.aspx ><input type=hidden name=Sel value='1'><input type=hidden name=A value='D1_6'><input type=hidden name=B6_ID value='");
						Builder.Append(B6_ID);
						Builder.Append("'><input type=hidden name=B5_ID value='");
                        Builder.Append(B5_ID);
                        Builder.Append("'><input type=hidden name=B5_TB value='");
                        Builder.Append(B5_TB);
                        Builder.Append("'><input type=hidden name=T value='");
                        Builder.Append(TreeID);
                        Builder.Append("'><input type=hidden name=B6_5 value='");
                        Builder.Append(B6_5);
                        Builder.Append("'><input type=hidden name=B6_6 value='");
                        Builder.Append(B6_6);
                        Builder.Append("'><input type=hidden name=U1_1 value='");
                        Builder.Append(U1_1);
						Builder.Append("'><input type=submit value=\"这不是问题！我买就是了:D\"></form></center>");
						OK = "N";
						break;
					}
                    else if (MyPower != "Y" && U1_1 != LoginName)
                    {
						// Reached by readers whose session marker is set or who have an admin
						// level; those without MyPower "Y" who are not the author see this
						// reminder, and OK then becomes "Y".
						Builder.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>***提醒！关闭本窗口后再读本贴就须重新购买了，请务必马上阅读。***</div></center><br>");
					}
					OK="Y";
					break;
				case "4"://要求管理权限
					if (MyPower== "Y" || MyAdminLev>0 || U1_1==LoginName) OK="Y";
                    else { OK = "N"; Builder.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>* * * 只有版主或管理员才能阅读本贴内容 * * *</div></center>"); }
					break;
				case "5"://要求威望
					// B6_6 is the threshold for MyU1_18; for example, B6_6 "3" with MyU1_18 2
					// gives OK "N", while 3 passes.
					if (MyPower != "Y" && MyAdminLev < 1 && U1_1 != LoginName && MyU1_18 < System.Convert.ToInt32(B6_6))
                        { OK = "N"; Builder.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>* * * 只有威望达到 <font color=red><b>" +B6_6+ "</b></font> 级后才能阅读本贴内容 * * *</div></center>"); }
                    else 
                        OK="Y";
					break;
				case "6":
					// Same rule with MyU1_14 as the compared value; B6_6 must be numeric or
					// Convert.ToInt32 throws.
					if (MyPower!="Y" && MyAdminLev<1 && U1_1!=LoginName && MyU1_14<System.Convert.ToInt32(B6_6))
						{ OK = "N"; Builder.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>* * * 只有发表文章数达到 <font color=red><b>" +B6_6+ "</b></font> 篇后才能阅读本贴内容 * * *</div></center>"); }
					else OK="Y";
					break;
				default:
					// Default keeps OK "N" only when case "3" set B6_OK "N"; for example, B6_5_ZZ
					// "3", SubID "0", no reply found and B6_5 "" give OK "N" with the reply
					// notice.
					if (B6_OK == "Y") OK = "Y";
					break;
			}

            // Runs last, so it overrides every earlier grant: with a non-empty B6_22, any reader
            // other than the author for whom pnx.IsIN returns "N" is denied.
            if (B6_22 != "" && U1_1 != LoginName && pnx.IsIN(LoginName, B6_22) == "N")
            {
                Builder.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>* * * 只有作者指定的用户才能阅读本贴内容 * * *</div></center>");
                OK = "N";
            }
            // MSG receives every notice and form appended above, including those added in branches
            // that granted access.
            MSG = Builder.ToString();
			return;
        }

		/*==========================================================================*/
		// 权限判断
		/*==========================================================================*/
		private void LookBBS(string TreeID,string MyPower,int MyAdminLev,string B15Power,int MyU1_16,int MyU1_18)
        {
			// LookBBS returns nothing; the checks run in order: open flag, exemption list,
			// private-board check, the B_1 level switch, then the hour window.
			string B1_4="";
			string B_1 = "";
            string B_3 = "";
            string B_11 = "";
            string HOur = "";
            // 判断版块是否已打开
            B1_4 = pnx.NB_Get(M1_1, TreeID, "B1_4");
            pnx.NBT_Get(TreeID, "B_1");
            if (B1_4 == "N") pnx.GoTo("MelreLix.aspx?A=D1_2", B1_4+"你要阅读的贴子所属的版块已关闭！");

            // 名单中的用户不受以下限制
			string NB_SetBB = pnx.GetSet("10_4_1");
            if (pnx.IsIN(LoginName,NB_SetBB)=="Y") return;

            // 判断私有版块
            pnx.NBT_Get(TreeID, "B_3",ref B_1, ref B_3);
			if (B_1!="" && B_1!=LoginName && pnx.User_Power(LoginName,"A0","2")=="N"
				&& pnx.IsIN(LoginName, B_3)=="N")
				pnx.GoTo("MelreLix.aspx?A=D1_2&T=" +TreeID, "这是私有版块，未经主人同意不得入内！");

            // 判断版块权限
            pnx.NBT_Get(TreeID, "B_1", ref B_1,ref B_3);
			switch (B_1)
			{
				case "1":
					if (pnx.User_Power(LoginName,"A0","2")=="N") 
						pnx.GoTo("MelreLix.aspx?A=D1_2&T=" +TreeID, "阅读这个版块中的贴子要求有系统管理权限！");
					break;
				case "2":
                    if (pnx.User_Power(LoginName, "A1", "4") == "N")
						pnx.GoTo("MelreLix.aspx?A=D1_2&T=" +TreeID, "阅读这个版块中的贴子要求有总管员权限！");
					break;
				case "3":
                    if (pnx.User_Power(LoginName, "A4", "5") == "N")
						pnx.GoTo("MelreLix.aspx?A=D1_2&T=" +TreeID, "阅读这个版块中的贴子要求有论坛管理权限！");
					break;
				case "4":
                    if (pnx.User_Power(LoginName, "A0", "2") == "N" && pnx.IsIN(LoginName,B_3) == "N" && B15Power=="N")
						pnx.GoTo("MelreLix.aspx?A=D1_2&T=" +TreeID, "阅读这个版块中的贴子要求有贵宾权限！");
					break;
				case "5":
                    if (pnx.User_Power(LoginName, "A0", "2") == "N" && pnx.IsIN(LoginName, B_3) == "N" && B15Power == "N")
						pnx.GoTo("MelreLix.aspx?A=D1_2&T=" +TreeID, "阅读这个版块中的贴子要求有通行证！");
					break;
				case "6":
					// B_3 is the threshold here and must be numeric; for example, B_3 "10" with
					// MyU1_18 7, no A0 right "2" and B15Power "N" calls GoTo.
					if (MyU1_18 <System.Convert.ToInt32(B_3) && pnx.User_Power(LoginName,"A0","2")=="N"  && B15Power=="N")
						pnx.GoTo("MelreLix.aspx?A=D1_2&T=" +TreeID, "阅读这个版块中的贴子要求等级必须达到"+ B_3 +"，你的等级还不够高！");
					break;
				case "7":
                    // Same comparison as case "6", but against MyU1_16.
                    if (MyU1_16 < System.Convert.ToInt32(B_3) && pnx.User_Power(LoginName, "A0", "2") == "N" && B15Power == "N")
                        pnx.GoTo("MelreLix.aspx?A=D1_2&T=" + TreeID, "阅读这个版块的贴子要求可用分必须达到" + B_3 + "，你的积分还不够高！");
					break;
			}

            // 判断时间权限
            pnx.NBT_Get(TreeID, "B_11", ref B_1, ref B_11);
			if (B_11!="")
			{
				// The server's local hour as a plain string, such as "9" or "14", is looked up in
				// B_11; holders of A0 right "2" are not checked.
				HOur = System.DateTime.Now.Hour.ToString();
                if (pnx.User_Power(LoginName, "A0", "2") == "N" && pnx.IsIN(HOur, B_11) == "N")
                    pnx.GoTo("MelreLix.aspx?A=D1_2&T=" + TreeID, "这个版块已关闭了，关闭时间为：" + B_11 + "点！");
			}
            
			return;
		}

		/*==========================================================================*/
		// 加载投票
		/*==========================================================================*/
		private string LookTP(string B6_4,string B6_21,string B6_25,string B5_ID,string B6_ID)
		{
			// LookTP splits its template into three parts: header, an item repeated once per
			// option, and footer. Options come from B6_21, one per line, and B6_25 is a
			// '|'-separated ballot log whose entries start with an option number before a comma.
			string NyVob;
			string TPLeiXing;
			StringBuilder Builder =new StringBuilder();
			StringBuilder Builder1 =new StringBuilder();
			int ZongPiao=0;
			int JeMiPiao=0;
			int PaiDui=0;
			int PDPiao=1;
			int BFeiBi=0;
			int Max;
			int MyStr;
			string TP="";
			string[] ZBTB=new string[3]{"","",""};
			// No option text means no vote block.
			if (B6_21=="") return "";
			string[] TPLog = new string[2] { "", "" };
			string tt = B6_25;
			string[] PiaoLG;
			PiaoLG = tt.Split('|');
			Max = PiaoLG.Length;
			// The vote count is the number of pieces minus one; for example, "1,a|3,b|" splits
			// into three pieces and gives 2.
			ZongPiao = Max - 1;
			MyStr = ZongPiao;
			// B6_4 "1" renders checkboxes; "0" and any other value render radio buttons.
			switch(B6_4)
			{
				case "0":
					TP="radio";
					break;
				case "1":
					TP="checkbox";
					break;
				default :
					TP="radio";
					break;
			}
			string B6_21tt = B6_21;
			string[] AllTP = B6_21tt.Split('\n');
			Regex TPreg = new Regex("<!--投票统计-->");
			// The template must contain the marker at least twice; with fewer than three parts,
			// TmpTP[1] or TmpTP[2] throws.
			string[] TmpTP = TPreg.Split(pnx.ReadMB(M1_1,"26","M1_5"));
			Builder.Append(TmpTP[0]);
			Builder1.Append(TmpTP[1]);
			Builder.Replace("<!--贴子编号-->",B5_ID);
			Builder.Replace("<!--类型编码-->",B6_4);
			Builder.Replace("<!--主题编号-->",B6_ID);
			Builder.Replace("<!--总票数-->",ZongPiao.ToString());
			// MyStr is the divisor for the percentages, raised to 1 so a post with no votes gives
			// 0 instead of dividing by zero.
			if (MyStr< 1) MyStr=1;
			for (int i=0;i<AllTP.Length;i++)
			{
				// Carriage returns and trailing spaces are removed, so "\r\n" line endings and
				// padded lines yield the same option text.
				string pp = AllTP[i].Replace("\r","");
				NyVob = pp.TrimEnd(' ');
				JeMiPiao=0;
				if (NyVob!="")
				{
					// Counts log entries whose first comma field equals the option's 1-based
					// number PDPiao; the empty piece after a trailing '|' is skipped.
					for (int j = 0; j < Max; j++)
					{
						TPLeiXing = PiaoLG[j].ToString();
						if (TPLeiXing != "")
						{
							string ppp = TPLeiXing;
							TPLog = ppp.Split(',');
							if ((PDPiao.ToString() == TPLog[0].ToString())) JeMiPiao += 1;
						}
					}
					PaiDui ++;
                    // PaiDui cycles from 1 to 5 over the shown options, so the sixth option reuses
                    // bar style 1.
                    if (PaiDui > 5) PaiDui = 1;
					// Integer division truncates: 1 vote of 3 gives 33, and the complementary
					// width below is 67.
					BFeiBi=100*JeMiPiao/MyStr;
					Builder1.Replace("<!--投票编号-->",PDPiao.ToString());
					Builder1.Replace("<!--投票类型-->",TP);
					Builder1.Replace("<!--投票项目-->",NyVob);
					Builder1.Replace("<!--投票棒号-->",PaiDui.ToString());
					Builder1.Replace("<!--投票棒宽-->",BFeiBi.ToString());
					Builder1.Replace("<!--投票棒宽2-->",(100-BFeiBi).ToString());
					Builder1.Replace("<!--投票人数-->",JeMiPiao.ToString());
					Builder.Append(Builder1);
					// Builder1 is reset to the item template so each option fills fresh
					// placeholders.
					Builder1.Length=0;
					Builder1.Append(TmpTP[1]);
				}
				// PDPiao also advances on blank lines, keeping option numbers equal to line
				// positions in B6_21.
				PDPiao += 1;
			}
			Builder.Append(TmpTP[2]);
			TP=Builder.ToString();
			return TP;
		}
		/*==========================================================================*/
		// 用户身份判断
		/*==========================================================================*/
		private string GetSF(string U1_1,string B1_ID)
		{
			// GetSF checks rights from the highest down and returns the first match: A0 "1", A0
			// "2", A1 "4", A4 "5", then the board-level admin lookup; an empty name gets the guest
			// badge.
			string TmpStr="";
			string NB_U1_24="";
			int AdminLev=0;
			if (U1_1=="")
			{
				TmpStr="<b><font color=black>游客</font></b>";
				return TmpStr;
			}
			if (pnx.User_Power(U1_1,"A0","1")=="Y")
			{
				TmpStr="<span style=background-color:#f00;color:#fff;font-weight:900;padding:4>&nbsp;站&nbsp;&nbsp;长&nbsp;</span>";
			}
			else if (pnx.User_Power(U1_1,"A0","2")=="Y")
			{
				TmpStr="<span style=background-color:#fdd;color:#fff;>系统事务员</span>";
			}
			else if (pnx.User_Power(U1_1,"A1","4")=="Y")
			{
				TmpStr="<b><font color=red>社区总管</font></b>";
			}
			else if (pnx.User_Power(U1_1,"A4","5")=="Y")
			{
				TmpStr="<b><font color=red>论坛管理员</font></b>";
			}
			else
			{
				// pnx.NB_Admin fills AdminLev for this board: 1 gives the board badge, 2 or more
				// gives the higher badge with the level shown, and 0 or less gives the member
				// badge.
				pnx.NB_Admin(U1_1, M1_1,B1_ID, ref NB_U1_24, ref AdminLev);
				if (AdminLev>0)
				{
					if (AdminLev<2)
					{
						TmpStr="<b><font color=red>本版版主</font></b>";
					}
					else
					{
						TmpStr="<b><font color=red>大版主</font></b>(级别："+ AdminLev +")";
					}
				}
				else
				{
					TmpStr="<b><font color=green>会员</font></b>";
				}
			}
			return TmpStr;
		}
	}
}

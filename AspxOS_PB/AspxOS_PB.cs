/*
 * Serves one ASP.NET page for a rating area keyed "PB". Each request reads the action parameter A
 * and does one of two things: it renders a frameset, a topic list, a topic's item list or a form,
 * or it applies a post such as casting a vote, adding an item or topic, or changing a topic's
 * state. Rendering methods load an HTML template through pnx.ReadMB, fill its <!--...--> markers,
 * split it at <!--主题列表--> into head, row template and tail, and repeat the row template once per
 * record. Most database reads come in pairs chosen by pnx.SelSQL: "0" runs the SqlClient version
 * and "1" the OleDb version, both with the same SQL text. Page_Load must run first because it
 * fills the shared fields that later methods read.
 */
namespace AspxOS_PB
{
	using System;
	using System.Data.SqlClient;
	using System.Data.OleDb;
	using System.Security.Cryptography;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using AspxOS_Tools;
    //评比区
	public class AspxOS_PB : System.Web.UI.Page 
	{
		//服务器指针
		AspxOS_Tools.pnx pnx = new AspxOS_Tools.pnx();
		//报时间用 
		private DateTime BeginTime;
			
		/// <summary>
		/// AspxOS_Name, AspxOS_Ver, AspxOS_Reg and AspxOS_Max are filled by pnx.IsReg in Page_Load.
		/// MB_Menu is filled by web_head, and LoginName comes from the "p1" cookie. M1_1 is the
		/// area key passed to every template and tree call.
		/// </summary>
		private string AspxOS_NO,AspxOS_Name,AspxOS_Ver,AspxOS_Chg,AspxOS_Reg,M1_1,MB_Menu,LoginName;
		/// <summary>
		/// Upper bound compared with topic and voter counts in D1_3_1 and D1_2_6 when AspxOS_Reg is
		/// "N".
		/// </summary>
		private int AspxOS_Max;
        //页面
        private void Page_Load(object sender, System.EventArgs e)
        {
            //程序开始
            BeginTime=DateTime.Now;
            //区的标识名							
			M1_1="PB";			
			//版权信息
			AspxOS_NO="4";
			// These two values, together with the fields that IsReg fills, are handed to
			// pnx.PowerBy in web_head.
			AspxOS_Chg="2";
			//检测注册
			string R1,R2,p3;
			// R1, R2 and p3 start empty because they are passed by ref, and C# requires ref
			// arguments to be definitely assigned. Their results are not read afterwards.
			R1=""; R2="";p3="";
			// The first argument is the digit string built by evvitor from the current time.
			pnx.IsReg(evvitor(),AspxOS_NO,ref AspxOS_Name,ref AspxOS_Ver,ref AspxOS_Max,ref AspxOS_Reg,ref R1,ref R2,ref p3);
			//登录
			LoginName=pnx.Cook_Read("p1");
			//取在线用户
			pnx.User_Login_CK(LoginName);

			//分流验证
			string A=pnx.ck("A");	//页面执行命令					
			// An unknown or empty A falls through to index, so a bare request to the page shows
			// the home template.
			switch(A)
			{
				case "D1_1": //框架集
					D1_1();
					break;
				case "D1_1_tree": //目录树
					D1_1_tree();
					break;
                case "D1_1_2": //框架集
					D1_1_2();
					break;
				case "index": //首页
					index();
					break;
				case "D1_2": //直接投评
					D1_2();
					break;
                case "D1_2_2": //投评界面
					D1_2_2();
					break;
                case "D1_2_3": //贴项目
					D1_2_3();
					break;
                case "D1_2_5": //执行
					D1_2_5();
					break;
                case "D1_2_6": //投票
					D1_2_6();
					break;
                case "D1_3": //发贴
					D1_3();
					break;
                case "D1_3_1": //发贴提交
					D1_3_1();
					break;
                case "D1_3_3": //贴操作
					D1_3_3();
					break;
                case "DYBAN": //调用版块信息
                    DYBAN();
					break;
				default ://默认页面
					index();
					break;
			}			

        }
		//区公用代码1
        private void web_head(string M1_2)
        {
            //取区公用面代码1
			MB_Menu=pnx.ReadMB(M1_1,"02","M1_5");
			//css皮肤链接
			string Css="";
			//报版权
			Response.Write(pnx.PowerBy(AspxOS_NO,AspxOS_Name,AspxOS_Ver,AspxOS_Chg,AspxOS_Reg));
			//输出子模块的脚本值;
			pnx.css(M1_1,M1_2,ref Css);			
			// Passes this page's file name and the current login to the helper that writes
			// sub-module script values.
			pnx.scriptValue("aspxos_pb.aspx",LoginName);
			// Exposes the skin CSS path chosen by pnx.css to client script as the variable url.
			Response.Write("<script>url='"+Css+"'</script>");
 
        }
		//过程结束
		private void web_end()
		{

			// Writes the footer that pnx.End builds from the start time recorded in Page_Load.
			// Response.End then stops the request, so nothing written after a web_end call reaches
			// the client.
			Response.Write(pnx.End(BeginTime));        
            Response.End();
			 
		}	
		//D1_1框架集
		private void D1_1()
		{
			// Setting "12_8" equal to "0" selects the three-frame layout. Any other value renders
			// the topic list directly.
			if (pnx.GetSet("12_8")=="0")
			{
				D1_1_Y();
			}
			else
			{
				D1_2();
			}

		}
		//D1_1框架集-有框架
		private void D1_1_Y()
		{
			// Setting "12_9" is the width in pixels of the tree column. When it is unset, 180 is
			// used, so the frameset becomes "180,8,*".
			string Set12_9=pnx.GetSet("12_9");
			if (Set12_9=="")
			{
				Set12_9="180";
			}
			Response.Write("<title>" + pnx.GetSet("3") +"</title>");
            // Forces this page to be the top window, so the frameset is never nested inside
            // another frame.
            Response.Write("<script>if (top.location !== self.location) {top.location=self.location;}</script>"); 
			Response.Write("<script>");
			Response.Write("w=screen.width;");
			// Screens narrower than 1024 pixels get a zero-width tree column. The 8-pixel middle
			// strip is kept so the tree can be opened from it later.
			Response.Write("if(w>=1024)");
			Response.Write("{");
			Response.Write("document.write('<frameset cols=" + Set12_9 +",8,* frameborder=0 border=0 name=bbs>');");
			Response.Write("document.write('<frame NAME=bbs_tree SRC=AspxOS_PB.aspx?A=D1_1_tree SCROLLING=auto marginheight=0 marginwidth=0 frameborder=0 border=0> ');");
            Response.Write("document.write('<frame name=middle noresize scrolling=NO src=AspxOS_PB.aspx?A=D1_1_2>');");
			Response.Write("document.write('<frame NAME=main SRC=AspxOS_PB.aspx?A=index SCROLLING=AUTO marginheight=0 marginwidth=0 frameborder=0 border=0>');");
			Response.Write("document.write('</frameset>');");
			Response.Write("}");
			Response.Write("else");
			Response.Write("{");
			Response.Write("document.write('<frameset cols=0,8,* frameborder=0 border=0 name=bbs>');");
			Response.Write("document.write('<frame NAME=bbs_tree SRC=AspxOS_PB.aspx?A=D1_1_tree SCROLLING=auto marginheight=0 marginwidth=0 frameborder=0 border=0> ');");
            Response.Write("document.write('<frame name=middle noresize scrolling=NO src=AspxOS_PB.aspx?A=D1_1_2>');");
			Response.Write("document.write('<frame NAME=main SRC=AspxOS_PB.aspx?A=index SCROLLING=AUTO marginheight=0 marginwidth=0 frameborder=0 border=0>');");
			Response.Write("document.write('</frameset>');");
			Response.Write("}");
			Response.Write("</script>");

		}
     
		//D1_1_2框架集2
		private void D1_1_2()
		{
			// Must resolve to the same width as in D1_1_Y. showpic compares the live cols string
			// with exactly Set12_9 + ",8,*" to decide which arrow to show.
			string Set12_9=pnx.GetSet("12_9");	
			if (Set12_9=="")
			{
				Set12_9="180";
			}
			StringBuilder S2=new StringBuilder();
			
			Response.Write ("<script>");
			Response.Write ("var screen=true;i=0;width=0;");
			// The global screen flag tracks the tree column. It toggles the parent frameset (named
			// bbs) between "0,8,*" and the configured width, and swaps the arrow image OC to
			// match.
			Response.Write ("function shiftwindow(){if(screen==false){parent.bbs.cols='0,8,*';screen=true;OC.src='bbs/img/turn_right.gif';}else if(screen==true){parent.bbs.cols='" + Set12_9 + ",8,*';screen=false;OC.src='bbs/img/turn_left.gif';}}");
			// Syncs the flag and arrow with the frameset's current cols. This is needed because
			// D1_1_Y may have started the tree collapsed on narrow screens.
			Response.Write ("function showpic(){a=parent.bbs.cols;if(a=='" + Set12_9 + ",8,*'){screen=false;OC.src='bbs/img/turn_left.gif';}else{screen=true;OC.src='bbs/img/turn_right.gif';}}");
			Response.Write ("</script>");
			// Template "2" is the body of the middle strip. It is expected to contain the OC image
			// and the calls to the two functions above.
			S2.Append(pnx.ReadMB(M1_1,"2","M1_5"));           
            Response.Write(S2);
		}
		//D1_1_tree目录树
		private void D1_1_tree()
		{
			// Links in the tree open in the frame named main, which D1_1_Y creates.
			Response.Write("<base target=main><script src=bbs/js/x.js></script>");              
            pnx.JsCo();
			Response.Write("<script>GoToBack='melreLix.aspx'</script>");
			Response.Write("<script>LoginName='" + LoginName + "'</script>");
			//取身份
			string HY=pnx.User_HY(LoginName,"");
			Response.Write("<script>HY='" + HY + "'</script>");
			//取角色与等级
			int AspxOS_Role=0,AspxOS_Lev=0;
			// Role and level are fetched here but not used further in this method.
			pnx.User_Lev(LoginName,ref AspxOS_Role,ref AspxOS_Lev);			
			//调用目录树程序
            pnx.NB_Tree(M1_1);
            //调用头像
            pnx.User_Face(pnx.User_Read(LoginName,"U1_10"),pnx.User_Read(LoginName,"U1_20"),pnx.User_Read(LoginName,"U1_21"),pnx.User_Read(LoginName,"U1_22"));

			// Template "1" holds the tree frame layout with markers for the account name and the
			// tree HTML.
			StringBuilder S2=new StringBuilder();			
			S2.Append(pnx.ReadMB(M1_1,"1","M1_5"));
			S2.Replace("<!--帐号-->",LoginName);	
			// Reads the tree markup from application state under "NB_Tree_" plus M1_1, after the
			// NB_Tree call above.
			S2.Replace("<!--目录树-->",Application["NB_Tree_" + M1_1 + ""].ToString());	


			Response.Write(S2);

		}
		//输出投票板块D1_2
		private void D1_2()
		{
            // Must come before template filling because it sets MB_Menu, which replaces
            // <!--区公用代码--> further down.
            web_head("6");
            //保存通行证
			pnx.User_WZ(LoginName,M1_1,"6");			
			StringBuilder S2=new StringBuilder();
			// T is the category (B1_ID) whose topics are listed. It is echoed into hidden fields
			// so the new-topic and bulk-action posts keep it.
			string TreeID=pnx.ck("T");
			// Average score of all rated topics in this category. Each row shows its distance from
			// this value.
			double Sum1=GetAllPB1_2(TreeID);
			//检查验证
			if (pnx.User_HY(LoginName,"")=="N")
			{
				// A user whose identity reads "N" is redirected to the login action. The rest of
				// the page is written only if GoTo ends the response.
				pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}				
			//检查权限			
			string MyPower=pnx.User_Power(LoginName,"A12","1");			

			// The 1x1 iframe named temp receives posts that should not replace the page, such as
			// votes.
			Response.Write("<table cellspacing=0 cellpadding=0>");
			Response.Write("<tr>");
			Response.Write("<td><iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe></td>");
			Response.Write("</tr>");
			// BBS_CZ submits this form with A=D1_3 to open the new-topic form for the current
			// category.
			Response.Write("<form name=BBS_Temp method=post action='AspxOS_PB.aspx'>");
			Response.Write("<input type=hidden name=A value=''><input type=hidden name=T value='" + TreeID + "'>");
			Response.Write("</form>");
			Response.Write("</table>");


			// SelAll copies the state of the All checkbox to every SelID checkbox in the Lg form
			// that D1_2_1 writes.
			Response.Write("<script>");
			Response.Write("function BBS_CZ()");
			Response.Write("{");
			Response.Write("T=BBS_Temp.T.value;if(T==''){alert('请选择一个版块！');return;}");
			Response.Write("BBS_Temp.A.value='D1_3';document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");			
			Response.Write("}");
			Response.Write("function SelAll()");
			Response.Write("{");
			Response.Write("n=Lg.elements.length;");
			Response.Write("for(i=0;i<n;i++){if(Lg.elements[i].name=='SelID'){Lg.elements[i].checked=Lg.All.checked}}");
			Response.Write("}");
			Response.Write("</script>");
			// Template "6" is the topic list. Its row part sits between the two <!--主题列表-->
			// markers.
			S2.Append(pnx.ReadMB(M1_1,"6","M1_5"));
			S2.Replace("<!--区公用代码-->",MB_Menu);						
			// Splitting on the marker yields head, row template and tail. S4[1] is repeated per
			// topic and S4[2] is written after the rows.
			Regex R1=new Regex("<!--主题列表-->");			
			String[] S4=R1.Split(S2.ToString());
			// Fewer than two parts means the marker is missing. A message is written and the
			// response is ended.
			if (S4.Length<2)
			{
				Response.Write("<center><table width=100%><td align=center height=600 style=color:#f00;font-size=16;font-weight:900>");
				Response.Write("没有发现可用模版！");
				Response.Write("请确信数据库中有模版资料。");
				Response.Write("</td></table></center>");
				Response.End();
			}
			// Clears the builder. From here on only the split parts are used.
			S2.Length=0;
			Response.Write(S4[0]);
			// Writes one filled row per topic of the current page, followed by the admin bar and
			// the pager.
			D1_2_1(TreeID,S4[1].ToString(),Sum1,MyPower);
			Response.Write(S4[2]);			
			web_end();
		}		

		//贴子列表1
		private void D1_2_1(string TreeID,string HTML, Double AllPF,string MyPower)
		{
			//数据库的判断主引擎
			switch (pnx.SelSQL())
			{
				// Any value other than "0" or "1" writes no rows, no form and no pager.
				case "0":
					D1_2_1_SQL(TreeID,HTML,AllPF,MyPower);
					break;
				case "1":
					D1_2_1_MDB(TreeID,HTML,AllPF,MyPower);
					break;									
				default:
					return;
			}	
									

			
		}
		//贴子列表1 SQLServer
		private void D1_2_1_SQL(string TreeID,string HTML, Double AllPF,string MyPower)
		{
			// Returns nothing. Each filled row is written to Response as soon as it is built.
			StringBuilder S2=new StringBuilder();
			// Opens the Lg form that the admin bar submits to D1_3_3. The SelID checkboxes in the
			// row template are expected to live inside it.
			Response.Write("<form name=Lg method=post action=AspxOS_PB.aspx target=_self><input type=hidden name=A value='D1_3_3'><input type=hidden name=T value='" + TreeID + "'>");					
			//列出所有分物件			
			string subject="";
			string TitleUrl="";
			string FormUrl="D1_2&T=" + TreeID;
			string PB1_ID,U1_1,PB1_1,PB1_2,PB1_3,PB1_4;//贴子信息
			// TopNum is the page size. PR2 is how many rows the query fetches with TOP, PR3 how
			// many of them are skipped, and PR1 how many remain for this page.
			int TopNum=12,PR1,PR2,PR3;//设定显示贴子数量
			int AR1=0;//获取贴子的总数量
			int AR3,RArt;//获取分页
			double Sum1,PF1;
			Sum1=0; PF1=0;

			string strSQL;

			//取符合条件的总记录数

			strSQL="select count(*) as c from P_QZ_PB1 where B1_ID=" + SqlID(TreeID);

			// AR1 is the total number of topics in the category. It drives the page clamping and
			// the pager.
			AR1=Convert.ToInt32(pnx.GetMaxDB(strSQL));
			
			//处理分页参数		
			string CK1=pnx.ck("NextPage");
			// NextPage is a 0-based page index. NextPage8 is 1-based and, when present, overrides
			// it, so NextPage8=3 gives AR3=2.
			string CK2=pnx.ck("NextPage8");
			if (CK1!="")
			{
				AR3=Convert.ToInt32(CK1);
			}
			else
			{
				AR3=0;
			}
			if (CK2!="")
			{
				AR3=Convert.ToInt32(CK2) - 1;
			}
			// A requested page past the end is pulled back. With AR1=30, a request for AR3=5 gives
			// 60>=30, so AR3 becomes 30/12=2.
			if ( AR3*TopNum >= AR1) //判断主页页数
			{
				AR3=AR1/TopNum;
			}
			// Example with AR1=30 and AR3=1: PR2=24, PR3=12, PR1=18, which is capped to 12, so TOP
			// 24 is fetched and rows 13 to 24 are shown.
			if ( AR3>= 0 )
			{
				PR2=(AR3+1)*TopNum;//已读记录数
			}
			else
			{
				PR2= TopNum;
			}
			PR3=PR2- TopNum;//数出要跳过的记录数
			PR1=AR1 - PR3;//检查还有多少记录需要读取
			// Integer division, so 30 topics give RArt=2 as passed to PageEnd.
			RArt=AR1/TopNum;//页数
			if (RArt.ToString().IndexOf (".")>0)
			{
				RArt=RArt+1; //求整数页数
			}
			//如果剩余的记录数大于设定的记录数
			if (PR1 > TopNum )
			{
				PR1= TopNum;
			}
			//如果剩余的记录数小于等于设定的记录数
			if (PR1 <= TopNum )
			{
				// Trims the fetch size on the last page. With AR1=30 and AR3=2: PR3=24 and PR1=6,
				// so PR2=30.
				PR2=PR3+ PR1;
			}
			//上一页置尾
			if (pnx.ck("PageEnd")=="Y")
			{
				// PageEnd=Y jumps to the last rows. With AR1=30, PR2=30 and PR3=18 show the final
				// 12 topics. When AR1 is under 12, PR3 goes negative and the skip loop does
				// nothing.
				PR2=AR1;
				PR3=PR2- TopNum;
				AR3=RArt;
			}
			//防止取数过小，产生错误
			if ( PR2< 1 )
			{
				// With no topics PR2 would be 0, so it is raised to 1 before it becomes the TOP
				// count.
				PR2= 1;
			}	

			// Topics are ordered by state value first, then newest id first. Paging is then done
			// by reading past the first PR3 rows of this result.
			strSQL= "select top " + PR2 +" * from P_QZ_PB1 where B1_ID=" + SqlID(TreeID) + " order by PB1_4,PB1_ID DESC";

			//引入数据库
			int j=0;		
			using (SqlConnection DBConn = new SqlConnection(pnx.MySQL()))
			{
				SqlCommand Cmd=new SqlCommand(strSQL);	//定义语句
				Cmd.Connection=DBConn;
				Cmd.Connection.Open();      //建立连接
				// This reader is not closed explicitly before the connection closes. Disposal of
				// DBConn at the end of the using block releases both.
				SqlDataReader Red=Cmd.ExecuteReader();					
				//跳过前面各页的记录
				for(int Wi=0;Wi<PR3;Wi++)
				{
					Red.Read();
				}
				// Reads at most TopNum rows. Fewer are written when the result runs out.
				for(int Wi=0;Wi<TopNum;Wi++)
				{			
					if (Red.Read())
					{
						// j alternates 1, 2, 1, 2 and replaces <!--CSS变换号--> to stripe the rows.
						j++;
						if (j>2)
						{
							j=1;
						}
						//贴子样本
						S2.Append(HTML);
						
						//给变量赋值
						PB1_ID=Red["PB1_ID"].ToString();
						U1_1=Red["U1_1"].ToString();
						PB1_1=Red["PB1_1"].ToString();
						PB1_2=Red["PB1_2"].ToString();
						PB1_3=Red["PB1_3"].ToString();
						PB1_4=Red["PB1_4"].ToString();
						
						S2.Replace("<!--CSS变换号-->",j.ToString());
						S2.Replace("<!--评比号-->",PB1_ID);
						// PB1_4 is the topic state: "0" while items are still being added, "1"
						// while rating is open, "2" when it has ended. Only the author gets a link
						// while the state is "0", and only the "1" state gets a bold link.
						switch (PB1_4)
						{		
							// Any other state value matches no case, so subject and TitleUrl keep
							// the values from the previous row.
							case "0":
								subject="发贴中...";	
								if (U1_1==LoginName)
								{
									TitleUrl="<a href=AspxOS_PB.aspx?A=D1_2_2&TD=" + PB1_ID + ">" + PB1_1 + "</a>";
								}
								else
								{
									TitleUrl=PB1_1;
								}
								break;
							case "1":
								TitleUrl="<a href=AspxOS_PB.aspx?A=D1_2_2&TD=" + PB1_ID + "><b>" + PB1_1 + "</b></a>";
								subject="评比中...";
								break;
							case "2":
								TitleUrl=PB1_1;
								subject="评比结束";
								break;				
							default:
								break;			
						}
						

						// Markers in the row template are filled by plain text replacement, so
						// each marker must appear exactly as written here.
						S2.Replace("<!--评比状态-->",subject);
						//标题
						S2.Replace("<!--标题-->",TitleUrl);
						//发贴人
						S2.Replace("<!--发贴人-->",U1_1);
						//发贴时间
						S2.Replace("<!--发贴时间-->",PB1_3);
						//取得评分
						PF1=Convert.ToDouble(PB1_2);
						//算差距分
						Sum1=PF1-AllPF;
						//算分
						subject="";
						// The distance is this topic's score minus the category average. With an
						// average of 85, a topic scored 80 shows -5.00 in red and one scored 90
						// shows 5.00.
						if (Sum1<0)
						{
							subject="<font color=red>" + Sum1.ToString("0.00") + "</font>";
						}
						else
						{
							subject=Sum1.ToString("0.00");
						}
						S2.Replace("<!--差距分-->",subject);
						//算平均分
						S2.Replace("<!--评分-->",PF1.ToString("0.00"));
						// Writes the row, then empties the builder so the next row starts again
						// from the raw template.
						Response.Write(S2.ToString());
						S2.Length=0;
					}

				}
				Cmd.Connection.Close(); 
				DBConn.Close(); 
			}
			// Only users whose A12 power is "Y" get the bulk bar. Its Sel values 4, 2 and 3 map to
			// delete, end and reopen in D1_3_3, with "end" selected by default.
			if (MyPower=="Y")
			{
				Response.Write("<tr bgcolor=#ffffff>");
				Response.Write("<td colspan=18 class=MyP1>");
				Response.Write("<table class=MyP2 width=100% cellspacing=0 cellpadding=0>");
				Response.Write("<tr class=rp1>");
				Response.Write("<td><input class=inL type=checkbox name=All onclick=SelAll()>全选</td>");
				Response.Write("<td>");
				Response.Write("<input class=inL type=radio name=Sel value='4'>删除&nbsp;&nbsp;&nbsp;&nbsp;");				
				Response.Write("<input class=inL type=radio name=Sel value='2' checked>结束&nbsp;&nbsp;&nbsp;&nbsp;");
				Response.Write("<input class=inL type=radio name=Sel value='3'>继续评比&nbsp;&nbsp;&nbsp;&nbsp;");
				Response.Write("</td>");
				Response.Write("<td align=right><input type=submit value='执&nbsp;&nbsp;行'></td>");
				Response.Write("</tr>");
				Response.Write("</table></td></tr>");
			}
			Response.Write("</form>" );
			// Pager template "7" gets the total, page size, page count, current page and the
			// action string used in page links.
			Response.Write(pnx.PageEnd(M1_1,"7",AR1,TopNum,RArt,AR3,FormUrl));	
		}	
		//贴子列表1 Access
		private void D1_2_1_MDB(string TreeID,string HTML,Double AllPF, string MyPower)
		{
			StringBuilder S2=new StringBuilder();
			// OleDb copy of D1_2_1_SQL with the same paging arithmetic and the same SQL text, run
			// against pnx.MyMDB.
			Response.Write("<form name=Lg method=post action=AspxOS_PB.aspx target=_self><input type=hidden name=A value='D1_3_3'><input type=hidden name=T value='" + TreeID + "'>");					
			//列出所有分物件			
			string subject="";
			string TitleUrl="";
			string FormUrl="D1_2&T=" + TreeID;
			string PB1_ID,U1_1,PB1_1,PB1_2,PB1_3,PB1_4;//贴子信息
			int TopNum=12,PR1,PR2,PR3;//设定显示贴子数量
			int AR1=0;//获取贴子的总数量
			int AR3,RArt;//获取分页
			double Sum1,PF1;
			Sum1=0; PF1=0;

			string strSQL;

			//取符合条件的总记录数

			strSQL="select count(*) as c from P_QZ_PB1 where B1_ID=" + SqlID(TreeID);

			// Paging below follows exactly the steps traced in D1_2_1_SQL.
			AR1=Convert.ToInt32(pnx.GetMaxDB(strSQL));
			
			//处理分页参数		
			string CK1=pnx.ck("NextPage");
			string CK2=pnx.ck("NextPage8");
			if (CK1!="")
			{
				AR3=Convert.ToInt32(CK1);
			}
			else
			{
				AR3=0;
			}
			if (CK2!="")
			{
				AR3=Convert.ToInt32(CK2) - 1;
			}
			if ( AR3*TopNum >= AR1) //判断主页页数
			{
				AR3=AR1/TopNum;
			}
			if ( AR3>= 0 )
			{
				PR2=(AR3+1)*TopNum;//已读记录数
			}
			else
			{
				PR2= TopNum;
			}
			PR3=PR2- TopNum;//数出要跳过的记录数
			PR1=AR1 - PR3;//检查还有多少记录需要读取
			RArt=AR1/TopNum;//页数
			if (RArt.ToString().IndexOf (".")>0)
			{
				RArt=RArt+1; //求整数页数
			}
			//如果剩余的记录数大于设定的记录数
			if (PR1 > TopNum )
			{
				PR1= TopNum;
			}
			//如果剩余的记录数小于等于设定的记录数
			if (PR1 <= TopNum )
			{
				PR2=PR3+ PR1;
			}
			//上一页置尾
			if (pnx.ck("PageEnd")=="Y")
			{
				PR2=AR1;
				PR3=PR2- TopNum;
				AR3=RArt;
			}
			//防止取数过小，产生错误
			if ( PR2< 1 )
			{
				PR2= 1;
			}	

			// Same TOP-then-skip query as the SqlClient version. OleDb sends it unchanged.
			strSQL= "select top " + PR2 +" * from P_QZ_PB1 where B1_ID=" + SqlID(TreeID) + " order by PB1_4,PB1_ID DESC";

			//引入数据库
			int j=0;		
			using (OleDbConnection DBConn = new OleDbConnection (pnx.MyMDB()))
			{
				OleDbCommand Cmd=new OleDbCommand(strSQL);	//定义语句
				Cmd.Connection=DBConn;
				Cmd.Connection.Open();      //建立连接
				// Rows are read the same way as in D1_2_1_SQL: PR3 are skipped, then up to TopNum
				// are rendered.
				OleDbDataReader Red=Cmd.ExecuteReader();					
				//跳过前面各页的记录
				for(int Wi=0;Wi<PR3;Wi++)
				{
					Red.Read();
				}
				for(int Wi=0;Wi<TopNum;Wi++)
				{			
					if (Red.Read())
					{
						j++;
						if (j>2)
						{
							j=1;
						}
						//贴子样本
						S2.Append(HTML);
						
						//给变量赋值
						PB1_ID=Red["PB1_ID"].ToString();
						U1_1=Red["U1_1"].ToString();
						PB1_1=Red["PB1_1"].ToString();
						PB1_2=Red["PB1_2"].ToString();
						PB1_3=Red["PB1_3"].ToString();
						PB1_4=Red["PB1_4"].ToString();
						
						S2.Replace("<!--CSS变换号-->",j.ToString());
						S2.Replace("<!--评比号-->",PB1_ID);

						// Here every state other than "0" and "1" falls into the ended branch, so
						// no value carries over from the previous row.
						if (PB1_4=="0")
						{
							subject="发贴中...";	
							if (U1_1==LoginName)
							{
								TitleUrl="<a href=AspxOS_PB.aspx?A=D1_2_2&TD=" + PB1_ID + ">" + PB1_1 + "</a>";
							}
							else
							{
								TitleUrl=PB1_1;
							}	
						}
						else if (PB1_4=="1")
						{							
							TitleUrl="<a href=AspxOS_PB.aspx?A=D1_2_2&TD=" + PB1_ID + "><b>" + PB1_1 + "</b></a>";
							subject="评比中...";	
						}
						else
						{
							// Covers state "2" and any unexpected value.
							TitleUrl=PB1_1;
							subject="评比结束";
						}


						S2.Replace("<!--评比状态-->",subject);
						//标题
						S2.Replace("<!--标题-->",TitleUrl);
						//发贴人
						S2.Replace("<!--发贴人-->",U1_1);
						//发贴时间
						S2.Replace("<!--发贴时间-->",PB1_3);
						//取得评分
						PF1=Convert.ToDouble(PB1_2);
						//算差距分
						Sum1=PF1-AllPF;
						//算分
						subject="";
						if (Sum1<0)
						{
							subject="<font color=red>" + Sum1.ToString("0.00") + "</font>";
						}
						else
						{
							subject=Sum1.ToString("0.00");
						}
						S2.Replace("<!--差距分-->",subject);
						//算平均分
						S2.Replace("<!--评分-->",PF1.ToString("0.00"));
						Response.Write(S2.ToString());
						S2.Length=0;
					}

				}
				Cmd.Connection.Close(); 
				DBConn.Close(); 
			}
			// The bulk bar in this version offers only delete, selected by default, so D1_3_3
			// receives Sel=4.
			if (MyPower=="Y")
			{
				Response.Write("<tr bgcolor=#ffffff>");
				Response.Write("<td colspan=18 class=MyP1>");
				Response.Write("<table class=MyP2 width=100% cellspacing=0 cellpadding=0>");
				Response.Write("<tr class=rp1>");
				Response.Write("<td><input class=inL type=checkbox name=All onclick=SelAll()>全选</td>");
				// Value 4 makes D1_3_3 delete both the topics and their items.
				Response.Write("<td><input class=inL type=radio name=Sel value='4' checked>删除</td>");
				Response.Write("<td align=right><input type=submit value='执&nbsp;&nbsp;行'></td>");
				Response.Write("</tr>");
				Response.Write("</table></td></tr>");
			}
			Response.Write("</form>" );
			Response.Write(pnx.PageEnd(M1_1,"7",AR1,TopNum,RArt,AR3,FormUrl));	
		}	
		//显示评比项目列表
		private void D1_2_2()
		{
			// Writes the helper scripts that provide GetLen and CkTxt2 for the ck() validator
			// below.
			pnx.JsCk();	
			pnx.JsCo();	

			// ck() validates the add-item form LgS expected in the template: the name must be
			// non-empty and at most 50 counted characters, and the scoring text non-empty.
			Response.Write("<script>");	
			Response.Write("function ck()");
			Response.Write("{");
			Response.Write("if(GetLen(document.LgS.B1.value)>50){document.LgS.B1.select(); alert('项目名称太长，最多50个字');return false;}");
			Response.Write("if(CkTxt2(document.LgS.B1.value,'项目名称')==0) {document.LgS.B1.select(); return false;}");
			Response.Write("if(CkTxt2(document.LgS.PB2_2.value,'打分标准')==0) {document.LgS.PB2_2.select(); return false;}");
			Response.Write("}");		
			// BG posts the hidden form BB with Sel=1 to D1_2_5, which moves the topic from state
			// "0" to "1" and opens rating.
			Response.Write("function BG(PB1_ID)");
			Response.Write("{");
			Response.Write("BB.TD.value=PB1_ID;");
			Response.Write("document.all.BB.submit();");
			Response.Write("}");
			Response.Write("</script>");

			Response.Write("<table cellspacing=0 cellpadding=0>");
			// Form BB carries TD, Sel=1 and A=D1_2_5. Its TD is filled in by BG just before
			// submit.
			Response.Write("<form name=BB method=post action='AspxOS_PB.aspx'>");
			Response.Write("<input type=hidden name=TD value=''>");
			Response.Write("<input type=hidden name=Sel value='1'>");
			Response.Write("<input type=hidden name=A value='D1_2_5'>");
			Response.Write("</form>");
			Response.Write("<tr>");
			Response.Write("<td><iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe></td>");
			Response.Write("</tr>");
			Response.Write("</table>");

			//取区公用代码1
            web_head("5");
			 
			//保存通行证
			pnx.User_WZ(LoginName,M1_1,"5");
			StringBuilder S2=new StringBuilder();
			// TD is the topic id (PB1_ID) whose items are listed.
			string PB1_ID="",PB1_1,PB1_4,SQLCmd;
			PB1_ID=pnx.ck("TD");

			//检查验证
			if (pnx.User_HY(LoginName,"")=="N")
			{
				pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}			
			//检查权限			
			string MyPower=pnx.User_Power(LoginName,"A12","1");
			//取发帖号
			string[] R1={"",""};
			// Reads the topic's title and state into R1 in the order named. An unknown id leaves
			// both as the initial empty strings.
			SQLCmd="select PB1_1,PB1_4 from P_QZ_PB1 where PB1_ID=" + SqlID(PB1_ID);
			// GetDB2 fills R1 by ref, so the starting {"",""} is what the template receives when
			// no row comes back.
			pnx.GetDB2(SQLCmd,"PB1_1,PB1_4",ref R1);	
			PB1_1=R1[0].ToString();
			PB1_4=R1[1].ToString();

			S2.Append(pnx.ReadMB(M1_1,"5","M1_5"));
			S2.Replace("<!--评比号-->",PB1_ID);
			S2.Replace("<!--投比标题-->",PB1_1);
			S2.Replace("<!--区公用代码-->",MB_Menu);
			// Template "5" is split on the same marker as the topic list: head, item row template,
			// tail.
			Regex R2=new Regex("<!--主题列表-->");			
			String[] S4=R2.Split(S2.ToString());
			if (S4.Length<2)
			{
				Response.Write("<center><table width=100%><td align=center height=600 style=color:#f00;font-size=16;font-weight:900>");
				Response.Write("没有发现可用模版！");
				Response.Write("请确信数据库中有模版资料。");
				Response.Write("</td></table></center>");
				Response.End();
			}
			S2.Length=0;
			Response.Write(S4[0]);
			// The topic state is passed on so each item row can decide whether to render a vote
			// form.
			D1_2_4(PB1_ID,PB1_4,S4[1].ToString(),MyPower);
			Response.Write(S4[2]);						
			web_end();							
		}

		//显示评比项目列表1
		private void D1_2_4(string PB1_ID,string PB1_4,string HTML,string MyPower)
		{
			//数据库判断
			switch (pnx.SelSQL())
			{
				// As with D1_2_1, a SelSQL value other than "0" or "1" writes no rows and no
				// pager.
				case "0":
					D1_2_4_SQL(PB1_ID,PB1_4,HTML,MyPower);
					break;
				case "1":
					D1_2_4_MDB(PB1_ID,PB1_4,HTML,MyPower);
					break;					
				default:
					return;
			}				

		}
		//显示评比项目列表 SQLServer版本
		private void D1_2_4_SQL(string PB1_ID,string PB1_4,string HTML,string MyPower)
		{	
			StringBuilder S2=new StringBuilder();
			StringBuilder Temp1=new StringBuilder();
			string subject,subject1,PB2_4,IsOK="N",SQLCmd,S3;
			// values is replaced by the Split result inside the loop, so its initial size of 100
			// does not limit the number of options.
			string[] values=new string[100];	
			string[] values2;
			int Co1=0;
			// Pager links for this list go back to D1_2_2 for the same topic.
			string Form1="D1_2_2&TD=" + PB1_ID;
			string PB2_ID,PB2_1,PB2_2,PB2_3;
			int TopNum=12,PR1,PR2,PR3;		
			int AR1=0,AR3,RArt;
			// AR1 counts the items of this topic. Paging then works as traced in D1_2_1_SQL.
			SQLCmd="select count(*) as c from P_QZ_PB2 where PB1_ID=" + SqlID(PB1_ID);		
			//取符合条件的总记录数	
			AR1=Convert.ToInt32(pnx.GetMaxDB(SQLCmd));		
			//处理分页参数		
			string CK1=pnx.ck("NextPage");
			string CK2=pnx.ck("NextPage8");
			if (CK1!="")
			{
				AR3=Convert.ToInt32(CK1);
			}
			else
			{
				AR3=0;
			}
			if (CK2!="")
			{
				AR3=Convert.ToInt32(CK2) - 1;
			}
			if ( AR3*TopNum >= AR1) //判断主页页数
			{
				AR3=AR1/TopNum;
			}
			if ( AR3>= 0 )
			{
				PR2=(AR3+1)*TopNum;//已读记录数
			}
			else
			{
				PR2= TopNum;
			}
			PR3=PR2- TopNum;//数出要跳过的记录数
			PR1=AR1 - PR3;//检查还有多少记录需要读取
			RArt=AR1/TopNum;//页数
			if (RArt.ToString().IndexOf (".")>0)
			{
				RArt=RArt+1; //求整数页数
			}
			//如果剩余的记录数大于设定的记录数
			if (PR1 > TopNum )
			{
				PR1= TopNum;
			}
			//如果剩余的记录数小于等于设定的记录数
			if (PR1 <= TopNum )
			{
				PR2=PR3+ PR1;
			}
			//上一页置尾
			if (pnx.ck("PageEnd")=="Y")
			{
				PR2=AR1;
				PR3=PR2- TopNum;
				AR3=RArt;
			}
			//防止取数过小，产生错误
			if ( PR2< 1 )
			{
				PR2= 1;
			}			
			//取数据库
			SQLCmd="select top " + PR2 +" * from P_QZ_PB2 where PB1_ID=" + SqlID(PB1_ID);
			//数据库连接
			int j=0;
			// Items are fetched with TOP but without ORDER BY, so the page contents follow
			// whatever order the database returns.
			using (SqlConnection DBConn = new SqlConnection (pnx.MySQL()))
			{
				SqlCommand Cmd=new SqlCommand(SQLCmd);	//定义语句
				Cmd.Connection=DBConn;
				Cmd.Connection.Open();      //建立连接
				// PR3 rows are skipped to reach the current page, as in the topic list.
				SqlDataReader Red=Cmd.ExecuteReader();
																
				//跳过前面各页的记录
				for(int Wi=0;Wi<PR3;Wi++)
				{
					Red.Read();
				}
				for(int Wi=0;Wi<TopNum;Wi++)
				{
					
					if (Red.Read())
					{
						j++;
						if (j>2)
						{
							j=1;
						}
						//贴子样本
						S2.Append(HTML);						
						//给变量赋值
						PB2_ID=Red["PB2_ID"].ToString();
						// PB2_1 is the item name, PB2_2 the options, PB2_3 the per-user weights
						// read by TP_YX, and PB2_4 the voter list "login,score|login,score".
						PB2_1=Red["PB2_1"].ToString();
						PB2_2=Red["PB2_2"].ToString();
						PB2_3=Red["PB2_3"].ToString();
						// IsOK becomes "Y" once LoginName appears as a voter. Co1 is the number of
						// '|'-separated entries in the stored voter list.
						PB2_4=Red["PB2_4"].ToString();
						//检查当前用户是否投过贴，投过贴则为Y						
						IsOK=TP_IN(PB2_4,LoginName);
						//取投此贴的票数
						Co1=GetPS(PB2_ID);
						//取选项 //项目名称、个数通过竖杠分割
						values=PB2_2.Split('|');
						Temp1.Append("<table cellspacing=1 cellpadding=2>");
						// The vote form appears only while rating is open (state "1") and the user
						// has not voted. It posts to D1_2_6 inside the hidden temp iframe, so the
						// page itself stays put.
						if (PB1_4=="1" && IsOK=="N")
						{
							Temp1.Append("<form name=LT method=post action='AspxOS_PB.aspx' target=temp>");						
							Temp1.Append("<input type=hidden name=A value='D1_2_6'><input type=hidden name=PB2_ID value='" + PB2_ID + "'>");
						}
						Temp1.Append("<tr>");								
						// Each '|' part of PB2_2 becomes one radio button. Empty parts, such as
						// one left by a trailing '|', are skipped.
						for (int i=0;i<(values.Length);i++)
						{
							subject=values[i].ToString();
							if (subject !="")
							{							
								//项目名称、个数通过逗号分割
								values2=subject.Split(',');
								// An option "90,Good" gives a radio with value 90 and label Good.
								// Without a comma the label is empty. D1_2_6 converts the posted
								// value to a number.
								subject1 =values2[0].ToString();
								// PB2_2 is reused as the option label here. The raw option string
								// is no longer needed after the split above.
								PB2_2=values2.Length > 1 ? values2[1].ToString() : "";
								Temp1.Append("<td><input type=radio name=PB2_2 value='" + subject1 + "'>" + PB2_2 + "&nbsp;&nbsp;&nbsp;</td>");														
							}
						}
						
						Temp1.Append("<td width=80>");
						// The submit button hides itself on click, so a second click cannot
						// resubmit from the same row.
						if (PB1_4=="1" && IsOK=="N")
						{
							Temp1.Append("<input type=submit value=' 投 票 '  onclick=this.style.display='none'>");
						}
						Temp1.Append("</td>");
						Temp1.Append("</tr>");
						if (PB1_4=="1" && IsOK=="N")
						{
							Temp1.Append("</form>");
						}	
						Temp1.Append("</table>");
						S3="";
						// Users whose A12 power is "Y" get a per-item delete link that runs D1_2_5
						// with Sel=4.
						if (MyPower=="Y")
						{
							S3="<a href=AspxOS_PB.aspx?A=D1_2_5&SelID=" + PB2_ID + "&TD=" + PB1_ID + "&Sel=4 >删除</a>";
						}
						S2.Replace("<!--CSS变换号-->",j.ToString());
						S2.Replace("<!--项目名称-->",PB2_1);
						S2.Replace("<!--投票评比-->",Temp1.ToString());
						S2.Replace("<!--票数-->",Co1.ToString());
						S2.Replace("<!--操作-->",S3);
						Response.Write(S2.ToString());
						Temp1.Length=0;
						S2.Length=0;
					}					
				}
				Cmd.Connection.Close(); 
				DBConn.Close(); 
			}
			// While the topic is still in state "0", these users also get the start-rating button,
			// which calls BG.
			if (PB1_4=="0" && MyPower=="Y")
			{
				Response.Write("<tr bgcolor=#ffffff>");
				Response.Write("<td colspan=18 class=MyP1>");
				Response.Write("<table class=MyP2 width=100% cellspacing=0 cellpadding=0>");
				Response.Write("<tr class=rp1>");										
				Response.Write("<td align=right>当全部项目填好后请点击==> <input type=button value='开始评比' onclick=BG('" + PB1_ID + "')></td>");
				Response.Write("</tr>");
				Response.Write("</table></td></tr>");
			}

									
			// The pager comes after all rows.
			Response.Write(pnx.PageEnd(M1_1,"7",AR1,TopNum,RArt,AR3,Form1));	
		}

		//显示评比项目列表1 Access 版本
		private void D1_2_4_MDB(string PB1_ID,string PB1_4,string HTML,string MyPower)
		{	
			// OleDb copy of D1_2_4_SQL. Only the connection and command types differ, and strSQL
			// takes the place of SQLCmd.
			StringBuilder S2=new StringBuilder();
			StringBuilder Temp1=new StringBuilder();
			string subject,subject1,PB2_4,IsOK="N",strSQL;
			string[] values=new string[100];	
			string[] values2;
			int Co1=0;
			string Form1="D1_2_2&TD=" + PB1_ID;
			string PB2_ID,PB2_1,PB2_2,PB2_3;
			int TopNum=12,PR1,PR2,PR3;		
			int AR1=0,AR3,RArt;
			strSQL="select count(*) as c from P_QZ_PB2 where PB1_ID=" + SqlID(PB1_ID);		
			//取符合条件的总记录数	
			AR1=Convert.ToInt32(pnx.GetMaxDB(strSQL));		
			//处理分页参数		
			string CK1=pnx.ck("NextPage");
			string CK2=pnx.ck("NextPage8");
			if (CK1!="")
			{
				AR3=Convert.ToInt32(CK1);
			}
			else
			{
				AR3=0;
			}
			if (CK2!="")
			{
				AR3=Convert.ToInt32(CK2) - 1;
			}
			if ( AR3*TopNum >= AR1) //判断主页页数
			{
				AR3=AR1/TopNum;
			}
			if ( AR3>= 0 )
			{
				PR2=(AR3+1)*TopNum;//已读记录数
			}
			else
			{
				PR2= TopNum;
			}
			PR3=PR2- TopNum;//数出要跳过的记录数
			PR1=AR1 - PR3;//检查还有多少记录需要读取
			RArt=AR1/TopNum;//页数
			if (RArt.ToString().IndexOf (".")>0)
			{
				RArt=RArt+1; //求整数页数
			}
			//如果剩余的记录数大于设定的记录数
			if (PR1 > TopNum )
			{
				PR1= TopNum;
			}
			//如果剩余的记录数小于等于设定的记录数
			if (PR1 <= TopNum )
			{
				PR2=PR3+ PR1;
			}
			//上一页置尾
			if (pnx.ck("PageEnd")=="Y")
			{
				PR2=AR1;
				PR3=PR2- TopNum;
				AR3=RArt;
			}
			//防止取数过小，产生错误
			if ( PR2< 1 )
			{
				PR2= 1;
			}			
			//取数据库
			strSQL="select top " + PR2 +" * from P_QZ_PB2 where PB1_ID=" + SqlID(PB1_ID);
			//数据库连接
			int j=0;
			using (OleDbConnection DBConn = new OleDbConnection (pnx.MyMDB()))
			{
				OleDbCommand Cmd=new OleDbCommand(strSQL);	//定义语句
				Cmd.Connection=DBConn;
				Cmd.Connection.Open();      //建立连接
				OleDbDataReader Red=Cmd.ExecuteReader();
																
				//跳过前面各页的记录
				for(int Wi=0;Wi<PR3;Wi++)
				{
					Red.Read();
				}
				for(int Wi=0;Wi<TopNum;Wi++)
				{
					
					if (Red.Read())
					{
						j++;
						if (j>2)
						{
							j=1;
						}
						//贴子样本
						S2.Append(HTML);						
						//给变量赋值
						PB2_ID=Red["PB2_ID"].ToString();
						PB2_1=Red["PB2_1"].ToString();
						PB2_2=Red["PB2_2"].ToString();
						PB2_3=Red["PB2_3"].ToString();
						PB2_4=Red["PB2_4"].ToString();
						//检查当前用户是否投过贴，投过贴则为Y						
						IsOK=TP_IN(PB2_4,LoginName);
						//取投此贴的票数
						Co1=GetPS(PB2_ID);
						//取选项 //项目名称、个数通过竖杠分割
						values=PB2_2.Split('|');
						// Vote form rules are the same as in D1_2_4_SQL: open state "1" and no
						// earlier vote by this user.
						Temp1.Append("<table cellspacing=1 cellpadding=2>");
						if (PB1_4=="1" && IsOK=="N")
						{
							Temp1.Append("<form name=LT method=post action='AspxOS_PB.aspx' target=temp>");						
							Temp1.Append("<input type=hidden name=A value='D1_2_6'><input type=hidden name=PB2_ID value='" + PB2_ID + "'>");
						}
						Temp1.Append("<tr>");								
						for (int i=0;i<(values.Length);i++)
						{
							subject=values[i].ToString();
							if (subject !="")
							{							
								//项目名称、个数通过逗号分割
								values2=subject.Split(',');
								subject1 =values2[0].ToString();
								PB2_2=values2.Length > 1 ? values2[1].ToString() : "";
								Temp1.Append("<td><input type=radio name=PB2_2 value='" + subject1 + "'>" + PB2_2 + "&nbsp;&nbsp;&nbsp;</td>");														
							}
						}
						
						Temp1.Append("<td width=80>");
						if (PB1_4=="1" && IsOK=="N")
						{
							Temp1.Append("<input type=submit value=' 投 票 '  onclick=this.style.display='none'>");
						}
						Temp1.Append("</td>");
						Temp1.Append("</tr>");
						if (PB1_4=="1" && IsOK=="N")
						{
							Temp1.Append("</form>");
						}	
						Temp1.Append("</table>");
						subject="";
						if (MyPower=="Y")
						{
							subject="<a href=AspxOS_PB.aspx?A=D1_2_5&SelID=" + PB2_ID + "&TD=" + PB1_ID + "&Sel=4 >删除</a>";
						}
						S2.Replace("<!--CSS变换号-->",j.ToString());
						S2.Replace("<!--项目名称-->",PB2_1);
						S2.Replace("<!--投票评比-->",Temp1.ToString());
						S2.Replace("<!--票数-->",Co1.ToString());
						S2.Replace("<!--操作-->",subject);
						Response.Write(S2.ToString());
						Temp1.Length=0;
						S2.Length=0;
					}					
				}
				Cmd.Connection.Close(); 
				DBConn.Close(); 
			}
			// The start-rating button appears under the same condition as in D1_2_4_SQL.
			if (PB1_4=="0" && MyPower=="Y")
			{
				Response.Write("<tr bgcolor=#ffffff>");
				Response.Write("<td colspan=18 class=MyP1>");
				Response.Write("<table class=MyP2 width=100% cellspacing=0 cellpadding=0>");
				Response.Write("<tr class=rp1>");										
				Response.Write("<td align=right>当全部项目填好后请点击==> <input type=button value='开始评比' onclick=BG('" + PB1_ID + "')></td>");
				Response.Write("</tr>");
				Response.Write("</table></td></tr>");
			}

									
			Response.Write(pnx.PageEnd(M1_1,"7",AR1,TopNum,RArt,AR3,Form1));	
		}
		//贴项目到数据库
		private void D1_2_3()
		{
			// subject is the item name, S2 the option string in the "value,label|value,label"
			// form, and S3 the weight string in the "login,weight|..." form.
			string PB1_ID,S2,S3,subject,SQLCmd;					
			subject=pnx.cfw2("B1");
			S2=pnx.cfw2("PB2_2");
			S3=pnx.cfw2("PB2_3");
			// TD arrives from the add-item form. An empty value is redirected away, but only after
			// the login check.
			PB1_ID=pnx.cfw("TD"); //投票的临时ID号

			//检查验证
			if (pnx.User_HY(LoginName,"")=="N")
			{
				pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}			
			//检查ID
			if (PB1_ID=="")
			{
				pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","丢失投票号。");
			}
			//保存数据库			
			SQLCmd="insert into P_QZ_PB2(PB1_ID,PB2_1,PB2_2,PB2_3,PB2_4,PB2_5) values(" 
				+ SqlID(PB1_ID) + ",'" + subject + "','"+ S2 + "','"+ S3 + "','',0)";
			// A new item starts with an empty voter list and a score of 0. Both values matter:
			// GetPB1_2 skips items with an empty voter list, and D1_2_6 treats an empty list as
			// the first vote.
			pnx.WriteDB(SQLCmd);						
			pnx.GoTo("AspxOS_PB.aspx?A=D1_2_2&TD=" + PB1_ID);
		}
		
		#region 公用函数

		//检查编号是否为数字
		private string SqlID(string ID)
		{
			// Accepts only an optional sign and digits with surrounding whitespace, so "12" is
			// returned as is. Both "12x" and null become "0", which matches no row when the ids
			// are positive.
			if (ID!=null && Regex.IsMatch(ID,"^\\s*-?[0-9]+\\s*$"))
			{
				return ID;
			}
			return "0";
		}
		//检查编号列表是否为逗号分隔的数字
		private string SqlIDs(string IDs)
		{
			// Accepts a comma-separated list of such integers, such as "3, 5,7". Any other shape,
			// including "3,,5" or an empty string, becomes "0", so the IN (...) clause stays a
			// list of numbers.
			if (IDs!=null && Regex.IsMatch(IDs,"^\\s*-?[0-9]+(\\s*,\\s*-?[0-9]+)*\\s*$"))
			{
				return IDs;
			}
			return "0";
		}

		//判断是否已经投票
		private string TP_IN(string PB2_4,string LoginName)
		{
			// Returns "Y" or "N" as a string, the same way the callers compare it.
			string TP_IN="N";
			string subject="";
			subject=PB2_4;
			string[] values;
			string R1;
			// Each '|' entry is "login,score". Only the part before the first comma is compared,
			// exactly and case-sensitively, with the login.
			foreach (string subject1 in subject.Split('|'))
			{
				subject=subject1.ToString();
				if (subject !="")
				{							
					//项目名称、个数通过逗号分割
					values=subject.Split(',');
					R1=values[0].ToString();
					if (R1==LoginName)
					{
						TP_IN="Y";
						return TP_IN;
					}
				}
			}
			return TP_IN;
		}
		//检查明细值是否有效
		private double TP_YX(string PB2_3,string LoginName)
		{
			// Returns the weight for this login from PB2_3 entries of the form "login,weight". A
			// login that is absent gets 1.
			double TP_YX;
			string R1;
			string subject="";
			TP_YX=1;
			// The loop does not stop at the first match, so if a login appears twice the last
			// entry wins.
			foreach (string subject1 in PB2_3.Split('|'))
			{
				subject=subject1.ToString();
				if (subject !="")
				{							
					//项目名称、个数通过逗号分割
					string[] R2=subject.Split(',');
					R1=R2[0].ToString();
					if (R1==LoginName)
					{
						// An entry without a comma, or with a non-numeric weight, makes this line
						// throw.
						TP_YX=Convert.ToDouble(R2[1].ToString());
					}
				}
			}
			return TP_YX;
		}

		//取得此项目的投票数
		private int GetPS(string PB2_ID)
		{
			// Counts voters by splitting the stored list. "a,90|b,80" gives 2, and an empty list
			// gives 0.
			string SQLCmd,PB2_4;
			int PS=0;
			SQLCmd="select PB2_4 from P_QZ_PB2 where PB2_ID=" + PB2_ID;
			PB2_4=pnx.GetDB(SQLCmd,"PB2_4");
			// The empty check is needed because splitting "" would still give one element.
			if (PB2_4!="")
			{
				string[] str=PB2_4.Split('|');
				PS=str.Length;
			}
			return PS;
		}
		//取得分类下的所有贴的总分
		private double GetAllPB1_2(string B1_ID)
		{
			// Stays 0 when SelSQL is neither "0" nor "1", so every distance shown is then the
			// topic's own score.
			double A1=0;
			//数据库判断
			switch (pnx.SelSQL())
			{
				case "0":
					A1=GetAllPB1_2_SQL(B1_ID);
					break;
				case "1":
					A1=GetAllPB1_2_MDB(B1_ID);
					break;					
				default:
					break;
			}			
			return A1;
				
		}

		//取得分类下的所有贴的总分 SQL
		private double GetAllPB1_2_SQL(string B1_ID)
		{
			// Averages PB1_2 over the topics in state "1" of one category. Scores stored as "0"
			// are left out of both the sum and the count.
			string strSQL,PB1_2;
			double Sum1=0;
			int I1=0;
			// Only open topics count, so ended topics (state "2") do not shift the average.
			strSQL="select PB1_2 from P_QZ_PB1 where PB1_4='1' and B1_ID=" + SqlID(B1_ID);

			using (SqlConnection DBConn = new SqlConnection(pnx.MySQL()))
			{
				SqlCommand Cmd=new SqlCommand(strSQL);	//定义语句
				Cmd.Connection=DBConn;
				Cmd.Connection.Open();      //建立连接
				SqlDataReader Red=Cmd.ExecuteReader();					
				// Example: open topics scored 80, 90 and 0 give (80+90)/2 = 85.
				while(Red.Read())
				{
					PB1_2=Red["PB1_2"].ToString();
					if (PB1_2!="0") //0说明还没正式评比过
					{
						Sum1=Sum1 + Convert.ToDouble(PB1_2);
						I1=I1+1;
					}
				}
				Cmd.Connection.Close(); 	
				DBConn.Close(); 
			}
			// With no counted topics the result stays 0 instead of dividing by zero.
			if (I1>0) Sum1=Sum1/I1;
			return Sum1;		
		}

		//取得分类下的所有贴的总分 Access
		private double GetAllPB1_2_MDB(string B1_ID)
		{
			string strSQL,PB1_2;
			double Sum1=0;
			int I1=0;
			// Same filter and averaging as GetAllPB1_2_SQL, run through OleDb.
			strSQL="select PB1_2 from P_QZ_PB1 where PB1_4='1' and B1_ID=" + SqlID(B1_ID);

			using (OleDbConnection DBConn = new OleDbConnection(pnx.MyMDB()))
			{
				OleDbCommand Cmd=new OleDbCommand(strSQL);	//定义语句
				Cmd.Connection=DBConn;
				Cmd.Connection.Open();      //建立连接
				OleDbDataReader Red=Cmd.ExecuteReader();					
				while(Red.Read())
				{
					PB1_2=Red["PB1_2"].ToString();
					if (PB1_2!="0") //0说明还没正式评比过
					{
						Sum1=Sum1 + Convert.ToDouble(PB1_2);
						I1=I1+1;
					}
				}
				Cmd.Connection.Close(); 	
				DBConn.Close(); 
			}
			if (I1>0) Sum1=Sum1/I1;
			return Sum1;		
		}		
		//取得此贴的平均分
		private double GetPB1_2(string PB1_ID)
		{
			// Returns 0 when SelSQL matches neither database type.
			double Sum1=0;
			//数据库判断
			switch (pnx.SelSQL())
			{
				case "0":
					Sum1=GetPB1_2_SQL(PB1_ID);
					break;
				case "1":
					Sum1=GetPB1_2_MDB(PB1_ID);
					break;					
				default:
					break;
			}			
			return Sum1;
				
		}

		//取得此贴的平均分 SQL
		private double GetPB1_2_SQL(string PB1_ID)
		{
			string strSQL,PB2_5,PB2_4;
			double Sum1=0;
			int I1=0;
			// Averages PB2_5 over this topic's items that have at least one voter. The caller
			// D1_2_6 stores the result as the topic's PB1_2.
			strSQL="select PB2_4,PB2_5 from P_QZ_PB2 where PB1_ID=" + PB1_ID;

			using (SqlConnection DBConn = new SqlConnection(pnx.MySQL()))
			{
				SqlCommand Cmd=new SqlCommand(strSQL);	//定义语句
				Cmd.Connection=DBConn;
				Cmd.Connection.Open();      //建立连接
				SqlDataReader Red=Cmd.ExecuteReader();					
				// Example: items with averages 80 and 90 and voters, plus one item with no voters,
				// give (80+90)/2 = 85.
				while(Red.Read())
				{
					PB2_4=Red["PB2_4"].ToString();
					PB2_5=Red["PB2_5"].ToString();
					if (PB2_4!="") //为空说明还没正式评比过
					{
						Sum1=Sum1 + Convert.ToDouble(PB2_5);
						I1=I1+1;
					}
				}
				Cmd.Connection.Close(); 	
				DBConn.Close(); 
			}
			// I1 counts the items that have voters. D1_2_6 calls this only after writing a voter
			// to one of the items.
			Sum1=Sum1/I1;
			return Sum1;		
		}

		//取得此贴的平均分 Access
		private double GetPB1_2_MDB(string PB1_ID)
		{
			string strSQL,PB2_5,PB2_4;
			double Sum1=0;
			int I1=0;
			strSQL="select PB2_4,PB2_5 from P_QZ_PB2 where PB1_ID=" + PB1_ID;

			using (OleDbConnection DBConn = new OleDbConnection(pnx.MyMDB()))
			{
				OleDbCommand Cmd=new OleDbCommand(strSQL);	//定义语句
				Cmd.Connection=DBConn;
				Cmd.Connection.Open();      //建立连接
				OleDbDataReader Red=Cmd.ExecuteReader();					
				while(Red.Read())
				{
					PB2_4=Red["PB2_4"].ToString();
					PB2_5=Red["PB2_5"].ToString();
					if (PB2_4!="") //为空说明还没正式评比过
					{
						Sum1=Sum1 + Convert.ToDouble(PB2_5);
						I1=I1+1;
					}
				}
				Cmd.Connection.Close(); 	
				DBConn.Close(); 
			}
			Sum1=Sum1/I1;
			return Sum1;		
		}
		#endregion

		//贴评比选项
		private void D1_2_5()
		{
			string SQLCmd;
			// TD is the topic id and Sel the operation. SelID is the item id list used by the
			// delete case.
			string PB1_ID=pnx.ckw2("TD");
			string Sel=pnx.ckw2("Sel");
			string SelID=pnx.ckw2("SelID");

			//取回此评比贴的分类号
			SQLCmd="select B1_ID from P_QZ_PB1 where PB1_ID=" + SqlID(PB1_ID);
			// The category id is read first, so the permission failure and the start-rating
			// redirect can return to that category's list.
			string B1_ID=pnx.GetDB(SQLCmd,"B1_ID");
			// Users whose A12 power is not "Y" are sent back with a message before any change is
			// made.
			string MyPower=pnx.User_Power(LoginName,"A12","1");
			if (MyPower != "Y" )
			{
				pnx.GoTo("AspxOS_PB.ASPX?A=D1_2&T=" + B1_ID,"权限不够！");
			}


			switch (Sel)
			{
				// Sel 1 opens rating: the topic moves to state "1", which turns on the vote forms
				// in D1_2_4.
				case "1":
					SQLCmd="update P_QZ_PB1 set PB1_4='1' where PB1_ID=" + SqlID(PB1_ID);
					pnx.WriteDB(SQLCmd);
					pnx.GoTo("AspxOS_PB.ASPX?A=D1_2&T=" + B1_ID);
					break;
				// Sel 4 deletes the listed items and returns to the item list of the same topic.
				case "4":
					SQLCmd="delete from P_QZ_PB2 where PB2_ID in(" + SqlIDs(SelID) + ")";
					pnx.WriteDB(SQLCmd);
					pnx.GoTo("AspxOS_PB.ASPX?A=D1_2_2&TD=" + PB1_ID);	
					break;				
				default:			
					break;
			}	
			
			
		}
		//贴投票选项
		private void D1_2_6()
		{			
			//检查验证
			if (pnx.User_HY(LoginName,"")=="N")
			{
				pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}	

			// PB2_3 holds the weights, PB2_4 the voter list, PB2_5 the item's running average and
			// PB1_ID the owning topic.
			string SQLCmd,PB1_ID,PB2_4,PB2_3,PB2_5,subject,PB2_ID;			
			// Large enough for the four columns requested from GetDB2 below.
			string[] values=new string[6];
			double subject2=1,subject3;
			double subject4=2;
			//清空数组
			for (int i=0; i<6; ++i)
			{
				// Every slot starts as an empty string, so the ToString calls below have a value
				// to work on for any slot that is not filled.
				values[i]="";
			}
			
			// Both fields come from the per-item LT form that D1_2_4 writes inside the hidden temp
			// iframe.
			PB2_ID=pnx.cfw("PB2_ID");//投票的临时ID号
			subject=pnx.cfw("PB2_2");//投票的临时项目名称
			// When no radio is chosen, the parent page reloads after the alert and the request
			// ends.
			if (subject=="")
			{
				Response.Write("<script>alert('请选择投票项目！');parent.location.reload();</script>");
		 
				Response.End();
			}
			//取此贴相关的信息
			SQLCmd="select PB1_ID,PB2_3,PB2_4,PB2_5 from P_QZ_PB2 where PB2_ID=" + SqlID(PB2_ID);
			// An unknown PB2_ID leaves the slots empty.
			pnx.GetDB2(SQLCmd,"PB1_ID,PB2_3,PB2_4,PB2_5",ref values);	
			PB1_ID=values[0].ToString();
			PB2_3=values[1].ToString();
			PB2_4=values[2].ToString();
			PB2_5=values[3].ToString();

			//检查是否已投票
			if (TP_IN(PB2_4,LoginName)=="Y")
			{	
				// A second vote by the same login is refused here, on the server, in addition to
				// the form being hidden in D1_2_4.
				pnx.GoTo("AspxOS_PB.aspx?A=D1_2_2&TD=" + PB1_ID,"你已经投过此票！");			
			}
			//检查其他明细项--权重值得分
			subject2=TP_YX(PB2_3,LoginName);
			//检查是否首次评分
			if (PB2_4=="")
			{
				// subject4 becomes the voter count including this vote: 1 for the first vote,
				// otherwise the old count plus 1.
				subject4=1;
			}
			else
			{
				// For example, an old list "a,80|b,70" gives 3.
				subject4=PB2_4.Split('|').Length+1;
			}
			//由新分+原平均分×原个数之和/总个数
			subject3=(Convert.ToDouble(subject) * subject2+ Convert.ToDouble(PB2_5)*(subject4-1))/subject4;		
			
			// The new average is (score × weight + old average × old count) / new count. With an
			// old average of 75 over 2 voters and a vote of 90 at weight 1: (90 + 150)/3 = 80.
			PB2_5=subject3.ToString();		
			//保存评分人
			PB2_4=LoginName + "," + subject + "|" + PB2_4;
			//去掉右边的竖杠
			PB2_4=PB2_4.TrimEnd('|');
			//免费版的限制检查1
			if (AspxOS_Reg=="N")
			{
				// When AspxOS_Reg is "N", the vote is refused once the list including this vote
				// reaches AspxOS_Max. The check runs before anything is written.
				string[] subject5=PB2_4.Split('|');
				if (subject5.Length>=AspxOS_Max)
				{
					Response.Write("<script>alert('对不起！免费版最大评比人数值为" + AspxOS_Max +"，现总参与评比人数已超过最大值。\\n请购买商业版，作者联系地址：http://www.vendor.example')</script>");
					Response.End();				
				}				
			}

			//保存数据库			
			SQLCmd="update P_QZ_PB2 set PB2_4='" + PB2_4 + "',PB2_5=" + PB2_5 + " where PB2_ID=" + SqlID(PB2_ID);
			// Writes the voter list and the new item average first. GetPB1_2 then reads that row,
			// so this order keeps the topic score up to date.
			pnx.WriteDB(SQLCmd);
			//取得此贴的平均分
			SQLCmd="update P_QZ_PB1 set PB1_2=" + GetPB1_2(PB1_ID) + " where PB1_ID=" + PB1_ID;
			// Recomputes the topic score as the mean of its items' averages and stores it in
			// PB1_2.
			pnx.WriteDB(SQLCmd);
			
			// The alert runs inside the temp iframe, because the vote form targets it.
			Response.Write("<script>alert('投票成功！')</script>");
		}
		//D1_3发贴入口
		private void D1_3()
		{
            // Sets MB_Menu before template "3" is filled.
            web_head("3");
			//保存通行证
			pnx.User_WZ(LoginName,M1_1,"3");			
			StringBuilder S2=new StringBuilder();
			string TreeID=pnx.ck("T");
			//检查验证
			if (pnx.User_HY(LoginName,"")=="N")
			{
				pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}			
			//检查权限			
			string MyPower=pnx.User_Power(LoginName,"A12","1");
			// Opening a topic requires A12 power "Y". Other users are returned to the category
			// list.
			if (MyPower != "Y" )
			{
				pnx.GoTo("AspxOS_PB.ASPX?A=D1_2&T=" + TreeID,"权限不够！");
			}
			// Template "3" is the new-topic form. Its markers take the shared menu, the category
			// id and the scoring-template options.
			S2.Append(pnx.ReadMB(M1_1,"3","M1_5"));	
			S2.Replace("<!--区公用代码-->",MB_Menu);
			S2.Replace("<!--分类号-->",TreeID);
			// GetMB supplies <option> elements for the PB3_ID select used by ck() below.
			S2.Replace("<!--模版库-->",GetMB());
			Response.Write(S2);		
			// Writes the helper scripts used by ck(): the title must be non-empty and at most 50
			// characters, and a template must be chosen.
			pnx.JsCk();
			Response.Write("<script>");	
			Response.Write("function ck()");
			Response.Write("{");
			Response.Write("if(GetLen(document.LgS.B1.value)>50){document.LgS.B1.select(); alert('标题太长，最多50个字');return false;}");
			Response.Write("if(CkTxt2(document.LgS.B1.value,'标题')==0) {document.LgS.B1.select(); return false;}");
			Response.Write("if(CkTxt2(document.LgS.PB3_ID.value,'选择模版')==0) { return false;}");
			Response.Write("}");
			Response.Write("</script>");
			web_end();
		}
		//取得服务器模版数量
		private string GetMB()
		{
			// Returns an empty string when SelSQL is neither "0" nor "1", which leaves the select
			// with no options.
			string a="";
			//数据库判断
			switch (pnx.SelSQL())
			{
				case "0":
					a=GetMB_SQL();
					break;
				case "1":
					a=GetMB_MDB();
					break;					
				default:
					break;
			}	
			return a;
		}

		//取得服务器模版数量 SQL
		private string GetMB_SQL()
		{
			string SQLCmd,PB3_1;
			StringBuilder S2=new StringBuilder();
			// Lists every scoring template. PB3_ID becomes the option value and PB3_1 its text.
			SQLCmd="select * from P_QZ_PB3";
			using (SqlConnection DBConn = new SqlConnection(pnx.MySQL()))
			{
				SqlCommand Cmd=new SqlCommand(SQLCmd);	//定义语句
				Cmd.Connection=DBConn;
				Cmd.Connection.Open();      //建立连接
				SqlDataReader Red=Cmd.ExecuteReader();					
				while(Red.Read())
				{
					PB3_1=Red["PB3_1"].ToString();
					// No closing </option> is appended. Each option ends at the next <option> tag.
					S2.Append("<option value='").Append(Red["PB3_ID"]).Append("'>").Append(PB3_1);
				}
				Cmd.Connection.Close(); 	
				DBConn.Close(); 
			}
			return S2.ToString();		
		}

		//取得服务器模版数量 Access
		private string GetMB_MDB()
		{
			string SQLCmd,PB3_1;
			StringBuilder S2=new StringBuilder();
			SQLCmd="select * from P_QZ_PB3";
			using (OleDbConnection DBConn = new OleDbConnection(pnx.MyMDB()))
			{
				OleDbCommand Cmd=new OleDbCommand(SQLCmd);	//定义语句
				Cmd.Connection=DBConn;
				Cmd.Connection.Open();      //建立连接
				OleDbDataReader Red=Cmd.ExecuteReader();					
				while(Red.Read())
				{
					PB3_1=Red["PB3_1"].ToString();
					S2.Append("<option value='").Append(Red["PB3_ID"]).Append("'>").Append(PB3_1);
				}
				Cmd.Connection.Close(); 	
				DBConn.Close(); 
			}
			return S2.ToString();		
		}

		//贴发帖子
		private void D1_3_1()
		{
			string strSQL,subject,Pb1_ID,SQLCmd;

			// T is the category the topic is created in. It is used for the insert and for the
			// redirect back to the list.
			Pb1_ID=pnx.ck("T");
			subject=pnx.cfw2("B1");			
			string PB3_ID=pnx.cfw2("PB3_ID");
			
			//检查验证
			if (pnx.User_HY(LoginName,"")=="N")
			{
				pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");
			}			
			//检查权限			
			string MyPower=pnx.User_Power(LoginName,"A12","1");
			if (MyPower != "Y" )
			{
				pnx.GoTo("AspxOS_PB.ASPX?A=D1_2&T=" + Pb1_ID,"权限不够！");
			}

			int MhtmlLen=0;		
			// When AspxOS_Reg is "N", the total number of topics in all categories is compared
			// with AspxOS_Max before the insert.
			if (AspxOS_Reg=="N") //免费版的限制检查1
			{				
				SQLCmd="select count(*) as c from P_QZ_PB1 "; 
				// count(*) is taken over the whole table, with no category filter.
				MhtmlLen=Convert.ToInt32(pnx.GetMaxDB(SQLCmd));
				// The comparison is strict, so the topic count can reach AspxOS_Max and one more
				// topic can still be added.
				if (MhtmlLen > AspxOS_Max) //至用户组设置检查最大值
				{
					Response.Write("<table width=100% height=50% ><td align=center><font color=red>" + "*** 对不起！免费版最大发贴值为" + AspxOS_Max +"，现总贴数已超过最大值。***<br>请购买正式版，作者联系地址：<a href=http://bbs.vendor.example>http://bbs.vendor.example</a>、<a href=http://bbs.vendor.example>http://www.vendor.example</a> </font></td></table>");
					Response.End();				
				}
			}
		
			//保存数据库
			strSQL="insert into P_QZ_PB1(U1_1,B1_ID,PB1_1,PB1_2,PB1_3,PB1_4) values('" 
				+ LoginName + "'," + SqlID(Pb1_ID) + ",'"+ subject + "',0,'"+ DateTime.Now + "','1')";

			// Inserts the topic and returns its new id. It must run before the item copy below,
			// because every copied item row carries this id.
			string NewID=GetNewID(strSQL);

			//以PB3_ID为明细表的ID号取出所有的项目
			strSQL="select * from P_QZ_PB4 where PB3_ID=" + SqlID(PB3_ID) ;
			//数据库判断
			switch (pnx.SelSQL())
			{
				// Copies the chosen template's rows from P_QZ_PB4 into P_QZ_PB2 as the new topic's
				// items.
				case "0":
					D1_3_1_SQL(strSQL,NewID);
					break;
				case "1":
					D1_3_1_MDB(strSQL,NewID);
					break;					
				default:
					break;
			}	


			// Returns to the topic list of the category. The new topic is inserted with state "1",
			// so rating is open at once.
			pnx.GoTo("AspxOS_PB.aspx?A=D1_2&T=" + Pb1_ID);
		}

		//取新贴的ID号
		private string GetNewID(string strSQL)
		{
			// Returns an empty string when SelSQL matches neither type. In that case the topic
			// insert is skipped.
			string NewID="";
			//数据库判断
			switch (pnx.SelSQL())
			{
				case "0":
					NewID=GetNewID_SQL(strSQL);
					break;
				case "1":
					NewID=GetNewID_MDB(strSQL);
					break;					
				default:
					break;
			}		
			return NewID;
		}

		//取新贴的ID号 SQL
		private string GetNewID_SQL(string strSQL)
		{		
			string A="";
			// WriteSql is given A by ref to return the id of the inserted row.
			pnx.WriteSql(strSQL,ref A);
			return A;
		}

		//取新贴的ID号 Access
		private string GetNewID_MDB(string strSQL)
		{	
			// Runs the insert, then reads the highest PB1_ID as the new id. This assumes no other
			// topic is inserted in between.
			pnx.WriteMdb(strSQL);
			// Descending order with TOP 1 yields the largest existing id.
			strSQL="select top 1 PB1_ID from P_QZ_PB1 order by PB1_ID Desc";
			string A=pnx.GetMdb(strSQL,"PB1_ID");
			return A;
		}

		//保存到数据库 SQL版本
		private void D1_3_1_SQL(string strSQL,string PB1_ID)
		{
			string subject,subject1,subject2;
			using (SqlConnection DBConn = new SqlConnection(pnx.MySQL()))
			{
				SqlCommand Cmd=new SqlCommand(strSQL);	//定义语句
				Cmd.Connection=DBConn;
				Cmd.Connection.Open();      //建立连接
				SqlDataReader Red=Cmd.ExecuteReader();					
				// For each template row, PB4_1, PB4_2 and PB4_3 become the item name, options and
				// weights. Each item starts with an empty voter list and a score of 0.
				while(Red.Read())
				{
					subject=Red["PB4_1"].ToString();
					subject1=Red["PB4_2"].ToString();
					subject2=Red["PB4_3"].ToString();
					// Each insert goes through pnx.WriteSql while this reader is still open on its
					// own connection.
					strSQL="insert into P_QZ_PB2(PB1_ID,PB2_1,PB2_2,PB2_3,PB2_4,PB2_5) values(" 
						+ PB1_ID + ",'" + subject + "','"+ subject1 + "','"+ subject2 + "','',0)";
					pnx.WriteSql(strSQL);	
				}
				Cmd.Connection.Close(); 	
				DBConn.Close(); 
			}

		}
		//保存到数据库 Access版本
		private void D1_3_1_MDB(string strSQL,string PB1_ID)
		{
			string subject,subject1,subject2;
			using (OleDbConnection DBConn = new OleDbConnection(pnx.MyMDB()))
			{
				OleDbCommand Cmd=new OleDbCommand(strSQL);	//定义语句
				Cmd.Connection=DBConn;
				Cmd.Connection.Open();      //建立连接
				OleDbDataReader Red=Cmd.ExecuteReader();					
				// Same per-row copy as D1_3_1_SQL, written with pnx.WriteMdb.
				while(Red.Read())
				{
					subject=Red["PB4_1"].ToString();
					subject1=Red["PB4_2"].ToString();
					subject2=Red["PB4_3"].ToString();
					strSQL="insert into P_QZ_PB2(PB1_ID,PB2_1,PB2_2,PB2_3,PB2_4,PB2_5) values(" 
						+ PB1_ID + ",'" + subject + "','"+ subject1 + "','"+ subject2 + "','',0)";
					pnx.WriteMdb(strSQL);	
				}
				Cmd.Connection.Close(); 	
				DBConn.Close(); 
			}

		}
		//D1_3_3贴操作
		private void D1_3_3()
		{			
			string subject;
			// Values come from the Lg form that D1_2_1 writes: the checked SelID ids, the category
			// T and the Sel radio.
			string SelID=pnx.cfw2("SelID");
			string T=pnx.cfw2("T");
			string Sel=pnx.cfw2("Sel");
			string MyPower=pnx.User_Power(LoginName,"A12","1");
			if (MyPower != "Y" )
			{
				pnx.GoTo("AspxOS_PB.ASPX?A=D1_2&T=" + T,"权限不够！");
			}

			// An unknown Sel changes nothing, and the request still redirects to the list.
			switch (Sel)
			{
				// Sel 4 deletes the items of the chosen topics first, then the topics, so no item
				// rows are left for a removed topic.
				case "4":
					// Matches items by their PB1_ID, the topic id list posted in SelID.
					subject="delete from P_QZ_PB2 where PB1_ID in(" + SqlIDs(SelID) + ")";
					pnx.WriteDB(subject);
					subject="delete from P_QZ_PB1 where PB1_ID in(" + SqlIDs(SelID) + ")";
					pnx.WriteDB(subject);
					break;
				// Sel 2 ends rating: state "2" hides the vote forms and drops the topics from the
				// category average.
				case "2":
					subject="update P_QZ_PB1 set PB1_4='2' where PB1_ID in(" + SqlIDs(SelID) + ")";
					pnx.WriteDB(subject);
					break;
				// Sel 3 reopens rating by setting state "1" again.
				case "3":
					subject="update P_QZ_PB1 set PB1_4='1' where PB1_ID in(" + SqlIDs(SelID) + ")";
					pnx.WriteDB(subject);
					break;					
				default:			
					break;
			}
			

			// Every branch returns to the list of the same category.
			pnx.GoTo("AspxOS_PB.ASPX?A=D1_2&T=" + T);
		}			

	 
		//首页
		private void index()
		{			
			//取区公用代码1
            web_head("4");
			//保存通行证
			pnx.User_WZ(LoginName,M1_1,"4");			
			StringBuilder S2=new StringBuilder();	


			// Template "4" is the area's home page. Only the shared menu marker is filled in.
			S2.Append(pnx.ReadMB(M1_1,"4","M1_5"));
			S2.Replace("<!--区公用代码-->",MB_Menu);	

			// Writing the builder calls its ToString, so the filled template is written as text.
			Response.Write(S2);	
			//过程结束
			web_end();
	
		}

        //以脚本方式调用版块信息
		private void DYBAN()
		{
			// The output is a single JavaScript document.write call, meant to be loaded as a
			// script by another page. The query parameters ico, ban, word, td, target, dy_bt and
			// URL set its options.
			string subject,subject1,subject2,subject3,subject4,subject5,subject6,subject8;
			string subject7="";
			StringBuilder sb=new StringBuilder();
			// a is the number of items per row (td, default 1) and b the text length (word,
			// default 20). A non-numeric value in either parameter makes Convert.ToInt32 throw.
			int a=1,b=20;
	

			// An icon URL, when given, is HTML-attribute-encoded and put in an img tag that is
			// passed on to DY_BAN.
			subject6=pnx.ck("ico");		
			subject=pnx.ck("ban");	
			subject1=pnx.ck("word");	
			subject2=pnx.ck("td");	
			subject3=pnx.ck("target");
            subject4=pnx.ck("dy_bt");
            subject5=pnx.ckw2("URL");
            subject8=pnx.NB_All_ID(M1_1);
            // Appending the application value to a StringBuilder turns a missing key (null) into
            // an empty string instead of throwing.
            sb.Append(Application["NB_Read_" + subject + "_SubID"]);
            // subject now holds the stored sub-id for the requested board, or "" when none is
            // stored.
            subject=sb.ToString();
            sb.Length=0;

            if (subject6!="")
			{
				subject7="<img src='" + HttpUtility.HtmlAttributeEncode(subject6) + "' border=0 align=absmiddle> ";
			}
			
			// target=1 opens links in a new window. Any other value, including none, keeps _self.
			if (subject3=="1")
			{
				subject3="_blank";
			}
			else
			{
				subject3="_self";
			}
			if (subject2!="")
			{
				a=Convert.ToInt32(subject2);//取每行显示数
				
			}
			if (subject1!="")
			{
				b=Convert.ToInt32(subject1); //取字节数
			}			
            // By default the list covers every id from NB_All_ID. When the board has a stored
            // sub-id, NB_SubID narrows it.
            if (subject!= "")
            {
                subject8 = pnx.NB_SubID(M1_1, subject);//取分区编号
            }  

			// The DY_BAN result is placed inside a double-quoted JavaScript string literal.
			Response.Write("document.write(\"" + pnx.DY_BAN(M1_1,subject3,subject4,subject8,subject7,subject5,a,b) + "\");");

		}        
		//取序号
		private string evvitor()
		{
			// Builds a dash-separated string of numbers from the current local time. It is passed
			// only to pnx.IsReg.
			string xuhao;
			string S1,S2,S3,S4,S5;
			// These are the offsets added in the first and second passes.
			int i10=3,i11=30;
			//取得年月日时分
			DateTime D1=System.DateTime.Now;
			S1=D1.Year.ToString(); //年
			S2=D1.Month.ToString();//月
			S3=D1.Day.ToString();  //天
			S4=D1.Hour.ToString(); //时
			S5=D1.Minute.ToString();//分
			// Parts are joined without padding. So 9 o'clock gives "9" but 10 o'clock gives "10",
			// and the length of the string varies.
			xuhao=S1 + S2 + S3 + S4 + S5;//全部年月日时分

			StringBuilder S6=new StringBuilder();
			// In the first pass, each character's char code plus 3 plus its index is appended,
			// followed by "-". A '5' at index 0 gives 53+3+0 = 56.
			for(int i=0;i<xuhao.Length;i++)
			{
				// char plus int is int arithmetic in C#, so the number is appended, not a
				// character.
				S6.Append(xuhao[i] + i10 + i).Append("-");	
			}
			// Removes the trailing dash left by the loop.
			S1=S6.ToString().TrimEnd('-');

			xuhao=S1;
			S6.Length=0;
			
			// The second pass walks every character of the first result, dashes included. A '-'
			// (code 45) at index 2 gives 45+30+2 = 77.
			for(int i=0;i<xuhao.Length;i++)
			{
				S6.Append(xuhao[i] + i11 + i).Append("-");	
			}
			// The trailing dash is trimmed again before returning.
			return S6.ToString().TrimEnd('-');

		}

		/// <summary>
		/// Hooks Page_Load into the Load event before base.OnInit runs, so every request reaches
		/// the dispatch in Page_Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Registers Page_Load as the handler for the page's Load event.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

	}
}

/*
 * Renders the site's public pages: it reads a template, splits it on HTML comment markers and
 * fills the repeated blocks with category and latest-entry data. Page_Load sets the page fields,
 * loads the system attributes and the login name, then dispatches on the "A" value read through
 * pnx.ckw; unknown values go to D1_1, which can choose a home-page variant through index. Each
 * index variant builds its head with web_head, which also sets MB_Menu for the later
 * "<!--区公用代码-->" replacement, so web_head must run before that replacement. The latest-entry list
 * comes from a SqlClient or OleDb twin chosen by pnx.SelSQL. Each index variant closes with
 * web_end, which uses the BeginTime set by Page_Load.
 */
using System;
using System.Data.SqlClient;
using System.Web ;
using System.Web.UI;
using System.Web.UI.WebControls ;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Text;
using System.Text.RegularExpressions;
using AspxOS_Tools;

namespace LanlaDex
{
	/// <summary>
	/// LanlaDex 简单描述。
	/// </summary>
	public partial class LanlaDex:System.Web.UI.Page
	{
		/// <summary>
		/// Set first in Page_Load and handed to pnx.End by web_end, so it spans the whole rendering
		/// of the request.
		/// </summary>
		DateTime BeginTime;
		/// <summary>
		/// AspxOS_NO and AspxOS_Chg are fixed in Page_Load; the name, version, max and Reg fields
		/// are filled by ref from pnx.IsReg, and all but max are passed to pnx.PowerBy in each
		/// head.
		/// </summary>
		string AspxOS_NO;
		string AspxOS_Name;
		string AspxOS_Ver;
		string AspxOS_Chg;
		string AspxOS_Reg;
		/// <summary>
		/// Fixed to "N" in Page_Load and passed as the first argument to the ReadMB, NB_All_ID,
		/// NB_Get, User_WZ and Search calls here.
		/// </summary>
		string M1_1;
		/// <summary>
		/// Filled by web_head or web_head2 from template "02" field M1_5; the index methods
		/// substitute it for "&lt;!--区公用代码--&gt;", so it is null until a head has been built.
		/// </summary>
		string MB_Menu;
		/// <summary>
		/// Read through pnx.Cook_Read("p1") and passed to User_WZ and into the page's script
		/// variables.
		/// </summary>
		string LoginName;
		int AspxOS_Max;
		/// <summary>
		/// 通用工具集合 
		/// </summary>
		pnx pnx=new pnx();
		/// <summary>
		/// 初始化系统
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Captured before any other work, so the time given to pnx.End counts from the start
			// of request handling.
			BeginTime = System.DateTime.Now; 
			M1_1="N";						//系统设置写入哪里。
			AspxOS_NO="5";
			AspxOS_Chg="0";
			#region 用户登录
			string str_M8="";
			string str_M9="";
			string str_M10="";
			// Fills the name, version, max and Reg fields by ref before any head is rendered.
			pnx.IsReg(evvitor(),AspxOS_NO,ref AspxOS_Name,ref AspxOS_Ver,ref AspxOS_Max,ref  AspxOS_Reg,ref str_M8,ref str_M9,ref str_M10) ;	//加载系统基本属性
			LoginName=pnx.Cook_Read("p1");
			pnx.User_Login_CK(LoginName);
			#endregion
			// The "A" value picks the handler; for example A=D1_2 reaches D1_2, which is the link
			// Get_NewN5 writes behind category names. Any unlisted or empty value falls to D1_1.
			string A=pnx.ckw("A");
			switch(A)
			{
				case "DY_1" : DY_1();break;
				case "D1_1":D1_1();break;
				case "D1_1_tree":D1_1_tree();break;
				case "D1_1_2":D1_1_2();break;
				case "index":index();break;
				case "index_1":index_1();break;
				case "index_2":index_2();break;
				case "index_3":index_3();break;
				case "D1_2":D1_2();break;
				case "D1_3":D1_3();break;
				case "D1_3_Del":D1_3_Del();break;
				case "D1_3_1":D1_3_1();break;
				case "D1_3_2":D1_3_2();break;
				case "D1_3_3":D1_3_3();break;
				case "D1_3_3_Del":D1_3_3_Del();break;
				case "D1_3_3_1":D1_3_3_1();break;
				case "D1_3_3_2":D1_3_3_2();break;
				case "D1_3_3_3":D1_3_3_3();break;
				case "D1_3_3_4":D1_3_3_4();break;
				case "D1_3_3_5":D1_3_3_5();break;
				case "D1_3_3_6_1":D1_3_3_6_1();break;
				case "D1_3_4":D1_3_4();break;
				case "D1_3_4_1":D1_3_4_1();break;
				case "D1_3_4_2":D1_3_4_2();break;
				case "D1_3_4_3":D1_3_4_3();break;
				case "D1_3_4_4":D1_3_4_4();break;
				case "D1_3_4_5":D1_3_4_5();break;
				case "D1_3_4_6":D1_3_4_6();break;
				case "D1_3_5":D1_3_5();break;
				case "D1_3_5_2":D1_3_5_2();break;
				case "D1_3_5_3":D1_3_5_3();break;
				case "D1_3_5_5":D1_3_5_5();break;
				case "D1_3_5_7":D1_3_5_7();break;
				case "D1_3_6":D1_3_6();break;
				case "D2_0":D2_0();break;
				case "D2_1":D2_1();break;
				default:D1_1();break;
			}
		}

		/// <summary>
		/// 样式表,如果用户自定了样式表，则优先使用用户的mb.css。
		/// </summary>
		/// <param name="M1_1"></param>
		/// <param name="M1_2"></param>
		/// <param name="url"></param>
		/// <returns></returns>
		private string css(string M1_1,string M1_2,ref string url)
		{
			// Lookup order: a non-empty "p0" value from pnx.GCK wins outright; only when it is
			// empty are setting "12_7_1", then template field M1_6 for (M1_1, M1_2), then the
			// built-in folder tried in turn.
			url=pnx.GCK("p0");
			if(url=="")
			{
				url=pnx.GetSet("12_7_1");//读取自定义样式表 
				if(url=="") 
				{
					url=pnx.ReadMB(M1_1,M1_2,"M1_6");
				}
				if(url=="") 
				{
					url="mb/9k8/mb1/1";
				}
			}
			// url names a folder, so "mb/9k8/mb1/1" yields href "mb/9k8/mb1/1/mb.css"; attribute
			// encoding keeps a quote in the looked-up value from ending the href.
			return "<LINK href=\""+HttpUtility.HtmlAttributeEncode(url)+"/mb.css\" type=text/css rel=stylesheet>";
		}
		/// <summary>
		/// 样式表,2级目录使用。
		/// </summary>
		/// <param name="M1_1"></param>
		/// <param name="M1_2"></param>
		/// <param name="url"></param>
		/// <returns></returns>
		private string css2(string M1_1,string M1_2,ref string url)
		{
			string css="";
			css=pnx.GCK("p0");
			if(css=="")
			{
				css=pnx.GetSet("12_7_1");//读取自定义样式表 
				if(css=="") 
				{
					css=pnx.ReadMB(M1_1,M1_2,"M1_6");
				}
				if(css=="") 
				{
					css="mb/9k8/mb1/1";
				}
			}
			// Same lookup as css, but both the returned url and the link get "../../" in front, so
			// the default becomes "../../mb/9k8/mb1/1/mb.css" for pages two folders down.
			url="../../"+css;
			return "<LINK href=\""+HttpUtility.HtmlAttributeEncode(url)+"/mb.css\" type=text/css rel=stylesheet>";
		}

		///<summary>
		///全局变量。
		///</summary>
		private	string scriptValue(string GoToBack,string LoginName)
		{
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			// The title comes from setting "0"; GoToBack is written as given, and the callers here
			// pass the constant "lanladex.aspx".
			sb.Append("<title>"+pnx.GetSet("0")+"</title>");
			sb.Append("<script>GoToBack='"+GoToBack+"'</script>");
			sb.Append("<script>LoginName='"+JsString(LoginName)+"'</script>");
			// HY is read through pnx.User_HY for the current login name and escaped the same way
			// as LoginName.
			sb.Append("<script>HY='"+JsString(pnx.User_HY(LoginName,""))+"'</script>");
			return sb.ToString();
		}
		///<summary>
		///转义为脚本字符串内容。
		///</summary>
		private string JsString(string s)
		{
			// Null gives an empty string, so a missing login still writes LoginName=''.
			if(s==null) return "";
			System.Text.StringBuilder sb=new System.Text.StringBuilder(s.Length);
			foreach(char c in s)
			{
				if(c=='\\'||c=='\''||c=='"'||c=='<'||c=='>'||c=='&'||c<' '||c=='\u2028'||c=='\u2029')
				{
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
		///<summary>
		///全局变量。2级目录使用。
		///</summary>
		private	string scriptValue2(string GoToBack,string LoginName)
		{
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			sb.Append("<title>"+pnx.GetSet("0")+"</title>");
			sb.Append("<script>GoToBack='"+GoToBack+"'</script>");
			// Unlike scriptValue, the login name argument is not looked up: fixed values are
			// written, an empty LoginName and HY='N'.
			sb.Append("<script>LoginName=''</script>");
			sb.Append("<script>HY='N'</script>");
			return sb.ToString();
		}


		/// <summary>
		/// 页头代码
		/// </summary>
		/// <param name="M1_2"></param>
		/// <returns></returns>
		private string web_head(string M1_2)
		{
			// Sets the shared MB_Menu field from template "02"; the caller's later "<!--区公用代码-->"
			// replacement depends on this having run first.
			MB_Menu=pnx.ReadMB(M1_1,"02","M1_5"); //所有系统共用才备以下代码。
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			string url="";
			// Head order: PowerBy output, stylesheet link, title and global variables, then the
			// resolved stylesheet folder as the script variable url.
			sb.Append(pnx.PowerBy(AspxOS_NO,AspxOS_Name,AspxOS_Ver,AspxOS_Chg,AspxOS_Reg));
			sb.Append(css(M1_1,M1_2,ref url));
			sb.Append(scriptValue("lanladex.aspx",LoginName));
			// url was filled through css's ref parameter, so the script sees the same folder the
			// link uses.
			sb.Append("<script>url='"+JsString(url)+"'</script>");
			return sb.ToString();
		}
		/// <summary>
		/// 页头2,2级目录使用。
		/// </summary>
		/// <param name="M1_2"></param>
		/// <returns></returns>
		private string web_head2(string M1_2)
		{
			// Same as web_head for pages two folders down: css2 prefixes the stylesheet path and
			// scriptValue2 writes no user data.
			MB_Menu=pnx.ReadMB(M1_1,"02","M1_5"); //所有系统共用才备以下代码。
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			string url="";
			sb.Append(pnx.PowerBy(AspxOS_NO,AspxOS_Name,AspxOS_Ver,AspxOS_Chg,AspxOS_Reg));
			sb.Append(css2(M1_1,M1_2,ref url));
			sb.Append(scriptValue2("lanladex.aspx",LoginName));
			sb.Append("<script>url='"+JsString(url)+"'</script>");
			return sb.ToString();
		}


		/// <summary>
		/// 页尾代码
		/// </summary>
		/// <returns></returns>
		private string web_end()
		{
			// pnx.End receives the start time recorded at the top of Page_Load.
			return pnx.End(BeginTime);
		}
		/// <summary>
		/// 默认画面D1_1
		/// </summary>
		private void D1_1()
		{
			// Setting "13" equal to "0" sends the default request to D1_1_Y; any other value,
			// empty included, goes to the index selector.
			if(pnx.GetSet("13")=="0")
			{
				D1_1_Y();
			}
			else
			{
				index();
			}
		}


		/// <summary>
		/// 默认首页1
		/// </summary>
		private void index()
		{
			// pnx.Search runs before any layout is chosen.
			pnx.Search(M1_1);//搜索引擎登陆验证。
			// Setting "13_6" picks the layout; "0", empty or unknown values use index_0, and "4"
			// uses the custom page index_diy.
			switch(pnx.GetSet("13_6"))
			{
				//1：三级栏目模板1，2：三级栏目模板2，3：三级栏目模板3，4：自定义首页
				case "0":index_0();break;
				case "1":index_1();break;
				case "2":index_2();break;
				case "3":index_3();break;
				case "4":index_diy();break;
				default: index_0();break;
			}
		}
		/// <summary>
		///系统首页0。
		/// </summary>
		private void index_0()
		{
			// The code "4" is also the template code passed to web_head and ReadMB below; index_1,
			// index_2, index_3 and index_diy pair 24, 25, 26 and 14 the same way.
			pnx.User_WZ(LoginName,M1_1,"4");
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			System.Text.StringBuilder sb3=new System.Text.StringBuilder();
			System.Text.StringBuilder sb4=new System.Text.StringBuilder();
			string xzym=pnx.GetSet("13_7");
			string NB_ID_h;	   
			string NB_ID;
			string HTM;
			string	tmp;
			string hy;
			//处理分类
			NB_ID_h=pnx.NB_All_ID(M1_1);
			// The ids are split on commas; an empty result still yields one empty id, which goes
			// through NB_Get like any other.
			string[] NB_ID_hs=NB_ID_h.Split(',');
			sb.Append(web_head("4"));//页头
			sb.Append(pnx.ReadMB(M1_1,"4","M1_5"));//本页面的主要代码。

			// MB_Menu was set by the web_head call above, which is why the head is appended before
			// this replacement.
			sb.Replace("<!--区公用代码-->",MB_Menu);//所有系统共用才备以下代码。
			Regex HTens = new Regex("<!--分类列表-->");		//将代码分4份，处理N2列表。
			// The template needs at least two markers: for "H<!--分类列表-->ROW<!--分类列表-->T" Temps is
			// {"H","ROW","T"}, and ROW becomes the per-category block. Text after a third marker
			// is dropped, and with fewer than two markers Temps[1] or Temps[2] throws.
			string[] Temps = HTens.Split(sb.ToString());	//以数组装入代码。
			sb.Length=0;
			sb.Append(Temps[0]);//保留页首。
			tmp=Temps[1].ToString() ;//分类列表源代码
			// One marker is put back between head and tail so the filled blocks can be swapped in
			// with a single Replace after the loop.
			sb.Append("<!--分类列表-->");
			sb.Append(Temps[2]);
			string NB_Name="";
			string NB_sName="";
			sb4.Length=0;
			for (int i = 0; i < NB_ID_hs.Length; i++)//处理公司类别代码。
			{
				NB_ID=NB_ID_hs[i].ToString();
				hy=pnx.NB_Get(M1_1,NB_ID,"SubID");	//读取行业子分类关系。
				sb3.Length=0;
				// Only ids whose SubID is "0" get a block, so the list shows top-level categories
				// only.
				if(hy=="0")	//如果行业子类=0说明是1级代码
				{
					NB_Name="";
					NB_sName="";
					string NB_pName="";
					// NB_SubName fills the three names by ref; only NB_Name and NB_sName are
					// written into the block.
					NB_SubName(NB_ID,ref NB_Name,ref NB_pName,ref NB_sName);
					sb3.Append(tmp);
					sb3.Replace("<!--父类名称-->",NB_Name);
					sb3.Replace("<!--分类名称-->",NB_sName);
					sb4.Append(sb3);
					sb3.Length=0;
				}
			} 
			//将源码分割成2块.
			sb.Replace("<!--分类列表-->",sb4.ToString());
			sb4.Length=0;
			HTens = new Regex("<!--最新列表-->");		//将代码分4份，处理N2列表。
			// Same three-part split, now on "<!--最新列表-->", so the template needs two of these
			// markers too; the middle part is the row template for each latest entry.
			Temps = HTens.Split(sb.ToString());	//以数组装入代码。
			sb.Length=0;
			sb.Append(Temps[0]);//保留页首。
			//循环处理生成list 列表
			HTM=Temps[1].ToString() ;//取出稿件列表HTM,重复循环使用。
			// An empty N1_8 means no type filter and, by Get_NewN5_SQL's count logic, 36 rows.
			sb.Append(Get_NewN5(HTM,""));	//当日信息，不选择属性，最大数。
			sb.Append(Temps[2]);//文件尾部代码到sb
			sb.Append(web_end());	//取出页尾
			Response.Write(sb);
		}


		
		/// <summary>
		/// 取得最新信息出库。
		/// </summary>
		/// <param name="HTM"></param>
		/// <param name="N1_8"></param>
		/// <returns></returns>
		private string Get_NewN5(string HTM,string N1_8)
		{
			string sqlstr="";
			// "0" reads through SqlClient and "1" through OleDb; any other value returns an empty
			// list.
			switch(pnx.SelSQL())
			{
				case "0":sqlstr=Get_NewN5_SQL(HTM,N1_8);break;
				case "1":sqlstr=Get_NewN5_MDB(HTM,N1_8);break;
			}
			return sqlstr;
		}
			/// <summary>
			/// 取得出馆信息
			/// </summary>
			/// <param name="HTM"></param>
			/// <param name="N1_8"></param>
			/// <returns></returns>
			private string Get_NewN5_SQL(string HTM,string N1_8)
			{
				string TB;		//读取N5_TB的值。
				string N1_ID;	//书ID	
				string N2_ID;	//子栏目ID，0为没有
				string N5_ID;	//第几章	
				string N2_1;	//子栏目
				string N5_1;	//章节名称	
				string N5_2;	//发布时间
		
				string N1_1;	//书名（标题）
				string N1_2;	//作者
				string N1_3;	//入库年月
				string NB_ID;	//书所在的栏目分类ID
				string B1_NO;	//取得所属栏目的名称。

				string URL_S;		//章节URL
				string URL_B;		//书籍URLSS
				string szSQL="30";	//每页允许的数量	 选择了类别后会更新这个值。
				string szSQL_XZ="36";	//每页允许的数量	 选择了类别后会更新这个值。

				string sql;
				string sql2;

				string YZ;
				string MZ;
				DateTime DT;
				
				System.Text.StringBuilder mysb=new System.Text.StringBuilder();
				System.Text.StringBuilder mysb2=new System.Text.StringBuilder();
				string[] tmp=new string[5];
				// Get_N5_TB gives the suffix of the N5 table to read; TB also appears in each
				// chapter file name.
				int back=Get_N5_TB();
				TB=back.ToString();
				// Types "1", "2" and "3" read settings "16", "15" and "17"; if the chosen setting
				// is empty, szSQL keeps 30. For any other N1_8, szSQL_XZ keeps its initial "36",
				// so N1_8="" selects top 36.
				switch(N1_8)
				{
					case "1"	:	szSQL_XZ=pnx.GetSet("16");break;
					case "2"	:	szSQL_XZ=pnx.GetSet("15");break;
					case "3"	:	szSQL_XZ=pnx.GetSet("17");break;
				}
				if(szSQL_XZ!="") 
				{
					szSQL=szSQL_XZ;
				}
				mysb.Length=0;
				mysb2.Length=0;
				//定义临时变量 tmp 数组大小 5 。
				tmp[0]="";
				tmp[1]="";
				tmp[2]="";
				tmp[3]="";
				tmp[4]="";
				// szSQL_XZ is then reused for the optional type filter: N1_8="3" gives " and
				// N1_8='3'".
				szSQL_XZ="";
				if(N1_8!="")//限制为最新信息
				{
					szSQL_XZ=" and N1_8='"+N1_8+"'";
				}
				// Joins each N5 row having N5_3='1' with its P_QZ_N1 record, newest N5_2 first;
				// for TB=2 the table is P_QZ_N5_2.
				sql="select top "+szSQL+" * from P_QZ_N5_"+TB+",P_QZ_N1  where N5_3='1' "+szSQL_XZ+" and P_QZ_N5_"+TB+".N1_ID=P_QZ_N1.N1_ID order by N5_2 DESC";
				//打开数据库
				SqlConnection sqlConnect = new SqlConnection(pnx.MySQL());
				try
				{
					SqlCommand command = new SqlCommand(sql);
					command.Connection=sqlConnect;
					//从结果集里循环数据插入数据列表
					command.Connection.Open();
					SqlDataReader MyReader = command.ExecuteReader( );
					while (MyReader.Read())
					{
						N1_ID=MyReader["N1_ID"].ToString();
						N2_ID=MyReader["N2_ID"].ToString();
						N5_ID=MyReader["N5_ID"].ToString();
						N5_1=MyReader["N5_1"].ToString();
						// N5_2 goes through a string into a short date; a value that does not
						// parse throws, and the finally block still disposes the connection.
						N5_2=System.Convert.ToDateTime(MyReader["N5_2"].ToString()).ToShortDateString();
						N2_1="";
						if(N2_ID!="0")
						{
							// A non-zero N2_ID is resolved to its name with Get_N2_1; the name is
							// only shown in type "3" rows.
							N2_1=Get_N2_1(N2_ID);
						}
						
						//读取书名
						sql2="select * from P_QZ_N1 where N1_ID="+N1_ID;
						// Fills tmp in the listed column order, so tmp[0] to tmp[4] hold N1_1,
						// N1_2, N1_3, N1_8 and B1_ID.
						pnx.GetDB2(sql2,"N1_1,N1_2,N1_3,N1_8,B1_ID",ref tmp);
						N1_1=tmp[0].ToString();
						N1_2=tmp[1].ToString();
						N1_3=tmp[2].ToString();		//更新时间。
						// This overwrites the N1_8 parameter with the row's own type, which
						// decides the branch below for each row.
						N1_8=tmp[3].ToString();
						NB_ID=tmp[4].ToString();
						B1_NO=pnx.NB_Get(M1_1,NB_ID,"B1_1");
						// N1_3 must parse as a date; its year and unpadded month name the folder,
						// so a March entry goes under news/Y_3 where Y is the year.
						DT=System.Convert.ToDateTime(N1_3);
						YZ=DT.Year.ToString();
						MZ=DT.Month.ToString();
						N1_3=DT.ToShortDateString();
						// mysb restarts from a fresh copy of the row template for each row, and
						// the filled copy is appended to mysb2.
						mysb.Length=0;
						mysb.Append(HTM) ;
						mysb.Replace("<!--作者-->",N1_2);
						mysb.Replace("<!--发布日期-->",N5_2);//下一个要用到;
						// Type "3" rows link the title to index_N1_ID.htm and show the sub-column
						// name as the chapter; other rows show the title as the chapter and the
						// B1_1 category name linked to LanlaDex.aspx?A=D1_2.
						if(N1_8=="3")
						{
							mysb.Replace("<!--书名-->",N1_1);
							URL_S="news/"+YZ+"_"+MZ+"/index_"+N1_ID+".htm";
							mysb.Replace("<!--书名URL-->",URL_S);
							mysb.Replace("<!--发布章节-->",N2_1);
							// For TB=2 and N5_ID=17 the chapter URL ends in 2_17.htm inside the
							// year_month folder.
							URL_S="news/"+YZ+"_"+MZ+"/"+TB+"_"+N5_ID+".htm";
							mysb.Replace("<!--章节URL-->",URL_S);
						}
						else
						{
							mysb.Replace("<!--发布章节-->",N1_1);
							URL_S="news/"+YZ+"_"+MZ+"/"+TB+"_"+N5_ID+".htm";	//之所以放在这里是为了读取缩略图。
							mysb.Replace("<!--章节URL-->",URL_S);
							mysb.Replace("<!--书名-->",B1_NO);		//所属栏目名。
							URL_B="LanlaDex.aspx?A=D1_2&T="+NB_ID;
							mysb.Replace("<!--书名URL-->",URL_B);
						}
						mysb2.Append(mysb);
					}
					command.Connection.Close();
					sqlConnect.Close();
				}
				finally
				{
					// Disposing in finally releases the connection even when reading or date
					// parsing throws.
					if(sqlConnect!=null)sqlConnect.Dispose();
				}
				return mysb2.ToString();
			}
			/// <summary>
			/// 取得出馆信息
			/// </summary>
			/// <param name="HTM"></param>
			/// <param name="N1_8"></param>
			/// <returns></returns>
			private string Get_NewN5_MDB(string HTM,string N1_8)
			{
				// Mirrors Get_NewN5_SQL step for step with OleDb types and pnx.MyMDB; the query
				// text, count rules and row filling match, so a change to one usually needs the
				// same change in the other.
				string TB;		//读取N5_TB的值。
				string N1_ID;	//书ID	
				string N2_ID;	//子栏目ID，0为没有
				string N5_ID;	//第几章	
				string N2_1;	//子栏目
				string N5_1;	//章节名称	
				string N5_2;	//发布时间
		
				string N1_1;	//书名（标题）
				string N1_2;	//作者
				string N1_3;	//入库年月
				string NB_ID;	//书所在的栏目分类ID
				string B1_NO;	//取得所属栏目的名称。

				string URL_S;		//章节URL
				string URL_B;		//书籍URLSS
				string szSQL="30";	//每页允许的数量	 选择了类别后会更新这个值。
				string szSQL_XZ="36";	//每页允许的数量	 选择了类别后会更新这个值。

				string sql;
				string sql2;

				string YZ;
				string MZ;
				DateTime DT;
				
				System.Text.StringBuilder mysb=new System.Text.StringBuilder();
				System.Text.StringBuilder mysb2=new System.Text.StringBuilder();
				string[] tmp=new string[5];
				int back=Get_N5_TB();
				TB=back.ToString();
				switch(N1_8)
				{
					case "1"	:	szSQL_XZ=pnx.GetSet("16");break;
					case "2"	:	szSQL_XZ=pnx.GetSet("15");break;
					case "3"	:	szSQL_XZ=pnx.GetSet("17");break;
				}
				if(szSQL_XZ!="") 
				{
					szSQL=szSQL_XZ;
				}
				mysb.Length=0;
				mysb2.Length=0;
				//定义临时变量 tmp 数组大小 5 。
				tmp[0]="";
				tmp[1]="";
				tmp[2]="";
				tmp[3]="";
				tmp[4]="";
				szSQL_XZ="";
				if(N1_8!="")//限制为最新信息
				{
					szSQL_XZ=" and N1_8='"+N1_8+"'";
				}
				// The same query string as the SqlClient version, top clause included, is sent
				// through OleDb.
				sql="select top "+szSQL+" * from P_QZ_N5_"+TB+",P_QZ_N1  where N5_3='1' "+szSQL_XZ+" and P_QZ_N5_"+TB+".N1_ID=P_QZ_N1.N1_ID order by N5_2 DESC";
				//打开数据库
				OleDbConnection sqlConnect = new OleDbConnection(pnx.MyMDB());
				try
				{
					OleDbCommand command = new OleDbCommand(sql);
					command.Connection=sqlConnect;
					//从结果集里循环数据插入数据列表
					command.Connection.Open();
					OleDbDataReader MyReader = command.ExecuteReader( );
					while (MyReader.Read())
					{
						N1_ID=MyReader["N1_ID"].ToString();
						N2_ID=MyReader["N2_ID"].ToString();
						N5_ID=MyReader["N5_ID"].ToString();
						N5_1=MyReader["N5_1"].ToString();
						N5_2=System.Convert.ToDateTime(MyReader["N5_2"].ToString()).ToShortDateString();
						N2_1="";
						if(N2_ID!="0")
						{
							N2_1=Get_N2_1(N2_ID);
						}
						
						//读取书名
						sql2="select * from P_QZ_N1 where N1_ID="+N1_ID;
						pnx.GetDB2(sql2,"N1_1,N1_2,N1_3,N1_8,B1_ID",ref tmp);
						N1_1=tmp[0].ToString();
						N1_2=tmp[1].ToString();
						N1_3=tmp[2].ToString();		//更新时间。
						// As in the SqlClient version, the row's type replaces the parameter and
						// picks the branch.
						N1_8=tmp[3].ToString();
						NB_ID=tmp[4].ToString();
						B1_NO=pnx.NB_Get(M1_1,NB_ID,"B1_1");
						DT=System.Convert.ToDateTime(N1_3);
						YZ=DT.Year.ToString();
						MZ=DT.Month.ToString();
						N1_3=DT.ToShortDateString();
						mysb.Length=0;
						mysb.Append(HTM) ;
						mysb.Replace("<!--作者-->",N1_2);
						mysb.Replace("<!--发布日期-->",N5_2);//下一个要用到;
						if(N1_8=="3")
						{
							mysb.Replace("<!--书名-->",N1_1);
							URL_S="news/"+YZ+"_"+MZ+"/index_"+N1_ID+".htm";
							mysb.Replace("<!--书名URL-->",URL_S);
							mysb.Replace("<!--发布章节-->",N2_1);
							URL_S="news/"+YZ+"_"+MZ+"/"+TB+"_"+N5_ID+".htm";
							mysb.Replace("<!--章节URL-->",URL_S);
						}
						else
						{
							mysb.Replace("<!--发布章节-->",N1_1);
							URL_S="news/"+YZ+"_"+MZ+"/"+TB+"_"+N5_ID+".htm";	//之所以放在这里是为了读取缩略图。
							mysb.Replace("<!--章节URL-->",URL_S);
							mysb.Replace("<!--书名-->",B1_NO);		//所属栏目名。
							URL_B="LanlaDex.aspx?A=D1_2&T="+NB_ID;
							mysb.Replace("<!--书名URL-->",URL_B);
						}
						mysb2.Append(mysb);
					}
					command.Connection.Close();
					sqlConnect.Close();
				}
				finally
				{
					if(sqlConnect!=null)sqlConnect.Dispose();
				}
				return mysb2.ToString();
			}



		/// <summary>
		/// 最新模板1
		/// </summary>
		private void index_1()
		{
			// Page code "24" serves User_WZ, web_head and ReadMB alike.
			pnx.User_WZ(LoginName,M1_1,"24");
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			System.Text.StringBuilder sb3=new System.Text.StringBuilder();
			System.Text.StringBuilder sb4=new System.Text.StringBuilder();
			string NB_ID_h;	   
			string NB_ID;
			string HTM;
			string	tmp;
			string hy;
			NB_ID_h=pnx.NB_All_ID(M1_1);
			string[] NB_ID_hs=NB_ID_h.Split(',');
			sb.Append(web_head("24"));//页头
			sb.Append(pnx.ReadMB(M1_1,"24","M1_5"));//本页面的主要代码。
			sb.Replace("<!--区公用代码-->",MB_Menu);//所有系统共用才备以下代码。
			// Same category split and fill as index_0; the template needs two "<!--分类列表-->"
			// markers.
			Regex HTens = new Regex("<!--分类列表-->");		//将代码分4份，处理N2列表。
			string[] Temps = HTens.Split(sb.ToString());	//以数组装入代码。
			sb.Length=0;
			sb.Append(Temps[0]);//保留页首。
			tmp=Temps[1].ToString() ;//分类列表源代码
			sb.Append("<!--分类列表-->");
			sb.Append(Temps[2]);
			string NB_Name="";
			string NB_sName="";
			sb4.Length=0;
			for (int i = 0; i < NB_ID_hs.Length; i++)//处理公司类别代码。
			{
				NB_ID=NB_ID_hs[i].ToString();
				hy=pnx.NB_Get(M1_1,NB_ID,"SubID");	//读取行业子分类关系。
				sb3.Length=0;
				if(hy=="0")	//如果行业子类=0说明是1级代码
				{
					NB_Name="";
					NB_sName="";
					string NB_pName="";
					NB_SubName(NB_ID,ref NB_Name,ref NB_pName,ref NB_sName);
					sb3.Append(tmp);
					sb3.Replace("<!--父类名称-->",NB_Name);
					sb3.Replace("<!--分类名称-->",NB_sName);
					sb4.Append(sb3);
					sb3.Length=0;
				}
			} 
			//将源码分割成3块.
			sb.Replace("<!--分类列表-->",sb4.ToString());
			sb4.Length=0;
			HTens = new Regex("<!--最新列表-->");		//将代码分4份，处理N2列表。
			Temps = HTens.Split(sb.ToString());	//以数组装入代码。
			sb.Length=0;
			sb.Append(Temps[0]);//保留页首。
			//循环处理生成list 列表
			HTM=Temps[1].ToString() ;//取出稿件列表HTM,重复循环使用。
			// Template 1 lists type "1" rows through List_N1, while template 2 uses type "2"; both
			// pass their own page as FileName.
			string FileName="index_1";
			string N1_8="1";
			// A SelSQL value other than "0" or "1" appends nothing, leaving the list section
			// empty.
			switch(pnx.SelSQL())
			{
				case "0":	sb.Append(List_N1_SQL(HTM,FileName,N1_8));break;
				case "1":	sb.Append(List_N1_MDB(HTM,FileName,N1_8));break;
			}
			sb.Append(Temps[2]);//文件尾部代码到sb
			sb.Append(web_end());	//取出页尾
			Response.Write(sb);
		}

		/// <summary>
		/// 分类模板2
		/// </summary>
		private void index_2()
		{
			// Page code "25" serves User_WZ, web_head and ReadMB alike.
			pnx.User_WZ(LoginName,M1_1,"25");
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			System.Text.StringBuilder sb3=new System.Text.StringBuilder();
			System.Text.StringBuilder sb4=new System.Text.StringBuilder();
			string NB_ID_h;	   
			string NB_ID;
			string HTM;
			string	tmp;
			string hy;

			NB_ID_h=pnx.NB_All_ID(M1_1);
			string[] NB_ID_hs=NB_ID_h.Split(',');
			sb.Append(web_head("25"));//页头
			sb.Append(pnx.ReadMB(M1_1,"25","M1_5"));//本页面的主要代码。
			sb.Replace("<!--区公用代码-->",MB_Menu);//所有系统共用才备以下代码。
			// Same category split and fill as index_0, so two "<!--分类列表-->" markers are required.
			Regex HTens = new Regex("<!--分类列表-->");		//将代码分4份，处理N2列表。
			string[] Temps = HTens.Split(sb.ToString());	//以数组装入代码。
			sb.Length=0;
			sb.Append(Temps[0]);//保留页首。
			tmp=Temps[1].ToString() ;//分类列表源代码
			sb.Append("<!--分类列表-->");
			sb.Append(Temps[2]);
			string NB_Name="";
			string NB_sName="";
			sb4.Length=0;
			for (int i = 0; i < NB_ID_hs.Length; i++)//处理公司类别代码。
			{
				NB_ID=NB_ID_hs[i].ToString();
				hy=pnx.NB_Get(M1_1,NB_ID,"SubID");	//读取行业子分类关系。
				sb3.Length=0;
				if(hy=="0")	//如果行业子类=0说明是1级代码
				{
					NB_Name="";
					NB_sName="";
					string NB_pName="";
					NB_SubName(NB_ID,ref NB_Name,ref NB_pName,ref NB_sName);
					sb3.Append(tmp);
					sb3.Replace("<!--父类名称-->",NB_Name);
					sb3.Replace("<!--分类名称-->",NB_sName);
					sb4.Append(sb3);
					sb3.Length=0;
				}
			} 
			//将源码分割成3块.
			sb.Replace("<!--分类列表-->",sb4.ToString());
			sb4.Length=0;
			string FileName="index_2";
			string N1_8="2";
			HTens = new Regex("<!--最新列表-->");		//将代码分4份，处理N2列表。
			Temps = HTens.Split(sb.ToString());	//以数组装入代码。
			sb.Length=0;
			sb.Append(Temps[0]);//保留页首。
			//循环处理生成list 列表
			HTM=Temps[1].ToString() ;//取出稿件列表HTM,重复循环使用。
			// Type "2" rows are listed with FileName "index_2"; a SelSQL value outside "0" and "1"
			// leaves the section empty.
			switch(pnx.SelSQL())
			{
				case "0":	sb.Append(List_N1_SQL(HTM,FileName,N1_8));break;
				case "1":	sb.Append(List_N1_MDB(HTM,FileName,N1_8));break;
			}
			sb.Append(Temps[2]);//文件尾部代码到sb
			sb.Append(web_end());	//取出页尾
			Response.Write(sb);
		}

		/// <summary>
		/// 分类模板4
		/// </summary>
		private void index_3()
		{
			// Page code "26" serves User_WZ, web_head and ReadMB alike.
			pnx.User_WZ(LoginName,M1_1,"26");
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			System.Text.StringBuilder sb3=new System.Text.StringBuilder();
			System.Text.StringBuilder sb4=new System.Text.StringBuilder();
			string NB_ID_h;	   
			string NB_ID;
			string HTM;
			string	tmp;
			string hy;
			NB_ID_h=pnx.NB_All_ID(M1_1);
			string[] NB_ID_hs=NB_ID_h.Split(',');
			sb.Append(web_head("26"));//页头
			sb.Append(pnx.ReadMB(M1_1,"26","M1_5"));//本页面的主要代码。
			sb.Replace("<!--区公用代码-->",MB_Menu);//所有系统共用才备以下代码。
			Regex HTens = new Regex("<!--分类列表-->");		//将代码分4份，处理N2列表。
			string[] Temps = HTens.Split(sb.ToString());	//以数组装入代码。
			sb.Length=0;
			sb.Append(Temps[0]);//保留页首。
			tmp=Temps[1].ToString() ;//分类列表源代码
			sb.Append("<!--分类列表-->");
			sb.Append(Temps[2]);
			string NB_Name="";
			string NB_sName="";
			sb4.Length=0;
			for (int i = 0; i < NB_ID_hs.Length; i++)//处理公司类别代码。
			{
				NB_ID=NB_ID_hs[i].ToString();
				hy=pnx.NB_Get(M1_1,NB_ID,"SubID");	//读取行业子分类关系。
				sb3.Length=0;
				if(hy=="0")	//如果行业子类=0说明是1级代码
				{
					NB_Name="";
					NB_sName="";
					string NB_pName="";
					NB_SubName(NB_ID,ref NB_Name,ref NB_pName,ref NB_sName);
					sb3.Append(tmp);
					sb3.Replace("<!--父类名称-->",NB_Name);
					sb3.Replace("<!--分类名称-->",NB_sName);
					sb4.Append(sb3);
					sb3.Length=0;
				}
			} 
			//将源码分割成2块.
			sb.Replace("<!--分类列表-->",sb4.ToString());
			sb4.Length=0;
			HTens = new Regex("<!--最新列表-->");		//将代码分4份，处理N2列表。
			Temps = HTens.Split(sb.ToString());	//以数组装入代码。
			sb.Length=0;
			sb.Append(Temps[0]);//保留页首。
			//循环处理生成list 列表
			HTM=Temps[1].ToString() ;//取出稿件列表HTM,重复循环使用。
			// Passing "3" keeps only type "3" rows and takes the row count from setting "17", or
			// 30 when that setting is empty.
			sb.Append(Get_NewN5(HTM,"3"));	//推荐信息。
			sb.Append(Temps[2]);//文件尾部代码到sb
			sb.Append(web_end());	//取出页尾
			Response.Write(sb);
		}
		/// <summary>
		/// 自定义首页
		/// </summary>
		private void index_diy()
		{
			// Page code "14" serves User_WZ, web_head and ReadMB alike.
			pnx.User_WZ(LoginName,M1_1,"14");
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			System.Text.StringBuilder sb3=new System.Text.StringBuilder();
			System.Text.StringBuilder sb4=new System.Text.StringBuilder();
			string NB_ID_h;	   
			string NB_ID;
			string	tmp;
			string hy;

			//处理分类
			NB_ID_h=pnx.NB_All_ID(M1_1);
			string[] NB_ID_hs=NB_ID_h.Split(',');
			sb.Append(web_head("14"));//页头
			sb.Append(pnx.ReadMB(M1_1,"14","M1_5"));//本页面的主要代码。
			sb.Replace("<!--区公用代码-->",MB_Menu);//所有系统共用才备以下代码。
			Regex HTens = new Regex("<!--分类列表-->");		//将代码分4份，处理N2列表。
			string[] Temps = HTens.Split(sb.ToString());	//以数组装入代码。
			sb.Length=0;
			sb.Append(Temps[0]);//保留页首。
			tmp=Temps[1].ToString() ;//分类列表源代码
			sb.Append("<!--分类列表-->");
			sb.Append(Temps[2]);
			string NB_Name="";
			string NB_sName="";
			sb4.Length=0;
			for (int i = 0; i < NB_ID_hs.Length; i++)//处理公司类别代码。
			{
				NB_ID=NB_ID_hs[i].ToString();
				hy=pnx.NB_Get(M1_1,NB_ID,"SubID");	//读取行业子分类关系。
				sb3.Length=0;
				if(hy=="0")	//如果行业子类=0说明是1级代码
				{
					NB_Name="";
					NB_sName="";
					string NB_pName="";
					NB_SubName(NB_ID,ref NB_Name,ref NB_pName,ref NB_sName);
					sb3.Append(tmp);
					sb3.Replace("<!--父类名称-->",NB_Name);
					sb3.Replace("<!--分类名称-->",NB_sName);
					sb4.Append(sb3);
					sb3.Length=0;
				}
			} 
			//将源码分割成2块.
			sb.Replace("<!--分类列表-->",sb4.ToString());
			sb4.Length=0;
			// The footer is appended straight after the filled template.
			sb.Append(web_end());	//取出页尾
			Response.Write(sb);
		}
	 }
}

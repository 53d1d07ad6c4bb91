/*
 * Renders the forum home pages from database templates. index_2 collects online and posting
 * statistics and fills the matching placeholders in template "36". It then splits the template at
 * the topic-list marker and inserts a topic list cached in Application state. When that cache is
 * older than 30 seconds, the list is rebuilt by index_2_SQL or index_2_MDB, chosen by
 * pnx.SelSQL(). Both builders read topic ids and format each row through ListBBS_I2. index_4 shows
 * the same statistics with template "11" and no topic list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;

using System.Security.Cryptography;

using System.Data.SqlClient;
using System.Data.OleDb;
using AspxOS_Tools;

namespace MelreLix
{
public partial class MelreLix : System.Web.UI.Page
{
	//论坛首页
	private void index_2()
	{
		Auto_Do();
		web_head("36");
		pnx.JsCo();
		pnx.User_WZ(LoginName ,M1_1, "36");

		// This request time is compared against the cache timestamp further down.
		DateTime d3=System.DateTime.Now;
		JsMenu(LoginName);

		Response.Write("<table cellspacing=0 cellpadding=0>");	//表格Start
		// The hidden 1x1 iframe named temp is the submit target used by the E script. This lets a
		// thread expand without leaving the page.
		Response.Write("<tr><td><iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe></td></tr>");
		Response.Write("<form name=BBS_Temp method=post action='MelreLix.aspx'>");
		Response.Write("<input type=hidden name=A value=''><input type=hidden name=CZ value=''><input type=hidden name=T value=''>");
		Response.Write("<input type=hidden name=TD value=''><input type=hidden name=SelCZ value=''><input type=hidden name=SelCZ_T value=''>");
		Response.Write("</form>");

		Response.Write("<form name=SH method=post action=MelreLix.aspx>");
		// The SH search form always posts A=D1_2 with T=0. The Search, ST and TT fields have no
		// value here.
		Response.Write("<input type=hidden name=Search><input type=hidden name=ST><input type=hidden name=TT><input type=hidden name=A value='D1_2'>");
		Response.Write("<input type=hidden name=T value=0>");
		Response.Write("</form>");

		Response.Write("</table>");	//表格Stop
		//展开列打开关闭sub函数
		Response.Write("<script>function E(j){x='if('+j+'.style.display==\"none\"){'+j+'.style.display=\"\";document.images.E'+j+'.src=\"bbs/img/o.gif\";}else{'+j+'.style.display=\"none\";document.images.E'+j+'.src=\"bbs/img/p.gif\";}';eval(x);B6_ID=j.replace('E','');T='document.all.BT_'+B6_ID+'.innerHTML=\"<table width=100% bgcolor=#ffffcc><td>Loading ...</td></table>\"';eval(T);BBS_Temp.A.value='D1_7_1';BBS_Temp.TD.value=B6_ID;document.BBS_Temp.target='temp';document.BBS_Temp.submit();return;}</script>");

		//统计数据
		// 显示统计数据
		double d1=0.00;
		int i1=0;
		int i2=0;
		int i3=0;
		int i4=0;
		string a1="";
		// The ref values fill the site-online, forum-online, online-member, guest and name-list
		// placeholders.
		pnx.User_WZ(M1_1, ref i1, ref i2, ref i3, ref i4, ref a1);

		pnx.B10_Up("0",i1,"U");	//最高日在线更新
		pnx.B10_Up("1",i2,"U");	//最高日在线更新

		//今日最高
		string i5="0";
		string i6="";
		string i7="";
		string i8="";
		pnx.B10_Read("2",ref i5,ref i6,ref i7,ref i8);

		//论坛最高
		string i9="0";
		string i10="";
		string i11="";
		string i12="";

		string i13="0";
		string i14="";
		string i15="";
		string i16="";

		// i9 to i12 serve both reads. Record "0" is copied into i13 to i16 before the read of "1"
		// overwrites them. So i13 fills the site-wide peak and i9 fills the forum peak.
		pnx.B10_Read("0",ref i9,ref i10,ref i11,ref i12);
		i13=i9;
		i14=i10;
		i15=i11;
		i16=i12;

		pnx.B10_Read("1",ref i9,ref i10,ref i11,ref i12);

		//开始统计
		string i17="";
		string i18="";
		string i19="";
		pnx.B10_Read(ref i17,ref i18,ref i19);
		// If the read leaves i17 to i19 empty, the text is only the three unit characters.
		string i20=i17 + "年" + i18 + "月" + i19 + "日";

		//今日帖子
		DateTime d5=System.DateTime.Now;
		// Today and yesterday use the same record key "2" and differ only in the date, d5 and d5
		// minus one day.
		string i21=pnx.B10_Read("2",d5);

		//昨日帖子
		string i22=pnx.B10_Read("2",d5.AddDays(-1));

		string a8=pnx.B14_Read("0", "B14_2");
		string a10=pnx.B13_Read("4");			//会员总数
		string a6=pnx.B13_Read("1");			//主题总数
		string a7=pnx.B13_Read("2");			//帖子总数
		JsMenu(LoginName);

		StringBuilder TempBBS5=new StringBuilder();
		// StringBuilder.Replace does nothing when a placeholder is missing from the template, so
		// templates may leave any of them out.
		TempBBS5.Append(pnx.ReadMB(M1_1,"36","M1_5"));
		TempBBS5.Replace("<!--网站在线-->", i1.ToString());
		TempBBS5.Replace("<!--论坛在线-->", i2.ToString());
		TempBBS5.Replace("<!--在线会员-->", i3.ToString());
		TempBBS5.Replace("<!--在线游客-->", i4.ToString());
		TempBBS5.Replace("<!--在线名单-->", a1);
		TempBBS5.Replace("<!--主题总数-->", a6);
		TempBBS5.Replace("<!--帖子总数-->", a7);
		TempBBS5.Replace("<!--会员总数-->", a10);
		TempBBS5.Replace("<!--最新会员-->", a8);
		//最高在线时间
		string a5="";
		// The date text is built only when the year part is non-empty. Otherwise the time
		// placeholder becomes empty.
		if (i6!=""){a5=i6+"年"+i7+"月"+i8+"日";}
		TempBBS5.Replace("<!--最高日发贴-->", i5);
		TempBBS5.Replace("<!--最高日发贴发生时间-->", a5);
		a5="";
		if (i10!=""){a5=i10+"年"+i11+"月"+i12+"日";}
		TempBBS5.Replace("<!--最高日在线-->", i9);
		TempBBS5.Replace("<!--最高日在线发生时间-->", a5);
		a5="";
		if (i14!=""){a5=i14+"年"+i15+"月"+i16+"日";}
		TempBBS5.Replace("<!--网站最高日在线-->", i13);
		TempBBS5.Replace("<!--网站最高日在线发生时间-->", a5);

		TempBBS5.Replace("<!--开始统计日-->", i20);
		TempBBS5.Replace("<!--今日发贴-->", i21);
		TempBBS5.Replace("<!--昨日发贴-->", i22);

		TempBBS5.Replace("<!--你的位置-->", GetYourWZ("0"));
		TempBBS5.Replace("<!--我感兴趣的栏目-->", pnx.NB_List_My(M1_1, LoginName));
		TempBBS5.Replace("<!--友情链接-->", pnx.GetLink("1"));
		TempBBS5.Replace("<!--区公用代码-->", MB_Menu);
		TempBBS5.Replace("<!--树形导航-->", pnx.NB_List(M1_1, "0", LoginName));
		// The marker holds no regex special characters, so it matches literally. z1[0] is the text
		// before the list, z1[1] the per-topic row template, and z1[2] the text after it.
		Regex a29=new Regex("<!--主题列表-->");
		string[] z1=a29.Split(TempBBS5.ToString());
		// No marker gives a single piece. An error page is then written, and Response.End stops
		// the request.
		if(z1.Length<2)
		{
			Response.Write("<center><table width=100%><td align=center height=600 style=color:#f00;font-size=16;font-weight:900>");
			Response.Write("没有发现可用模版！");
			Response.Write("请确信数据库中有模版资料。");
			Response.Write("</td></table></center>");
			Response.End();
		}

		// The placeholders were replaced before the split, so z1[0] and z1[2] already carry the
		// statistics.
		TempBBS5.Length=0;
		TempBBS5.Append(z1[0]);
		//取在线人数
		string S4="";
		d1=0;
		S4=pnx.GetSet("9_29");
		if(S4!=""){d1=System.Convert.ToInt32(S4);}
		// The timestamp is written once, under Application.Lock, on the first request that finds
		// it missing.
		if(Application["BBS_index_2_Ref"]==null)	//Application内存加快速度
		{
			Application.Lock();
			Application["BBS_index_2_Ref"]=d3;
			Application.UnLock();
		}
		
		// The stored time goes through ToString and back, and the age is cut to whole seconds.
		// Example: stamp 10:00:00 and request 10:00:31 give 31, which is over 30, so the cached
		// list is dropped.
		DateTime d4=System.Convert.ToDateTime(Application["BBS_index_2_Ref"].ToString());
		int i3x = (int)(d3 - d4).TotalSeconds;
		if(i3x>30)
		{
			Application.Lock();
			Application.Remove("BBS_index_2");
			Application.UnLock();
		}
		// The rebuild runs inside the Application lock. If SelSQL returns anything other than "0"
		// or "1", the entry stays null and Append adds nothing.
		if(Application["BBS_index_2"]==null)
		{
			Application.Lock();
			switch (pnx.SelSQL())
			{
				case "0":
					Application["BBS_index_2"] =  index_2_SQL(z1[1]);
					break;
				case "1":
					Application["BBS_index_2"]=index_2_MDB(z1[1]);
					break;
			}
			Application.UnLock();
		}
		// The cached value is the StringBuilder returned by the builder. Append(object) copies its
		// text into this response.
		TempBBS5.Append(Application["BBS_index_2"]);
		TempBBS5.Append(z1[2]);
		Response.Write(TempBBS5);
		Response.Write("<script>window.focus();</script>");
		web_end();
	}
	//取得主帖topic列表MSSQL
	private object index_2_SQL(string HTM1)
	{
		StringBuilder TempBBS=new StringBuilder();

		int K=0;							//变量:css变换

		string S2="";
		string S3="";
		string S4="";
		string S5="";
		string S6="";
		string S7="";
		string S8="";
		string S9="";
		string S10="";
		string S11="";
		string S12="";
		string S13="";
		string S14="";
		string S15="";
		string S16="";
		string S17="";
		string S18="";
		string S19="";
		string S20="";

		// Setting "9_28" caps the row count. Empty, non-numeric or negative values give 180, and
		// "50" gives top 50. Only the parsed int reaches the SQL text.
		string i2=pnx.GetSet("9_28");
		if(i2==""){i2="180";}
		int iTop;
		if(!int.TryParse(i2, out iTop) || iTop<0){iTop=180;}
		// Topics with status '0' or '5' are left out. The rest are ordered by status, then by
		// B6_2, both descending.
		string sql = "select top " + iTop + " B6_ID from P_QZ_B3 where B6_7<>'0' and B6_7<>'5' order by B6_7 DESC,B6_2 DESC";

		SqlConnection myConnection=new SqlConnection(pnx.MySQL());		//Start正常显示贴子
        try 
        {
            SqlCommand myCommand = new SqlCommand(sql);
            myCommand.Connection = myConnection;
            myCommand.Connection.Open();
            SqlDataReader dr = myCommand.ExecuteReader();
            while (dr.Read())
            {
            K++;
            // K runs 1, 2, 1, 2 down the list, so rows alternate between two CSS numbers.
            if(K>2){K=1;}
            S11 = dr["B6_ID"].ToString();
            // Only B6_ID comes from the reader. Each shown field is fetched separately per topic
            // through B6_3_Read.
            S16=B6_3_Read(S11,"B1_ID");			//分类编号
            S2=B6_3_Read(S11,"B6_1");			//发帖时间
            S3=B6_3_Read(S11,"B6_2");			//回帖时间
            S4=B6_3_Read(S11,"B6_3");			//浏览数
            S5=B6_3_Read(S11,"B6_3_2");			//回帖数
            S6=B6_3_Read(S11,"B6_4");			//投票数量
            S7=B6_3_Read(S11,"B6_5");			//有效期
            S8=B6_3_Read(S11,"B6_6");			//投票类型
            S9=B6_3_Read(S11,"B6_7");			//贴子状态
            S10=B6_3_Read(S11,"B6_8");			//是否管理员
            S12=B6_3_Read(S11,"B6_9");			//贴子密码
            S13=B6_3_Read(S11,"B6_10");			//精华推荐
            S14=B6_3_Read(S11,"B6_13");			//心情
            S15=B6_3_Read(S11,"B6_14");			//标题
            S17=B6_3_Read(S11,"B6_17");			//帖子内容字节数
            S18=B6_3_Read(S11,"B6_18");			//标题颜色
            S19=B6_3_Read(S11,"U1_1");			//作者帐号
			S20=B6_3_Read(S11, "U1_1_2");			//回帖帐号
            TempBBS.Append(ListBBS_I2(HTM1,S16,S19, S20, S11, S2,S3, S4, S5, S6, S7, S8, S9, S10, S12, S13, S14, S15,S17,S18, K));
            }
            // These Close calls run only on success. The finally block disposes the connection
            // even when a read or a row render throws.
            myCommand.Connection.Close();
            myConnection.Close();
        }
        finally
        {
            if (myConnection != null) myConnection.Dispose();
		
        }//Stop正常显示贴子


		// The builder is returned as object so index_2 can store it in Application unchanged.
		return TempBBS;
	}
	//取得主帖topic列表MDB
	private object index_2_MDB(string HTM1)
	{
		StringBuilder TempBBS=new StringBuilder();

		int K=0;							//变量:css变换

		string S2="";
		string S3="";
		string S4="";
		string S5="";
		string S6="";
		string S7="";
		string S8="";
		string S9="";
		string S10="";
		string S11="";
		string S12="";
		string S13="";
		string S14="";
		string S15="";
		string S16="";
		string S17="";
		string S18="";
		string S19="";
		string S20="";

		string i2=pnx.GetSet("9_28");
		if(i2==""){i2="180";}
		int iTop;
		if(!int.TryParse(i2, out iTop) || iTop<0){iTop=180;}
		// This is the same query as the SQL Server version but selects every column. The loop
		// still uses only B6_ID.
		string sql = "select top " + iTop + " * from P_QZ_B3 where B6_7<>'0' and B6_7<>'5' order by B6_7 DESC,B6_2 DESC";

		OleDbConnection myConnection=new OleDbConnection(pnx.MyMDB());		//Start正常显示贴子
        try 
        {
            OleDbCommand myCommand = new OleDbCommand(sql);
            myCommand.Connection = myConnection;
            myCommand.Connection.Open();
            OleDbDataReader dr = myCommand.ExecuteReader();
            while (dr.Read())
            {
            K++;
            if(K>2){K=1;}
            S11 = dr["B6_ID"].ToString();
            S16=B6_3_Read(S11,"B1_ID");			//分类编号
            S2=B6_3_Read(S11,"B6_1");			//发帖时间
            S3=B6_3_Read(S11,"B6_2");			//回帖时间
            S4=B6_3_Read(S11,"B6_3");			//浏览数
            S5=B6_3_Read(S11,"B6_3_2");			//回帖数
            S6=B6_3_Read(S11,"B6_4");			//投票数量
            S7=B6_3_Read(S11,"B6_5");			//有效期
            S8=B6_3_Read(S11,"B6_6");			//投票类型
            S9=B6_3_Read(S11,"B6_7");			//贴子状态
            S10=B6_3_Read(S11,"B6_8");			//是否管理员
            S12=B6_3_Read(S11,"B6_9");			//贴子密码
            S13=B6_3_Read(S11,"B6_10");			//精华推荐
            S14=B6_3_Read(S11,"B6_13");			//心情
            S15=B6_3_Read(S11,"B6_14");			//标题
            S17=B6_3_Read(S11,"B6_17");			//帖子内容字节数
            S18=B6_3_Read(S11,"B6_18");			//标题颜色
            S19=B6_3_Read(S11,"U1_1");			//作者帐号
			S20=B6_3_Read(S11, "U1_1_2");			//回帖帐号
            TempBBS.Append(ListBBS_I2(HTM1,S16,S19, S20, S11, S2,S3, S4, S5, S6, S7, S8, S9, S10, S12, S13, S14, S15,S17,S18, K));
            }
            myCommand.Connection.Close();
            myConnection.Close();
        }
        finally
        {
            if (myConnection != null) myConnection.Dispose();
		
        }//Stop正常显示贴子


		return TempBBS;
	}

	//贴子式样列出
	private object ListBBS_I2(
		string HTM1,				//贴子格式
		string B1_ID,				//所属区
		string U1_1,				//登录名
		string U1_1_2,				//回贴帐号
		string B6_ID,				//ID
		string B6_1,				//发贴日
		string B6_2,				//回贴日
		string B6_3,				//浏览
		string B6_3_2,				//回贴
		string B6_4,				//投票项数
		string B6_5,				//有效期
		string B6_6,				//贴子性质
		string B6_7,				//贴子
		string B6_8,				//打开筏
		string B6_9,				//密码
		string B6_10,				//荐
		string B6_13,				//心情
		string B6_14,				//标题
		string B6_17,				//贴子内容字节数
		string B6_18,				//贴子标题颜色
		int    K)				//css变换

	{
		// Fills one copy of the row template HTM1 for a single topic and returns it as a
		// StringBuilder.
		string ReturnExt="";
		string K5="0";			//投票数
		string K1;			//区名称
		int    a1=0;
		int    a2=0;
		int    a3=1;			//已读帖计数器
		// a4 is replies per page. a3 is how many pages each link skips, and a5 is the zero-based
		// page number linked.
		int    a4=36;			//36贴开方
		int    a5=0;			//翻页计数器

		ReturnExt=U1_1_2;		//回复人帐号
		// B6_3_2 (replies) must be numeric, or Convert.ToInt32 throws and the whole list build
		// fails.
		a1=System.Convert.ToInt32(B6_3_2);	//转换回复数
		// The board name comes from the B1_ID passed in, looked up in M1_1.
		K1=pnx.NB_Get(M1_1, B1_ID, "B1_1");		//取区名
		StringBuilder TempBBS7=new StringBuilder();
		StringBuilder TempBBS8=new StringBuilder();
		TempBBS7.Append(HTM1);

		// The mood number and title colour are attribute-encoded before going into HTML. The title
		// passes through ubb2.
		if(B6_13!=""){TempBBS8.Append("<img src=\"bbs/face/face"+HttpUtility.HtmlAttributeEncode(B6_13)+".gif\" align=absmiddle>");}
		if(B6_18!="")
		{
			TempBBS8.Append("<font color=\"" + HttpUtility.HtmlAttributeEncode(B6_18)+ "\">" + pnx.ubb2(B6_14) + "</font>");
		}
		else
		{
			TempBBS8.Append(pnx.ubb2(B6_14));
		}
		TempBBS7.Replace("<!--CSS变换号-->", K.ToString());
		TempBBS7.Replace("<!--贴子状态-->", GetZtBBS(B6_1, B6_3 ,B6_4, B6_7 ,B6_8, B6_9, a1));
		TempBBS7.Replace("<!--贴子编号-->", B6_ID);
		TempBBS7.Replace("<!--分类编号-->", B1_ID);
		TempBBS7.Replace("<!--贴子标题-->", TempBBS8.ToString());
		TempBBS7.Replace("<!--分类名称-->", K1);
		// TempBBS8 is cleared so the same builder can hold the page links.
		TempBBS8.Length=0;
		switch (B6_10)
		{
			case "1":
				TempBBS7.Replace("<!--精华推荐-->", "<span class=jian> 荐 </span>");
				break;
			case "2":
				TempBBS7.Replace("<!--精华推荐-->", " <img src=bbs/img/isbest.gif> ");	//荐
				break;
			default:
				TempBBS7.Replace("<!--精华推荐-->", "");
				break;
		}
		a5=0;
		if(a1>a4)			//大于贴开方
		{
			// a1/80 is already integer division, so Floor has nothing to round. Example: 200
			// replies give a3=2.
			if(a1>80){a3=(int)Math.Floor((double)(a1/80));}
			TempBBS8.Append("[<img src=bbs/img/d.gif> ");
			// With 100 replies, a3=1 and ix takes 0, 36 and 72, giving links 1 to 3 with NextPage
			// 0 to 2. With 200 replies, the step is 72 and ix takes 0, 72 and 144, giving links 1,
			// 3 and 5 with NextPage 0, 2 and 4. At 36 or fewer replies, no links are written.
			for(int ix=0;ix<a1;ix=ix+a3*a4)
			{
				// NP is always a2, which stays 0.
				TempBBS8.Append("<a class=c href=MelreLix.aspx?A=D1_4&T="+ B1_ID + "&TD=" + B6_ID + "&NextPage=" + a5 + "&NP=" + a2 + " >" + (a5+1) + "</a>" + "&nbsp;");		//贴数链接
				a5=a5+a3;
			}
			TempBBS8.Append(" ]");
		}
		TempBBS7.Replace("<!--贴数链接-->", TempBBS8.ToString());
		TempBBS8.Length=0;		//释放内存

		TempBBS7.Replace("<!--贴子类型-->", GetTypeBBS(B6_5 ,B6_6 ,B6_4));

		// Vote topics ("1") show the vote figure K5. Others show replies/views.
		if(B6_4=="1")
		{
			TempBBS7.Replace("<!--回复点击-->", "<b><font color=red>" + K5 + "</font></b> " + "票");
		}
		else
		{
			// Example: 12 replies and 340 views show as "12/340".
			TempBBS7.Replace("<!--回复点击-->", a1 + "/" + B6_3);
		}

		TempBBS7.Replace("<!--字节数-->", B6_17);
		TempBBS7.Replace("<!--发贴时间-->", B6_1);		//发帖时间
		TempBBS7.Replace("<!--回贴时间-->", B6_2);		//回贴时间
		// The two account names are HTML-encoded before insertion.
		TempBBS7.Replace("<!--作者帐号-->", HttpUtility.HtmlEncode(U1_1));		//作者帐号
		TempBBS7.Replace("<!--回贴帐号-->", HttpUtility.HtmlEncode(ReturnExt));		//回贴帐号
		return TempBBS7;
	}

	//论坛首页 第一次抢先打开
	private void index_4()
	{
		// Writes the same statistics page as index_2, but with template "11". It has no topic-list
		// split and no Application cache.
		Auto_Do();
		pnx.User_WZ(LoginName ,M1_1, "11");
		web_head("11");
		pnx.JsCo();
		DateTime d3=System.DateTime.Now;

		// 显示统计数据
		int i1=0;
		int i2=0;
		int i3=0;
		int i4=0;
		string a1="";
		pnx.User_WZ(M1_1, ref i1, ref i2, ref i3, ref i4, ref a1);

		pnx.B10_Up("0",i1,"U");	//最高日在线更新
		pnx.B10_Up("1",i2,"U");	//最高日在线更新

		//今日最高
		string i5="0";
		string i6="";
		string i7="";
		string i8="";
		pnx.B10_Read("2",ref i5,ref i6,ref i7,ref i8);

		//论坛最高
		string i9="0";
		string i10="";
		string i11="";
		string i12="";

		string i13="0";
		string i14="";
		string i15="";
		string i16="";

		// i9 to i12 are reused here the same way as in index_2, so i13 holds record "0" and i9
		// holds record "1".
		pnx.B10_Read("0",ref i9,ref i10,ref i11,ref i12);
		i13=i9;
		i14=i10;
		i15=i11;
		i16=i12;

		pnx.B10_Read("1",ref i9,ref i10,ref i11,ref i12);

		//开始统计
		string i17="";
		string i18="";
		string i19="";
		pnx.B10_Read(ref i17,ref i18,ref i19);
		string i20=i17 + "年" + i18 + "月" + i19 + "日";

		//今日帖子
		DateTime d5=System.DateTime.Now;
		string i21=pnx.B10_Read("2",d5);

		//昨日帖子
		string i22=pnx.B10_Read("2",d5.AddDays(-1));

		string a8=pnx.B14_Read("0", "B14_2");
		string a10=pnx.B13_Read("4");			//会员总数
		string a6=pnx.B13_Read("1");			//主题总数
		string a7=pnx.B13_Read("2");			//帖子总数
		JsMenu(LoginName);

		StringBuilder TempBBS5=new StringBuilder();
		TempBBS5.Append(pnx.ReadMB(M1_1,"11","M1_5"));
		TempBBS5.Replace("<!--网站在线-->", i1.ToString());
		TempBBS5.Replace("<!--论坛在线-->", i2.ToString());
		TempBBS5.Replace("<!--在线会员-->", i3.ToString());
		TempBBS5.Replace("<!--在线游客-->", i4.ToString());
		TempBBS5.Replace("<!--在线名单-->", a1);
		TempBBS5.Replace("<!--主题总数-->", a6);
		TempBBS5.Replace("<!--帖子总数-->", a7);
		TempBBS5.Replace("<!--会员总数-->", a10);
		TempBBS5.Replace("<!--最新会员-->", a8);
		//最高在线时间
		string a5="";
		if (i6!=""){a5=i6+"年"+i7+"月"+i8+"日";}
		TempBBS5.Replace("<!--最高日发贴-->", i5);
		TempBBS5.Replace("<!--最高日发贴发生时间-->", a5);
		a5="";
		if (i10!=""){a5=i10+"年"+i11+"月"+i12+"日";}
		TempBBS5.Replace("<!--最高日在线-->", i9);
		TempBBS5.Replace("<!--最高日在线发生时间-->", a5);
		a5="";
		if (i14!=""){a5=i14+"年"+i15+"月"+i16+"日";}
		TempBBS5.Replace("<!--网站最高日在线-->", i13);
		TempBBS5.Replace("<!--网站最高日在线发生时间-->", a5);

		TempBBS5.Replace("<!--开始统计日-->", i20);
		TempBBS5.Replace("<!--今日发贴-->", i21);
		TempBBS5.Replace("<!--昨日发贴-->", i22);

		TempBBS5.Replace("<!--我感兴趣的栏目-->", pnx.NB_List_My(M1_1, LoginName));
		TempBBS5.Replace("<!--你的位置-->", GetYourWZ("0"));
		TempBBS5.Replace("<!--友情链接-->", pnx.GetLink("1"));
		TempBBS5.Replace("<!--区公用代码-->", MB_Menu);
		TempBBS5.Replace("<!--树形导航-->", pnx.NB_List(M1_1, "0", LoginName));

		// The template is written whole. Any topic-list marker in it stays in the output as an
		// HTML comment.
		Response.Write(TempBBS5);
		Response.Write("<table width=100% cellpadding=0 cellspacing=0><tr><td></td></tr>");
		// The SH search form is written after the template here, while index_2 writes it before.
		Response.Write("<form name=SH method=post action=MelreLix.aspx><input type=hidden name=Search><input type=hidden name=ST><input type=hidden name=TT><input type=hidden name=A value='D1_2'><input type=hidden name=T value=0></form>");
                Response.Write("</table>");

		Response.Write("<script>window.focus();</script>");
		web_end();
	}

}
}

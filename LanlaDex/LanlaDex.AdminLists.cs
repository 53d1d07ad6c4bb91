/*
 * Renders admin list pages for the P_QZ_N1 records and, for one record, its rows in a
 * P_QZ_N5_<suffix> table. D1_3_3_SQL and D1_3_3_MDB build the same record list, one through
 * SqlClient and one through OleDb; D1_3_3_1 checks login and permission, loads a template and
 * passes the part between its two list markers to D1_3_3_1_List, which picks D1_3_3_1_SQL. Each
 * list method pages the same way: it counts rows, works out a window from the NextPage, NextPage8
 * and PageEnd request values, selects the top PageEnd rows and skips the first PageStart with the
 * reader. Each row fills a fresh copy of the row template by replacing <!--...--> markers, and
 * pnx.PageEnd appends the pager.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using System.Data.SqlClient;
using AspxOS_Tools;

namespace LanlaDex {
public partial class LanlaDex:System.Web.UI.Page {

	/// <summary>
	/// HTM is the row template and ThisUrl is passed on to the pager; the result is the open form
	/// with one filled template per row, the bulk action bar, the closed form and the pager.
	/// </summary>
	string D1_3_3_SQL(string HTM,string ThisUrl) {
		string 文章ID,N1_1,N1_3,N1_5,N1_6,N1_8,N1_9,显示,发表人,N5_TB,B1_ID,原作者,N2_1;
		StringBuilder Dc=new StringBuilder();
		StringBuilder SB3=new StringBuilder();
		SB3.Append("<form name=L method=post action='LanlaDex.aspx' onsubmit=return(ck()) >");
		int 颜色位=0;
		string SumSql="";
		string sql;
		string nFields="";
		//数据库操作
		int NF=18;
		// The page size comes from setting 12_1_1 as an Int16. A non-numeric value throws
		// FormatException, and a value of 0 throws DivideByZeroException at one of the Sum/NF
		// divisions below.
		if(pnx.GetSet("12_1_1")!=""){NF=Convert.ToInt16(pnx.GetSet("12_1_1"));}
		//记录总数sql语句
		SumSql="select count(*) as c from P_QZ_N1";
		nFields=" * from P_QZ_N1 order by N1_9 DESC,N1_ID DESC";

		//获取记录总数
		int Sum=Convert.ToInt32(pnx.GetSqlMax(SumSql));
		//取回提交的页数
		int NextPage;
		int PageStart;
		int PageEnd;
		int PageNmb;
		int PageMax;
		string p=pnx.ck("NextPage");
		string p8=pnx.ck("NextPage8");
		// NextPage is zero-based, while NextPage8 is one-based and, when present, overrides it. A
		// non-numeric value in either throws.
		if(p!="") {NextPage=Convert.ToInt32(p);} else {NextPage=0;}
		if(p8!="") {NextPage=Convert.ToInt32(p8)-1;}
		//判断是否是最后一页
		if(NextPage*NF>=Sum) {NextPage=Sum/NF;}
		// A negative page, such as NextPage8=0, falls back to the first page.
		if(NextPage>=0) {PageEnd=(NextPage+1)*NF;} else {PageEnd=NF;  }
		PageStart=PageEnd-NF;
		PageNmb=Sum-PageStart;
		PageMax=Sum/NF;
		if(PageMax.ToString().IndexOf(".")>0){PageMax=PageMax+1; }
		if(PageNmb>NF) { PageNmb=NF; }
		// PageNmb was just capped at NF, so this always runs. For the page-2 example: PageEnd=54,
		// PageStart=36, PageNmb=4, so PageEnd becomes 40 and rows 37 to 40 are shown.
		if(PageNmb<=NF) { PageEnd=PageStart+PageNmb; }
		// PageEnd=Y jumps to the last NF rows. When Sum is below NF, PageStart goes negative, so
		// nothing is skipped and all rows are shown.
		if(pnx.ck("PageEnd")=="Y"){PageEnd=Sum;PageStart=PageEnd-NF;NextPage=PageMax;}
		// With Sum=0 the query asks for top 1; Read then returns false and no row is rendered.
		if(PageEnd<1) { PageEnd=1; }//返回一行，避免取出空表
		//构成sql语句
		sql="select top "+PageEnd+nFields;
		//连接数据库
		using (SqlConnection conn = new SqlConnection(pnx.MySQL())){
			//执行sql
			SqlCommand myCommand = new SqlCommand(sql);
			myCommand.Connection=conn;
			myCommand.Connection.Open();
			SqlDataReader dr = myCommand.ExecuteReader();//执行读取数据
			// Paging is done on the client side: the query returns the first PageEnd rows in N1_9
			// DESC, N1_ID DESC order, and the rows before PageStart are read and thrown away.
			for(int P0=0; P0<PageStart; P0++)  {dr.Read();}
			for(int P1=PageStart; P1<PageEnd; P1++)  {
				if(dr.Read()){
	//取得字段内容
	颜色位=颜色位+1;
	N5_TB=dr["N5_TB"].ToString();
	文章ID=dr["N1_ID"].ToString();
	B1_ID=dr["B1_ID"].ToString();
	// Poster, title and original author are HTML-encoded before they go into the markup. The IDs,
	// flags and N5_TB are inserted as they come from the database.
	发表人=Server.HtmlEncode(dr["U1_1"].ToString());
	N1_1=Server.HtmlEncode(dr["N1_1"].ToString());
	原作者=Server.HtmlEncode(dr["N1_2"].ToString());
	// N1_3 must parse as a date. Otherwise Convert.ToDateTime throws FormatException and the whole
	// page fails.
	N1_3=Convert.ToDateTime(dr["N1_3"].ToString()).ToShortDateString().ToString(); 
	N1_5=dr["N1_5"].ToString();
	N1_6=dr["N1_6"].ToString();
	N1_8=dr["N1_8"].ToString();
	N1_9=dr["N1_9"].ToString();
	if(颜色位>2){颜色位=1;}
	// Dc is reset to the raw template for each row. StringBuilder.Replace changes every occurrence
	// of a marker, so a marker may appear more than once in the template.
	Dc.Length=0;Dc.Append(HTM);
	//N1_9
	显示="";
	// The status link toggles the state through D1_3_3_6_1: a row in state 3 links to set 1, and a
	// row in state 1 links to set 3. State 2 shows plain text, and any other value clears the
	// marker.
	switch(N1_9) {//N1_9状态判断
		case "3":
			显示="<a href=LanlaDex.aspx?A=D1_3_3_6_1&N1_ID="+文章ID+"&N1_9=1>待审</a>";
			break;
		case "1":
			显示="<a href=LanlaDex.aspx?A=D1_3_3_6_1&N1_ID="+文章ID+"&N1_9=3>通过</a>";
			break;
		case "2":
			显示="无贴";
			break;
	}
	Dc.Replace("<!--状态-->",显示);
	//发表人
	Dc.Replace("<!--发表人-->",发表人);
	//对原作者 
	Dc.Replace("<!--原作者-->",原作者);
	//N1_3
	Dc.Replace("<!--日期时间-->",N1_3);
	//推荐功能
	显示="";
	// Only N1_5 equal to "2" gets the recommended mark; every other value leaves the marker empty.
	if(N1_5=="2") {显示="<font color=red>荐</font>";}
	Dc.Replace("<!--推荐-->",显示);
	//对外开放
	显示="";
	// The visibility link sends the opposite value through D1_3_3_3: 0 links to 1 and 1 links to
	// 0. Other values leave 显示 empty.
	switch(N1_6) {//N1_6对外开放状态判断		
		case "0":
			显示="<a href=LanlaDex.aspx?A=D1_3_3_3&N1_ID="+文章ID+"&N1_6=1><font color=red>关闭</font></a>";
			break;
		case "1":
			显示="<a href=LanlaDex.aspx?A=D1_3_3_3&N1_ID="+文章ID+"&N1_6=0>开放</a>";
			break;
	}
	Dc.Replace("<!--对外开放-->",显示);
	//文章类型
	string 标题链接="";
	// The SelID checkbox is emitted only for types 1 to 3, so rows of any other type cannot be
	// picked for bulk actions. An unknown type also leaves 显示 holding the visibility link from
	// the step above.
	switch(N1_8) {//文章类型判断
		case "1":
			显示="新闻";
			标题链接="<input type=checkbox name=SelID value='"+文章ID+"'><a href=LanlaDex.aspx?A=D1_3_3_1&N1_ID="+文章ID+"&N5_TB="+N5_TB+">"+N1_1+"</a>";
			break;
		case "2":
			显示="文章";
			标题链接="<input type=checkbox name=SelID value='"+文章ID+"'><a href=LanlaDex.aspx?A=D1_3_3_1&N1_ID="+文章ID+"&N5_TB="+N5_TB+">"+N1_1+"</a>";
			break;
		case "3":
			显示="小说";
			标题链接="<input type=checkbox name=SelID value='"+文章ID+"'><a href=LanlaDex.aspx?A=D1_3_3_1&N1_ID="+文章ID+"&N5_TB="+N5_TB+">"+N1_1+"</a>";
			break;
	}
	Dc.Replace("<!--类型-->",显示);
	Dc.Replace("<!--标题-->",标题链接);
	//删除本篇
	显示="<a href=javascript:IS(\"location.href='LanlaDex.aspx?A=D1_3_Del&N1_ID="+文章ID+"'\",'你真的确定要删除？') >删除</a>";
	Dc.Replace("<!--操作-->",显示);
	//所属类别
	N2_1=pnx.NB_Get(M1_1,B1_ID,"B1_1");
	Dc.Replace("<!--所属类别-->",N2_1);
	//输出表格散件
	SB3.Append(Dc);
				}
		}
			myCommand.Connection.Close();
			conn.Close();
		}
		// The hidden A=D2_1, the chosen Sel code (1 to 7) and the SelID checkboxes from the rows
		// are all posted together in the one form opened at the start.
		SB3.Append("<input type=hidden name=A value='D2_1'>");
		SB3.Append("<table width=100%>");
		SB3.Append("<tr><td>");
		SB3.Append("<input type=checkbox name=All onclick=SelAll()>全选&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("</td><td align=right>");
		SB3.Append("<input type=radio name=Sel value=1>推荐&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("<input type=radio name=Sel value=2>取消推荐&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("<input type=radio name=Sel value=3>生成HTML&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("<input type=radio name=Sel value=7>重新生成HTML&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("<input type=radio name=Sel value=4>关闭&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("<input type=radio name=Sel value=5>开放&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("<input type=radio name=Sel value=6>删除&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("<input type=submit value=' 执 行 '>");
		SB3.Append("</td></tr>");
		SB3.Append("</table>");
		SB3.Append("</form>");
		// The pager is appended after the form closes and receives the final NextPage and PageMax.
		SB3.Append(pnx.PageEnd(M1_1,"2",Sum,NF,PageMax,NextPage,ThisUrl));
		return SB3.ToString();
	}

	/// <summary>
	/// Same flow as D1_3_3_SQL, but the count goes through pnx.GetMdbMax and the rows are read
	/// through an OleDbConnection built from pnx.MyMDB().
	/// </summary>
	string D1_3_3_MDB(string HTM,string ThisUrl) {
		string 文章ID,N1_1,N1_3,N1_5,N1_6,N1_8,N1_9,显示,发表人,N5_TB,B1_ID,原作者,N2_1;
		StringBuilder Dc=new StringBuilder();
		StringBuilder SB3=new StringBuilder();
		SB3.Append("<form name=L method=post action='LanlaDex.aspx' onsubmit=return(ck()) >");
		int 颜色位=0;
		string SumSql="";
		string sql;
		string nFields="";
		//数据库操作
		int NF=18;
		if(pnx.GetSet("12_1_1")!=""){NF=Convert.ToInt16(pnx.GetSet("12_1_1"));}
		//记录总数sql语句
		SumSql="select count(*) as c from P_QZ_N1";
		nFields=" * from P_QZ_N1 order by N1_9 DESC,N1_ID DESC";
		//获取记录总数
		int Sum=Convert.ToInt32(pnx.GetMdbMax(SumSql));
		//取回提交的页数
		int NextPage;
		int PageStart;
		int PageEnd;
		int PageNmb;
		int PageMax;
		string p=pnx.ck("NextPage");
		string p8=pnx.ck("NextPage8");
		if(p!="") {NextPage=Convert.ToInt32(p);} else {NextPage=0;}
		if(p8!="") {NextPage=Convert.ToInt32(p8)-1;}
		//判断是否是最后一页
		if(NextPage*NF>=Sum) {NextPage=Sum/NF;}
		if(NextPage>=0) {PageEnd=(NextPage+1)*NF;} else {PageEnd=NF;  }
		PageStart=PageEnd-NF;
		PageNmb=Sum-PageStart;
		PageMax=Sum/NF;
		if(PageMax.ToString().IndexOf(".")>0){PageMax=PageMax+1; }
		if(PageNmb>NF) { PageNmb=NF; }
		if(PageNmb<=NF) { PageEnd=PageStart+PageNmb; }
		if(pnx.ck("PageEnd")=="Y"){PageEnd=Sum;PageStart=PageEnd-NF;NextPage=PageMax;}
		if(PageEnd<1) { PageEnd=1; }//返回一行，避免取出空表
		//构成sql语句
		sql="select top "+PageEnd+nFields;
		//连接数据库
		using (OleDbConnection conn = new OleDbConnection(pnx.MyMDB())){
			//执行sql
			OleDbCommand myCommand = new OleDbCommand(sql);
			myCommand.Connection=conn;
			myCommand.Connection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader();//执行读取数据
			for(int P0=0; P0<PageStart; P0++)  {dr.Read();}
			for(int P1=PageStart; P1<PageEnd; P1++)  {
				if(dr.Read()){
	//取得字段内容
	颜色位=颜色位+1;
	N5_TB=dr["N5_TB"].ToString();
	文章ID=dr["N1_ID"].ToString();
	B1_ID=dr["B1_ID"].ToString();
	发表人=Server.HtmlEncode(dr["U1_1"].ToString());
	N1_1=Server.HtmlEncode(dr["N1_1"].ToString());
	原作者=Server.HtmlEncode(dr["N1_2"].ToString());
	N1_3=Convert.ToDateTime(dr["N1_3"].ToString()).ToShortDateString().ToString(); 
	N1_5=dr["N1_5"].ToString();
	N1_6=dr["N1_6"].ToString();
	N1_8=dr["N1_8"].ToString();
	N1_9=dr["N1_9"].ToString();
	if(颜色位>2){颜色位=1;}
	Dc.Length=0;Dc.Append(HTM);
	//N1_9
	显示="";
	switch(N1_9) {//N1_9状态判断
		case "3":
			显示="<a href=LanlaDex.aspx?A=D1_3_3_6_1&N1_ID="+文章ID+"&N1_9=1>待审</a>";
			break;
		case "1":
			显示="<a href=LanlaDex.aspx?A=D1_3_3_6_1&N1_ID="+文章ID+"&N1_9=3>通过</a>";
			break;
		case "2":
			显示="无贴";
			break;
	}
	Dc.Replace("<!--状态-->",显示);
	//发表人
	Dc.Replace("<!--发表人-->",发表人);
	//对原作者 
	Dc.Replace("<!--原作者-->",原作者);
	//N1_3
	Dc.Replace("<!--日期时间-->",N1_3);
	//推荐功能
	显示="";
	if(N1_5=="2") {显示="<font color=red>荐</font>";}
	Dc.Replace("<!--推荐-->",显示);
	//对外开放
	显示="";
	switch(N1_6) {//N1_6对外开放状态判断		
		case "0":
			显示="<a href=LanlaDex.aspx?A=D1_3_3_3&N1_ID="+文章ID+"&N1_6=1><font color=red>关闭</font></a>";
			break;
		case "1":
			显示="<a href=LanlaDex.aspx?A=D1_3_3_3&N1_ID="+文章ID+"&N1_6=0>开放</a>";
			break;
	}
	Dc.Replace("<!--对外开放-->",显示);
	//文章类型
	string 标题链接="";
	switch(N1_8) {//文章类型判断
		case "1":
			显示="新闻";
			标题链接="<input type=checkbox name=SelID value='"+文章ID+"'><a href=LanlaDex.aspx?A=D1_3_3_1&N1_ID="+文章ID+"&N5_TB="+N5_TB+">"+N1_1+"</a>";
			break;
		case "2":
			显示="文章";
			标题链接="<input type=checkbox name=SelID value='"+文章ID+"'><a href=LanlaDex.aspx?A=D1_3_3_1&N1_ID="+文章ID+"&N5_TB="+N5_TB+">"+N1_1+"</a>";
			break;
		case "3":
			显示="小说";
			标题链接="<input type=checkbox name=SelID value='"+文章ID+"'><a href=LanlaDex.aspx?A=D1_3_3_1&N1_ID="+文章ID+"&N5_TB="+N5_TB+">"+N1_1+"</a>";
			break;
	}
	Dc.Replace("<!--类型-->",显示);
	Dc.Replace("<!--标题-->",标题链接);
	//删除本篇
	显示="<a href=javascript:IS(\"location.href='LanlaDex.aspx?A=D1_3_Del&N1_ID="+文章ID+"'\",'你真的确定要删除？') >删除</a>";
	Dc.Replace("<!--操作-->",显示);
	//所属类别
	N2_1=pnx.NB_Get(M1_1,B1_ID,"B1_1");
	Dc.Replace("<!--所属类别-->",N2_1);
	//输出表格散件
	SB3.Append(Dc);
				}
		}
			myCommand.Connection.Close();
			conn.Close();
		}
		SB3.Append("<input type=hidden name=A value='D2_1'>");
		SB3.Append("<table width=100%>");
		SB3.Append("<tr><td>");
		SB3.Append("<input type=checkbox name=All onclick=SelAll()>全选&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("</td><td align=right>");
		SB3.Append("<input type=radio name=Sel value=1>推荐&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("<input type=radio name=Sel value=2>取消推荐&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("<input type=radio name=Sel value=3>生成HTML&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("<input type=radio name=Sel value=7>重新生成HTML&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("<input type=radio name=Sel value=4>关闭&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("<input type=radio name=Sel value=5>开放&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("<input type=radio name=Sel value=6>删除&nbsp;&nbsp;&nbsp;&nbsp;");
		SB3.Append("<input type=submit value=' 执 行 '>");
		SB3.Append("</td></tr>");
		SB3.Append("</table>");
		SB3.Append("</form>");
		SB3.Append(pnx.PageEnd(M1_1,"2",Sum,NF,PageMax,NextPage,ThisUrl));
		return SB3.ToString();
	}

	void D1_3_3_1() {
		// The user must be logged in (User_HY not "N"); otherwise the user is sent to the login
		// action through pnx.GoTo.
		if(pnx.User_HY(LoginName,"")=="N") {pnx.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");}
		string Power=pnx.User_Power(LoginName,"A5","6");
		// Without the A5/6 permission the browser gets an alert and a history back, and
		// Response.End stops the page.
		if(Power=="N"){
			Response.Write("<script>alert('权限不足！');window.history.go(-1)</script>");
			Response.End();
		}
		pnx.JsCk();pnx.JsIs();
		String Sql;
		//接收参数
		string N1_ID=pnx.ckw2("N1_ID");
		// N1_ID and N5_TB are later concatenated into SQL text and a table name. For that reason
		// N1_ID is forced to digits only (else "0") and N5_TB to letters, digits and underscores
		// (else empty).
		if(N1_ID==null||!Regex.IsMatch(N1_ID,"^[0-9]+$")){N1_ID="0";}
		//获取参数
		string N5_TB=pnx.ckw2("N5_TB");
		if(N5_TB==null||!Regex.IsMatch(N5_TB,"^[A-Za-z0-9_]*$")){N5_TB="";}
		// The record's N1_3 date is fetched here because D1_3_3_1_SQL builds the static-file
		// folder from it.
		Sql="select N1_3 from P_QZ_N1 where N1_ID="+N1_ID;
		string N1_3=pnx.GetDB(Sql,"N1_3");
		string ThisUrl="D1_3_3_1&N1_ID="+N1_ID+"&N5_TB="+N5_TB;
		//打开BODY部分地模版
		StringBuilder mystr=new StringBuilder();
		mystr.Append(web_head("17"));
		mystr.Append(pnx.ReadMB(M1_1,"17","M1_5"));
		//版块公用部分
		mystr.Replace("<!--区公用代码-->",MB_Menu);
		//标题列表部分区域Replace
		Regex re = new Regex("<!--标题列表-->");
		// The template must contain the <!--标题列表--> marker at least twice. The text between the
		// first two copies becomes the row template in sArray[1], and a missing second marker
		// makes sArray[2] throw IndexOutOfRangeException.
		String[] sArray=re.Split(mystr.ToString());
		mystr.Length=0;
		mystr.Append(sArray[0]);
		mystr.Append(D1_3_3_1_List(N1_ID,N1_3,N5_TB,sArray[1].ToString(),ThisUrl));
		mystr.Append(sArray[2]);
		//最后，加载版权
		mystr.Append(web_end());
		//页面返回
		Response.Write(mystr);
	}

	string D1_3_3_1_List(string N1_ID,string N1_3,string N5_TB,string HTM,string ThisUrl) {
		string ListSTR="";
		// Only SelSQL "0" produces rows; for "1" or any other value the list part is an empty
		// string.
		switch(pnx.SelSQL()){
			case "0": 
		ListSTR=D1_3_3_1_SQL(N1_ID,N1_3,N5_TB,HTM,ThisUrl);
				break;
			case "1": 
				break;
		}
		return ListSTR;
	}

	/// <summary>
	/// Lists the rows of P_QZ_N5_&lt;N5_TB&gt; that belong to N1_ID, each with status, static-file,
	/// generate, title and delete links, and ends with the pager.
	/// </summary>
	string D1_3_3_1_SQL(string N1_ID,string N1_3,string N5_TB,string HTM,string ThisUrl) {
		string 文章ID,N5_1,N5_2,N5_3,WenZhang,N5_6,N1_8,BuFen,显示,标题内容,UserID,三级类别,三级类别ID,文章标题;
		string sql;
		StringBuilder Dc=new StringBuilder();
		StringBuilder SB5=new StringBuilder();
		DateTime datetime=Convert.ToDateTime(N1_3);
		//静态文件路径
		string HTM路径="news/"+datetime.Year+"_"+datetime.Month+"/"+N5_TB+"_";
		String[] B1_Str;
		//获取文章类型与标题
		B1_Str=new string[2];
		B1_Str[0]="";B1_Str[1]="";
		sql="select N1_8,N1_1 from P_QZ_N1 where N1_ID="+N1_ID;
		// GetDB2 fills B1_Str in the order of the listed fields: [0]=N1_8 and [1]=N1_1. The same
		// array is reused later for the per-row P_QZ_N2 lookups.
		pnx.GetDB2(sql,"N1_8,N1_1",ref B1_Str);
		N1_8=B1_Str[0].ToString();
		文章标题=B1_Str[1].ToString();
		int 颜色位=0;
		BuFen="";
		WenZhang="";
		//数据库操作
		int NF=18;
		if(pnx.GetSet("12_1_1")!=""){NF=Convert.ToInt16(pnx.GetSet("12_1_1"));}
		
		// For type 3 records the rows are joined to P_QZ_N2 so that only rows with a matching
		// N2_ID are counted and listed.
		if(N1_8=="3"){
		//记录总数sql语句
		BuFen="select count(N5_ID) as c from P_QZ_N5_"+N5_TB+",P_QZ_N2 where P_QZ_N5_"+N5_TB+".N1_ID="+N1_ID+" and P_QZ_N2.N2_ID=P_QZ_N5_"+N5_TB+".N2_ID";
		WenZhang=" N5_ID,N5_1,N5_2,N5_3,N5_6,N2_1,U1_1,P_QZ_N5_"+N5_TB+".N2_ID from P_QZ_N5_"+N5_TB+",P_QZ_N2 where P_QZ_N5_"+N5_TB+".N1_ID="+N1_ID+" and P_QZ_N2.N2_ID=P_QZ_N5_"+N5_TB+".N2_ID order by N5_3 DESC,N5_ID DESC";
		}else{
		//记录总数sql语句
		BuFen="select count(N5_ID) as c from P_QZ_N5_"+N5_TB+" where N1_ID="+N1_ID;
		WenZhang=" N5_ID,N5_1,N5_2,N5_3,N5_6,U1_1,N2_ID from P_QZ_N5_"+N5_TB+" where N1_ID="+N1_ID+" order by N5_3 DESC,N5_ID DESC";
		}
		//获取记录总数
		int Sum=Convert.ToInt32(pnx.GetSqlMax(BuFen));
		//取回提交的页数
		int NextPage;
		int PageStart;
		int PageEnd;
		int PageNmb;
		int PageMax;
		string p=pnx.ck("NextPage");
		string p8=pnx.ck("NextPage8");
		if(p!="") {NextPage=Convert.ToInt32(p);} else {NextPage=0;}
		if(p8!="") {NextPage=Convert.ToInt32(p8)-1;}
		//判断是否是最后一页
		if(NextPage*NF>=Sum) {NextPage=Sum/NF;}
		if(NextPage>=0) {PageEnd=(NextPage+1)*NF;} else {PageEnd=NF;  }
		PageStart=PageEnd-NF;
		PageNmb=Sum-PageStart;
		PageMax=Sum/NF;
		if(PageMax.ToString().IndexOf(".")>0){PageMax=PageMax+1; }
		if(PageNmb>NF) { PageNmb=NF; }
		if(PageNmb<=NF) { PageEnd=PageStart+PageNmb; }
		if(pnx.ck("PageEnd")=="Y"){PageEnd=Sum;PageStart=PageEnd-NF;NextPage=PageMax;}
		if(PageEnd<1) { PageEnd=1; }//返回一行，避免取出空表
		//构成sql语句
		sql="select top "+PageEnd+WenZhang;
		//连接数据库
		using (SqlConnection conn = new SqlConnection(pnx.MySQL())){
			//执行sql
			SqlCommand myCommand = new SqlCommand(sql);
			myCommand.Connection=conn;
			myCommand.Connection.Open();
			SqlDataReader dr = myCommand.ExecuteReader();//执行读取数据
			for(int P0=0; P0<PageStart; P0++)  {dr.Read();}
			for(int P1=PageStart; P1<PageEnd; P1++)  {
				if(dr.Read()){
	//取得字段内容
	颜色位=颜色位+1;
	// From here on WenZhang holds the row's N2_ID; the select text it held before was already used
	// at the top of the loop.
	WenZhang=dr["N2_ID"].ToString();
	文章ID=dr["N5_ID"].ToString();
	UserID=dr["U1_1"].ToString();
	N5_1=dr["N5_1"].ToString();
	N5_2=dr["N5_2"].ToString();
	N5_3=dr["N5_3"].ToString(); 
	N5_6=dr["N5_6"].ToString();
		if(N1_8=="3"){
			// For type 3 the category name and SubID are read per row. When N2_ID is not "0", the
			// text Get_N2_1 returns for SubID is placed in front, joined with " > ".
			BuFen="select SubID,N2_1 from P_QZ_N2 where N2_ID="+WenZhang+"";
			pnx.GetDB2(BuFen,"SubID,N2_1",ref B1_Str);
			三级类别ID=B1_Str[0].ToString();
			三级类别=B1_Str[1].ToString();
			if(WenZhang!="0"){三级类别=Get_N2_1(三级类别ID)+" > "+三级类别;}
		}else{
			三级类别="";
		}
	if(颜色位>2){颜色位=1;}
	Dc.Length=0;Dc.Append(HTM);
	//N5_3
	显示="";
	// The state links pass the value to set through D1_3_3_4: 0 links to 1, 1 links to 0, and 5
	// links to 1. Any other state leaves the marker empty.
	switch(N5_3) {//N5_3状态判断
		case "0": 
			显示="<a href=LanlaDex.aspx?A=D1_3_3_4&N1_ID="+N1_ID+"&N5_ID="+文章ID+"&N5_TB="+N5_TB+"&N5_3=1>废弃</a>"; 
			break;
		case "1": 
			显示="<a href=LanlaDex.aspx?A=D1_3_3_4&N1_ID="+N1_ID+"&N5_ID="+文章ID+"&N5_TB="+N5_TB+"&N5_3=0>通过</a>";
			break;
		case "5": 
			显示="<a href=LanlaDex.aspx?A=D1_3_3_4&N1_ID="+N1_ID+"&N5_ID="+文章ID+"&N5_TB="+N5_TB+"&N5_3=1>待审</a>";
			break;
	}
	Dc.Replace("<!--状态-->",显示);
	//N5_6
	显示="无";
	// The browse link appears only when the file flag N5_6 is 1 and the row is approved (N5_3
	// "1"). A flagged but unapproved row shows nothing, and any other flag shows "无".
	switch(N5_6) {//N5_6文件是否存在判断
		case "0": 显示="无"; break;
		case "1": 
			显示="";
			if(N5_3=="1") {显示="<a href="+HTM路径+文章ID+".htm target=_blank>浏览</a>";}
			break;
	}
	Dc.Replace("<!--HTM文件-->",显示);
	//生成HTM
	显示="";
	// The generate link is offered only for rows with N5_3 equal to "1".
	if(N5_3=="1") {显示="<a href=LanlaDex.aspx?A=D1_3_3_5&N1_ID="+N1_ID+"&N5_ID="+文章ID+"&N5_TB="+N5_TB+">生成</a>";}
	Dc.Replace("<!--生成HTM-->",显示);
	//发表人
	Dc.Replace("<!--发表人-->",Server.HtmlEncode(UserID));
	//N5_2
	Dc.Replace("<!--日期时间-->",N5_2);
	//标题
	if(三级类别==""){
	if(N5_1!=""){
		标题内容=文章标题+" > "+N5_1;
	}else{
		标题内容=文章标题;
	}
	}else if(N5_1!=""){
		标题内容=文章标题+" > "+三级类别+" > "+N5_1;
	}else{
		标题内容=文章标题+" > "+三级类别;
	}
	// The same title is URL-encoded for the BT parameter and HTML-encoded for the link text.
	显示="<a href=LanlaDex.aspx?A=D1_3_3_2&N5_ID="+文章ID+"&N5_TB="+N5_TB+"&BT="+Server.UrlEncode(标题内容)+" target=_blank>"+Server.HtmlEncode(标题内容)+"</a>";
	Dc.Replace("<!--标题-->",显示);
	//删除本篇
	//判断是否是用户删除
	显示="";
	// The delete link is shown only when the row's U1_1 equals the logged-in name, compared
	// exactly.
	if(LoginName==UserID) {
	显示="<a href=javascript:IS(\"location.href='LanlaDex.aspx?A=D1_3_3_Del&N1_ID="+N1_ID+"&N5_ID="+文章ID+"&N5_TB="+N5_TB+"'\",'你真的确定要删除？') >删除</a>";
	}
	
	Dc.Replace("<!--操作-->",显示);
	//输出表格散件
	SB5.Append(Dc);
				}
		}
			myCommand.Connection.Close();
			conn.Close();
		}
		// The pager is appended straight after the rows; this list opens no form of its own.
		SB5.Append(pnx.PageEnd(M1_1,"2",Sum,NF,PageMax,NextPage,ThisUrl));
		return SB5.ToString();
	}
}
}

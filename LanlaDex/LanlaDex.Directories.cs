/*
 * Admin handlers for the directory rows in P_QZ_N2 that group an article's sections, plus lists of
 * recent articles. Each handler normalises ids with SqlNum and then looks up the owning article in
 * P_QZ_N1. The article gives its section-table suffix N5_TB and its owner U1_1, and the owner is
 * compared with LoginName before any write. Save handlers write with WriteDB and then redirect
 * through GoTo to the D1_3_5 list of the article. Form handlers fill page templates by replacing
 * comment markers. The directory tree and the article lists branch on SelSQL, with "0" for SQL
 * Server and "1" for Access.
 */
namespace LanlaDex
{
using System;
using System.Data.OleDb;
using System.Globalization;
using System.Data.SqlClient;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using AspxOS_Tools;
using System.Text.RegularExpressions;

public partial class LanlaDex:Page
	{

	/*
		添加子目录
	*/
	private void D1_3_5_4(String N2_ID)
		{
		String sql,M_3,M_4,N1_1,N5_TB,U1_1,B1_ID;
		// SqlNum throws on anything that is not an integer, so a bad id ends the request before
		// any query runs.
		N2_ID=SqlNum(N2_ID);
		StringBuilder sb=new StringBuilder();
		pnx.JsCk();
		pnx.JsCo();
		//读取目录信息
		String[] Arr=new String[12];
		for(int i=0;i<12;i++)
			{
			Arr[i]="";
			}
		sql="select N1_ID,N2_1 from P_QZ_N2 where N2_ID="+N2_ID;
		// The directory's N1_ID and name are copied out of Arr first, because the next GetDB2
		// overwrites the same slots.
		pnx.GetDB2(sql,"N1_ID,N2_1",ref Arr);
		M_4=Arr[0];
		M_3=Arr[1];
		//读取文章信息
		sql="select * from P_QZ_N1 where N1_ID="+M_4;
		// The indexes follow the column list, so N5_TB is at 0, N1_1 at 1, B1_ID at 10 and U1_1 at
		// 11.
		pnx.GetDB2(sql,"N5_TB,N1_1,N1_2,N1_3,N1_4,N1_5,N1_6,N1_7,N1_8,N1_9,B1_ID,U1_1",ref Arr);
		N5_TB=Arr[0];
		N1_1=Arr[1];
		B1_ID=Arr[10];
		U1_1=Arr[11];
		//判断该目录是否已有内容

		sql="select N5_ID from P_QZ_N5_"+N5_TB+" where N2_ID="+N2_ID;
		// A directory that already holds sections in P_QZ_N5_<N5_TB> may not get subdirectories.
		// Response.End stops the page after the alert.
		if(pnx.CkDB(sql)=="Y")
			{
			Response.Write("<script>alert('不能在本身已有文章内容的情况下建子目录!');window.history.go(-1)</script>");
			Response.End();
			}


		// The client ck() script checks the N2_1 name and the numeric N2_3 order in form L. It
		// selects the failing field and cancels the submit.
		Response.Write("<script>function ck()");
		Response.Write("{");
		Response.Write("if(CkTxt2(document.L.N2_1.value,'目录名称')==0) {document.L.N2_1.select(); return false;}");
		Response.Write("if(CkNum(document.L.N2_3.value,'目录排序')==0) {document.L.N2_3.select(); return false;}");
		Response.Write("}</script>");
		//写入文章HTML头部
		sb.Append(web_head("11"));
		//写入后台导航条
		sb.Append(pnx.ReadMB(M1_1,"11","M1_5"));
		//写入选项
		sb.Replace("<!--区公用代码-->",MB_Menu);
		// The category name comes from NB_Get with the article's B1_ID. Both the 类别编号 and 类别号
		// markers receive the raw id.
		sb.Replace("<!--本类名称-->",pnx.NB_Get(M1_1,B1_ID,"B1_1"));
		sb.Replace("<!--类别编号-->",B1_ID);

		// The directory shown as parent is the one the new subdirectory will be created under. Its
		// id fills the 目录编号 marker.
		sb.Replace("<!--上级目录-->",M_3);
		sb.Replace("<!--标题-->",N1_1);
		sb.Replace("<!--目录编号-->",N2_ID);
		sb.Replace("<!--标题编号-->",M_4);
		sb.Replace("<!--类别号-->",B1_ID);

		//写入文章HTML尾部
		sb.Append(web_end());

		Response.Write(sb);
		}

	/*
		保存子目录
	*/
	private void D1_3_5_5()
		{
		String sql,N1_ID,M_4,M_1,M_3;
		// The posted N2_ID is the parent that becomes SubID of the new row, and 0 means top level.
		String N2_ID=SqlNum(pnx.cfw2("N2_ID"));
		N1_ID=SqlNum(pnx.cfw2("N1_ID"));
		M_1=pnx.cfw2("N2_1");
		M_3=SqlNum(pnx.cfw2("N2_3"));

		//读取文章模板号

		sql="select N5_TB from P_QZ_N1 where N1_ID="+N1_ID;
		M_4=pnx.GetDB(sql,"N5_TB");

		//判断该目录是否有文章

		sql="select N5_ID from P_QZ_N5_"+M_4+" where N2_ID="+N2_ID;
		// The same section check as on the form is repeated here, because the form's data may be
		// changed before posting.
		if(pnx.CkDB(sql)=="Y")
			{
			Response.Write("<script>alert('不能在本身已有文章内容的情况下建子目录!');window.history.go(-1)</script>");
			Response.End();
			}

		//检查权限

		sql="select U1_1 from P_QZ_N1 where N1_ID="+N1_ID;
		String U1_1=pnx.GetDB(sql,"U1_1");
		// Only the article's owner may add directories.
		if(U1_1!=LoginName)
			{
			pnx.GoTo("LanlaDex.aspx?A=D1_3_5&N1_ID="+N1_ID,"权限不足！");
			}
		sql="select N2_ID from P_QZ_N2 where N2_ID="+N2_ID+" and N1_ID="+N1_ID;
		// A non-zero parent must belong to the same article. This stops a directory being attached
		// under another article's tree.
		if(N2_ID!="0" && pnx.CkDB(sql)=="N")
			{
			pnx.GoTo("LanlaDex.aspx?A=D1_3_5&N1_ID="+N1_ID,"权限不足！");
			}
		// N2_2 stores DateTime.Now formatted in the server's culture. SubID links the new row to
		// its parent.
		sql="insert into P_QZ_N2(N1_ID,N2_1,N2_2,N2_3,SubID) values("+N1_ID+",'"+SqlQuote(M_1)+"','"+System.DateTime.Now+"',"+M_3+","+N2_ID+")";
		pnx.WriteDB(sql);
		pnx.GoTo("LanlaDex.aspx?A=D1_3_5&N1_ID="+N1_ID);
		}

	/*
		修改目录
	*/
	private void D1_3_5_6(String N2_ID)
		{
		String sql,M_A,M_3,M_1,M_3T,N5_TB,N1_1,U1_1,B1_ID,s;
		N2_ID=SqlNum(N2_ID);
		StringBuilder sb=new StringBuilder();
		pnx.JsCk();
		pnx.JsCo();
		//读取目录信息
		String[] Arr=new String[12];
		for(int i=0;i<12;i++)
			{
			Arr[i]="";
			}
		sql="select N1_ID,N2_1,SubID,N2_3 from P_QZ_N2 where N2_ID="+N2_ID;
		// SubID is the parent id. It is used next to look up the parent's name for display.
		pnx.GetDB2(sql,"N1_ID,N2_1,SubID,N2_3",ref Arr);
		s=Arr[0];
		M_1=Arr[1];
		M_A=Arr[2];
		M_3=Arr[3];

		sql="select N2_1 from P_QZ_N2 where N2_ID="+M_A;
		// GetDB returns an empty string when no row has that id, which leaves the parent field
		// blank.
		M_3T=pnx.GetDB(sql,"N2_1");

		//读取文章信息
		sql="select * from P_QZ_N1 where N1_ID="+s;
		// Arr is reused for the article lookup, so the directory values were copied out above.
		pnx.GetDB2(sql,"N5_TB,N1_1,N1_2,N1_3,N1_4,N1_5,N1_6,N1_7,N1_8,N1_9,B1_ID,U1_1",ref Arr);
		N5_TB=Arr[0];
		N1_1=Arr[1];
		B1_ID=Arr[10];
		U1_1=Arr[11];


		Response.Write("<script>function ck()");
		Response.Write("{");
		Response.Write("if(CkTxt2(document.L.N2_1.value,'目录名称')==0) {document.L.N2_1.select(); return false;}");
		Response.Write("if(CkNum(document.L.N2_3.value,'目录排序')==0) {document.L.N2_3.select(); return false;}");
		Response.Write("}</script>");

		sb.Append(web_head("12"));
		sb.Append(pnx.ReadMB(M1_1,"12","M1_5"));

		sb.Replace("<!--区公用代码-->",MB_Menu);
		sb.Replace("<!--本类名称-->",pnx.NB_Get(M1_1,B1_ID,"B1_1"));
		sb.Replace("<!--类别编号-->",B1_ID);

		sb.Replace("<!--上级目录-->",M_3T);
		sb.Replace("<!--目录名称-->",M_1);
		// The 目录排队 marker receives the N2_3 sort value, which lists sort descending on.
		sb.Replace("<!--目录排队-->",M_3);
		sb.Replace("<!--标题-->",N1_1);
		sb.Replace("<!--目录编号-->",N2_ID);
		sb.Replace("<!--标题编号-->",s);
		sb.Replace("<!--类别号-->",B1_ID);

		sb.Append(web_end());
		Response.Write(sb);
		}

	/*
		保存修改
	*/
	private void D1_3_5_7()
		{
		String sql;
		String N1_ID=SqlNum(pnx.cfw2("N1_ID"));
		String N2_ID=SqlNum(pnx.cfw2("N2_ID"));
		String N2_1=pnx.cfw2("N2_1");
		String N2_3=SqlNum(pnx.cfw2("N2_3"));
		// The owner is found through the stored directory row rather than the posted N1_ID. The
		// check therefore follows the directory actually being updated.
		sql="select U1_1 from P_QZ_N1 where N1_ID=(select N1_ID from P_QZ_N2 where N2_ID="+N2_ID+")";
		String U1_1=pnx.GetDB(sql,"U1_1");
		if(U1_1!=LoginName)
			{
			pnx.GoTo("LanlaDex.aspx?A=D1_3_5&N1_ID="+N1_ID,"权限不足！");
			}
		// N2_1 and N2_3 are updated. SubID is changed only by the move handler.
		sql="update P_QZ_N2 set N2_1='"+SqlQuote(N2_1)+"',N2_3="+N2_3+" where N2_ID="+N2_ID;
		pnx.WriteDB(sql);
		pnx.GoTo("LanlaDex.aspx?A=D1_3_5&N1_ID="+N1_ID);
		}

	/// <summary>
	/// Null becomes an empty string, and each single quote is doubled for a SQL literal.
	/// </summary>
	private static String SqlQuote(String s)
		{
		if(s==null)
			{
			return "";
			}
		return s.Replace("'","''");
		}

	/// <summary>
	/// Parsing with NumberStyles.Integer and the invariant culture allows surrounding spaces and a
	/// sign, so " +007 " becomes "7". An empty or non-numeric string throws FormatException, a
	/// value beyond Int64 throws OverflowException, and null throws ArgumentNullException.
	/// </summary>
	private static String SqlNum(String s)
		{
		return Int64.Parse(s,NumberStyles.Integer,CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
		}

//目录删除

	private void D1_3_5_8(String N2_ID)
		{
		String sql,N1_ID,U1_1;
		N2_ID=SqlNum(N2_ID);
		sql="select N1_ID from P_QZ_N2 where N2_ID="+N2_ID;
		N1_ID=pnx.GetDB(sql,"N1_ID");

		//检查权限

		sql="select U1_1 from P_QZ_N1 where N1_ID="+N1_ID;
		U1_1=pnx.GetDB(sql,"U1_1");
		if(U1_1!=LoginName)
			{
			pnx.GoTo("LanlaDex.aspx?A=D1_3_5&N1_ID="+N1_ID,"权限不足！");
			}
		// A directory is deleted only when no row names it as SubID. Otherwise the user is sent
		// back with an error and nothing changes.
		sql="select * from P_QZ_N2 where SubID="+N2_ID;
		if(pnx.CkDB(sql)=="N")
			{
			sql="delete from P_QZ_N2 where N2_ID="+N2_ID;
			pnx.WriteDB(sql);
			pnx.GoTo("LanlaDex.aspx?A=D1_3_5&N1_ID="+N1_ID);
			}
		else
			{
			pnx.GoTo("LanlaDex.aspx?A=D1_3_5&N1_ID="+N1_ID,"还有子目录！删除失败！");
			}

		}
   /*
		目录列表
	*/
	private void D1_3_5_9(String N2_ID)
		{
		String sql,N1_ID,B1_ID,HTM;
		// This N2_ID is the directory being moved, and it fills the 被移编号 marker. The tree below
		// lets the user pick its new parent.
		N2_ID=SqlNum(N2_ID);
		sql="select N1_ID from P_QZ_N2 where N2_ID="+N2_ID;
		N1_ID=pnx.GetDB(sql,"N1_ID");
		StringBuilder sb=new StringBuilder();
		String[] Arr=new String[2];
		int i;
		for(i=0;i<2;i++)
			{
			Arr[i]="";
			}
		//读取文章信息
		sql="select B1_ID,N1_1 from P_QZ_N1 where N1_ID="+N1_ID;
		pnx.GetDB2(sql,"B1_ID,N1_1",ref Arr);
		B1_ID=Arr[0];
		String N1_1=Arr[1];
		pnx.JsCo();
		pnx.JsCk();
		//收缩全局变量
		Response.Write("<script>function X(j){x='if('+j+'.style.display==\"none\"){'+j+'.style.display=\"\";document.images.P'+j+'.src=\"admin/img/line_0.gif\";}else{'+j+'.style.display=\"none\";document.images.P'+j+'.src=\"admin/img/line_2.gif\";}';eval(x);}</script>");
		Response.Write("<script>");
		// Ck2 counts the checked N2_ID inputs in form Reg and blocks the submit when there are
		// none.
		Response.Write("function Ck2()");
		Response.Write("{");
		Response.Write("n=Reg.elements.length;S=0;");
		Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='N2_ID'){if(Reg.elements[i].checked==true){S++;}}}");
		Response.Write("if(S<1){alert('请选择目录！');return false;}");
		Response.Write("}");
		Response.Write("</script>");
		//载入模板
		sb.Append(web_head("13"));
		//写入后台导航条
		sb.Append(pnx.ReadMB(M1_1,"13","M1_5"));
		//替换相关代码
		sb.Replace("<!--区公用代码-->",MB_Menu);
		sb.Replace("<!--类别编号-->",B1_ID);
		sb.Replace("<!--本类名称-->",pnx.NB_Get(M1_1,B1_ID,"B1_1"));
		sb.Replace("<!--标题-->",N1_1);
		sb.Replace("<!--被移编号-->",N2_ID);
		sb.Replace("<!--类别号-->",B1_ID);
		//目录代码替换
		Regex regex;
		String[] Arr2;
		regex=new Regex("<!--目录列表-->");
		// The template must contain the list marker exactly twice. Arr2[1] is the row template,
		// and a missing third part makes Arr2[2] throw.
		Arr2=regex.Split(sb.ToString());
		sb.Length=0;
		//写入源文件
		sb.Append(Arr2[0]);
		//读取目录列表模板
		HTM=Arr2[1];
		//写入目录代码
		switch (pnx.SelSQL())
			{
			case "0":
				sb.Append(D1_3_5_9_SQL(N1_ID,HTM));
				break;
			case "1":
				sb.Append(D1_3_5_9_MDB(N1_ID,HTM));
				break;
			}
		//写入源文件底部
		sb.Append(Arr2[2]);
		//写入尾部
		sb.Append(web_end());
		Response.Write(sb);
		}
	private String D1_3_5_9_SQL(String N1_ID,String HTM)
		{
		String sql,N2_ID,N2_1,N2_2,N2_3,N2_4;
		StringBuilder sb=new StringBuilder();
		StringBuilder sbb=new StringBuilder();
		// Only top-level directories (SubID=0) of the article are read here, highest N2_3 first
		// and then by id.
		sql="select * from P_QZ_N2 where SubID=0 and N1_ID="+N1_ID+" order by N2_3 DESC,N2_ID";
		String[] Arr=new String[5];
		for(int i=0;i<5;i++)
			{
			Arr[i]="";
			}
		SqlConnection Cn;
		Cn=new SqlConnection(pnx.MySQL());
 		try
 			{
 			SqlCommand Cmd;
			Cmd= new SqlCommand(sql);
			Cmd.Connection=Cn;
			Cmd.Connection.Open();
			SqlDataReader Dr;
 			Dr=Cmd.ExecuteReader();
 			while(Dr.Read())
 				{
 				N2_ID=Dr["N2_ID"].ToString();
 				N2_1=Dr["N2_1"].ToString();
 				N2_2=Dr["N2_2"].ToString();
 				N2_3=Dr["N2_3"].ToString();
 				//目录主体
 				sb.Append(HTM);
 				sb.Replace("<!--目录编号-->",N2_ID);
 				sb.Replace("<!--目录名称-->",N2_1);
 				sb.Replace("<!--目录排队-->",N2_3);
 				sb.Replace("<!--目录时间-->",N2_2);
 				//目录状态
 				N2_4="";
 				// One extra query per row checks for children. A parent row gets a clickable image
 				// PT<N2_ID> that toggles div T<N2_ID>, and a leaf row gets a static image.
 				sql="select * from P_QZ_N2 where SubID="+N2_ID;
 				if(pnx.CkDB(sql)=="Y")
 					{
 					N2_4="<img ID=PT"+N2_ID+" align=absmiddle src=admin/img/line_2.gif onclick=X('T"+N2_ID+"')>";
 					}
 				else
 					{
 					N2_4="<img align=absmiddle src=admin/img/line_0.gif >";
 					}
 				sb.Replace("<!--目录状态-->",N2_4);
 				//调用二级目录
 				sbb.Append(sb);
 				sb.Length=0;
 				// The children are rendered inside a hidden div whose id matches the X('T…')
 				// toggle. The indent starts at 0.
 				sbb.Append("<div ID=T"+N2_ID+" class=nb_tr onMouseover=this.className='zt_1' onMouseout=this.className='nb_tr' style=display:none>");
 				sbb.Append(D1_3_5_1_Sub_SQL(N1_ID,N2_ID,0,HTM));
 				sbb.Append("</div>");
 				}
 				Cmd.Connection.Close();
 			Cn.Close();
 			}
 		finally
 			{
 			if(Cn!=null)
 				{
 				Cn.Dispose();
 				}
 			}
 		return sbb.ToString();
 		}
	private String D1_3_5_9_MDB(String N1_ID,String HTM)
		{
		String sql,N2_ID,N2_1,N2_2,N2_3,N2_4;
		StringBuilder sb=new StringBuilder();
		StringBuilder sbb=new StringBuilder();
		// This Access version builds the same top-level tree through OleDb.
		sql="select * from P_QZ_N2 where SubID=0 and N1_ID="+N1_ID+" order by N2_3 DESC,N2_ID";
		String[] Arr=new String[5];
		for(int i=0;i<5;i++)
			{
			Arr[i]="";
			}
		OleDbConnection Cn;
		Cn=new OleDbConnection(pnx.MyMDB());
 		try
 			{
 			OleDbCommand Cmd;
			Cmd= new OleDbCommand(sql);
			Cmd.Connection=Cn;
			Cmd.Connection.Open();
 			OleDbDataReader Dr;
 			Dr=Cmd.ExecuteReader();
 			while(Dr.Read())
 				{
 				N2_ID=Dr["N2_ID"].ToString();
 				N2_1=Dr["N2_1"].ToString();
 				N2_2=Dr["N2_2"].ToString();
 				N2_3=Dr["N2_3"].ToString();
 				//目录主体
 				sb.Append(HTM);
 				sb.Replace("<!--目录编号-->",N2_ID);
 				sb.Replace("<!--目录名称-->",N2_1);
 				sb.Replace("<!--目录排队-->",N2_3);
 				sb.Replace("<!--目录时间-->",N2_2);
 				//目录状态
 				N2_4="";
 				sql="select * from P_QZ_N2 where SubID="+N2_ID;
 				if(pnx.CkDB(sql)=="Y")
 					{
 					N2_4="<img ID=PT"+N2_ID+" align=absmiddle src=admin/img/line_2.gif onclick=X('T"+N2_ID+"')>";
 					}
 				else
 					{
 					N2_4="<img align=absmiddle src=admin/img/line_0.gif >";
 					}
 				sb.Replace("<!--目录状态-->",N2_4);
 				//调用二级目录
 				sbb.Append(sb);
 				sb.Length=0;
 				sbb.Append("<div ID=T"+N2_ID+" class=nb_tr onMouseover=this.className='zt_1' onMouseout=this.className='nb_tr' style=display:none>");
 				sbb.Append(D1_3_5_1_Sub_MDB(N1_ID,N2_ID,0,HTM));
 				sbb.Append("</div>");
 				}
 				Cmd.Connection.Close();
			Cn.Close();
 			}
 		finally
 			{
 			if(Cn!=null)
 				{
 				Cn.Dispose();
 				}
 			}
  		return sbb.ToString();
		}
	private String D1_3_5_9_Sub_SQL(String N1_ID,String N2_ID,int W,String HTM)
		{
		StringBuilder sb=new StringBuilder();
		StringBuilder sbb=new StringBuilder();
		String N2_1,N2_2,N2_3,N2_4;
		// Only the direct children of N2_ID are read here. The deeper levels come from the nested
		// call below.
		String sql="select * from P_QZ_N2 where SubID="+N2_ID+" order by N2_3 DESC,N2_ID";
		OleDbConnection Cn;
		Cn=new OleDbConnection(pnx.MyMDB());
		int i=0;
		try
 			{
 			OleDbCommand Cmd;
			Cmd= new OleDbCommand(sql);
			Cmd.Connection=Cn;
			Cmd.Connection.Open();
 			OleDbDataReader Dr;
 			Dr=Cmd.ExecuteReader();
 			while(Dr.Read())
 				{
 				// W is raised by 16 at the start of each row's pass, because i is cleared again at
 				// the end of the pass. The current W sets the width of the spacer image and is
 				// passed to the nested call.
 				if(i<1)
 					{
 					W=W+16;
 					i++;
 					}
 				N2_ID=Dr["N2_ID"].ToString();
 				N2_1=Dr["N2_1"].ToString();
 				N2_2=Dr["N2_2"].ToString();
 				N2_3=Dr["N2_3"].ToString();
 				sb.Append(HTM);
 				sb.Replace("<!--目录编号-->",N2_ID);
 				sb.Replace("<!--目录名称-->",N2_1);
 				sb.Replace("<!--目录排队-->",N2_3);
 				sb.Replace("<!--目录时间-->",N2_2);

				//目录状态
 				N2_4="";
 				sql="select * from P_QZ_N2 where SubID="+N2_ID;
 				if(pnx.CkDB(sql)=="Y")
 					{
 					// The transparent spacer of width W pixels indents the status image so that
 					// deeper rows sit further right.
 					N2_4="<img src=admin/img/temp.gif width="+W+" height=1><img ID=PT"+N2_ID+" align=absmiddle src=admin/img/line_2.gif onclick=X('T"+N2_ID+"')>";
 					}
 				else
 					{
 					N2_4="<img src=admin/img/temp.gif width="+W+" height=1><img align=absmiddle src=admin/img/line_0.gif >";
 					}
 				sb.Replace("<!--目录状态-->",N2_4);

 				sbb.Append(sb);
 				sb.Length=0;
 				sbb.Append("<div ID=T"+N2_ID+" class=nb_tr onMouseover=this.className='zt_1' onMouseout=this.className='nb_tr' style=display:none>");
 				sbb.Append(D1_3_5_1_Sub_SQL(N1_ID,N2_ID,W,HTM));
 				sbb.Append("</div>");
 				i=0;
 				}
 				Cmd.Connection.Close();
 			Cn.Close();
 			}
 		finally
 			{
 			if(Cn!=null)
 				{
 				Cn.Dispose();
 				}
 			}
  		return sbb.ToString();
		}
	private String D1_3_5_9_Sub_MDB(String N1_ID,String N2_ID,int W,String HTM)
		{
		StringBuilder sb=new StringBuilder();
		StringBuilder sbb=new StringBuilder();
		String N2_1,N2_2,N2_3,N2_4;
		// This Access version has the same structure and builds the same indented rows.
		String sql="select * from P_QZ_N2 where SubID="+N2_ID+" order by N2_3 DESC,N2_ID";
		OleDbConnection Cn;
		Cn=new OleDbConnection(pnx.MyMDB());
		int i=0;
		try
			{
			OleDbCommand Cmd;
			Cmd= new OleDbCommand(sql);
			Cmd.Connection=Cn;
			Cmd.Connection.Open();
			OleDbDataReader Dr;
 			Dr=Cmd.ExecuteReader();
 			while(Dr.Read())
 				{
 				if(i<1)
 					{
 					W=W+16;
 					i++;
 					}
 				N2_ID=Dr["N2_ID"].ToString();
 				N2_1=Dr["N2_1"].ToString();
 				N2_2=Dr["N2_2"].ToString();
 				N2_3=Dr["N2_3"].ToString();
 				sb.Append(HTM);
 				sb.Replace("<!--目录编号-->",N2_ID);
 				sb.Replace("<!--目录名称-->",N2_1);
 				sb.Replace("<!--目录排队-->",N2_3);
 				sb.Replace("<!--目录时间-->",N2_2);

				//目录状态
 				N2_4="";
 				sql="select * from P_QZ_N2 where SubID="+N2_ID;
 				if(pnx.CkDB(sql)=="Y")
 					{
 					N2_4="<img src=admin/img/temp.gif width="+W+" height=1><img ID=PT"+N2_ID+" align=absmiddle src=admin/img/line_2.gif onclick=X('T"+N2_ID+"')>";
 					}
 				else
 					{
 					N2_4="<img src=admin/img/temp.gif width="+W+" height=1><img align=absmiddle src=admin/img/line_0.gif >";
 					}
 				sb.Replace("<!--目录状态-->",N2_4);

 				sbb.Append(sb);
 				sb.Length=0;
 				sbb.Append("<div ID=T"+N2_ID+" class=nb_tr onMouseover=this.className='zt_1' onMouseout=this.className='nb_tr' style=display:none>");
 				sbb.Append(D1_3_5_1_Sub_MDB(N1_ID,N2_ID,W,HTM));
 				sbb.Append("</div>");
 				i=0;
 				}
 				Cmd.Connection.Close();
 			Cn.Close();
 			}
 		finally
 			{
 			if(Cn!=null)
 				{
 				Cn.Dispose();
 				}
 			}
  		return sbb.ToString();
		}

	/*
		移动目录
	*/
	private void D1_3_6()
		{
		String sql,M_3,M_4;
		// N2_ID is the new parent, with 0 meaning top level, and N2_IDT is the directory being
		// moved. The article and its owner are taken from the moved directory.
		String N2_ID=SqlNum(pnx.cfw2("N2_ID"));
		String N2_IDT=SqlNum(pnx.cfw2("N2_IDT"));

		//读取文章编号

		sql="select N1_ID from P_QZ_N2 where N2_ID="+N2_IDT;
		M_3=pnx.GetDB(sql,"N1_ID");

		//读取文章模板号

		sql="select N5_TB from P_QZ_N1 where N1_ID="+M_3;
		M_4=pnx.GetDB(sql,"N5_TB");

		//判断该目录是否有文章

		sql="select N5_ID from P_QZ_N5_"+M_4+" where N2_ID="+N2_ID;
		// The target directory must not hold sections, because directories with content cannot
		// have subdirectories.
		if(pnx.CkDB(sql)=="Y")
			{
			Response.Write("<script>alert('不能把子目录移进已有文章内容的目录中!');window.history.go(-1)</script>");
			Response.End();
			}

		//检查权限

		sql="select U1_1 from P_QZ_N1 where N1_ID="+M_3;
		String U1_1=pnx.GetDB(sql,"U1_1");
		if(U1_1!=LoginName)
			{
			pnx.GoTo("LanlaDex.aspx?A=D1_3_5&N1_ID="+M_3,"权限不足！");
			}
		sql="select N2_ID from P_QZ_N2 where N2_ID="+N2_ID+" and N1_ID="+M_3;
		// A non-zero target must belong to the same article as the moved directory.
		if(N2_ID!="0" && pnx.CkDB(sql)=="N")
			{
			pnx.GoTo("LanlaDex.aspx?A=D1_3_5&N1_ID="+M_3,"权限不足！");
			}

		// Moving only rewrites SubID, so the moved directory's own children move with it.
		sql="update P_QZ_N2 set SubID="+N2_ID+" where N2_ID="+N2_IDT;
		pnx.WriteDB(sql);
		pnx.GoTo("LanlaDex.aspx?A=D1_3_5&N1_ID="+M_3);
		}
		/*
		读取最新文章（左框架），返回源代码
		*/
	private String GetN1_index(String B1_ID,String Max)
		{
		String HTM="";
		switch (pnx.SelSQL())
			{
			case "0":
				HTM=GetN1_index_SQL(B1_ID,Max);
				break;
			case "1":
				HTM=GetN1_index_MDB(B1_ID,Max);
				break;
			}
		return HTM;
		}
	private String GetN1_index_SQL(String B1_ID,String Max)
		{
		String sql,N1_ID,N1_1,U1_1,N1_3,N1_8,HTM,B1_ID_sub,Y,M;
		DateTime T;
		StringBuilder sb=new StringBuilder();
		// NB_SubID supplies the id list placed inside IN(...). Max is placed directly into TOP.
		B1_ID_sub=pnx.NB_SubID(M1_1,B1_ID);
		int Ix=0;
		sb.Append("<table width=100% cellspacing=1 cellpadding=2 class=index_tb>");
		// Only articles with N1_9='1' are listed here, newest id first.
		sql="select top "+Max+" * from P_QZ_N1 where N1_9='1' and B1_ID in("+B1_ID_sub+") order by N1_ID DESC";
		SqlConnection Cn;
		Cn=new SqlConnection(pnx.MySQL());
 		try
 			{
 			SqlCommand Cmd;
			Cmd= new SqlCommand(sql);
			Cmd.Connection=Cn;
			Cmd.Connection.Open();
 			SqlDataReader Dr;
 			Dr=Cmd.ExecuteReader();
 			while(Dr.Read())
 				{
 				N1_ID=Dr["N1_ID"].ToString();
 				B1_ID=Dr["B1_ID"].ToString();
 				N1_1=Dr["N1_1"].ToString();
 				U1_1=Dr["U1_1"].ToString();
 				N1_3=Convert.ToDateTime(Dr["N1_3"].ToString()).ToShortDateString();
 				N1_8=Dr["N1_8"].ToString();
 				// The date is parsed again to get the year and month for the static path. The
 				// month has no leading zero, so March 2021 gives news/2021_3/index_<id>.htm.
 				T=Convert.ToDateTime(N1_3);
 				Y=T.Year.ToString();
 				M=T.Month.ToString();
 				HTM="";
 				switch (N1_8)
 					{
 					case "1":
 						HTM="新闻";
 						break;
 					case "2":
 						HTM="文章";
 						break;
 					case "3":
 						HTM="小说";
 						break;
 					}
 				// Ix counts the cells in the current table row. A row opens when Ix is 0 and
 				// closes after the second cell, giving two articles per row.
 				if(Ix.ToString()=="0")
 					{
 					sb.Append("<tr class=index_tr>");
 					}
 				Ix++;
 				sb.Append("<td>["+HTM+"] <a href=news/"+Y+"_"+M+"/index_"+N1_ID+".htm target=_blank>"+N1_1+"</a></td>");
 				if(Ix>1)
 					{
 					sb.Append("</tr>");
 					Ix=0;
 					}
 				}
 				Cmd.Connection.Close();
 			Cn.Close();
 			}
 		finally
 			{
 			if(Cn!=null)
 				{
 				Cn.Dispose();
 				}
 			}
 		// An odd count leaves one open row, which is padded with an empty cell. Five articles, for
 		// example, give three rows.
 		if(Ix>0)
 			{
 			for(int i=0;i<(2-Ix);i++)
 				{
 				sb.Append("<td></td>");
 				}
 			sb.Append("</tr>");
 			}
 		sb.Append("</table>");
 		return sb.ToString();
		}
	private String GetN1_index_MDB(String B1_ID,String Max)
		{
		String sql,N1_ID,N1_1,U1_1,N1_3,N1_8,HTM,B1_ID_sub,Y,M;
		DateTime T;
		StringBuilder sb=new StringBuilder();
		B1_ID_sub=pnx.NB_SubID(M1_1,B1_ID);
		int Ix=0;
		sb.Append("<table width=100% cellspacing=1 cellpadding=2 class=index_tb>");
		// This Access version uses the same filter and the same two-per-row layout.
		sql="select top "+Max+" * from P_QZ_N1 where N1_9='1' and B1_ID in("+B1_ID_sub+") order by N1_ID DESC";
		OleDbConnection Cn;
		Cn=new OleDbConnection(pnx.MyMDB());
 		try
 			{
 			OleDbCommand Cmd;
			Cmd= new OleDbCommand(sql);
			Cmd.Connection=Cn;
			Cmd.Connection.Open();
 			OleDbDataReader Dr;
 			Dr=Cmd.ExecuteReader();
 			while(Dr.Read())
 				{
 				N1_ID=Dr["N1_ID"].ToString();
 				B1_ID=Dr["B1_ID"].ToString();
 				N1_1=Dr["N1_1"].ToString();
 				U1_1=Dr["U1_1"].ToString();
 				N1_3=Convert.ToDateTime(Dr["N1_3"].ToString()).ToShortDateString();
 				N1_8=Dr["N1_8"].ToString();
 				T=Convert.ToDateTime(N1_3);
 				Y=T.Year.ToString();
 				M=T.Month.ToString();
 				HTM="";
 				switch (N1_8)
 					{
 					case "1":
 						HTM="新闻";
 						break;
 					case "2":
 						HTM="文章";
 						break;
 					case "3":
 						HTM="小说";
 						break;
 					}
 				if(Ix.ToString()=="0")
 					{
 					sb.Append("<tr class=index_tr>");
 					}
 				Ix++;
 				sb.Append("<td>["+HTM+"] <a href=news/"+Y+"_"+M+"/index_"+N1_ID+".htm target=_blank>"+N1_1+"</a></td>");
 				if(Ix>1)
 					{
 					sb.Append("</tr>");
 					Ix=0;
 					}
 				}
 				Cmd.Connection.Close();
 			Cn.Close();
 			}
 		finally
 			{
 			if(Cn!=null)
 				{
 				Cn.Dispose();
 				}
 			}
 		if(Ix>0)
 			{
 			for(int i=0;i<(2-Ix);i++)
 				{
 				sb.Append("<td></td>");
 				}
 			sb.Append("</tr>");
 			}
 		sb.Append("</table>");
 		return sb.ToString();
		}
	private String GetN1(String B1_ID,String Max)
		{
		String HTM="";
		switch (pnx.SelSQL())
			{
			case "0":
				HTM=GetN1_SQL(B1_ID,Max);
				break;
			case "1":
				HTM=GetN1_MDB(B1_ID,Max);
				break;
			}
		return HTM;
		}
	private String GetN1_SQL(String B1_ID,String Max)
		{
		String sql,N1_ID,N1_1,N1_3,N1_8,HTM,U1_1,B1_ID_sub;
		StringBuilder sb=new StringBuilder();
		B1_ID_sub=pnx.NB_SubID(M1_1,B1_ID);
		sb.Append("<table width=100% cellspacing=0 cellpadding=0>");
		// Unlike the index list, this query has no N1_9 filter, so articles of every status
		// appear. Each title links to the admin D1_3_3 page.
		sql="select top "+Max+" * from P_QZ_N1 where B1_ID in("+B1_ID_sub+") order by N1_ID DESC";
		SqlConnection Cn;
		Cn=new SqlConnection(pnx.MySQL());
 		try
 			{
 			SqlCommand Cmd;
			Cmd= new SqlCommand(sql);
			Cmd.Connection=Cn;
			Cmd.Connection.Open();
 			SqlDataReader Dr;
 			Dr=Cmd.ExecuteReader();
 			while(Dr.Read())
 				{
 				N1_ID=Dr["N1_ID"].ToString();
 				B1_ID=Dr["B1_ID"].ToString();
 				N1_1=Dr["N1_1"].ToString();
 				U1_1=Dr["U1_1"].ToString();
 				N1_3=Convert.ToDateTime(Dr["N1_3"].ToString()).ToShortDateString();
 				N1_8=Dr["N1_8"].ToString();
 				HTM="";
 				switch (N1_8)
 				{
 				case "1":
 					HTM="新闻";
 					break;
 				case "2":
 					HTM="文章";
 					break;
 				case "3":
 					HTM="小说";
 					break;
 				}
 				sb.Append("<tr>");
 				sb.Append("<td>["+HTM+"] <a href=LanlaDex.aspx?A=D1_3_3&N1_ID="+N1_ID+">"+N1_1+"</a></td>");
 				// The author and date are written as raw text cells next to each title.
 				sb.Append("<td>"+U1_1+"</td>");
 				sb.Append("<td>"+N1_3+"</td>");
 				sb.Append("</tr>");
 				}
 				Cmd.Connection.Close();
 			Cn.Close();
 			}
 		finally
 			{
 			if(Cn!=null)
 				{
 				Cn.Dispose();
 				}
 			}
 		sb.Append("</table>");
 		return sb.ToString();
		}
}
}

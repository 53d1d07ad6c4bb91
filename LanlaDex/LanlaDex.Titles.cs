/*
 * Handles the title-record pages: creating a title, listing the signed-in user's titles page by
 * page, opening the batch page, and deleting a title along with its generated files. A delete runs
 * Del_N1, then Del_File, Del_File_1 and Del_N9. The static files under /news/<year>_<month> are
 * removed before the database rows, because their names are read from those rows. Every ID lookup
 * and list build checks pnx.SelSQL: "0" takes the SqlClient path and "1" takes the OleDb path.
 * Pages are built from templates by replacing HTML comment placeholders, and the title-list marker
 * is split so its middle fragment can be repeated once per row.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data.OleDb;
using AspxOS_Tools;
using System.Text.RegularExpressions;
namespace LanlaDex {
	public partial class LanlaDex:System.Web.UI.Page {
		private void Del_N1(string N1_ID,string MyPower,ref string B1_ID) {
			string strSQL;
			string N5_TB,U1_1,N1_3;
			// The four slots match, in order, the four columns requested from GetDB2. They are
			// preset to "" so a missing row leaves empty strings rather than nulls for the
			// ToString calls.
			string[] row = new string[4];
			row[0]="";
			row[1]="";
			row[2]="";
			row[3]="";
			strSQL="select N5_TB,B1_ID,U1_1,N1_3 from P_QZ_N1 where N1_ID=" + N1_ID;
			pnx.GetDB2(strSQL,@"N5_TB,B1_ID,U1_1,N1_3",ref row);
			N5_TB=row[0].ToString();
			B1_ID=row[1].ToString();
			U1_1=row[2].ToString();
			N1_3=row[3].ToString();
			// A non-owner is sent back unless MyPower is something other than "N".
			if (U1_1 != LoginName && MyPower == "N") {
				pnx.GoTo(@"LanlaDex.aspx?A=D1_3_2&T=" + B1_ID,@"权限不足！");
			}
			// Files go first because Del_File_1 finds the chapter pages by querying
			// P_QZ_N5_<N5_TB>. If that table's rows were deleted first, the query would return
			// nothing and the pages would stay on disk.
			Del_File(N1_ID,N5_TB,N1_3);
			// The chapter table name is built from the N5_TB column. For example, N5_TB 2 targets
			// P_QZ_N5_2, so each title's rows live in the table its record names.
			strSQL="delete from P_QZ_N5_" + N5_TB + " where N1_ID=" + N1_ID;
			pnx.WriteDB(strSQL);
			strSQL="delete from P_QZ_N2 where N1_ID=" + N1_ID;
			pnx.WriteDB(strSQL);
			strSQL="delete from P_QZ_N1 where N1_ID=" + N1_ID;
			pnx.WriteDB(strSQL);
		}
		private void Del_File(string N1_ID,string N5_TB,string N1_3) {
			// An empty N1_3 gives no folder to work from. In that case no files are removed, and
			// Del_N9 never runs for this title, so its P_QZ_N9 rows remain.
			if (N1_3 == "")
				return ;
			DateTime D=System.Convert.ToDateTime(N1_3);
			string YY,MM,MLPath;
			string Files;
			YY=D.Year.ToString();
			MM=D.Month.ToString();
			// Year and month are not zero-padded, so month 3 gives "/news/<year>_3". This must
			// match the folder form used when the files were generated.
			MLPath=@"/news/" + YY + "_" + MM;
			Files=MLPath + @"/index_" + N1_ID + ".htm";
			pnx.File_Del(Files);
			Files=MLPath + @"/index_" + N1_ID + ".js";
			pnx.File_Del(Files);
			Del_File_1(N5_TB,N1_ID,MLPath);
		}
		private void Del_File_1(string N5_TB,string N1_ID,string ML) {
			string strSQL=@"select N5_ID from P_QZ_N5_" + N5_TB + @" where N1_ID=" + N1_ID;
			string strFile;
			string N5_ID;
			using (SqlConnection myConnection=new SqlConnection(pnx.MySQL())) {
				SqlCommand myCommand=new SqlCommand(strSQL);
				myCommand.Connection=myConnection;
				myCommand.Connection.Open();
				SqlDataReader myReader=myCommand.ExecuteReader();
				// Each chapter row removes its page, named "<N5_TB>_<N5_ID>.htm" (for example
				// 2_45.htm), and then its P_QZ_N9 entries. Del_N9 opens its own connection while
				// this reader is still open.
				while ( myReader.Read() ) {
					N5_ID=myReader[@"N5_ID"].ToString();
					strFile=ML + @"/" + N5_TB + "_" + N5_ID + ".htm";
					pnx.File_Del(strFile);
					Del_N9(N5_TB,N5_ID);
				}
				myCommand.Connection.Close();
				myConnection.Close();
			}
		}
		private void Del_N9(string N5_TB,string N5_ID) {
			string strSQL=@"select N9_1 from P_QZ_N9 where N5_ID=" + N5_ID + " and N5_TB=" + N5_TB;
			string strFile;
			using (SqlConnection myConnection=new SqlConnection(pnx.MySQL())) {
				SqlCommand myCommand=new SqlCommand(strSQL);
				myCommand.Connection=myConnection;
				myCommand.Connection.Open();
				SqlDataReader myReader=myCommand.ExecuteReader();
				while ( myReader.Read() ) {
					// Stored paths are lowercased and have commas stripped before use as file
					// names.
					strFile=myReader[@"N9_1"].ToString().ToLower().Replace(@",","");
					pnx.File_Del(strFile);
					// A second file is also removed, found by replacing every "s." with ".", so
					// "pic/1s.jpg" also deletes "pic/1.jpg".
					pnx.File_Del(strFile.Replace(@"s.",@"."));
				}
				myCommand.Connection.Close();
				myConnection.Close();
			}
			// The rows are deleted only after the reader loop has finished with them.
			strSQL="delete from P_QZ_N9 where N5_ID=" + N5_ID + " and N5_TB=" + N5_TB;
			pnx.WriteDB(strSQL);
		}
		private void D1_3_1() {
			string strSQL;
			string B1_ID=pnx.cfw2("B1_ID");
			string N1_1=pnx.cfw2("N1_1");
			string N1_2=pnx.cfw2("N1_2");
			string N1_4;
			string N1_5;
			string N1_6;
			string N1_7;
			string N1_8=pnx.cfw2("N1_8");
			// These fixed values become N5_TB "0", N1_5 "1", N1_6 "0" and N1_7 "2" in the new row.
			N1_4="0";
			N1_5="1";
			N1_6="0";
			N1_7="2";
			long B1_Num;
			// B1_ID must parse as a long. It is then rewritten in normalized form, so "007" is
			// stored as 7 and can be placed unquoted in the SQL.
			if (B1_ID == "" || !long.TryParse(B1_ID,out B1_Num)) {
				pnx.GoTo(@"LanlaDex.aspx?A=D1_3",@"没有选择分类，标题建立失败！");
				return ;
			}
			B1_ID=B1_Num.ToString();
			if (N1_1 == "") {
				pnx.GoTo(@"LanlaDex.aspx?A=D1_3",@"没有标题，标题建立失败！");
			}
			// The insert writes DateTime.Now in the server's default string format into N1_3.
			// Del_File and the list pages later parse that value back with Convert.ToDateTime. The
			// N1_4 column is set to literal 0 and N1_9 to '2'.
			strSQL=@"insert into P_QZ_N1(N5_TB,B1_ID,U1_1,N1_1,N1_2,N1_3,N1_4,N1_5,N1_6,N1_7,N1_8,N1_9) values(" + N1_4 + @"," + B1_ID + @",'" + SqlText(LoginName) + "','" + SqlText(N1_1) + @"','" + SqlText(N1_2) + "','" + DateTime.Now + "',0,'" + N1_5 + @"','" + N1_6 + @"','" + N1_7 + @"','" + SqlText(N1_8) + "','2')";
			string N1_ID=GetNewID(strSQL);
			// Type "3" always goes to the D1_3_5 page, even when GetNewID returned "".
			if (N1_8 == "3") {
				pnx.GoTo(@"LanlaDex.aspx?A=D1_3_5&N1_ID=" + N1_ID);
				return ;
			}
			// An empty ID means the new row could not be identified, so the user is returned to
			// the title list for that category instead of the edit page.
			if (N1_ID == "") {
				pnx.GoTo(@"LanlaDex.aspx?A=D1_3_2&T=" + B1_ID);
			}
			else {
				pnx.GoTo(@"LanlaDex.aspx?A=D1_3_4&N1_ID=" + N1_ID);
			}
		}
		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal. For example,
		/// O'Neil becomes O''Neil. A null value becomes "".
		/// </summary>
		private static string SqlText(string Value) {
			if (Value == null)
				return "";
			return Value.Replace("'","''");
		}
		private string GetNewID(string strSQL) {
			string ReturnValue="";
			// Any SelSQL value other than "0" or "1" returns "" without running the insert.
			switch ( pnx.SelSQL() ) {
				case "0":
				 ReturnValue=GetNewID_SQL(strSQL);
				break;
				case "1":
				 ReturnValue=GetNewID_MDB(strSQL);
				break;
			}
			return ReturnValue;
		}
		private string GetNewID_SQL(string strSQL) {
			string UpdateName="";
			// WriteSql runs the insert and hands back the new ID through the ref argument.
			pnx.WriteSql(strSQL,ref UpdateName);
			return UpdateName;
		}
		private string GetNewID_MDB(string strSQL) {
			pnx.WriteMdb(strSQL);
			// The OleDb path inserts the row, then reads the highest N1_ID owned by the login
			// name. That is the new row only while it holds the user's largest ID.
			strSQL="select top 1 N1_ID from P_QZ_N1 where U1_1='" + LoginName + "' order by N1_ID Desc";
			string UpdateName=pnx.GetMdb(strSQL,@"N1_ID");
			return UpdateName;
		}
		private void D1_3_2() {
			string TreeID=@"";
			string ModifyPower=@"";
			string ThisUrl;
			string[] B1_ID_Array;
			StringBuilder Html=new StringBuilder();
			StringBuilder Tmp1=new StringBuilder();
			string TreeID2=pnx.ckw2("T");
			// ThisUrl carries the category through the paging links that PageEnd builds.
			ThisUrl="D1_3_2&T=" + TreeID2;
			TreeID=pnx.NB_All_ID(M1_1);
			B1_ID_Array=TreeID.Split(',');
			pnx.JsIs();
			Html.Append(web_head("7"));
			Html.Append(pnx.ReadMB(M1_1,"7","M1_5"));
			Html.Replace(@"<!--区公用代码-->",MB_Menu);
			// An empty category name, for example when T is absent, is replaced with a fixed
			// all-categories label.
			ModifyPower=pnx.NB_Get(M1_1,TreeID2,@"B1_1");
			if (ModifyPower == "")
				ModifyPower="所有分类";
			Html.Replace(@"<!--本类名称-->",ModifyPower);
			Html.Replace(@"<!--类别编号-->",TreeID2);
			// Every category ID becomes an option in the dropdown. Only the one equal to T is
			// marked selected.
			for (int i=0;i < B1_ID_Array.Length;i++) {
				this.ID=B1_ID_Array[i].ToString();
				ModifyPower=pnx.NB_Get(M1_1,this.ID,@"B1_1");
				if (this.ID == TreeID2) {
					Tmp1.Append("<option value='" + this.ID + "' selected>").Append(ModifyPower);
				}
				else {
					Tmp1.Append("<option value='" + this.ID + "'>").Append(ModifyPower);
				}
			}
			Html.Replace(@"<!--分类列表-->",Tmp1.ToString());
			Tmp1.Length=0;
			Regex MyReg;
			MyReg=new Regex(@"<!--标题列表-->");
			// Splitting on a marker that appears twice gives three pieces. ReHtml[1] is the row
			// fragment that D1_3_List repeats. A template without the marker makes ReHtml[1] throw
			// IndexOutOfRangeException.
			string[] ReHtml=MyReg.Split(Html.ToString());
			Html.Length=0;
			Html.Append(ReHtml[0]);
			string HTM=ReHtml[1].ToString();
			Html.Append(D1_3_List(TreeID2,LoginName,HTM,ThisUrl));
			Html.Append(ReHtml[2]);
			Html.Append(web_end());
			Response.Write(Html);
		}
		private string D1_3_List(string TreeID,string U1_1,string HTM,string ThisUrl) {
			string ReturnValue="";
			// MyPower "Y" shows a delete link on every row, whoever owns it.
			string MyPower=pnx.User_Power(LoginName,"A5","6");
			switch ( pnx.SelSQL() ) {
				case "0":
				 ReturnValue=D1_3_SQL(TreeID,U1_1,HTM,ThisUrl,MyPower);
				break;
				case "1":
				 ReturnValue=D1_3_MDB(TreeID,U1_1,HTM,ThisUrl,MyPower);
				break;
			}
			return ReturnValue;
		}
		private string D1_3_SQL(string TreeID,string U1_1,string HTM,string ThisUrl,string MyPower) {
			string N1_ID,N1_1,N1_3,N1_4,N1_5,N1_6,N1_8,N1_9;
			StringBuilder Html=new StringBuilder();
			StringBuilder Ret=new StringBuilder();
			string strSQL;
			string NB_Field="";
			int i=0;
			int Row=0;
			string Tmp1="";
			int RN=18;
			// The page size defaults to 18 rows unless setting 12_1_1 is non-empty.
			if (pnx.GetSet(@"12_1_1") != "")
				RN=Convert.ToInt16(pnx.GetSet(@"12_1_1"));
			int BxNum,MaxPage;//页码用变量
			SqlConnection myConnection;
			SqlCommand myCommand;
			SqlDataReader myReader;
			int i1;
			int i2;
			string[] tmp;
			string B1_ID;
			string Href;
			// NB_SubID gives the comma list used inside "in(...)" for the chosen category. An
			// empty TreeID lists all of the user's titles instead.
			B1_ID=pnx.NB_SubID(M1_1,TreeID);
			if (TreeID == "") {
				NB_Field=@"select count(*) as c from P_QZ_N1 where U1_1='" + U1_1 + "'";
				Tmp1=@" * from P_QZ_N1 where U1_1='" + U1_1 + "' order by N1_ID DESC";
			}
			else {
				tmp=new string[5];
				tmp[0]="select count(*) as c from P_QZ_N1 where U1_1='";
				tmp[1]=U1_1;
				tmp[2]="' and B1_ID in(";
				tmp[3]=B1_ID;
				tmp[4]=")";
				NB_Field=string.Concat(tmp);
				tmp=new string[5];
				tmp[0]=" * from P_QZ_N1 where U1_1='";
				tmp[1]=U1_1;
				tmp[2]="' and B1_ID in(";
				tmp[3]=B1_ID;
				tmp[4]=") order by N1_ID DESC";
				Tmp1=string.Concat(tmp);
			}
			i=Convert.ToInt32(pnx.GetSqlMax(NB_Field));
			string temp;
			string temp2;
			temp=pnx.ck(@"NextPage");
			temp2=pnx.ck(@"NextPage8");
			// NextPage8 is a 1-based page number and takes precedence over the 0-based NextPage.
			if (temp != "") {
				BxNum=Convert.ToInt32(temp);
			}
			else {
				BxNum=0;
			}
			if (temp2 != "") {
				BxNum=Convert.ToInt32(temp2)-1;
			}
			// A page past the end is clamped. With 40 rows and RN 18, NextPage8 "4" gives BxNum 3,
			// and 54 >= 40 resets it to 40/18 = 2.
			if (BxNum * RN >= i) {
				BxNum=i/RN;
			}
			if (BxNum >= 0)
				i2=(BxNum+1) * RN;
			else
				i2=RN;
			// Trace with 40 rows, RN 18 and BxNum 1: i2 = 36 and i1 = 18. Then i2 = 40 - 18 = 22,
			// which is capped to 18 and becomes 18 + 18 = 36. Rows 18 to 35 are shown. With BxNum
			// 2 the result is i1 36 and i2 40, so 4 rows are shown.
			i1=i2 - RN;
			i2=i-i1;
			MaxPage=i/RN;
			if (MaxPage.ToString().IndexOf(".") > 0) {
				MaxPage=MaxPage+1;
			}
			if (i2 > RN)
				i2=RN;
			if (i2 <= RN) {
				i2=i1 + i2;
			}
			// PageEnd "Y" shows the last RN rows. With 40 rows, i1 is 22 and i2 is 40.
			if (pnx.ck(@"PageEnd") =="Y") {
				i2=i;
				i1=i2 - RN;
				BxNum=MaxPage;
			}
			// With no rows, i2 works out to 0. It is raised to 1 so the query reads "select top 1"
			// rather than "top 0".
			if (i2 < 1)
				i2=1;
			strSQL=@"select top " + i2.ToString() + @"" + Tmp1;
			using (myConnection=new SqlConnection(pnx.MySQL())) {
				myCommand=new SqlCommand(strSQL);
				myCommand.Connection=myConnection;
				myCommand.Connection.Open();
				myReader=myCommand.ExecuteReader();
				// "top i2" stops the query at the page's end. The first i1 rows are then read and
				// discarded to reach the page's start.
				for (int ii=0;ii < i1;ii++) {
					myReader.Read();
				}
				for (int ii=i1;ii < i2;ii++) {
					if (myReader.Read()) {
						Row++;
						N1_ID=myReader[@"N1_ID"].ToString();
						B1_ID=myReader[@"B1_ID"].ToString();
						N1_1=myReader[@"N1_1"].ToString();
						N1_3=myReader[@"N1_3"].ToString();
						N1_4=myReader[@"N1_4"].ToString();
						N1_5=myReader[@"N1_5"].ToString();
						N1_6=myReader[@"N1_6"].ToString();
						N1_8=myReader[@"N1_8"].ToString();
						N1_9=myReader[@"N1_9"].ToString();
						if (Row > 2)
							Row=1;
						Html.Length=0;
						Html.Append(HTM);
						Html.Replace(@"<!--日期时间-->",N1_3);
						Html.Replace(@"<!--人气-->",N1_4);
						//---开放情况
						temp="";
						switch ( N1_6 ) {
							case "1":
							 temp="开放";
							break;
							case "0":
							 temp="关闭";
							break;
						}
						Html.Replace(@"<!--开放情况-->",temp);
						temp="";
						// N1_5 "2" adds the red mark. Any other value leaves the placeholder
						// empty.
						if (N1_5 == "2") {
							temp="<font color=red>荐</font>";
						}
						Html.Replace(@"<!--推荐-->",temp);
						Href="";
						switch ( N1_8 ) {
							case "1":
							 temp="新闻";
							Href="<a href=LanlaDex.aspx?A=D1_3_4&N1_ID=" + N1_ID + ">" + N1_1 + "</a>";
							break;
							case "2":
							 temp="文章";
							Href="<a href=LanlaDex.aspx?A=D1_3_4&N1_ID=" + N1_ID + ">" + N1_1 + "</a>";
							break;
							case "3":
							 temp="小说";
							Href="<a href=LanlaDex.aspx?A=D1_3_5&N1_ID=" + N1_ID + ">" + N1_1 + "</a>";
							break;
						}
						Html.Replace(@"<!--种类-->",temp);
						Html.Replace(@"<!--标题-->",Href);
						temp="";
						// The delete link appears for the owner while N1_9 is not "1", or for
						// anyone whose MyPower is "Y".
						if ((LoginName == U1_1 && N1_9 != "1") || MyPower == "Y") {
							temp="<a href=javascript:IS(\"location.href='LanlaDex.aspx?A=D1_3_Del&N1_ID=" + N1_ID + "'\",'你真的确定要删除？') >删除</a>";
						}
						Html.Replace(@"<!--操作-->",temp);
						temp=pnx.NB_Get(M1_1,B1_ID,@"B1_1");
						Html.Replace(@"<!--所属类别-->",temp);
						Ret.Append(Html);
					}
				}
				myCommand.Connection.Close();
				myConnection.Close();
			}
			// PageEnd receives the total count, page size, MaxPage and current page to build the
			// navigation after the rows.
			Ret.Append(pnx.PageEnd(M1_1,@"2",i,RN,MaxPage,BxNum,ThisUrl));
			return Ret.ToString();
		}
		/// <summary>
		/// This follows the same paging as D1_3_SQL, but fills a different set of placeholders. It
		/// has no view count or recommended mark, and the N1_6 values 0, 1 and 5 go to the
		/// &lt;!--处理情况--&gt; placeholder.
		/// </summary>
		private string D1_3_MDB(string TreeID,string U1_1,string HTM,string ThisUrl,string MyPower) {
			string N1_ID,N1_1,N1_3,N1_6,N1_8,N1_9;
			StringBuilder Html=new StringBuilder();
			StringBuilder Ret=new StringBuilder();
			string strSQL;
			string Tmp1;
			string NB_Field="";
			int i=0;
			int Row=0;
			int RN=18;
			if (pnx.GetSet(@"12_1_1") != "")
				RN=Convert.ToInt16(pnx.GetSet(@"12_1_1"));
			int BxNum,MaxPage;//页码用变量
			OleDbConnection myConnection;
			OleDbCommand myCommand;
			OleDbDataReader myReader;
			int i1;
			int i2;
			string[] tmp;
			string B1_ID;
			string Href;
			B1_ID=pnx.NB_SubID(M1_1,TreeID);
			if (TreeID == "") {
				NB_Field=@"select count(*) as c from P_QZ_N1 where U1_1='" + U1_1 + "'";
				Tmp1=@" * from P_QZ_N1 where U1_1='" + U1_1 + "' order by N1_ID DESC";
			}
			else {
				tmp=new string[5];
				tmp[0]="select count(*) as c from P_QZ_N1 where U1_1='";
				tmp[1]=U1_1;
				tmp[2]="' and B1_ID in(";
				tmp[3]=B1_ID;
				tmp[4]=")";
				NB_Field=string.Concat(tmp);
				tmp=new string[5];
				tmp[0]=" * from P_QZ_N1 where U1_1='";
				tmp[1]=U1_1;
				tmp[2]="' and B1_ID in(";
				tmp[3]=B1_ID;
				tmp[4]=") order by N1_ID DESC";
				Tmp1=string.Concat(tmp);
			}
			i=Convert.ToInt32(pnx.GetMdbMax(NB_Field));
			string temp;
			string temp2;
			temp=pnx.ck(@"NextPage");
			temp2=pnx.ck(@"NextPage8");
			if (temp != "") {
				BxNum=Convert.ToInt32(temp);
			}
			else {
				BxNum=0;
			}
			if (temp2 != "") {
				BxNum=Convert.ToInt32(temp2)-1;
			}
			if (BxNum * RN >= i) {
				BxNum=i/RN;
			}
			if (BxNum >= 0)
				i2=(BxNum+1) * RN;
			else
				i2=RN;
			i1=i2 - RN;
			i2=i-i1;
			MaxPage=i/RN;
			if (MaxPage.ToString().IndexOf(".") > 0) {
				MaxPage=MaxPage+1;
			}
			if (i2 > RN)
				i2=RN;
			if (i2 <= RN) {
				i2=i1 + i2;
			}
			if (pnx.ck(@"PageEnd") =="Y") {
				i2=i;
				i1=i2 - RN;
				BxNum=MaxPage;
			}
			if (i2 < 1)
				i2=1;
			strSQL=@"select top " + i2.ToString() + @"" + Tmp1;
			using (myConnection=new OleDbConnection(pnx.MyMDB())) {
				myCommand=new OleDbCommand(strSQL);
				myCommand.Connection=myConnection;
				myCommand.Connection.Open();
				myReader=myCommand.ExecuteReader();
				for (int ii=0;ii < i1;ii++) {
					myReader.Read();
				}
				for (int ii=i1;ii < i2;ii++) {
					if (myReader.Read()) {
						Row++;
						N1_ID=myReader[@"N1_ID"].ToString();
						B1_ID=myReader[@"B1_ID"].ToString();
						N1_1=myReader[@"N1_1"].ToString();
						N1_3=myReader[@"N1_3"].ToString();
						N1_6=myReader[@"N1_6"].ToString();
						N1_8=myReader[@"N1_8"].ToString();
						N1_9=myReader[@"N1_9"].ToString();
						if (Row > 2)
							Row=1;
						Html.Length=0;
						Html.Append(HTM);
						Html.Replace(@"<!--日期时间-->",N1_3);
						temp="";
						switch ( N1_6 ) {
							case "0":
							 temp="删除";
							break;
							case "1":
							 temp="普通";
							break;
							case "5":
							 temp="待批";
							break;
						}
						Html.Replace(@"<!--处理情况-->",temp);
						temp="";
						Href="";
						switch ( N1_8 ) {
							case "1":
							 temp="新闻";
							Href="<a href=LanlaDex.aspx?A=D1_3_4&N1_ID=" + N1_ID + ">" + N1_1 + "</a>";
							break;
							case "2":
							 temp="文章";
							Href="<a href=LanlaDex.aspx?A=D1_3_4&N1_ID=" + N1_ID + ">" + N1_1 + "</a>";
							break;
							case "3":
							 temp="小说";
							Href="<a href=LanlaDex.aspx?A=D1_3_5&N1_ID=" + N1_ID + ">" + N1_1 + "</a>";
							break;
						}
						Html.Replace(@"<!--种类-->",temp);
						Html.Replace(@"<!--标题-->",Href);
						temp="";
						if ((LoginName == U1_1 && N1_9 != "1") || MyPower == "Y") {
							temp="<a href=javascript:IS(\"location.href='LanlaDex.aspx?A=D1_3_Del&N1_ID=" + N1_ID + "'\",'你真的确定要删除？') >删除</a>";
						}
						Html.Replace(@"<!--操作-->",temp);
						temp=pnx.NB_Get(M1_1,B1_ID,@"B1_1");
						Html.Replace(@"<!--所属类别-->",temp);
						Ret.Append(Html);
					}
				}
				myCommand.Connection.Close();
				myConnection.Close();
			}
			Ret.Append(pnx.PageEnd(M1_1,@"2",i,RN,MaxPage,BxNum,ThisUrl));
			return Ret.ToString();
		}
		private void D1_3_3() {
			// User_HY "N" sends the visitor to the login page.
			if (pnx.User_HY(LoginName,@"") == "N") {
				pnx.GoTo(@"AspxOS_User.aspx?A=D1_1_4",@"很抱歉！您还没有登陆。");
			}
			string MyPower=pnx.User_Power(LoginName,"A5","6");
			if (MyPower == "N") {
				Response.Write(@"<script>alert('权限不足！');window.history.go(-1)</script>");
				// Response.End stops the request here, so a user without permission never reaches
				// the page body.
				Response.End();
			}
			// For an unregistered install, the page is refused once the total title count exceeds
			// AspxOS_Max.
			if (AspxOS_Reg == "N") {
				int MyS=100;
				string strSQL=@"select count(N1_ID) as c from P_QZ_N1";
				MyS=Convert.ToInt32(pnx.GetMaxDB(strSQL));
				if (MyS > AspxOS_Max) {
					Response.Write(@"<script>alert('免费版最大可支持" + AspxOS_Max + "条记录！\\n\\n有什么疑问请咨询官方网站：http://site1.example、http://site2.example');window.history.go(-1)</script>");
					Response.End();
				}
			}
			pnx.JsCk();
			pnx.JsIs();
			Response.Write(@"<script>");
			Response.Write(@"function SelAll()");
			Response.Write(@"{");
			// The script assumes a form named L with checkboxes named SelID, a select-all box
			// named All, and radio options named Sel. The ck function refuses to submit unless at
			// least one of each is chosen.
			Response.Write(@"n=L.elements.length;");
			Response.Write(@"for(i=0;i<n;i++){if(L.elements[i].name=='SelID'){L.elements[i].checked=L.All.checked}}");
			Response.Write(@"}");
			Response.Write(@"function ck()");
			Response.Write(@"{");
			Response.Write(@"n=L.elements.length;S=0;");
			Response.Write(@"for(i=0;i<n;i++){if(L.elements[i].name=='SelID'){if(L.elements[i].checked==true){S++;}}}");
			Response.Write(@"if(S<1){alert('请选择一个选项！');return false;}");
			Response.Write(@"S=0;");
			Response.Write(@"for(i=0;i<n;i++){if(L.elements[i].name=='Sel'){if(L.elements[i].checked==true){SEL=L.elements[i].value;S++;}}}");
			Response.Write(@"if(S<1){alert('请选择一个操作选项！');return false;}");
			Response.Write(@"}");
			Response.Write(@"</script>");
			string ThisUrl="D1_3_3";
			StringBuilder Html=new StringBuilder();
			Html.Append(web_head("8"));
			Html.Append(pnx.ReadMB(M1_1,"8","M1_5"));
			Html.Replace(@"<!--区公用代码-->",MB_Menu);
			Regex MyReg;
			MyReg=new Regex(@"<!--标题列表-->");
			string[] ReHtml=MyReg.Split(Html.ToString());
			Html.Length=0;
			Html.Append(ReHtml[0]);
			Html.Append(D1_3_3_List(ReHtml[1].ToString(),ThisUrl));
			Html.Append(ReHtml[2]);
			Html.Append(web_end());
			Response.Write(Html);
		}
		private string D1_3_3_List(string HTM,string ThisUrl) {
			string ReturnValue="";
			// SelSQL "0" selects D1_3_3_SQL and "1" selects D1_3_3_MDB. Any other value yields an
			// empty list.
			switch ( pnx.SelSQL() ) {
				case "0":
				 ReturnValue=D1_3_3_SQL(HTM,ThisUrl);
				break;
				case "1":
				 ReturnValue=D1_3_3_MDB(HTM,ThisUrl);
				break;
			}
			return ReturnValue;
		}
	}
}

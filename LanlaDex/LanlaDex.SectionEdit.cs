/*
 * Serves the pages for writing, editing and deleting article sections of a record, and the
 * directory tree page for that record. The save and delete handlers read their ids from the
 * request, look up the owning P_QZ_N1 row and compare its U1_1 with LoginName before writing. Each
 * of them ends by redirecting through pnx.GoTo. Article rows live in numbered tables P_QZ_N5_<n>.
 * The form pages and the delete handler take that number from the record's N5_TB column, while new
 * inserts take it from Get_N5_TB and New_N5_TB. The directory page renders P_QZ_N2 rows as a
 * nested tree, with SQL Server and OleDb variants chosen by pnx.SelSQL.
 */
using System;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using AspxOS_Tools;

namespace LanlaDex
{
	public partial class LanlaDex : System.Web.UI.Page
	{
		//==============================
		// D1 LanlaDex
		//==============================

		//----------------------------
		//D1_3 文章管理
		//---------------------------

		// 录入开始
		private void D1_3_4_1()
		{
			// Saves a new article section from the posted form: it refuses when the chosen
			// directory has sub-directories and checks that the current user owns the N1 record.
			// It then stores the row in the table picked by Get_N5_TB/New_N5_TB, links the user's
			// pending P_QZ_N9 rows to it and returns to the page matching N1_8.
			string CK_SQL;
			string N1_ID,N2_ID,SubID,N5_1,N5_2,N5_4,N1_8,U1_1,BodyID,N5_5,B1_ID,N1_9;
			int M_TB;

			M_TB=pnx.Get_MaxTB();
			N1_ID=pnx.cfw2("N1_ID");
			N2_ID=pnx.cfw2("N2_ID");
			B1_ID=pnx.cfw2("B1_ID");
			N5_1=pnx.cfw("N5_1");
			N5_4=pnx.cfw("story");
			N1_8=pnx.cfw2("N1_8");

			// A hit means some P_QZ_N2 row of this record has N2_ID as its parent, so articles may
			// only go into leaf directories; Response.End stops the page before any insert.
			CK_SQL="select N2_ID from P_QZ_N2 where N1_ID="+N1_ID+" and SubID="+N2_ID;
			if (pnx.CkDB(CK_SQL)=="Y") {
				Response.Write("<script>alert('在本身有子目录的情况下不能记录文章内容!');window.history.go(-1)</script>");
				Response.End();
			}

			// Only the owner named in U1_1 of the P_QZ_N1 row may add sections; others are sent
			// back to D1_3_3 with a message.
			CK_SQL="select U1_1 from P_QZ_N1 where N1_ID="+N1_ID;
			U1_1=pnx.GetDB(CK_SQL,"U1_1");
			if (U1_1!=LoginName) {
				pnx.GoTo("LanlaDex.aspx?A=D1_3_3&N1_ID="+N1_ID,"权限不足！");
			}

			// BodyID is derived from the raw body text by pnx.ubb_news and is stored in column
			// N5_5, while the variable N5_5 holds the constant "5" that is written to column N5_3.
			BodyID=pnx.ubb_news(N5_4);
			N5_5="5";

			// Get_N5_TB gives a starting table number, and New_N5_TB, given the maximum M_TB, may
			// replace it through the ref argument; MyTB then names the P_QZ_N5_ table for both the
			// insert and the P_QZ_N9 update.
			string MyTB;
			int B_TB=Get_N5_TB();
			MyTB=B_TB.ToString();
			New_N5_TB(M_TB,ref(MyTB));

			// Column order matters here: N5_2 receives the current time, N5_3 the "5" flag, N5_4
			// the body and N5_5 the BodyID value.
			CK_SQL="insert into P_QZ_N5_"+MyTB+"(N1_ID,N2_ID,U1_1,N5_1,N5_2,N5_3,N5_4,N5_5) values("+N1_ID+","+N2_ID+",'"+LoginName+"','"+N5_1+"','"+DateTime.Now+"','"+N5_5+"','"+N5_4+"','"+BodyID+"')";
			// GetNewID runs the insert against table MyTB and returns the new N5_ID, or an empty
			// string, in which case no P_QZ_N9 rows are linked.
			string N5_ID=GetNewID(CK_SQL,MyTB);
			if (N5_ID!="") {
				// P_QZ_N9 rows the user created before saving carry the placeholder -1 in both
				// N5_ID and N5_TB; this assigns them to the new row and its table.
				CK_SQL="update P_QZ_N9 set N5_ID="+N5_ID+",N5_TB="+MyTB+" where N5_ID=-1 and N5_TB=-1 and U1_1='"+LoginName+"'";
				pnx.WriteDB(CK_SQL);
			}

			// An N1_9 state of "2" becomes "3" once a section exists; other states are left as
			// they are.
			CK_SQL="select N1_9 from P_QZ_N1 where N1_ID="+N1_ID;
			N1_9=pnx.GetDB(CK_SQL,"N1_9");
			if (N1_9=="2") {
				CK_SQL="update P_QZ_N1 set N1_9='3' where N1_ID="+N1_ID;
				pnx.WriteDB(CK_SQL);
			}

			// N1_8 equal to "3" returns to the directory page D1_3_5, and any other value returns
			// to the article page D1_3_4, matching the title link built by the form pages.
			if(N1_8=="3") {
				pnx.GoTo("LanlaDex.aspx?A=D1_3_5&N1_ID="+N1_ID);
			}
			else {
				pnx.GoTo("LanlaDex.aspx?A=D1_3_4&N1_ID="+N1_ID);
			}
		}

		/// <summary>
		/// Shows the edit form for one section. It loads the parent record, builds the directory
		/// path label and loads the section from the table named by the record's N5_TB. It then
		/// fills template 15 and adds the client check for the story field.
		/// </summary>
		private void D1_3_4_2()
		{
			string SQL,N1_ID,N2_ID,N5_ID;
			string N1_1="";
			string SubID;
			string B1_ID;
			string LevalID;
			string N5_1 = "";
			string N1_8;
			string N5_4="";
			
			string PageID="";

			N1_ID = pnx.ckw2 ("N1_ID");
			N2_ID = pnx.ckw2 ("N2_ID");
			N5_ID = pnx.ckw2 ("N5_ID");

			// GetDB2 writes the requested columns into this array by their position in its column
			// list, so the array is reused for each lookup and only the first few slots are read.
			string[] wArray = new string[12];
			int L;
			for (L=0;L<12;L++)
			{ 
				wArray[L] = ""; 
			}
			
			StringBuilder HTM1=new StringBuilder();

			pnx.JsCk();
			pnx.JsCo();

			SQL = "select * from P_QZ_N1 where N1_ID=" + N1_ID;
			// wArray[2] holds N5_TB, the number of the P_QZ_N5_ table that stores this record's
			// sections; it is kept in LevalID.
			pnx.GetDB2 (SQL,"N1_1,B1_ID,N5_TB,N1_8",ref(wArray));

			N1_1 = wArray[0].ToString ();
			B1_ID = wArray[1].ToString ();
			LevalID = wArray[2].ToString ();
			N1_8 = wArray[3].ToString ();

			// An empty N2_ID is treated as directory 0; for 0 no directory name is looked up, and
			// the label falls back to 正文 below.
			if (N2_ID=="")
			{
				N2_ID="0";}
			else {
				if (N2_ID!="0")
				{ 
					SQL = "select SubID,N2_1 from P_QZ_N2 where N2_ID=" + N2_ID;
					pnx.GetDB2 (SQL,"SubID,N2_1",ref(wArray));

					SubID = wArray[0].ToString ();
					PageID = wArray[1].ToString ();
				
					// A non-zero SubID means the directory has a parent, whose name is put in
					// front; for parent A and child B the label becomes "A > B". Only one parent
					// level is shown.
					if (SubID!="0")
					{ 
						SQL = "select N2_1 from P_QZ_N2 where N2_ID=" + SubID;
						PageID = pnx.GetDB(SQL,"N2_1") + " > " + PageID;
					}
				}
			}

			if (PageID=="")
			{ 
				PageID = "正文";
			}

			SQL = "select * from P_QZ_N5_" + LevalID + " where N5_ID=" + N5_ID;
			pnx.GetDB2(SQL,"N5_ID,N5_1,N5_4",ref(wArray));

			N5_ID = wArray[0].ToString();
			N5_1 = wArray[1].ToString();
			// The body text passes through pnx.strGL before it is placed in the form.
			N5_4 = pnx.strGL(wArray[2].ToString());

			HTM1.Append(web_head("15"));
			HTM1.Append (pnx.ReadMB(M1_1,"15","M1_5"));
			HTM1.Replace ("<!--区公用代码-->",MB_Menu);

			string B1_1 = pnx.NB_Get(M1_1,B1_ID,"B1_1");
			HTM1.Replace ("<!--本类名称-->",B1_1);
			HTM1.Replace ("<!--类别编号-->",B1_ID);
			
			HTM1.Replace ("<!--标题-->",N1_1);

			// The title link points to D1_3_5 when N1_8 is "3", else to D1_3_4, the same choice
			// D1_3_4_1 uses for its redirect.
			string tURL="D1_3_4";
			if(N1_8=="3")	{ tURL="D1_3_5"; }
			HTM1.Replace ("<!--标题URL-->",tURL);

			HTM1.Replace ("<!--编号-->",N1_ID);
			HTM1.Replace ("<!--目录编号-->",N2_ID);
			HTM1.Replace ("<!--目录名称-->",PageID);
			HTM1.Replace ("<!--类别号-->",B1_ID);
			HTM1.Replace ("<!--贴子编号-->",N5_ID);
			HTM1.Replace ("<!--表号-->",LevalID);
			HTM1.Replace ("<!--副标题-->",N5_1);
			HTM1.Replace ("<!--内容-->",N5_4);

			HTM1.Append(web_end());

			Response.Write(HTM1);
			// The ck function asks CkTxt2 to check the story field of form LgS and cancels the
			// submit when it returns 0.
			Response.Write("<script>function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.LgS.story.value,'内容')==0) {document.LgS.story.select(); return false;}");
			Response.Write("}");
			Response.Write("</script>");

		}

		/// <summary>
		/// Saves changes to an existing section. It checks ownership of the record and that N5_ID
		/// belongs to N1_ID in the posted table, then rewrites the text columns. Finally it links
		/// pending P_QZ_N9 rows and returns to the article list of the same directory.
		/// </summary>
		private void D1_3_4_3()
		{
			string CK_SQL;
			string N1_ID,N2_ID,N5_ID,N5_1,N5_4,U1_1,BodyID,N5_5,N5_TB;
			
			N1_ID=pnx.cfw2("N1_ID");
			N2_ID=pnx.cfw2("N2_ID");
			N5_ID=pnx.cfw2("N5_ID");
			N5_1=pnx.cfw("N5_1");
			N5_4=pnx.cfw("story");
			N5_TB=pnx.cfw2("N5_TB");

			CK_SQL="select U1_1 from P_QZ_N1 where N1_ID="+N1_ID;
			U1_1=pnx.GetDB(CK_SQL,"U1_1");
			if (U1_1!=LoginName) {
				pnx.GoTo("LanlaDex.aspx?A=D1_3_4&N1_ID="+N1_ID+"&N2_ID="+N2_ID,"权限不足！");
			}
			// The parameterised count returns "0" when no row in table N5_TB has both this N5_ID
			// and this N1_ID, which rejects a section id taken from another record.
			CK_SQL="select count(N5_ID) from P_QZ_N5_"+N5_TB+" where N5_ID=@p0 and N1_ID=@p1";
			if (pnx.GetMaxDB(CK_SQL,N5_ID,N1_ID)=="0") {
				pnx.GoTo("LanlaDex.aspx?A=D1_3_4&N1_ID="+N1_ID+"&N2_ID="+N2_ID,"权限不足！");
			}

			BodyID=pnx.ubb_news(N5_4);
			N5_5="5";

			// Same column layout as the insert: N5_3 gets "5", N5_4 the text and N5_5 the BodyID;
			// N5_2 and the directory are not changed.
			CK_SQL="update P_QZ_N5_"+N5_TB+" set N5_1='"+N5_1+"',N5_3='"+N5_5+"',N5_4='"+N5_4+"',N5_5='"+BodyID+"' where N5_ID="+N5_ID;
			pnx.WriteDB(CK_SQL);

			// Unlike the insert, this runs without checking for an id, because N5_ID comes from
			// the form.
			CK_SQL="update P_QZ_N9 set N5_ID="+N5_ID+",N5_TB="+N5_TB+" where N5_ID=-1 and N5_TB=-1 and U1_1='"+LoginName+"'";
			pnx.WriteDB(CK_SQL);

			pnx.GoTo("LanlaDex.aspx?A=D1_3_4&N1_ID="+N1_ID+"&N2_ID="+N2_ID);
		}

		/// <summary>
		/// Deletes one section together with its static page and its P_QZ_N9 rows, after the same
		/// owner and membership checks as the edit handler.
		/// </summary>
		private void D1_3_4_4()
		{
			string CK_SQL;
			string N1_ID,N2_ID,N5_ID,U1_1;
			
			N1_ID=pnx.ckw2("N1_ID");
			N2_ID=pnx.ckw2("N2_ID");
			N5_ID=pnx.ckw2("N5_ID");

			CK_SQL="select U1_1 from P_QZ_N1 where N1_ID="+N1_ID;
			U1_1=pnx.GetDB(CK_SQL,"U1_1");
			if (U1_1!=LoginName) {
				pnx.GoTo("LanlaDex.aspx?A=D1_3_4&N1_ID="+N1_ID+"&N2_ID="+N2_ID,"权限不足！");
			}

			string N5_TB;
			string DateID;
			string HTM;

			string[] wArray = new string[2];
			int L;
			for (L=0;L<2;L++)
			{ 
				wArray[L] = ""; 
			}

			// GetDB2 fills the array by its own column list, so wArray[0] is N1_3 and wArray[1] is
			// N5_TB, whatever the select order.
			CK_SQL="select N5_TB,N1_3 from P_QZ_N1 where N1_ID="+N1_ID;
			pnx.GetDB2(CK_SQL,"N1_3,N5_TB",ref(wArray));

			DateID=wArray[0].ToString ();
			N5_TB=wArray[1].ToString ();
			CK_SQL="select count(N5_ID) from P_QZ_N5_"+N5_TB+" where N5_ID=@p0 and N1_ID=@p1";
			if (pnx.GetMaxDB(CK_SQL,N5_ID,N1_ID)=="0") {
				pnx.GoTo("LanlaDex.aspx?A=D1_3_4&N1_ID="+N1_ID+"&N2_ID="+N2_ID,"权限不足！");
			}

			// The record's N1_3 date gives the folder of the static page. Year and month are not
			// padded, so month 3 of year Y with table 12 and section 45 gives /news/Y_3/12_45.htm.
			// A value Convert.ToDateTime cannot parse throws a FormatException before anything is
			// deleted.
			DateTime d;
			d=Convert.ToDateTime(DateID);
			string yDate=(d.Year).ToString();
			string mDate=(d.Month).ToString();

			string FilePath="/news/"+yDate+"_"+mDate;

			HTM=FilePath+"/"+N5_TB+"_"+N5_ID+".htm";
			//删除静态页面
			pnx.File_Del(HTM);

			// Related P_QZ_N9 rows are removed through Del_N9 before the section row itself is
			// deleted.
			Del_N9(N5_TB,N5_ID);

			CK_SQL="delete from P_QZ_N5_"+N5_TB+"  where N5_ID="+N5_ID;
			pnx.WriteDB(CK_SQL);

			pnx.GoTo("LanlaDex.aspx?A=D1_3_4&N1_ID="+N1_ID+"&N2_ID="+N2_ID);
		}

		/// <summary>
		/// Shows the insert form (template 16) for adding a section to a directory. Apart from the
		/// label rules, it builds the same placeholders as the edit form. It also adds the N5_ID of
		/// one of the user's sections in this directory as the insert point.
		/// </summary>
		private void D1_3_4_5()
		{
			string N1_ID,N2_ID,N5_ID,B1_ID,LevalID;
			string N1_1="";
			string SubID;
			string PageID="";
			string CK_SQL;

			N1_ID = pnx.ckw2 ("N1_ID");
			N2_ID = pnx.ckw2 ("N2_ID");

			string[] wArray = new string[12];
			int L;
			for (L=0;L<12;L++)
			{ 
				wArray[L] = ""; 
			}

			StringBuilder HTM1=new StringBuilder();

			pnx.JsCk();
			pnx.JsCo();
			pnx.JsIs();

			CK_SQL = "select * from P_QZ_N1 where N1_ID=" + N1_ID;
			pnx.GetDB2 (CK_SQL,"N1_1,B1_ID,N5_TB,N1_8",ref(wArray));

			N1_1 = wArray[0].ToString ();
			B1_ID = wArray[1].ToString ();
			LevalID = wArray[2].ToString ();
			string N1_8 = wArray[3].ToString ();

			// Here an empty N2_ID labels the page with the record title N1_1, while N2_ID 0 leaves
			// the label empty.
			if (N2_ID=="") {	
				N2_ID="0";	
				PageID = N1_1;	
			}
			else {
				if (N2_ID!="0") {	
					CK_SQL="select SubID,N2_1 from P_QZ_N2 where N2_ID="+N2_ID;
					pnx.GetDB2(CK_SQL,"SubID,N2_1",ref(wArray));

					SubID = wArray[0].ToString ();
					PageID = wArray[1].ToString ();

					if (SubID!="0") {	
						CK_SQL="select N2_1 from P_QZ_N2 where N2_ID="+SubID;
						PageID=pnx.GetDB(CK_SQL,"N2_1")+" > "+PageID;	
					}
				}
			}

			HTM1.Append(web_head("16"));
			HTM1.Append(pnx.ReadMB(M1_1,"16","M1_5"));

			// GetDB returns the N5_ID of a row the query finds among the current user's sections
			// in this record and directory; that value fills the 插入号 placeholder.
			CK_SQL="select N5_ID from P_QZ_N5_"+LevalID+" where N1_ID="+N1_ID+" and N2_ID="+N2_ID+" and U1_1='"+LoginName+"'";
			N5_ID = pnx.GetDB(CK_SQL,"N5_ID");

			string B1_1=pnx.NB_Get(M1_1,B1_ID,"B1_1");
			HTM1.Replace ("<!--本类名称-->",B1_1);
			HTM1.Replace ("<!--类别编号-->",B1_ID);
			HTM1.Replace ("<!--标题-->",N1_1);

			string tURL="D1_3_4";
			if(N1_8=="3")	{ tURL="D1_3_5"; }
			HTM1.Replace ("<!--标题URL-->",tURL);

			HTM1.Replace ("<!--编号-->",N1_ID);
			HTM1.Replace ("<!--目录编号-->",N2_ID);
			HTM1.Replace ("<!--目录名称-->",PageID);
			HTM1.Replace ("<!--类别号-->",B1_ID);

			HTM1.Replace ("<!--插入号-->",N5_ID);

			HTM1.Replace ("<!--区公用代码-->",MB_Menu);

			HTM1.Append(web_end());

			Response.Write(HTM1);
			Response.Write("<script>function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.LgS.story.value,'内容')==0) {document.LgS.story.select(); return false;}");
			Response.Write("}");
			Response.Write("</script>");
		}

		/// <summary>
		/// Saves a section posted from the insert form. It follows the same steps as D1_3_4_1, but
		/// dates the new row one second after the section named by N5_ID. It always returns to
		/// D1_3_4.
		/// </summary>
		private void D1_3_4_6()
		{
			string CK_SQL;
			string N1_ID,N2_ID,N5_ID,N5_1,N5_2,N5_4,N5_TB,U1_1,BodyID,N5_5,B1_ID,N1_9;
			int M_TB;
			
			M_TB=pnx.Get_MaxTB();
			N1_ID=pnx.cfw2("N1_ID");
			N2_ID=pnx.cfw2("N2_ID");
			B1_ID=pnx.cfw2("B1_ID");
			N5_ID=pnx.cfw2("N5_ID");
			N5_1=pnx.cfw("N5_1");
			N5_4=pnx.cfw("story");

			// Default time for the new row; it is kept when no section is found for N5_ID.
			N5_2=DateTime.Now.ToString();
			string CkDate="";

			CK_SQL="select N2_ID from P_QZ_N2 where N1_ID="+N1_ID+" and SubID="+N2_ID;
			if (pnx.CkDB(CK_SQL)=="Y") {
				Response.Write("<script>alert('在本身有子目录的情况下不能记录文章内容!');window.history.go(-1)</script>");
				Response.End();
			}
			
			CK_SQL="select U1_1 from P_QZ_N1 where N1_ID="+N1_ID;
			U1_1=pnx.GetDB(CK_SQL,"U1_1");
			if (U1_1!=LoginName) {
				pnx.GoTo("LanlaDex.aspx?A=D1_3_3&N1_ID="+N1_ID,"权限不足！");
			}

			BodyID=pnx.ubb_news(N5_4);
			N5_5="5";
			
			// The anchor section is read from the table named by the record's N5_TB, while the new
			// row goes to MyTB, which can be a different table.
			CK_SQL="select N5_TB from P_QZ_N1 where N1_ID="+N1_ID;
			N5_TB=pnx.GetDB(CK_SQL,"N5_TB");
			
			CK_SQL="select N5_2 from P_QZ_N5_"+N5_TB+" where N5_ID="+N5_ID;
			CkDate=pnx.GetDB(CK_SQL,"N5_2");
			if (CkDate!="") {
			
				// Example: an anchor stored at 10:00:00 gives the new row 10:00:01.
				DateTime d;
				d=Convert.ToDateTime(CkDate);
				d=d.AddSeconds(1);
				N5_2=d.ToString();
			}
			
			string MyTB;
			int B_TB=Get_N5_TB();
			MyTB=B_TB.ToString();
			New_N5_TB(M_TB,ref(MyTB));

			CK_SQL="insert into P_QZ_N5_"+MyTB+"(N1_ID,N2_ID,U1_1,N5_1,N5_2,N5_3,N5_4,N5_5) values("+N1_ID+","+N2_ID+",'"+LoginName+"','"+N5_1+"','"+N5_2+"','"+N5_5+"','"+N5_4+"','"+BodyID+"')";
			// N5_ID2 is kept apart from N5_ID, which still names the anchor section.
			string N5_ID2=GetNewID(CK_SQL,MyTB);
			if (N5_ID2!="") {
				CK_SQL="update P_QZ_N9 set N5_ID="+N5_ID2+",N5_TB="+MyTB+" where N5_ID=-1 and N5_TB=-1 and U1_1='"+LoginName+"'";
				pnx.WriteDB(CK_SQL);
			}

			CK_SQL="select N1_9 from P_QZ_N1 where N1_ID="+N1_ID;
			N1_9=pnx.GetDB(CK_SQL,"N1_9");
			if (N1_9=="2") {
				CK_SQL="update P_QZ_N1 set N1_9='3' where N1_ID="+N1_ID;
				pnx.WriteDB(CK_SQL);
			}
			
			pnx.GoTo("LanlaDex.aspx?A=D1_3_4&N1_ID="+N1_ID+"&N2_ID="+N2_ID);
		}
		//----------------------------
		//D1_3_5 目录管理
		// ---------------------------
		private void D1_3_5()
		{
			// Builds the directory management page. It writes client scripts for expanding rows
			// and checking the forms. It then fills template 10, repeating its directory list part
			// once per directory through the SQL or MDB builder.
			string SQL,N1_ID,B1_ID;
			string N1_1="";
			string B1_1;
			string HTM;

			N1_ID = pnx.ckw2 ("N1_ID");

			string[] wArray = new string[2];
			int L;
			for (L=0;L<2;L++){ wArray[L] = ""; }
			StringBuilder HTM1=new StringBuilder();
			
			SQL = "select B1_ID,N1_1 from P_QZ_N1 where N1_ID=" + N1_ID;

			pnx.GetDB2(SQL,"B1_ID,N1_1",ref(wArray));
			B1_ID = wArray[0].ToString ();
			N1_1 = wArray[1].ToString ();
			
			pnx.JsCo();
			pnx.JsCk();

			// X(j) toggles the display of element j and swaps the icon image P+j between the open
			// and closed line images; the tree builders emit matching T and PT ids.
			Response.Write("<script>");  
			Response.Write("function X(j)");
			Response.Write("{");
			Response.Write("x='if('+j+'.style.display==\"none\"){'+j+'.style.display=\"\";document.images.P'+j+'.src=\"admin/img/line_0.gif\";}else{'+j+'.style.display=\"none\";document.images.P'+j+'.src=\"admin/img/line_2.gif\";}'");
			Response.Write(";eval(x);");
			Response.Write("}</script>");

			Response.Write("<script>"); 
			Response.Write("function ck()");
			Response.Write("{");
			Response.Write("if(CkTxt2(document.L.N2_1.value,'目录名称')==0) {document.L.N2_1.select(); return false;}");
			Response.Write("if(CkNum(document.L.N2_3.value,'目录排序')==0) {document.L.N2_3.select(); return false;}");
			Response.Write("}</script>");

			// Ck2 rejects the Reg form unless at least one N2_ID box and one Sel choice are
			// checked.
			Response.Write("<script>");
			Response.Write("function Ck2()");
			Response.Write("{");
			Response.Write("n=Reg.elements.length;S=0;");
			Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='N2_ID'){if(Reg.elements[i].checked==true){S++;}}}");
			Response.Write("if(S<1){alert('请选择目录！');return false;}");
			Response.Write("S=0;");
			Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='Sel'){if(Reg.elements[i].checked==true){S++;}}}");
			Response.Write("if(S<1){alert('请选择一个要操作的功能！');return false;}");
			Response.Write("}");
			Response.Write("</script>");

			HTM1.Append(web_head("10"));
			HTM1.Append(pnx.ReadMB(M1_1,"10","M1_5"));

			HTM1.Replace ("<!--区公用代码-->",MB_Menu);

			B1_1=pnx.NB_Get(M1_1,B1_ID,"B1_1");
			HTM1.Replace ("<!--本类名称-->",B1_1);
			HTM1.Replace ("<!--类别编号-->",B1_ID);

			HTM1.Replace ("<!--标题-->",N1_1);
			HTM1.Replace ("<!--编号-->",N1_ID);
			HTM1.Replace ("<!--类别号-->",B1_ID);

			// The template must contain the 目录列表 marker at least twice: P[0] is the page head,
			// P[1] the row template and P[2] the tail; fewer markers make the indexing throw
			// IndexOutOfRangeException.
			Regex r=new Regex("<!--目录列表-->");
			string[] P=r.Split(HTM1.ToString());

			HTM1.Length=0;
			HTM1.Append(P[0]);
			HTM=P[1].ToString();

			// SelSQL "0" uses the SQL Server builder and "1" the OleDb one; any other value leaves
			// the list empty.
			switch (pnx.SelSQL()) 
			{
				case ("0"):
					HTM1.Append(D1_3_5_1_SQL(N1_ID,HTM)); break;
				case ("1"):
					HTM1.Append(D1_3_5_1_MDB(N1_ID,HTM)); break;
			}
			HTM1.Append(P[2]);

			// When the record has no directories at all, CO('Set_1') is called in the page.
			SQL="select N2_ID from P_QZ_N2 where N1_ID="+N1_ID;
			if (pnx.CkDB(SQL)=="N")
			{
				HTM1.Append("<script>CO('Set_1')</script>");
			}

			HTM1.Append(web_end());

			Response.Write(HTM1);
		}

		/// <summary>
		/// Renders the top-level directories (SubID 0) of record N1_ID, ordered by N2_3 descending
		/// and then N2_ID, each followed by a hidden div holding its sub-tree.
		/// </summary>
		private string D1_3_5_1_SQL(string N1_ID,string HTM)
		{
			StringBuilder HTM1=new StringBuilder();
			StringBuilder HTM2=new StringBuilder();

			string SQL,N2_ID,N2_1,N2_2,N2_3;
			string S1;
			string P1;

			SQL = "select * from P_QZ_N2 where SubID=0 and N1_ID=" + N1_ID + " order by N2_3 DESC,N2_ID";

			string[] wArray = new string[5];
			int L;
			for (L=0;L<5;L++)
			{ 
				wArray[L] = ""; 
			}

			SqlConnection myConnection=new SqlConnection(pnx.MySQL());
			SqlCommand myCommand=new SqlCommand(SQL);

			myCommand.Connection=myConnection;
			myCommand.Connection.Open();
			// The reader stays open while the recursive sub-tree calls run, each opening its own
			// connection, so one connection per tree level is open at once.
			SqlDataReader myReader=myCommand.ExecuteReader();
			try
			{
				while(myReader.Read())
				{ 
					N2_ID=myReader["N2_ID"].ToString();
					N2_1=myReader["N2_1"].ToString();
					N2_2=myReader["N2_2"].ToString();
					N2_3=myReader["N2_3"].ToString();

					// HTM1 holds one filled copy of the row template and is cleared after being
					// appended to HTM2, so the placeholders of earlier rows are not replaced
					// again.
					HTM1.Append(HTM);
					HTM1.Replace ("<!--目录编号-->",N2_ID);
					HTM1.Replace ("<!--目录名称-->",N2_1);
					HTM1.Replace ("<!--目录排队-->",N2_3);
					HTM1.Replace ("<!--目录时间-->",N2_2);

					S1="";
					P1="";

					SQL="select * from P_QZ_N2 where SubID="+N2_ID;
					// A directory with children gets a toggle icon and a link that only expands
					// it; a leaf links to the article list D1_3_4 for that directory.
					if (pnx.CkDB(SQL)=="Y")
					{
						S1="<img ID=PT"+N2_ID+" align=absmiddle src=admin/img/line_2.gif onclick=X('T"+N2_ID+"')>";
						P1="javascript:X('T"+N2_ID+"') ";
					}
					else
					{						
						S1="<img align=absmiddle src=admin/img/line_0.gif >";
						P1="LanlaDex.aspx?A=D1_3_4&N2_ID="+N2_ID+"&N1_ID="+N1_ID;
					}

					HTM1.Replace ("<!--目录状态-->",S1);
					HTM1.Replace ("<!--目录URL-->",P1);

					HTM2.Append(HTM1);

					HTM1.Length=0;

					// The div id T plus N2_ID is what X() and the PT icon refer to; the div starts
					// hidden.
					HTM2.Append("<div ID=T"+N2_ID+" class=nb_tr onMouseover=this.className='zt_1' onMouseout=this.className='nb_tr' style=display:none>");
					HTM2.Append(D1_3_5_1_Sub_SQL(N1_ID,N2_ID,0,HTM));
					HTM2.Append("</div>");
				}
				myCommand.Connection.Close();
			}
			finally
			{
				// The finally block closes the connection even when reading or the nested calls
				// throw.
				myConnection.Close();
			}

			return HTM2.ToString();
		}

		/// <summary>
		/// Same rendering as D1_3_5_1_SQL, but through OleDb with the connection string from
		/// pnx.MyMDB.
		/// </summary>
		private string D1_3_5_1_MDB(string N1_ID,string HTM)
		{
			StringBuilder HTM1=new StringBuilder();
			StringBuilder HTM2=new StringBuilder();

			string SQL,N2_ID,N2_1,N2_2,N2_3;
			string S1;
			string P1;

			SQL = "select * from P_QZ_N2 where SubID=0 and N1_ID=" + N1_ID + " order by N2_3 DESC,N2_ID";

			string[] wArray = new string[5];
			int L;
			for (L=0;L<5;L++)
			{ 
				wArray[L] = ""; 
			}

			OleDbConnection myConnection=new OleDbConnection(pnx.MyMDB());
			OleDbCommand myCommand=new OleDbCommand(SQL);

			myCommand.Connection=myConnection;
			myCommand.Connection.Open();
			OleDbDataReader myReader=myCommand.ExecuteReader();
			try
			{
				while(myReader.Read())
				{ 
					N2_ID=myReader["N2_ID"].ToString();
					N2_1=myReader["N2_1"].ToString();
					N2_2=myReader["N2_2"].ToString();
					N2_3=myReader["N2_3"].ToString();

					HTM1.Append(HTM);
					HTM1.Replace ("<!--目录编号-->",N2_ID);
					HTM1.Replace ("<!--目录名称-->",N2_1);
					HTM1.Replace ("<!--目录排队-->",N2_3);
					HTM1.Replace ("<!--目录时间-->",N2_2);

					S1="";
					P1="";

					SQL="select * from P_QZ_N2 where SubID="+N2_ID;
					if (pnx.CkDB(SQL)=="Y")
					{
						S1="<img ID=PT"+N2_ID+" align=absmiddle src=admin/img/line_2.gif onclick=X('T"+N2_ID+"')>";
						P1="javascript:X('T"+N2_ID+"') ";
					}
					else
					{						
						S1="<img align=absmiddle src=admin/img/line_0.gif >";
						P1="LanlaDex.aspx?A=D1_3_4&N2_ID="+N2_ID+"&N1_ID="+N1_ID;
					}

					HTM1.Replace ("<!--目录状态-->",S1);
					HTM1.Replace ("<!--目录URL-->",P1);

					HTM2.Append(HTM1);
					HTM1.Length=0;

					HTM2.Append("<div ID=T"+N2_ID+" class=nb_tr onMouseover=this.className='zt_1' onMouseout=this.className='nb_tr' style=display:none>");
					HTM2.Append(D1_3_5_1_Sub_MDB(N1_ID,N2_ID,0,HTM));
					HTM2.Append("</div>");
				}
				myCommand.Connection.Close();
			}
			finally
			{
				myConnection.Close();
			}

			return HTM2.ToString();
		}

		/// <summary>
		/// Renders the children of directory N2_ID and, through recursion, all their descendants; W
		/// is the indent in pixels for this level.
		/// </summary>
		private string D1_3_5_1_Sub_SQL(string N1_ID,string N2_ID,int W,string HTM)
		{
			StringBuilder HTM1=new StringBuilder();
			StringBuilder HTM2=new StringBuilder();

			string SQL,N2_1,N2_2,N2_3;
			string S1;
			string P1;
			int WW=0;

			SQL="select * from P_QZ_N2 where SubID="+N2_ID+" order by N2_3 DESC,N2_ID";
			SqlConnection myConnection=new SqlConnection(pnx.MySQL());
			SqlCommand myCommand=new SqlCommand(SQL);

			myCommand.Connection=myConnection;
			myCommand.Connection.Open();
			SqlDataReader myReader=myCommand.ExecuteReader();
			try
			{
				while(myReader.Read())
				{ 
					// The indent grows by 16 once per level, and only when there is at least one
					// child: top-level children get 16, their children 32, and so on.
					if (WW<1) { W=W+16;WW++; }

					N2_ID=myReader["N2_ID"].ToString();
					N2_1=myReader["N2_1"].ToString();
					N2_2=myReader["N2_2"].ToString();
					N2_3=myReader["N2_3"].ToString();

					HTM1.Append(HTM);
					HTM1.Replace ("<!--目录编号-->",N2_ID);
					HTM1.Replace ("<!--目录名称-->",N2_1);
					HTM1.Replace ("<!--目录排队-->",N2_3);
					HTM1.Replace ("<!--目录时间-->",N2_2);

					S1="";
					P1="";

					// Checks whether this child has children of its own, choosing the toggle icon
					// or the article link as in the top-level builder.
					SQL="select * from P_QZ_N2 where SubID="+N2_ID;
					if (pnx.CkDB(SQL)=="Y")
					{
						// A spacer image W pixels wide shifts the icon to the right for the level.
						S1="<img src=admin/img/temp.gif width="+W+" height=1><img ID=PT"+N2_ID+" align=absmiddle src=admin/img/line_2.gif onclick=X('T"+N2_ID+"')>";
						P1="javascript:X('T"+N2_ID+"') ";
					}
					else
					{						
						S1="<img src=admin/img/temp.gif width="+W+" height=1><img align=absmiddle src=admin/img/line_0.gif >";
						P1="LanlaDex.aspx?A=D1_3_4&N2_ID="+N2_ID+"&N1_ID="+N1_ID;
					}

					HTM1.Replace ("<!--目录状态-->",S1);
					HTM1.Replace ("<!--目录URL-->",P1);

					HTM2.Append(HTM1);
					HTM1.Length=0;

					HTM2.Append("<div ID=T"+N2_ID+" class=nb_tr onMouseover=this.className='zt_1' onMouseout=this.className='nb_tr' style=display:none>");
					// The recursion ends at directories without children. The SubID links must
					// form a tree, because a directory that is its own ancestor would recurse
					// without end.
					HTM2.Append(D1_3_5_1_Sub_SQL(N1_ID,N2_ID,W,HTM));
					HTM2.Append("</div>");
				}
				myCommand.Connection.Close();
			}
			finally
			{
				myConnection.Close();
			}

			return HTM2.ToString();
		}

		/// <summary>
		/// OleDb twin of D1_3_5_1_Sub_SQL, with the same indent and recursion rules.
		/// </summary>
		private string D1_3_5_1_Sub_MDB(string N1_ID,string N2_ID,int W,string HTM)
		{
			StringBuilder HTM1=new StringBuilder();
			StringBuilder HTM2=new StringBuilder();

			string SQL,N2_1,N2_2,N2_3;
			string S1;
			string P1;
			int WW=0;

			SQL="select * from P_QZ_N2 where SubID="+N2_ID+" order by N2_3 DESC,N2_ID";
			OleDbConnection myConnection=new OleDbConnection(pnx.MyMDB());
			OleDbCommand myCommand=new OleDbCommand(SQL);

			myCommand.Connection=myConnection;
			myCommand.Connection.Open();
			OleDbDataReader myReader=myCommand.ExecuteReader();
			try
			{
				while(myReader.Read())
				{ 
					if (WW<1) { W=W+16;WW++; }

					N2_ID=myReader["N2_ID"].ToString();
					N2_1=myReader["N2_1"].ToString();
					N2_2=myReader["N2_2"].ToString();
					N2_3=myReader["N2_3"].ToString();

					HTM1.Append(HTM);
					HTM1.Replace ("<!--目录编号-->",N2_ID);
					HTM1.Replace ("<!--目录名称-->",N2_1);
					HTM1.Replace ("<!--目录排队-->",N2_3);
					HTM1.Replace ("<!--目录时间-->",N2_2);

					S1="";
					P1="";

					SQL="select * from P_QZ_N2 where SubID="+N2_ID;
					if (pnx.CkDB(SQL)=="Y")
					{
						S1="<img src=admin/img/temp.gif width="+W+" height=1><img ID=PT"+N2_ID+" align=absmiddle src=admin/img/line_2.gif onclick=X('T"+N2_ID+"')>";
						P1="javascript:X('T"+N2_ID+"') ";
					}
					else
					{						
						S1="<img src=admin/img/temp.gif width="+W+" height=1><img align=absmiddle src=admin/img/line_0.gif >";
						P1="LanlaDex.aspx?A=D1_3_4&N2_ID="+N2_ID+"&N1_ID="+N1_ID;
					}

					HTM1.Replace ("<!--目录状态-->",S1);
					HTM1.Replace ("<!--目录URL-->",P1);

					HTM2.Append(HTM1);
					HTM1.Length=0;

					HTM2.Append("<div ID=T"+N2_ID+" class=nb_tr onMouseover=this.className='zt_1' onMouseout=this.className='nb_tr' style=display:none>");
					HTM2.Append(D1_3_5_1_Sub_MDB(N1_ID,N2_ID,W,HTM));
					HTM2.Append("</div>");
				}
				myCommand.Connection.Close();
			}
			finally
			{
				myConnection.Close();
			}

			return HTM2.ToString();
		}

		/// <summary>
		/// Adds a top-level directory (SubID 0) to the record after the owner check. N2_2 gets the
		/// current time. N2_3, the sort value, is inserted without quotes, so it must be numeric,
		/// which the client ck() checks with CkNum.
		/// </summary>
		private void D1_3_5_2()
		{
			string SQL;
			string N1_ID,N2_1,N2_3;
			string U1_1;
			
			N1_ID=pnx.cfw2("N1_ID");
			N2_1=pnx.cfw2("N2_1");
			N2_3=pnx.cfw2("N2_3");

			SQL="select U1_1 from P_QZ_N1 where N1_ID="+N1_ID;
			U1_1=pnx.GetDB(SQL,"U1_1");
			if (U1_1!=LoginName)
			{
				pnx.GoTo("LanlaDex.aspx?A=D1_3_5&N1_ID="+N1_ID,"权限不足！");
			}

			SQL="insert into P_QZ_N2(N1_ID,N2_1,N2_2,N2_3,SubID) values("+N1_ID+",'"+N2_1+"','"+DateTime.Now+"',"+N2_3+",0)";
			pnx.WriteDB(SQL);

			pnx.GoTo("LanlaDex.aspx?A=D1_3_5&N1_ID="+N1_ID);
		}

		/// <summary>
		/// Dispatches the directory action chosen in Sel: Sub, Edit, Del and Move go to D1_3_5_4,
		/// D1_3_5_6, D1_3_5_8 and D1_3_5_9 with the posted N2_ID; any other value does nothing.
		/// </summary>
		private void D1_3_5_3()
		{
			string N2_ID;
			string Sel;

			N2_ID=pnx.cfw2("N2_ID");
			Sel=pnx.cfw2("Sel");

			switch (Sel)
			{
				case ("Sub"):
					D1_3_5_4(N2_ID);return;
				case ("Edit"):
					D1_3_5_6(N2_ID);return;
				case ("Del"):
					D1_3_5_8(N2_ID);return;
				case ("Move"):
					D1_3_5_9(N2_ID);return;
			}
		}
	}
}

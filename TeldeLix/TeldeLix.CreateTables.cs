/*
 * Creates SQL Server tables and their indexes from a comma-separated list of codes, one table per
 * code, and reports each result as HTML in the page response. D2_2_4 first makes two calls, opens
 * a styled scrolling div and calls TestSQL. If TestSQL sets its first ref argument to "N", the
 * method stops before any table work. Otherwise each code selects a switch case that fills one
 * shared StringBuilder with a CREATE TABLE and any CREATE INDEX statements. That text goes to
 * belrinia.WriteSql in one call. An exception prints a failure line and the loop moves to the next
 * code, and a closing note follows the loop.
 */
using System;

namespace TeldeLix
{
	public partial class TeldeLix : System.Web.UI.Page
	{
		
		/// <summary>
		/// Takes no arguments and returns nothing. Its input comes from belrinia.cf("Sel") and its
		/// output goes only to Response, so the result for each code can only be read from the HTML
		/// it writes.
		/// </summary>
		private void D2_2_4() 
		{

			// These two calls run before any output and before the connection test, so their
			// effects happen ahead of all table creation.
			belrinia.IsReg(evvitor());
			GetPower1();

			// stra first receives the connection status from TestSQL and is later reused to hold
			// each batch of SQL text. stab receives HTML from TestSQL, which is written out as it
			// is.
			string stra = "";
			string stab = "";
			// str holds the current code from the selection on each pass.
			string str = "";
			// strN holds the table name shown in the success line. Only matching cases assign it,
			// and it is not reset at the start of each pass.
			string strN = "";
			// One builder serves every code and is emptied at the top of each pass.
			System.Text.StringBuilder strSQL = new System.Text.StringBuilder();

			// The selection is a comma-separated list of codes, such as "1,2,14". Split does no
			// trimming, so "1, 2" gives "1" and " 2", and " 2" matches no case label. An empty
			// selection splits into a single empty element, which falls to default.
			string strSel = belrinia.cf("Sel");
			string[] strTmp=strSel.Split(',');
			
			// The style, body and div are written before any work. All later messages, including
			// TestSQL's HTML, then appear inside the 600 by 200 scrolling box with a 12 font size.
			Response.Write("<style>body,div{font-size:12}.dd{OVERFLOW-Y:auto;width:600;height:200;scrollbar-face-color:#688BC3}</style>");
			Response.Write("<body><div class=dd>");
			// TestSQL fills both strings by reference. stab is written whatever the outcome, and
			// only the exact value "N" in stra ends the method.
			TestSQL(ref stra,ref stab);
			Response.Write(stab);
			if (stra=="N")
			{
				// The message says the database connection failed and the operation has been
				// stopped. No table code is looked at after this.
				Response.Write("<br>由于数据库连接失败！操作被终止！<br>");
				return;
			}
			
			// Codes are handled in the order given. A code that appears twice is tried twice, and
			// SQL Server raises an error on a second CREATE TABLE for a name that already exists,
			// which the catch below reports.
			for(int j=0; j<strTmp.Length;j++)
			{
				// ToString on a string element returns the same text. The result is compared
				// exactly, with case and spaces, against the case labels.
				str=strTmp[j].ToString();
				// Setting Length to 0 empties the builder. Without it, the previous code's
				// statements would be sent again in front of this code's statements.
				strSQL.Length = 0;
				// The try covers both building the text and running it, so an exception from
				// WriteSql for one code is reported and the loop still goes on to the next code.
				try
				{					
					switch(str)
					{
						// Statements are appended with no separator. T-SQL accepts a new statement
						// directly after the closing bracket of the previous one, so each batch
						// reads as a run of CREATE statements. IDENTITY (1, 1) numbers B1_ID from
						// 1 upward in steps of 1.
						case "1":
							strN="P_QZ_B1";
							// COLLATE Chinese_PRC_CI_AS is applied to every nvarchar and text
							// column in these tables. It makes comparisons and sorting
							// case-insensitive and accent-sensitive.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_B1] ([B1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [SubID] [decimal](18, 0) NULL , [B1_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B1_2] [int] NULL , [B1_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B1_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B1_5] [nvarchar] (8) COLLATE Chinese_PRC_CI_AS NULL , [B1_6] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B1_7] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B1_8] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [B1_9] [datetime] NULL , [B1_10] [int] NULL , [B1_11] [int] NULL , [B1_12] [int] NULL , [B1_13] [int] NULL ) ON [PRIMARY]");

							// A table can have only one clustered index, and it sets the stored
							// row order. Here rows are ordered by B1_5 descending, then SubID
							// descending, then B1_2 ascending.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_B1] ON [dbo].[P_QZ_B1]([B1_5] DESC , [SubID] DESC , [B1_2]) ON [PRIMARY]");

							// This nonclustered index repeats the clustered key and adds B1_3 and
							// B1_4, so a search on all five columns can be answered from the index
							// alone.
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B1_1] ON [dbo].[P_QZ_B1]([B1_5] DESC , [SubID] DESC , [B1_2], [B1_3], [B1_4]) ON [PRIMARY]");

							break;
						case "2":
							strN="P_QZ_B2";
							// B6_ID, B5_TB and B5_ID are NOT NULL with no IDENTITY, so every
							// insert into P_QZ_B2 must supply all three values itself.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_B2] ([B6_ID] [decimal](18, 0) NOT NULL , [B5_TB] [int] NOT NULL , [B5_ID] [decimal](18, 0) NOT NULL , [B1_ID] [decimal](18, 0) NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_1] [datetime] NULL , [B6_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_5] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B6_6] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_7] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B6_13] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_14] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL , [B6_17] [int] NULL , [B6_18] [nvarchar] (7) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");
							// Rows are stored by B6_7 and then B6_1, both descending. Each
							// nonclustered index after this covers one column, and IX_P_QZ_B2_6
							// covers B6_7 alone.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_B2_7] ON [dbo].[P_QZ_B2]([B6_7] DESC , [B6_1] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B2] ON [dbo].[P_QZ_B2]([B6_ID] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B2_1] ON [dbo].[P_QZ_B2]([B5_TB] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B2_2] ON [dbo].[P_QZ_B2]([B5_ID] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B2_3] ON [dbo].[P_QZ_B2]([B1_ID] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B2_4] ON [dbo].[P_QZ_B2]([U1_1] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B2_6] ON [dbo].[P_QZ_B2]([B6_7] DESC) ON [PRIMARY]");
							break;
						case "3":
							strN="P_QZ_B3";
							// Uses the same B6 column family as case 2, with more columns such as
							// U1_1_2, B6_2, B6_3_2, B6_8, B6_9 and B6_10. Unlike case 2, B6_ID
							// here is an IDENTITY.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_B3] ([B6_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B5_TB] [int] NULL , [B1_ID] [decimal](18, 0) NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U1_1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_1] [datetime] NULL , [B6_2] [datetime] NULL , [B6_3] [int] NULL , [B6_3_2] [int] NULL , [B6_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_5] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B6_6] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_7] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B6_8] [datetime] NULL , [B6_9] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_10] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_13] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_14] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL , [B6_17] [int] NULL , [B6_18] [nvarchar] (7) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");
							// Rows are stored by B1_ID, then B6_2, then B6_1, all descending. The
							// suffix _8 belongs to this clustered index, so the nonclustered names
							// that follow skip it.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_B3_8] ON [dbo].[P_QZ_B3]([B1_ID] DESC , [B6_2] DESC , [B6_1] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3] ON [dbo].[P_QZ_B3]([B6_ID] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_1] ON [dbo].[P_QZ_B3]([B6_1] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_2] ON [dbo].[P_QZ_B3]([B6_2] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_3] ON [dbo].[P_QZ_B3]([B1_ID] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_4] ON [dbo].[P_QZ_B3]([B6_7] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_5] ON [dbo].[P_QZ_B3]([U1_1] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_6] ON [dbo].[P_QZ_B3]([U1_1_2] DESC) ON [PRIMARY]");
							// From here several composite indexes list B6_1, B6_2, U1_1, U1_1_2
							// and B6_7 in different leading orders. SQL Server can seek only on
							// the leading column of an index, so [B6_2],[B6_1] and [B6_1],[B6_2]
							// serve different searches.
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_7] ON [dbo].[P_QZ_B3]([B6_7] DESC , [B6_2] DESC , [B6_1] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_9] ON [dbo].[P_QZ_B3]([B5_TB] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_10] ON [dbo].[P_QZ_B3]([B6_2] DESC , [B6_1] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_11] ON [dbo].[P_QZ_B3]([B6_1] DESC , [B6_2] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_12] ON [dbo].[P_QZ_B3]([U1_1] DESC , [B6_1] DESC , [B6_2] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_13] ON [dbo].[P_QZ_B3]([U1_1_2] DESC , [B6_2] DESC , [B6_1] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_14] ON [dbo].[P_QZ_B3]([U1_1] DESC , [B6_2] DESC , [B6_1] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_15] ON [dbo].[P_QZ_B3]([B6_3_2] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_16] ON [dbo].[P_QZ_B3]([B6_10] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B3_17] ON [dbo].[P_QZ_B3]([B6_17] DESC) ON [PRIMARY]");
							break;
						case "4":
							strN="P_QZ_B4";
							// Here B1_ID is a text column, not decimal as in the other tables.
							// TEXTIMAGE_ON [PRIMARY] puts text data in the PRIMARY filegroup. SQL
							// Server accepts this clause only on a table with a text, ntext or
							// image column, and this table has one.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_B4] ([B4_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B1_ID] [text] COLLATE Chinese_PRC_CI_AS NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");

							// Rows are stored by U1_1 descending. This clustered index is not
							// declared UNIQUE, so SQL Server adds a hidden uniquifier to rows
							// whose keys repeat.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_B4] ON [dbo].[P_QZ_B4]([U1_1] DESC ) ON [PRIMARY]");

							break;
						case "5":
							strN="P_QZ_B5_0";
							// This is the widest table in the B6 family. It has four text columns
							// and two nvarchar(4000) columns, and 4000 is the largest fixed length
							// nvarchar takes.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_B5_0] ([B5_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B6_ID] [decimal](18, 0) NOT NULL , [SubID] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_1] [datetime] NULL , [B6_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_5] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B6_6] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_7] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B6_10] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_11] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_12] [int] NULL , [B6_13] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_14] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL , [B6_15] [text] COLLATE Chinese_PRC_CI_AS NULL , [B6_16] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B6_17] [int] NULL , [B6_18] [nvarchar] (7) COLLATE Chinese_PRC_CI_AS NULL , [B6_19] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_20] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B6_21] [nvarchar] (4000) COLLATE Chinese_PRC_CI_AS NULL , [B6_22] [nvarchar] (4000) COLLATE Chinese_PRC_CI_AS NULL , [B6_23] [text] COLLATE Chinese_PRC_CI_AS NULL , [B6_24] [text] COLLATE Chinese_PRC_CI_AS NULL , [B6_25] [text] COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
							// The clustered key mixes directions: B6_ID descending, then SubID and
							// B6_1 ascending. SubID is nvarchar(1) in this table, while in P_QZ_B1
							// it is decimal.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_B5_4] ON [dbo].[P_QZ_B5_0]([B6_ID] DESC, [SubID], [B6_1]) ON [PRIMARY]");
							// The nonclustered indexes below each cover one column, descending.
							// IX_P_QZ_B5 repeats the leading column of the clustered key on its
							// own.
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B5] ON [dbo].[P_QZ_B5_0]([B6_ID] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B5_1] ON [dbo].[P_QZ_B5_0]([B6_1] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B5_2] ON [dbo].[P_QZ_B5_0]([B6_7] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B5_3] ON [dbo].[P_QZ_B5_0]([B6_17] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B5_5] ON [dbo].[P_QZ_B5_0]([B6_10] DESC) ON [PRIMARY]");
							break;
						case "6":
							// Code "6" creates P_QZ_B12, so case labels do not follow table
							// suffixes. Find a table by its case label, not by its name.
							strN="P_QZ_B12";
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_B12] ([B12_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B12_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [B12_2] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B12_3] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B12_4] [text] COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
							// Rows are stored by B12_2, a one-character column, so many rows can
							// share one key. The next index on B12_ID gives lookups by the
							// identity value.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_B12_1] ON [dbo].[P_QZ_B12]([B12_2] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B12] ON [dbo].[P_QZ_B12]([B12_ID] DESC) ON [PRIMARY]");
							break;
						case "7":
							strN="P_QZ_B7";
							// This three-column table is stored in order of the one-character B7_3
							// column.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_B7] ([B7_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B7_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B7_2] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B7_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_B7] ON [dbo].[P_QZ_B7]([B7_3] DESC ) ON [PRIMARY]");

							break;
						case "8":
							strN="P_QZ_B8";
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_B8] ([B8_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B8_1] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B8_2] [nvarchar] (5) COLLATE Chinese_PRC_CI_AS NULL , [B8_3] [nvarchar] (5) COLLATE Chinese_PRC_CI_AS NULL , [B8_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B8_5] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [B8_6] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B8_7] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B8_8] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [B8_9] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B8_10] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");

							// P_QZ_B8 gets no clustered index, so its rows are stored as a heap.
							// Both indexes are nonclustered, and the one on B8_ID is ascending,
							// unlike most keys in this method.
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B8] ON [dbo].[P_QZ_B8]([B8_ID]) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_B8_1] ON [dbo].[P_QZ_B8]([B8_4] DESC ) ON [PRIMARY]");

							break;
						case "9":
							strN="P_QZ_B9";
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_B9] ([B9_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B5_ID] [decimal](18, 0) NULL , [B5_TB] [int] NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B9_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B9_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B9_3] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B9_4] [datetime] NULL , [B9_5] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");

							// Rows are stored by B9_5, U1_1 and B9_4, all descending. B5_ID and
							// B5_TB are defined but get no index.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_B9_3] ON [dbo].[P_QZ_B9]([B9_5] DESC , [U1_1] DESC , [B9_4] DESC) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_B9] ON [dbo].[P_QZ_B9]([B9_ID] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B9_1] ON [dbo].[P_QZ_B9]([U1_1] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_B9_2] ON [dbo].[P_QZ_B9]([B9_5] DESC) ON [PRIMARY]");
							break;
						case "10":
							strN="P_QZ_B10";
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_B10] ([B10_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B10_1] [int] NULL , [B10_2] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [B10_4] [int] NULL , [B10_5] [int] NULL , [B10_6] [int] NULL ) ON [PRIMARY]");

							// B10_ID is the clustered key in ascending order and gets a second,
							// nonclustered index in descending order below.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_B10] ON [dbo].[P_QZ_B10]([B10_ID]) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_B10_1] ON [dbo].[P_QZ_B10]([B10_2] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_B10_2] ON [dbo].[P_QZ_B10]([B10_ID] DESC ) ON [PRIMARY]");

							break;
						case "11":
							strN="P_QZ_B11";
							// The text column B11_2 is why this table needs TEXTIMAGE_ON. The
							// clustered key groups rows by B1_ID and orders each group by the
							// datetime B11_3, with later values first.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_B11] ([B11_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B1_ID] [decimal](18, 0) NULL , [B11_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B11_2] [text] COLLATE Chinese_PRC_CI_AS NULL , [B11_3] [datetime] NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_B11] ON [dbo].[P_QZ_B11]([B1_ID] DESC , [B11_3] DESC ) ON [PRIMARY]");

							break;
						case "12":
							strN="P_QZ_MB";
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_MB] ([MB_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [M1_1] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [M1_2] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [M1_3] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [M1_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [M1_5] [text] COLLATE Chinese_PRC_CI_AS NULL , [M1_6] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");

							// The key is made of three short columns, M1_1, M1_2 and M1_4, so rows
							// with equal values of these columns are stored together.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_MB] ON [dbo].[P_QZ_MB]([M1_1] DESC , [M1_2] DESC , [M1_4] DESC ) ON [PRIMARY]");

							break;
						case "13":
							strN="P_QZ_S1";
							// Code "13" creates only the table, with no index of any kind, so
							// P_QZ_S1 is a heap.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_S1] ([S1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [S1_1] [nvarchar] (8) COLLATE Chinese_PRC_CI_AS NULL , [S1_2] [text] COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
							break;
						case "14":
							strN="P_QZ_U1";
							// This table has U1_ID plus columns U1_1 through U1_34. U1_14 to U1_19
							// are numeric(18,0) and U1_29 to U1_31 are float.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_U1] ([U1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U1_3] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [U1_4] [datetime] NULL , [U1_5] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [U1_6] [datetime] NULL , [U1_7] [nvarchar] (40) COLLATE Chinese_PRC_CI_AS NULL , [U1_8] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U1_9] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U1_10] [nvarchar] (60) COLLATE Chinese_PRC_CI_AS NULL , [U1_11] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [U1_12] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U1_13] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [U1_14] [numeric](18, 0) NULL , [U1_15] [numeric](18, 0) NULL , [U1_16] [numeric](18, 0) NULL , [U1_17] [numeric](18, 0) NULL , [U1_18] [numeric](18, 0) NULL , [U1_19] [numeric](18, 0) NULL , [U1_20] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [U1_21] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U1_22] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U1_23] [nvarchar] (8) COLLATE Chinese_PRC_CI_AS NULL , [U1_24] [int] NULL , [U1_25] [datetime] NULL , [U1_26] [int] NULL , [U1_27] [int] NULL , [U1_28] [int] NULL , [U1_29] [float] NULL , [U1_30] [float] NULL , [U1_31] [float] NULL , [U1_32] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [U1_33] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [U1_34] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");

							// Rows are stored by the identity descending. This index takes the
							// suffix _20, so the nonclustered names run from _1 to _19 and then go
							// on to _21 for U1_9.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_U1_20] ON [dbo].[P_QZ_U1]([U1_ID] DESC ) ON [PRIMARY]");

							// Every nonclustered index in this case is on a single column,
							// descending. SQL Server needs index names to be unique only within
							// one table, so IX_P_QZ_U1_1 here does not clash with IX_P_QZ_U1_1_1
							// on P_QZ_U1_1.
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1] ON [dbo].[P_QZ_U1]([U1_1] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_1] ON [dbo].[P_QZ_U1]([U1_5] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_2] ON [dbo].[P_QZ_U1]([U1_6] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_3] ON [dbo].[P_QZ_U1]([U1_8] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_4] ON [dbo].[P_QZ_U1]([U1_14] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_5] ON [dbo].[P_QZ_U1]([U1_15] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_6] ON [dbo].[P_QZ_U1]([U1_16] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_7] ON [dbo].[P_QZ_U1]([U1_17] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_8] ON [dbo].[P_QZ_U1]([U1_18] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_9] ON [dbo].[P_QZ_U1]([U1_19] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_10] ON [dbo].[P_QZ_U1]([U1_21] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_11] ON [dbo].[P_QZ_U1]([U1_22] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_12] ON [dbo].[P_QZ_U1]([U1_24] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_13] ON [dbo].[P_QZ_U1]([U1_25] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_14] ON [dbo].[P_QZ_U1]([U1_26] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_15] ON [dbo].[P_QZ_U1]([U1_27] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_16] ON [dbo].[P_QZ_U1]([U1_28] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_17] ON [dbo].[P_QZ_U1]([U1_29] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_18] ON [dbo].[P_QZ_U1]([U1_30] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_19] ON [dbo].[P_QZ_U1]([U1_31] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U1_21] ON [dbo].[P_QZ_U1]([U1_9] DESC ) ON [PRIMARY]");
							break;
						case "15":
							strN="P_QZ_U1_1";
							// The identity column of this table is called ID instead of following
							// the prefix pattern. The table is stored by U1_1 descending.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_U1_1] ([ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U1_3] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [U1_4] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [U1_5] [datetime] NULL ) ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_U1_1_1] ON [dbo].[P_QZ_U1_1]([U1_1] DESC ) ON [PRIMARY]");

							break;
						case "17":
							// There is no case "16", so that code reaches default.
							strN="P_QZ_U3";
							// In this table U1_1 is nvarchar(250), wider than the nvarchar(20)
							// U1_1 in most other tables. It gets a nonclustered index, and rows
							// are stored by U3_1.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_U3] ([U3_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [U3_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [U3_2] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_U3_1] ON [dbo].[P_QZ_U3]([U3_1] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_U3] ON [dbo].[P_QZ_U3]([U1_1] DESC ) ON [PRIMARY]");

							break;
						case "18":
							strN="P_QZ_U4";
							// SubID is nvarchar(50) here. The clustered index on U1_1 is
							// ascending, while the nonclustered indexes that follow are
							// descending.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_U4] ([U4_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [SubID] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U4_1] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL , [U4_2] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_U4] ON [dbo].[P_QZ_U4]([U1_1]) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_U4_1] ON [dbo].[P_QZ_U4]([SubID] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U4_2] ON [dbo].[P_QZ_U4]([U4_1] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U4_3] ON [dbo].[P_QZ_U4]([U4_2] DESC ) ON [PRIMARY]");
							// Two indexes lead with U4_ID, one with SubID after it and one alone.
							// Only the first can seek on the pair.
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U4_4] ON [dbo].[P_QZ_U4]([U4_ID] DESC , [SubID] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U4_5] ON [dbo].[P_QZ_U4]([U4_ID] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U4_6] ON [dbo].[P_QZ_U4]([U1_1] DESC , [U4_ID] DESC ) ON [PRIMARY]");
							break;
						case "19":
							strN="P_QZ_U5";
							// Rows are stored by U1_1 descending. The composite index on U1_1 and
							// U5_ID supports ordered reads per U1_1.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_U5] ([U5_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U5_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [U5_2] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [U5_3] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_U5] ON [dbo].[P_QZ_U5]([U1_1] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_U5_1] ON [dbo].[P_QZ_U5]([U5_ID] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U5_2] ON [dbo].[P_QZ_U5]([U1_1] DESC , [U5_ID] DESC ) ON [PRIMARY]");
							break;
						case "20":
							strN="P_QZ_U6";
							// The text column U6_2 makes TEXTIMAGE_ON valid. Besides the identity
							// index, U1_1 gets a pairing with the datetime U6_3.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_U6] ([U6_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U6_1] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL , [U6_2] [text] COLLATE Chinese_PRC_CI_AS NULL , [U6_3] [datetime] NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_U6] ON [dbo].[P_QZ_U6]([U1_1] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_U6_1] ON [dbo].[P_QZ_U6]([U6_ID] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U6_2] ON [dbo].[P_QZ_U6]([U1_1] DESC , [U6_3] DESC ) ON [PRIMARY]");
							break;
						case "21":
							strN="P_QZ_U7";
							// U1_1 and U1_1_2 each get indexes alone and each paired with the
							// datetime U7_5. Rows are stored by U1_1.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_U7] ([U7_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U7_1] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL , [U7_2] [text] COLLATE Chinese_PRC_CI_AS NULL , [U7_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U7_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U7_5] [datetime] NULL , [U7_6] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [U1_1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_U7_3] ON [dbo].[P_QZ_U7]([U1_1] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_U7] ON [dbo].[P_QZ_U7]([U7_3] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U7_1] ON [dbo].[P_QZ_U7]([U7_4] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U7_2] ON [dbo].[P_QZ_U7]([U1_1_2] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U7_4] ON [dbo].[P_QZ_U7]([U7_5] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U7_5] ON [dbo].[P_QZ_U7]([U1_1_2] DESC , [U7_5] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U7_6] ON [dbo].[P_QZ_U7]([U1_1] DESC , [U7_5] DESC ) ON [PRIMARY]");
							break;
						case "22":
							strN="P_QZ_U8";
							// In this table U1_1 is declared NOT NULL, while every other U1_1 is
							// nullable. The four-column clustered key ends with U8_ID, so no two
							// rows share the full key.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_U8] ([U8_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NOT NULL , [U8_1] [nvarchar] (3) COLLATE Chinese_PRC_CI_AS NULL , [U8_2] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_U8_4] ON [dbo].[P_QZ_U8]([U1_1] DESC , [U8_1] DESC , [U8_2] DESC , [U8_ID] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_U8] ON [dbo].[P_QZ_U8]([U8_ID] DESC) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U8_1] ON [dbo].[P_QZ_U8]([U1_1] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U8_2] ON [dbo].[P_QZ_U8]([U8_1] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U8_3] ON [dbo].[P_QZ_U8]([U8_2] DESC ) ON [PRIMARY]");
							break;
						case "23":
							strN="P_QZ_U9";
							// The two U1 columns are indexed alone, together, and each with U9_ID.
							// Rows are stored by U1_1 descending.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_U9] ([U9_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [U1_1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_U9] ON [dbo].[P_QZ_U9]([U1_1] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_U9_1] ON [dbo].[P_QZ_U9]([U1_1_2] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U9_2] ON [dbo].[P_QZ_U9]([U1_1] DESC , [U1_1_2] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U9_3] ON [dbo].[P_QZ_U9]([U9_ID] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U9_4] ON [dbo].[P_QZ_U9]([U1_1] DESC , [U9_ID] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_U9_5] ON [dbo].[P_QZ_U9]([U1_1_2] DESC , [U9_ID] DESC ) ON [PRIMARY]");
							break;
						case "24":
							strN="P_QZ_BT1";
							// Rows are stored by B1_ID descending, so all rows for one B1_ID sit
							// together. BT1_3 is text.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_BT1] ([BT1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B1_ID] [decimal](18, 0) NULL , [BT1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [BT1_2] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [BT1_3] [text] COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_BT1] ON [dbo].[P_QZ_BT1]([B1_ID] DESC ) ON [PRIMARY]");

							break;
						case "25":
							strN="P_QZ_W1";
							// Rows are stored by W1_1. A composite index on W1_1 and W1_3 serves
							// searches on both columns.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_W1] ([W1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [W1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [W1_2] [nvarchar] (8) COLLATE Chinese_PRC_CI_AS NULL , [W1_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [W1_4] [text] COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_W1] ON [dbo].[P_QZ_W1]([W1_1] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_W1_1] ON [dbo].[P_QZ_W1]([W1_ID] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_W1_2] ON [dbo].[P_QZ_W1]([W1_1] DESC , [W1_3] DESC ) ON [PRIMARY]");
							break;
						case "26":
							strN="P_QZ_W2";
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_W2] ([W2_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [W2_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [W2_2] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [W2_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [W2_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [W2_5] [int] NULL ) ON [PRIMARY]");

							// The clustered key W2_4, W2_3, W2_5 stores rows by two one-character
							// columns and then the int W2_5, all descending.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_W2_4] ON [dbo].[P_QZ_W2]([W2_4] DESC , [W2_3] DESC , [W2_5] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_W2] ON [dbo].[P_QZ_W2]([W2_5] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_W2_1] ON [dbo].[P_QZ_W2]([W2_ID] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_W2_2] ON [dbo].[P_QZ_W2]([W2_2] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_W2_3] ON [dbo].[P_QZ_W2]([W2_4] DESC ) ON [PRIMARY]");
							break;
						case "27":
							strN="P_QZ_FTP";
							// Code "27" creates no index, so this table is a heap. It has a column
							// named D.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_FTP] ([FTP_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [SubID] [decimal](18, 0) NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [FTP1_1] [int] NULL , [FTP1_2] [int] NULL , [FTP1_3] [datetime] NULL , [FTP1_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [FTP1_5] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [FTP1_6] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [D] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");
							break;
						case "29":
							// There is no case "28", so that code reaches default.
							strN="P_QZ_B13";
							// P_QZ_B13 has no identity column and only two columns, and it is
							// stored by B13_2.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_B13] ([B13_2] [nvarchar] (3) COLLATE Chinese_PRC_CI_AS NULL , [B13_3] [int] NULL ) ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_B13] ON [dbo].[P_QZ_B13]([B13_2] DESC ) ON [PRIMARY]");

							break;
						case "30":
							strN="P_QZ_B14";
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_B14] ([B14_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B14_1] [nvarchar] (3) COLLATE Chinese_PRC_CI_AS NULL , [B14_2] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [B14_3] [datetime] NULL ) ON [PRIMARY]");

							// Rows are stored by B14_1 and then the datetime B14_3, both
							// descending. The extra index on B14_1 alone is narrower than the
							// clustered key.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_B14] ON [dbo].[P_QZ_B14]([B14_1] DESC , [B14_3] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_B14_1] ON [dbo].[P_QZ_B14]([B14_1] DESC ) ON [PRIMARY]");

							break;
						case "31":
							strN="P_QZ_B15";
							// Rows are stored by B15_2 ascending. Two text columns make
							// TEXTIMAGE_ON valid.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_B15] ([B15_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B15_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [B15_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [B15_3] [text] COLLATE Chinese_PRC_CI_AS NULL , [B15_4] [text] COLLATE Chinese_PRC_CI_AS NULL , [B15_5] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_B15] ON [dbo].[P_QZ_B15]([B15_2]) ON [PRIMARY]");

							break;
						case "32":
							strN="P_QZ_SJ";
							// ID is a plain decimal column, not an identity, next to the SJ_ID
							// identity. It leads no index except the single-column IX_P_QZ_SJ and
							// is the second column of the clustered key.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_SJ] ([SJ_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [ID] [decimal](18, 0) NULL , [SJ_1] [nvarchar] (4) COLLATE Chinese_PRC_CI_AS NULL , [SJ_2] [nvarchar] (3) COLLATE Chinese_PRC_CI_AS NULL , [SJ_3] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [SJ_4] [datetime] NULL , [SJ_5] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_SJ_3] ON [dbo].[P_QZ_SJ]([SJ_1] DESC , [ID] DESC , [SJ_2] DESC , [SJ_4] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_SJ] ON [dbo].[P_QZ_SJ]([ID] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_SJ_1] ON [dbo].[P_QZ_SJ]([SJ_1] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_SJ_2] ON [dbo].[P_QZ_SJ]([SJ_1] DESC , [SJ_2] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_SJ_4] ON [dbo].[P_QZ_SJ]([SJ_3] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_SJ_5] ON [dbo].[P_QZ_SJ]([SJ_4] DESC ) ON [PRIMARY]");
							break;
						case "33":
							strN="P_QZ_PB1";
							// U1_1 is nvarchar(50) here. Rows are stored by the one-character
							// PB1_4 and then B1_ID.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_PB1] ([PB1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [B1_ID] [decimal](18, 0) NULL , [PB1_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [PB1_2] [float] NULL , [PB1_3] [datetime] NULL , [PB1_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_PB1_1] ON [dbo].[P_QZ_PB1]([PB1_4] DESC , [B1_ID] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_PB1] ON [dbo].[P_QZ_PB1]([PB1_ID] DESC ) ON [PRIMARY]");
							break;
						case "34":
							strN="P_QZ_PB2";
							// Rows are stored by PB1_ID, then by PB2_ID within each PB1_ID, both
							// descending. Three text columns go to PRIMARY through TEXTIMAGE_ON.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_PB2] ([PB2_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [PB1_ID] [decimal](18, 0) NULL , [PB2_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [PB2_2] [text] COLLATE Chinese_PRC_CI_AS NULL , [PB2_3] [text] COLLATE Chinese_PRC_CI_AS NULL , [PB2_4] [text] COLLATE Chinese_PRC_CI_AS NULL , [PB2_5] [float] NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_PB2_1] ON [dbo].[P_QZ_PB2]([PB1_ID] DESC , [PB2_ID] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_PB2] ON [dbo].[P_QZ_PB2]([PB2_ID] DESC ) ON [PRIMARY]");

							break;
						case "35":
							strN="P_QZ_Count";
							// Rows are stored by the int Count_9, then B1_ID. Count_4 and Count_9
							// each get their own index as well.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_Count] ([Count_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [B1_ID] [decimal](18, 0) NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [Count_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [Count_2] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [Count_3] [datetime] NULL , [Count_4] [int] NULL , [Count_5] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [Count_6] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [Count_7] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [Count_8] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [Count_9] [int] NULL ) ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_Count_2] ON [dbo].[P_QZ_Count]([Count_9] DESC , [B1_ID] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_Count] ON [dbo].[P_QZ_Count]([Count_4] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_Count_1] ON [dbo].[P_QZ_Count]([Count_9] DESC ) ON [PRIMARY]");
							break;
						case "36":
							strN="P_QZ_Count1";
							// P_QZ_Count1 has no ID column. Count1_1 is nvarchar(1500), and rows
							// are stored by the datetime Count1_2 descending.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_Count1] ([U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [Count1_1] [nvarchar] (1500) COLLATE Chinese_PRC_CI_AS NULL , [Count1_2] [datetime] NULL , [Count1_3] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_Count1_1] ON [dbo].[P_QZ_Count1]([Count1_2] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_Count1] ON [dbo].[P_QZ_Count1]([Count1_2] DESC , [U1_1] DESC ) ON [PRIMARY]");

							break;
						case "37":
							strN="P_QZ_Count2";
							// Rows are stored by the identity descending. The second index pairs
							// it with U1_1.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_Count2] ([Count2_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [Count2_1] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [Count2_2] [int] NULL , [Count2_3] [int] NULL , [Count2_4] [int] NULL , [Count2_5] [int] NULL , [Count2_6] [int] NULL ) ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_Count2] ON [dbo].[P_QZ_Count2]([Count2_ID] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_Count2_1] ON [dbo].[P_QZ_Count2]([Count2_ID] DESC , [U1_1] DESC ) ON [PRIMARY]");

							break;
						case "38":
							strN="P_QZ_PB3";
							// This two-column table is stored by its identity, descending.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_PB3] ([PB3_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [PB3_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_PB3] ON [dbo].[P_QZ_PB3]([PB3_ID] DESC ) ON [PRIMARY]");

							break;
						case "39":
							strN="P_QZ_PB4";
							// Rows are stored by PB3_ID, the column shared with P_QZ_PB3, so rows
							// with the same PB3_ID sit together.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_PB4] ([PB4_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [PB3_ID] [decimal](18, 0) NULL , [PB4_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL , [PB4_2] [text] COLLATE Chinese_PRC_CI_AS NULL , [PB4_3] [text] COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_PB4] ON [dbo].[P_QZ_PB4]([PB3_ID] DESC ) ON [PRIMARY]");

							break;
						case "40":
							strN="P_QZ_N1";
							// Some column definitions have no space after the comma, as in
							// ",[N1_3]". T-SQL does not need that space.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_N1] ([N1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [N5_TB] [int] NULL , [B1_ID] [decimal](18, 0) NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [N1_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [N1_2] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ,[N1_3] [datetime] NULL , [N1_4] [int] NULL , [N1_5] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [N1_6] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [N1_7] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,[N1_8] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [N1_9] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");

							// Rows are stored by B1_ID and then N1_ID, both descending. The
							// nonclustered indexes below are ascending and on single columns.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_N1_5] ON [dbo].[P_QZ_N1]([B1_ID] DESC , [N1_ID] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_N1] ON [dbo].[P_QZ_N1]([N1_2] DESC ) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_N1_1] ON [dbo].[P_QZ_N1]([N1_8]) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_N1_2] ON [dbo].[P_QZ_N1]([N1_6]) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_N1_3] ON [dbo].[P_QZ_N1]([N1_5]) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_N1_4] ON [dbo].[P_QZ_N1]([U1_1]) ON [PRIMARY]");
							break;
						case "41":
							strN="P_QZ_N2";
							// "(18, 0)NULL" with no space also parses in T-SQL.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_N2] ([N2_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [N1_ID] [decimal](18, 0) NULL , [SubID] [decimal](18, 0)NULL , [N2_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [N2_2] [datetime] NULL , [N2_3] [int] NULL ) ON [PRIMARY]");
							// The clustered key puts N2_3 in ascending order between descending
							// columns. Rows are grouped by N1_ID, then ordered by N2_3 from low to
							// high.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_N2] ON [dbo].[P_QZ_N2]([N1_ID] DESC , [N2_3], [N2_ID] DESC , [SubID] DESC ) ON [PRIMARY]");
							break;
						case "42":
							strN="P_QZ_N5";
							// The created table is P_QZ_N5_0. "TEXTIMAGE_ON[PRIMARY]" with no
							// space is also accepted.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_N5_0] ([N5_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [N1_ID] [decimal](18, 0) NULL , [N2_ID] [decimal](18, 0) NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [N5_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [N5_2] [datetime] NULL , [N5_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [N5_4] [text] COLLATE Chinese_PRC_CI_AS NULL , [N5_5] [text] COLLATE Chinese_PRC_CI_AS NULL , [N5_6] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY] TEXTIMAGE_ON[PRIMARY]");

							// The four-column key N1_ID, N2_ID, N5_ID, N5_3 stores rows grouped by
							// N1_ID and then N2_ID, newest identity first.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_N5_0] ON [dbo].[P_QZ_N5_0]([N1_ID] DESC , [N2_ID] DESC , [N5_ID] DESC , [N5_3] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_N5_0_1] ON [dbo].[P_QZ_N5_0]([N1_ID] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_N5_0_2] ON [dbo].[P_QZ_N5_0]([U1_1] DESC , [N5_3] DESC ) ON [PRIMARY]");

							break;
						case "43":
							strN="P_QZ_N9";
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_N9] ([N9_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [N5_ID] [decimal](18, 0) NULL , [N5_TB] [int] NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [N9_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [N9_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,[N9_3] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL , [N9_4] [datetime] NULL , [N9_5] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");

							// Rows are stored by the identity descending. The three nonclustered
							// indexes are ascending and on single columns.
							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_N9_3] ON [dbo].[P_QZ_N9]([N9_ID] DESC ) ON [PRIMARY]");

							strSQL.Append("CREATE  INDEX [IX_P_QZ_N9] ON [dbo].[P_QZ_N9]([N9_5]) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_N9_1] ON [dbo].[P_QZ_N9]([U1_1]) ON [PRIMARY]");
							strSQL.Append("CREATE  INDEX [IX_P_QZ_N9_2] ON [dbo].[P_QZ_N9]([N9_3]) ON [PRIMARY]");
							break;
						case "44":
							strN="P_QZ_AD1";
							// AD1_12 is text, so TEXTIMAGE_ON applies. AD1_7 is a plain decimal
							// column, not an identity.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_AD1] ([AD1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL , [U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL , [AD1_1] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [AD1_2] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [AD1_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [AD1_4] [int] NULL , [AD1_5] [int] NULL ,[AD1_6] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [AD1_7] [decimal](18, 0) NULL , [AD1_8] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [AD1_9] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [AD1_10] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL , [AD1_11] [datetime] NULL , [AD1_12] [text] COLLATE Chinese_PRC_CI_AS NULL , [AD1_13] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL , [AD1_14] [int] NULL ,[AD1_15] [datetime] NULL ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");

							strSQL.Append("CREATE  CLUSTERED  INDEX [IX_P_QZ_G2] ON [dbo].[P_QZ_AD1]([U1_1]) ON [PRIMARY]");

							// This index has three columns, all ascending, each holding one
							// character.
							strSQL.Append("CREATE  INDEX [IX_P_QZ_AD1] ON [dbo].[P_QZ_AD1]([AD1_13], [AD1_1], [AD1_6]) ON [PRIMARY]");

							break;
						case "45":
							strN="P_QZ_AD2";
							// AD2_ID is nvarchar(8) NOT NULL with no IDENTITY, and AD2_1 and Ad2_2
							// are NOT NULL ints. No index is created, so P_QZ_AD2 is a heap.
							strSQL.Append("CREATE TABLE [dbo].[P_QZ_AD2] ([AD2_ID] [nvarchar] (8) COLLATE Chinese_PRC_CI_AS NOT NULL , [AD2_1] [int] NOT NULL , [Ad2_2] [int] NOT NULL , [Ad2_3_1] [int] NULL , [Ad2_3_2] [int] NULL , [Ad2_3_3] [int] NULL , [Ad2_3_4] [int] NULL , [Ad2_4_1] [int] NULL , [Ad2_4_2] [int] NULL , [Ad2_4_3] [int] NULL , [Ad2_4_4] [int] NULL , [Ad2_5] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]");
							break;
						// A code with no matching case leaves the builder empty, so an empty
						// string is passed on below.
						default:
							break;
					}
					
					// stra now holds the whole batch for this code, and it is sent in a single
					// WriteSql call.
					stra = strSQL.ToString();
					belrinia.WriteSql(stra);

					// The message says the named table was created successfully. It is written
					// only when WriteSql returns without throwing.
					Response.Write("<br>表<font color=red>" + strN + "</font>创建成功！<br>");
				}
				catch(Exception)
				{

					// The exception is discarded. The message says creation failed and that the
					// table may already exist, but any exception from this pass reaches this
					// point, not only that one.
					Response.Write("<br>创建失败！原因：可能数据表已存在。<br>");
				}

			}
			// Written once, after every code has been tried. It closes the div opened at the start
			// and tells the user to copy the code, settings and page-code data into the SQL
			// database, and to make sure that data is present before switching to it.
			Response.Write("<font color=red>下一步，请把Access中的：代码、设置、网页代码等资料复制进SQL里去！<br>请确保SQL中有以上数据资料后才能启用SQL数据库</font></div>");

		}

	}
}

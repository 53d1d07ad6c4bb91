/*
 * Renders one page of a board's post list as HTML straight to the response, with an action bar and
 * paging links below it. D1_2_1_SQL and D1_2_1_MDB follow the same path for SQL Server and OLE DB
 * stores: Get_T fills in the query and the paging numbers, each row's columns are loaded through
 * B6_3_Read, and ListBBS_A turns each row into HTML. ListBBS_A fills a row template using GetZtBBS
 * for the status icon and GetTypeBBS for the type label. Rendered HTML is kept in Application
 * state under timed keys shared by all requests, and Ref_ListZD and Ref_ListBBS remove some of
 * those keys. RunPower writes the moderation controls inside the list form, so they post together
 * with it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AspxOS_Tools;
using System.Data.SqlClient;
using System.Data.OleDb;
namespace MelreLix
{
public partial class MelreLix : System.Web.UI.Page
{
    /*在线讨论SQL查询*/
	private void D1_2_1_SQL(String ST, String Search, String TT, String TreeID, String TreeID_Sub, String HTM1, String MyPower, int MyAdminLev)
    {
        // Collects row HTML before it goes to the cache or the response. It is emptied after each
        // use because the pinned block and the board list are built one after the other in the
        // same builder.
        System.Text.StringBuilder s = new System.Text.StringBuilder();
        // Opens a form that posts to action D1_3_3 with the encoded board id. The form is closed
        // only after RunPower has written its controls, so the template's inputs and the chosen
        // Sel and TopTime values are sent in one post.
        Response.Write("<form name=Lg method=post action=MelreLix.aspx target=_self><input type=hidden name=A value='D1_3_3'><input type=hidden name=T value=\"" + HttpUtility.HtmlAttributeEncode(TreeID) + "\">");//列表页面标头
        String ApplicationName;
        String Application_Ref;
        //在变量定义处
        //--------------------
        String MyTreeID = "D1_2&T=" + TreeID;
        // Column values for the current row. They are overwritten for every row by B6_3_Read calls
        // keyed on that row's B6_ID, not taken from the reader.
        String B6_1, B6_2, B6_3, B6_3_2, B6_4, B6_5, B6_6, B6_7, B6_8, B6_9, B6_10, B6_13, B6_14, B6_17, B6_18, U1_1, U1_1_2, B6_ID, B5_TB, B1_ID;
        int Ref_T;
        //--------------------
    	String ThisSQL = "";
    	String SQL2 = "";
    	// Get_T sets the paging values through ref. NP_style is the row style number and
    	// alternates 1, 2, 1, 2 across every row this method renders.
    	int NEP, PageSize, MaxNum, Number, PageNo, MyPageSize, MyPN, NM, NP_style, j1;
    	PageSize = 0;
    	MaxNum = 0;
    	Number = 0;
    	PageNo = 0;
    	MyPageSize = 0;
    	MyPN = 0;
    	NM = 0;
    	NP_style = 0;
    	//--------------------
    	//处理条件，返回总记录数
    	Get_T(ST,TreeID,TreeID_Sub,Search,TT, MyPower, ref ThisSQL, ref MaxNum, ref Number, ref MyPageSize, ref PageSize,ref MyPN,ref NM,ref PageNo);
    	// Get_T returns the query without its select head, so this prefix caps the rows read at
    	// MyPageSize. For example, MyPageSize 30 gives "select top 30" followed by Get_T's text.
    	ThisSQL = "select top "+MyPageSize.ToString() + ThisSQL ;
		// Only the first page (MyPN 0) deals with pinned posts. Their cached HTML is dropped once
		// its timestamp is more than 15 seconds old. The age comes from a DateTime turned into a
		// string and parsed back, so fractions of a second are lost.
		if (MyPN < 1) //只有第1页才更新3个置顶贴之类的
		{
			//'置顶贴
			if (Application["ListBBS_ZD1_Ref"] == null ) { Application.Lock(); Application["ListBBS_ZD1_Ref"] = DateTime.Now; Application.UnLock(); }
			// 更新是否超期,好了可以赋值
			Ref_T = (int)((DateTime.Now - Convert.ToDateTime(Application["ListBBS_ZD1_Ref"].ToString())).TotalSeconds);
			//超过多长时间自动更新列表集（更新为0，则非常频繁）
			if (Ref_T > 15) { Application.Lock(); Application.Remove("ListBBS_ZD1"); Application.UnLock(); }
			// Runs when the pinned cache was never built or has just been evicted. The key does
			// not include TreeID, so HTML built while showing one board is served on the first
			// page of every board until it expires.
			if (Application["ListBBS_ZD1"]==null)
			{
				// Selects every row with B6_7 '4' from all boards, newest B6_2 first. The reader
				// supplies only the id; all other columns come from B6_3_Read.
				SQL2 = "select B6_ID from P_QZ_B3 where B6_7='4' order by B6_2 DESC";
				using (SqlConnection Conn = new SqlConnection(pnx.MySQL()))
				{
					SqlCommand Cmd = new SqlCommand(SQL2);
					Cmd.Connection = Conn;
					Cmd.Connection.Open();
					SqlDataReader Rs = Cmd.ExecuteReader();
					while ( Rs.Read() )
					{
                        // Wraps the style number so that the values run 1, 2, 1, 2.
                        NP_style++;
						if (NP_style > 2) { NP_style = 1; }
						B6_ID = Rs["B6_ID"].ToString();
						B5_TB = B6_3_Read(B6_ID, "B5_TB");
                        B1_ID = B6_3_Read(B6_ID, "B1_ID");
                        B6_1 = B6_3_Read(B6_ID, "B6_1");
                        B6_2 = B6_3_Read(B6_ID, "B6_2");
                        B6_3 = B6_3_Read(B6_ID, "B6_3");
                        B6_3_2 = B6_3_Read(B6_ID, "B6_3_2");
                        B6_4 = B6_3_Read(B6_ID, "B6_4");
                        B6_5 = B6_3_Read(B6_ID, "B6_5");
                        B6_6 = B6_3_Read(B6_ID, "B6_6");
                        B6_7 = B6_3_Read(B6_ID, "B6_7");
                        B6_8 = B6_3_Read(B6_ID, "B6_8");
                        B6_9 = B6_3_Read(B6_ID, "B6_9");
                        B6_10 = B6_3_Read(B6_ID, "B6_10");
                        B6_13 = B6_3_Read(B6_ID, "B6_13");
                        B6_14 = B6_3_Read(B6_ID, "B6_14");
                        B6_17 = B6_3_Read(B6_ID, "B6_17");
                        B6_18 = B6_3_Read(B6_ID, "B6_18");
                        U1_1 = B6_3_Read(B6_ID, "U1_1");
                        U1_1_2 = B6_3_Read(B6_ID, "U1_1_2");
						// TreeID goes into ListBBS_A's first parameter, which that method uses in
						// the page links, and the row's B1_ID goes into its second, which is used
						// to look up the category name.
						s.Append(ListBBS_A(TreeID,B1_ID,HTM1,ST,U1_1,U1_1_2,B6_ID,B5_TB,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,PageNo,NP_style,MyPN.ToString()));
					}
					Cmd.Connection.Close();
					Conn.Close();
				}
				// The HTML and its fresh timestamp are stored together under the lock, so the
				// 15-second age restarts from this rebuild.
				Application.Lock();
                Application["ListBBS_ZD1"] = s.ToString();
				Application["ListBBS_ZD1_Ref"] = DateTime.Now;
				s.Length = 0;
				Application.UnLock();
			}
			// The pinned block is written only for the plain list (ST "0" or empty), even though
			// it is built or refreshed on every first-page request.
			if (ST == "0" || ST == "")
			{
				Response.Write(Application["ListBBS_ZD1"]);
			}
		}
		// Clears any pinned HTML still in the builder so that the board list starts empty.
		s.Length = 0;
		//'判断会用哪个APPLICATION
		ApplicationName = "ListBBS_TreeID_" + TreeID + "_NP_" + MyPN;
		Application_Ref = "ListBBS_TreeID_REF_" + TreeID + "_NP_" + MyPN;
		// A missing timestamp is set MyPN seconds in the future, so deeper pages live longer. For
		// MyPN 3 the age stays under 10 until about 12 seconds after this write, and then the
		// entry is removed.
		if (Application[Application_Ref] == null) { Application.Lock(); Application[Application_Ref] = DateTime.Now.AddSeconds(MyPN); Application.UnLock();  }
		// 更新是否超期,好了可以赋值
		Ref_T = (int)((DateTime.Now - Convert.ToDateTime(Application[Application_Ref].ToString())).TotalSeconds);
		//超过多长时间自动更新列表集（更新为0，则非常频繁）
		if (Ref_T > 9) { Application.Lock(); Application.Remove(ApplicationName); Application.UnLock(); }
		// The list is rebuilt from the database when the cache entry is missing or expired, or
		// whenever ST is not "0". For those requests the cache is neither read nor written.
		if (Application[ApplicationName] == null || ST != "0")
		{
			using (SqlConnection Conn = new SqlConnection(pnx.MySQL()))
			{
				SqlCommand Cmd = new SqlCommand(ThisSQL);
				Cmd.Connection = Conn;
				Cmd.Connection.Open();
				SqlDataReader Rs = Cmd.ExecuteReader();
				// Moves the reader past the first Number rows of the top-MyPageSize result. Reads
				// past the end return false and do nothing.
				for (NEP = 0; NEP < Number; NEP++) { Rs.Read(); }
				
				// Renders at most NM rows and stops producing output once the reader is exhausted.
				for (j1 = 0; j1 < NM; j1++)//记录集：一页10个，一页13条
				{
					if (Rs.Read())
					{
                        NP_style++;
						if (NP_style > 2) { NP_style = 1; }
						B6_ID = Rs["B6_ID"].ToString();
						B5_TB = B6_3_Read(B6_ID, "B5_TB");
						B1_ID = B6_3_Read(B6_ID, "B1_ID");
                        B6_1 = B6_3_Read(B6_ID, "B6_1");
                        B6_2 = B6_3_Read(B6_ID, "B6_2");
                        B6_3 = B6_3_Read(B6_ID, "B6_3");
                        B6_3_2 = B6_3_Read(B6_ID, "B6_3_2");
                        B6_4 = B6_3_Read(B6_ID, "B6_4");
                        B6_5 = B6_3_Read(B6_ID, "B6_5");
                        B6_6 = B6_3_Read(B6_ID, "B6_6");
                        B6_7 = B6_3_Read(B6_ID, "B6_7");
                        B6_8 = B6_3_Read(B6_ID, "B6_8");
                        B6_9 = B6_3_Read(B6_ID, "B6_9");
                        B6_10 = B6_3_Read(B6_ID, "B6_10");
                        B6_13 = B6_3_Read(B6_ID, "B6_13");
                        B6_14 = B6_3_Read(B6_ID, "B6_14");
                        B6_17 = B6_3_Read(B6_ID, "B6_17");
                        B6_18 = B6_3_Read(B6_ID, "B6_18");
                        U1_1 = B6_3_Read(B6_ID, "U1_1");
                        U1_1_2 = B6_3_Read(B6_ID, "U1_1_2");
						s.Append(ListBBS_A(TreeID,B1_ID,HTM1,ST,U1_1,U1_1_2,B6_ID,B5_TB,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,PageNo,NP_style,MyPN.ToString()));
					}
				}
				Cmd.Connection.Close();
				Conn.Close();
			}
			// Only the plain list is cached. Its timestamp is again set MyPN seconds ahead, as on
			// first creation.
			if (ST == "0")
            {
				Application.Lock();
				Application[ApplicationName] = s.ToString();
				Application[Application_Ref] = DateTime.Now.AddSeconds(MyPN);
				Application.UnLock();
			}
		}

		// Filtered results come straight from the builder. The plain list is always taken from the
		// Application entry, which was rebuilt above if it was missing.
		if (ST != "0")
        {
			Response.Write(s);
		}
        else
        {
			Response.Write(Application[ApplicationName]);
		}
		// The action bar is written before the form is closed, so its radios and select belong to
		// the list form.
		RunPower(MyPower , MyAdminLev);
        Response.Write("</form>");//列表正文表尾
		//翻页处理
		Response.Write(pnx.PageEnd(M1_1, "7", MaxNum, NM, PageSize, MyPN, MyTreeID));
	} 
    /*在线讨论ACCESS查询*/
	private void D1_2_1_MDB(String ST, String Search, String TT, String TreeID, String TreeID_Sub, String HTM1, String MyPower, int MyAdminLev)
    {
        System.Text.StringBuilder s = new System.Text.StringBuilder();
        Response.Write("<form name=Lg method=post action=MelreLix.aspx target=_self><input type=hidden name=A value='D1_3_3'><input type=hidden name=T value=\"" + HttpUtility.HtmlAttributeEncode(TreeID) + "\">");//列表页面标头
        String ApplicationName;
        String Application_Ref;
        //在变量定义处
        //--------------------
        String MyTreeID = "D1_2&T=" + TreeID;
        String B6_1, B6_2, B6_3, B6_3_2, B6_4, B6_5, B6_6, B6_7, B6_8, B6_9, B6_10, B6_13, B6_14, B6_17, B6_18, U1_1, U1_1_2, B6_ID, B5_TB, B1_ID;
        int Ref_T;
        //--------------------
    	String ThisSQL = "";
    	String SQL2 = "";
    	int NEP, PageSize, MaxNum, Number, PageNo, MyPageSize, MyPN, NM, NP_style, j1;
    	PageSize = 0;
    	MaxNum = 0;
    	Number = 0;
    	PageNo = 0;
    	MyPageSize = 0;
    	MyPN = 0;
    	NM = 0;
    	NP_style = 0;
    	//--------------------
    	//处理条件，返回总记录数
    	Get_T(ST,TreeID,TreeID_Sub,Search,TT, MyPower, ref ThisSQL, ref MaxNum, ref Number, ref MyPageSize, ref PageSize,ref MyPN,ref NM,ref PageNo);
    	ThisSQL = "select top "+MyPageSize.ToString() + ThisSQL ;
		if (MyPN < 1) //只有第1页才更新3个置顶贴之类的
		{
			//'置顶贴
			if (Application["ListBBS_ZD1_Ref"] == null ) { Application.Lock(); Application["ListBBS_ZD1_Ref"] = DateTime.Now; Application.UnLock(); }
			// 更新是否超期,好了可以赋值
			Ref_T = (int)((DateTime.Now - Convert.ToDateTime(Application["ListBBS_ZD1_Ref"].ToString())).TotalSeconds);
			//超过多长时间自动更新列表集（更新为0，则非常频繁）
			if (Ref_T > 15) { Application.Lock(); Application.Remove("ListBBS_ZD1"); Application.UnLock(); }
			if (Application["ListBBS_ZD1"]==null)
			{
				// Same pinned-post query as the SQL Server path, but it selects all columns,
				// although only B6_ID is read from the reader.
				SQL2 = "select * from P_QZ_B3 where B6_7='4' order by B6_2 DESC";
				using (OleDbConnection Conn = new OleDbConnection(pnx.MyMDB()))
				{
					OleDbCommand Cmd = new OleDbCommand(SQL2);
					Cmd.Connection = Conn;
					Cmd.Connection.Open();
					OleDbDataReader Rs = Cmd.ExecuteReader();
					while ( Rs.Read() )
					{
                        NP_style++;
						if (NP_style > 2) { NP_style = 1; }
						B6_ID = Rs["B6_ID"].ToString();
						B5_TB = B6_3_Read(B6_ID, "B5_TB");
                        B1_ID = B6_3_Read(B6_ID, "B1_ID");
                        B6_1 = B6_3_Read(B6_ID, "B6_1");
                        B6_2 = B6_3_Read(B6_ID, "B6_2");
                        B6_3 = B6_3_Read(B6_ID, "B6_3");
                        B6_3_2 = B6_3_Read(B6_ID, "B6_3_2");
                        B6_4 = B6_3_Read(B6_ID, "B6_4");
                        B6_5 = B6_3_Read(B6_ID, "B6_5");
                        B6_6 = B6_3_Read(B6_ID, "B6_6");
                        B6_7 = B6_3_Read(B6_ID, "B6_7");
                        B6_8 = B6_3_Read(B6_ID, "B6_8");
                        B6_9 = B6_3_Read(B6_ID, "B6_9");
                        B6_10 = B6_3_Read(B6_ID, "B6_10");
                        B6_13 = B6_3_Read(B6_ID, "B6_13");
                        B6_14 = B6_3_Read(B6_ID, "B6_14");
                        B6_17 = B6_3_Read(B6_ID, "B6_17");
                        B6_18 = B6_3_Read(B6_ID, "B6_18");
                        U1_1 = B6_3_Read(B6_ID, "U1_1");
                        U1_1_2 = B6_3_Read(B6_ID, "U1_1_2");
						s.Append(ListBBS_A(TreeID,B1_ID,HTM1,ST,U1_1,U1_1_2,B6_ID,B5_TB,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,PageNo,NP_style,MyPN.ToString()));
					}
					Cmd.Connection.Close();
					Conn.Close();
				}
				Application.Lock();
                Application["ListBBS_ZD1"] = s.ToString();
				Application["ListBBS_ZD1_Ref"] = DateTime.Now;
				s.Length = 0;
				Application.UnLock();
			}
			if (ST == "0" || ST == "")
			{
				Response.Write(Application["ListBBS_ZD1"]);
			}
		}
		s.Length = 0;
		//'判断会用哪个APPLICATION
		ApplicationName = "ListBBS_TreeID_" + TreeID + "_NP_" + MyPN;
		Application_Ref = "ListBBS_TreeID_REF_" + TreeID + "_NP_" + MyPN;
		// The first timestamp is set MyPN seconds ahead here as well. A rebuild below resets it to
		// the current time, so rebuilt pages expire after about 10 seconds whatever their number.
		if (Application[Application_Ref] == null) { Application.Lock(); Application[Application_Ref] = DateTime.Now.AddSeconds(MyPN); Application.UnLock();  }
		// 更新是否超期,好了可以赋值
		Ref_T = (int)((DateTime.Now - Convert.ToDateTime(Application[Application_Ref].ToString())).TotalSeconds);
		//超过多长时间自动更新列表集（更新为0，则非常频繁）
		if (Ref_T > 9) { Application.Lock(); Application.Remove(ApplicationName); Application.UnLock(); }
		if (Application[ApplicationName] == null || ST != "0")
		{
			// Same rebuild rule as the SQL Server path, reading through OLE DB with the connection
			// string from pnx.MyMDB.
			using (OleDbConnection Conn = new OleDbConnection(pnx.MyMDB()))
			{
				OleDbCommand Cmd = new OleDbCommand(ThisSQL);
				Cmd.Connection = Conn;
				Cmd.Connection.Open();
				OleDbDataReader Rs = Cmd.ExecuteReader();
				// Skips the first Number rows, the same way as the SQL Server path.
				for (NEP = 0; NEP < Number; NEP++) { Rs.Read(); }
				
				// This path counts from Number up to MyPageSize instead of using NM. With Number
				// 20 and MyPageSize 30 it attempts 10 reads.
				for (j1 = Number; j1 < MyPageSize; j1++)//记录集：一页10个，一页13条
				{
					if (Rs.Read())
					{
                        NP_style++;
						if (NP_style > 2) { NP_style = 1; }
						B6_ID = Rs["B6_ID"].ToString();
						B5_TB = B6_3_Read(B6_ID, "B5_TB");
						B1_ID = B6_3_Read(B6_ID, "B1_ID");
                        B6_1 = B6_3_Read(B6_ID, "B6_1");
                        B6_2 = B6_3_Read(B6_ID, "B6_2");
                        B6_3 = B6_3_Read(B6_ID, "B6_3");
                        B6_3_2 = B6_3_Read(B6_ID, "B6_3_2");
                        B6_4 = B6_3_Read(B6_ID, "B6_4");
                        B6_5 = B6_3_Read(B6_ID, "B6_5");
                        B6_6 = B6_3_Read(B6_ID, "B6_6");
                        B6_7 = B6_3_Read(B6_ID, "B6_7");
                        B6_8 = B6_3_Read(B6_ID, "B6_8");
                        B6_9 = B6_3_Read(B6_ID, "B6_9");
                        B6_10 = B6_3_Read(B6_ID, "B6_10");
                        B6_13 = B6_3_Read(B6_ID, "B6_13");
                        B6_14 = B6_3_Read(B6_ID, "B6_14");
                        B6_17 = B6_3_Read(B6_ID, "B6_17");
                        B6_18 = B6_3_Read(B6_ID, "B6_18");
                        U1_1 = B6_3_Read(B6_ID, "U1_1");
                        U1_1_2 = B6_3_Read(B6_ID, "U1_1_2");
						s.Append(ListBBS_A(TreeID,B1_ID,HTM1,ST,U1_1,U1_1_2,B6_ID,B5_TB,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,PageNo,NP_style,MyPN.ToString()));
					}
				}
				Cmd.Connection.Close();
				Conn.Close();
			}
			if (ST == "0")
            {
				Application.Lock();
				Application[ApplicationName] = s.ToString();
				// The timestamp is set to now rather than now plus MyPN, so the next expiry check
				// sees an age of zero.
				Application[Application_Ref] = DateTime.Now;
				Application.UnLock();
			}
		}
		if (ST != "0")
        {
			Response.Write(s);
		}
        else
        {
			Response.Write(Application[ApplicationName]);
		}
		RunPower(MyPower , MyAdminLev);
        Response.Write("</form>");//列表正文表尾
		//翻页处理
		Response.Write(pnx.PageEnd(M1_1, "7", MaxNum, NM, PageSize, MyPN, MyTreeID));
	}     
/***********************************刷新**********************************/
	//清空主页贴子列表缓冲
	private void Ref_ListZD()
	{
		// Removes both pinned-list keys under one lock, so the next first-page request rebuilds
		// ZD1.
		Application.Lock();
		Application.Remove("ListBBS_ZD1");
		Application.Remove("ListBBS_ZD2");
		Application.UnLock();
	}
	private void Ref_ListBBS(String TreeID)
	{
		// Removes only the key made of the prefix and TreeID. The per-page list entries carry an
		// extra "_NP_" suffix in their keys.
		Application.Lock();
		Application.Remove("ListBBS_TreeID_" + TreeID);
		Application.UnLock();
	}
	////显示帖子列表
	private Object ListBBS_A(String B1_ID,String B1_ID2,String HTM1,String ST,String U1_1,String U1_1_2, String B6_ID, String B5_TB, String B6_1, String B6_2, String B6_3, String B6_3_2, String B6_4, String B6_5, String B6_6, String B6_7, String B6_8, String B6_9, String B6_10, String B6_13, String B6_14, String B6_17, String B6_18, int PageNo2, int c, String NextPage)
	{
		// B1_ID receives the board id from the callers and is used only in the page links. B1_ID2
		// is the row's category id, used for the name lookup.
		String B1_1;
		int HF = 0;
		int MyPage = 0;
		int ListPageNo = 1;
		// HF is parsed from B6_3_2 and drives the reply-page links, the status icon and the
		// "replies/clicks" text. Text that is not a number makes Convert.ToInt32 throw.
		HF = Convert.ToInt32(B6_3_2);
		// The B6_3 value passed in is replaced by a fresh read for the same post before it is used
		// in the clicks text.
		B6_3 = B6_3_Read(B6_ID, "B6_3");
		System.Text.StringBuilder Str = new System.Text.StringBuilder();
		System.Text.StringBuilder s = new System.Text.StringBuilder();
		//返回分类名称
        B1_1 = pnx.NB_Get(M1_1, B1_ID2, "B1_1");
		// HTM1 is the row template. Each comment marker in it is replaced below, and markers that
		// are not present are simply not found.
		Str.Append(HTM1);
		// A non-empty B6_13 picks the face image by number, and that image comes before the title.
		if (B6_13 != "")
        {
			s.Append("<img src=bbs/face/face" + B6_13 + ".gif align=absmiddle>");
		}
		// A non-empty B6_18 becomes an attribute-encoded font colour around the title, which
		// pnx.ubb2 converts from B6_14.
		if (B6_18 != "")
        {
			s.Append("<font color=\"").Append(HttpUtility.HtmlAttributeEncode(B6_18)).Append("\">").Append(pnx.ubb2(B6_14)).Append("</font>");
		}
        else
        {
			s.Append(pnx.ubb2(B6_14));
		}
		// Puts the alternating style number into the template, so consecutive rows differ.
		Str.Replace("<!--CSS变换号-->",c.ToString() );
		Str.Replace("<!--贴子状态-->", GetZtBBS(B6_1,B6_3,B6_4,B6_7,B6_8,B6_9,HF));
		Str.Replace("<!--贴子编号-->", B6_ID);
		Str.Replace("<!--分类名称-->", B1_1);
		Str.Replace("<!--下一页号-->", NextPage);
		Str.Replace("<!--贴子标题-->", s.ToString() );
		s.Length = 0;
		// B6_10 "1" adds the recommended label and "2" adds the best-post image. Any other value
		// removes the marker.
		switch (B6_10)
		{
			case "1": Str.Replace("<!--精华推荐-->", "<span class=jian> 荐 </span>"); break;
			case "2": Str.Replace("<!--精华推荐-->", " <img src=bbs/img/isbest.gif> "); break;
			default: Str.Replace("<!--精华推荐-->", ""); break;
		} 
		MyPage = 0;
		// Page links appear only when HF is greater than the page size, for example 25 replies
		// with a page size of 10.
		if (HF > PageNo2)
        {
            // Above 80 replies the link step widens to HF/80 pages. For example, 200 replies gives
            // a step of 2, so only every second page gets a link.
            if (HF > 80) { ListPageNo = HF / 80; }
			s.Append("[<img src=bbs/img/d.gif> ");
			// With HF 25 and PageNo2 10, i takes the values 0, 10 and 20, giving links 1, 2 and 3.
			// With HF 200 it steps by 20, giving 10 links labelled 1, 3, 5 and so on.
			for (int i = 0; i < HF; i+=ListPageNo*PageNo2)
            {
				// NextPage in the link is the zero-based reply page and NP carries the current
				// list page back. The link label is that page number plus 1.
				s.Append("<a class=c href=MelreLix.aspx?A=D1_4&T=" + HttpUtility.UrlEncode(B1_ID) + "&TD=" + B6_ID + "&NextPage=" + MyPage + "&NP=" + NextPage + " >" + (MyPage + 1) + "</a>&nbsp;");
				MyPage += ListPageNo;
			}
			s.Append(" ]");
		}
		Str.Replace("<!--贴数链接-->", s.ToString() );
		s.Length = 0;
		Str.Replace("<!--贴子类型-->", GetTypeBBS(B6_5, B6_6, B6_4));
		// Shown as replies followed by clicks, using the freshly read B6_3.
		Str.Replace("<!--回复点击-->", HF + "/" + B6_3);
		Str.Replace("<!--字节数-->", B6_17 );
		Str.Replace("<!--发贴时间-->", B6_1 );
		Str.Replace("<!--回贴时间-->", B6_2 );
		Str.Replace("<!--作者帐号-->", U1_1 );
		Str.Replace("<!--回贴帐号-->", U1_1_2 );
		return Str.ToString();
	}
	//返回贴子图标
	private String GetZtBBS(String B6_1, String B6_3, String B6_4, String B6_7, String B6_8, String B6_9, int HF )
	{
		String s = "" ;
		int Time_1;
		DateTime t1 = DateTime.Now  ;
		// B6_1 is parsed as a date. Text that does not parse makes Convert.ToDateTime throw.
		DateTime t2 = Convert.ToDateTime(B6_1);
		TimeSpan t3 = (TimeSpan)(t1 - t2);
		// Whole days since B6_1, truncated. For example, 47 hours gives 1.
		Time_1 = t3.Days  ;//时间计算
		
		// Rows with B6_7 "1" get an icon based on their replies. Every other B6_7 value goes to
		// the pinned branch.
		if (B6_7 == "1")//不置顶的情况下
        {
			// Under 18 replies the icon reflects the post's own state. At 18 to 59, 60 to 179 and
			// 180 or more it is one of three hot icons.
			if (HF < 18)
            {
				// B6_9 "1" and "2" give the close and lock icons. These are checked before the
				// vote and age checks.
				switch (B6_9)
				{
					case "1": s = "<img src=bbs/img/close.gif>"; break;
					case "2": s = "<img src=bbs/img/lock.gif>" ; break;
					default: 
						// A non-empty B6_4 outranks age. Otherwise, under 2 days gives new_2, more
						// than 30 days gives old, and anything between gives new_1.
						if (B6_4 != "")
						{
							s = "<img src=bbs/img/tp.gif>" ;
						}
                        else if (Time_1 < 2)
                        {
							s = "<img src=bbs/img/new_2.gif>" ;
						}
                        else if (Time_1 > 30)
                        {
							s = "<img src=bbs/img/old.gif>" ;
						}
                        else
                        {
							s = "<img src=bbs/img/new_1.gif>" ;
						}
						break;
				}
			}
            else if (HF >= 18 && HF < 60)
            {
				s = "<img src=bbs/img/hot.gif>"; 
			}
            else if (HF >= 60 && HF < 180)
            {
				s = "<img src=bbs/img/hot1.gif>"; 
			}
            else if (HF >= 180)
            {
                s = "<img src=bbs/img/hot2.gif>"; 
			}
		}
		else
		{
			// The tooltip shows the time left until B6_8 in minutes and in days, both truncated. A
			// B6_8 90 minutes ahead shows 90 minutes and 0 days.
			if (B6_8 != "")
			{
				s = " 置顶时间：" + (int)((TimeSpan)(Convert.ToDateTime(B6_8) - DateTime.Now)).TotalMinutes + " 分钟( 即：" + (int)((TimeSpan)(Convert.ToDateTime(B6_8) - DateTime.Now)).TotalDays + "天 )";
			}
            else
            {
				s = "";
			}
			// B6_7 "2", "3" and "4" wrap the text in their pinned icons. Any other value returns
			// the bare tooltip text or an empty string.
			switch (B6_7)
			{
				case "2": s = "<img src=bbs/img/IsTop.gif title='" + s + "'>"; break;
				case "3": s = "<img src=bbs/img/ZTopB.gif title='" + s + "'>" ; break;
				case "4": s = "<img src=bbs/img/ZTop.gif title='" + s + "'>" ; break;
			}
		}
		return s;
	}
	//返回贴子类型
	private String GetTypeBBS( String B6_5, String B6_6, String B6_4)
	{
		String s = "" ;
		// Codes 1, 2, 5, 6 and 7 show B6_6 in red above their label. Codes 3 and 4 show the label
		// only.
		switch (B6_5)
        {
			case "1":s = "<font color=red>" + B6_6 + "</font><br>收费贴"; break; 
			case "2":s = "<font color=red>" + B6_6 + "</font><br>专家贴"; break; 
			case "3":s = "回复贴"; break; 
			case "4":s = "版主贴"; break; 
			case "5":s = "<font color=red>" + B6_6 + "</font><br>将军贴"; break; 
			case "6":s = "<font color=red>" + B6_6 + "</font><br>文章贴"; break;
			case "7":s = "<font color=red>" + B6_6 + "</font><br>散分贴"; break; 
			// An unknown code gets the vote label only when B6_4 is exactly "1". Otherwise the
			// result is empty.
			default:
				if (B6_4 == "1")
				{
					s = "<font color=red>" + B6_6 + "</font><br>投票贴"; 
				}
				break;
		}
		return s;
	}
	//返回贴子类型2
	private String GetTypeBBS2( String B6_5, String B6_6)
	{
		String s = "" ;
		// Plain-text form of the same codes with B6_6 after a colon. Any other code, including a
		// vote post, returns an empty string.
		switch (B6_5)
        {
			case "1":s = "收费贴：" + B6_6; break;
			case "2":s = "专家贴：" + B6_6; break;
			case "3":s = "回复贴"; break;
			case "4":s = "版主贴"; break;
			case "5":s = "将军贴：" + B6_6; break;
			case "6":s = "文章贴：" + B6_6; break;
			case "7":s = "散分贴：" + B6_6; break;
		}
		return s;
	}
    /*输出远行按钮*/
	private void RunPower(String MyPower ,int MyAdminLev)
	{
		// These defaults are replaced by the pnx.GetSet values for 9_14, 9_15 and 9_16 whenever
		// those values are non-empty. They appear only in the tooltip text.
		String BBS_1 = "500";//收藏到记事本
		String BBS_2 = "500";//置顶
		String IDX = "";
		String BBS_3 = "5000";//总置顶
		String Power_U_1;
		int TimeNum = 10;//10分钟刷新一次
		// The U1_34 field of the logged-in user is passed to every B15_Power check below.
		Power_U_1 = pnx.User_Read(LoginName,"U1_34");
		IDX = pnx.GetSet("9_9");
		if (IDX != "") TimeNum = Convert.ToInt32( IDX ) ; TimeNum = TimeNum / 2;
		IDX = pnx.GetSet("9_14");
		if (IDX != "") BBS_1 = IDX;
		IDX = pnx.GetSet("9_15");
		if (IDX != "") BBS_2 = IDX;
		IDX = pnx.GetSet("9_16");
		if (IDX != "") BBS_3 = IDX;
		// The controls are table rows written inside the open list form, so the selected Sel value
		// and TopTime are posted to D1_3_3.
		Response.Write("<tr bgcolor=#ffffff>");
		Response.Write("<td colspan=18 class=MyP1>");
		Response.Write("<table class=MyP2 width=100% cellspacing=0 cellpadding=0>");
		Response.Write("<tr class=rp1>");
		Response.Write("<td><input class=inL type=checkbox name=All onclick=SelAll()>全选</td>");
		// The first row's radios are written for every user, and "顶贴" is selected by default.
		Response.Write("<td title='消耗：发贴积分10倍'><input class=inL type=radio name=Sel value='19' checked>顶贴</td>");
		Response.Write("<td title=' 收藏到记事本中，每收藏一贴需要积分" + BBS_1 + " '><input class=inL type=radio name=Sel value='1'>收藏</td>");
		Response.Write("<td title=' 不给普通会员回复'><input class=inL type=radio name=Sel value='2'>关闭</td>");
		Response.Write("<td><input class=inL type=radio name=Sel value='3'>打开</td>");
		Response.Write("<td title=' 仅作者本人能回复 '><input class=inL type=radio name=Sel value='13'>加锁</td>");
		Response.Write("<td><input class=inL type=radio name=Sel value='14'>解锁</td>");
		Response.Write("<td title=' 普通会员使用时收费：" + BBS_2 + "点积分/分钟'><input class=inL type=radio name=Sel value='4'>置顶</td>");
		Response.Write("<td title=' 普通会员使用时收费：" + BBS_3 + "点积分/分钟'><input class=inL type=radio name=Sel value='9'>总置顶</td>");
		
		Response.Write("<td>");
        // TopTime values are day counts matching their labels, for example 1 for one day and 365
        // for a year. The hour options are rounded fractions of a day.
        Response.Write("<select name=TopTime class=topT>");
        Response.Write("<option value='3650'>永久置顶"); 
        Response.Write("<option value='0.04'>1小时");
        Response.Write("<option value='0.08'>2小时");
        Response.Write("<option value='0.12'>3小时");
        Response.Write("<option value='0.16'>4小时");
        Response.Write("<option value='0.2'>5小时"); 
        Response.Write("<option value='0.4'>10小时"); 
        Response.Write("<option value='1'>1天"); 
        Response.Write("<option value='3'>3天");  
        Response.Write("<option value='5'>5天");  
        Response.Write("<option value='7'>7天");  
        Response.Write("<option value='15'>15天");  
        Response.Write("<option value='30'>1个月");  
        Response.Write("<option value='180'>半年"); 
        Response.Write("<option value='365'>一年");
        Response.Write("</select>");
		Response.Write("</td>");

		Response.Write("<td align=right><input type=submit value='执&nbsp;&nbsp;行'></td>");
		Response.Write("</tr>");
		Response.Write("<tr >");
		Response.Write("<td></td>");
		Response.Write("<td>");
		// Recommend, best, move, move-to-parent and recycle are shown when MyPower is "Y", the
		// admin level is positive, or B15_Power grants the code shown.
		if (MyPower == "Y" || MyAdminLev > 0 || pnx.B15_Power(LoginName, Power_U_1, "6") == "Y") { Response.Write("<input class=inL type=radio name=Sel value='6'>推荐"); }
		Response.Write("</td>");
		Response.Write("<td>");
		if (MyPower == "Y" || MyAdminLev > 0 || pnx.B15_Power(LoginName, Power_U_1, "7") == "Y") { Response.Write("<input class=inL type=radio name=Sel value='7'>精华"); }
		Response.Write("</td>");
		Response.Write("<td>");
		if (MyPower == "Y" || MyAdminLev > 0 || pnx.B15_Power(LoginName, Power_U_1, "11") == "Y") { Response.Write("<input class=inL type=radio name=Sel value='5'>移动"); }
		Response.Write("</td>");

		Response.Write("<td title='移到父版'>");
		if (MyPower == "Y" || MyAdminLev > 0 || pnx.B15_Power(LoginName, Power_U_1, "11") == "Y") { Response.Write("<input class=inL type=radio name=Sel value='21'>移父"); }
		Response.Write("</td>");
		Response.Write("<td title='仅仅是放进回收站里'>");
		if (MyPower == "Y" || MyAdminLev > 0 || pnx.B15_Power(LoginName, Power_U_1, "5") == "Y") { Response.Write("<input class=inL type=radio name=Sel value='8'>删除"); }
		Response.Write("</td>");
		Response.Write("<td>");
		// The remaining options ignore MyAdminLev. They appear only when MyPower is "Y" or
		// B15_Power grants the code.
		if (MyPower == "Y" || pnx.B15_Power(LoginName, Power_U_1, "10") == "Y") { Response.Write("<input class=inL type=radio name=Sel value='10'>取消置顶"); }
		Response.Write("</td>");
		Response.Write("<td>");
		if (MyPower == "Y" || pnx.B15_Power(LoginName, Power_U_1, "8") == "Y") { Response.Write("<input class=inL type=radio name=Sel value='11'>取消推荐"); }
		Response.Write("</td>");
		Response.Write("<td>");
		if (MyPower == "Y" || pnx.B15_Power(LoginName, Power_U_1, "9") == "Y") { Response.Write("<input class=inL type=radio name=Sel value='12'>取消精华"); }
		Response.Write("</td>");
		Response.Write("<td>");
		if (MyPower == "Y" || pnx.B15_Power(LoginName, Power_U_1, "20") == "Y") { Response.Write("<input class=inL type=radio name=Sel value='16' title='真正从数据库中删除'><b><font color=red>删除并扣分</font></b>"); }
		Response.Write("</td>");
		if (MyPower == "Y" || pnx.B15_Power(LoginName, Power_U_1, "17") == "Y") { Response.Write("<td><input class=inL type=radio name=Sel value='15' title='真正从数据库中删除,不扣分'><font color=red>删除</font>"); }
		Response.Write("</td>");
		Response.Write("</tr>");
		Response.Write("</table></td></tr>");
	}
}
}

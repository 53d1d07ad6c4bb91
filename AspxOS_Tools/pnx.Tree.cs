/*
 * Category tree per module code, stored in P_QZ_B1 and cached field by field in Application.
 * NB_All_ID loads every row of a module once; NB_Get reads fields (loading first if needed);
 * NB_SubID, Sub_CK and NB_Tree walk the SubID parent links; Ref_NB removes the caches so the next
 * call reloads. The file also holds direct SQL Server and Access helpers plus path and string
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web;

namespace AspxOS_Tools
{
	/// <summary>
	/// 公用类：分类树（P_QZ_B1，B1_5 为模块代码：B 论坛、N 新闻、PB 评分）、各库专用的读写、文字处理。
	/// 分类字段缓存于 Application["NB_Read_编号_字段"]，编号表于 Application["NB_All_模块"]，树于 Application["NB_Tree_模块"]。
	/// </summary>
	public partial class pnx
	{
		//***********
		// 分类树
		//***********
		/// <summary>模块的全部分类编号（逗号分隔，按上级、序号排列），同时缓存各分类的字段。</summary>
		public string NB_All_ID(string M1_1)
		{
			string key = "NB_All_" + M1_1;
			// The id list and field caches stay until Ref_NB removes this key.
			if (Application[key] == null)
			{
				StringBuilder sb = new StringBuilder();
				// Ordering by SubID, then B1_2, then B1_ID keeps each parent's children in display
				// order, with ties broken by id.
				foreach (DataRow r in Rows("select * from P_QZ_B1 where B1_5=@p0 order by SubID,B1_2,B1_ID", M1_1).Rows)
				{
					string id = r["B1_ID"].ToString();
					// Every column is cached; category 5's name becomes "NB_Read_5_B1_1".
					foreach (DataColumn c in r.Table.Columns) Application["NB_Read_" + id + "_" + c.ColumnName] = r[c].ToString();
					sb.Append(sb.Length == 0 ? "" : ",").Append(id);
				}
				Application[key] = sb.ToString();
			}
			return Application[key].ToString();
		}

		/// <summary>分类的字段（如 B1_1 名称、SubID 上级），没有时为空串。</summary>
		public string NB_Get(string M1_1, string B1_ID, string Col)
		{
			// Loading first means any field of an existing category is in the cache on the next
			// line.
			NB_All_ID(M1_1);
			object v = Application["NB_Read_" + B1_ID + "_" + Col];
			return v == null ? "" : v.ToString();
		}

		/// <summary>分类本身及其所有下级的编号（逗号分隔）。</summary>
		public string NB_SubID(string M1_1, string B1_ID)
		{
			StringBuilder sb = new StringBuilder(B1_ID);
			foreach (string id in NB_All_ID(M1_1).Split(','))
				if (id != "" && NB_Get(M1_1, id, "SubID") == B1_ID) sb.Append(",").Append(NB_SubID(M1_1, id));
			return sb.ToString();
		}

		/// <summary>分类有下级为 Y，否则 N。</summary>
		public string Sub_CK(string M1_1, string B1_ID)
		{
			foreach (string id in NB_All_ID(M1_1).Split(','))
				if (id != "" && NB_Get(M1_1, id, "SubID") == B1_ID) return "Y";
			return "N";
		}

		/// <summary>模块的页面。</summary>
		static string NB_Page(string M1_1)
		{
			switch (M1_1)
			{
				case "B": return "MelreLix.aspx";
				case "N": return "LanlaDex.aspx";
				case "PB": return "AspxOS_PB.aspx";
			}
			// Unknown module codes link to index.aspx.
			return "index.aspx";
		}

		/// <summary>生成显示中的分类树（链接到各分类的列表 ?A=D1_2&amp;T=编号），存于 Application["NB_Tree_模块"]。</summary>
		public void NB_Tree(string M1_1)
		{
			// Built from the top level "0" only when absent; Ref_NB clears it after category
			// changes.
			if (Application["NB_Tree_" + M1_1] == null) Application["NB_Tree_" + M1_1] = NB_Tree(M1_1, "0");
		}

		string NB_Tree(string M1_1, string SubID)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string id in NB_All_ID(M1_1).Split(','))
				if (id != "" && NB_Get(M1_1, id, "SubID") == SubID && NB_Get(M1_1, id, "B1_3") == "Y")
					sb.Append("<li><a href=\"" + NB_Page(M1_1) + "?A=D1_2&T=" + id + "\">" + HttpUtility.HtmlEncode(NB_Get(M1_1, id, "B1_1")) + "</a>" + NB_Tree(M1_1, id) + "</li>");
			// Leaf categories get "" instead of an empty <ul>.
			return sb.Length == 0 ? "" : "<ul class=NB_Tree>" + sb + "</ul>";
		}

		/// <summary>分类改动后清除模块的分类缓存。</summary>
		public void Ref_NB(string B1_5)
		{
			// The id list is read before it is removed, since it names the NB_Read keys to clear;
			// the trailing underscore keeps id 1 from matching id 12.
			foreach (string id in (Application["NB_All_" + B1_5] as string ?? "").Split(','))
				Auto_Clear("NB_Read_" + id + "_");
			Application.Remove("NB_All_" + B1_5);
			Application.Remove("NB_Tree_" + B1_5);
			Application.Remove("NB_List_" + B1_5);
		}

		/// <summary>工具选项的名称：B_1_n 为阅读条件 n；说明加到 Help 后面。</summary>
		public void GetTools_Name(string Key, ref string Name, ref string Help)
		{
			switch (Key)
			{
				case "B_1_1": Name = "系统管理员"; break;
				case "B_1_2": Name = "总管员"; break;
				case "B_1_3": Name = "论坛管理员"; break;
				case "B_1_4": Name = "贵宾"; break;
				case "B_1_5": Name = "通行证"; break;
				case "B_1_6": Name = "等级"; break;
				case "B_1_7": Name = "可用分"; break;
				// Unknown keys blank Name and leave Help unchanged.
				default: Name = ""; return;
			}
			// B_1_6 and B_1_7 are numeric thresholds; the others are roles or account lists.
			Help += "<li><b>" + Name + "：</b>" + (Key == "B_1_6" || Key == "B_1_7" ? "达到所填数值的会员" : "有此身份或在所填帐号名单中的会员");
		}

		/// <summary>
		/// 分类列表调用代码（已按 JS 双引号字符串转义）：标题 Title，分类 IDs 每行 Cols 个，名称取 Words 个字，
		/// 链接到 URL（空时为模块页面）?A=D1_2&amp;T=编号，在 Target 窗口打开。
		/// </summary>
		public string DY_BAN(string M1_1, string Target, string Title, string IDs, string Ico, string URL, int Cols, int Words)
		{
			if (URL == "") URL = NB_Page(M1_1);
			// Cols below 1 is raised to 1, which keeps the modulo below from dividing by zero.
			if (Cols < 1) Cols = 1;
			StringBuilder sb = new StringBuilder("<table class=DY_TOP_TB>");
			if (Title != "") sb.Append("<tr class=DY_TOP_TR_BT><td class=DY_TOP_TD_BT colspan=" + Cols + ">" + HttpUtility.HtmlEncode(Title) + "</td></tr>");
			int n = 0;
			foreach (string id in IDs.Split(','))
			{
				string name = NB_Get(M1_1, id.Trim(), "B1_1");
				if (name == "") continue;
				// A new row opens every Cols names: with Cols=3 and five names, rows start at
				// names 0 and 3.
				if (n % Cols == 0) sb.Append(n == 0 ? "<tr class=DY_TOP_TR>" : "</tr><tr class=DY_TOP_TR>");
				sb.Append("<td class=DY_TOP>" + Ico + "<a class=DY_TOP_URL href='" + URL + "?A=D1_2&T=" + id.Trim() + "' target=" + Target + ">" + HttpUtility.HtmlEncode(strLen(name, Words)) + "</a></td>");
				n++;
			}
			// The row is closed only if one was opened.
			sb.Append(n > 0 ? "</tr></table>" : "</table>");
			// Backslashes are escaped first so those added for quotes aren't doubled; line breaks
			// are removed to keep one JS string line.
			return sb.ToString().Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "");
		}

		/// <summary>分表（P_QZ_B5_n、P_QZ_N5_n）的最大记录数（免费版的最大值），满了建新表。</summary>
		public int Get_MaxTB()
		{
			return Max;
		}

		/// <summary>记录从外站（如搜索引擎）来访的来路，存于 Cookie pnx.UrlRef。</summary>
		public void Search(string M1_1)
		{
			Uri r = Request.UrlReferrer;
			// Only referrers from another host are kept, for one day.
			if (r != null && r.Host != Request.Url.Host) WCK("pnx.UrlRef", r.ToString(), 1);
		}

		//***********
		// 各库专用
		//***********
		/// <summary>SQL Server 执行，出错时抛出。</summary>
		public void WriteSql(string SQL)
		{
			using (SqlConnection cn = new SqlConnection(MySQL()))
			{
				cn.Open();
				new SqlCommand(SQL, cn).ExecuteNonQuery();
			}
		}

		/// <summary>SQL Server 执行插入，ID 返回新记录的编号。</summary>
		public void WriteSql(string SQL, ref string ID)
		{
			using (SqlConnection cn = new SqlConnection(MySQL()))
			{
				cn.Open();
				// @@IDENTITY is the last identity value made in this session, so the insert must
				// be the last identity-producing statement of the batch.
				ID = new SqlCommand(SQL + ";select @@IDENTITY", cn).ExecuteScalar().ToString();
			}
		}

		/// <summary>Access 执行。</summary>
		public void WriteMdb(string SQL)
		{
			using (OleDbConnection cn = new OleDbConnection(MyMDB()))
			{
				cn.Open();
				new OleDbCommand(SQL, cn).ExecuteNonQuery();
			}
		}

		/// <summary>Access 第一行的字段 Col，没有时为空串。</summary>
		public string GetMdb(string SQL, string Col)
		{
			using (OleDbConnection cn = new OleDbConnection(MyMDB()))
			{
				cn.Open();
				using (OleDbDataReader r = new OleDbCommand(SQL, cn).ExecuteReader())
					return r.Read() ? r[Col].ToString() : "";
			}
		}

		/// <summary>指定的 Access 库中第一行第一列。</summary>
		public string GetMdbMax(string SQL, string Conn)
		{
			using (OleDbConnection cn = new OleDbConnection(Conn))
			{
				cn.Open();
				object v = new OleDbCommand(SQL, cn).ExecuteScalar();
				// A missing or NULL result gives "0".
				return v == null || v is DBNull ? "0" : v.ToString();
			}
		}

		//***********
		// 文件与文字
		//***********
		/// <summary>删除站点下的文件（相对站点根目录的路径）。</summary>
		public void File_Del(string Path_)
		{
			string f = SitePath(Path_);
			// A missing file is skipped without error.
			if (File.Exists(f)) File.Delete(f);
		}

		/// <summary>站点下的路径（相对站点根目录）对应的文件路径。</summary>
		string SitePath(string Path_)
		{
			// Leading slashes and backslashes are trimmed, so "/a/b" and "a/b" map to the same
			// file.
			return Ctx.Server.MapPath("~/" + Path_.TrimStart('/', '\\'));
		}

		/// <summary>转为可放进表单输入框的文字。</summary>
		public string strGL(string Str)
		{
			return HttpUtility.HtmlEncode(Str == null ? "" : Str);
		}

		/// <summary>截取到 Len 个字节（汉字算两个）。</summary>
		public string strLen(string Str, int Len)
		{
			if (Str == null) return "";
			int n = 0;
			for (int i = 0; i < Str.Length; i++)
			{
				n += Str[i] > 255 ? 2 : 1;
				// The string is cut before the char that would pass Len: "ab中d" with Len 3 counts
				// 1, 2, 4, giving "ab".
				if (n > Len) return Str.Substring(0, i);
			}
			return Str;
		}

		/// <summary>访问者的 IP。</summary>
		public string User_IP()
		{
			return Request.UserHostAddress;
		}
	}
}

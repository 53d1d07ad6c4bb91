/*
 * Request reading and database access for the partial pnx class. The ck and cf families read
 * request or form values and return an empty string when a value is absent. The query helpers run
 * SQL through Rows or Exec and read only the first row. PageEnd builds the HTML pager that the
 * list pages append.
 */
using System;
using System.Data;
using System.Text;
using System.Web;

namespace AspxOS_Tools
{
	/// <summary>
	/// 公用类：请求取值与数据库操作（按 SelSQL() 用 SQL Server 或 Access）。
	/// </summary>
	public partial class pnx
	{
		//***********
		// 请求取值：没有时为空串
		//***********
		/// <summary>取请求值（地址栏、表单、Cookie）。</summary>
		public string ck(string Name)
		{
			// An empty name or an absent key gives an empty string, so callers never get null.
			return Name == "" || Request[Name] == null ? "" : Request[Name];
		}

		/// <summary>取请求值，单引号改为两个，可直接写进 SQL。</summary>
		public string ckw(string Name)
		{
			return ck(Name).Replace("'", "''");
		}

		/// <summary>取请求值，去掉单引号与尖括号。</summary>
		public string ckw2(string Name)
		{
			// Unlike ckw, quotes are removed rather than doubled, so a'b becomes ab.
			return ck(Name).Replace("'", "").Replace("<", "").Replace(">", "");
		}

		/// <summary>取表单值。</summary>
		public string cf(string Name)
		{
			return Name == "" || Request.Form[Name] == null ? "" : Request.Form[Name];
		}

		/// <summary>取表单值，单引号改为两个。</summary>
		public string cfw(string Name)
		{
			return cf(Name).Replace("'", "''");
		}

		/// <summary>取表单值以便保存：单引号改为两个，尖括号转为实体。</summary>
		public string cfw2(string Name)
		{
			// The value is escaped for SQL quoting and for later HTML display, so a<b'c becomes
			// a&lt;b''c.
			return cf(Name).Replace("'", "''").Replace("<", "&lt;").Replace(">", "&gt;");
		}

		/// <summary>写 Cookie，Days 天后过期（0 为关闭浏览器即过期）。</summary>
		public void WCK(string Name, string Value, double Days)
		{
			// The value is URL-encoded, so whoever reads the cookie has to decode it.
			HttpCookie c = new HttpCookie(Name, HttpUtility.UrlEncode(Value));
			if (Days != 0) c.Expires = DateTime.Now.AddDays(Days);
			Response.Cookies.Set(c);
		}

		//***********
		// 数据库
		//***********
		/// <summary>执行 SQL（增删改）。</summary>
		public void WriteDB(string SQL)
		{
			Exec(SQL);
		}

		/// <summary>第一行的字段 Col，没有记录时为空串（参数写作 @p0…）。</summary>
		public string GetDB(string SQL, string Col, params object[] vals)
		{
			DataTable t = Rows(SQL, vals);
			// Only the first row counts, and Col must name a returned column or the DataRow
			// indexer throws.
			return t.Rows.Count == 0 ? "" : t.Rows[0][Col].ToString();
		}

		/// <summary>第一行的多个字段（逗号分隔）依次放入 Val；没有记录时不变。</summary>
		public void GetDB2(string SQL, string Cols, ref string[] Val)
		{
			DataTable t = Rows(SQL);
			if (t.Rows.Count == 0) return;
			string[] c = Cols.Split(',');
			// At most the smaller of the column count and Val.Length is copied. With Cols "a,b,c"
			// and a two-slot Val, only a and b are filled. Names are trimmed, so spaces after the
			// commas are allowed.
			for (int i = 0; i < c.Length && i < Val.Length; i++) Val[i] = t.Rows[0][c[i].Trim()].ToString();
		}

		/// <summary>有记录为 Y，否则 N。</summary>
		public string CkDB(string SQL)
		{
			return Rows(SQL).Rows.Count > 0 ? "Y" : "N";
		}

		/// <summary>第一行第一列（如 count(*) as c；参数写作 @p0…），没有时为 0。</summary>
		public string GetMaxDB(string SQL, params object[] vals)
		{
			DataTable t = Rows(SQL, vals);
			// An aggregate such as max() over no rows returns one row holding DBNull, and that
			// also maps to "0".
			return t.Rows.Count == 0 || t.Rows[0][0] is DBNull ? "0" : t.Rows[0][0].ToString();
		}

		/// <summary>同 GetMaxDB，SQL Server。</summary>
		public string GetSqlMax(string SQL)
		{
			return GetMaxDB(SQL);
		}

		/// <summary>同 GetMaxDB，Access。</summary>
		public string GetMdbMax(string SQL)
		{
			return GetMaxDB(SQL);
		}

		//***********
		// 分页
		//***********
		/// <summary>
		/// 分页条：模块 M1_1 第 M1_2 页模板中的 &lt;!--分页--&gt; 换成“共 NUM 条，页码链接，跳页框”；
		/// 链接为 ?A=ThisUrl&amp;NextPage=n（0 起），尾页为 PageEnd=Y，跳页框提交 NextPage8（1 起）。
		/// </summary>
		public string PageEnd(string M1_1, string M1_2, int NUM, int MaxPage, int CountPage, int PageNext, string ThisUrl)
		{
			// This is a ceiling division. NUM 40 with MaxPage 18 gives (40+17)/18 = 3 pages, and
			// NUM 0 still yields one page.
			int pages = MaxPage > 0 ? (NUM + MaxPage - 1) / MaxPage : 1;
			if (pages < 1) pages = 1;
			int now = 0;
			int.TryParse(ck("NextPage8"), out now);
			// A positive one-based NextPage8 wins, so 3 becomes index 2. Otherwise NextPage is
			// parsed, and a failed parse leaves 0.
			if (now > 0) now--; else int.TryParse(ck("NextPage"), out now);
			// PageEnd=Y, or an index past the end, clamps to the last page.
			if (ck("PageEnd") == "Y" || now >= pages) now = pages - 1;
			if (now < 0) now = 0;
			string url = "?A=" + ThisUrl + "&";
			StringBuilder sb = new StringBuilder();
			sb.Append("共 " + NUM + " 条 第 " + (now + 1) + "/" + pages + " 页 ");
			sb.Append("<a href=\"" + url + "NextPage=0\">首页</a> ");
			if (now > 0) sb.Append("<a href=\"" + url + "NextPage=" + (now - 1) + "\">上一页</a> ");
			if (now < pages - 1) sb.Append("<a href=\"" + url + "NextPage=" + (now + 1) + "\">下一页</a> ");
			sb.Append("<a href=\"" + url + "PageEnd=Y\">尾页</a> ");
			sb.Append("<form method=get style=display:inline>");
			// The pairs in ThisUrl are written back as hidden fields so the GET jump form keeps A
			// and the other parameters. For example, D1_3_3_1&N1_ID=5 yields A=D1_3_3_1 and
			// N1_ID=5.
			foreach (string kv in ("A=" + ThisUrl).Split('&'))
			{
				int i = kv.IndexOf('=');
				if (i > 0) sb.Append("<input type=hidden name=\"" + HttpUtility.HtmlAttributeEncode(HttpUtility.UrlDecode(kv.Substring(0, i))) + "\" value=\"" + HttpUtility.HtmlAttributeEncode(HttpUtility.UrlDecode(kv.Substring(i + 1))) + "\">");
			}
			sb.Append("<input name=NextPage8 size=3><input type=submit value=转到></form>");
			string mb = M1_1 == "" ? "" : ReadMB(M1_1, M1_2, "M1_5");
			// With no template, or one that lacks the marker, a plain div is used instead.
			if (mb.IndexOf("<!--分页-->") < 0) mb = "<div class=PageEnd><!--分页--></div>";
			return mb.Replace("<!--分页-->", sb.ToString());
		}
	}
}

/*
 * Shared page helper: it checks a per-minute call token, fills in the licence fields, and picks
 * SQL Server or Access from the SelSQL setting. It runs parameterized queries, caches template
 * rows in Application state, writes the header, stylesheet link, script variables and footer, and
 * redirects by script. Rows and Exec each open and dispose their own connection per call. IsReg
 * and GoTo end the response, so the caller's code after a failed check normally does not run.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text;
using System.Web;

namespace AspxOS_Tools
{
	/// <summary>
	/// 公用类：所有页面共用的帮助对象（页面字段名 pnx、belrinia、helper）。
	/// 本文件：授权、数据库连接、模板、页头页尾、跳转。
	/// </summary>
	public partial class pnx
	{
		/// <summary>免费版各模块的最大值（用户数、贴数等），固定不变。</summary>
		const int Max = 1000;
		static readonly string[] SoftName = { "首页", "会员中心", "论坛", "保留", "评分贴", "新闻" };

		HttpContext Ctx { get { return HttpContext.Current; } }
		HttpRequest Request { get { return Ctx.Request; } }
		HttpResponse Response { get { return Ctx.Response; } }
		HttpApplicationState Application { get { return Ctx.Application; } }

		//***********
		// 授权
		//***********
		/// <summary>时间校验码：年月日时分各位两次变换，与页面的 evvitor() 相同。</summary>
		static string Token(DateTime t)
		{
			string s = t.Year.ToString() + t.Month + t.Day + t.Hour + t.Minute;
			for (int n = 0; n < 2; n++)
			{
				StringBuilder sb = new StringBuilder();
				// Adding an int to s[i] works on the character code, so a number is appended, not
				// a digit. Pass one adds 3+i and pass two adds 30+i, also running over the '-'
				// separators. Example: "7" (code 55) becomes "58", then '5'(53)+30+0=83 and
				// '8'(56)+30+1=87 give "83-87".
				for (int i = 0; i < s.Length; i++) sb.Append(s[i] + (n == 0 ? 3 : 30) + i).Append("-");
				s = sb.ToString().TrimEnd('-');
			}
			return s;
		}

		/// <summary>校验时间码（本分钟或上一分钟），不符则终止页面。</summary>
		public void IsReg(string Key)
		{
			DateTime t = DateTime.Now;
			// The previous minute is also accepted, so a token made just before a minute rollover
			// still passes.
			if (Key == Token(t) || Key == Token(t.AddMinutes(-1))) return;
			Response.Write("非法调用！");
			Response.End();
		}

		/// <summary>读取模块的授权：名称、版本、最大值、注册状态（由注册卡决定，免费版为 N）。</summary>
		public void IsReg(string Key, string NO, ref string Name, ref string Ver, ref int MaxNum, ref string Reg, ref string R1, ref string R2, ref string R3)
		{
			IsReg(Key);
			int i = 0;
			// A non-numeric NO leaves i at 0 (module 0); numbers outside 0..5 give an empty name.
			int.TryParse(NO, out i);
			Name = i >= 0 && i < SoftName.Length ? SoftName[i] : "";
			Ver = "1.0";
			Reg = new LorvaRel.Card().IsReg();
			MaxNum = Max;
			R1 = ""; R2 = ""; R3 = "";
		}

		/// <summary>模块总数减一（模块编号 0 起）。</summary>
		public int SoftNum()
		{
			return SoftName.Length - 1;
		}

		//***********
		// 数据库
		//***********
		/// <summary>0=SQL Server，1=Access。</summary>
		public string SelSQL()
		{
			return ConfigurationManager.AppSettings["SelSQL"];
		}

		/// <summary>SQL Server 连接串；端口可由环境变量 SQL_PORT 指定。</summary>
		public string MySQL()
		{
			string port = Environment.GetEnvironmentVariable("SQL_PORT");
			// The MySQL setting is a format string whose {0} receives the port; a non-empty
			// SQL_PORT variable wins over the SQLPort setting.
			return string.Format(ConfigurationManager.AppSettings["MySQL"], string.IsNullOrEmpty(port) ? ConfigurationManager.AppSettings["SQLPort"] : port);
		}

		/// <summary>Access 连接串，数据库文件在站点目录下。</summary>
		public string MyMDB()
		{
			return string.Format(ConfigurationManager.AppSettings["MyMDB"], Ctx.Server.MapPath("~/App_Data/"));
		}

		IDbConnection Conn()
		{
			// Only the exact string "1" selects Access; the caller must dispose the connection.
			if (SelSQL() == "1") return new OleDbConnection(MyMDB());
			return new SqlConnection(MySQL());
		}

		IDbCommand Cmd(IDbConnection cn, string sql, object[] vals)
		{
			IDbCommand cmd = cn.CreateCommand();
			cmd.CommandText = sql;
			for (int i = 0; i < vals.Length; i++)
			{
				IDbDataParameter p = cmd.CreateParameter();
				// Names follow array position (vals[0] is @p0). OleDb binds by order, not by name,
				// so on Access the values must also follow the order the placeholders appear in.
				p.ParameterName = "@p" + i;
				p.Value = vals[i] == null ? DBNull.Value : vals[i];
				cmd.Parameters.Add(p);
			}
			return cmd;
		}

		/// <summary>查询（参数写作 @p0、@p1…），返回所有行。</summary>
		public DataTable Rows(string sql, params object[] vals)
		{
			using (IDbConnection cn = Conn())
			{
				cn.Open();
				DataTable t = new DataTable();
				// The reader is fully loaded before the connection is disposed, so the returned
				// table stays usable.
				using (IDataReader r = Cmd(cn, sql, vals).ExecuteReader()) t.Load(r);
				return t;
			}
		}

		/// <summary>执行（参数写作 @p0、@p1…），返回影响行数。</summary>
		public int Exec(string sql, params object[] vals)
		{
			using (IDbConnection cn = Conn())
			{
				cn.Open();
				return Cmd(cn, sql, vals).ExecuteNonQuery();
			}
		}

		//***********
		// 模板
		//***********
		/// <summary>读取模块 M1_1 第 M1_2 页的当前模板（M1_4='Y'）的字段，缓存于 Application["MB_模块_页"]。</summary>
		public string ReadMB(string M1_1, string M1_2, string Col)
		{
			string key = "MB_" + M1_1 + "_" + M1_2;
			Hashtable row = Application[key] as Hashtable;
			if (row == null)
			{
				row = new Hashtable();
				DataTable t = Rows("select * from P_QZ_MB where M1_1=@p0 and M1_2=@p1 and M1_4='Y'", M1_1, M1_2);
				if (t.Rows.Count > 0)
					foreach (DataColumn c in t.Columns) row[c.ColumnName] = t.Rows[0][c].ToString();
				// The Hashtable is cached even when no active template row exists, so an empty
				// result is remembered and not queried again.
				Application[key] = row;
			}
			return row[Col] == null ? "" : row[Col].ToString();
		}

		//***********
		// 页头页尾
		//***********
		/// <summary>页头：模块名称、版本，免费版另加说明。</summary>
		public string PowerBy(string NO, string Name, string Ver, string Chg, string Reg)
		{
			string s = "<meta http-equiv=Content-Type content=\"text/html; charset=utf-8\"><div class=PowerBy>" + HttpUtility.HtmlEncode(Name) + " ver " + HttpUtility.HtmlEncode(Ver);
			if (Reg != "Y") s += " 免费版";
			return s + "</div>";
		}

		/// <summary>写样式表链接并返回样式目录：p0 Cookie、设置 12_7_1、模板的 M1_6，再否则默认目录。</summary>
		public void css(string M1_1, string M1_2, ref string url)
		{
			// The first non-empty source wins; with no cookie, no setting and an empty M1_1 the
			// link becomes mb/9k8/mb1/1/mb.css.
			url = GCK("p0");
			if (url == "") url = GetSet("12_7_1");
			if (url == "" && M1_1 != "") url = ReadMB(M1_1, M1_2, "M1_6");
			if (url == "") url = "mb/9k8/mb1/1";
			Response.Write("<LINK href=\"" + HttpUtility.HtmlAttributeEncode(url) + "/mb.css\" type=text/css rel=stylesheet>");
		}

		/// <summary>写页面脚本变量：标题、返回页、登陆名、是否已登陆。</summary>
		public void scriptValue(string GoToBack, string LoginName)
		{
			Response.Write("<title>" + HttpUtility.HtmlEncode(GetSet("0")) + "</title>");
			Response.Write("<script>GoToBack='" + HttpUtility.JavaScriptStringEncode(GoToBack) + "'</script>");
			Response.Write("<script>LoginName='" + HttpUtility.JavaScriptStringEncode(LoginName) + "'</script>");
			Response.Write("<script>HY='" + User_HY(LoginName, "") + "'</script>");
		}

		/// <summary>页尾：执行时间。</summary>
		public string End(DateTime BeginTime)
		{
			return "<div class=End>页面执行时间：" + (DateTime.Now - BeginTime).TotalMilliseconds.ToString("0") + " 毫秒</div>";
		}

		//***********
		// 跳转
		//***********
		/// <summary>跳转到 url 并终止页面。</summary>
		public void GoTo(string url)
		{
			GoTo(url, "");
		}

		/// <summary>提示 msg（页面已按脚本字符串写好）后跳转到 url（url 为空时返回上一页），并终止页面；页面先写的内容保留。</summary>
		public void GoTo(string url, string msg)
		{
			// 本请求已跳转过（如 try 中跳转终止页面时被 catch 接住，catch 又跳转）：以先前的为准。
			if (Ctx.Items["pnx.GoTo"] != null) { Response.End(); return; }
			// The flag is kept in HttpContext.Items, so it resets for each request.
			Ctx.Items["pnx.GoTo"] = "Y";
			Response.Write("<script>");
			if (msg != "") Response.Write("alert('" + msg + "');");
			// An empty url steps back in browser history instead of loading a new address.
			Response.Write(url == "" ? "history.go(-1)" : "location.href='" + HttpUtility.JavaScriptStringEncode(url) + "'");
			Response.Write("</script>");
			Response.End();
		}
	}
}

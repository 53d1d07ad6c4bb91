/*
 * Admin actions for news posts, which are stored in numbered tables P_QZ_N5_<N5_TB> under a title
 * row in P_QZ_N1. Each handler first runs D1_3_3_CK, reads numeric query values through
 * D1_3_3_Num, changes data or files, and then redirects with GoTo, which ends the page. PassN5
 * writes one static page per approved post plus an index page into news/year_month, taken from the
 * title's creation time. D1_3_3_DelHtm removes single pages, using the same file name pattern.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using AspxOS_Tools;

namespace LanlaDex
{
	/// <summary>
	/// 管理：贴子的查看、删除、审批、生成静态页面（news/年_月/）。
	/// </summary>
	public partial class LanlaDex : System.Web.UI.Page
	{
		/// <summary>
		/// 管理权限：登陆且有 A5 第 6 项权限。
		/// </summary>
		void D1_3_3_CK()
		{
			// GoTo ends the page, so the power check below only runs for a logged-in user.
			if (pnx.User_HY(LoginName, "") == "N") { pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。"); }
			if (pnx.User_Power(LoginName, "A5", "6") == "N")
			{
				Response.Write("<script>alert('权限不足！');window.history.go(-1)</script>");
				Response.End();
			}
		}
		/// <summary>
		/// 取数字参数，不是数字时为 0。
		/// </summary>
		long D1_3_3_Num(string Name)
		{
			long n;
			// A failed parse leaves n at 0. Values that reach table names such as P_QZ_N5_ are
			// therefore always whole numbers.
			long.TryParse(pnx.ckw2(Name), out n);
			return n;
		}
		/// <summary>
		/// 静态页面目录 news/年_月（年月取标题的建立时间 N1_3）。
		/// </summary>
		string D1_3_3_Path(string N1_3)
		{
			DateTime d = Convert.ToDateTime(N1_3);
			// The month is not zero-padded, so March gives "_3", not "_03".
			return "news/" + d.Year + "_" + d.Month;
		}
		/// <summary>
		/// 删除一篇贴子的静态页面（目录取标题 N1_ID 的建立时间 N1_3）。
		/// </summary>
		void D1_3_3_DelHtm(long N1_ID, long N5_TB, long N5_ID)
		{
			DataTable t = pnx.Rows("select N1_3 from P_QZ_N1 where N1_ID=@p0", N1_ID);
			string N1_3 = t.Rows.Count == 0 ? "" : t.Rows[0][0].ToString();
			// An unknown title leaves N1_3 empty, and then no file is deleted.
			if (N1_3 != "") { pnx.File_Del(D1_3_3_Path(N1_3) + "/" + N5_TB + "_" + N5_ID + ".htm"); }
		}
		/// <summary>
		/// 返回贴子列表。
		/// </summary>
		void D1_3_3_Back(long N1_ID, long N5_TB)
		{
			pnx.GoTo("LanlaDex.aspx?A=D1_3_3_1&N1_ID=" + N1_ID + "&N5_TB=" + N5_TB);
		}

		/// <summary>
		/// 删除一篇贴子：静态页面、附件、记录。
		/// </summary>
		void D1_3_3_Del()
		{
			D1_3_3_CK();
			long N1_ID = D1_3_3_Num("N1_ID"), N5_ID = D1_3_3_Num("N5_ID"), N5_TB = D1_3_3_Num("N5_TB");
			D1_3_3_DelHtm(N1_ID, N5_TB, N5_ID);
			Del_N9(N5_TB.ToString(), N5_ID.ToString());
			pnx.Exec("delete from P_QZ_N5_" + N5_TB + " where N5_ID=@p0", N5_ID);
			D1_3_3_Back(N1_ID, N5_TB);
		}

		/// <summary>
		/// 查看一篇贴子（模板 18），BT 为标题路径。
		/// </summary>
		void D1_3_3_2()
		{
			D1_3_3_CK();
			long N5_ID = D1_3_3_Num("N5_ID"), N5_TB = D1_3_3_Num("N5_TB");
			DataTable t = pnx.Rows("select * from P_QZ_N5_" + N5_TB + " where N5_ID=@p0", N5_ID);
			// GoTo ends the page, so Rows[0] below is only read when the post exists.
			if (t.Rows.Count == 0) { pnx.GoTo("", "没有这篇贴子！"); }
			StringBuilder Html = new StringBuilder();
			Html.Append(web_head("18"));
			Html.Append(N5_Html(t.Rows[0], HttpUtility.HtmlEncode(pnx.ck("BT")), ""));
			Html.Append(web_end());
			Response.Write(Html);
		}

		/// <summary>
		/// 标题对外开放（N1_6=1）或关闭（N1_6=0）。
		/// </summary>
		void D1_3_3_3()
		{
			D1_3_3_CK();
			string N1_6 = pnx.ckw2("N1_6") == "1" ? "1" : "0";
			pnx.Exec("update P_QZ_N1 set N1_6=@p0 where N1_ID=@p1", N1_6, D1_3_3_Num("N1_ID"));
			pnx.GoTo("LanlaDex.aspx?A=D1_3_3");
		}

		/// <summary>
		/// 贴子状态 N5_3：1 通过、0 废弃（同时删除静态页面）、5 待审。
		/// </summary>
		void D1_3_3_4()
		{
			D1_3_3_CK();
			long N1_ID = D1_3_3_Num("N1_ID"), N5_ID = D1_3_3_Num("N5_ID"), N5_TB = D1_3_3_Num("N5_TB");
			string N5_3 = pnx.ckw2("N5_3");
			// Any value except 1 or 5 becomes 0 (discarded).
			if (N5_3 != "1" && N5_3 != "5") { N5_3 = "0"; }
			pnx.Exec("update P_QZ_N5_" + N5_TB + " set N5_3=@p0 where N5_ID=@p1", N5_3, N5_ID);
			// For 0 or 5 the static page is removed and N5_6 is reset to '0'. A later PassN5 with
			// an empty ReAll then regenerates the page once the post is approved again.
			if (N5_3 != "1")
			{
				D1_3_3_DelHtm(N1_ID, N5_TB, N5_ID);
				pnx.Exec("update P_QZ_N5_" + N5_TB + " set N5_6='0' where N5_ID=@p0", N5_ID);
			}
			D1_3_3_Back(N1_ID, N5_TB);
		}

		/// <summary>
		/// 生成一篇贴子的静态页面，并更新标题的目录页。
		/// </summary>
		void D1_3_3_5()
		{
			D1_3_3_CK();
			long N1_ID = D1_3_3_Num("N1_ID"), N5_ID = D1_3_3_Num("N5_ID"), N5_TB = D1_3_3_Num("N5_TB");
			// The post id is passed as ReAll, so only that post's page is rebuilt; the index page
			// is always rewritten.
			PassN5(N1_ID.ToString(), N5_ID.ToString());
			D1_3_3_Back(N1_ID, N5_TB);
		}

		/// <summary>
		/// 标题审批 N1_9：1 通过、3 待审。
		/// </summary>
		void D1_3_3_6_1()
		{
			D1_3_3_CK();
			string N1_9 = pnx.ckw2("N1_9") == "1" ? "1" : "3";
			pnx.Exec("update P_QZ_N1 set N1_9=@p0 where N1_ID=@p1", N1_9, D1_3_3_Num("N1_ID"));
			pnx.GoTo("LanlaDex.aspx?A=D1_3_3");
		}

		/// <summary>
		/// 生成标题的静态页面：已通过（N5_3=1）的贴子各一页 表号_编号.htm，加目录页 index_标题编号.htm。
		/// ReAll：Y 全部重新生成；空 只生成还没有生成的（N5_6 不为 1）；数字 只生成这一篇。
		/// </summary>
		void PassN5(string N1_ID, string ReAll)
		{
			DataTable N1 = pnx.Rows("select * from P_QZ_N1 where N1_ID=@p0", Convert.ToInt64(N1_ID));
			if (N1.Rows.Count == 0) { return; }
			DataRow R1 = N1.Rows[0];
			string N5_TB = R1["N5_TB"].ToString(), N1_8 = R1["N1_8"].ToString();
			string N1_1 = HttpUtility.HtmlEncode(R1["N1_1"].ToString());
			string ML = D1_3_3_Path(R1["N1_3"].ToString());
			string sql = "select * from P_QZ_N5_" + N5_TB + " where N1_ID=@p0 and N5_3='1'";
			long one = 0;
			// With ReAll "Y" no filter is added. In every case `one` is also passed as @p1, but it
			// is only used when the single-post filter is added.
			if (ReAll == "") { sql += " and (N5_6 is null or N5_6<>'1')"; }
			else if (ReAll != "Y") { one = Convert.ToInt64(ReAll); sql += " and N5_ID=@p1"; }
			//翻页用的贴子编号表：小说按目录，其它按时间
			string PageDB;
			// The returned text is placed just before the script that splits PageDB, so it must
			// define PageDB as a comma-separated list of post ids in paging order.
			if (N1_8 == "3") { PageDB = pnx.SelSQL() == "1" ? D1_3_3_9_MDB(N1_ID, N5_TB) : D1_3_3_9_SQL(N1_ID, N5_TB); }
			else { PageDB = pnx.SelSQL() == "1" ? D1_3_3_7_MDB(N1_ID, N5_TB) : D1_3_3_7_SQL(N1_ID, N5_TB); }
			foreach (DataRow r in pnx.Rows(sql, Convert.ToInt64(N1_ID), one).Rows)
			{
				string N5_ID = r["N5_ID"].ToString();
				string BT = N1_1;
				if (r["N2_ID"].ToString() != "0") { BT += " > " + HttpUtility.HtmlEncode(Get_N2_1(r["N2_ID"].ToString())); }
				StringBuilder Html = new StringBuilder();
				Html.Append(web_head2("18"));
				// The script finds this post's position in PageDB and links its neighbours.
				// Example: table 12, PageDB "4,7,9", current 7: i=1 gives links to 12_4.htm and
				// 12_9.htm. The ../../ prefix climbs out of news/year_month to reach LanlaDex.aspx
				// for the hit count.
				Html.Append(N5_Html(r, BT, "<script>" + PageDB + "P=PageDB.split(',');for(i=0;i<P.length;i++)if(P[i]=='" + N5_ID + "'){"
					+ "if(i>0)document.write('<a href=" + N5_TB + "_'+P[i-1]+'.htm>上一页</a> ');"
					+ "document.write('<a href=index_" + N1_ID + ".htm>目录</a>');"
					+ "if(i<P.length-1)document.write(' <a href=" + N5_TB + "_'+P[i+1]+'.htm>下一页</a>');}</script>"
					+ "<script src=../../LanlaDex.aspx?A=D2_0&N1_ID=" + N1_ID + "></script><script>document.write('人气：'+Hit)</script>"));
				Html.Append(web_end());
				pnx.File_Write(ML + "/" + N5_TB + "_" + N5_ID + ".htm", Html.ToString());
				// Marking N5_6 as '1' lets a later run with an empty ReAll skip this post.
				pnx.Exec("update P_QZ_N5_" + N5_TB + " set N5_6='1' where N5_ID=@p0", r["N5_ID"]);
			}
			//目录页（模板 19）：小说为目录树，其它为贴子列表
			StringBuilder Idx = new StringBuilder();
			Idx.Append(web_head2("19"));
			Idx.Append(pnx.ReadMB(M1_1, "19", "M1_5"));
			Idx.Replace("<!--区公用代码-->", MB_Menu);
			Idx.Replace("<!--标题-->", N1_1);
			Idx.Replace("<!--作者-->", HttpUtility.HtmlEncode(R1["N1_2"].ToString()));
			// The template must hold the marker twice. Temps[0] is the head, Temps[1] is the row
			// fragment repeated per entry, and Temps[2] is the tail.
			string[] Temps = new System.Text.RegularExpressions.Regex("<!--目录列表-->").Split(Idx.ToString());
			StringBuilder List = new StringBuilder();
			if (N1_8 == "3") { List.Append(pnx.SelSQL() == "1" ? D1_3_3_8_MDB(N1_ID, Temps[1], N5_TB) : D1_3_3_8_SQL(N1_ID, Temps[1], N5_TB)); }
			else
			{
				foreach (DataRow r in pnx.Rows("select N5_ID,N5_1,N5_2 from P_QZ_N5_" + N5_TB + " where N1_ID=@p0 and N5_3='1' order by N5_2", Convert.ToInt64(N1_ID)).Rows)
				{
					// A post without a subtitle uses the title as its link text.
					string N5_1 = r["N5_1"].ToString() == "" ? N1_1 : HttpUtility.HtmlEncode(r["N5_1"].ToString());
					// Replace works on the whole List, but earlier rows have no markers left, so
					// only the newest copy is filled.
					List.Append(Temps[1]).Replace("<!--目录状态-->", "").Replace("<!--目录编号-->", r["N5_ID"].ToString())
						.Replace("<!--目录名称-->", "<a href=" + N5_TB + "_" + r["N5_ID"] + ".htm>" + N5_1 + "</a>").Replace("<!--目录时间-->", r["N5_2"].ToString());
				}
			}
			Idx.Length = 0;
			Idx.Append(Temps[0]).Append(List).Append(Temps[2]);
			Idx.Append("<script>function X(o){o=document.getElementById(o);o.style.display=o.style.display=='none'?'':'none'}</script>");
			Idx.Append(web_end());
			pnx.File_Write(ML + "/index_" + N1_ID + ".htm", Idx.ToString());
		}

		/// <summary>
		/// 一篇贴子的页面代码（模板 18）：标题路径 BT，翻页代码 Page。
		/// </summary>
		string N5_Html(DataRow r, string BT, string Page)
		{
			StringBuilder Html = new StringBuilder(pnx.ReadMB(M1_1, "18", "M1_5"));
			Html.Replace("<!--区公用代码-->", MB_Menu);
			Html.Replace("<!--标题-->", BT);
			Html.Replace("<!--副标题-->", HttpUtility.HtmlEncode(r["N5_1"].ToString()));
			Html.Replace("<!--作者-->", HttpUtility.HtmlEncode(r["U1_1"].ToString()));
			Html.Replace("<!--日期时间-->", r["N5_2"].ToString());
			// The content N5_5 is inserted as stored HTML, unlike the encoded subtitle and author.
			Html.Replace("<!--内容-->", r["N5_5"].ToString());
			Html.Replace("<!--翻页-->", Page);
			return Html.ToString();
		}
	}
}

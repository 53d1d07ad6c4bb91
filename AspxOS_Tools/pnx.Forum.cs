/*
 * Forum helpers built on per-category tool rows in P_QZ_BT1, category counters in P_QZ_B1, daily
 * figures in P_QZ_B10 and shared Application state. NBT_Get reads a tool's two values, and
 * NB_Admin climbs the category chain through NB_Get's SubID field to rank moderators. Write_NewDB
 * and both Write_UpDB overloads add signed deltas to counters and then call Ref_NB, so the
 * category caches are rebuilt on the next read. Online counts come from the comma lists OL_User
 * and OL_Guest and the per-visitor keys that User_WZ(LoginName, M1_1, M1_2) writes. Auto_Do and
 * Auto_Clear wrap their changes to Application in Lock/UnLock.
 */
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace AspxOS_Tools
{
	/// <summary>
	/// 公用类：论坛（MelreLix）专用：版块工具 P_QZ_BT1、版主、版块统计、日统计 P_QZ_B10、组织权限、在线、文字。
	/// </summary>
	public partial class pnx
	{
		//***********
		// 版块工具（P_QZ_BT1：BT1_1 工具代码 B_1..B_12，BT1_2、BT1_3 两个值）
		//***********
		/// <summary>版块工具的两个值（没有时不变）。</summary>
		public void NBT_Get(string B1_ID, string Key, ref string V, ref string Text)
		{
			int id;
			// A non-numeric id returns at once and leaves V and Text as the caller passed them;
			// the two-argument overload relies on this by starting both at "".
			if (!int.TryParse(B1_ID, out id)) return;
			DataTable t = Rows("select BT1_2,BT1_3 from P_QZ_BT1 where B1_ID=@p0 and BT1_1=@p1", id, Key);
			if (t.Rows.Count == 0) return;
			// Only the first row is used if several rows share the same category and key.
			V = t.Rows[0][0].ToString();
			Text = t.Rows[0][1].ToString();
		}

		/// <summary>版块工具的值：BT1_2，为空时 BT1_3（如 B_4 简要说明、B_6 游客发贴）。</summary>
		public string NBT_Get(string B1_ID, string Key)
		{
			string v = "", t = "";
			NBT_Get(B1_ID, Key, ref v, ref t);
			// BT1_2 wins when it is non-empty; for example v="" and t="abc" gives "abc", and with
			// no row at all the result is "".
			return v != "" ? v : t;
		}

		/// <summary>
		/// 版主（工具 B_12 版主名单）：Names 为本版版主名单，Lev 为 LoginName 的级别：
		/// 本版版主 1，上级版块的版主为大版主 2、3…（每上一级加 1），不是版主 0。
		/// </summary>
		public void NB_Admin(string LoginName, string M1_1, string B1_ID, ref string Names, ref int Lev)
		{
			// Lev is reset first, so a caller that is not a moderator always gets 0 back.
			Lev = 0;
			NB_Admin(M1_1, B1_ID, ref Names);
			string id = B1_ID;
			// n is the distance from the starting category: 1 for the category itself, 2 for its
			// parent, and so on. The walk ends at SubID "" or "0" (top level) or after 19 levels,
			// which also bounds a looping parent chain.
			for (int n = 1; id != "" && id != "0" && n < 20; n++)
			{
				string v = "", list = "";
				NBT_Get(id, "B_12", ref v, ref list);
				// Spaces are removed from the list so "a, b" still matches "b"; the first level
				// whose list holds the name sets Lev and ends the walk.
				if (LoginName != "" && IsIN(LoginName, list.Replace(" ", "")) == "Y") { Lev = n; return; }
				// NB_Get returns "" for an unknown category, which ends the loop on the next
				// check.
				id = NB_Get(M1_1, id, "SubID");
			}
		}

		/// <summary>本版版主名单（逗号分隔）。</summary>
		public void NB_Admin(string M1_1, string B1_ID, ref string Names)
		{
			string v = "", list = "";
			NBT_Get(B1_ID, "B_12", ref v, ref list);
			// Names comes only from the starting category and is HTML-encoded so pages can write
			// it straight into markup.
			Names = HttpUtility.HtmlEncode(list);
		}

		//***********
		// 导航
		//***********
		/// <summary>树形导航：模块的分类树。</summary>
		public string NB_List(string M1_1, string B1_ID, string LoginName)
		{
			// NB_Tree builds the cached tree only when it is absent, so the Application read below
			// always has a value.
			NB_Tree(M1_1);
			return Application["NB_Tree_" + M1_1].ToString();
		}

		/// <summary>我感兴趣的栏目（P_QZ_B4）：链接列表。</summary>
		public string NB_List_My(string M1_1, string LoginName)
		{
			StringBuilder sb = new StringBuilder();
			// Each P_QZ_B4 row holds a comma list of category ids; ids with no name in this module
			// are skipped.
			foreach (DataRow r in Rows("select B1_ID from P_QZ_B4 where U1_1=@p0", LoginName).Rows)
				foreach (string id in r[0].ToString().Split(','))
				{
					string name = NB_Get(M1_1, id, "B1_1");
					if (name != "") sb.Append("<a href=\"" + NB_Page(M1_1) + "?A=D1_2&T=" + id + "\">" + HttpUtility.HtmlEncode(name) + "</a> ");
				}
			return sb.ToString();
		}

		//***********
		// 版块统计（P_QZ_B1：B1_6 最新标题、B1_7 作者、B1_8 主题编号、B1_9 时间、B1_10 主题数、B1_11 贴数、B1_12 新贴数、B1_13 待审核数）
		//***********
		/// <summary>新主题：版块计数加上各变动，发表时（主题数变动大于 0）记为最新主题。</summary>
		public void Write_NewDB(string M1_1, string B1_ID, string B6_14, string U1_1, string B6_ID, int Topics, int Posts, int News, int Audit)
		{
			int id;
			if (!int.TryParse(B1_ID, out id)) return;
			// isnull lets a NULL counter start from 0; negative deltas decrement, for example
			// Audit=-1 when a pending post is approved.
			Exec("update P_QZ_B1 set B1_10=isnull(B1_10,0)+@p0,B1_11=isnull(B1_11,0)+@p1,B1_12=isnull(B1_12,0)+@p2,B1_13=isnull(B1_13,0)+@p3 where B1_ID=@p4", Topics, Posts, News, Audit, id);
			// Latest-topic fields change only when Topics > 0, so calls that only move audit or
			// new counts keep the current latest topic.
			if (Topics > 0) Exec("update P_QZ_B1 set B1_6=@p0,B1_7=@p1,B1_8=@p2,B1_9=@p3 where B1_ID=@p4", B6_14, U1_1, B6_ID, DateTime.Now, id);
			// Clears the module's cached category fields and tree, so the new counts appear on the
			// next NB_Get.
			Ref_NB(M1_1);
		}

		/// <summary>回复：版块计数加上各变动，发表时记下回复人与时间。</summary>
		public void Write_UpDB(string M1_1, string B1_ID, string U1_1, string B6_ID, int Posts, int News, int Audit)
		{
			int id;
			if (!int.TryParse(B1_ID, out id)) return;
			Exec("update P_QZ_B1 set B1_11=isnull(B1_11,0)+@p0,B1_12=isnull(B1_12,0)+@p1,B1_13=isnull(B1_13,0)+@p2 where B1_ID=@p3", Posts, News, Audit, id);
			// Last poster and time change only for a counted post that is not waiting for audit
			// (Audit <= 0).
			if (Posts > 0 && Audit <= 0) Exec("update P_QZ_B1 set B1_7=@p0,B1_9=@p1 where B1_ID=@p2", U1_1, DateTime.Now, id);
			Ref_NB(M1_1);
		}

		/// <summary>删除后：版块的主题数、贴数加上变动（负数）。</summary>
		public void Write_UpDB(string M1_1, string B1_ID, int Topics, int Posts)
		{
			int id;
			if (!int.TryParse(B1_ID, out id)) return;
			Exec("update P_QZ_B1 set B1_10=isnull(B1_10,0)+@p0,B1_11=isnull(B1_11,0)+@p1 where B1_ID=@p2", Topics, Posts, id);
			// Same cache clearing as after a new post, so lowered counts show at once.
			Ref_NB(M1_1);
		}

		//***********
		// 日统计（P_QZ_B10：B10_2 类别 0 网站在线、1 论坛在线、2 发贴数，B10_1 数值，B10_4..B10_6 年月日）
		//***********
		/// <summary>今日的统计：U 为取较大值，A 为累加。</summary>
		public void B10_Up(string ID, int Num, string Mode)
		{
			// One DateTime value feeds every year/month/day parameter, so the read, the check and
			// the write all use the same day even around midnight.
			DateTime d = DateTime.Now;
			// The stored value is read first; in mode A it is the base for the sum. With stored 5:
			// Num 3 in mode A writes 8; in mode U, Num 3 leaves 5 and Num 7 writes 7.
			string v = B10_Read(ID, d);
			// The first call of the day inserts Num as it is, whatever the Mode.
			if (Rows("select B10_ID from P_QZ_B10 where B10_2=@p0 and B10_4=@p1 and B10_5=@p2 and B10_6=@p3", ID, d.Year, d.Month, d.Day).Rows.Count == 0)
				Exec("insert into P_QZ_B10(B10_1,B10_2,B10_4,B10_5,B10_6) values(@p0,@p1,@p2,@p3,@p4)", Num, ID, d.Year, d.Month, d.Day);
			else if (Mode == "A" || Num > Convert.ToInt32(v))
				Exec("update P_QZ_B10 set B10_1=@p0 where B10_2=@p1 and B10_4=@p2 and B10_5=@p3 and B10_6=@p4", Mode == "A" ? Convert.ToInt32(v) + Num : Num, ID, d.Year, d.Month, d.Day);
		}

		/// <summary>某日的统计数，没有时为 0。</summary>
		public string B10_Read(string ID, DateTime d)
		{
			return GetMaxDB("select B10_1 from P_QZ_B10 where B10_2=@p0 and B10_4=@p1 and B10_5=@p2 and B10_6=@p3", ID, d.Year, d.Month, d.Day);
		}

		/// <summary>历史最高值及其发生日期。</summary>
		public void B10_Read(string ID, ref string Num, ref string Y, ref string M, ref string D)
		{
			// Ties on the highest value go to the lowest B10_ID, the earliest record; with no rows
			// the ref arguments stay as passed.
			DataTable t = Rows("select top 1 B10_1,B10_4,B10_5,B10_6 from P_QZ_B10 where B10_2=@p0 order by B10_1 desc,B10_ID", ID);
			if (t.Rows.Count == 0) return;
			Num = t.Rows[0][0].ToString(); Y = t.Rows[0][1].ToString(); M = t.Rows[0][2].ToString(); D = t.Rows[0][3].ToString();
		}

		/// <summary>开始统计日（最早的记录，没有时为今日）。</summary>
		public void B10_Read(ref string Y, ref string M, ref string D)
		{
			// Earliest record by B10_ID across all kinds of figure.
			DataTable t = Rows("select top 1 B10_4,B10_5,B10_6 from P_QZ_B10 order by B10_ID");
			DateTime d = DateTime.Now;
			// Each conditional picks either today's int or the stored field (both boxed to object)
			// before ToString.
			Y = (t.Rows.Count == 0 ? d.Year : t.Rows[0][0]).ToString();
			M = (t.Rows.Count == 0 ? d.Month : t.Rows[0][1]).ToString();
			D = (t.Rows.Count == 0 ? d.Day : t.Rows[0][2]).ToString();
		}

		/// <summary>组织（P_QZ_B15，B15_3 为权限代码表，逗号分隔）有权限 Code 为 Y。</summary>
		public string B15_Power(string LoginName, string U1_34, string Code)
		{
			// Anonymous users never have a power. A non-numeric organization id makes B15_Read
			// return "", so IsIN gives N.
			if (LoginName == "") return "N";
			return IsIN(Code, B15_Read(U1_34, "B15_3").Replace(" ", ""));
		}

		//***********
		// 事件记录（P_QZ_SJ）
		//***********
		/// <summary>贴子的事件记录：时间、操作人、内容。</summary>
		public string SJ(string ID, string SJ_1)
		{
			int id;
			if (!int.TryParse(ID, out id)) return "";
			StringBuilder sb = new StringBuilder();
			foreach (DataRow r in Rows("select SJ_3,SJ_4,SJ_5 from P_QZ_SJ where ID=@p0 and SJ_1=@p1 order by SJ_ID", id, SJ_1).Rows)
				sb.Append("<li>" + r[1] + " " + HttpUtility.HtmlEncode(r[0].ToString()) + "：" + r[2] + "</li>");
			return sb.ToString();
		}

		//***********
		// 定时与缓存
		//***********
		/// <summary>每 Num 分钟最多一次：到时为 Y（并记下时间），否则 N。</summary>
		public string Auto_Do(string Key, int Num)
		{
			// The lock makes check-and-set one step, so two requests arriving together cannot both
			// get Y.
			Application.Lock();
			object t = Application["Auto_Do_" + Key];
			// No stored time (first call) runs at once. With Num=10 and last run 12:00, a call at
			// 12:09 gives N and one at 12:10 gives Y.
			bool run = t == null || DateTime.Now >= ((DateTime)t).AddMinutes(Num);
			if (run) Application["Auto_Do_" + Key] = DateTime.Now;
			Application.UnLock();
			return run ? "Y" : "N";
		}

		/// <summary>清除以 Key 开头的 Application 缓存。</summary>
		public void Auto_Clear(string Key)
		{
			Application.Lock();
			// AllKeys is an array, so removing keys inside the loop does not disturb the
			// enumeration.
			foreach (string k in Application.AllKeys)
				if (k.StartsWith(Key)) Application.Remove(k);
			Application.UnLock();
		}

		//***********
		// 在线
		//***********
		/// <summary>在线人数：网站、本模块，本模块的会员、游客与会员名单。</summary>
		public void User_WZ(string M1_1, ref int Site, ref int Num, ref int Users, ref int Guests, ref string Names)
		{
			User_WZ(M1_1, "", ref Site, ref Num, ref Users, ref Guests, ref Names);
		}

		/// <summary>在线人数：网站、本模块，本版（B1_ID，空为整个模块）的会员、游客与会员名单。</summary>
		public void User_WZ(string M1_1, string B1_ID, ref int Site, ref int Num, ref int Users, ref int Guests, ref string Names)
		{
			Site = Num = Users = Guests = 0;
			StringBuilder sb = new StringBuilder();
			// Site counts every listed visitor of both kinds; Num narrows to this module and
			// Users/Guests to the category.
			foreach (string kind in new string[] { "OL_User", "OL_Guest" })
				foreach (string id in (Application[kind] as string ?? "").Split(','))
				{
					if (id == "") continue;
					Site++;
					string p = kind + "_" + id;
					// Per-visitor keys are those written by User_WZ(LoginName, M1_1, M1_2) under
					// "OL_User_id" or "OL_Guest_id".
					if (Application[p + "_M1_1"] as string != M1_1) continue;
					Num++;
					// With a category given, visitors elsewhere in the module still count in Num
					// but not in Users, Guests or Names.
					if (B1_ID != "" && Application[p + "_M1_2"] as string != B1_ID) continue;
					if (kind == "OL_Guest") { Guests++; continue; }
					Users++;
					// Members with U1_8 "Y" are counted but left out of the name list.
					if (User_Read(id, "U1_8") != "Y") sb.Append("<a href=AspxOS_User.aspx?A=D1_1_5&U1_1=" + HttpUtility.UrlEncode(id) + " target=_blank>" + HttpUtility.HtmlEncode(id) + "</a> ");
				}
			Names = sb.ToString();
		}

		/// <summary>会员在线为 Y。</summary>
		public string User_OL_CK(string LoginName)
		{
			return IsIN(LoginName, Application["OL_User"] as string ?? "");
		}

		/// <summary>隐去 IP 的最后一段。</summary>
		public string User_IP2(string IP)
		{
			int i = (IP ?? "").LastIndexOfAny(new char[] { '.', ':' });
			return i < 0 ? IP : IP.Substring(0, i + 1) + "*";
		}

		/// <summary>只改缓存中的数值字段。</summary>
		public void User_Up2(string LoginName, string Col, int Value)
		{
			// Only the cached user row changes; the database keeps its value.
			User_Up2(LoginName, Col, Value.ToString());
		}

		/// <summary>写 Cookie，Days 天后过期。</summary>
		public void WCKM(string Name, string Value, int Days)
		{
			WCK(Name, Value, Days);
		}

		//***********
		// 文字
		//***********
		/// <summary>取表单值（标题、内容，之后再 UBB）：尖括号转为实体。</summary>
		public string cfw3(string Name)
		{
			// Angle brackets become entities before UBB, so only UBB tags can produce HTML.
			return cf(Name).Replace("<", "&lt;").Replace(">", "&gt;");
		}

		/// <summary>字节数（汉字算两个）。</summary>
		public int strByte(string Str)
		{
			// Each char outside 0x00–0xFF is replaced by two, so "ab中" counts 4, the same rule
			// strLen and the JS GetLen use.
			return Regex.Replace(Str ?? "", "[^\\x00-\\xff]", "**").Length;
		}

		/// <summary>转为单引号 JS 字符串中的文字。</summary>
		public string strGL2(string Str)
		{
			return HttpUtility.JavaScriptStringEncode(Str ?? "");
		}

		/// <summary>贴子内容的 UBB（版权盾、预览用）。</summary>
		public string ubb3(string Str)
		{
			return ubb(Str);
		}

		/// <summary>自动审核：文字不含禁用词（设置 6）、也不含 GL_Set6 替换禁用词留下的 *** 为 Y。</summary>
		public string GL_SK(string Str)
		{
			Str = Str ?? "";
			// Y needs both: no "***" already in the text, and GL_Set6 finding no forbidden word to
			// replace. Null is treated as "".
			return Str.IndexOf("***") < 0 && GL_Set6(Str) == Str ? "Y" : "N";
		}

		/// <summary>自动审核：没有图片为 Y。</summary>
		public string GL_SK_IMG(string Str)
		{
			// Catches UBB [img and HTML <img in any case.
			return Regex.IsMatch(Str ?? "", "\\[img|<img", RegexOptions.IgnoreCase) ? "N" : "Y";
		}

		/// <summary>友情链接：网址表 P_QZ_W2 中显示的（W2_3='Y'）类别 W2_4 的网站，按 W2_5 排序。</summary>
		public string GetLink(string W2_4)
		{
			return W2_Links(W2_4);
		}

		/// <summary>网址表 P_QZ_W2 中显示的（W2_3='Y'）网站链接，按 W2_5 排序；W2_4 为 null 时不分类别。</summary>
		string W2_Links(string W2_4)
		{
			StringBuilder sb = new StringBuilder();
			// With W2_4 null the filter is left out of the SQL; the URL is attribute-encoded and
			// the name HTML-encoded before output.
			foreach (DataRow r in Rows("select W2_1,W2_2 from P_QZ_W2 where W2_3='Y'" + (W2_4 == null ? "" : " and W2_4=@p0") + " order by W2_5", W2_4).Rows)
				sb.Append("<a href=\"" + HttpUtility.HtmlAttributeEncode(r[1].ToString()) + "\" target=_blank>" + HttpUtility.HtmlEncode(r[0].ToString()) + "</a> ");
			return sb.ToString();
		}
	}
}

/*
 * Request, cookie, setting and user-account helpers. User rows are cached in Application as
 * Hashtables under the lower-cased name; reads go through User_Row, and User_Up writes the
 * database and then the cache. A login is the AspxOS cookie: p1 holds the name and p2 an MD5
 * signature over the name, the stored password hash and the site key, which User_HY recomputes to
 * check. The online lists OL_User and OL_Guest are comma strings changed under Application.Lock.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Text;
using System.Web;

namespace AspxOS_Tools
{
	/// <summary>
	/// 公用类：请求、Cookie、设置与用户系统。
	/// </summary>
	public partial class pnx
	{
		//***********
		// 请求与 Cookie
		//***********
		/// <summary>读 Cookie，没有时为空串。</summary>
		public string GCK(string Name)
		{
			HttpCookie c = Request.Cookies[Name];
			// Values are URL-decoded because WCK and Login_Cookie store them encoded.
			return c == null || c.Value == null ? "" : HttpUtility.UrlDecode(c.Value);
		}

		/// <summary>读登陆 Cookie 的一项：p1 帐号，p2 帐号签名。</summary>
		public string Cook_Read(string Key)
		{
			HttpCookie c = Request.Cookies["AspxOS"];
			string v = c == null ? null : c.Values[Key];
			return v == null ? "" : HttpUtility.UrlDecode(v);
		}

		//***********
		// 设置
		//***********
		/// <summary>读设置 P_QZ_S1，缓存于 Application["Set_S1_2_"+Key]；没有时为空串。</summary>
		public string GetSet(string Key)
		{
			// A missing setting is cached as "", so it is not queried again until the key is
			// removed.
			object v = Application["Set_S1_2_" + Key];
			if (v == null)
			{
				DataTable t = Rows("select S1_2 from P_QZ_S1 where S1_1=@p0", Key);
				v = t.Rows.Count > 0 ? t.Rows[0][0].ToString() : "";
				Application["Set_S1_2_" + Key] = v;
			}
			return v.ToString();
		}

		//***********
		// 用户
		//***********
		/// <summary>MD5，32 位大写十六进制。</summary>
		public string MD5(string str)
		{
			byte[] b = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str == null ? "" : str));
			StringBuilder sb = new StringBuilder();
			// 16 bytes at two uppercase hex digits each give 32 chars.
			foreach (byte x in b) sb.Append(x.ToString("X2"));
			return sb.ToString();
		}

		/// <summary>站点密钥（web.config 的 Key）。</summary>
		public string GetKey()
		{
			return ConfigurationManager.AppSettings["Key"];
		}

		/// <summary>登陆 Cookie 的帐号签名：帐号、密码 MD5 与站点密钥的 MD5。</summary>
		string Sign(string LoginName)
		{
			// The password hash is part of the signature, so a changed U1_3 makes older cookies
			// fail User_HY once the cache holds the new value.
			return MD5(LoginName + "|" + User_Read(LoginName, "U1_3") + "|" + GetKey());
		}

		/// <summary>用户资料行，缓存于 Application["U1_"+帐号]。</summary>
		Hashtable User_Row(string LoginName)
		{
			if (LoginName == null || LoginName == "") return null;
			// Lower-casing makes "Tom" and "tom" share one cache entry.
			string key = "U1_" + LoginName.ToLower();
			Hashtable row = Application[key] as Hashtable;
			if (row == null)
			{
				DataTable t = Rows("select * from P_QZ_U1 where U1_1=@p0", LoginName);
				// A missing user is not cached, so every call queries again.
				if (t.Rows.Count == 0) return null;
				row = new Hashtable();
				// NULL fields become "" in the cached row.
				foreach (DataColumn c in t.Columns) row[c.ColumnName] = t.Rows[0][c] is DBNull ? "" : t.Rows[0][c].ToString();
				Application[key] = row;
			}
			return row;
		}

		/// <summary>读用户的一个字段；用户不存在时数值字段为 0，其余为空串。</summary>
		public string User_Read(string LoginName, string Col)
		{
			Hashtable row = User_Row(LoginName);
			// The listed numeric columns give "0" for a missing user, so callers can convert
			// without checking.
			if (row == null) return IsIN(Col, "U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_24,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31") == "Y" ? "0" : "";
			return row[Col] == null ? "" : row[Col].ToString();
		}

		/// <summary>判断用户是否登陆：Cookie 帐号存在且签名相符为 Y。</summary>
		public string User_HY(string LoginName, string S)
		{
			if (LoginName == "" || User_Row(LoginName) == null) return "N";
			// Only p2 is compared; it is checked against the signature of the name passed in.
			return Cook_Read("p2") == Sign(LoginName) ? "Y" : "N";
		}

		/// <summary>记录在线位置：会员记入 OL_User，游客（按 IP）记入 OL_Guest。</summary>
		public void User_WZ(string LoginName, string M1_1, string M1_2)
		{
			// Guests are keyed by IP, members by login name.
			string kind = "OL_Guest", id = Request.UserHostAddress;
			if (User_HY(LoginName, "") == "Y") { kind = "OL_User"; id = LoginName; }
			string from = Request.UrlReferrer == null ? "" : Request.UrlReferrer.ToString();
			// The lock keeps the list and the visitor's keys consistent for User_WZ readers in
			// Forum.
			Application.Lock();
			OL_Add(kind, id);
			string p = kind + "_" + id;
			if (kind == "OL_Guest") Application[p + "_U1_6"] = DateTime.Now.ToString();
			Application[p + "_U1_1"] = id;
			Application[p + "_M1_1"] = M1_1;
			Application[p + "_M1_2"] = M1_2;
			Application[p + "_From"] = from;
			Application[p + "_ToUrl"] = Request.RawUrl;
			Application.UnLock();
		}

		/// <summary>在线名单 Application[kind]（逗号分隔）加入 id。</summary>
		void OL_Add(string kind, string id)
		{
			string list = Application[kind] as string ?? "";
			// An id already listed is not added again.
			if (IsIN(id, list) == "N") Application[kind] = list == "" ? id : list + "," + id;
		}

		/// <summary>Str 是否在逗号分隔的 List 中：Y/N（空串不在任何列表中）。</summary>
		public string IsIN(string Str, string List)
		{
			if (string.IsNullOrEmpty(Str)) return "N";
			// Exact, case-sensitive match without trimming: in "a, b" the entry is " b", so "b"
			// gives N.
			return Array.IndexOf((List == null ? "" : List).Split(','), Str) >= 0 ? "Y" : "N";
		}

		/// <summary>重读用户资料（数据库到缓存）。</summary>
		public void User_Read2(string LoginName)
		{
			// The entry is removed and reloaded so database changes show up in the cache.
			Application.Remove("U1_" + LoginName.ToLower());
			User_Row(LoginName);
		}

		/// <summary>改用户的一个字段：数据库与缓存。</summary>
		public void User_Up(string LoginName, string Col, string Value)
		{
			// Column names can't be SQL parameters, so Col must match U1_ followed by digits
			// before it is concatenated; otherwise ArgumentException.
			User_Col(Col);
			Exec("update P_QZ_U1 set " + Col + "=@p0 where U1_1=@p1", Value, LoginName);
			User_Up2(LoginName, Col, Value);
		}

		/// <summary>改用户的一个数值字段：数据库与缓存。</summary>
		public void User_Up(string LoginName, string Col, int Value)
		{
			User_Col(Col);
			Exec("update P_QZ_U1 set " + Col + "=@p0 where U1_1=@p1", Value, LoginName);
			User_Up2(LoginName, Col, Value.ToString());
		}

		/// <summary>只改缓存中的字段。</summary>
		public void User_Up2(string LoginName, string Col, string Value)
		{
			Hashtable row = User_Row(LoginName);
			// An unknown user changes nothing.
			if (row != null) row[Col] = Value;
		}

		static void User_Col(string Col)
		{
			if (!System.Text.RegularExpressions.Regex.IsMatch(Col, "^U1_[0-9]+$")) throw new ArgumentException(Col);
		}

		/// <summary>过滤登陆帐号：去掉空白、引号、逗号、尖括号等。</summary>
		public string GL_Login(string Str)
		{
			return System.Text.RegularExpressions.Regex.Replace(Str == null ? "" : Str, "[\\s'\"<>,;%&\\\\/|]", "");
		}

		/// <summary>过滤禁用词（设置 6，逗号分隔）为 ***。</summary>
		public string GL_Set6(string Str)
		{
			foreach (string w in GetSet("6").Split(','))
				if (w != "") Str = Str.Replace(w, "***");
			return Str;
		}

		/// <summary>
		/// 注册：读表单 LoginName、LoginPwd、EMail、CName（手机），检查后写入 P_QZ_U1 并登陆。
		/// 返回 LoginName（保护帐号）、CName2（手机含禁用词）、Email、CName3、LoginName2（已有人用）或 Y。
		/// </summary>
		public string User_Reg(string Key)
		{
			IsReg(Key);
			string name = GL_Login(cf("LoginName")), mail = cf("EMail").Trim(), tel = cf("CName").Trim();
			// Reserved names are compared in lower case.
			if (name == "" || IsIN(name.ToLower(), "system,guest,游客,管理员,站长") == "Y") return "LoginName";
			if (GL_Set6(tel) != tel) return "CName2";
			if (Rows("select U1_ID from P_QZ_U1 where U1_5=@p0", mail).Rows.Count > 0) return "Email";
			if (tel != "" && Rows("select U1_ID from P_QZ_U1 where U1_2=@p0", tel).Rows.Count > 0) return "CName3";
			if (Rows("select U1_ID from P_QZ_U1 where U1_1=@p0", name).Rows.Count > 0) return "LoginName2";
			string now = DateTime.Now.ToString();
			// The password is stored as MD5 of the form's LoginPwd; the same three values now fill
			// the registration, last-visit and @p7 columns.
			Exec("insert into P_QZ_U1(U1_1,U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_20,U1_21,U1_22,U1_23,U1_24,U1_25,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31,U1_32,U1_33,U1_34)"
				+ " values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,'N','1','face/10000.gif','','','',0,0,0,0,0,0,'','Y','1','',0,@p7,0,0,0,0,0,0,'','','0')",
				name, tel, MD5(cf("LoginPwd")), now, mail, now, Request.UserHostAddress, now);
			// Days 0 gives a cookie that ends with the browser session.
			Login_Cookie(name, 0);
			return "Y";
		}

		/// <summary>写登陆 Cookie：p1 帐号、p2 签名，另写加密帐号 pnx.L（找回密码时填写帐号）。</summary>
		void Login_Cookie(string LoginName, double Days)
		{
			HttpCookie c = new HttpCookie("AspxOS");
			c.Values["p1"] = HttpUtility.UrlEncode(LoginName);
			c.Values["p2"] = Sign(LoginName);
			// With no Expires set, the browser drops the cookie when it closes.
			if (Days > 0) c.Expires = DateTime.Now.AddDays(Days);
			Response.Cookies.Set(c);
			// The encrypted name in pnx.L lasts 365 days, separate from the login cookie.
			WCK("pnx.L", JiaMi(LoginName, GetKey()), 365);
		}

		/// <summary>
		/// 登陆：帐号与密码 MD5 相符时写 Cookie（Cook 天，0 为关闭浏览器即失效）并记入在线名单，CanLogin=Y；
		/// 否则 N。
		/// </summary>
		public void User_Login(string Key, string LoginName, string LoginPwd, string Hidden, double Cook, string IP, ref string CanLogin)
		{
			IsReg(Key);
			CanLogin = "N";
			// The cache is reloaded first so a password changed in the database is seen.
			User_Read2(LoginName);
			// LoginPwd is compared as-is with the stored U1_3, so callers pass it already in MD5()
			// form.
			if (User_Row(LoginName) == null || User_Read(LoginName, "U1_3") != LoginPwd) return;
			Login_Cookie(LoginName, Cook);
			CanLogin = "Y";
		}

		/// <summary>每次请求：已登陆的用户记入在线名单；Cookie 不符的清除。</summary>
		public void User_Login_CK(string LoginName)
		{
			if (LoginName == "") return;
			// A mismatched cookie is removed and the user dropped from the online list.
			if (User_HY(LoginName, "") == "N") { User_Login_Out(LoginName); return; }
			Application.Lock();
			OL_Add("OL_User", LoginName);
			Application.UnLock();
		}

		/// <summary>注销：清除登陆 Cookie，移出在线名单。</summary>
		public void User_Login_Out(string LoginName)
		{
			HttpCookie c = new HttpCookie("AspxOS");
			// An expiry in the past tells the browser to delete the cookie.
			c.Expires = DateTime.Now.AddDays(-1);
			Response.Cookies.Set(c);
			if (LoginName == "") return;
			Application.Lock();
			// Wrapping in commas lets first and last entries match too: removing b from "a,b,c"
			// gives ",a,c," and then "a,c".
			string list = "," + (Application["OL_User"] as string) + ",";
			Application["OL_User"] = list.Replace("," + LoginName + ",", ",").Trim(',');
			Application.UnLock();
		}

		/// <summary>记录一次登陆失败（P_QZ_U1_1）。</summary>
		public void User_Login_Err(string LoginName, string LoginPwd, string IP)
		{
			// The password text is cut to 50 chars.
			Exec("insert into P_QZ_U1_1(U1_1,U1_2,U1_3,U1_4,U1_5) values(@p0,@p1,@p2,'N',@p3)", LoginName, IP, LoginPwd.Length > 50 ? LoginPwd.Substring(0, 50) : LoginPwd, DateTime.Now);
		}

		/// <summary>用户限制（P_QZ_U8，代码如 H1…H5）：有记录时返回其说明，否则空串。</summary>
		public string User_U8_CK(string LoginName, string Code)
		{
			DataTable t = Rows("select U8_2 from P_QZ_U8 where U1_1=@p0 and U8_1=@p1", LoginName, Code);
			if (t.Rows.Count == 0) return "";
			string s = t.Rows[0][0].ToString();
			// A record with an empty reason gives the default message.
			return s == "" ? "您的帐号已被限制此项操作！" : s;
		}

		/// <summary>权限：P_QZ_U3 中帐号有权限组 Group 的 Item 项（U3_2，可逗号分隔）为 Y。</summary>
		public string User_Power(string LoginName, string Group, string Item)
		{
			foreach (DataRow r in Rows("select U3_2 from P_QZ_U3 where U1_1=@p0 and U3_1=@p1", LoginName, Group).Rows)
				if (IsIN(Item, r[0].ToString()) == "Y") return "Y";
			return "N";
		}

		/// <summary>权限组 Group 的级别（U3_2，最小的一个），没有时为空串。</summary>
		public string User_U3_2_Get(string LoginName, string Group)
		{
			DataTable t = Rows("select U3_2 from P_QZ_U3 where U1_1=@p0 and U3_1=@p1 order by U3_2", LoginName, Group);
			return t.Rows.Count == 0 ? "" : t.Rows[0][0].ToString();
		}

		/// <summary>等级：积分 U1_16 满 100×n×n 为 n 级；EFF 为现有积分，NextEFF 为升下一级所需积分。</summary>
		public int User_Lev(string LoginName, ref int EFF, ref int NextEFF)
		{
			int.TryParse(User_Read(LoginName, "U1_16"), out EFF);
			// Integer division first: EFF=250 gives 2, sqrt 1.41, level 1, NextEFF 400; EFF=900
			// gives level 3, NextEFF 1600.
			int lev = EFF > 0 ? (int)Math.Sqrt(EFF / 100) : 0;
			NextEFF = 100 * (lev + 1) * (lev + 1);
			return lev;
		}

		/// <summary>等级称号：称号表（逗号分隔，第 n 个为 n 级）取第 Lev 个，没有时为“n级”。</summary>
		public string User_LevTxt(int Lev, string Txt)
		{
			string[] t = (Txt == null ? "" : Txt).Split(',');
			// Lev indexes the list directly, so entry 0 is level 0; a missing or empty entry gives
			// e.g. "3级".
			return Lev < t.Length && t[Lev] != "" ? t[Lev] : Lev + "级";
		}

		/// <summary>头像：选用上传头像（U1_22=2）且已批准时用上传的，否则用系统头像。</summary>
		public string User_Face(string U1_10, string U1_20, string U1_21, string U1_22)
		{
			// The uploaded face is used only when chosen, approved and present; otherwise the
			// system face, with face/10000.gif as default.
			string src = U1_22 == "2" && U1_21 == "Y" && U1_20 != "" ? U1_20 : (U1_10 == "" ? "face/10000.gif" : U1_10);
			return "<img src=\"" + HttpUtility.HtmlAttributeEncode(src) + "\" border=0>";
		}

		/// <summary>签名的 HTML（UBB 转换），缓存于 Application。</summary>
		public string User_U1_11ubb(string LoginName)
		{
			string key = "U1_11ubb_" + LoginName.ToLower();
			// The converted signature stays cached until User_U1_11ubb_Up removes it.
			if (Application[key] == null) Application[key] = ubb(User_Read(LoginName, "U1_11"));
			return Application[key].ToString();
		}

		/// <summary>签名改后重建其 HTML。</summary>
		public void User_U1_11ubb_Up(string LoginName)
		{
			Application.Remove("U1_11ubb_" + LoginName.ToLower());
		}

		/// <summary>短信数：总数与未读数，缓存于 Session（User_Email_MaxEmail、User_Email_MaxNewEmail）。</summary>
		public void User_Email_CK(string LoginName, ref string MaxEmail, ref string MaxNewEmail)
		{
			System.Web.SessionState.HttpSessionState s = Ctx.Session;
			// Session values are reused only while they belong to the same user; another login
			// re-queries.
			if (s != null && s["User_Email_Ref"] != null && s["User_Email_Ref"].ToString() == LoginName)
			{
				MaxEmail = s["User_Email_MaxEmail"].ToString();
				MaxNewEmail = s["User_Email_MaxNewEmail"].ToString();
				return;
			}
			MaxEmail = GetMaxDB("select count(*) as c from P_QZ_U7 where U7_4='N' and U1_1_2=@p0", LoginName);
			MaxNewEmail = GetMaxDB("select count(*) as c from P_QZ_U7 where U7_4='N' and U7_6='Y' and U1_1_2=@p0", LoginName);
			// Without a session the counts are returned but not cached.
			if (s == null) return;
			s["User_Email_MaxEmail"] = MaxEmail;
			s["User_Email_MaxNewEmail"] = MaxNewEmail;
			s["User_Email_Ref"] = LoginName;
		}

		//***********
		// 统计（P_QZ_B13 计数，P_QZ_B14 最新记录，P_QZ_B15 组织）
		//***********
		/// <summary>读统计数。</summary>
		public string B13_Read(string ID)
		{
			return GetMaxDB("select B13_3 from P_QZ_B13 where B13_2=@p0", ID);
		}

		/// <summary>统计数设为 Num。</summary>
		public void B13_Up(string ID, string Num)
		{
			// The insert runs only when the update's Exec returns 0.
			if (Exec("update P_QZ_B13 set B13_3=@p0 where B13_2=@p1", Convert.ToInt32(Num), ID) == 0)
				Exec("insert into P_QZ_B13(B13_2,B13_3) values(@p0,@p1)", ID, Convert.ToInt32(Num));
		}

		/// <summary>统计数加 Num。</summary>
		public void B13_Up(string ID, int Num)
		{
			// Read, add and write back: stored 10 with Num -3 writes 7.
			B13_Up(ID, (Convert.ToInt32(B13_Read(ID)) + Num).ToString());
		}

		/// <summary>读最新记录的字段。</summary>
		public string B14_Read(string ID, string Col)
		{
			DataTable t = Rows("select * from P_QZ_B14 where B14_1=@p0", ID);
			// Col must be a column of P_QZ_B14; the DataRow indexer throws for an unknown name.
			return t.Rows.Count == 0 ? "" : t.Rows[0][Col].ToString();
		}

		/// <summary>写最新记录（如 0 为最新会员）。</summary>
		public void B14_Up(string ID, string Value)
		{
			if (Exec("update P_QZ_B14 set B14_2=@p0,B14_3=@p1 where B14_1=@p2", Value, DateTime.Now, ID) == 0)
				Exec("insert into P_QZ_B14(B14_1,B14_2,B14_3) values(@p0,@p1,@p2)", ID, Value, DateTime.Now);
		}

		/// <summary>读组织（帮派）的字段，没有时为空串。</summary>
		public string B15_Read(string ID, string Col)
		{
			int id;
			// A non-numeric id returns "" without a query.
			if (!int.TryParse(ID, out id)) return "";
			DataTable t = Rows("select * from P_QZ_B15 where B15_ID=@p0", id);
			return t.Rows.Count == 0 ? "" : t.Rows[0][Col].ToString();
		}
	}
}

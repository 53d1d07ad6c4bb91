/*
 * Shared page helpers. The constructor forces a yyyy-MM-dd culture on the current thread; the Js*
 * methods write client scripts through Response.Write; ubb and ubb2 turn UBB markup into HTML
 * through successive regex passes. SendMail sends with the configured SMTP settings, JiaMi and
 * JieMi encrypt and decrypt with AES keyed by the MD5 of a key text, and UpLoadFile saves an
 * upload and, for images, writes a thumbnail. Culture is set per thread, so it affects everything
 * later on the thread that built the instance.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net.Configuration;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace AspxOS_Tools
{
	/// <summary>
	/// 公用类：页面脚本、UBB、邮件、上传、加密。
	/// </summary>
	public partial class pnx
	{
		/// <summary>站点日期格式为 yyyy-MM-dd HH:mm:ss：页面把 DateTime.Now 写进 SQL 与上传文件名。</summary>
		public pnx()
		{
			CultureInfo c = Thread.CurrentThread.CurrentCulture;
			// A thread already using this date pattern is left as it is.
			if (c.DateTimeFormat.ShortDatePattern == "yyyy-MM-dd") return;
			// GetCultureInfo returns a read-only culture, so it is cloned before its formats are
			// changed.
			c = (CultureInfo)CultureInfo.GetCultureInfo("zh-CN").Clone();
			c.DateTimeFormat.DateSeparator = "-";
			c.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
			// DateTime.ToString() with no format joins ShortDatePattern and LongTimePattern, so it
			// now yields yyyy-MM-dd HH:mm:ss.
			c.DateTimeFormat.LongTimePattern = "HH:mm:ss";
			Thread.CurrentThread.CurrentCulture = c;
		}

		//***********
		// 客户端脚本
		//***********
		/// <summary>表单检查函数：CkTxt2 空值、CkTxt 非法字符、GetLen 字节长度、CkEmail、CkNum、isnum；不合格时提示并返回 0。</summary>
		public void JsCk()
		{
			// Each check returns 1 or 0 after an alert. GetLen counts char codes above 255 as 2,
			// matching strByte and strLen on the server.
			Response.Write("<script>"
				+ "function GetLen(v){var n=0;for(var i=0;i<v.length;i++)n+=v.charCodeAt(i)>255?2:1;return n;}"
				+ "function CkTxt2(v,t){if(v.replace(/\\s/g,'')==''){alert(t+'不能为空！');return 0;}return 1;}"
				+ "function CkTxt(v,t){if(/['\"<>,;%&\\\\\\/|\\s]/.test(v)){alert(t+'中有非法字符！');return 0;}return 1;}"
				+ "function isnum(v){return /^-?[0-9]+$/.test(v);}"
				+ "function CkNum(v,t){if(!isnum(v)){alert(t+'必须是数字！');return 0;}return 1;}"
				+ "function CkEmail(v,t){if(!/^[^@\\s]+@[^@\\s]+\\.[^@\\s]+$/.test(v)){alert(t+'格式不对！');return 0;}return 1;}"
				+ "</script>");
		}

		/// <summary>显示/隐藏函数 CO(ID)：隐藏的块显示，显示的块隐藏。</summary>
		public void JsCo()
		{
			Response.Write("<script>function CO(id){var o=document.getElementById(id);if(o)o.style.display=o.style.display=='none'?'':'none';}</script>");
		}

		/// <summary>确认函数：IS(提示) 确定返回 true；IS(代码,提示) 确定后执行代码。</summary>
		public void JsIs()
		{
			// With one argument IS returns the confirm result; with two it evaluates c as script
			// only after the user confirms t.
			Response.Write("<script>function IS(c,t){if(t==null)return confirm(c);if(confirm(t))eval(c);}</script>");
		}

		/// <summary>页面载入后把宽于 W 的图片缩到 W。</summary>
		public void JsSetPicW(string W)
		{
			// Convert.ToInt32 throws on a non-numeric W, so only a number reaches the script.
			Response.Write("<script>window.onload=function(){var m=document.images;for(var i=0;i<m.length;i++)if(m[i].width>" + Convert.ToInt32(W) + ")m[i].width=" + Convert.ToInt32(W) + ";}</script>");
		}

		/// <summary>浮动广告脚本（不含 script 标签）：Fly 在窗口中飘动，Left/Right 停在窗口左/右边。</summary>
		public void JsFly2(string ID, string Src, string X, string Y, string Mode, string W)
		{
			// Everything but letters, digits and underscore is removed, so the id works as a DOM
			// id and inside JS quotes.
			string id = "Fly" + Regex.Replace(ID, "[^0-9A-Za-z_]", "");
			string side = Mode == "Right" ? "right:0" : "left:" + Convert.ToInt32(X);
			// JavaScriptStringEncode escapes Src for the single-quoted document.write string.
			Response.Write("document.write('<div id=" + id + " style=\"position:absolute;top:" + Convert.ToInt32(Y) + "px;" + side + ";z-index:99\">" + HttpUtility.JavaScriptStringEncode(Src) + "</div>');");
			// Fly moves 1px per 30 ms and reverses dx or dy at the window edges; other modes
			// re-pin top to scroll offset plus Y every 100 ms.
			if (Mode == "Fly")
				Response.Write("(function(){var d=document.getElementById('" + id + "'),x=0,y=0,dx=1,dy=1;setInterval(function(){var w=document.body.clientWidth-d.offsetWidth,h=document.body.clientHeight-d.offsetHeight;x+=dx;y+=dy;if(x<0||x>w)dx=-dx;if(y<0||y>h)dy=-dy;d.style.left=x+'px';d.style.top=(y+document.body.scrollTop)+'px';},30);})();");
			else
				Response.Write("(function(){var d=document.getElementById('" + id + "');setInterval(function(){d.style.top=(document.body.scrollTop+" + Convert.ToInt32(Y) + ")+'px';},100);})();");
		}

		//***********
		// UBB
		//***********
		/// <summary>UBB 转 HTML：[b][i][u] [url] [img] [color=] [size=] [quote] [code] [email]，换行。</summary>
		public string ubb(string Str)
		{
			if (Str == null) return "";
			// Inline tags go through ubb2 first; newlines become <br> before the block tags are
			// matched.
			Str = ubb2(Str).Replace("\r\n", "<br>").Replace("\n", "<br>");
			// The lazy .+? keeps two [url] tags on one line as separate links.
			Str = Regex.Replace(Str, "\\[url\\](.+?)\\[/url\\]", "<a href=\"$1\" target=_blank>$1</a>", RegexOptions.IgnoreCase);
			Str = Regex.Replace(Str, "\\[url=([^\\]]+)\\](.+?)\\[/url\\]", "<a href=\"$1\" target=_blank>$2</a>", RegexOptions.IgnoreCase);
			Str = Regex.Replace(Str, "\\[email\\](.+?)\\[/email\\]", "<a href=\"mailto:$1\">$1</a>", RegexOptions.IgnoreCase);
			Str = Regex.Replace(Str, "\\[img\\](.+?)\\[/img\\]", "<img src=\"$1\" border=0>", RegexOptions.IgnoreCase);
			// Singleline lets quote and code bodies span lines; with nested quotes the first
			// opening tag pairs with the first closing one.
			Str = Regex.Replace(Str, "\\[quote\\](.+?)\\[/quote\\]", "<blockquote>$1</blockquote>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			Str = Regex.Replace(Str, "\\[code\\](.+?)\\[/code\\]", "<pre>$1</pre>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			return Str;
		}

		/// <summary>单行 UBB：[b][i][u] [color=] [size=]。</summary>
		public string ubb2(string Str)
		{
			if (Str == null) return "";
			// [b] becomes <b> and [/i] becomes </i>; any case is accepted.
			Str = Regex.Replace(Str, "\\[(/?)([biu])\\]", "<$1$2>", RegexOptions.IgnoreCase);
			// Colours are limited to '#', digits and letters.
			Str = Regex.Replace(Str, "\\[color=([#0-9A-Za-z]+)\\](.+?)\\[/color\\]", "<font color=$1>$2</font>", RegexOptions.IgnoreCase);
			// Only sizes 1 to 7 match; other values stay as plain text.
			Str = Regex.Replace(Str, "\\[size=([1-7])\\](.+?)\\[/size\\]", "<font size=$1>$2</font>", RegexOptions.IgnoreCase);
			return Str;
		}

		//***********
		// 站点
		//***********
		/// <summary>本站网址（逗号分隔，第一个为主网址）。</summary>
		public string MyUrl()
		{
			// Built from the current request: scheme, host:port, then the application path with
			// its trailing slash trimmed and one added back, so a root app and "/bbs" both end in
			// exactly one '/'.
			return "http://" + Request.Url.Authority + Request.ApplicationPath.TrimEnd('/') + "/";
		}

		/// <summary>页面名称（模板名 M1_3）。</summary>
		public string GetMB(string M1_1, string M1_2)
		{
			return M1_1 == "" ? "" : ReadMB(M1_1, M1_2, "M1_3");
		}

		/// <summary>网址列表脚本：P_QZ_W2 中 W2_3='Y' 的网站，按 W2_5 排序。</summary>
		public void Web_WZ()
		{
			// null gives links of every category.
			Response.Write("document.write('" + HttpUtility.JavaScriptStringEncode(W2_Links(null)) + "');");
		}

		/// <summary>发 HTML 邮件（web.config 的 SMTP 设置；拾取目录可写相对站点的路径），成功为 Y。</summary>
		public string SendMail(string To, string Title, string Body)
		{
			try
			{
				SmtpClient c = new SmtpClient();
				SmtpSection set = (SmtpSection)System.Configuration.ConfigurationManager.GetSection("system.net/mailSettings/smtp");
				// A relative pickup directory in the config is resolved under the site root and
				// created before sending.
				if (set.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
				{
					string dir = set.SpecifiedPickupDirectory.PickupDirectoryLocation;
					if (!Path.IsPathRooted(dir)) dir = SitePath(dir);
					Directory.CreateDirectory(dir);
					c.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
					c.PickupDirectoryLocation = dir;
				}
				// The sender address comes from the config's From setting.
				MailMessage m = new MailMessage(set.From, To, Title, Body);
				m.IsBodyHtml = true;
				m.BodyEncoding = m.SubjectEncoding = Encoding.UTF8;
				c.Send(m);
				return "Y";
			}
			catch (Exception)
			{
				return "N";
			}
		}

		//***********
		// 加密（Cookie pnx.L）
		//***********
		static Aes Cipher(string Key)
		{
			Aes a = Aes.Create();
			// The MD5 of the key text is 16 bytes, giving AES-128; IV and key depend only on Key,
			// so JiaMi and JieMi with the same key are inverses.
			a.Key = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(Key));
			a.IV = new byte[16];
			return a;
		}

		/// <summary>用 Key 加密为 Base64。</summary>
		string JiaMi(string Str, string Key)
		{
			byte[] b = Encoding.UTF8.GetBytes(Str);
			// Aes.Create defaults to CBC with PKCS7 padding.
			return Convert.ToBase64String(Cipher(Key).CreateEncryptor().TransformFinalBlock(b, 0, b.Length));
		}

		/// <summary>校验时间码后用 Key 解密；不能解密时为空串。</summary>
		public string JieMi(string Token, string Str, string Key)
		{
			IsReg(Token);
			try
			{
				// Bad Base64, padding or key throws and is caught, giving "".
				byte[] b = Convert.FromBase64String(Str);
				return Encoding.UTF8.GetString(Cipher(Key).CreateDecryptor().TransformFinalBlock(b, 0, b.Length));
			}
			catch (Exception)
			{
				return "";
			}
		}

		//***********
		// 上传
		//***********
		/// <summary>
		/// 保存上传文件为 站点/Dir/SaveName+扩展名，图片另存缩略图 SaveName+"S"+扩展名（不大于 SW×SH）。
		/// Exts 为允许的扩展名（default 为常用类型）；图片大于 W×H 时拒绝。Water（0 无，1、2 加站名水印）；IsJpg=Y 时缩略图存为 JPEG 格式。
		/// 返回扩展名 Ext（如 .jpg）、大小 KB、错误说明 Err、成功 OK=Y。
		/// </summary>
		public void UpLoadFile(HttpPostedFile File, string Exts, string SaveName, string Dir, int W, int H, int SW, int SH, string Water, string IsJpg, ref string Ext, ref double KB, ref string Err, ref string OK, ref int PicW, ref int PicH)
		{
			OK = "N";
			// OK stays N and Err is set for each early return.
			if (File == null || File.ContentLength == 0) { Err = "请选择要上传的文件！"; return; }
			Ext = Path.GetExtension(File.FileName).ToLower();
			if (Exts == "default") Exts = "gif,jpg,png,bmp,pic,swf,rm,mp3,wav,mid,mpeg,zip,rar,txt,doc";
			// The extension is lower-cased and its dot removed before the list check, so
			// "photo.JPG" is checked as "jpg".
			if (Ext == "" || IsIN(Ext.TrimStart('.'), Exts.ToLower()) == "N") { Err = "不允许上传这种类型的文件！"; return; }
			// Integer division plus one: 1500 bytes gives 2 KB.
			KB = File.ContentLength / 1024 + 1;
			string dir = SitePath(Dir);
			Directory.CreateDirectory(dir);
			string path = Path.Combine(dir, SaveName + Ext);
			File.SaveAs(path);
			// Non-image types are accepted here, with no size check or thumbnail.
			if (IsIN(Ext.TrimStart('.'), "gif,jpg,png,bmp") == "N") { OK = "Y"; return; }
			try
			{
				// FromFile throws for data that is not an image, which reaches the catch; using
				// releases the file before the delete below.
				using (Image img = Image.FromFile(path))
				{
					PicW = img.Width; PicH = img.Height;
					if (img.Width > W || img.Height > H) { Err = "图片太大，最大为" + W + "×" + H + "！"; }
					else
					{
						// k is the shrink factor, never above 1. An 800×600 image with SW=SH=100:
						// min(0.125, 0.1667) = 0.125, giving 100×75. Smaller images are copied at
						// full size.
						double k = Math.Min(1.0, Math.Min((double)SW / img.Width, (double)SH / img.Height));
						// Math.Max keeps each side at least 1 pixel for very thin images.
						using (Bitmap s = new Bitmap(img, Math.Max(1, (int)(img.Width * k)), Math.Max(1, (int)(img.Height * k))))
						{
							if (Water != "0")
								using (Graphics g = Graphics.FromImage(s)) g.DrawString(GetSet("0"), new Font(FontFamily.GenericSansSerif, 8), Brushes.White, 1, 1);
							// Without IsJpg the thumbnail keeps the original's format.
							s.Save(Path.Combine(dir, SaveName + "S" + Ext), IsJpg == "Y" ? ImageFormat.Jpeg : img.RawFormat);
						}
						OK = "Y";
					}
				}
			}
			catch (Exception)
			{
				Err = "文件不是有效的图片！";
			}
			if (OK != "Y") System.IO.File.Delete(path);
		}
	}
}

using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web;

namespace AspxOS_Tools
{
	/// <summary>
	/// 公用类：新闻模块（LanlaDex）专用的成员。
	/// </summary>
	public partial class pnx
	{
		/// <summary>SQL Server 上有记录为 Y，否则 N。</summary>
		public string CkSql(string SQL)
		{
			using (SqlConnection cn = new SqlConnection(MySQL()))
			{
				cn.Open();
				using (SqlDataReader r = new SqlCommand(SQL, cn).ExecuteReader()) return r.Read() ? "Y" : "N";
			}
		}

		/// <summary>新闻内容的 UBB 转 HTML：先去掉 HTML 标记（尖括号转为实体），再按 ubb 转换。</summary>
		public string ubb_news(string Str)
		{
			if (Str == null) return "";
			return ubb(Str.Replace("<", "&lt;").Replace(">", "&gt;"));
		}

		/// <summary>把 HTML 写成站点下的文件（相对站点根目录的路径，目录不存在时建立）。</summary>
		public void File_Write(string Path_, string Html)
		{
			string f = SitePath(Path_);
			Directory.CreateDirectory(Path.GetDirectoryName(f));
			File.WriteAllText(f, Html, new UTF8Encoding(false));
		}
	}
}

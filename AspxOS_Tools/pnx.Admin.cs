using System;
using System.Data;
using System.Data.SqlClient;

namespace AspxOS_Tools
{
	/// <summary>
	/// 公用类：后台管理（TeldeLix）与自定义网页（AspxOS_Home）专用。
	/// </summary>
	public partial class pnx
	{
		/// <summary>本站配置：I4 为 SQL Server 数据库名。</summary>
		public string GetMy(string Key)
		{
			switch (Key)
			{
				case "I4": return new SqlConnectionStringBuilder(MySQL()).InitialCatalog;
			}
			return "";
		}

		/// <summary>分类改动后清除该分类的工具缓存 Application["NBT_分类编号_…"]。</summary>
		public void Ref_NBT(string B1_ID)
		{
			Application.Lock();
			foreach (string k in Application.AllKeys)
				if (k.StartsWith("NBT_" + B1_ID + "_")) Application.Remove(k);
			Application.UnLock();
		}

		/// <summary>启用中（W1_3='Y'）的自定义网页 W1_2 的代码 W1_4，没有时为空串。</summary>
		public string W1_Read(string W1_2)
		{
			DataTable t = Rows("select W1_4 from P_QZ_W1 where W1_2=@p0 and W1_3='Y'", W1_2);
			return t.Rows.Count == 0 ? "" : t.Rows[0][0].ToString();
		}
	}
}

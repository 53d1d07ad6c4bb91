using System;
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
			Auto_Clear("NBT_" + B1_ID + "_");
		}
	}
}

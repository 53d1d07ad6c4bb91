/*
 * Serves a custom page chosen by query value A: it writes the enabled page's code from P_QZ_W1,
 * loading it once into Application state.
 */
using System;

namespace TeldeLix
{
	/// <summary>
	/// 自定义网页：AspxOS_Home.aspx?A=网页编号，写出启用中的网页代码，缓存于 Application["W1_2_编号"]。
	/// </summary>
	public class AspxOS_Home : System.Web.UI.Page
	{
		AspxOS_Tools.pnx pnx = new AspxOS_Tools.pnx();

		override protected void OnInit(EventArgs e){this.Load += new EventHandler(this.Page_Load);base.OnInit(e);}

		private void Page_Load(object sender, System.EventArgs e)
		{
			string A = pnx.ck("A");
			if (Application["W1_2_" + A] == null)
			{
				System.Data.DataTable t = pnx.Rows("select W1_4 from P_QZ_W1 where W1_2=@p0 and W1_3='Y'", A);
				Application.Lock();
				// An empty string is cached when no enabled page matches, so that lookup is not
				// repeated.
				Application["W1_2_" + A] = t.Rows.Count == 0 ? "" : t.Rows[0][0].ToString();
				Application.UnLock();
			}
			Response.Write(Application["W1_2_" + A]);
		}
	}
}

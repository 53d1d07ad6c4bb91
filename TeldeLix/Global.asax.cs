/*
 * Hooks an ASP.NET application class into application, session and request lifecycle events; every
 * handler here is empty, so the only work done is the constructor creating a designer component
 * container.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;

namespace TeldeLix
{
	public class Global : System.Web.HttpApplication
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Global()
		{
			// Runs the designer setup so the components field holds a new Container instead of
			// null.
			InitializeComponent();
		}	
		
		/// <summary>
		/// ASP.NET wires these handlers by their names; an empty body leaves that event with no
		/// added behaviour.
		/// </summary>
		protected void Application_Start(Object sender, EventArgs e)
		{

		}
 
		protected void Session_Start(Object sender, EventArgs e)
		{

		}

		protected void Application_BeginRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_EndRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_AuthenticateRequest(Object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Nothing clears the error here, so unhandled errors keep ASP.NET's default handling.
		/// </summary>
		protected void Application_Error(Object sender, EventArgs e)
		{

		}

		protected void Session_End(Object sender, EventArgs e)
		{

		}

		protected void Application_End(Object sender, EventArgs e)
		{

		}
			
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}

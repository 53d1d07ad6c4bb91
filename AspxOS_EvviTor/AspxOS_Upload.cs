/*
 * Handles a file upload posted from a page inside a frame and reports the result back to the
 * parent page with script. Page_Load first loads the user's login name, point counters, upload
 * permission and upload kind A into fields, and Up_Click reads them when the button is clicked.
 * Up_Click picks size limits, allowed extensions, folder and file name by A, then hands the file
 * to the helper's UpLoadFile. A second switch on A records the file in the database and writes
 * script that updates the parent page. For the BBS kind, a user without upload permission is
 * charged points in proportion to the file size.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace AspxOS_EvviTor
{
	public class AspxOS_Upload : System.Web.UI.Page //从系统命名空间System.Web.UI.Page类派生
	{
		/// <summary>
		/// Helper instance created with each page object; every cookie, user, setting, database and
		/// upload call in this class goes through it.
		/// </summary>
		AspxOS_Tools.pnx belrinia = new AspxOS_Tools.pnx();
		protected System.Web.UI.WebControls.TextBox SelectionBox;
		protected System.Web.UI.WebControls.Button UploadButton;
		protected System.Web.UI.HtmlControls.HtmlForm Reg;
		protected System.Web.UI.HtmlControls.HtmlInputFile UpFileName;
        /// <summary>
        /// Point counters loaded in Page_Load; only MyU1_16 is read later, as the balance checked
        /// and charged for BBS uploads.
        /// </summary>
        int MyU1_14 = 0, MyU1_16 = 0, MyU1_18 = 0, MyU1_19 = 0;
		string A,MyPower;
		string LoginName;
		/// <summary>
		/// AutoFlag is the points charged per KB, from setting "9_29", and stays 0 if that setting
		/// is empty. AutoFlagNum is the charge for the current file; it is set in the first switch
		/// and read again in the second.
		/// </summary>
		int AutoFlagNum, AutoFlag;

        private void Page_Load(object sender, System.EventArgs e)
        {
			// The login name read here is the key for every later user lookup and for the SQL in
			// Up_Click.
			LoginName=belrinia.Cook_Read("p1");
            // Convert.ToInt32 returns 0 for a null string but throws on a non-numeric one, so a
            // stored value that is not a number makes the page fail to load.
            MyU1_14 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_14"));
            MyU1_16 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_16"));
            MyU1_18 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_18"));
            MyU1_19 = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_19"));
			MyPower=belrinia.User_Power(LoginName,"A4","5");
			// A selects the upload kind; Up_Click rejects an empty value, and any other value that
			// is not User, BBS, News or AD matches no case in either switch.
			A = belrinia.ck("A");
			string Str="";
			belrinia.css("","",ref Str);
			belrinia.JsCk();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so that the Load and Click handlers are
			// attached before those events fire.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.UploadButton.Click += new System.EventHandler(this.Up_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        /// <summary>
        ///' 开始上传文件按钮 ' all right
        /// </summary>		
        private void Up_Click(object sender, System.EventArgs e)
		{
			string Num;
			int OutFlag=0;
			int OutFlagNum=0;
		                
			// Response.End ends the request at once, so nothing after it runs when the user is not
			// logged in.
			if(belrinia.User_HY(LoginName,"")!="Y")
			{
				Response.Write("<script>alert('请先登陆！')</script>");
				Response.End();
			}
            if (A == "")
            {
                Response.Write("<script>alert('非法操作！')</script>");
                Response.End();
            }
            // UpOK, Error, FileName and UpFileSize are filled by reference by UpLoadFile; UpOK is
            // "Y" on success.
            string FileName = "", FileNameS = "", FileStr = "", WritePathS = "", Error = "", UpOK = "N";
            string SaveName = "", IsJpg = "", IsWater="", BBSSS="", IsExt = "default";
            double UpFileSize = 0;
            int SaveW = 0, SaveH = 0, SaveSW = 0, SaveSH = 0;
            HttpPostedFile File = UpFileName.PostedFile;
			DateTime nowTime=System.DateTime.Now;
            // Sets the arguments for UpLoadFile for each kind. If A matches no case, the call
            // still happens, with IsExt "default", an empty folder and an empty SaveName.
            switch (A)
            {
                case "User"://用户空间上传常规文件
                    SaveW=1600;
                    SaveH=1280;
                    SaveSW=150;
                    SaveSH=200;
                    IsExt = "gif,pic,bmp,png,jpg";
                    IsWater= "1";
                    WritePathS= "FaceUp";
                    IsJpg = "Y";
					// SqlText doubles single quotes so the login name stays inside the quoted
					// literal.
					Num="select U1_ID from P_QZ_U1 where U1_1='"+SqlText(LoginName)+"'";
                    SaveName = belrinia.GetDB(Num,"U1_ID");
                    break;
                case "BBS"://论坛专用上传
                    SaveW=160000;
                    SaveH=128000;
                    SaveSW=18;
                    SaveSH=8000;
					BBSSS=belrinia.GetSet("9_29");
					if(BBSSS!="") 
						AutoFlag=Convert.ToInt32(BBSSS);

					BBSSS=belrinia.GetSet("9_18");
					if(BBSSS!="")
						SaveSH=Convert.ToInt32(BBSSS);
					
					// The configured extension list is lowercased and its trailing commas are
					// removed; an empty setting keeps the "default" extension list.
					BBSSS=belrinia.GetSet("9_19").ToLower().TrimEnd(',');
					if(BBSSS!="")
						IsExt=BBSSS;
                    IsWater= "0";
                    string CatalogName = nowTime.Year.ToString() + "-" + nowTime.Month.ToString();

                    WritePathS = "bbs/upload";
                    // When setting "10" is "0", files go into a per-month subfolder named
                    // year-month without zero padding.
                    if (belrinia.GetSet("10") == "0")
                        WritePathS = "bbs/upload/" + CatalogName;

                    IsJpg = "N";
					Num="select U1_ID from P_QZ_U1 where U1_1='"+SqlText(LoginName)+"'";
                    // SaveName is the user ID followed by the current time, with colons, dashes,
                    // spaces and slashes removed. Its exact form therefore depends on the server's
                    // date format.
                    SaveName = belrinia.GetDB(Num,"U1_ID") + nowTime.ToString().Replace(":", "").Replace("-", "").Replace(" ", "").Replace("/", "");
                    // Integer division rounds down before adding 1, so a 300,000-byte file gives
                    // 292 + 1 = 293 KB and an empty file gives 1.
                    UpFileSize = File.ContentLength / 1024 + 1;

					//论坛上传
					AutoFlagNum=0;
					if(MyPower=="N") //如果是没有上传的权限的
					{
						// Example: 293 KB at AutoFlag 2 requires 586 points; a balance in MyU1_16
						// below that sends the user to Temp.aspx with the message.
						AutoFlagNum=((int)UpFileSize)*AutoFlag;
						if(MyU1_16<AutoFlagNum)//积分小于需要额度
						{
							belrinia.GoTo("Temp.aspx","上传这个文件需要"+AutoFlagNum+"分！你的积分太少，不能使用上传功能！");
						}
					}
                    break;
                case "News"://新闻上传
                    SaveW=1600;
                    SaveH=1280;
                    SaveSW=180;
                    SaveSH=8000;

					BBSSS=belrinia.GetSet("9_19").ToLower().TrimEnd(',');
					if(BBSSS!="")
						IsExt=BBSSS;
                    IsWater= "2";
                    // News and AD take the time again, so their names may differ slightly from the
                    // moment stored in the earlier nowTime.
                    nowTime = System.DateTime.Now;
                    CatalogName = nowTime.Year.ToString() + "_" + nowTime.Month.ToString();

                    WritePathS = "news/" + CatalogName;

                    IsJpg = "N";
					Num="select U1_ID from P_QZ_U1 where U1_1='"+SqlText(LoginName)+"'";
                    SaveName = belrinia.GetDB(Num,"U1_ID") + nowTime.ToString().Replace(":", "").Replace("-", "").Replace(" ", "").Replace("/", "");
                    UpFileSize = File.ContentLength / 1024 + 1;
                    break;
                case "AD"://广告自己上传
                    SaveW=16000;
                    SaveH=12800;
                    SaveSW=180;
                    SaveSH=8000;

					BBSSS=belrinia.GetSet("18").ToLower().TrimEnd(',');
					if(BBSSS!="")
						IsExt=BBSSS;
                    IsWater= "0";
                    nowTime = System.DateTime.Now;

                    WritePathS = "AD/UpLoad";

                    IsJpg = "N";
					Num="select U1_ID from P_QZ_U1 where U1_1='"+SqlText(LoginName)+"'";
                    SaveName = belrinia.GetDB(Num,"U1_ID") + nowTime.ToString().Replace(":", "").Replace("-", "").Replace(" ", "").Replace("/", "");
                    UpFileSize = File.ContentLength / 1024 + 1;
                    break;
            }

			//这里是各种模块上传的代码
            belrinia.UpLoadFile(File,IsExt,SaveName,WritePathS,SaveW,SaveH,SaveSW,SaveSH,IsWater,IsJpg,ref FileName,ref UpFileSize,ref Error,ref UpOK,ref OutFlag,ref OutFlagNum);

            // FileName is compared with extensions such as ".jpg", so it holds the extension, and
            // full paths are built as folder/SaveName[+S]+FileName.
            switch (A)
            {
                case "User":
                    if (UpOK == "Y")
                    {
                        // The "S" variant is the stored path for the user's picture. It is written
                        // both to table P_QZ_U1 and, through User_Up2, to the per-user values, and
                        // U1_21 is reset to "N".
                        FileNameS = WritePathS + "/" + SaveName + "S" + FileName;
                        Num = "update P_QZ_U1 set U1_20='" + SqlText(FileNameS) + "',U1_21='N' where U1_1='" + SqlText(LoginName) + "'";
						belrinia.WriteDB(Num);
						belrinia.User_Up2(LoginName,"U1_20",FileNameS);
						belrinia.User_Up2(LoginName,"U1_21","N");
						
                        // Points the parent page's preview image at the new file, sets its status
                        // label, and reloads this frame for the same kind.
                        Response.Write("<script>p=parent.document;p.images.LookPicUP.src='" + FileNameS + "';p.all.U1_21.innerHTML='待批';window.open('AspxOS_UpLoad.aspx?A=User','_self','')</script>");
                        Response.End();
                    }
                    else
                    {
                        Response.Write("<script>alert('" + Error + "');window.open('AspxOS_UpLoad.aspx?A=User','_self','')</script>");
                        Response.End();
                    }
                    break;
                case "BBS":
                    if (UpOK == "Y")
                    {
                        FileStr = WritePathS + "/" + SaveName + FileName;
                        FileNameS = WritePathS + "/" + SaveName + "S" + FileName;

                        // Besides returning the type code stored in B9_3, BuildBbsPost writes
                        // script that appends the file's markup to the parent page's post text.
                        BBSSS = BuildBbsPost(SaveName, FileName, FileStr, FileNameS, UpFileSize);
						Num = "insert into P_QZ_B9(U1_1,B9_1,B9_2,B9_3,B9_4,B5_ID,B5_TB) values('" + SqlText(LoginName) + "','" + SqlText(FileStr) + "','" + UpFileSize + "','" + SqlText(BBSSS) + "','" + System.DateTime.Now + "',-1,-1)";
						belrinia.WriteDB(Num);
						
						BBSSS=belrinia.GetSet("9_29");
						if(BBSSS!="") 
							AutoFlag=Convert.ToInt32(BBSSS);
						// Charges the AutoFlagNum computed before the upload. Re-reading AutoFlag
						// just above does not change that amount.
						if(MyPower=="N")//如果是没有权限的
						{
							Num="update P_QZ_U1 set U1_16=U1_16-"+AutoFlagNum+" where U1_1='"+SqlText(LoginName)+"'";
							belrinia.WriteDB(Num);	
							Response.Write("<script>alert('上传这个文件花费了"+AutoFlagNum+"分！')</script>");
						}

                        // There is no Response.End on this path, so the rest of the page still
                        // renders after the redirect script.
                        Response.Write("<script>window.location='AspxOS_UpLoad.aspx?A=BBS'</script>");
                    }
                    else
                    {
                        Response.Write("<script>alert('" + Error + "');window.open('AspxOS_UpLoad.aspx?A=BBS','_self','')</script>");
                        Response.End();
                    }
                    break;
                case "News":
                    if (UpOK == "Y")
                    {
                        // News paths put a comma after the folder's slash, and the row stores the
                        // "S" variant (FileNameS), not FileStr as the BBS row does.
                        FileStr = WritePathS + "/," + SaveName + FileName;
                        FileNameS = WritePathS + "/," + SaveName + "S" + FileName;

                        BBSSS = News(SaveName, FileName, FileStr, FileNameS, UpFileSize);

                        Num = "insert into P_QZ_N9(U1_1,N9_1,N9_2,N9_3,N9_4,N5_ID,N5_TB) values('" + SqlText(LoginName) + "','" + SqlText(FileNameS) + "','" + UpFileSize + "','" + SqlText(BBSSS) + "','" + System.DateTime.Now + "',-1,-1)";
						belrinia.WriteDB(Num);
						
						BBSSS=belrinia.GetSet("9_29");
						if(BBSSS!="") 
							AutoFlag=Convert.ToInt32(BBSSS);
						
                        Response.Write("<script>window.location='AspxOS_UpLoad.aspx?A=News'</script>");
                    }
                    else
                    {
                        Response.Write("<script>alert('" + Error + "');window.open('AspxOS_UpLoad.aspx?A=News','_self','')</script>");
                        Response.End();
                    }
                    break;
                case "AD":
                    string MyReturnValue="";
					
                    if (UpOK == "Y")
                    {
                        FileStr = WritePathS + "/" + SaveName + FileName;

                        // Builds the preview markup by extension: an img tag for image types, an
                        // embedded object for .swf, and a media player object for anything else.
                        if (FileName == ".jpg" || FileName == ".gif" || FileName == ".png" || FileName == ".bmp" || FileName == ".pic")
                        {
                            MyReturnValue = "<img src=" + FileStr + " border=0>";
                        }
                        else if (FileName == ".swf")
                        {
                            MyReturnValue = "<object classid=clsid:D27CDB6E-AE6D-11cf-96B8-444553540000 codebase=http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0 ><param name=movie value=" + FileStr + "><param name=quality value=high><embed src=" + FileStr + " quality=high pluginspage=http://www.macromedia.com/go/getflashplayer type=application/x-shockwave-flash ></embed></object>";
                        }
                        else
                        {
                            MyReturnValue = "<OBJECT classid=clsid:CFCDAA03-8BE4-11cf-B84B-0020AFBBCCFA class=OBJECT><PARAM NAME=SRC VALUE=" + FileStr + "><PARAM NAME=CONSOLE VALUE=Clip1><PARAM NAME=CONTROLS VALUE=imagewindow><PARAM NAME=AUTOSTART VALUE=true></OBJECT><br><OBJECT classid=CLSID:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA ><PARAM NAME=SRC VALUE=" + FileStr + "><PARAM NAME=AUTOSTART VALUE=-1><PARAM NAME=CONTROLS VALUE=controlpanel><PARAM NAME=CONSOLE VALUE=Clip1></OBJECT>";
                        }
                        //回主页面创建DIV

                        Response.Write("<script>parent.L.AD1_9.value='" + FileStr + "';parent.document.all.ADUP.innerHTML='" + MyReturnValue + "';</script>");
                        // The previous line fills the parent form's AD1_9 field with the path and
                        // shows the preview in element ADUP; this line then reloads the frame.
                        Response.Write("<script>window.location='AspxOS_UpLoad.aspx?A=AD'</script>");
                    }
                    else
                    {
                        Response.Write("<script>alert('" + Error + "');window.open('AspxOS_UpLoad.aspx?A=AD','_self','')</script>");
                        Response.End();
                    }
                    break;
            }
        }
		
		

        /// <summary>
        ///' BBS返回值
        /// </summary>
        public string BuildBbsPost(string SaveName, string FileExt, string WritePath, string WritePathS, double FileSize)
        {
            // IsFile is the type code returned to the caller: 5 image, 4 audio, 3 video, 2 .swf, 1
            // archive or document, empty for other types. The extension checks do not overlap, so
            // at most one block runs.
            string IsFile = "";
            string FileSpr = "";
            
            // "\\n" produces a backslash-n in the script text, which the browser's string literal
            // turns into a newline.
            string UpFileAllSize = "[b]大小：" + FileSize.ToString() + "KB[/b]\\n\\n";
            if (FileExt == ".jpg" || FileExt == ".gif")
            {
                IsFile = "5";
                FileSpr = "[IMG]" + WritePath + "[/IMG]";
            }
            if (FileExt == ".wav" || FileExt == ".rm" || FileExt == ".mp3" || FileExt == ".mid")
            {
                IsFile = "4";
                FileSpr = "[rm=500,100]" + WritePath + "[/rm]";
            }
            if (FileExt == ".mpeg")
            {
                IsFile = "3";
                FileSpr = "[rm=500,300]" + WritePath + "[/rm]";
            }
            if (FileExt == ".swf")
            {
                IsFile = "2";
                FileSpr = "[FLASH]" + WritePath + "[/FLASH]";
            }
            if (FileExt == ".zip" || FileExt == ".rar" || FileExt == ".txt" || FileExt == ".doc")
            {
                IsFile = "1";
            }
            // Types with no embed tag, including codes 1 and empty, fall back to the size line
            // plus a link whose text is SaveName.
            if (FileSpr == "")
            {
                FileSpr = UpFileAllSize + "[URL=" + WritePath + "]" + SaveName + "[/URL]";
            }

            //加入文章的尾部
            Response.Write("<script>parent.LgS.story.value+='\\n" + FileSpr + "\\n';</script>");
            // Returns only the code; the visible result is the script already written to the
            // response.
            return IsFile;
        }


        //新闻上传返回决策
        public string News(string SaveName, string FileExt, string WritePath, string WritePathS, double FileSize)
        {
            string IsFile = "";
            string FileSpr = "";

            string UpFileAllSize = "[b]大小：" + FileSize.ToString() + "KB[/b]\\n\\n";
            if (FileExt == ".jpg" || FileExt == ".gif")
            {
                IsFile = "5";
                // Unlike BuildBbsPost, images here use the second path argument, which the caller
                // passes as the "S" file, and the image is aligned left.
                FileSpr = "[IMG]" + WritePathS + " align=left[/IMG]";
            }
            if (FileExt == ".wav" || FileExt == ".rm" || FileExt == ".mp3" || FileExt == ".mid")
            {
                IsFile = "4";
                FileSpr = "[rm=500,100]" + WritePath + "[/rm]";
            }
            if (FileExt == ".mpeg")
            {
                IsFile = "3";
                FileSpr = "[rm=500,300]" + WritePath + "[/rm]";
            }
            if (FileExt == ".swf")
            {
                IsFile = "2";
                FileSpr = "[FLASH]" + WritePath + "[/FLASH]";
            }
            if (FileExt == ".zip" || FileExt == ".rar" || FileExt == ".txt" || FileExt == ".doc")
            {
                IsFile = "1";
            }
            if (FileSpr == "")
            {
                FileSpr = UpFileAllSize + "[URL=" + WritePath + "]" + SaveName + "[/URL]";
            }

            //加入文章的尾部
            Response.Write("<script>parent.LgS.story.value+='\\n" + FileSpr + "\\n';</script>");

            // Same codes and fallback link as BuildBbsPost; only the image tag differs.
            return IsFile;
        }

        /// <summary>
        /// Returns "" for null, otherwise doubles each single quote; for example, it's becomes
        /// it''s when placed inside a quoted SQL literal.
        /// </summary>
        private static string SqlText(string Value)
        {
            return Value == null ? "" : Value.Replace("'", "''");
        }

    }
}//应用程序结束。

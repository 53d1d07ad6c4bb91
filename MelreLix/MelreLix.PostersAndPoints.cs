/*
 * Board notices (小字报) are posted, shown, deleted and played as a rotating ticker, and points are
 * moved between users. Each page action reads the user's counters U1_14, U1_16, U1_18 and U1_19
 * through belrinia.User_Read. It fills a database template with ReadMB and Replace, and redirects
 * with GoTo when a check fails. A board's ticker script is built from the 18 newest P_QZ_B11 rows
 * and kept in Application under "XZB_TreeID_ID_" plus the board ID, and each poster insert or
 * delete calls XZB_Ref to drop it so the next page rebuilds it. Database work branches on
 * belrinia.SelSQL: "0" for SQL Server and "1" for an OLE DB database.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace MelreLix
{

    public partial class MelreLix : Page
    {

      //游客发小字报
      private void  D1_5()
      {
         web_head("22");

         Response.Write("<script src='bbs/js/ubb.js'></script>");

         belrinia.JsCo() ;  //拷贝代码
         belrinia.JsCk() ;  //回调函数 

         string TreeID ;
  
         string MyRemark1 = ""; 
         string MyRemark2 = ""; 
         string Remark;
         // MyPoint stays a string here because it is only shown in the form; it is "100" unless
         // setting 9_17 is non-empty.
         string MyPoint = "100";
         string MyGB = ""; 
     
        //获得编号 
        TreeID = belrinia.ck("T"); 
       
        // Setting 9_17 is the posting cost; this page only displays it through the 积分设置
        // placeholder, while D1_5_1 parses and charges it.
        Remark = belrinia.GetSet("9_17");
        if(Remark != ""){MyPoint = Remark ;}


        int MyU1_14 = 0;
        int MyU1_16 = 0;
        int MyU1_18 = 0;
        int MyU1_19 = 0;
        // Convert.ToInt32 throws if a stored counter is not numeric, so each user record needs all
        // four fields. By the labels in GetMyGB, U1_14 is posts, U1_16 usable points, U1_18
        // deleted posts and U1_19 credit.
        MyU1_14 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_14"));
        MyU1_16 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_16"));
        MyU1_18 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_18"));
        MyU1_19 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_19"));

        //权限认证.用于认定版主:C:编辑,A:审批,5:站页发布        
        belrinia.User_Power(LoginName,"A4","5") ; 
          
        int MyA = 0;
        string MyBZ = ""; 
         
        // NB_Admin fills MyBZ, the moderator text written into the template below.
        belrinia.NB_Admin(LoginName,M1_1,TreeID,ref MyBZ,ref MyA);

        string NB_Read = "";
        string NB_T = "";
        string NB_Remark = "";
        string NB_Name= "";
        
         //本版阅读条件
        belrinia.NBT_Get(TreeID,"B_1",ref NB_Read,ref NB_T);
        // A board with no reading condition leaves MyRemark1 empty, and Play_XZB then uses the
        // welcome line in its place.
        if(NB_Read != "")
        {
           belrinia.GetTools_Name("B_1_" + NB_Read ,ref NB_Name,ref NB_Remark) ;
           MyRemark1 = "<span class=need>本版阅读条件：[ " + NB_Name + " ↑ " + NB_T + " ]</span>" ;
        }
    
        MyGB  =  GetMyGB(MyU1_14,MyU1_16,MyU1_18,MyU1_19) ;

        string MyA1 = "Y" ;
        string W2 = "";
        W2 = belrinia.NBT_Get(TreeID,"B_6") ;
        Remark = "本版已不再接受用户发小字报！";
        // The checks run in order and each failure overwrites Remark, so when several fail the
        // redirect shows the message of the last one. Users whose "OL_User_<name>_U1_1"
        // Application entry exists pass this first check whatever B_6 holds.
        if(W2 != "Y" && Application["OL_User_" + LoginName +"_U1_1"] == null)
        {
           MyA1 = "N"  ; 
           Remark = "本版不接受用游客发小字报！";
        }
        if(belrinia.NBT_Get(TreeID,"B_2") == "Y")
        {
           MyA1 = "N" ;
           Remark = "本版已关闭发贴功能！" ; 
        }
        // This page only asks for at least 1 usable point; D1_5_1 also requires the full cost from
        // setting 9_17.
        if(MyU1_16 < 1)
        {
           MyA1 = "N" ; 
           Remark = "你的可用积分太低了，不能使用发小字报！" ;
        }
        if(MyU1_19 < 1)
        {
           MyA1 = "N" ; 
           Remark = "你的信用太低了，不能发小字报！";
        }       
        if(MyA1 == "N")
        {
            belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + TreeID,Remark);
        }

        StringBuilder MyPage = new StringBuilder();
        MyPage.Append( belrinia.ReadMB(M1_1,"22","M1_5") ) ;

        MyPage.Replace("<!--本版版主-->",MyBZ) ;
        // MyRemark2 is never filled here, so the board-name placeholder is cleared.
        MyPage.Replace("<!--本版名称-->",MyRemark2) ;
        MyPage.Replace("<!--本版广播-->",MyRemark1) ;
        MyPage.Replace("<!--分类编号-->",TreeID) ;
        MyPage.Replace("<!--积分设置-->",MyPoint) ;

        MyPage.Replace("<!--区公用代码-->",MB_Menu) ;
        //读取树形
        MyPage.Replace("<!--树形导航-->",belrinia.NB_List(M1_1,TreeID,LoginName)) ;       
       
        Response.Write(MyPage);

        // BT puts the value of the selected bt2 option in front of the title box B1; an empty
        // option value leaves the title unchanged.
        Response.Write("<script>function BT(){if(LgS.bt2.options[document.LgS.bt2.selectedIndex].value.length>=1){LgS.B1.value=document.LgS.bt2.options[document.LgS.bt2.selectedIndex].value+LgS.B1.value}}</script>");

        Response.Write("<iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe>");
       
       JsMenu(LoginName) ;

        // Client-side check: title and content must pass CkTxt2 and the title may be at most 60 by
        // GetLen. ctlent submits on Ctrl+Enter only when ck does not return false.
        Response.Write("<script>function ck(){");
        Response.Write("if(CkTxt2(document.LgS.B1.value,'标题')==0) {document.LgS.B1.select(); return false;}");
        Response.Write("if(GetLen(document.LgS.B1.value)>60){document.LgS.B1.select(); alert('标题太长，最多60个字');return false;}");
        Response.Write("if(CkTxt2(document.LgS.story.value,'内容')==0) {document.LgS.story.select(); return false;}");
        Response.Write("}function ctlent(){if(event.ctrlKey && window.event.keyCode==13){if(ck()!=false){document.LgS.submit();return;}}}</script>");
              
        // When MyRemark1 is empty, Play_XZB uses the welcome line MyGB for both of the first two
        // ticker entries.
        Play_XZB(TreeID,MyRemark1,MyGB);

      web_end();
      
      }//D1_5

      //游客发小字报
      private void  D1_5_1()
      {
        belrinia.IsReg(evvitor());

        string Update;
        
        string TreeID ;
        string Remark;
        int MyPoint = 100;

        TreeID = belrinia.ck("T");   //类别编号
        
        string B2_1; //标题       
        string B2_2; //内容    

        // Title and content come from form fields B1 and story, the names checked by the ck script
        // in D1_5.
        B2_1  = belrinia.cfw2("B1");
        B2_2 = belrinia.cfw2("story");

        // Without a board ID the title and content are kept in Session under BBS_Temp_B6_14 and
        // BBS_Temp_B6_15 before the redirect.
        if(TreeID == "")
        {
            Session["BBS_Temp_B6_14"] = B2_1 ;
            Session["BBS_Temp_B6_15"] = B2_2 ;
            belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + TreeID ,"发送失败！没有所在版块的信息，系统临时记录了贴子！");
        }

        int MyU1_14 = 0;
        int MyU1_16 = 0;
        int MyU1_18 = 0;
        int MyU1_19 = 0;
        MyU1_14 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_14"));
        MyU1_16 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_16"));
        MyU1_18 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_18"));
        MyU1_19 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_19"));

        belrinia.User_HY(LoginName,"");

         string NumError = "";
         string W2 = "";
        W2 = belrinia.NBT_Get(TreeID,"B_6") ;

         string MyA1 = "Y" ;
       
             // The eligibility checks of D1_5 are repeated on submit so a direct post is held to
             // the same rules; Remark and MyA1 behave as there.
             W2 = belrinia.NBT_Get(TreeID,"B_6") ;
             Remark = "本版已不再接受用户发小字报！";
             if(W2 != "Y" && Application["OL_User_" + LoginName +"_U1_1"] == null)
             {
                MyA1 = "N"  ; 
                Remark = "本版不接受用游客发小字报！";
             }
             if(belrinia.NBT_Get(TreeID,"B_2") == "Y")
             {
                MyA1 = "N" ;
                Remark = "本版已关闭发贴功能！" ; 
             }
             if(MyU1_16 < 1)
             {
                MyA1 = "N" ; 
                Remark = "你的可用积分太低了，不能使用发小字报！" ;
             }
             if(MyU1_19 < 1)
             {
                MyA1 = "N" ; 
                Remark = "你的信用太低了，不能发小字报！";
             }       
        
         
         if(MyA1 == "N")
         {
            belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + TreeID,Remark);
         }
         // User_U8_CK returns an empty string when the "H2" check passes; any other value becomes
         // the redirect message.
         NumError = belrinia.User_U8_CK(LoginName,"H2");
         if(NumError != "")
         {
            belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + TreeID,NumError) ;
         }
        
        
         Remark = belrinia.GetSet("9_17");
         // Here the cost is parsed, so a non-numeric setting 9_17 throws; with the setting empty
         // the cost is 100.
         if(Remark != ""){MyPoint = Convert.ToInt32(Remark);}
        
        // Example: with a cost of 100 and 60 usable points the post is refused; with 150 it is
        // stored and 50 remain after the deduction below.
        if(MyU1_16 < MyPoint)
        {
          belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + TreeID ,"积分不够！");
        }
        
        //替换危害字符  
        B2_1 = belrinia.strLen(B2_1,250) ;

       
        // DT0 is taken once so the stored B11_3 and the cleanup cutoff below use the same moment.
        DateTime DT0 = System.DateTime.Now;
        XZB_Insert(TreeID,B2_1,B2_2,DT0);
        
        // The deduction re-reads U1_16 after User_Read2 instead of reusing MyU1_16, then writes
        // the reduced value with User_Up.
        belrinia.User_Read2(LoginName);
        int MyJB = 0;
        MyJB = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_16")) - MyPoint ;
        belrinia.User_Up(LoginName,"U1_16",MyJB);
        // Each post deletes posters on every board whose day difference from DT0 exceeds 1: one
        // posted on day N is kept through day N+1 and removed by the first post on day N+2 or
        // later. DT0 goes into the SQL as its current-culture string.
        Update = "delete from P_QZ_B11 where DateDiff(\"d\",B11_3,'" + DT0 + "')>1";
        
        belrinia.WriteDB(Update);
        
        Temp_B6_Ref();
        // Dropping this board's cached ticker makes the page reached by the redirect rebuild it
        // with the new poster.
        XZB_Ref(TreeID) ;
        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + TreeID);
 

      }//D1_5_1

    //编程信..
    private string GetMyGB(int MyU1_14,int MyU1_16,int MyU1_18,int MyU1_19)
    {
      string MyJF = LoginName;
      // Names longer than 20 characters are shown as 游客 instead of the name itself.
      if(LoginName.Length>20){MyJF = "游客";}

      return "<span class=MyInfo>欢迎你:" + MyJF +  "，可用分:" + MyU1_16 + "分，发贴数:" + MyU1_14 + "篇，信用分:" + MyU1_19 + "，被删贴数:" + MyU1_18 + "</span>"  ; 
    
    }

    //写入小字报
    private void XZB_Insert(string TreeID,string B2_1,string B2_2,DateTime DT0)
    {
        // The board ID goes through SqlNum and DT0 is inlined as text; user name, title and
        // content are bound as parameters.
        string strHead = "insert into P_QZ_B11(B1_ID,U1_1,B11_1,B11_2,B11_3) values(" + SqlNum(TreeID) + ",";
        string strTail = ",'" + DT0 + "')";

        // A SelSQL value other than "0" or "1" inserts nothing and raises no error.
        switch(belrinia.SelSQL())
        {
          case "0":
            // The using block disposes the connection even when ExecuteNonQuery throws.
            using(SqlConnection Mycn = new SqlConnection(belrinia.MySQL()))
            {
                SqlCommand SqlCom = new SqlCommand(strHead + "@U1_1,@B11_1,@B11_2" + strTail, Mycn);
                SqlCom.Parameters.AddWithValue("@U1_1", LoginName);
                SqlCom.Parameters.AddWithValue("@B11_1", B2_1);
                SqlCom.Parameters.AddWithValue("@B11_2", B2_2);
                Mycn.Open();
                SqlCom.ExecuteNonQuery();
            }
            break;

          case "1":
            using(OleDbConnection Mycn = new OleDbConnection(belrinia.MyMDB()))
            {
                // OLE DB binds the ? placeholders by position, not by name, so the AddWithValue
                // calls must stay in the column order U1_1, B11_1, B11_2.
                OleDbCommand SqlCom = new OleDbCommand(strHead + "?,?,?" + strTail, Mycn);
                SqlCom.Parameters.AddWithValue("@U1_1", LoginName);
                SqlCom.Parameters.AddWithValue("@B11_1", B2_1);
                SqlCom.Parameters.AddWithValue("@B11_2", B2_2);
                Mycn.Open();
                SqlCom.ExecuteNonQuery();
            }
            break;
        }
    }

    //SQL中表名参数的检查
    private string SqlName(string Value)
    {
        // Only names made entirely of letters, digits and underscores pass; null or any other
        // character gives "". char.IsLetterOrDigit also accepts non-ASCII letters. Example: "12"
        // and "a_1" pass, "1;x" and "1 2" give "".
        if(Value == null){return "";}
        foreach(char ch in Value)
        {
            if(!char.IsLetterOrDigit(ch) && ch != '_'){return "";}
        }
        return Value;
    }

     //显示留言窗口
      private void  D1_5_2()
      {
         web_head("28");

         string TreeID ;
    
        string MyRemark1 = ""; 
        string MyRemark2 = ""; 
    
         string MyUpdate ;
         string MyGB = ""; 
          
   
       //建立数组 
       string[] MyBBS = new string[5]; 
       // Each of the five slots starts as "" before GetDB2 fills them.
       for(int i=0; i<5; i++){MyBBS[i] = "";}
        
       //获得编号 
       TreeID = belrinia.ck("T"); 
       
       // MyUpdate holds the poster ID here, then the select SQL, then the delete link HTML.
       MyUpdate = belrinia.ck("ID");

       string Remark = belrinia.GetSet("9_17");

        int MyU1_14 = 0;
        int MyU1_16 = 0;
        int MyU1_18 = 0;
        int MyU1_19 = 0;
        MyU1_14 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_14"));
        MyU1_16 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_16"));
        MyU1_18 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_18"));
        MyU1_19 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_19"));

        //权限认证.用于认定版主:C:编辑,A:审批,5:站页发布        
        belrinia.User_Power(LoginName,"A4","5") ; 
          
        int MyA = 0;
        string MyBZ = ""; 
         
        belrinia.NB_Admin(LoginName,M1_1,TreeID,ref MyBZ,ref MyA);

        string NB_Read = "";
        string NB_T = "";
        string NB_Remark = "";
        string NB_Name= "";
        
    //本版阅读条件
        belrinia.NBT_Get(TreeID,"B_1",ref NB_Read,ref NB_T);
        if(NB_Read != "")
        {
           
           belrinia.GetTools_Name("B_1_" + NB_Read ,ref NB_Name,ref NB_Remark) ;
           MyRemark1 = "<span class=need>本版阅读条件：[ " + NB_Name + " ↑ " + NB_T + " ]</span>" ;
        }
    
        MyGB  =  GetMyGB(MyU1_14,MyU1_16,MyU1_18,MyU1_19) ;

        Response.Write("<script>function BT(){if(LgS.bt2.options[document.LgS.bt2.selectedIndex].value.length>=1){LgS.B1.value=document.LgS.bt2.options[document.LgS.bt2.selectedIndex].value+LgS.B1.value}}</script>");

        Response.Write("<iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe>");
       
     
            //原来的内容
            MyUpdate = "select * from P_QZ_B11 where B11_ID=" + SqlNum(MyUpdate);
            // The code reads MyBBS by each name's position in the field list: [0] title B11_1, [1]
            // content B11_2, [2] time B11_3, [3] poster U1_1, [4] ID B11_ID.
            belrinia.GetDB2(MyUpdate,"B11_1,B11_2,B11_3,U1_1,B11_ID",ref MyBBS) ; 
            
             // The link uses the stored B11_ID, not the request value, and is built for every
             // viewer; D1_5_3 checks rights when it is followed.
             MyUpdate = "<a href=MelreLix.aspx?A=D1_5_3&T=" + TreeID + "&ID=" + MyBBS[4] + ">删除</a>";
          
             StringBuilder MyPage = new StringBuilder();

             MyPage.Append( belrinia.ReadMB(M1_1,"28","M1_5") ) ;

             // Title goes through ubb2 and content through ubb; poster name and time are inserted
             // as stored.
             MyPage.Replace("<!--标题-->",belrinia.ubb2(MyBBS[0])) ;
             MyPage.Replace("<!--内容-->",belrinia.ubb(MyBBS[1])) ;
             MyPage.Replace("<!--发报人-->",MyBBS[3]) ;
             MyPage.Replace("<!--时间-->",MyBBS[2]) ;

             MyPage.Replace("<!--删除-->",MyUpdate) ;

        MyPage.Replace("<!--本版版主-->",MyBZ) ;
        MyPage.Replace("<!--本版名称-->",MyRemark2) ;
        MyPage.Replace("<!--本版广播-->",MyRemark1) ;
        MyPage.Replace("<!--区公用代码-->",MB_Menu) ;
        //读取树形
        MyPage.Replace("<!--树形导航-->",belrinia.NB_List(M1_1,TreeID,LoginName)) ;       
       
        Response.Write(MyPage);

       JsMenu(LoginName) ;
       
        Play_XZB(TreeID,MyRemark1,MyGB);

      web_end();
      
      }//D1_5_2

      
      //删除小字报
      private void  D1_5_3()
      {
        belrinia.IsReg(evvitor());

        string MyUpdate ;
        
        string TreeID ;
        
 
        MyUpdate = belrinia.ck("ID");
        TreeID = belrinia.ck("T");

        // An empty board ID is refused first, since the delete below is limited to that board.
        if(TreeID == "")
        {
        
            belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + TreeID ,"操作失败！没有所在版块的信息！");
        }

        int MyU1_14 = 0;
        int MyU1_16 = 0;
        int MyU1_18 = 0;
        int MyU1_19 = 0;
        MyU1_14 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_14"));
        MyU1_16 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_16"));
        MyU1_18 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_18"));
        MyU1_19 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_19"));

        string NumError = "";

        //权限认证.用于认定版主:C:编辑,A:审批,5:站页发布        
        NumError = belrinia.User_Power(LoginName,"A4","5") ; 
          
        int MyA = 0;
        string MyBZ = ""; 
         
        belrinia.NB_Admin(LoginName,M1_1,TreeID,ref MyBZ,ref MyA);

        // Deletion is allowed when NB_Admin gives MyA of 1 or more for this board, or when
        // User_Power returned "Y"; either one is enough.
        if(MyA < 1 && NumError != "Y")
        {

        belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + TreeID ,"权限不够！");
        }

       
            // Both B11_ID and B1_ID must match, so an ID from another board deletes nothing.
            MyUpdate = "delete from P_QZ_B11 where B11_ID=" + SqlNum(MyUpdate) + " and B1_ID=" + SqlNum(TreeID);

            belrinia.WriteDB(MyUpdate);
             
      
        XZB_Ref(TreeID);
        // Posters are opened from ticker links with target _blank, so after deleting, the script
        // closes that window.
        Response.Write("<script>window.close()</script>");
        Response.End();
    
      }//D1_5_3

      //编程序张贴留言本
      private void XZB_Ref(string TreeID)
      {
         // The key is removed under the Application lock; Play_XZB rebuilds it the next time this
         // board is shown.
         Application.Lock();

         Application.Remove("XZB_TreeID_ID_" + TreeID);
         Application.UnLock();
      
      }
      private void Play_XZB(string TreeID,string GB,string MyGB)
      {
        // With no reading-condition notice, the welcome line fills both m[0] and m[1].
        if(GB == ""){GB = MyGB;}

        // The cached entries are shared by every visitor to the board, so only board data goes
        // into them; GB and MyGB are written per request below as m[0] and m[1].
        if(Application["XZB_TreeID_ID_" + TreeID] == null) 
        {
        Application.Lock();

        // Only the 18 newest posters by B11_3 are played; with the two per-user lines the ticker
        // cycles through at most 20 entries.
        string SelectSQL = "select top 18 B11_ID,B11_1,B11_3,U1_1 from P_QZ_B11 where B1_ID=" + SqlNum(TreeID) + " order by B11_3 DESC" ;

        // For a SelSQL value other than "0" or "1" no entry is stored, so each request takes this
        // branch again and the script ends after m[1] with no play_GB.
        switch(belrinia.SelSQL())
        {
          case "0":
            GB_SQL(SelectSQL,TreeID,GB,MyGB);
            break;
 
          case "1":
            GB_MDB(SelectSQL,TreeID,GB,MyGB);
            break; 
        }


        Application.UnLock();

        } 
       
        Response.Write("<script>");
        Response.Write("m = new Array();");
        Response.Write("m[0] ='" + GB + "';");
        Response.Write("m[1] ='" + MyGB + "';");
        // Writing the cached StringBuilder outputs its text: m[2] onward, the play_GB function and
        // its start call.
        Response.Write(Application["XZB_TreeID_ID_" + TreeID]);
        Response.Write("</SCRIPT>");

      }

      private void GB_SQL(string strSQL,string TreeID,string GB,string MyGB)
      {
 
     
        // T1 starts at 2 because m[0] and m[1] are written by Play_XZB on every request; after the
        // loop it is 2 plus the row count. Example: 3 rows fill m[2]..m[4] and leave T1 at 5.
        int T1 = 2;
        StringBuilder MyCode = new StringBuilder();
        
        using(SqlConnection Mycn = new SqlConnection(belrinia.MySQL()))
        {   
                SqlCommand SqlComQZ = new SqlCommand(strSQL);
                SqlComQZ.Connection = Mycn;
                SqlComQZ.Connection.Open();
                SqlDataReader myReaderQZ = SqlComQZ.ExecuteReader();           
                
                while(myReaderQZ.Read())
                {

                      //贴子1
                      MyCode.Append("m[" + T1+  "] ='");
                      // Each entry is a single-quoted JavaScript string with the poster name, a
                      // link to D1_5_2 for that poster opening a new window, the title through ubb
                      // and the time in grey.
                      MyCode.Append("<font color=red>" + myReaderQZ["U1_1"] + "</font>：");

                      MyCode.Append("<a href=MelreLix.aspx?A=D1_5_2&ID=" + myReaderQZ["B11_ID"] + "&T=" + TreeID + " target=_blank>" ) ;
                      MyCode.Append(belrinia.ubb(myReaderQZ["B11_1"].ToString()) ) ;

                      MyCode.Append("</a>");
                      MyCode.Append(" [ <font color=#888888>" + myReaderQZ["B11_3"] + "</font> ]';");

                      T1 = T1 +1;
                }
                 
                SqlComQZ.Connection.Close();   
   
         
        }
        
        MyCode.Append("var i=0;");
        MyCode.Append("function play_GB()");
        MyCode.Append("{");
        // play_GB applies the revealTrans filter to the GB element, shows m[i], advances i, wraps
        // to 0 once i reaches T1 and reschedules itself after 3000 ms. With T1=5 it shows m[0] to
        // m[4] and starts over, 15 seconds a round.
        MyCode.Append("GB.style.filter='revealTrans(Duration=1.5,Transition=12)';");
        MyCode.Append("GB.filters.revealTrans.apply();");
        MyCode.Append("GB.innerHTML=m[i++];");
        MyCode.Append("if(i>=" + T1 + "){i=0}");
        MyCode.Append("GB.filters.revealTrans.play();");
        MyCode.Append("timer = setTimeout('play_GB()',3000);");
        MyCode.Append("}");
        
        // T1 is at least 2 here, so the start call is always appended.
        if(GB !="" || T1>0){MyCode.Append("play_GB();");}
  

        // The StringBuilder itself is stored; Play_XZB holds the Application lock while this runs
        // and later writes it with Response.Write.
        Application["XZB_TreeID_ID_" + TreeID] = MyCode;

      }

      /// <summary>
      /// Same as GB_SQL over an OLE DB connection; the generated script is identical, so a change
      /// to one belongs in both.
      /// </summary>
      private void GB_MDB(string strSQL,string TreeID,string GB,string MyGB)
      {
 
     
        int T1 = 2;
        StringBuilder MyCode = new StringBuilder();
        
        using(OleDbConnection Mycn = new OleDbConnection(belrinia.MyMDB()))
        {   
                OleDbCommand SqlComQZ = new OleDbCommand(strSQL);
                SqlComQZ.Connection = Mycn;

                SqlComQZ.Connection.Open();
                OleDbDataReader myReaderQZ = SqlComQZ.ExecuteReader();           
                
                while(myReaderQZ.Read())
                {

                      //贴子1
                      MyCode.Append("m[" + T1+  "] ='");
                      MyCode.Append("<font color=red>" + myReaderQZ["U1_1"] + "</font>：");

                      MyCode.Append("<a href=MelreLix.aspx?A=D1_5_2&ID=" + myReaderQZ["B11_ID"] + "&T=" + TreeID + " target=_blank>" ) ;
                      MyCode.Append(belrinia.ubb(myReaderQZ["B11_1"].ToString()) ) ;

                      MyCode.Append("</a>");
                      MyCode.Append(" [ <font color=#888888>" + myReaderQZ["B11_3"] + "</font> ]';");

                      T1 = T1 +1;
                }
                 
                SqlComQZ.Connection.Close();   
   
         
        }
        
        MyCode.Append("var i=0;");
        MyCode.Append("function play_GB()");
        MyCode.Append("{");
        MyCode.Append("GB.style.filter='revealTrans(Duration=1.5,Transition=12)';");
        MyCode.Append("GB.filters.revealTrans.apply();");
        MyCode.Append("GB.innerHTML=m[i++];");
        MyCode.Append("if(i>=" + T1 + "){i=0}");
        MyCode.Append("GB.filters.revealTrans.play();");
        MyCode.Append("timer = setTimeout('play_GB()',3000);");
        MyCode.Append("}");
        
        if(GB !="" || T1>0){MyCode.Append("play_GB();");}
  

        Application["XZB_TreeID_ID_" + TreeID] = MyCode;

      }



  //赠分..
  private void D1_6()
  {
    // Only users for whom User_HY returns "Y" may give points; others are redirected with a
    // not-logged-in message.
    if(belrinia.User_HY(LoginName,"") != "Y"){ belrinia.GoTo("AspxOS_User.aspx?A=D1_1_3","很抱歉！您还没有登陆。") ; }
    belrinia.IsReg(evvitor());

    string Update;
    string strTree = belrinia.cf("T");
    string strB6_ID = belrinia.cf("B6_ID") ;//帖子ID
    string strB5_ID = belrinia.cf("B5_ID") ;//跟帖ID
    string strB5_TB = belrinia.cf("B5_TB") ;//跟帖表名
    string strB6_6 ;
    // The amount comes from form field B6_6; a non-numeric value makes Convert.ToInt32 throw
    // before any check.
    int iPoint = Convert.ToInt32(belrinia.cf("B6_6"));

    // strU1_1 receives; strSel picks the mode: "1" moves usable points, "2" pays from the topic's
    // B6_6 balance, "7" pays from it with a 20% cut. Other values do nothing.
    string strU1_1 = belrinia.cf("U1_1");         //收分者
    string strSel = belrinia.cf("Sel");         //状态
    
    string AllTreeQC;
    

     
    string NumError = "";


       string strTemp;    

        int MyU1_14 = 0;
        int MyU1_16 = 0;
        int MyU1_18 = 0;
        int MyU1_19 = 0;
        MyU1_14 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_14"));
        MyU1_16 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_16"));
        MyU1_18 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_18"));
        MyU1_19 = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_19"));

        //权限认证.用于认定版主:C:编辑,A:审批,5:站页发布        
        belrinia.User_Power(LoginName,"A4","5") ; 
          
        int MyA = 0;
        string MyBZ = ""; 
         
        belrinia.NB_Admin(LoginName,M1_1,strTree,ref MyBZ,ref MyA);

        // The H2 check runs before the amount is looked at, so a blocked user is redirected even
        // for a zero amount.
        NumError = belrinia.User_U8_CK(LoginName,"H2");
        if(NumError != "")
        {
           belrinia.GoTo("MelreLix.aspx?A=D1_2&T=" + strTree,NumError) ;
        }

        //欺诈行为检测
        if(iPoint < 1)
	    {
	        // An amount below 1 is treated as abuse: the first time in a session only sets B6_6_0
	        // and warns; every later attempt in that session takes 1 from U1_19 by direct SQL.
	        if(Session["B6_6_0"] == null)
	        {
			    //退出之前标记
			    Session["B6_6_0"] = "Y";                    

			    //认可动作
			    Response.Write("<script>alert('这是欺诈行为！下不为例，否则信誉值会下降！')</script>");
			    Response.End();
			    return ;
		    }

		    //---执行降分动作---
         Update = "update P_QZ_U1 set U1_19=U1_19-1 " +
             " where U1_1='" + LoginName + "'";
         belrinia.WriteDB(Update);
		     Response.Write("<script>alert('这是欺诈行为！减去信誉值1分！')</script>");
		     Response.End() ;
		    return ;
        } 

     switch(strSel)
     {
     case "1"://给对方不上游戏币        

        // Mode "1" moves points from the giver's U1_16 to the receiver's. Example: giving 30 with
        // 100 usable leaves the giver 70 and adds 30 to the receiver.
        if(MyU1_16 < iPoint )
        {
            Response.Write("<script>alert('你的积分不够多了！');window.history.go(-1)</script>");
            Response.End();
            return ;
        }    
        

        //UPDATE  
        Update = "update P_QZ_B5_" + SqlName(strB5_TB) + " set B6_12=B6_12+" + iPoint +
            " where B5_ID=" + SqlNum(strB5_ID) ;
        // B6_12 on the reply row adds up points received; the table is P_QZ_B5_ followed by the
        // B5_TB field after SqlName.
        belrinia.WriteDB(Update);

        belrinia.User_Read2(strU1_1);
        belrinia.User_Read2(LoginName);
        int strJiFenZZ = 0;
        
        // Each balance is read again after User_Read2 and written back with User_Up, receiver
        // first, then giver.
        strJiFenZZ = Convert.ToInt32(belrinia.User_Read(strU1_1,"U1_16")) + iPoint ;

        belrinia.User_Up(strU1_1,"U1_16",strJiFenZZ);
        
        strJiFenZZ = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_16")) - iPoint ;
        belrinia.User_Up(LoginName,"U1_16",strJiFenZZ);

        // After a mode "1" gift the Session flag B6_5_1_<reply ID> is set to "Y".
        Session["B6_5_1_" + strB5_ID] = "Y" ;

        belrinia.GoTo("MelreLix.aspx?A=D1_4&TD=" + strB6_ID);        

        //--给对方上游戏币
        break;

    case "2":

        // An empty B6_6 on the topic counts as a balance of 0.
        strB6_6 = B6_3_Read(strB6_ID,"B6_6") ;
        if(strB6_6 == ""){strB6_6 = "0";}
        // Only the topic's author may pay; otherwise the alert is written and Response.End stops
        // the request, as it does for each failed check below.
        if(B6_3_Read(strB6_ID,"U1_1") != LoginName)
        {
            Response.Write("<script>alert('权限不够！')</script>");
            Response.End();
        }

        int A_U8_7 = Convert.ToInt32(strB6_6) ; 
        if(A_U8_7 < iPoint)
        {
            Response.Write("<script>alert('输入的数目超过了有效的送分值！')</script>");
            Response.End();
        }

        // The author's U1_16 must cover the amount but is not reduced here; the amount comes off
        // the topic's B6_6 balance.
        if(MyU1_16 >= iPoint )
        {
        

        //查找顶楼
        AllTreeQC = "select B5_ID from P_QZ_B5_" + SqlName(strB5_TB) + " where SubID='0' and B6_ID=" + SqlNum(strB6_ID);
        // strTemp is the B5_ID of the topic's first-floor row, the one with SubID '0', where the
        // remaining balance is stored.
        strTemp = belrinia.GetDB(AllTreeQC,"B5_ID");

        //给楼主，且留言设定；
        Update = "update P_QZ_B5_" + SqlName(strB5_TB) + " set B6_12=B6_12+" + iPoint + ",B6_20='1' " +
            " where B5_ID=" + SqlNum(strB5_ID) ;
        belrinia.WriteDB(Update);

       

        //获得帖子余分
        A_U8_7 = A_U8_7 - iPoint ;


        //呢层给分：
        //UPDATE  
        Update = "update P_QZ_B5_" + SqlName(strB5_TB) + " set B6_6=" + A_U8_7 +
            " where B5_ID=" + strTemp ;
        // Example: a balance of 50 and an amount of 20 leave 30, written to the first-floor row,
        // to P_QZ_B3 and to the topic cache through B6_3_Up, then B6_3_Ref is called.
        belrinia.WriteDB(Update);

        //顶楼给分数减去
        Update = "update P_QZ_B3 set B6_6=" + A_U8_7 +
            " where B6_ID=" + SqlNum(strB6_ID) ;
        belrinia.WriteDB(Update);

         B6_3_Up(strB6_ID,"B6_6",A_U8_7.ToString(),"Y") ;
         B6_3_Ref(strB6_ID) ;

        //给对方上积分-------------
        belrinia.User_Read2(strU1_1);
        belrinia.User_Read2(LoginName);
        strJiFenZZ = 0;
        
        // The receiver gets the amount in U1_17, not U1_16, and the giver's U1_19 rises by a fifth
        // of it with integer division: 12 gives 2, 4 gives 0.
        strJiFenZZ = Convert.ToInt32(belrinia.User_Read(strU1_1,"U1_17")) + iPoint ;

        belrinia.User_Up(strU1_1,"U1_17",strJiFenZZ);
        
        
        strJiFenZZ = Convert.ToInt32(belrinia.User_Read(LoginName,"U1_19")) + iPoint / 5 ;
     
        belrinia.User_Up(LoginName,"U1_19",strJiFenZZ);

        Update = "update P_QZ_B5_" + SqlName(strB5_TB) + " set B6_20='1' where B5_ID="
          + strTemp;
        // Both the paid reply and the first-floor row end with B6_20='1'.
        belrinia.WriteDB(Update);

         //收分的
         Update = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + SqlNum(strB5_ID) + ",'2','11','" + 
            LoginName + "','" +  DateTime.Now + "')"; 

         // P_QZ_SJ logs the reply ID, codes '2' and '11', the giver and the current time as a
         // culture-formatted string; mode "7" logs '12'.
         belrinia.WriteDB(Update);
      

        //结束呢
        Response.Write("<script>alert('成功送出" + iPoint +"分给" + strU1_1 + "！')</script>");
        Response.End();
        return ;

        }//权限
        else
        {
           Response.Write("<script>alert('你的积分不够多了！')</script>");
           Response.End();
           return ;

        }
    
        //验分行动
    case "7":
        // Mode "7" has the same author and balance checks as mode "2" but none on the giver's own
        // points.
        strB6_6 = B6_3_Read(strB6_ID,"B6_6") ;
        if(strB6_6 == ""){strB6_6 = "0";}
        if(B6_3_Read(strB6_ID,"U1_1") != LoginName)
        {
            Response.Write("<script>alert('权限不够！')</script>");
            Response.End();
        }

        int A_U8_6 = Convert.ToInt32(strB6_6) ; 
        // The receiver gets 80% of the amount minus 0.5, truncated toward zero: 10 gives 7 (7.5
        // truncated), 100 gives 79, 1 gives 0. The full amount still leaves the balance and is
        // added to B6_12.
        int A_U8_9 = (int)(iPoint *0.8 - 0.5);
        if(A_U8_6 < iPoint)
        {
            Response.Write("<script>alert('输入的数目超过了有效的送分值！')</script>");
            Response.End();
        }

        //查找顶楼
        AllTreeQC = "select B5_ID from P_QZ_B5_" + SqlName(strB5_TB) + " where SubID='0' and B6_ID=" + SqlNum(strB6_ID);
        strTemp = belrinia.GetDB(AllTreeQC,"B5_ID");

        //给楼主，且留言设定；
        Update = "update P_QZ_B5_" + SqlName(strB5_TB) + " set B6_12=B6_12+" + iPoint + ",B6_20='1' " +
            " where B5_ID=" + SqlNum(strB5_ID) ;
        belrinia.WriteDB(Update);

        Update = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + SqlNum(strB5_ID) + ",'2','12','" + 
            LoginName + "','" +  DateTime.Now + "')";
        belrinia.WriteDB(Update);

         //给对方上积分-------------
        belrinia.User_Read2(strU1_1);
        strJiFenZZ = 0;
        
        
        // Here the receiver's usable points U1_16 rise, unlike mode "2", which credits U1_17.
        strJiFenZZ = Convert.ToInt32(belrinia.User_Read(strU1_1,"U1_16")) + A_U8_9 ;
        belrinia.User_Up(strU1_1,"U1_16",strJiFenZZ);

        //获得帖子余分
        A_U8_6 = A_U8_6 - iPoint ;

        //呢层给分：
        //UPDATE  
        Update = "update P_QZ_B5_" + SqlName(strB5_TB) + " set B6_6=" + A_U8_6 +
            " where B5_ID=" + strTemp ;
        belrinia.WriteDB(Update);

        //顶楼给分数减去
        Update = "update P_QZ_B3 set B6_6=" + A_U8_6 +
            " where B6_ID=" + SqlNum(strB6_ID) ;
        belrinia.WriteDB(Update);

         B6_3_Up(strB6_ID,"B6_6",A_U8_6.ToString(),"Y") ;
         B6_3_Ref(strB6_ID) ;

        //结束呢
        Response.Write("<script>alert('成功转出" + iPoint +"分。扣除20%的个人所得税后，"+ strU1_1 + "实际得分" + A_U8_9 + "')</script>");
        Response.End();
        return ;

      }
  }


  //发表时直接举报
  private void D1_7()
  {

      // The page runs twice: the first request fills the parent element and reloads with Temp=Y;
      // the reload only writes a script that sets the clipboard text to empty every 100 ms,
      // ignoring errors.
      if(belrinia.ck("Temp") == "Y")
      {
          Response.Write("<script>setInterval('try{clipboardData.setData(\"Text\",\"\")}catch(e){}',100);</script>");
          Response.End();
      }
      belrinia.IsReg(evvitor());
       string B5_ID = belrinia.ck("B5_ID");
       System.Text.StringBuilder MyPage = new System.Text.StringBuilder();

       // The text is taken from Session under BanQuan_<reply ID> and removed, so it is shown once;
       // a missing entry appends nothing.
       MyPage.Append(Session["BanQuan_" + B5_ID]) ;
       Session.Remove("BanQuan_" + B5_ID) ;

       
       Response.Write("<script>setInterval('try{clipboardData.setData(\"Text\",\"\")}catch(e){}',100);</script>");
       // The text is placed in a single-quoted JavaScript string and assigned to innerHTML of the
       // parent's BanQuanT_<reply ID> element.
       Response.Write("<script>parent.BanQuanT_" + B5_ID + ".innerHTML='" + MyPage + "';</script>");
       // The Temp=Y reload sends the next request into the first branch above, which ends after
       // the clipboard script.
       Response.Write("<script>window.location='MelreLix.aspx?A=D1_7&ID=" + B5_ID + "&Temp=Y';</script>");
       Response.End();

  }

    //读取版权举报表
    private void D1_7_1()
    {

        // Picks the SQL Server or OLE DB reader for the report table by SelSQL; other values write
        // nothing.
        switch (belrinia.SelSQL())
        {
            case "0":

                D1_7_2_SQL();
                break;

            case "1":

                D1_7_2_MDB();
                break;

        }

    }//D1_7_1

  }//MelreLix

}

/*
 * Renders and manages a category tree stored in P_QZ_B1 for an admin page, against SQL Server or
 * an OleDb database as chosen by belrinia.SelSQL() ("0" or "1"). D3_1_Move builds a move form
 * whose rows come from D3_1_SQL or D3_1_MDB for top-level categories (SubID 0). Those recurse
 * through D3_1_Sub_SQL or D3_1_Sub_MDB into hidden child containers named T<id>. D3_1_2 dispatches
 * on the posted Sel value to delete, move, lock, purge unmatched P_QZ_B3 rows or recount them, and
 * most branches end in a redirect back to A=D3_1 with the same B1_5. D3_1_1 adds a top-level
 * category, and the session keys LookBBS_NB and LockBBS_NB carry view and lock state between
 * requests.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Security.Cryptography;
using AspxOS_Tools;

namespace TeldeLix
{
	public partial class TeldeLix : System.Web.UI.Page
	{
		/// <summary>
		/// Shared helper used by every method here for connection strings, reading posted values,
		/// database reads and writes, and redirects.
		/// </summary>
		AspxOS_Tools.pnx belrinia;

		/// <summary>
		/// Round-trips the value through long.Parse so only a whole number reaches the SQL text;
		/// "12" gives "12", while "12a" throws FormatException and null throws
		/// ArgumentNullException.
		/// </summary>
		private static string SqlInt(string value)
		{
		return long.Parse(value).ToString();
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
		/// becomes O''Neil; null yields an empty string.
		/// </summary>
		private static string SqlString(string value)
		{
		return value==null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// Keeps only letters, digits and underscores so the value can be appended to a JavaScript
		/// variable name; "a-b 1" becomes "ab1" and null becomes empty.
		/// </summary>
		private static string JsName(string value)
		{
		StringBuilder sb=new StringBuilder();
		if(value!=null){foreach(char c in value){if(char.IsLetterOrDigit(c)||c=='_'){sb.Append(c);}}}
		return sb.ToString();
		}

		/// <summary>
		/// Streams one row of markup per top-level category returned by strSQL, which must return
		/// B1_ID and columns B1_1 to B1_4. When LookSub is "A" each row is followed by its
		/// children, rendered into a hidden container T&lt;id&gt; that the client-side X function
		/// toggles.
		/// </summary>
		private void D3_1_SQL(string strSQL,string LookSub,string B1_5)
		  {
		    string   AA;
			string R;
		    int   S=0;
		    // Slot 0 stays unused; slots 1 to 4 mirror columns B1_1 to B1_4 of the current row.
		    string [] strT=new string [5];
		    for(int i=0;i<5;i++){strT[i]="";}

		    SqlConnection myConnect=new SqlConnection(belrinia.MySQL());
			using(myConnect)
			{
		    // The using block around this command disposes the connection even if reading throws.
		    SqlCommand myCommand=new SqlCommand(strSQL);  		
		    myCommand.Connection=myConnect;
		    myCommand.Connection.Open();       
		    SqlDataReader dr=myCommand.ExecuteReader();
		   
		    while(dr.Read()) 
		    {	
		        AA=dr["B1_ID"].ToString();
				for(int j=1;j<5;j++)
				{
				R="B1_"+j.ToString();
				strT[j]=dr[R].ToString();  
				}
		        
		    // Running row number shown before the title, starting at 1.
		    S=S+1;
			  
			  Response.Write("<div class=nb_tr onMouseover=this.className='tr_nbm' onMouseout=this.className='nb_tr'>");
	          Response.Write("<div class=IL1>" + AA + "</div>");
			  Response.Write("<div class=IL2><input type=radio name=B1_ID value='"+AA+"'>");	      
              // Only categories for which Sub_CK returns "Y" get the clickable expand icon, whose
              // id PT<id> is what X and NBC swap the image of.
              if(belrinia.Sub_CK(B1_5,AA)=="Y")
              {
              Response.Write("<img ID=PT"+AA+" align=absmiddle src=admin/img/line_2.gif onclick=X('T"+AA+"');NBC('"+AA+"');>");
              }
              else
              {
              Response.Write("<img align=absmiddle src=admin/img/line_0.gif >");
              }
              Response.Write("<b>"+S+"</b>.<a href=TeldeLix.aspx?A=D3_1_2_L&B1_ID="+AA+"&B1_5="+B1_5+">"+strT[1]+"</a></div>");
			  Response.Write("<div class=IL3>"+strT[2]+"<a style=color:red href=# onclick=pxU('"+AA+"')>↑</a><a style=color:red href=# onclick=pxD('"+AA+"')>↓</a> </div>");
		      Response.Write("<div class=IL4>");
              // B1_3 and B1_4 are Y/N flags; each link passes the opposite value to LookYN, so
              // clicking toggles the flag.
              if(strT[3].ToString()=="Y")
              {
              Response.Write("<a href=# onclick=LookYN('"+AA+"','N','D3_1_9','B1_3')>显示</a>");
              }else{
              Response.Write("<a style=color:red href=# onclick=LookYN('"+AA+"','Y','D3_1_9','B1_3')>隐藏</a>");
              }
			  Response.Write("</div>");
			  Response.Write("<div class=IL5>");
              if(strT[4].ToString()=="Y")
              {
              Response.Write("<a href=# onclick=LookYN('"+AA+"','N','D3_1_9','B1_4')>开放</a>");
              }else{      
              Response.Write("<a style=color:red href=# onclick=LookYN('"+AA+"','Y','D3_1_9','B1_4')>关闭</a>");
              }
			  Response.Write("</div>");
	          Response.Write("</div>");
              Response.Write("<div ID=T"+AA+" style=display:none>");
              // Children start at indent width 0; D3_1_Sub_SQL adds 12 pixels per level.
              if(LookSub=="A"){D3_1_Sub_SQL(AA,0,B1_5);}
              Response.Write("</div>");
		    	  
		    
		    
		    }
		    myCommand.Connection.Close();       
		    myConnect.Close(); 
			}
		  } 

		/// <summary>
		/// Same markup as D3_1_SQL, read through OleDb with belrinia.MyMDB() as the connection
		/// string; changes to the row layout need making in both.
		/// </summary>
		private void D3_1_MDB(string strSQL,string LookSub,string B1_5)
		  {
		    string   AA;
			string R;
		    int   S=0;
		    string [] strT=new string [5];
		    for(int i=0;i<5;i++){strT[i]="";}

		    OleDbConnection myConnect=new OleDbConnection(belrinia.MyMDB());
			using(myConnect)
			{
		    OleDbCommand myCommand=new OleDbCommand(strSQL);  		
		    myCommand.Connection=myConnect;
		    myCommand.Connection.Open();       
		    OleDbDataReader dr=myCommand.ExecuteReader();
		   
		    while(dr.Read()) 
		    {	
		        AA=dr["B1_ID"].ToString();
				for(int j=1;j<5;j++)
				{
				R="B1_"+j.ToString();
				strT[j]=dr[R].ToString();  
				}
		        
		    S=S+1;
			  
			  Response.Write("<div class=nb_tr onMouseover=this.className='tr_nbm' onMouseout=this.className='nb_tr'>");
	          Response.Write("<div class=IL1>" + AA + "</div>");
			  Response.Write("<div class=IL2><input type=radio name=B1_ID value='"+AA+"'>");	      
              if(belrinia.Sub_CK(B1_5,AA)=="Y")
              {
              Response.Write("<img ID=PT"+AA+" align=absmiddle src=admin/img/line_2.gif onclick=X('T"+AA+"');NBC('"+AA+"');>");
              }
              else
              {
              Response.Write("<img align=absmiddle src=admin/img/line_0.gif >");
              }
              Response.Write("<b>"+S+"</b>.<a href=TeldeLix.aspx?A=D3_1_2_L&B1_ID="+AA+"&B1_5="+B1_5+">"+strT[1]+"</a></div>");
			  Response.Write("<div class=IL3>"+strT[2]+"<a style=color:red href=# onclick=pxU('"+AA+"')>↑</a><a style=color:red href=# onclick=pxD('"+AA+"')>↓</a></div>");
		      Response.Write("<div class=IL4>");
              if(strT[3].ToString()=="Y")
              {
              Response.Write("<a href=# onclick=LookYN('"+AA+"','N','D3_1_9','B1_3')>显示</a>");
              }else{
              Response.Write("<a style=color:red href=# onclick=LookYN('"+AA+"','Y','D3_1_9','B1_3')>隐藏</a>");
              }
			  Response.Write("</div>");
			  Response.Write("<div class=IL5>");
              if(strT[4].ToString()=="Y")
              {
              Response.Write("<a href=# onclick=LookYN('"+AA+"','N','D3_1_9','B1_4')>开放</a>");
              }else{      
              Response.Write("<a style=color:red href=# onclick=LookYN('"+AA+"','Y','D3_1_9','B1_4')>关闭</a>");
              }
              Response.Write("</div></div>");

              Response.Write("<div ID=T"+AA+" style=display:none>");
              if(LookSub=="A"){D3_1_Sub_MDB(AA,0,B1_5);}
              Response.Write("</div>");
		    	  
		    
		    
		    }
		    myCommand.Connection.Close();       
		    myConnect.Close(); 
			}
		  }

        /// <summary>
        /// Renders the children of B1_ID (rows whose SubID equals it) and recurses into each child,
        /// so the whole subtree is written depth-first. Each level holds its own open connection
        /// while the level below runs. W is the spacer width in pixels: a top call with 0 indents
        /// children by 12 and grandchildren by 24.
        /// </summary>
        private void D3_1_Sub_SQL(string B1_ID,int W,string B1_5)
        {
		string T;
		int   S=0;
		string [] strB1T=new string [15];
		for(int i=0;i<5;i++){strB1T[i]="";}

        string myStr;
        myStr="select * from P_QZ_B1 where SubID="+SqlInt(B1_ID)+" and B1_5='"+SqlString(B1_5)+"' order by B1_2";

		SqlConnection myConnect=new SqlConnection(belrinia.MySQL());
		using(myConnect)
		{
        SqlCommand myCommand=new SqlCommand(myStr);  
        myCommand.Connection=myConnect;
        myCommand.Connection.Open();       
        SqlDataReader dr=myCommand.ExecuteReader();

        while(dr.Read()) 
        {	
		  // On the first row only, widen the indent once for this level and start numbering at 1;
		  // with no rows W is left unchanged and nothing is written.
		  if(S<1)
		  {
		  W=W+12;
		  S=S+1;
		  }

          // The parameter is reused for the current child's id, which then becomes the parent for
          // the recursive call.
          B1_ID=dr["B1_ID"].ToString();
		  for(int j=1;j<5;j++)
		  {
		  T="B1_"+j.ToString();
	      strB1T[j]=dr[T].ToString();  
		  }
		  
          Response.Write("<div class=nb_tr onMouseover=this.className='tr_nbm' onMouseout=this.className='nb_tr'>");
          Response.Write("<div class=IL1>" + B1_ID + "</div>");
          Response.Write("<div class=IL2><input type=radio name=B1_ID value='"+B1_ID+"'><img src=admin/img/temp.gif width="+W+" height=1>");
          if(belrinia.Sub_CK(B1_5,B1_ID)=="Y")
          {
          Response.Write("<img ID=PT"+B1_ID+" align=absmiddle src=admin/img/line_2.gif onclick=X('T"+B1_ID+"')>");
          }
          else
          {
          Response.Write("<img align=absmiddle src=admin/img/line_1.gif>");
          }
          Response.Write("<b>"+S+"</b>.<a href=TeldeLix.aspx?A=D3_1_2_L&B1_ID="+B1_ID+"&B1_5="+B1_5+">"+strB1T[1]+"</a></div>");
		  Response.Write("<div class=IL3>"+strB1T[2]+"<a style=color:red href=# onclick=pxU('"+B1_ID+"')>↑</a><a style=color:red href=# onclick=pxD('"+B1_ID+"')>↓</a></div>");
          Response.Write("<div class=IL4>");
          if(strB1T[3].ToString()=="Y")
          {
          Response.Write("<a href=# onclick=LookYN('"+B1_ID+"','N','D3_1_9','B1_3')>显示</a>");
          }else{
          Response.Write("<a style=color:red href=# onclick=LookYN('"+B1_ID+"','Y','D3_1_9','B1_3')>隐藏</a>");
          }        
          Response.Write("</div>");
          Response.Write("<div class=IL5>");
          if(strB1T[4].ToString()=="Y")
          {
          Response.Write("<a href=# onclick=LookYN('"+B1_ID+"','N','D3_1_9','B1_4')>开放</a>");
          }else{      
          Response.Write("<a style=color:red href=# onclick=LookYN('"+B1_ID+"','Y','D3_1_9','B1_4')>关闭</a>");
          }
          Response.Write("</div>");
          Response.Write("</div>");

		  // Advances the number shown for the next sibling; the first row displays 1 because S was
		  // set to 1 above.
		  S=S+1;          
		  Response.Write("<div ID=T"+ B1_ID +" style=display:none>");
          // Recursion ends at categories whose query returns no rows.
          D3_1_Sub_SQL(B1_ID,W,B1_5);
		  Response.Write("</div>");
		  
        }
        myCommand.Connection.Close();       
        myConnect.Close();
		} 
        }  

        /// <summary>
        /// OleDb twin of D3_1_Sub_SQL with the same indent and numbering rules.
        /// </summary>
        private void D3_1_Sub_MDB(string B1_ID,int W,string B1_5)
        {
		string T;
		int   S=0;
		string [] strB1T=new string [5];
		for(int i=0;i<5;i++){strB1T[i]="";}

        string myStr;
        myStr="select * from P_QZ_B1 where SubID="+SqlInt(B1_ID)+" and B1_5='"+SqlString(B1_5)+"' order by B1_2";

		OleDbConnection myConnect=new OleDbConnection(belrinia.MyMDB());
		using(myConnect)
		{
        OleDbCommand myCommand=new OleDbCommand(myStr);  
        myCommand.Connection=myConnect;
        myCommand.Connection.Open();       
        OleDbDataReader dr=myCommand.ExecuteReader();

        while(dr.Read()) 
        {	
		  if(S<1)
		  {
		  W=W+12;
		  S=S+1;
		  }

          B1_ID=dr["B1_ID"].ToString();
		  for(int j=1;j<5;j++)
		  {
		  T="B1_"+j.ToString();
	      strB1T[j]=dr[T].ToString();  
		  }
		  
          Response.Write("<div onMouseover=this.className='tr_nbm' onMouseout=this.className='nb_tr'>");
          Response.Write("<div class=IL1>" + B1_ID + "</div>");
          Response.Write("<div class=IL2><input type=radio name=B1_ID value='"+B1_ID+"'><img src=admin/img/temp.gif width="+W+" height=1>");
          if(belrinia.Sub_CK(B1_5,B1_ID)=="Y")
          {
          Response.Write("<img ID=PT"+B1_ID+" align=absmiddle src=admin/img/line_2.gif onclick=X('T"+B1_ID+"')>");
          }
          else
          {
          Response.Write("<img align=absmiddle src=admin/img/line_1.gif>");
          }
          Response.Write("<b>"+S+"</b>.<a href=TeldeLix.aspx?A=D3_1_2_L&B1_ID="+B1_ID+"&B1_5="+B1_5+">"+strB1T[1]+"</a></div>");
		  Response.Write("<div class=IL3>"+strB1T[2]+"<a style=color:red href=# onclick=pxU('"+B1_ID+"')>↑</a><a style=color:red href=# onclick=pxD('"+B1_ID+"')>↓</a></div>");
          Response.Write("<div class=IL4>");
          if(strB1T[3].ToString()=="Y")
          {
          Response.Write("<a href=# onclick=LookYN('"+B1_ID+"','N','D3_1_9','B1_3')>显示</a>");
          }else{
          Response.Write("<a style=color:red href=# onclick=LookYN('"+B1_ID+"','Y','D3_1_9','B1_3')>隐藏</a>");
          }        
          Response.Write("</div>");
          Response.Write("<div class=IL5>");
          if(strB1T[4].ToString()=="Y")
          {
          Response.Write("<a href=# onclick=LookYN('"+B1_ID+"','N','D3_1_9','B1_4')>开放</a>");
          }else{      
          Response.Write("<a style=color:red href=# onclick=LookYN('"+B1_ID+"','Y','D3_1_9','B1_4')>关闭</a>");
          }
          Response.Write("</div></div>");
		        
		  S=S+1;          
		  Response.Write("<div ID=T"+ B1_ID +" style=display:none>");
          D3_1_Sub_MDB(B1_ID,W,B1_5);
		  Response.Write("</div>");
		  
        }
        myCommand.Connection.Close();       
        myConnect.Close();
		} 
        }  
        
        /// <summary>
        /// Handles the view switch. Sel "A" stores "A" under LookBBS_NB, "D" removes it, and
        /// "UnLock" clears the lock set by the Lock branch of D3_1_2. Any other value changes
        /// nothing before the redirect back to the list for B1_5.
        /// </summary>
        private void D3_1_Look()
        {
  	  string Sel;
	  string B1_5;
	  
      Sel=belrinia.cf("Sel");
      B1_5=belrinia.cf("B1_5");
      switch(Sel)
      {
      case "A":
      Session["LookBBS_NB"]="A";
      break;
      case "D":
      Session.Remove("LookBBS_NB");
      break;
	  case "UnLock":
	  Session.Remove("LockBBS_NB");
	  break;
      }

	  belrinia.GoTo("TeldeLix.aspx?A=D3_1&B1_5="+B1_5+"");
        
        }	
        
/// <summary>
/// Writes the page for moving category B1_ID: a radio list with a root entry (value 0) plus the
/// whole tree, posted as A=D3_1_8 with the chosen target in B1_ID and the moved category in
/// ToB1_ID.
/// </summary>
private void D3_1_Move(string B1_ID,string B1_5)
  {
  Banner_Admin();
  string NB_ID=B1_ID;
  AdminNB(B1_5);
  belrinia.JsCo();belrinia.JsIs();belrinia.JsCk();
  // X toggles the container T<id> and swaps the icon of PT<id> between the open and closed images.
  Response.Write("<script>function X(j){x='if('+j+'.style.display==\"none\"){'+j+'.style.display=\"\";document.images.P'+j+'.src=\"admin/img/line_0.gif\";}else{'+j+'.style.display=\"none\";document.images.P'+j+'.src=\"admin/img/line_2.gif\";}';eval(x);}</script>");
  Response.Write("<script>function NBC(ID2)");
  Response.Write("{");
  // NBC collapses every other category listed by NB_All_ID so only the clicked branch stays open;
  // the trailing comma is trimmed so the array literal is valid.
  Response.Write("NB_ID_"+JsName(B1_5)+"=new Array(" + belrinia.NB_All_ID(B1_5).ToString().TrimEnd(',') + ");");
  Response.Write("for(i=0;i<NB_ID_"+JsName(B1_5)+".length;i++)");
  Response.Write("{");
  Response.Write("ID=NB_ID_" + JsName(B1_5) + "[i];");
  // try/catch skips ids with no rendered element, such as categories without children.
  Response.Write("try{if(ID!=ID2){T='T'+ID+'.style.display=\"none\";document.images.PT'+ID+'.src=\"bbs/img/line_2.gif\"';eval(T);}}catch(e){}");
  Response.Write("}");
  Response.Write("}");
  Response.Write("</script>");


  Response.Write("<style>");
  Response.Write(".nb_tr{background-color:#f0f0f0}");
  Response.Write(".nb_trm{background-color:#f0f0ff}");
  Response.Write(".IL1{height:16;display:inline;width:50;padding:0;background-color:#ddd}");
  Response.Write(".IL2{height:16;display:inline;width:500;padding:0}");
  Response.Write(".IL3{height:16;display:inline;width:80;padding:0;background-color:#ddd}");
  Response.Write(".IL4{height:16;display:inline;width:50;padding:0;text-align:center}");
  Response.Write(".IL5{height:16;display:inline;width:50;padding:0;text-align:center}");
  Response.Write("</style>");

  Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：分类的创建与管理</td></tr></table>");
  Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
	  Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
	  Response.Write("<td align=center>");
		  Response.Write("<table cellSpacing=2 cellPadding=2 width=98%>");
			  Response.Write("<tr>");
				Response.Write("<td align=center colspan=8 height=38>--== 类 别 列 表  ==--</td>");
			  Response.Write("</tr>");
				
  Response.Write("<form name=Reg method=post action='TeldeLix.aspx' onsubmit=return(Ck2())><input type=hidden name=A value='D3_1_8'>");
  Response.Write("<tr><td><hr><input type=submit value=' 移 动 '></td></tr>");
  Response.Write("<tr><td><table>");
  Response.Write("<input type=radio name=B1_ID value='0'>根目录<br>");
               
  string Menu;
  Menu="A";
  // Menu defaults to "A", so subtrees are rendered unless the session holds another value.
  if(Session["LookBBS_NB"]!=null){Menu=Session["LookBBS_NB"].ToString();}

  string strSQL;  
  strSQL="select * from P_QZ_B1 where SubID=0 and B1_5='"+SqlString(B1_5)+"' order by B1_2";
  // Values other than "0" and "1" render no categories, leaving only the root option.
  switch (belrinia.SelSQL())
  	{
    case "0":
	D3_1_SQL(strSQL,Menu,B1_5);
	break;
    case "1":
	D3_1_MDB(strSQL,Menu,B1_5);
	break;
    }
  
 				Response.Write("<div><hr><input type=hidden name=B1_5 value='"+HtmlAttr(B1_5)+"'><input type=hidden name=ToB1_ID value='"+HtmlAttr(NB_ID)+"'><input type=submit value=' 移 动 '></div>");
 				Response.Write("</form>");
  Response.Write("<script>");
              Response.Write("function Ck2()");
              Response.Write("{");
              Response.Write("n=Reg.elements.length;S=0;Sel='';");
              Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='B1_ID'){if(Reg.elements[i].checked==true){Sel=Reg.elements[i].value;S++;}}}");
              Response.Write("if(S<1){alert('请选择分类！');return false;}");
			  // Ck2 blocks submission when nothing is chosen or when the target equals the
			  // category being moved.
			  Response.Write("if(Sel==Reg.ToB1_ID.value){alert('不能选择自已，请选择另一个分类！');return false;}");
              Response.Write("}");
              
			  // pxU and pxD, used by the arrows in each row, post through a form named RR with A
			  // set to D3_1_5 or D3_1_6.
			  Response.Write("function pxU(B1_ID)");
              Response.Write("{");
              Response.Write("document.RR.A.value='D3_1_5';document.RR.B1_ID.value=B1_ID;document.RR.submit();return;");
              Response.Write("}");
			  Response.Write("function pxD(B1_ID)");
              Response.Write("{");
              Response.Write("document.RR.A.value='D3_1_6';document.RR.B1_ID.value=B1_ID;document.RR.submit();return;");
              Response.Write("}");
			  
              Response.Write("</script>");             
              Response.Write("</table></td>");
     Response.Write("</TR>");
     Response.Write("</table>");
  }
  
        /// <summary>
        /// Adds a top-level category (SubID 0) after IsReg. B1_2 must be an integer, since SqlInt
        /// throws otherwise. B1_6 to B1_8 start empty, B1_9 gets the current time, and B1_10 to
        /// B1_13 start at 0.
        /// </summary>
        private void D3_1_1()
		{
		belrinia.IsReg(evvitor());
		  string strSQL;
	  string B1_1;
	  string B1_2;
	  string B1_3;
	  string B1_4;
	  string B1_5;
	  
      B1_1=belrinia.cfw("B1_1");
      B1_2=belrinia.cf("B1_2");
      B1_3=belrinia.cf("B1_3");
      B1_4=belrinia.cf("B1_4");
      B1_5=belrinia.cf("B1_5");
	  AdminNB(B1_5);
	  belrinia.Ref_NB(B1_5);

	  // An empty B1_5 aborts with an error message instead of inserting.
	  if(B1_5!="")
	  {
      // DateTime.Now is concatenated as text, so its format follows the server's current culture.
      strSQL="insert into P_QZ_B1(SubID,B1_1,B1_2,B1_3,B1_4,B1_5,B1_6,B1_7,B1_8,B1_9,B1_10,B1_11,B1_12,B1_13) values(0,'"+SqlString(B1_1)+"',"+SqlInt(B1_2)+",'"+SqlString(B1_3)+"','"+SqlString(B1_4)+"','"+SqlString(B1_5)+"','','','','"+DateTime.Now+"',0,0,0,0)";
      belrinia.WriteDB(strSQL);
	  
      belrinia.Ref_NB(B1_5);	
      belrinia.GoTo("TeldeLix.aspx?A=D3_1&B1_5="+B1_5+"");
	  }else{
      belrinia.GoTo("TeldeLix.aspx?A=D3_1&B1_5="+B1_5,"分类缺少变量，操作意外终止！");
	  }
	  }		
	  
		/// <summary>
		/// Dispatches the posted Sel action for a category; branches that render their own page
		/// call Response.End so the final redirect at the bottom does not run.
		/// </summary>
		private void D3_1_2()
		{
		belrinia.IsReg(evvitor());
  	  string strSQL;
	  string Sel;
	  string B1_ID;
	  string B1_5;
	  string K;
	  string LaN;
	  StringBuilder strWhere=new StringBuilder();
	  strWhere.Length=0;
	  int Line=0;
	  
      Sel=belrinia.cf("Sel");
      B1_ID=belrinia.cf("B1_ID");
      B1_5=belrinia.cf("B1_5");
	  AdminNB(B1_5);
	  switch(Sel)
      {
      case "Del":
	  B1_ID=SqlInt(B1_ID);
	  strSQL="select SubID from P_QZ_B1 where SubID="+B1_ID;
	  // Deletion proceeds only when CkDB returns "N" for the query on rows naming this category as
	  // parent; otherwise the user is redirected with a message that subcategories remain.
	  if(belrinia.CkDB(strSQL)=="N"){
	  // The parent id is read before the delete below, since the row is gone afterwards; records
	  // in P_QZ_B3 are then moved up to that parent.
	  strSQL="select SubID from P_QZ_B1 where B1_ID="+B1_ID+"";
	  K=belrinia.GetDB(strSQL,"SubID");
	  
	  strSQL="update P_QZ_B3 set B1_ID="+K+" where B1_ID="+B1_ID+"";
      belrinia.WriteDB(strSQL);
	  strSQL="delete from P_QZ_B1 where B1_ID="+B1_ID+"";
      belrinia.WriteDB(strSQL);
	  strSQL="delete from P_QZ_BT1 where B1_ID="+B1_ID+"";
      belrinia.WriteDB(strSQL);
      // Also removes the per-category script file bbs/js/dh<id>.js, then refreshes through Ref_NB
      // and Ref_NBT.
      belrinia.File_Del("bbs/js/dh"+B1_ID+".js");

	  belrinia.Ref_NB(B1_5);
	  belrinia.Ref_NBT(B1_ID);
	  }else{
      belrinia.GoTo("TeldeLix.aspx?A=D3_1&B1_5="+B1_5,"由于分类下面还存在子类，删除失败！");
	  }
	  break;
	  case "Edit":
	  D3_1_3(B1_ID,B1_5);
      Response.End();
	  break;
	  case "Sub":
	  D3_1_Sub(B1_ID,B1_5);
      Response.End();
	  break;
	  case "Move":
	  D3_1_Move(B1_ID,B1_5);
      Response.End();
	  break;
	  
      case "Lock":
      // Stores the id under LockBBS_NB until the UnLock action in D3_1_Look removes it.
      Session["LockBBS_NB"]=B1_ID;
      break;
      
	  // Counts and deletes P_QZ_B3 rows whose B1_ID matches none of the ids from GetB1_ID,
	  // reporting the count in the redirect message.
	  case "Lost":
	  strSQL="";
	  string [] Str=this.GetB1_ID().Split(',');
	  Line=Str.Length;
	  for(int i=0;i<Line;i++)
	   {
	  // The page's ID property serves as the loop's scratch value; empty entries, such as the one
	  // after a trailing comma, are skipped.
	  this.ID=Str[i].ToString();
  	  if(this.ID!="")
  	  {
      strWhere.Append("B1_ID<>"+this.ID+",");
      }
	  }
      // Example: ids "3,5," give "B1_ID<>3,B1_ID<>5,", which becomes "B1_ID<>3 and B1_ID<>5". The
      // count runs before the delete, so it reports the rows about to be removed.
      strSQL="select count(B6_ID) as c from P_QZ_B3 where "+strWhere.ToString().TrimEnd(',').Replace(",", " and ");
      LaN=belrinia.GetMaxDB(strSQL);

      strSQL="delete from P_QZ_B3 where "+strWhere.ToString().TrimEnd(',').Replace(",", " and ");
   
      belrinia.WriteDB(strSQL);
      belrinia.GoTo("TeldeLix.aspx?A=D3_1&B1_5="+B1_5,"收集到"+LaN+"条记录！");
      Response.End();
	  break;

      case "INT":
      // Recounts every P_QZ_B3 record in the category through IntBBS.
      strSQL="select B6_ID from P_QZ_B3 where B1_ID="+SqlInt(B1_ID);
      IntBBS(strSQL);
      belrinia.GoTo("TeldeLix.aspx?A=D3_1&B1_5="+B1_5,"这个分类已整理完毕！");
      Response.End();
      break;
      
      case "Tools":
      D3_1_ToolsNB(B1_ID,B1_5);
      Response.End();
      break;
      
      }
      // Del, Lock and unmatched actions fall through to this redirect back to the list.
      belrinia.GoTo("TeldeLix.aspx?A=D3_1&B1_5="+B1_5+"");
      }
  
		/// <summary>
		/// Entry point for the title links in each row, which pass B1_ID and B1_5 in the query
		/// string; reads them with ck and opens the tools view.
		/// </summary>
		private void D3_1_2_L()
	    {
  	  string B1_ID=belrinia.ck("B1_ID");
	  string B1_5=belrinia.ck("B1_5");
      D3_1_ToolsNB(B1_ID,B1_5);

	  }
	  
        /// <summary>
        /// Runs the recount on the backend chosen by SelSQL; the returned string is always empty.
        /// </summary>
        public string IntBBS(string strSQL)
        {
        string R="";
        switch (belrinia.SelSQL())
        {
        case "0":
        IntBBS_SQL(strSQL);
        break;
        case "1":
        IntBBS_MDB(strSQL);
        break;
        }
        return R;
        }

        /// <summary>
        /// For each B6_ID from strSQL, sums matching rows across tables P_QZ_B5_0 through
        /// P_QZ_B5_&lt;B5_TB&gt; inclusive and stores the total in B6_3_2.
        /// </summary>
        private void IntBBS_SQL(string strSQL)
        {
        string  B6_ID;
		int B5_TB = Get_B5_TB();
        int B6_3_2;

        SqlConnection myConnect=new SqlConnection(belrinia.MySQL());
		using(myConnect)
		{
        SqlCommand myCommand=new SqlCommand(strSQL);  
        myCommand.Connection=myConnect;
        myCommand.Connection.Open();       
        SqlDataReader dr=myCommand.ExecuteReader();

        while(dr.Read()) 
        {	
          B6_ID=dr["B6_ID"].ToString();
          B6_3_2=0;
          // Example: B5_TB 2 with counts 4, 0 and 3 in tables 0, 1 and 2 stores 7; the total
          // restarts at 0 for each record.
          for(int i=0;i<=B5_TB;i++)
          {
          strSQL="select count(B5_ID) as c from P_QZ_B5_"+i+" where B6_ID="+ B6_ID +"";
          B6_3_2= B6_3_2 + System.Convert.ToInt32(belrinia.GetMaxDB(strSQL));
          }
          // strSQL is reused for the per-record statements; the reader was already built from the
          // original query, so it is unaffected.
          strSQL="update P_QZ_B3 set B6_3_2="+B6_3_2+" where B6_ID="+ B6_ID +"";
          belrinia.WriteDB(strSQL);
        }
        
        myCommand.Connection.Close();       
        myConnect.Close(); 
		} 
        }      

	}
}

/*
 * Renders one page of a discussion topic's posts. D1_4A_1_SQL and D1_4A_1_MDB run the same paging
 * steps, one against SQL Server and one through OLE DB, reading rows of table P_QZ_B5_ plus the
 * B5_TB suffix for one B6_ID. Each selected row goes to D1_4A_1_Look, which fills a fresh copy of
 * the HTML template HTM1 by replacing marker comments with author profile data and the post body,
 * then writes it to the response. The row loop carries state across calls: an alternating style
 * number, the SubID "0" row's values and a Pass flag that is set for the last row of the page.
 * After the rows, each reader method writes a small form, calls RunPower and appends the pager
 * from pnx.PageEnd.
 */
using System;
using System.Text;
using System.Globalization;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace MelreLix
{
    public partial class MelreLix:System.Web.UI.Page
    {
        /// <summary>
        /// Reads the visible posts of topic B6_ID from SQL Server and renders one page of them.
        /// Paging comes from the request values NextPage, NextPage8 and PageEnd, read through
        /// pnx.ck.
        /// </summary>
        private void D1_4A_1_SQL(string TreeID,string B6_ID,string B5_TB,string HTM1,string MyPower,int MyAdminLev,string B15_Power,int MyU1_14,int MyU1_18)
        {
            double B6_IDNo;
            // B6_ID is concatenated into the SQL text below, so any value that does not parse as
            // an integer is replaced with "0" first. NumberStyles.Integer allows a sign and
            // surrounding whitespace. HrefTxt and the hidden form field use the checked value.
            if(!double.TryParse(B6_ID,NumberStyles.Integer,CultureInfo.InvariantCulture,out B6_IDNo))
            {
            B6_ID="0";
            }
            string HrefTxt="D1_4&T=" + TreeID + "&TD=" + B6_ID;
            string upx3;
            string ID=B6_ID;
            string ST=pnx.ck("ST");
            // Default page size, used when setting 9_13 is empty. A non-empty, non-numeric setting
            // makes Convert.ToInt32 throw.
            int MyTable=18;
            int RecordCount=0;
            int PageNo=0;
            int PageCount=0;
            upx3=pnx.GetSet("9_13");
            if(upx3!="")
            {
            MyTable=Convert.ToInt32(upx3);
            }//每页显示数量
            int I=1;
            int J=0;
            int N=1;
            // XinYong is the sum of settings 9_8, 9_9, 9_10 and 9_11, each with its own default
            // when empty. With all four empty it is 10+10+30+10 = 60. The total is passed
            // unchanged to every D1_4A_1_Look call.
            int XinYong=0;
            string B5_ID=null;
            string SubID=null;string U1_1=null;
            string B6_1=null;
            string B6_4=null;
            // The _ZZ values carry the SubID "0" row's fields to later rows. These initial values
            // are what rows receive when that row is not on the current page.
            string B6_5_ZZ="";string B6_5=null;
            string B6_6_ZZ="0";string B6_6=null;
            string B6_9="";string B6_10=null;
            string B6_11=null;string B6_12=null;
            string B6_13=null;string B6_14=null;
            string B6_15=null;string B6_16=null;
            string B6_17=null;string B6_19=null;
            string B6_20=null;string B6_21=null;
            string B6_22=null;string B6_23=null;
            string B6_24=null;string B6_25=null;
            string ColorNo="1";
            string LC2="";
            string U1_1_ZZ="";
            string B1_ID="";
            string upx1;
            string Pass="";
            string upx2;
            int EN;
            upx1=pnx.GetSet("9_8");
            if(upx1!="")
            {
            EN=Convert.ToInt32(upx1);
            }
            else
            {
            EN=10;
            }
            XinYong+=EN;
            upx1=pnx.GetSet("9_9");
            if(upx1!="")
            {
            EN=Convert.ToInt32(upx1);
            }
            else
            {
            EN=10;
            }
            XinYong+=EN;
            upx1=pnx.GetSet("9_10");
            if(upx1!="")
            {
            EN=Convert.ToInt32(upx1);
            }
            else
            {
            EN=30;
            }
            XinYong+=EN;
            upx1=pnx.GetSet("9_11");
            if(upx1!="")
            {
            EN=Convert.ToInt32(upx1);
            }
            else
            {
            EN=10;
            }
            XinYong+=EN;
            
            int iXX;
            int iEnd;
            int iStart;
            int iPageEnd;
            string NextPage;
            string NextPage8;
            string strSql;
            SqlConnection SQL_Conn;
            SqlCommand SQL_Comm;
            SqlDataReader SQL_Reader;
            
            // ST "9" selects only rows whose B6_7 is '0'. Any other ST selects rows whose B6_7 is
            // neither '5' nor '0', ordered by SubID then B5_ID. upx1 counts the same rows that
            // upx2 returns, so RecordCount matches what the reader can yield.
            if(ST=="9")
                {
                upx1="select count(B6_ID) as c from P_QZ_B5_"+B5_TB+" where B6_ID="+B6_ID+" and B6_7='0'";
                upx2=" * from P_QZ_B5_"+B5_TB+" where B6_ID="+B6_ID+" and B6_7='0'";
                }
                else
                {
                upx1="select count(B6_ID) as c from P_QZ_B5_"+B5_TB+" where B6_ID="+B6_ID+" and B6_7<>'5' and B6_7<>'0'";
                upx2=" * from P_QZ_B5_"+B5_TB+" where B6_ID="+B6_ID+" and B6_7<>'5' and B6_7<>'0' order by SubID,B5_ID";
                }
            RecordCount=Convert.ToInt32(pnx.GetSqlMax(upx1));
            NextPage=pnx.ck("NextPage");
            NextPage8=pnx.ck("NextPage8");
            // NextPage is a zero-based page number. NextPage8, when present, is one-based and
            // overrides it.
            if(NextPage!="")
            {
            PageNo=Convert.ToInt32(NextPage);
            }
            else
            {
            PageNo=0;
            }
            if(NextPage8!="")
            {
            PageNo=Convert.ToInt32(NextPage8)-1;
            }

            // A page past the end is pulled back to RecordCount/MyTable using integer division.
            // Example with MyTable 18 and RecordCount 40: a request for page 5 gives 90 >= 40, so
            // PageNo becomes 2.
            if(PageNo*MyTable>=RecordCount)
            {
            PageNo=RecordCount/MyTable;
            }

            // iPageEnd is the exclusive end row index and iStart the first row index. iEnd starts
            // as the rows left from iStart and is then capped at one page. Example with MyTable 18
            // and RecordCount 40: PageNo 1 gives iPageEnd 36, iStart 18 and iEnd 22 capped to 18,
            // so iPageEnd stays 36. PageNo 2 gives iStart 36, iEnd 4 and iPageEnd 40.
            if(PageNo>=0)
            {
            iPageEnd=(PageNo+1)*MyTable;
            }
            else
            {
            iPageEnd=MyTable;
            }
            iStart=iPageEnd-MyTable;
            iEnd=RecordCount-iStart;

            // Integer division, so 40 records at 18 per page gives 2.
            PageCount=RecordCount/MyTable;

            if(PageCount.ToString().IndexOf(".")>0)
            {
            PageCount+=1;
            }
            if(iEnd>MyTable)
            {
            iEnd=MyTable;
            }
            // After the cap, iEnd is always at most MyTable, so this always sets iPageEnd to
            // iStart plus the rows actually available.
            if(iEnd<=MyTable)
            {
            iPageEnd=iStart+iEnd;
            }
            // PageEnd "Y" jumps to the last rows. With RecordCount 40 and MyTable 18, iPageEnd
            // becomes 40, iStart 22, and PageNo becomes PageCount (2).
            if(pnx.ck("PageEnd")=="Y")
            {
            iPageEnd=RecordCount;
            iStart=iPageEnd-MyTable;
            PageNo=PageCount;
            }
            // With zero records iPageEnd would be 0. It is raised to 1 so the TOP clause asks for
            // at least one row; the loop below then finds no row to read.
            if(iPageEnd<1)
            {
            iPageEnd=1;
            }
            // TOP iPageEnd returns every row up to the end of the page. The rows before iStart are
            // read and discarded below rather than skipped by the query.
            strSql="select top "+iPageEnd.ToString()+upx2;

            SQL_Conn=new SqlConnection(pnx.MySQL());
            try
            {
            SQL_Comm=new SqlCommand(strSql);
            SQL_Comm.Connection=SQL_Conn;

            SQL_Comm.Connection.Open();
            SQL_Reader=SQL_Comm.ExecuteReader();
            // Advances past the rows of earlier pages. The result of Read is ignored here.
            for(iXX=0;iXX<iStart;iXX++)
            {
            SQL_Reader.Read();
            }
            // Each iteration renders one row if the reader still has one. When there are fewer
            // rows than expected, the remaining iterations do nothing.
            for(int iX=iStart;iX<iPageEnd;iX++)
            {
            if(SQL_Reader.Read())
            {
            if(I>2)
            {
            I=1;
            }
            ColorNo=I.ToString();
            U1_1=SQL_Reader["U1_1"].ToString();
            SubID=SQL_Reader["SubID"].ToString();
            B5_ID=SQL_Reader["B5_ID"].ToString();
            B6_1=SQL_Reader["B6_1"].ToString();
            B6_4=SQL_Reader["B6_4"].ToString();
            B6_5=SQL_Reader["B6_5"].ToString();
            B6_6=SQL_Reader["B6_6"].ToString();
            B6_10=SQL_Reader["B6_10"].ToString();
            B6_11=SQL_Reader["B6_11"].ToString();
            B6_12=SQL_Reader["B6_12"].ToString();
            B6_13=SQL_Reader["B6_13"].ToString();
            B6_14=SQL_Reader["B6_14"].ToString();
            B6_15=SQL_Reader["B6_15"].ToString();
            B6_16=SQL_Reader["B6_16"].ToString();
            B6_17=SQL_Reader["B6_17"].ToString();
            B6_19=SQL_Reader["B6_19"].ToString();
            B6_20=SQL_Reader["B6_20"].ToString();
            B6_21=SQL_Reader["B6_21"].ToString();
            B6_22=SQL_Reader["B6_22"].ToString();
            B6_23=SQL_Reader["B6_23"].ToString();
            B6_24=SQL_Reader["B6_24"].ToString();
            B6_25=SQL_Reader["B6_25"].ToString();
            // Only the SubID "0" row updates the _ZZ values, and every later row on the page
            // receives them alongside its own.
            if(SubID=="0")
            {
            B6_5_ZZ=B6_5;
            B6_6_ZZ=B6_6;
            U1_1_ZZ=U1_1;
            }
            // The floor label is iX+1 when iX > 0, and "0" for the topic's first row, which
            // D1_4A_1_Look renders as the opening-post label. TreeID fills D1_4A_1_Look's B1_ID
            // parameter, and LC2 and B1_ID (both empty here) fill B6_2 and B6_3. Pass is passed
            // before this iteration updates it.
            D1_4A_1_Look(HTM1,MyPower,MyAdminLev,B15_Power,MyU1_14,MyU1_18,TreeID,B5_TB,B5_ID,SubID,U1_1_ZZ,U1_1,B6_ID,B6_1,LC2,B1_ID,B6_4,B6_5_ZZ,B6_5,B6_6_ZZ,B6_6,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_19,B6_20,B6_21,B6_22,B6_23,B6_24,B6_25,ColorNo,(iX>0?iX+1:0).ToString(),XinYong,Pass);
            I+=1;
            N+=1;
            // Pass becomes "Y" one row early, so the page's last row is rendered with it. On a
            // full first page (MyTable 18, iPageEnd 18), N reaches 18 after the 17th row, J+1 = 19
            // > 18, and the 18th row gets END "Y". On the 4-row last page of 40 records (J =
            // 36+N), Pass is set after the 3rd row.
            J=PageNo*MyTable+N;
            if((J+1)>iPageEnd)
            {
            Pass="Y";
            }
            }
            }
            SQL_Comm.Connection.Close();
            SQL_Conn.Close();
            }
            finally
            {
            // Dispose in finally releases the connection even when the query or a row render
            // throws. The Close calls above run only on success.
            if(SQL_Conn!=null) SQL_Conn.Dispose();
            }
            // The form posts action D1_3_3 back to the page, with the tree id and the checked
            // B6_ID in hidden fields. RunPower is called between the opening and closing form
            // tags.
            Response.Write("<table width=100% cellspacing=0 >");
            Response.Write("<form name=Lg method=post action=MelreLix.aspx target=_self>");
            Response.Write("<input type=hidden name=A value='D1_3_3'><input type=hidden name=T value='"+TreeID+"'><input type=hidden name=B6_ID value='"+ID+"'>");
            RunPower(MyPower,MyAdminLev);
            Response.Write("</form>");
            Response.Write("</table>");
            // The pager receives RecordCount, the page size, PageCount and PageNo as adjusted
            // above, with HrefTxt as the base for its links.
            Response.Write(pnx.PageEnd(M1_1,"7",RecordCount,MyTable,PageCount,PageNo,HrefTxt));
        }
        /// <summary>
        /// Runs the same reading and paging steps as D1_4A_1_SQL, but through OLE DB. The
        /// connection string comes from pnx.MyMDB and the count from pnx.GetMdbMax.
        /// </summary>
        private void D1_4A_1_MDB(string TreeID,string B6_ID,string B5_TB,string HTM1,string MyPower,int MyAdminLev,string B15_Power,int MyU1_14,int MyU1_18)
        {
            double B6_IDNo;
            if(!double.TryParse(B6_ID,NumberStyles.Integer,CultureInfo.InvariantCulture,out B6_IDNo))
            {
            B6_ID="0";
            }
            string HrefTxt="D1_4&T=" + TreeID + "&TD=" + B6_ID;
            string upx3;
            string ID=B6_ID;
            string ST=pnx.ck("ST");
            int MyTable=18;
            int RecordCount=0;
            int PageNo=0;
            int PageCount=0;
            upx3=pnx.GetSet("9_13");
            if(upx3!="")
            {
            MyTable=Convert.ToInt32(upx3);
            }//每页显示数量
            int I=1;
            int J=0;
            int N=1;
            int XinYong=0;
            string B5_ID=null;
            string SubID=null;string U1_1=null;
            string B6_1=null;
            string B6_4=null;
            string B6_5_ZZ="";string B6_5=null;
            string B6_6_ZZ="0";string B6_6=null;
            string B6_9="";string B6_10=null;
            string B6_11=null;string B6_12=null;
            string B6_13=null;string B6_14=null;
            string B6_15=null;string B6_16=null;
            string B6_17=null;string B6_19=null;
            string B6_20=null;string B6_21=null;
            string B6_22=null;string B6_23=null;
            string B6_24=null;string B6_25=null;
            string ColorNo="1";
            string LC2="";
            string U1_1_ZZ="";
            string B1_ID="";
            string upx1;
            string Pass="";
            string upx2;
            int EN;
            upx1=pnx.GetSet("9_8");
            if(upx1!="")
            {
            EN=Convert.ToInt32(upx1);
            }
            else
            {
            EN=10;
            }
            XinYong+=EN;
            upx1=pnx.GetSet("9_9");
            if(upx1!="")
            {
            EN=Convert.ToInt32(upx1);
            }
            else
            {
            EN=10;
            }
            XinYong+=EN;
            upx1=pnx.GetSet("9_10");
            if(upx1!="")
            {
            EN=Convert.ToInt32(upx1);
            }
            else
            {
            EN=30;
            }
            XinYong+=EN;
            upx1=pnx.GetSet("9_11");
            if(upx1!="")
            {
            EN=Convert.ToInt32(upx1);
            }
            else
            {
            EN=10;
            }
            XinYong+=EN;
            
            int iXX;
            int iEnd;
            int iStart;
            int iPageEnd;
            string NextPage;
            string NextPage8;
            string strSql;
            OleDbConnection MDB_Conn;
            OleDbCommand MDB_Comm;
            OleDbDataReader MDB_Reader;
            
            if(ST=="9")
                {
                upx1="select count(B6_ID) as c from P_QZ_B5_"+B5_TB+" where B6_ID="+B6_ID+" and B6_7='0'";
                // Unlike the SQL Server version, the ST "9" query here is ordered by SubID then
                // B6_ID.
                upx2=" * from P_QZ_B5_"+B5_TB+" where B6_ID="+B6_ID+" and B6_7='0' order by SubID,B6_ID";
                }
                else
                {
                upx1="select count(B6_ID) as c from P_QZ_B5_"+B5_TB+" where B6_ID="+B6_ID+" and B6_7<>'5' and B6_7<>'0'";
                upx2=" * from P_QZ_B5_"+B5_TB+" where B6_ID="+B6_ID+" and B6_7<>'5' and B6_7<>'0' order by SubID,B5_ID";
                }
            // From here on, the paging arithmetic matches D1_4A_1_SQL; the worked numbers there
            // apply unchanged.
            RecordCount=Convert.ToInt32(pnx.GetMdbMax(upx1));
            NextPage=pnx.ck("NextPage");
            NextPage8=pnx.ck("NextPage8");
            if(NextPage!="")
            {
            PageNo=Convert.ToInt32(NextPage);
            }
            else
            {
            PageNo=0;
            }
            if(NextPage8!="")
            {
            PageNo=Convert.ToInt32(NextPage8)-1;
            }

            if(PageNo*MyTable>=RecordCount)
            {
            PageNo=RecordCount/MyTable;
            }

            if(PageNo>=0)
            {
            iPageEnd=(PageNo+1)*MyTable;
            }
            else
            {
            iPageEnd=MyTable;
            }
            iStart=iPageEnd-MyTable;
            iEnd=RecordCount-iStart;

            PageCount=RecordCount/MyTable;

            if(PageCount.ToString().IndexOf(".")>0)
            {
            PageCount+=1;
            }
            if(iEnd>MyTable)
            {
            iEnd=MyTable;
            }
            if(iEnd<=MyTable)
            {
            iPageEnd=iStart+iEnd;
            }
            if(pnx.ck("PageEnd")=="Y")
            {
            iPageEnd=RecordCount;
            iStart=iPageEnd-MyTable;
            PageNo=PageCount;
            }
            if(iPageEnd<1)
            {
            iPageEnd=1;
            }
            strSql="select top "+iPageEnd.ToString()+upx2;

            MDB_Conn=new OleDbConnection(pnx.MyMDB());
            try
            {
            MDB_Comm=new OleDbCommand(strSql);
            MDB_Comm.Connection=MDB_Conn;

            MDB_Comm.Connection.Open();
            MDB_Reader=MDB_Comm.ExecuteReader();
            // Rows before iStart are read and dropped, as in the SQL Server version.
            for(iXX=0;iXX<iStart;iXX++)
            {
            MDB_Reader.Read();
            }
            for(int iX=iStart;iX<iPageEnd;iX++)
            {
            if(MDB_Reader.Read())
            {
            if(I>2)
            {
            I=1;
            }
            ColorNo=I.ToString();
            U1_1=MDB_Reader["U1_1"].ToString();
            SubID=MDB_Reader["SubID"].ToString();
            B5_ID=MDB_Reader["B5_ID"].ToString();
            B6_1=MDB_Reader["B6_1"].ToString();
            B6_4=MDB_Reader["B6_4"].ToString();
            B6_5=MDB_Reader["B6_5"].ToString();
            B6_6=MDB_Reader["B6_6"].ToString();
            B6_10=MDB_Reader["B6_10"].ToString();
            B6_11=MDB_Reader["B6_11"].ToString();
            B6_12=MDB_Reader["B6_12"].ToString();
            B6_13=MDB_Reader["B6_13"].ToString();
            B6_14=MDB_Reader["B6_14"].ToString();
            B6_15=MDB_Reader["B6_15"].ToString();
            B6_16=MDB_Reader["B6_16"].ToString();
            B6_17=MDB_Reader["B6_17"].ToString();
            B6_19=MDB_Reader["B6_19"].ToString();
            B6_20=MDB_Reader["B6_20"].ToString();
            B6_21=MDB_Reader["B6_21"].ToString();
            B6_22=MDB_Reader["B6_22"].ToString();
            B6_23=MDB_Reader["B6_23"].ToString();
            B6_24=MDB_Reader["B6_24"].ToString();
            B6_25=MDB_Reader["B6_25"].ToString();
            if(SubID=="0")
            {
            B6_5_ZZ=B6_5;
            B6_6_ZZ=B6_6;
            U1_1_ZZ=U1_1;
            }
            // The arguments match the SQL Server call, including the "0" label for the first row
            // and Pass from the previous iteration.
            D1_4A_1_Look(HTM1,MyPower,MyAdminLev,B15_Power,MyU1_14,MyU1_18,TreeID,B5_TB,B5_ID,SubID,U1_1_ZZ,U1_1,B6_ID,B6_1,LC2,B1_ID,B6_4,B6_5_ZZ,B6_5,B6_6_ZZ,B6_6,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_19,B6_20,B6_21,B6_22,B6_23,B6_24,B6_25,ColorNo,(iX>0?iX+1:0).ToString(),XinYong,Pass);
            I+=1;
            N+=1;
            J=PageNo*MyTable+N;
            if((J+1)>iPageEnd)
            {
            Pass="Y";
            }
            }
            }
            MDB_Comm.Connection.Close();
            MDB_Conn.Close();
            }
            finally
            {
            // Disposal in finally releases the OLE DB connection on both success and failure.
            if(MDB_Conn!=null) MDB_Conn.Dispose();
            }
            Response.Write("<table width=100% cellspacing=0 >");
            Response.Write("<form name=Lg method=post action=MelreLix.aspx target=_self>");
            Response.Write("<input type=hidden name=A value='D1_3_3'><input type=hidden name=T value='"+TreeID+"'><input type=hidden name=B6_ID value='"+ID+"'>");
            RunPower(MyPower,MyAdminLev);
            Response.Write("</form>");
            Response.Write("</table>");
            Response.Write(pnx.PageEnd(M1_1,"7",RecordCount,MyTable,PageCount,PageNo,HrefTxt));
        }
        /// <summary>
        /// Renders one post. HTM1 is copied into a new builder, so the caller's template is reused
        /// unchanged for every row. Its marker comments are then replaced with author and post data
        /// and the result is written. HTM5 collects notices about the post and HTM6 the body; both
        /// are inserted near the end.
        /// </summary>
        private void D1_4A_1_Look(string HTM1,string MyPower,int MyAdminLev,string B15_Power,int MyU1_14,int MyU1_18,string B1_ID,string B5_TB,string B5_ID,string SubID,string U1_1_ZZ,string U1_1,string B6_ID,string B6_1,string B6_2,string B6_3,string B6_4,string B6_5_ZZ,string B6_5,string B6_6_ZZ,string B6_6,string B6_9,string B6_10,string B6_11,string B6_12,string B6_13,string B6_14,string B6_15,string B6_16,string B6_17,string B6_19,string B6_20,string B6_21,string B6_22,string B6_23,string B6_24,string B6_25,string ColorNo,string LC,int XinYong,string END)
        {
        string upx1;
        string VIP;string txtVIP;
        txtVIP="";
        VIP=pnx.GetSet("10_4_1");
        // txtVIP gets the VIP badge when pnx.IsIN reports that U1_1 is in setting 10_4_1.
        if(pnx.IsIN(U1_1,VIP)=="Y")
        {
        txtVIP="<b><font color=#dd0000>贵宾</font></b>";
        }
        string LookOK="N";
        string M82;string StrTemp;
        string B6_16N;
        M82="";StrTemp="";B6_16N="";
        B6_16N=B6_16;
        // Users without MyPower "Y" and with an admin level below 1 see the IP from B6_16 only
        // after pnx.User_IP2 transforms it. Others see it as stored.
        if(MyPower!="Y" && MyAdminLev<1)
        {
        B6_16N=pnx.User_IP2(B6_16N);
        }

        StringBuilder HTM4=new StringBuilder();
        StringBuilder HTM5=new StringBuilder();
        StringBuilder HTM6=new StringBuilder();
        HTM4.Append(HTM1);
        // Each profile field is a separate pnx.User_Read call for U1_1.
        string U1_9=pnx.User_Read(U1_1,"U1_9");
        string U1_10=pnx.User_Read(U1_1,"U1_10");
        string U1_11=pnx.User_Read(U1_1,"U1_11");
        string U1_11ubb=pnx.User_U1_11ubb(U1_1);
        string U1_14;string U1_15;string U1_16;string U1_17;string U1_18;string U1_19;string U1_20;string U1_21;
        string U1_22;string U1_24;string U1_26;string U1_34;
        U1_14=pnx.User_Read(U1_1,"U1_14");
        U1_15=pnx.User_Read(U1_1,"U1_15");
        U1_16=pnx.User_Read(U1_1,"U1_16");
            U1_17=pnx.User_Read(U1_1,"U1_17");
        U1_18=pnx.User_Read(U1_1,"U1_18");
        U1_19=pnx.User_Read(U1_1,"U1_19");
        U1_20=pnx.User_Read(U1_1,"U1_20");
        U1_21=pnx.User_Read(U1_1,"U1_21");
        U1_22=pnx.User_Read(U1_1,"U1_22");
            U1_24=pnx.User_Read(U1_1,"U1_24");
        U1_26=pnx.User_Read(U1_1,"U1_26");
        U1_34=pnx.User_Read(U1_1,"U1_34");

        upx1="";
        // The icon depends on whether pnx.User_OL_CK reports the author online and on U1_9. "1"
        // and "2" pick the male and female images in their online or offline form; any other value
        // leaves the icon marker empty.
        if(pnx.User_OL_CK(U1_1)=="Y")
        {
        switch(U1_9)
        {
        case "1":
        upx1="<img src=bbs/img/Male.gif width=23 align=absmiddle alt='该用户在线，是个帅哥哟！'>";
        break;
        case "2":
        upx1="<img src=bbs/img/FeMale.gif width=23 align=absmiddle alt='该用户在线，是个美女哟！'>";
        break;
        default:
        break;
        }
        }
        else
        {
        switch(U1_9)
        {
        case "1":
        upx1="<img src=bbs/img/ofMale.gif width=23 align=absmiddle alt='该用户离线，是个帅哥哟！'>";
        break;
        case "2":
        upx1="<img src=bbs/img/ofFeMale.gif width=23 align=absmiddle alt='该用户离线，是个美女哟！'>";
        break;
        default:
        break;
        }
        }
        HTM4.Replace("<!--在线图标-->",upx1);
        // An empty author is shown with the guest label. This happens after the profile lookups
        // above, which used the empty name, and before the delete check and User_Lev call below,
        // which use the label.
        if(U1_1=="")
        {
        U1_1="游客";
        }
        string LC1;
        string LC2;
        // LC "0" marks the topic's first row. Otherwise LC1 is the number in red with the floor
        // suffix, and LC2 the plain form.
        if(LC=="0")
        {
        LC1="楼主";
        LC2="楼主";
        }
        else
        {
        LC1="<font color=red>"+LC+"</font>楼";
        LC2=LC+"楼";
        }
        HTM4.Replace("<!--楼层编号2-->",LC2);
        HTM4.Replace("<!--楼层编号-->",LC1);

        upx1="";
        // The income total is shown only when B6_12 is not "0".
        if(B6_12!="0")
        {
        upx1="<b><font color=#008800>收入累计："+"<font color=red>"+B6_12+"</font></font></b>";
        }
        HTM4.Replace("<!--收入累计-->",upx1);
        upx1="";
        if(B6_11=="Y")
        {
        upx1="<span style=font-size:24;color:#f00;font-weight:900>&copy;</span>";
        }
        HTM4.Replace("<!--版权盾标记-->",upx1);
        // A non-empty B6_22 is shown as the list of users the author allowed to read the post, and
        // is also passed to LookTxt.
        if(B6_22!="")
        {
        HTM5.Append("<table width=100% cellspacing=1 cellpadding=2 bgcolor=#cccccc><tr align=center height=30 bgcolor=#f0f0f0><td><b>作者指定以下名单中的用户才能阅读</b></td></tr><tr bgcolor=#fdfdfd><td><b>").Append(B6_22).Append("</b></td></tr></table>");
        }
        if(B6_20=="1")
        {
        HTM5.Append(pnx.SJ(B5_ID,"2"));
        }
        // For ordinary users, a non-empty result from User_U8_CK with "H1" for the author adds a
        // notice to the body and clears B6_15, so the protected-content path below stores an empty
        // string. M82 is then cleared so LookTxt starts from empty.
        if(MyPower!="Y" && MyAdminLev<1)
        {
        M82=pnx.User_U8_CK(U1_1,"H1");
        if(M82!="")
        {
        HTM6.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>* * * "+M82+" * * *</center>");
        B6_15="";
        }
        M82="";
        }
        // LookTxt sets LookOK and M82 through ref. Only LookOK "Y" lets the image, code box and
        // text into the body, while M82 is appended in either case.
        LookTxt(MyPower,MyAdminLev,B15_Power,MyU1_14,MyU1_18,U1_1_ZZ,U1_1,B1_ID,SubID,B6_ID,B5_ID,B5_TB,B6_5_ZZ,B6_5,B6_6_ZZ,B6_6,B6_19,B6_22,ref LookOK,ref M82);
        if(LookOK=="Y")
        {
        // A non-empty B6_4 adds the output of LookTP ahead of the message.
        if(B6_4!="")
        {
        StrTemp=LookTP(B6_4,B6_21,B6_25,B5_ID,B6_ID);
        HTM6.Append(StrTemp);
        }
        HTM6.Append(M82);
        // B6_23 is placed in a textarea with a button that calls the page's runCode script.
        if(B6_23!="")
        {
        StrTemp="<div class=TxtCode>";
        StrTemp+="<textarea class=LookCode cols=80 rows=12>"+B6_23+"</textarea><br>";
        StrTemp+="<input type=button value=运行代码 onclick=runCode()  class=LookCodeButton> [ Ctrl+A 全部选择 提示：运行前检察代码的安全性！]";
        StrTemp+="</div><br>";
        HTM6.Append(StrTemp);
        }
        // For B6_11 "Y" the body is not written inline. An empty div with copying and the context
        // menu blocked is emitted, B6_15 is stored in Session under BanQuan_ plus B5_ID, and a
        // NoCP call with that B5_ID is scheduled 1000 ms after the previous one through
        // TimeScript. Backslashes are escaped before quotes, so the added quote escapes are not
        // doubled inside the single-quoted script string.
        if(B6_11=="Y")
        {
        StrTemp="<div ID=BanQuanT_"+B5_ID+" oncontextmenu='return false' onselectstart='return false'></div>";
        StrTemp+="<script>TimeScript+=1000;setTimeout(\"NoCP('"+B5_ID+"')\",TimeScript)</script>";
        Session["BanQuan_"+B5_ID]=pnx.ubb3(B6_15.Replace(" ","&#32;")).Replace("\\","\\\\").Replace("'","\\'");
        HTM6.Append(StrTemp);
        }
        else
        {
        // Without that flag, B6_24 is used as the body directly.
        HTM6.Append(B6_24);
        }
        StrTemp="";
        }
        else
        {
        HTM6.Append(M82);
        }
        // END is the caller's Pass flag, so the BBS_End anchor lands in the last row of the page.
        if(END!="")
        {
        StrTemp="<a name=BBS_End></a>";
        HTM6.Append(StrTemp);
        }
        // Setting 10_7 "Y" selects the signature from pnx.User_U1_11ubb; otherwise the raw U1_11
        // is used.
        if(pnx.GetSet("10_7")=="Y")
        {
        upx1=U1_11ubb;
        }
        else
        {
        upx1=U1_11;
        }
        HTM4.Replace("<!--会员签名-->",upx1);
        // The has-signature marker becomes "Y" for any non-empty signature and stays empty
        // otherwise.
        if(upx1!="")
        {
        upx1="Y";
        }
        HTM4.Replace("<!--有无签名-->",upx1);
        // The delete icon is a confirmation link only for the post's author (LoginName equal to
        // U1_1), for MyPower "Y" or for an admin level above 0. Everyone else gets the image
        // without a link.
        if(LoginName==U1_1 || MyPower=="Y" || MyAdminLev>0)
        {
        upx1="<a href=javascript:IS('DelU(\""+B5_ID+"\")','确定要删除吗？') >"+"<img src=bbs/img/del.gif align=absmiddle alt='删除贴子'></a>"+"&nbsp;&nbsp;";
        }
        else
        {
        upx1="<img src=bbs/img/del.gif align=absmiddle alt='删除贴子'>"+"&nbsp;&nbsp;";
        }
        HTM4.Replace("<!--删除贴子-->",upx1);
        int W;int X;int Y;
        W=0;X=0;Y=0;
        // User_Lev returns the level W and fills X and Y through ref. X and Y fill the level-score
        // and next-level-score markers.
        W=pnx.User_Lev(U1_1,ref X,ref Y);
        HTM4.Replace("<!--CSS变换号-->",ColorNo);
        HTM4.Replace("<!--作者帐号-->",U1_1);
        HTM4.Replace("<!--作者身份-->",GetSF(U1_1,B1_ID));
        HTM4.Replace("<!--贵宾身份-->",txtVIP);
        HTM4.Replace("<!--作者头像-->",pnx.User_Face(U1_10,U1_20,U1_21,U1_22));
        // The level title is built from W and the B15_4 field of the B15 record read for U1_34.
        HTM4.Replace("<!--作者等级称号-->",pnx.User_LevTxt(W,pnx.B15_Read(U1_34,"B15_4")));
        HTM4.Replace("<!--作者等级分-->",X.ToString());
        HTM4.Replace("<!--升级级分-->",Y.ToString());
        HTM4.Replace("<!--作者等级-->",W.ToString());

        HTM4.Replace("<!--积分池-->",U1_15);
        HTM4.Replace("<!--组织帮派-->",pnx.B15_Read(U1_34,"B15_1"));
        HTM4.Replace("<!--总信誉值-->",U1_18);
        HTM4.Replace("<!--发贴数量-->",U1_14);
        HTM4.Replace("<!--被删贴数-->",U1_16);
        HTM4.Replace("<!--精华总数-->",U1_17);
        HTM4.Replace("<!--可用积分-->",U1_16);
        HTM4.Replace("<!--贴子编号-->",B5_ID);
        HTM4.Replace("<!--主题编号-->",B6_ID);
        HTM4.Replace("<!--贴子类型-->",GetTypeBBS2(B6_5,B6_6));

        HTM4.Replace("<!--主题标题-->",B6_14);
        HTM4.Replace("<!--发贴时间-->",B6_1);
        HTM4.Replace("<!--作者IP-->",B6_16N);

        HTM4.Replace("<!--网站名称-->",pnx.GetSet("0"));
        // The notices and body are inserted last. StringBuilder.Replace changes every occurrence
        // of a marker, not just the first.
        HTM4.Replace("<!--事件记录-->",HTM5.ToString());
        HTM4.Replace("<!--贴子内容-->",HTM6.ToString());
        HTM6.Length=0;
        // The filled template is written once per row, so posts appear in reader order.
        Response.Write(HTM4);
        }
    }
}

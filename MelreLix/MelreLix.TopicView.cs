/*
 * Renders a forum topic page and keeps a per-topic cache of row fields in Application state. D1_4
 * checks that the TD request value is an integer and passes it to D1_4A. D1_4A loads the topic
 * through B6_3_Read, which fills the cache from P_QZ_B3 on first access. It then raises the cached
 * hit count, splits a template on marker comments and writes the page with its scripts and forms.
 * Each cached topic lives under keys "B6_3_B6_ID_<id>_<field>", plus "_Ref" for the last touch
 * time and "_Up", where "N" means counts are waiting to be written back. The comma list
 * "B6_3_B6_ID" records the cached ids. B6_3_Clear writes pending counts back and evicts idle
 * entries, and B6_3_Del evicts one id at once.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI ;
using System.Web.UI.WebControls ;
using System.Web.UI.WebControls.WebParts ;
using System.Web.UI.HtmlControls ;
using System.Text;
using System.Text.RegularExpressions;
using AspxOS_Tools;
namespace MelreLix
{
    public partial class MelreLix : System.Web.UI.Page
    {
        /// <summary>
        /// Writes client functions that fill the hidden form SH, written later in D1_4A, and submit
        /// it. Each function puts its own code from 3 to 9 in SH.ST. MySend and MyBBS also put the
        /// login name in SH.Search, and the other fixed searches clear it. Search1 copies Search,
        /// Sel and TT from the visible form SH_1, but only after CkNum accepts TT.
        /// </summary>
        private void JsMenu(string LoginName)
        {
            Response.Write("<script>");
			Response.Write("function MySend()");
			Response.Write("{");
			Response.Write("SH.Search.value='"+LoginName +"';SH.ST.value='3';document.SH.submit();return;");
			Response.Write("}");
			Response.Write("function MyBBS()");
			Response.Write("{");
			Response.Write("SH.Search.value='"+LoginName+"';SH.ST.value='4';document.SH.submit();return;");
			Response.Write("}");
			Response.Write("function BBS3Day()");
			Response.Write("{");
			Response.Write("SH.Search.value='';SH.ST.value='5';document.SH.submit();return;");
			Response.Write("}");
			Response.Write("function BBS24Hour()");
			Response.Write("{");
			Response.Write("SH.Search.value='';SH.ST.value='6';document.SH.submit();return;");
			Response.Write("}");
			Response.Write("function BBS_Good()");
			Response.Write("{");
			Response.Write("SH.Search.value='';SH.ST.value='7';document.SH.submit();return;");
			Response.Write("}");
			Response.Write("function BBS_Best()");
			Response.Write("{");
			Response.Write("SH.Search.value='';SH.ST.value='8';document.SH.submit();return;");
			Response.Write("}");
			Response.Write("function GoDel()");
			Response.Write("{");
			Response.Write("SH.Search.value='';SH.ST.value='9';document.SH.submit();return;");
			Response.Write("}");
			Response.Write("function Search1()");
			Response.Write("{");
			// Returning false when CkNum rejects TT stops the submit and selects the field so the
			// user can correct it.
			Response.Write("if(CkNum(document.SH_1.TT.value,'时间')==0) {document.SH_1.TT.select(); return false;}");
			Response.Write("SH.Search.value=SH_1.Search.value;SH.ST.value=SH_1.Sel.value;SH.TT.value=SH_1.TT.value;document.SH.submit();return;");
			Response.Write("}");
			Response.Write("</script>");
        }
        /// <summary>
        /// Returns the canonical decimal form of an integer, or "0" for anything int.TryParse
        /// rejects: null, non-numeric text or values outside Int32. For example, " 42" gives "42"
        /// and "12abc" gives "0". Only digits and an optional minus sign can therefore reach the
        /// SQL strings this result is joined into.
        /// </summary>
        private static string ToSqlId(string value)
        {
            int id;
            if (int.TryParse(value, out id))
            {
                return id.ToString();
            }
            return "0";
        }
        private static string JsString(string value)
        {
            if (value == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c < 0x20 || c == '\u2028' || c == '\u2029')
                {
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Fills the cache for one topic only when its "_Ref" key is missing, so "_Ref" serves as
        /// the marker that the entry exists. Other fields are not checked.
        /// </summary>
        private void B6_3_Read(string BBS_ID)
        {
            string strSql, AT1,AT2,AT3,AT4;


            StringBuilder sb = new StringBuilder();
            AT1 =  "B6_3_B6_ID_"+BBS_ID ;
            AT2 = AT1 + "_Ref";
            AT3 = AT1 + "_Up";

            if (Application[AT2] == null)
            {
                // The array has 20 slots, but only the first 19 are filled from the column list
                // and stored. Every slot starts empty so that any unfilled value is "" and not
                // null.
                string[] MyB15 = new string[20];
                int i = 0;
                for (i = 0; i < 20; i++)
                {
                    MyB15[i] = "";
                }
                // ToSqlId turns a non-numeric id into 0 before it goes into the query.
                strSql = "select * from P_QZ_B3 where B6_ID=" + ToSqlId(BBS_ID);
                // The key names stored below follow the order of this column list, so list
                // position N is paired with MyB15[N].
                pnx.GetDB2(strSql, "B5_TB,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18", ref MyB15);
                // Slots 6, 7 and 17 are the fields the ref overload parses with Convert.ToInt32.
                // An empty value there would throw, so it is stored as "0".
                if (MyB15[6].ToString() == "")
                {
                    MyB15[6] = "0";
                }
                if (MyB15[7].ToString() == "")
                {
                    MyB15[7] = "0";
                }
                if (MyB15[17].ToString() == "")
                {
                    MyB15[17] = "0";
                }
                Application.Lock();
                Application[AT1+"_B5_TB"] = MyB15[0];
                Application[AT1+"_B1_ID"] = MyB15[1];
                Application[AT1+"_U1_1"] = MyB15[2];
                Application[AT1+"_U1_1_2"] = MyB15[3];
                Application[AT1+"_B6_1"] = MyB15[4];
                Application[AT1+"_B6_2"] = MyB15[5];
                Application[AT1+"_B6_3"] = MyB15[6];
                Application[AT1+"_B6_3_2"] = MyB15[7];
                Application[AT1+"_B6_4"] = MyB15[8];
                Application[AT1+"_B6_5"] = MyB15[9];
                Application[AT1+"_B6_6"] = MyB15[10];
                Application[AT1+"_B6_7"] = MyB15[11];
                Application[AT1+"_B6_8"] = MyB15[12];
                Application[AT1+"_B6_9"] = MyB15[13];
                Application[AT1+"_B6_10"] = MyB15[14];
                Application[AT1+"_B6_13"] = MyB15[15];
                Application[AT1+"_B6_14"] = MyB15[16];
                Application[AT1+"_B6_17"] = MyB15[17];
                Application[AT1+"_B6_18"] = MyB15[18];
                // A new entry starts with its idle clock at now and "_Up" set to "Y", meaning
                // nothing is waiting to be written.
                Application[AT2] = DateTime.Now;
                Application[AT3] = "Y";
                // Puts the id at the front of the list. For example, "7,3" with id 5 becomes
                // "5,7,3". An empty list gives "5,", and the TrimEnd turns that into "5".
                sb.Append(BBS_ID).Append(",").Append(Application["B6_3_B6_ID"]);
                Application["B6_3_B6_ID"] = sb.ToString().TrimEnd(',');
                Application.UnLock();
                sb.Length = 0;
            }
        }
        /// <summary>
        /// Goes through every id in the list. Counts marked "N" are written to P_QZ_B3 first.
        /// Entries whose "_Ref" is more than 120 whole minutes old are then removed, and the list
        /// is rebuilt from the survivors.
        /// </summary>
        private void B6_3_Clear()
        {
            string strSql, AT, AT1, AT2, AT3, AT4,AT5;
            StringBuilder sb = new StringBuilder();
            sb.Append(Application["B6_3_B6_ID"]);
            //本次运行时间
            DateTime AT7 = DateTime.Now;
            //1天前
            DateTime AT8 = AT7.AddDays(-1);
            DateTime AT9;
			//分段读ID
			string tstTemp = sb.ToString();
			string[] AT6;
			// Splitting an empty list gives one empty string, which the AT != "" check skips.
			AT6 = tstTemp.Split(',');
            sb.Length = 0;
            for (int i = 0; i < AT6.Length; i++)
            {
                AT = AT6[i].ToString();
                if (AT != "")
                {
                    //缓冲名称前缀
                    AT1 = "B6_3_B6_ID_" + AT;
                    //上次更新时间
                    AT2 = AT1 + "_Ref";
                    //是否需要更新访问次数
                    AT3 = AT1 + "_Up";

                    // With no "_Ref", the last touch defaults to one day ago, so int1 is about
                    // 1440 and the entry counts as idle.
                    AT9 = AT8;
                    AT5 = "Y";
                    if (Application[AT2] != null)
                    {
                        AT9 = Convert.ToDateTime(Application[AT2].ToString());
                    }
                    if (Application[AT3] != null)
                    {
                        AT5 = Application[AT3].ToString();
                    }
                    // The minutes are cut to a whole number. With "_Ref" at 10:00, a run at 12:01
                    // gives 121 and evicts the entry, while a run at 11:59 gives 119 and keeps it.
                    int int1 = (int)(AT7 - AT9).TotalMinutes;
                    // int1 is worked out before this write-back. The B6_3_Read calls and the reset
                    // of "_Ref" inside it do not save an idle entry, so pending counts are saved
                    // and the entry is still evicted in the same pass.
                    if (AT5 == "N")
                    {
                        AT5 = "Y";
                        //保存到数据库
                        strSql = "update P_QZ_B3 set B6_3=" + B6_3_Read(AT, "B6_3") + ",B6_3_2=" + B6_3_Read(AT, "B6_3_2") + " where B6_ID=" + ToSqlId(AT);
                        pnx.WriteDB(strSql);
                        //重置更新时间
                        Application[AT2] = AT7;
                        Application[AT3] = "Y";
                    }

                    //检测:如果贴子暂停时间过长,清空缓冲
                    if (int1 > 120 && AT5 == "Y")
                    {
                        Application.Lock();
                        //删除对象
                        Application.Remove(AT1 + "_B5_TB");
                        Application.Remove(AT1 + "_B1_ID");
                        Application.Remove(AT1 + "_U1_1");
                        Application.Remove(AT1 + "_U1_1_2");
                        Application.Remove(AT1 + "_B6_1");
                        Application.Remove(AT1 + "_B6_2");
                        Application.Remove(AT1 + "_B6_3");
                        Application.Remove(AT1 + "_B6_3_2");
                        Application.Remove(AT1 + "_B6_4");
                        Application.Remove(AT1 + "_B6_5");
                        Application.Remove(AT1 + "_B6_6");
                        Application.Remove(AT1 + "_B6_7");
                        Application.Remove(AT1 + "_B6_8");
                        Application.Remove(AT1 + "_B6_9");
                        Application.Remove(AT1 + "_B6_10");
                        Application.Remove(AT1 + "_B6_13");
                        Application.Remove(AT1 + "_B6_14");
                        Application.Remove(AT1 + "_B6_17");
                        Application.Remove(AT1 + "_B6_18");

                        Application.Remove(AT2);
                        Application.Remove(AT3);
                        Application.UnLock();
                    }
                    else
                    {
                        // Kept ids are collected with a trailing comma, which is removed when the
                        // list is saved.
                        sb.Append(AT).Append(",");
                    }
                }
            }
            // The list is replaced as a whole, so any id that was evicted disappears from it.
            Application.Lock();
            Application["B6_3_B6_ID"] = sb.ToString().TrimEnd(',');
            Application.UnLock();
        }
        /// <summary>
        /// Takes one id off the list and removes all of its cache keys right away, without checking
        /// idle time. Unlike B6_3_Clear, it does not write pending counts to P_QZ_B3 first.
        /// </summary>
        private void B6_3_Del(string BBS_ID)
        {
            //缓冲名称前缀
            string AT1 = "B6_3_B6_ID_" + BBS_ID;
            //上次更新时间
            string AT2 = AT1 + "_Ref";
            //是否需要更新访问次数
            string AT3 = AT1 + "_Up";
            string AT;
            StringBuilder sb = new StringBuilder();
            sb.Append(Application["B6_3_B6_ID"]);
			//分段读ID
			string tstTemp = sb.ToString();
			string[] AT4;
			AT4 = tstTemp.Split(',');
            sb.Length = 0;
            for (int i = 0; i < AT4.Length; i++)
            {
                AT = AT4[i].ToString();
                // The match is an exact string comparison, so the id must be in the same canonical
                // form used when it was added.
                if (AT != BBS_ID)
                {
                    sb.Append(AT).Append(",");
                }
            }
            Application.Lock();
            Application["B6_3_B6_ID"] = sb.ToString().TrimEnd(',');

            //删除对象
            Application.Remove(AT1 + "_B5_TB");
            Application.Remove(AT1 + "_B1_ID");
            Application.Remove(AT1 + "_U1_1");
            Application.Remove(AT1 + "_U1_1_2");
            Application.Remove(AT1 + "_B6_1");
            Application.Remove(AT1 + "_B6_2");
            Application.Remove(AT1 + "_B6_3");
            Application.Remove(AT1 + "_B6_3_2");
            Application.Remove(AT1 + "_B6_4");
            Application.Remove(AT1 + "_B6_5");
            Application.Remove(AT1 + "_B6_6");
            Application.Remove(AT1 + "_B6_7");
            Application.Remove(AT1 + "_B6_8");
            Application.Remove(AT1 + "_B6_9");
            Application.Remove(AT1 + "_B6_10");
            Application.Remove(AT1 + "_B6_13");
            Application.Remove(AT1 + "_B6_14");
            Application.Remove(AT1 + "_B6_17");
            Application.Remove(AT1 + "_B6_18");

            Application.Remove(AT2);
            Application.Remove(AT3);
            Application.UnLock();
        }
        /// <summary>
        /// Moves the entry's last touch to now, which restarts the 120-minute idle count that
        /// B6_3_Clear checks. It does not load the entry if it is missing.
        /// </summary>
        private void B6_3_Ref(string BBS_ID)
        {
            //缓冲名称前缀
            string AT1 = "B6_3_B6_ID_" + BBS_ID;
            //上次更新时间
            string AT2 = AT1 + "_Ref";
            Application.Lock();
            Application[AT2] = DateTime.Now;
            Application.UnLock();
        }
        /// <summary>
        /// Makes sure the topic is cached, then copies every field out through the ref parameters.
        /// The three count fields are parsed as integers. Callers treat an empty B5_TB as meaning
        /// there is no such topic.
        /// </summary>
        private void B6_3_Read(string BBS_ID, ref string B5_TB, ref string B1_ID, ref string U1_1, ref string U1_1_2, ref string B6_1, ref string B6_2, ref int B6_3, ref int B6_3_2, ref string B6_4, ref string B6_5, ref string B6_6, ref string B6_7, ref string B6_8, ref string B6_9, ref string B6_10, ref string B6_13, ref string B6_14, ref int B6_17, ref string B6_18)
        {
            B6_3_Read(BBS_ID);
            string AT = "B6_3_B6_ID_" + BBS_ID;
            B5_TB = Application[AT + "_B5_TB"].ToString();
            B1_ID = Application[AT + "_B1_ID"].ToString();
            U1_1 = Application[AT + "_U1_1"].ToString();
            U1_1_2 = Application[AT + "_U1_1_2"].ToString();
            B6_1 = Application[AT + "_B6_1"].ToString();
            B6_2 = Application[AT + "_B6_2"].ToString();
            B6_3 = Convert.ToInt32(Application[AT + "_B6_3"].ToString());
            B6_3_2 = Convert.ToInt32(Application[AT + "_B6_3_2"].ToString());
            B6_4 = Application[AT + "_B6_4"].ToString();
            B6_5 = Application[AT + "_B6_5"].ToString();
            B6_6 = Application[AT + "_B6_6"].ToString();
            B6_7 = Application[AT + "_B6_7"].ToString();
            B6_8 = Application[AT + "_B6_8"].ToString();
            B6_9 = Application[AT + "_B6_9"].ToString();
            B6_10 = Application[AT + "_B6_10"].ToString();
            B6_13 = Application[AT + "_B6_13"].ToString();
            B6_14 = Application[AT + "_B6_14"].ToString();
            B6_17 = Convert.ToInt32(Application[AT + "_B6_17"].ToString());
            B6_18 = Application[AT + "_B6_18"].ToString();
        }
        /// <summary>
        /// Loads the entry if needed, then sets one field, which is named by its suffix such as
        /// "B6_3". It also sets "_Up" to YN and refreshes "_Ref". Passing "N" marks the counts so
        /// that B6_3_Clear writes them to the database.
        /// </summary>
        private void B6_3_Up(string BBS_ID, string B6, string T, string YN)
        {
            B6_3_Read(BBS_ID);
            string AT = "B6_3_B6_ID_" + BBS_ID;
            Application.Lock();
            Application[AT + "_" + B6] = T;
            Application[AT + "_Up"] = YN;
            Application[AT + "_Ref"] = DateTime.Now;
            Application.UnLock();
        }
        /// <summary>
        /// Returns one cached field as a string. StringBuilder.Append of a null object adds
        /// nothing, so an unknown field name returns "". Each read also counts as a touch and
        /// refreshes "_Ref".
        /// </summary>
        private string B6_3_Read(string BBS_ID, string B6)
        {
            B6_3_Read(BBS_ID);
            string AT = "B6_3_B6_ID_" + BBS_ID;
            StringBuilder sb = new StringBuilder();
            sb.Append(Application[AT + "_" + B6]);
            Application.Lock();
            Application[AT + "_Ref"] = DateTime.Now;
            Application.UnLock();

            return sb.ToString();
        }
        /// <summary>
        /// The TD value is read through pnx.ck. Anything Convert.ToInt32 rejects, such as "abc",
        /// leaves BBS_ID empty, and the index page is shown instead.
        /// </summary>
        private void D1_4()
        {
            pnx.ck("TB");
            string BBS_ID = pnx.ck("TD");
            try
            {
                // Converting back to a string normalises the id, so "007" becomes "7". This way
                // every request for the same topic uses the same cache keys.
                BBS_ID = Convert.ToInt32(BBS_ID).ToString();
            }
            catch (Exception)
            {
                BBS_ID = "";
            }
            if (BBS_ID == "")
            {
                index();
                Response.End();
                return;
            }
           
            D1_4A(BBS_ID);
        }
        /// <summary>
        /// Splits a comma list of codes and returns "Y" as soon as pnx.B15_Power returns "Y" for
        /// the current user and any code. Otherwise it returns "N". An empty list still makes one
        /// check, with an empty code.
        /// </summary>
        private String B15(string A)
        {
            int x = 0;
            string y;
            y = "N";
            string[] MyUpdataTime=A.Split(',');
            for (int i = 0; i <= MyUpdataTime.Length - 1; i++)
            {
                if (pnx.B15_Power(LoginName, pnx.User_Read(LoginName, "U1_34"), MyUpdataTime[i].ToString()) == "Y")
                {
                    x = x + 1;
                    y = "Y";
                    return y;
                }
            }
            if (x > 0)
            {
                y = "Y";
            }
            return y;
        }
        /// <summary>
        /// Builds the whole topic page. It gathers topic, board, user and online data, fills the
        /// marker comments in the board template, and writes the page in this order: head, topic
        /// body, posting form, rules area, then trailing scripts.
        /// </summary>
        private void D1_4A(string BBS_ID)
        {
            string B5_TB = "";
            string B1_ID = "";
            string U1_1 = "";
            string U1_1_2 = "";
            string B6_1 = "";
            string B6_2 = "";
            int B6_3 = 0;
            int B6_3_2 = 0;
            string B6_4 = "";
            string B6_5 = "";
            string B6_6 = "";
            string B6_7 = "";
            string B6_8 = "";
            string B6_9 = "";
            string B6_10 = "";
            string B6_13 = "";
            string B6_14 = "";
            int B6_17 = 0;
            string B6_18 = "";
            B6_3_Read(BBS_ID, ref B5_TB, ref B1_ID, ref U1_1, ref U1_1_2, ref B6_1, ref B6_2, ref B6_3, ref B6_3_2, ref B6_4, ref B6_5, ref B6_6, ref B6_7, ref B6_8, ref B6_9, ref B6_10, ref B6_13, ref B6_14, ref B6_17, ref B6_18);
            // An empty B5_TB means no topic was loaded, so the index page is shown and the
            // response ends.
            if (B5_TB == "")
            {
                index();
                Response.End();
            }
            string TreeName = pnx.NB_Get(M1_1, B1_ID, "B1_1");

            //取得操作权限
            string V7;
            // V7 is "Y" if the user holds any of the listed codes. It is passed on to D1_4A_1 as
            // B15_Power.
            V7 = B15("2,5,12,13,14,15,16,17,20");

            web_head("14");
            pnx.JsCo();
            pnx.JsIs();
            StringBuilder sb = new StringBuilder();
            
            string search= pnx.cf("Search");
            string Sel = pnx.ck("ST");
            string TT = pnx.cf("TT");
            //统计在线人数 
            pnx.User_WZ(LoginName, M1_1, B1_ID);
            string GB = "";
            string U111 = "";
            int UCount_WZ = 0;
            int UCount_1 = 0;
            int U1_18 = 0;
            int B15_Count = 0;
            pnx.User_WZ(M1_1, B1_ID, ref UCount_WZ, ref UCount_1, ref U1_18, ref B15_Count, ref GB);

            int h1L = 0;
            int h1K = 0;
            int Cz1L = 0;
            int Cz1K = 0;
            // Convert.ToInt32 throws a FormatException if any of these user fields is not numeric.
            h1L = Convert.ToInt32(pnx.User_Read(LoginName, "U1_14"));
            h1K = Convert.ToInt32(pnx.User_Read(LoginName, "U1_16"));
            Cz1L = Convert.ToInt32(pnx.User_Read(LoginName, "U1_18"));
            Cz1K = Convert.ToInt32(pnx.User_Read(LoginName, "U1_19"));
            //阅读此版需求权限
            string TreePower = pnx.User_Power(LoginName, "A4", "5");
            int MyAdminLev = 0;
            string TreeAdminUserName = "";
            pnx.NB_Admin(LoginName, M1_1, B1_ID, ref TreeAdminUserName, ref MyAdminLev);

            StringBuilder Ds1_sb = new StringBuilder();
            string CAS_V = "";
            string CAS_Text = "";
            string PolicyID = "";
            string PolicyText = "";
            pnx.NBT_Get(B1_ID, "B_9", ref CAS_V, ref CAS_Text);


            // If the board's B_9 setting has the value "Y", its text is used as the page template.
            // Otherwise the template comes from ReadMB.
            if (CAS_V == "Y")
            {
                Ds1_sb.Append(CAS_Text);
                
            }
            else
            {
                Ds1_sb.Append(pnx.ReadMB(M1_1, "14", "M1_5"));
            }
            // These are cleared before the B_1 lookup so that the B_9 results cannot carry over if
            // NBT_Get leaves its ref arguments unchanged.
            CAS_V = "";
            CAS_Text = "";


            pnx.NBT_Get(B1_ID, "B_1", ref CAS_V, ref CAS_Text);
            // PolicyText stays empty when B_1 has no value, so the board notice marker below is
            // replaced with nothing.
            if (CAS_V != "")
            {
                pnx.GetTools_Name("B_1_" + CAS_V, ref PolicyText, ref PolicyID);
                PolicyText = "<span class=need>本版阅读条件：[ " + PolicyText + " ↑ " + CAS_Text + " ]</span>";
            }    

            U111 = GetMyGB(h1L, h1K, Cz1L, Cz1K);

            //检测权限
            string AAA_Read = "N";
            // Extra read rights are granted when the user is in the 10_4_1 setting or holds code
            // 21.
            if (pnx.IsIN(LoginName, pnx.GetSet("10_4_1")) == "Y" || B15("21") == "Y")
            {
                AAA_Read = "Y";
            }
            LookBBS(B1_ID, TreePower, MyAdminLev, AAA_Read, h1K, Cz1L);
            
            // When FT_Close returns "N", every element with class FT is hidden with an inline
            // style.
            string ret_close = FT_Close(B1_ID, CAS_Text, TreePower, MyAdminLev);
            if (ret_close == "N")
            {
                Response.Write("<style>.FT{display:none}</style>");
            }

            // ret_close is changed after the style has been written, so these topic-level closures
            // only remove the posting form at 596. B6_9 "1" closes the topic for everyone, and "2"
            // closes it for everyone except the author U1_1.
            if (B6_9 == "1")
            {
                ret_close = "N";

            }
            else if (B6_9 == "2" && U1_1 != LoginName)
            {
                ret_close = "N";
            }

            //更新点击数
            B6_3_Up(BBS_ID, "B6_3", (Convert.ToInt32(B6_3_Read(BBS_ID, "B6_3")) + 1).ToString(), "N");

            Ds1_sb.Replace("<!--本版版主-->", TreeAdminUserName);

            Ds1_sb.Replace("<!--本版名称-->", TreeName);
            Ds1_sb.Replace("<!--分类编号-->", B1_ID);
            //本版广播
            Ds1_sb.Replace("<!--本版广播-->", PolicyText);
            //在线人数统计
            Ds1_sb.Replace("<!--网站在线-->", UCount_WZ.ToString());
            Ds1_sb.Replace("<!--论坛在线-->", UCount_1.ToString());
            // The board's online total is members plus guests, and the next two markers show each
            // part on its own.
            Ds1_sb.Replace("<!--本版在线-->", (U1_18 + B15_Count).ToString());
            Ds1_sb.Replace("<!--在线会员-->", U1_18.ToString());
            Ds1_sb.Replace("<!--在线游客-->", B15_Count.ToString());
            Ds1_sb.Replace("<!--在线名单-->", GB);
            //你的位置
            Ds1_sb.Replace("<!--你的位置-->", GetYourWZ(B1_ID));
            //我感兴趣的栏目
            Ds1_sb.Replace("<!--我感兴趣的栏目-->", pnx.NB_List_My(M1_1, LoginName));
            //区公用代码
            Ds1_sb.Replace("<!--区公用代码-->", MB_Menu);
            //树形导航
            Ds1_sb.Replace("<!--树形导航-->", pnx.NB_List(M1_1, B1_ID, LoginName));

            #region 主题内容

            /*-------------------------------------
            分段切取------------------------------*/
			Regex MyRegex = new Regex("<!--主题内容-->");
			// HTM2[0] is the text before the topic marker, HTM2[1] is the topic body given to
			// D1_4A_1, and HTM2[2] is the rest, which is split again at 592.
			string[] HTM2 = MyRegex.Split(Ds1_sb.ToString());
            Ds1_sb.Length= 0 ;

            // If the template has no topic marker, an error message is written and the response
            // ends.
            if (HTM2.Length < 2)
            {
                Response.Write("<center><table width=100%><td align=center height=600 style=color:#f00;font-size=16;font-weight:900>");
                Response.Write("没有发现可用模版！");
                Response.Write("请确信数据库中有模版资料。");
                Response.Write("</td></table></center>");
                Response.End();
            }

            JsMenu(LoginName);
            Response.Write("<script>TimeScript=0;</script>");
            
			// runCode opens a new window and writes into it the value of the first child of the
			// clicked element's parent. NoCP sends form NoC with action D1_7 to the hidden iframe
			// temp, so the current page stays loaded.
			Response.Write("<script>");
			Response.Write("function runCode()  ");
			Response.Write("{");
			Response.Write("var code=event.srcElement.parentElement.children[0].value;");
			Response.Write("var newwin=window.open('','','');  ");
			Response.Write("newwin.opener = null ;");
			Response.Write("newwin.document.write(code);  ");
			Response.Write("newwin.document.close();");
			Response.Write("}");
			Response.Write("function NoCP(ID)");
			Response.Write("{");
			Response.Write("NoC.B5_ID.value=ID;document.NoC.target='temp';document.NoC.submit();return;");
			Response.Write("}");
			Response.Write("</script>");
			pnx.JsSetPicW("570");
			// cb takes a form name and checks that its B6_6 field is filled and numeric before the
			// form is submitted.
			Response.Write("<script>function cb(obj){if(CkTxt2(eval(\"document.\"+obj+\".B6_6.value\"),'分数值')==0) {eval(\"document.\"+obj+\".B6_6.select()\"); return false;}if(CkNum(eval(\"document.\"+obj+\".B6_6.value\"),'分数值')==0) {eval(\"document.\"+obj+\".B6_6.select()\"); return false;}}</script>");
            

			// SH is submitted by the JsMenu and SearchUser functions. BBS_Temp is submitted by
			// BBS_CZ, YinYong, HuiFu and Edit, and BBS_Temp2 by DelU. Each form carries the board
			// id B1_ID and topic id BBS_ID.
			Response.Write("<table cellspacing=0 cellpadding=0>");
			Response.Write("<tr>");
			Response.Write("<td><iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe></td>");
			Response.Write("</tr>");

			Response.Write("<form name=NoC method=post action=MelreLix.aspx target=temp>");
			Response.Write("<input type=hidden name=A value='D1_7'><input type=hidden name=B5_ID>");
			Response.Write("</form>");

			Response.Write("<form name=SH method=post action=MelreLix.aspx>");
			Response.Write("<input type=hidden name=Search><input type=hidden name=ST><input type=hidden name=TT><input type=hidden name=A value='D1_2'>");
			Response.Write("<input type=hidden name=T>");
			Response.Write("</form>");
			Response.Write("<form name=BBS_Temp method=post action='MelreLix.aspx'>");
			Response.Write("<input type=hidden name=A value=''><input type=hidden name=CZ value=''><input type=hidden name=T value='" + B1_ID + "'>");
			Response.Write("<input type=hidden name=TD value='" + BBS_ID + "'><input type=hidden name=SelCZ value=''><input type=hidden name=SelCZ_T value=''>");
			Response.Write("<input type=hidden name=SelCZ_T2 value='" + BBS_ID + "'>");
			Response.Write("</form>");
			Response.Write("<form name=BBS_Temp2 method=post action='MelreLix.aspx'>");
			Response.Write("<input type=hidden name=A value='D1_3_3'><input type=hidden name=Sel value='8_2'><input type=hidden name=B6_ID value=''>");
			Response.Write("<input type=hidden name=T value='" + B1_ID + "'><input type=hidden name=TopTime value='1'>");
			Response.Write("<input type=hidden name=TD value='" + BBS_ID + "'>");
			Response.Write("</form>");
			Response.Write("</table>");
            // The template head is written before D1_4A_1 so that the topic body appears after it.
            Response.Write(HTM2[0]);
            //替换模版标记

            D1_4A_1(B1_ID, BBS_ID, B5_TB, HTM2[1].ToString(), TreePower, MyAdminLev, V7, h1L, Cz1L);
			MyRegex = new Regex("<!--发贴页面-->");
			// HTM3[0] is the text before the posting form, HTM3[1] is the form itself and HTM3[2]
			// is the rules area.
			string[] HTM3 = MyRegex.Split(HTM2[2].ToString());

            sb.Append(HTM3[0]);

            // The posting form is added only while ret_close is still "Y". Its board and topic
            // markers are filled in before Temp_B6 runs.
            if (ret_close == "Y")
            {
                sb.Append(HTM3[1]);
                sb.Replace("<!--分类编号-->", B1_ID);
                sb.Replace("<!--贴子编号-->", BBS_ID);
                
                Temp_B6();
            }
            //版规区
            sb.Append(HTM3[2]);
            
            

            
            Response.Write(sb);

            // BBS_CZ stops when BBS_Temp.T is empty. Otherwise it sets the action and mode fields
            // and submits, and a reply's title comes from B6_14.
            Response.Write("<script>");
			Response.Write("function BBS_CZ(Sel)");
			Response.Write("{");
			Response.Write("T=BBS_Temp.T.value;if(T==''){alert('请选择一个版块！');return;}");
			Response.Write("switch(Sel)");
			Response.Write("{");
			Response.Write("case 'SendNew':");
			Response.Write("BBS_Temp.A.value='D1_3';BBS_Temp.SelCZ.value='SendNew';document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");
			Response.Write("break;");
            //写小字报
			Response.Write("case 'SendXzb':");
			Response.Write("BBS_Temp.A.value='D1_5';document.BBS_Temp.submit();return;");
			Response.Write("break;");
            //回复
			Response.Write("case 'HuiFu':");
			Response.Write("BBS_Temp.A.value='D1_3';BBS_Temp.SelCZ.value='HuiFu';BBS_Temp.SelCZ_T.value='回复：" + pnx.strGL2(B6_14) + "';document.BBS_Temp.submit();return;");
			Response.Write("break;");
			Response.Write("}");
			Response.Write("}");
            //引用
			Response.Write("function YinYong(B5_ID,B6_ID)");
			Response.Write("{");
			Response.Write("BBS_Temp.A.value='D1_3';BBS_Temp.SelCZ.value='YinYong';BBS_Temp.SelCZ_T.value=B6_ID;BBS_Temp.SelCZ_T2.value=B5_ID;document.BBS_Temp.submit();return;");
			Response.Write("}");
            //回复LC
			Response.Write("function HuiFu(LC)");
			Response.Write("{");
			Response.Write("BBS_Temp.A.value='D1_3';BBS_Temp.SelCZ.value='HuiFu';BBS_Temp.SelCZ_T.value=LC;document.BBS_Temp.submit();return;");
			Response.Write("}");
            //编辑
			Response.Write("function Edit(B5_ID,B6_ID)");
			Response.Write("{");
			Response.Write("BBS_Temp.A.value='D1_3';BBS_Temp.SelCZ.value='Edit';BBS_Temp.SelCZ_T.value=B6_ID;BBS_Temp.SelCZ_T2.value=B5_ID;document.BBS_Temp.submit();return;");
			Response.Write("}");
            //删除
			Response.Write("function DelU(B5_ID)");
			Response.Write("{");
			Response.Write("BBS_Temp2.A.value='D1_3_3';BBS_Temp2.Sel.value='8_2';BBS_Temp2.B6_ID.value=B5_ID;document.BBS_Temp2.submit();return;");
			Response.Write("}");
            //搜索指定用户
			Response.Write("function SearchUser(Sel)");
			Response.Write("{");
			Response.Write("SH.Search.value=Sel;SH.ST.value='2';document.SH.submit();return;");
			Response.Write("}");
			Response.Write("</script>");
			// This fills the ZT and Hit elements after the body has been written. Hit reads the
			// count after the increment at 501, so it shows the new total and refreshes "_Ref"
			// again.
			Response.Write("<script>document.all.ZT.innerHTML='" + pnx.ubb2(B6_14) + "';document.all.Hit.innerHTML='" + B6_3_Read(BBS_ID, "B6_3") + "';</script>");
            Response.Write("<script>");
			Response.Write("function ck()");
			Response.Write("{");
			// If LgS.B3 options 0, 1, 4 or 5 are checked, B4 must be numeric, and story must not
			// be empty. ctlent submits the form on Ctrl+Enter only when ck does not return false.
			Response.Write("if(LgS.B3[0].checked==true){if(CkNum(document.LgS.B4.value,'收费数字')==0){document.LgS.B4.select();return false}};");
			Response.Write("if(LgS.B3[1].checked==true){if(CkNum(document.LgS.B4.value,'散分数字')==0){document.LgS.B4.select();return false}};");
			Response.Write("if(LgS.B3[4].checked==true){if(CkNum(document.LgS.B4.value,'等级数字')==0){document.LgS.B4.select();return false}};");
			Response.Write("if(LgS.B3[5].checked==true){if(CkNum(document.LgS.B4.value,'文章数字')==0){document.LgS.B4.select();return false}};");
			Response.Write("if(CkTxt2(document.LgS.story.value,'内容')==0) {document.LgS.story.select(); return false;}");
			Response.Write("}");
			Response.Write("function ctlent(){if(event.ctrlKey && window.event.keyCode==13){if(ck()!=false){document.LgS.submit();return;}}}");
			Response.Write("</script>");

			Response.Write("<script>");
			// Restores the previous search choices into the forms. Request values pass through
			// JsString, and the try block ignores errors when the search forms are not on the
			// page.
			Response.Write("try{Sel='" + JsString(Sel) + "';SH.T.value='" + B1_ID + "';SH_1.Search.value='" + JsString(search) + "';SH_1.TT.value='" + JsString(TT) + "';}catch(e){}");
			Response.Write("switch(Sel)");
			Response.Write("{");
			// Sel "1" selects the first option and "10" selects the second. Any other value leaves
			// the default.
			Response.Write("case '1':");
			Response.Write("document.SH_1.Sel.options[0].selected=true;");
			Response.Write("break;");
			Response.Write("case '10':");
			Response.Write("document.SH_1.Sel.options[1].selected=true;");
			Response.Write("break;");
			Response.Write("}");
			Response.Write("</script>");

            Play_XZB(B1_ID, PolicyText, U111);
            Response.Write("<script>window.focus();</script>");
            web_end();

            #endregion
        }

        /// <summary>
        /// Chooses how to render the topic body from the value pnx.SelSQL returns: "0" calls
        /// D1_4A_1_SQL and "1" calls D1_4A_1_MDB, both with the same arguments. Any other value
        /// writes nothing.
        /// </summary>
        private void D1_4A_1(string TreeID, string BBS_ID, string B5_TB, string HTM1, string MyPower, int MyAdminLev, string B15_Power, int MyU1_14, int MyU1_18)
        {
            switch (pnx.SelSQL())
            {
                case "0":
                    D1_4A_1_SQL(TreeID, BBS_ID, B5_TB, HTM1, MyPower, 
                        MyAdminLev, B15_Power, MyU1_14, MyU1_18);
                    break;
                case "1":
                    D1_4A_1_MDB( TreeID,   BBS_ID,   B5_TB,   HTM1,    MyPower,
                        MyAdminLev,    B15_Power,    MyU1_14,  MyU1_18);
                    break;
            }
 		}

    }
}

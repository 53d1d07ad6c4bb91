/*
 * Serves every page of an ad-placement module from one class. Page_Load reads the action from
 * belrinia.ck("A") and hands off to a handler that does one of three jobs: listing slots and
 * buying placements with the user's points, listing and managing placed ads, or emitting one ad
 * for an embedding page and counting its views or clicks. Page handlers call web_head first, which
 * loads the shared menu into MB_Menu. They then fill a template from belrinia.ReadMB by replacing
 * HTML comment markers, write it, and finish with web_end. Rows live in P_QZ_AD1 (placed ads) and
 * P_QZ_AD2 (slots), read through SqlClient when belrinia.SelSQL returns "0" and OleDb when it
 * returns "1". Ad rows, slot sizes and the list of all ad IDs are cached in Application state;
 * handlers that change an ad drop its cache entry with AD1_Del, and several also call AD1_Ref so
 * the ID list is rebuilt.
 */
using System;

namespace TelvoNo
{
    /// <summary>
    /// A page instance is created per request, so these fields carry only the current request's
    /// state; shared state across requests goes through Application.
    /// </summary>
    public class TelvoNo : System.Web.UI.Page
    {
        /// <summary>
        /// Helper instance behind every database, cookie, template, user-account and script-output
        /// call in this class.
        /// </summary>
        private AspxOS_Tools.pnx belrinia = new AspxOS_Tools.pnx();
        /// <summary>
        /// Stamped at the very start of Page_Load and handed to belrinia.End in web_end, so it must
        /// be set before any handler runs.
        /// </summary>
        private System.DateTime BeginTime;
        /// <summary>
        /// BradaTor_NO and BradaTor_Chg are set in Page_Load; the name, version, maximum and
        /// BradaTor_Reg are filled by belrinia.IsReg through ref parameters.
        /// </summary>
        private string BradaTor_NO;
        private string BradaTor_Name;
        private string BradaTor_Ver;
        private string BradaTor_Chg;
        /// <summary>
        /// Filled by IsReg; D1_4 refuses to show the ad management page when this is "N".
        /// </summary>
        private string BradaTor_Reg;
        /// <summary>
        /// Module key "AD", passed to ReadMB, css and User_WZ so they pick this module's templates
        /// and records.
        /// </summary>
        private string M1_1;
        /// <summary>
        /// Set only inside web_head; every template's "&lt;!--区公用代码--&gt;" marker is replaced with
        /// it, so a handler must call web_head before doing that replacement or the marker is
        /// filled with null.
        /// </summary>
        private string MB_Menu;
        /// <summary>
        /// Read from cookie "p1"; it is the owner value stored in the U1_1 column and compared
        /// against U1_1 in the ownership checks.
        /// </summary>
        private string LoginName;
        private int BradaTor_Max;

        /// <summary>
        /// Runs on every request: it stamps the start time, fills the registration fields, reads
        /// the login cookie, then runs exactly one handler chosen by the action value.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            BeginTime = System.DateTime.Now;
            M1_1 = "AD";
            BradaTor_NO = "1";
            BradaTor_Chg = "0";
            string BradaTor_Link = "";
            string BradaTor_URL = "";
            string BradaTor_Desc = "";
            // Values that IsReg returns through the three local strings are not used on this page;
            // only the field outputs matter.
            belrinia.IsReg(RegKey(), BradaTor_NO, ref BradaTor_Name, ref BradaTor_Ver, ref BradaTor_Max, ref BradaTor_Reg, ref BradaTor_Link, ref BradaTor_URL, ref BradaTor_Desc);
            LoginName = belrinia.Cook_Read("p1");
            // Called before any handler, so each handler sees whatever login state this call
            // leaves behind.
            belrinia.User_Login_CK(LoginName);
            // The action string names the handler directly, for example "D1_4_3" runs D1_4_3; "AD"
            // and "ADH" are the ad-serving and click-counting entry points that embedding pages
            // call.
            string Sel = belrinia.ck("A");
            switch (Sel)
            {
                case "D1_1":
                    D1_1();
                    break;
                case "D1_2":
                    D1_2();
                    break;
                case "D1_3":
                    D1_3();
                    break;
                case "D1_4":
                    D1_4();
                    break;
                case "D1_4_1":
                    D1_4_1();
                    break;
                case "D1_4_2":
                    D1_4_2();
                    break;
                case "D1_4_3":
                    D1_4_3();
                    break;
                case "D1_4_4":
                    D1_4_4();
                    break;
                case "D1_4_5":
                    D1_4_5();
                    break;
                case "D1_4_6":
                    D1_4_6();
                    break;
                case "D1_4_7":
                    D1_4_7();
                    break;
                case "D1_4_8":
                    D1_4_8();
                    break;
                case "AD":
                    AD();
                    break;
                case "ADH":
                    ADH();
                    break;
                // An unknown or missing action falls back to the slot landing page.
                default:
                    D1_1();
                    break;
            }
        }

        /// <summary>
        /// Writes the shared page head; M1_2 is the page number ("1" to "5") that selects the
        /// stylesheet section through belrinia.css, which also returns the user URL through
        /// UserURL.
        /// </summary>
        private void web_head(string M1_2)
        {
            // Loads the shared menu template "02" into MB_Menu, which the calling handler later
            // substitutes into its own template.
            MB_Menu = belrinia.ReadMB(M1_1, "02", "M1_5");
            string UserURL = "";
            Response.Write(belrinia.PowerBy(BradaTor_NO, BradaTor_Name, BradaTor_Ver, BradaTor_Chg, BradaTor_Reg));
            belrinia.css(M1_1, M1_2, ref UserURL);
            belrinia.scriptValue("bradator_user.aspx", LoginName);
            // Exposes UserURL to client script as the global variable url.
            Response.Write("<script>url='" + UserURL + "'" + "</script>");
        }
        /// <summary>
        /// Writes the footer built from BeginTime, then Response.End stops the request, so nothing
        /// after a web_end call runs.
        /// </summary>
        private void web_end()
        {
            Response.Write(belrinia.End(BeginTime));
            Response.End();
        }

        //广告系统主页
        private void D1_1()
        {
            // Landing page: it fills template "1" with the slot dropdown options and the slot
            // price table, and adds a client check that a slot is chosen before the form submits.
            web_head("1");

            belrinia.User_WZ(LoginName, M1_1, "1");

            string AD1 = "";
            string AD2 = "";
            System.Text.StringBuilder HTM1 = new System.Text.StringBuilder();
            HTM1.Append(belrinia.ReadMB(M1_1, "1", "M1_5"));

            // With any SelSQL value other than "0" or "1", AD1 and AD2 stay empty and both markers
            // are replaced with nothing.
            switch (belrinia.SelSQL())
            {
                case "0":
                    GetAD2_SQL(ref AD1, ref AD2);
                    break;
                case "1":
                    GetAD2_MDB(ref AD1, ref AD2);
                    break;
                default:
                    break;
            }
            // The menu replacement works only because web_head above has already filled MB_Menu.
            HTM1.Replace("<!--区公用代码-->", MB_Menu);
            HTM1.Replace("<!--广告位-->", AD1);
            HTM1.Replace("<!--广告说明-->", AD2);

            Response.Write(HTM1);

            // The inline ck function relies on CkTxt2, which is expected to come from the script
            // that belrinia.JsCk writes; it stops the submit when the AD1_7 field fails that
            // check.
            belrinia.JsCk();
            Response.Write("<script>function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.AD1_7.value,'选择广告位')==0) {return false;}");
            Response.Write("}</script>");

            web_end();
        }
        //广告位数据
        private void GetAD2_SQL(ref string AD1, ref string AD2)
        {
            // Builds two HTML fragments from every P_QZ_AD2 row through SqlClient: AD1 gets
            // dropdown options and AD2 gets table rows. Both come back through the ref parameters.
            string AD2_ID;
            string SQL;
            SQL = "select * from P_QZ_AD2";
            System.Text.StringBuilder Opt = new System.Text.StringBuilder();
            System.Text.StringBuilder Opt2 = new System.Text.StringBuilder();

            using (System.Data.SqlClient.SqlConnection Conn = new System.Data.SqlClient.SqlConnection(belrinia.MySQL()))
            {
                System.Data.SqlClient.SqlCommand SSC = new System.Data.SqlClient.SqlCommand(SQL);
                SSC.Connection = Conn;
                SSC.Connection.Open();
                System.Data.SqlClient.SqlDataReader SDR = SSC.ExecuteReader();

                while (SDR.Read())
                {
                    AD2_ID = SDR["AD2_ID"].ToString();
                    // For a row with AD2_ID 5, AD2_1 468 and AD2_2 60 this appends "<option
                    // value='5'>(5).468 * 60". The same width and height pair later sizes the ad
                    // in AD through Read_AD2.
                    Opt.Append("<option value='").Append(AD2_ID).Append("'>(").Append(AD2_ID).Append(").").Append(SDR["AD2_1"]).Append(" * ").Append(SDR["AD2_2"]);

                    // Cell order is the size, then the four AD2_3_x prices, then the four AD2_4_x
                    // prices, then AD2_5. The price columns are the ones D1_2 picks by name,
                    // "AD2_" plus billing mode plus "_" plus play mode.
                    Opt2.Append("<tr class=AD_TR>");
                    Opt2.Append("<td>(").Append(AD2_ID).Append(").").Append(SDR["AD2_1"]).Append(" * ").Append(SDR["AD2_2"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_3_1"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_3_2"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_3_3"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_3_4"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_4_1"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_4_2"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_4_3"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_4_4"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_5"]).Append("</td></tr>");
                }
                SSC.Connection.Close();
                Conn.Close();
            }
            // The strings are copied out before the builders are cleared, so clearing them does
            // not affect what the caller receives.
            AD1 = Opt.ToString();
            AD2 = Opt2.ToString();

            Opt.Length = 0;
            Opt2.Length = 0;
        }
        //广告位数据
        private void GetAD2_MDB(ref string AD1, ref string AD2)
        {
            // Same output as GetAD2_SQL, but reads through OleDb with the connection string from
            // belrinia.MyMDB; the two must stay in step so both database modes render the same
            // page.
            string AD2_ID;
            string SQL;
            SQL = "select * from P_QZ_AD2";
            System.Text.StringBuilder Opt = new System.Text.StringBuilder();
            System.Text.StringBuilder Opt2 = new System.Text.StringBuilder();

            using (System.Data.OleDb.OleDbConnection Conn = new System.Data.OleDb.OleDbConnection(belrinia.MyMDB()))
            {
                System.Data.OleDb.OleDbCommand SSC = new System.Data.OleDb.OleDbCommand(SQL);
                SSC.Connection = Conn;
                SSC.Connection.Open();
                System.Data.OleDb.OleDbDataReader SDR = SSC.ExecuteReader();

                while (SDR.Read())
                {
                    AD2_ID = SDR["AD2_ID"].ToString();
                    Opt.Append("<option value='").Append(AD2_ID).Append("'>(").Append(AD2_ID).Append(").").Append(SDR["AD2_1"]).Append(" * ").Append(SDR["AD2_2"]);

                    Opt2.Append("<tr class=AD_TR>");
                    Opt2.Append("<td>(").Append(AD2_ID).Append(").").Append(SDR["AD2_1"]).Append(" * ").Append(SDR["AD2_2"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_3_1"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_3_2"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_3_3"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_3_4"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_4_1"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_4_2"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_4_3"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_4_4"]).Append("</td>");
                    Opt2.Append("<td>").Append(SDR["AD2_5"]).Append("</td></tr>");
                }
                SSC.Connection.Close();
                Conn.Close();
            }
            AD1 = Opt.ToString();
            AD2 = Opt2.ToString();

            Opt.Length = 0;
            Opt2.Length = 0;
        }

        //广告设置页
        private void D1_2()
        {
            // Order form: it validates the chosen play mode, billing mode, slot and ad type, looks
            // up the unit price for that combination, and shows the user's points. It also writes
            // client script that pre-fills the largest affordable count.
            string SQL;

            // cfw2 values come from the posted form; the comments name each field as play mode,
            // billing mode, slot and ad type.
            string AD1_2 = belrinia.cfw2("AD1_2");       //播放方式
            string AD1_3 = belrinia.cfw2("AD1_3");       //计费方式
            string AD1_7 = belrinia.cfw2("AD1_7");       //广告位
            string AD1_8 = belrinia.cfw2("AD1_8");       //广告类型

            // Empty fields send the user back to the landing page with a prompt to complete the
            // selection.
            if (AD1_2 == "" || AD1_3 == "" || AD1_7 == "" || AD1_8 == "") { belrinia.GoTo("TelvoNo.ASPX", "请选择完整！"); }
            // Values must also map to a known label: play mode "1" to "4", billing "3" or "4",
            // type "1" to "4". The slot must be all digits, since SqlNum returns "0" otherwise and
            // "0" != input rejects it.
            if (GetAD1_2(AD1_2) == "" || GetAD1_3(AD1_3) == "" || GetAD1_8(AD1_8) == "" || SqlNum(AD1_7) != AD1_7) { belrinia.GoTo("TelvoNo.ASPX", "请选择完整！"); }
            // A user for whom User_HY returns "N" is sent back with the not-logged-in message.
            if (belrinia.User_HY(LoginName, "") == "N") { belrinia.GoTo("TelvoNo.aspx", "很抱歉！您还没有登陆。"); }

            string AD2_;            //广告位单价
            string AD1_4;           //用户拥有积分

            // MyPower "Y" marks a privileged user; for "N" the client script below adds the
            // spending limits.
            string MyPower = belrinia.User_Power(LoginName, "A14", "1");

            belrinia.JsCk();
            web_head("2");

            belrinia.User_WZ(LoginName, M1_1, "2");

            System.Text.StringBuilder HTM1 = new System.Text.StringBuilder();
            HTM1.Append(belrinia.ReadMB(M1_1, "2", "M1_5"));

            HTM1.Replace("<!--区公用代码-->", MB_Menu);
            HTM1.Replace("<!--AD1_8-->", AD1_8);
            HTM1.Replace("<!--类型-->", GetAD1_8(AD1_8));
            HTM1.Replace("<!--AD1_2-->", AD1_2);
            HTM1.Replace("<!--播放方式-->", GetAD1_2(AD1_2));
            HTM1.Replace("<!--AD1_3-->", AD1_3);
            HTM1.Replace("<!--计费方式-->", GetAD1_3(AD1_3));
            HTM1.Replace("<!--AD1_7-->", AD1_7);
            HTM1.Replace("<!--选择广告位-->", GetAD1_7(AD1_7));
            // The price column is chosen by name, for example billing "3" and play "1" read
            // AD2_3_1 from the slot row.
            SQL = "select * from P_QZ_AD2 where AD2_ID='" + SqlText(AD1_7) + "'";
            AD2_ = belrinia.GetDB(SQL, "AD2_" + AD1_3 + "_" + AD1_2);
            HTM1.Replace("<!--广告价-->", AD2_);
            AD1_4 = belrinia.User_Read(LoginName, "U1_16");
            HTM1.Replace("<!--用户积分-->", AD1_4);
            Response.Write(HTM1);

            belrinia.JsCk();
            Response.Write("<script>");
            // AD_J is the unit price and AD_M the points; AD_G is floor(points / price), for
            // example 1000 points at price 7 gives 142, which pre-fills AD1_4 and the MaxAD label.
            Response.Write("AD_J=" + AD2_ + ";");
            Response.Write("AD_M=" + AD1_4 + ";");
            Response.Write("AD_G=parseInt(AD_M/AD_J);");
            Response.Write("document.L.AD1_4.value=AD_G;");
            Response.Write("document.all.MaxAD.innerHTML=AD_G;");


            Response.Write("function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.AD1_4.value,'广告次数')==0) {return false;}");
            // Privileged users skip the maximum and the 100 minimum on the client; D1_3 applies
            // the same rule on the server.
            if (MyPower == "N")
            {
                Response.Write("AD_T=parseInt(document.L.AD1_4.value);");
                Response.Write("if(AD_T>AD_G) {alert('你的积分最多只能投放'+AD_G+'次广告！');return false;}");
                Response.Write("if(AD_T<100) {alert('最低限度要投放100次广告！');return false;}");
            }
            Response.Write("}</script>");

            web_end();
        }
        //广告发布保存
        private void D1_3()
        {
            // Saves a new order: it validates the form again, charges points unless the user is
            // privileged, inserts the P_QZ_AD1 row, and forwards to the edit page D1_4_3 for the
            // new ad so its content can be entered.
            string AD1_ID;

            string SQL;

            string AD1_1;
            string AD1_2 = belrinia.cfw2("AD1_2");     //播放方式
            string AD1_3 = belrinia.cfw2("AD1_3");     //计费方式
            string AD1_4 = belrinia.cfw2("AD1_4");     //广告次数
            string AD1_5;           //已投放次数
            string AD1_6;           //已计费次数
            string AD1_9;
            string AD1_10;
            string AD1_11;
            string AD1_12;
            string AD1_13;
            string AD1_7 = belrinia.cfw2("AD1_7");     //广告位
            string AD1_8 = belrinia.cfw2("AD1_8");     //广告类型

            string AD2_;            //广告位单价
            string AD1_15;          //广告申请时间

            // A new ad starts with AD1_1 "0" (not playing), AD1_13 "1" (unreviewed), AD1_6 "0"
            // (charged), zero shown count and an empty IP list. AD1_11 is set to now as the start
            // of the first daily IP window.
            AD1_1 = "0";
            AD1_5 = "0";
            AD1_6 = "0";
            AD1_9 = "";
            AD1_10 = "";
            AD1_11 = DateTime.Now.ToString();
            AD1_12 = "";
            AD1_13 = "1";
            AD1_15 = DateTime.Now.ToString();

            if (AD1_2 == "" || AD1_3 == "" || AD1_4 == "" || AD1_7 == "" || AD1_8 == "") { belrinia.GoTo("TelvoNo.ASPX", "请选择完整！"); }
            if (GetAD1_2(AD1_2) == "" || GetAD1_3(AD1_3) == "" || GetAD1_8(AD1_8) == "" || SqlNum(AD1_7) != AD1_7) { belrinia.GoTo("TelvoNo.ASPX", "请选择完整！"); }
            if (belrinia.User_HY(LoginName, "") == "N") { belrinia.GoTo("TelvoNo.aspx", "很抱歉！您还没有登陆。"); }

            string MyPower;

            MyPower = belrinia.User_Power(LoginName, "A14", "1");

            SQL = "select * from P_QZ_AD2 where AD2_ID='" + SqlText(AD1_7) + "'";
            // Price is read the same way as in D1_2, so the amount charged matches the amount
            // shown on the form.
            AD2_ = belrinia.GetDB(SQL, "AD2_" + AD1_3 + "_" + AD1_2);

            // User_Read2 runs before User_Read fetches the U1_16 points value.
            belrinia.User_Read2(LoginName);
            // Convert.ToInt32 throws on a non-numeric value, so the points field, the price and
            // the posted count must all hold integers here.
            int AD1_16_ = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_16"));

            int AD2_1_ = Convert.ToInt32(AD2_);
            int AD1_4_ = Convert.ToInt32(AD1_4);

            int s;
            // Integer division truncates: 1000 points at price 7 gives s = 142.
            s = AD1_16_ / AD2_1_;
            // For non-privileged users a count above s, or below 100, writes an alert that steps
            // back in history and ends the request before anything is saved.
            if (s < AD1_4_ && MyPower == "N")
            {
                Response.Write("<script>alert('您最多能投放广告" + s + "次。');window.history.go(-1)</script>");
                Response.End();
            }
            if (AD1_4_ < 100 && MyPower == "N")
            {
                Response.Write("<script>alert('最少要投放广告100次。');window.history.go(-1)</script>");
                Response.End();
            }

            // AD1_14 stores the unit price at order time, so later listings show the price paid
            // even if the slot price changes.
            SQL = "insert into P_QZ_AD1(U1_1,AD1_1,AD1_2,AD1_3,AD1_4,AD1_5,AD1_6,AD1_7,AD1_8,AD1_9,AD1_10,AD1_11,AD1_12,AD1_13,AD1_14,AD1_15) values('"
                    + SqlText(LoginName) + "','" + AD1_1 + "','" + SqlText(AD1_2) + "','" + SqlText(AD1_3) + "'," + AD1_4_ + "," + AD1_5 + ",'" + AD1_6 + "'," + SqlNum(AD1_7) + ",'" + SqlText(AD1_8) + "','"
                    + AD1_9 + "','" + AD1_10 + "','" + AD1_11 + "','" + AD1_12 + "','" + AD1_13 + "'," + AD2_1_ + ",'" + AD1_15 + "')";
            belrinia.WriteDB(SQL);
            // The new ID is not in the cached all-ads list yet, so the list is dropped to be
            // rebuilt on the next AD request.
            AD1_Ref();

            if (MyPower == "N")
            {
                // Points drop by count times price: 1000 - 142 * 7 = 6 left. Privileged users are
                // not charged.
                AD1_16_ = AD1_16_ - AD1_4_ * AD2_1_;
                belrinia.User_Up(LoginName, "U1_16", AD1_16_);
            }

            // The new row's ID is taken as this user's highest AD1_ID, since the insert does not
            // return it.
            SQL = "select top 1 AD1_ID from P_QZ_AD1 where U1_1='" + SqlText(LoginName) + "' order by AD1_ID DESC";
            AD1_ID = belrinia.GetDB(SQL, "AD1_ID");

            belrinia.GoTo("TelvoNo.aspx?A=D1_4_3&AD1_ID=" + AD1_ID);
        }

        //广告管理
        private void D1_4()
        {
            // Management page: it shows one template row per ad, for every ad to a privileged user
            // or only the user's own ads otherwise.
            if (belrinia.User_HY(LoginName, "") == "N") { belrinia.GoTo("TelvoNo.aspx", "很抱歉！您还没有登陆。"); }
            // A BradaTor_Reg of "N" from IsReg blocks this page.
            if (BradaTor_Reg == "N") { belrinia.GoTo("TelvoNo.aspx", "很抱歉！您使用的广告计费系统是免费版！\\n\\n如有疑问请咨询官方网站：http://www.vendor.example或http://www.adsystem.example"); }

            belrinia.JsCk();
            // JsIs output is needed by the delete links, which call IS for a confirmation.
            belrinia.JsIs();
            web_head("3");

            belrinia.User_WZ(LoginName, M1_1, "3");

            System.Text.StringBuilder HTM1 = new System.Text.StringBuilder();
            HTM1.Append(belrinia.ReadMB(M1_1, "3", "M1_5"));

            // The template must contain the "<!--广告列表-->" marker twice, so that part 1 of the
            // split is the per-row template. The page is rebuilt as part 0, one marker and part 2,
            // and that marker is then replaced with all rendered rows.
            System.Text.RegularExpressions.Regex Reg = new System.Text.RegularExpressions.Regex("<!--广告列表-->");
            string[] getHTM1 = Reg.Split(HTM1.ToString());
            HTM1.Length = 0;
            HTM1.Append(getHTM1[0]);
            HTM1.Append("<!--广告列表-->");
            HTM1.Append(getHTM1[2]);

            HTM1.Replace("<!--区公用代码-->", MB_Menu);

            switch (belrinia.SelSQL())
            {
                case "0": HTM1.Replace("<!--广告列表-->", AD_List_SQL(getHTM1[1].ToString(), LoginName)); break;
                case "1": HTM1.Replace("<!--广告列表-->", AD_List_MDB(getHTM1[1].ToString(), LoginName)); break;
                default: break;
            }
            Response.Write(HTM1);

            web_end();
        }
        //广告列表
        private string AD_List_SQL(string HTM1, string U1_1)
        {
            // Renders the row template once per P_QZ_AD1 row through SqlClient and returns the
            // concatenation, newest ID first; an empty result leaves the list area blank.
            string SQL;

            string AD1_ID;
            string U1_1_;
            string AD1_1;
            string AD1_2;
            string AD1_3;
            string AD1_4;
            string AD1_5;
            string AD1_6;
            string AD1_7;
            string AD1_8;
            string AD1_9;
            string AD1_10;
            string AD1_11;
            string AD1_12;
            string AD1_13;
            string AD1_14;
            string AD1_15;
            string D1_4_2;

            // Privilege is read again here rather than passed in; "Y" lists every user's ads, any
            // other value lists only ads whose U1_1 matches the caller.
            string LoginPower = belrinia.User_Power(LoginName, "A14", "1");
            if (LoginPower == "Y")
            {
                SQL = "select * from P_QZ_AD1  order by AD1_ID DESC,AD1_13 DESC";
            }
            else
            {
                SQL = "select * from P_QZ_AD1 where U1_1='" + SqlText(U1_1) + "' order by AD1_ID DESC,AD1_13 DESC";
            }
            System.Text.StringBuilder HTM2 = new System.Text.StringBuilder();
            System.Text.StringBuilder HTM3 = new System.Text.StringBuilder();

            using (System.Data.SqlClient.SqlConnection Conn = new System.Data.SqlClient.SqlConnection(belrinia.MySQL()))
            {
                System.Data.SqlClient.SqlCommand SSC = new System.Data.SqlClient.SqlCommand(SQL);
                SSC.Connection = Conn;
                SSC.Connection.Open();
                System.Data.SqlClient.SqlDataReader SDR = SSC.ExecuteReader();

                while (SDR.Read())
                {
                    AD1_ID = SDR["AD1_ID"].ToString();
                    U1_1_ = SDR["U1_1"].ToString();
                    AD1_1 = SDR["AD1_1"].ToString();
                    AD1_2 = SDR["AD1_2"].ToString();
                    AD1_3 = SDR["AD1_3"].ToString();
                    AD1_4 = SDR["AD1_4"].ToString();
                    AD1_5 = SDR["AD1_5"].ToString();
                    AD1_6 = SDR["AD1_6"].ToString();
                    AD1_7 = SDR["AD1_7"].ToString();
                    AD1_8 = SDR["AD1_8"].ToString();
                    AD1_9 = SDR["AD1_9"].ToString();
                    AD1_10 = SDR["AD1_10"].ToString();
                    AD1_11 = SDR["AD1_11"].ToString();
                    AD1_12 = SDR["AD1_12"].ToString();
                    AD1_13 = SDR["AD1_13"].ToString();
                    AD1_14 = SDR["AD1_14"].ToString();
                    AD1_15 = SDR["AD1_15"].ToString();

                    // HTM2 is reset and refilled from the untouched row template for each row, so
                    // markers replaced for one row never leak into the next.
                    HTM2.Length = 0;
                    HTM2.Append(HTM1);

                    HTM2.Replace("<!--广告人-->", U1_1_);
                    // GetAD1_7 runs its own P_QZ_AD2 query, so each listed row costs an extra
                    // lookup.
                    HTM2.Replace("<!--类型-->", GetAD1_8(AD1_8));
                    HTM2.Replace("<!--播放方式-->", GetAD1_2(AD1_2));
                    HTM2.Replace("<!--计费方式-->", GetAD1_3(AD1_3));
                    HTM2.Replace("<!--广告位-->", GetAD1_7(AD1_7));
                    HTM2.Replace("<!--广告价-->", AD1_14);
                    HTM2.Replace("<!--广告数-->", AD1_4);
                    // AD1_15 must parse as a date; only the short date part is shown.
                    HTM2.Replace("<!--申请日-->", Convert.ToDateTime(AD1_15).ToShortDateString().ToString());

                    D1_4_2 = "";
                    // AD1_13 "0" is shown as reviewed and "1" as unreviewed. A privileged user
                    // gets a link to D1_4_1 whose Sel flips the value (0 becomes 1, 1 becomes 0);
                    // others see plain text.
                    switch (LoginPower)
                    {
                        case "Y":
                            switch (AD1_13)
                            {
                                case "0": D1_4_2 = "<a class=adm1 href=TelvoNo.aspx?A=D1_4_1&AD1_ID=" + AD1_ID + "&Sel=1>已审</a>"; break;
                                case "1": D1_4_2 = "<a class=adm0 href=TelvoNo.aspx?A=D1_4_1&AD1_ID=" + AD1_ID + "&Sel=0>未审</a>"; break;
                                default: break;
                            }
                            break;
                        default:
                            switch (AD1_13)
                            {
                                case "0": D1_4_2 = "已审"; break;
                                case "1": D1_4_2 = "未审"; break;
                                default: break;
                            }
                            break;
                    }
                    HTM2.Replace("<!--审核-->", D1_4_2);
                    D1_4_2 = "";
                    // Start and stop links appear only for reviewed ads (AD1_13 "0"); AD1_1 "1"
                    // shows the playing link with Sel=0 and anything else the stopped link with
                    // Sel=1, both routed to D1_4_2.
                    if (AD1_13 == "0")
                    {
                        D1_4_2 = "<a class=adm0 href=TelvoNo.aspx?A=D1_4_2&AD1_ID=" + AD1_ID + "&Sel=1>停止</a>";
                        if (AD1_1 == "1") { D1_4_2 = "<a class=adm1 href=TelvoNo.aspx?A=D1_4_2&AD1_ID=" + AD1_ID + "&Sel=0>播放</a>"; }
                    }
                    else { D1_4_2 = "停止"; if (AD1_1 == "1") { D1_4_2 = "播放"; } }
                    HTM2.Replace("<!--播放-->", D1_4_2);

                    D1_4_2 = "";
                    // The shown count column shows AD1_5 for display billing "3" and AD1_6 for
                    // click billing "4"; other billing values leave it blank.
                    switch (AD1_3)
                    {
                        case "3": D1_4_2 = AD1_5; break;
                        case "4": D1_4_2 = AD1_6; break;
                        default: break;
                    }
                    HTM2.Replace("<!--已投数-->", D1_4_2);

                    D1_4_2 = "";
                    // The preview is a small 100 by 30 version of the ad; link and file values go
                    // through Attr so they sit inside quoted, encoded attributes, and text ads are
                    // cut by strLen to 50.
                    switch (AD1_8)
                    {
                        case "1":
                            D1_4_2 = "<a href=" + Attr(AD1_10) + " target=_blank><img src=" + Attr(AD1_9) + " border=0 width=100 height=30></a>"; break;
                        case "2":
                            D1_4_2 = "<a href=" + Attr(AD1_10) + " target=_blank>" + belrinia.strLen(AD1_9, 50) + "</a>"; break;
                        case "3":
                            D1_4_2 = "<a href=" + Attr(AD1_10) + " target=_blank><OBJECT classid=clsid:CFCDAA03-8BE4-11cf-B84B-0020AFBBCCFA class=OBJECT id=RAOCX width=100 height=30><PARAM NAME=SRC VALUE=" + Attr(AD1_9) + "><PARAM NAME=CONSOLE VALUE=Clip1><PARAM NAME=CONTROLS VALUE=imagewindow><PARAM NAME=AUTOSTART VALUE=true></OBJECT><br><OBJECT classid=CLSID:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA height=30 id=video2 width=100><PARAM NAME=SRC VALUE=" + Attr(AD1_9) + "><PARAM NAME=AUTOSTART VALUE=-1><PARAM NAME=CONTROLS VALUE=controlpanel><PARAM NAME=CONSOLE VALUE=Clip1></OBJECT></a>"; break;
                        case "4":
                            D1_4_2 = "<a href=" + Attr(AD1_10) + " target=_blank><object classid=clsid:D27CDB6E-AE6D-11cf-96B8-444553540000 codebase=http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0 width=100 height=30><param name=movie value=" + Attr(AD1_9) + "><param name=quality value=high><embed src=" + Attr(AD1_9) + " quality=high pluginspage=http://www.macromedia.com/go/getflashplayer type=application/x-shockwave-flash width=100 height=30></embed></object></a>"; break;
                        default: break;
                    }
                    HTM2.Replace("<!--预览广告-->", D1_4_2);

                    D1_4_2 = "";

                    int Int_6 = Convert.ToInt32(AD1_6);
                    int Int_5 = Convert.ToInt32(AD1_5);

                    D1_4_2 = "<a class=adm0 href=TelvoNo.aspx?A=D1_4_3&AD1_ID=" + AD1_ID + ">修改</a>";
                    HTM2.Replace("<!--修改-->", D1_4_2);

                    D1_4_2 = "<a class=adm0 href=TelvoNo.aspx?A=D1_4_6&AD1_ID=" + AD1_ID + ">充值</a>";
                    HTM2.Replace("<!--充值-->", D1_4_2);
                    // Only privileged users get the charged or free toggle for D1_4_8: AD1_6 "0"
                    // shows the charged link with Sel=1, anything else the free link with Sel=0.
                    if (LoginPower == "Y")
                    {
                        if (AD1_6 == "0") { D1_4_2 = "<a class=adm0 href=TelvoNo.aspx?A=D1_4_8&AD1_ID=" + AD1_ID + "&Sel=1>计费</a>"; }
                        else { D1_4_2 = "<a class=adm1 href=TelvoNo.aspx?A=D1_4_8&AD1_ID=" + AD1_ID + "&Sel=0>免费</a>"; }
                    }
                    else { D1_4_2 = ""; }
                    HTM2.Replace("<!--计费状态-->", D1_4_2);

                    if (LoginPower == "Y")
                    {
                        // Delete goes through IS with a confirmation text and then navigates to
                        // D1_4_5; non-privileged users get no delete link here.
                        D1_4_2 = "<a class=adm0 href=javascript:IS(\"location.href='TelvoNo.aspx?A=D1_4_5&AD1_ID=" + AD1_ID + "'\",'你真的确定要删除？') >删除</a>";
                    }
                    else
                    {
                        D1_4_2 = "";
                    }
                    HTM2.Replace("<!--删除-->", D1_4_2);

                    HTM3.Append(HTM2);
                }
                SSC.Connection.Close();
                Conn.Close();
            }

            return HTM3.ToString();
        }
        //广告列表
        private string AD_List_MDB(string HTM1, string U1_1)
        {
            // Same rendering as AD_List_SQL but read through OleDb with belrinia.MyMDB; any change
            // to the row markup must be made in both.
            string SQL;

            string AD1_ID;
            string U1_1_;
            string AD1_1;
            string AD1_2;
            string AD1_3;
            string AD1_4;
            string AD1_5;
            string AD1_6;
            string AD1_7;
            string AD1_8;
            string AD1_9;
            string AD1_10;
            string AD1_11;
            string AD1_12;
            string AD1_13;
            string AD1_14;
            string AD1_15;
            string D1_4_2;

            string LoginPower = belrinia.User_Power(LoginName, "A14", "1");
            if (LoginPower == "Y")
            {
                SQL = "select * from P_QZ_AD1  order by AD1_ID DESC,AD1_13 DESC";
            }
            else
            {
                SQL = "select * from P_QZ_AD1 where U1_1='" + SqlText(U1_1) + "' order by AD1_ID DESC,AD1_13 DESC";
            }
            System.Text.StringBuilder HTM2 = new System.Text.StringBuilder();
            System.Text.StringBuilder HTM3 = new System.Text.StringBuilder();

            using (System.Data.OleDb.OleDbConnection Conn = new System.Data.OleDb.OleDbConnection(belrinia.MyMDB()))
            {
                System.Data.OleDb.OleDbCommand SSC = new System.Data.OleDb.OleDbCommand(SQL);
                SSC.Connection = Conn;
                SSC.Connection.Open();
                System.Data.OleDb.OleDbDataReader SDR = SSC.ExecuteReader();

                while (SDR.Read())
                {
                    AD1_ID = SDR["AD1_ID"].ToString();
                    U1_1_ = SDR["U1_1"].ToString();
                    AD1_1 = SDR["AD1_1"].ToString();
                    AD1_2 = SDR["AD1_2"].ToString();
                    AD1_3 = SDR["AD1_3"].ToString();
                    AD1_4 = SDR["AD1_4"].ToString();
                    AD1_5 = SDR["AD1_5"].ToString();
                    AD1_6 = SDR["AD1_6"].ToString();
                    AD1_7 = SDR["AD1_7"].ToString();
                    AD1_8 = SDR["AD1_8"].ToString();
                    AD1_9 = SDR["AD1_9"].ToString();
                    AD1_10 = SDR["AD1_10"].ToString();
                    AD1_11 = SDR["AD1_11"].ToString();
                    AD1_12 = SDR["AD1_12"].ToString();
                    AD1_13 = SDR["AD1_13"].ToString();
                    AD1_14 = SDR["AD1_14"].ToString();
                    AD1_15 = SDR["AD1_15"].ToString();

                    HTM2.Length = 0;
                    HTM2.Append(HTM1);

                    HTM2.Replace("<!--广告人-->", U1_1_);
                    HTM2.Replace("<!--类型-->", GetAD1_8(AD1_8));
                    HTM2.Replace("<!--播放方式-->", GetAD1_2(AD1_2));
                    HTM2.Replace("<!--计费方式-->", GetAD1_3(AD1_3));
                    HTM2.Replace("<!--广告位-->", GetAD1_7(AD1_7));
                    HTM2.Replace("<!--广告价-->", AD1_14);
                    HTM2.Replace("<!--广告数-->", AD1_4);
                    HTM2.Replace("<!--申请日-->", Convert.ToDateTime(AD1_15).ToShortDateString().ToString());

                    D1_4_2 = "";
                    switch (LoginPower)
                    {
                        case "Y":
                            switch (AD1_13)
                            {
                                case "0": D1_4_2 = "<a class=adm1 href=TelvoNo.aspx?A=D1_4_1&AD1_ID=" + AD1_ID + "&Sel=1>已审</a>"; break;
                                case "1": D1_4_2 = "<a class=adm0 href=TelvoNo.aspx?A=D1_4_1&AD1_ID=" + AD1_ID + "&Sel=0>未审</a>"; break;
                                default: break;
                            }
                            break;
                        default:
                            switch (AD1_13)
                            {
                                case "0": D1_4_2 = "已审"; break;
                                case "1": D1_4_2 = "未审"; break;
                                default: break;
                            }
                            break;
                    }
                    HTM2.Replace("<!--审核-->", D1_4_2);
                    D1_4_2 = "";
                    if (AD1_13 == "0")
                    {
                        D1_4_2 = "<a class=adm0 href=TelvoNo.aspx?A=D1_4_2&AD1_ID=" + AD1_ID + "&Sel=1>停止</a>";
                        if (AD1_1 == "1") { D1_4_2 = "<a class=adm1 href=TelvoNo.aspx?A=D1_4_2&AD1_ID=" + AD1_ID + "&Sel=0>播放</a>"; }
                    }
                    else { D1_4_2 = "停止"; if (AD1_1 == "1") { D1_4_2 = "播放"; } }
                    HTM2.Replace("<!--播放-->", D1_4_2);

                    D1_4_2 = "";
                    switch (AD1_3)
                    {
                        case "3": D1_4_2 = AD1_5; break;
                        case "4": D1_4_2 = AD1_6; break;
                        default: break;
                    }
                    HTM2.Replace("<!--已投数-->", D1_4_2);

                    D1_4_2 = "";
                    switch (AD1_8)
                    {
                        case "1":
                            D1_4_2 = "<a href=" + Attr(AD1_10) + " target=_blank><img src=" + Attr(AD1_9) + " border=0 width=100 height=30></a>"; break;
                        case "2":
                            D1_4_2 = "<a href=" + Attr(AD1_10) + " target=_blank>" + belrinia.strLen(AD1_9, 50) + "</a>"; break;
                        case "3":
                            D1_4_2 = "<a href=" + Attr(AD1_10) + " target=_blank><OBJECT classid=clsid:CFCDAA03-8BE4-11cf-B84B-0020AFBBCCFA class=OBJECT id=RAOCX width=100 height=30><PARAM NAME=SRC VALUE=" + Attr(AD1_9) + "><PARAM NAME=CONSOLE VALUE=Clip1><PARAM NAME=CONTROLS VALUE=imagewindow><PARAM NAME=AUTOSTART VALUE=true></OBJECT><br><OBJECT classid=CLSID:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA height=30 id=video2 width=100><PARAM NAME=SRC VALUE=" + Attr(AD1_9) + "><PARAM NAME=AUTOSTART VALUE=-1><PARAM NAME=CONTROLS VALUE=controlpanel><PARAM NAME=CONSOLE VALUE=Clip1></OBJECT></a>"; break;
                        case "4":
                            D1_4_2 = "<a href=" + Attr(AD1_10) + " target=_blank><object classid=clsid:D27CDB6E-AE6D-11cf-96B8-444553540000 codebase=http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0 width=100 height=30><param name=movie value=" + Attr(AD1_9) + "><param name=quality value=high><embed src=" + Attr(AD1_9) + " quality=high pluginspage=http://www.macromedia.com/go/getflashplayer type=application/x-shockwave-flash width=100 height=30></embed></object></a>"; break;
                        default: break;
                    }
                    HTM2.Replace("<!--预览广告-->", D1_4_2);

                    D1_4_2 = "";

                    int Int_6 = Convert.ToInt32(AD1_6);
                    int Int_5 = Convert.ToInt32(AD1_5);

                    D1_4_2 = "<a class=adm0 href=TelvoNo.aspx?A=D1_4_3&AD1_ID=" + AD1_ID + ">修改</a>";
                    HTM2.Replace("<!--修改-->", D1_4_2);
                    D1_4_2 = "<a class=adm0 href=TelvoNo.aspx?A=D1_4_6&AD1_ID=" + AD1_ID + ">充值</a>";
                    HTM2.Replace("<!--充值-->", D1_4_2);
                    if (LoginPower == "Y")
                    {
                        if (AD1_6 == "0") { D1_4_2 = "<a class=adm0 href=TelvoNo.aspx?A=D1_4_8&AD1_ID=" + AD1_ID + "&Sel=1>计费</a>"; }
                        else { D1_4_2 = "<a class=adm1 href=TelvoNo.aspx?A=D1_4_8&AD1_ID=" + AD1_ID + "&Sel=0>免费</a>"; }
                    }
                    else { D1_4_2 = ""; }
                    HTM2.Replace("<!--计费状态-->", D1_4_2);

                    if (LoginPower == "Y")
                    {
                        D1_4_2 = "<a class=adm0 href=javascript:IS(\"location.href='TelvoNo.aspx?A=D1_4_5&AD1_ID=" + AD1_ID + "'\",'你真的确定要删除？') >删除</a>";
                    }
                    else
                    {
                        D1_4_2 = "";
                    }
                    HTM2.Replace("<!--删除-->", D1_4_2);

                    HTM3.Append(HTM2);
                }

                SSC.Connection.Close();
                Conn.Close();
            }

            return HTM3.ToString();
        }

        //广告审核
        private void D1_4_1()
        {
            // Review toggle, privileged users only: it writes the Sel value into AD1_13 for the
            // given ad and drops that ad's cache so AD picks up the new state.
            string LoginPower = belrinia.User_Power(LoginName, "A14", "1");
            if (LoginPower != "Y") { belrinia.GoTo("TelvoNo.aspx?A=D1_4", "权限不够！"); }

            string SQL;
            string AD1_13 = belrinia.ckw2("Sel");
            string AD1_ID = belrinia.ckw2("AD1_ID");

            // SqlNum turns a non-numeric ID into 0, so a malformed ID updates no row with a
            // positive ID.
            SQL = "update P_QZ_AD1 set AD1_13='" + SqlText(AD1_13) + "' where AD1_ID=" + SqlNum(AD1_ID);
            belrinia.WriteDB(SQL);
            AD1_Del(AD1_ID);

            belrinia.GoTo("TelvoNo.aspx?A=D1_4");
        }
        //广告开启与关闭
        private void D1_4_2()
        {
            // Start or stop toggle: it writes Sel into AD1_1, but only for reviewed ads and only
            // for the owner or a privileged user.
            if (belrinia.User_HY(LoginName, "") == "N") { belrinia.GoTo("TelvoNo.aspx", "很抱歉！您还没有登陆。"); }

            string SQL;

            string LoginPower = belrinia.User_Power(LoginName, "A14", "1");

            string AD1_13 = belrinia.ckw2("Sel");
            string AD1_ID = belrinia.ckw2("AD1_ID");
            string AD1_1_;
            string U1_1_;
            string[] gets = new string[2];
            gets[0] = "";
            gets[1] = "";
            SQL = "select AD1_13,U1_1 from P_QZ_AD1 where AD1_ID=" + SqlNum(AD1_ID);
            // GetDB2 fills gets in the order of the listed columns, so gets[0] is AD1_13 and
            // gets[1] is U1_1; AD1_1_ therefore holds the review state, not the play state.
            belrinia.GetDB2(SQL, "AD1_13,U1_1", ref gets);
            AD1_1_ = gets[0].ToString();
            U1_1_ = gets[1].ToString();

            if (LoginPower != "Y")
            {
                if (LoginName != U1_1_) { belrinia.GoTo("TelvoNo.aspx?A=D1_4", "权限不够！"); }
            }

            // Only a reviewed ad (AD1_13 "0") is changed; any other value, including an empty one
            // from a missing row, gets the not-yet-approved message.
            switch (AD1_1_)
            {
                case "0":
                    SQL = "update P_QZ_AD1 set AD1_1='" + SqlText(AD1_13) + "' where AD1_ID=" + SqlNum(AD1_ID);
                    belrinia.WriteDB(SQL);
                    AD1_Ref();
                    AD1_Del(AD1_ID);
                    belrinia.GoTo("TelvoNo.aspx?A=D1_4");
                    break;
                default:
                    belrinia.GoTo("TelvoNo.aspx?A=D1_4", "广告还未审批！");
                    break;
            }
        }

        //广告修改页
        private void D1_4_3()
        {
            // Edit page: it shows one ad's content form and a preview, choosing the text-ad or
            // file-ad form section by type. Owners and privileged users can open it; others are
            // sent back.
            string SQL;

            if (belrinia.User_HY(LoginName, "") == "N") { belrinia.GoTo("TelvoNo.aspx", "很抱歉！您还没有登陆。"); }


            // The head is written before the ownership check below, so a refused user may already
            // have received page output when GoTo runs.
            web_head("4");

            belrinia.User_WZ(LoginName, M1_1, "4");

            string LoginPower = belrinia.User_Power(LoginName, "A14", "1");

            System.Text.StringBuilder HTM1 = new System.Text.StringBuilder();
            HTM1.Append(belrinia.ReadMB(M1_1, "4", "M1_5"));

            string AD1_ID = belrinia.ckw2("AD1_ID");

            string U1_1;
            string AD1_1;
            string AD1_2;
            string AD1_3;
            string AD1_4;
            string AD1_5;
            string AD1_6;
            string AD1_7;
            string AD1_8;
            string AD1_9;
            string AD1_10;
            string AD1_11;
            string AD1_12;
            string AD1_13;
            string AD1_14;
            string AD1_15;
            // Seventeen slots are pre-filled with "" so any column GetDB2 leaves unset reads as
            // empty; sixteen column names are requested.
            string[] gets = new string[17];
            for (int i = 0; i < 17; i++) { gets[i] = ""; }
            SQL = "select * from P_QZ_AD1 where AD1_ID=" + SqlNum(AD1_ID);
            belrinia.GetDB2(SQL, "U1_1,AD1_1,AD1_2,AD1_3,AD1_4,AD1_5,AD1_6,AD1_7,AD1_8,AD1_9,AD1_10,AD1_11,AD1_12,AD1_13,AD1_14,AD1_15", ref gets);
            U1_1 = gets[0].ToString();
            AD1_1 = gets[1].ToString();
            AD1_2 = gets[2].ToString();
            AD1_3 = gets[3].ToString();
            AD1_4 = gets[4].ToString();
            AD1_5 = gets[5].ToString();
            AD1_6 = gets[6].ToString();
            AD1_7 = gets[7].ToString();
            AD1_8 = gets[8].ToString();
            AD1_9 = gets[9].ToString();
            AD1_10 = gets[10].ToString();
            AD1_11 = gets[11].ToString();
            AD1_12 = gets[12].ToString();
            AD1_13 = gets[13].ToString();
            AD1_14 = gets[14].ToString();
            AD1_15 = gets[15].ToString();

            if (LoginPower != "Y")
            {
                if (LoginName != U1_1) { belrinia.GoTo("TelvoNo.aspx?A=D1_4", "权限不够！"); }
            }

            // The template must hold the "<!--广告内容代码-->" marker three times to give four parts.
            // Parts 0 and 3 are always kept, and only one of the middle two is kept.
            System.Text.RegularExpressions.Regex Reg = new System.Text.RegularExpressions.Regex("<!--广告内容代码-->");
            string[] getHTM1 = Reg.Split(HTM1.ToString());
            HTM1.Length = 0;
            HTM1.Append(getHTM1[0]);
            // Type "2" (text) keeps part 1 and every other type keeps part 2, so text ads and file
            // ads get different input sections.
            if (AD1_8 == "2")
            {
                HTM1.Append(getHTM1[1]);
            }
            else
            {
                HTM1.Append(getHTM1[2]);
            }
            HTM1.Append(getHTM1[3]);

            HTM1.Replace("<!--区公用代码-->", MB_Menu);
            HTM1.Replace("<!--AD1_ID-->", AD1_ID);

            string AD_HTM = "";
            // The preview markup matches the listing preview in AD_List_SQL, including the 100 by
            // 30 size.
            switch (AD1_8)
            {
                case "1":
                    AD_HTM = "<a href=" + Attr(AD1_10) + " target=_blank><img src=" + Attr(AD1_9) + " border=0 width=100 height=30></a>";
                    break;
                case "2":
                    AD_HTM = "<a href=" + Attr(AD1_10) + " target=_blank>" + belrinia.strLen(AD1_9, 50) + "</a>";
                    break;
                case "3":
                    AD_HTM = "<a href=" + Attr(AD1_10) + " target=_blank><OBJECT classid=clsid:CFCDAA03-8BE4-11cf-B84B-0020AFBBCCFA class=OBJECT id=RAOCX width=100 height=30><PARAM NAME=SRC VALUE=" + Attr(AD1_9) + "><PARAM NAME=CONSOLE VALUE=Clip1><PARAM NAME=CONTROLS VALUE=imagewindow><PARAM NAME=AUTOSTART VALUE=true></OBJECT><br><OBJECT classid=CLSID:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA height=30 id=video2 width=100><PARAM NAME=SRC VALUE=" + Attr(AD1_9) + "><PARAM NAME=AUTOSTART VALUE=-1><PARAM NAME=CONTROLS VALUE=controlpanel><PARAM NAME=CONSOLE VALUE=Clip1></OBJECT></a>";
                    break;
                case "4":
                    AD_HTM = "<a href=" + Attr(AD1_10) + " target=_blank><object classid=clsid:D27CDB6E-AE6D-11cf-96B8-444553540000 codebase=http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0 width=100 height=30><param name=movie value=" + Attr(AD1_9) + "><param name=quality value=high><embed src=" + Attr(AD1_9) + " quality=high pluginspage=http://www.macromedia.com/go/getflashplayer type=application/x-shockwave-flash width=100 height=30></embed></object></a>";
                    break;
                default:
                    break;
            }
            HTM1.Replace("<!--读取广告-->", AD_HTM);

            Response.Write(HTM1);

            web_end();
        }
        //广告内容修改
        private void D1_4_4()
        {
            // Saves edited content: it writes the posted AD1_9 content and AD1_10 link for the ad,
            // then drops its cache so AD serves the new content.
            if (belrinia.User_HY(LoginName, "") == "N") { belrinia.GoTo("TelvoNo.aspx", "很抱歉！您还没有登陆。"); }

            string SQL;

            string LoginPower = belrinia.User_Power(LoginName, "A14", "1");

            string AD1_ID = belrinia.cfw2("AD1_ID");     //获取AD1_ID
            string AD1_9 = belrinia.cfw2("AD1_9");     //获取AD1_9
            string AD1_10 = belrinia.cfw2("AD1_10");     //获取AD1_10

            // A missing posted ID stops with a prompt to pick an ad before any query runs.
            if (AD1_ID == "") { belrinia.GoTo("TelvoNo.aspx?A=D1_4", "请选择一个广告！"); }

            SQL = "select U1_1 from P_QZ_AD1 where AD1_ID=" + SqlNum(AD1_ID);
            string U1_1 = belrinia.GetDB(SQL, "U1_1");

            // Ownership is checked against the stored U1_1 unless the user is privileged, the same
            // rule used by the other row handlers.
            if (LoginPower != "Y")
            {
                if (LoginName != U1_1) { belrinia.GoTo("TelvoNo.aspx?A=D1_4", "权限不够！"); }
            }

            SQL = "update P_QZ_AD1 set AD1_9='" + SqlText(AD1_9) + "',AD1_10='" + SqlText(AD1_10) + "' where AD1_ID=" + SqlNum(AD1_ID);
            belrinia.WriteDB(SQL);
            AD1_Del(AD1_ID);

            belrinia.GoTo("TelvoNo.aspx?A=D1_4");
        }
        //广告删除
        private void D1_4_5()
        {
            // Deletes one ad for its owner or a privileged user, then clears both the all-ads list
            // and the row cache so AD no longer offers it.
            if (belrinia.User_HY(LoginName, "") == "N") { belrinia.GoTo("TelvoNo.aspx", "很抱歉！您还没有登陆。"); }

            string SQL;

            string LoginPower = belrinia.User_Power(LoginName, "A14", "1");
            string AD1_ID = belrinia.ckw2("AD1_ID");
            string U1_1;

            SQL = "select U1_1 from P_QZ_AD1 where AD1_ID=" + SqlNum(AD1_ID);
            U1_1 = belrinia.GetDB(SQL, "U1_1");

            if (LoginPower != "Y")
            {
                if (LoginName != U1_1) { belrinia.GoTo("TelvoNo.aspx?A=D1_4", "权限不够！"); }
            }

            SQL = "delete from P_QZ_AD1 where AD1_ID=" + SqlNum(AD1_ID);
            belrinia.WriteDB(SQL);
            AD1_Ref();
            AD1_Del(AD1_ID);

            belrinia.GoTo("TelvoNo.aspx?A=D1_4");
        }

        //增加广告投放
        private void D1_4_6()
        {
            // Top-up form: it shows one ad's settings, its price for the stored billing and play
            // mode, the total and used counts, and the user's points. Its client script caps the
            // extra count at what the points buy.
            if (belrinia.User_HY(LoginName, "") == "N") { belrinia.GoTo("TelvoNo.aspx", "很抱歉！您还没有登陆。"); }

            string SQL;

            web_head("5");

            belrinia.User_WZ(LoginName, M1_1, "5");

            System.Text.StringBuilder HTM1 = new System.Text.StringBuilder();
            HTM1.Append(belrinia.ReadMB(M1_1, "5", "M1_5"));

            string LoginPower = belrinia.User_Power(LoginName, "A14", "1");


            string AD1_ID = belrinia.ckw2("AD1_ID");

            string U1_1;
            string AD1_1;
            string AD1_2;
            string AD1_3;
            string AD1_4;
            string AD1_5;
            string AD1_6;
            string AD1_7;
            string AD1_8;
            string AD1_9;
            string AD1_10;
            string AD1_11;
            string AD1_12;
            string AD1_13;
            string AD2_;
            string UY;
            string[] gets = new string[17];
            for (int i = 0; i < 17; i++) { gets[i] = ""; }
            SQL = "select * from P_QZ_AD1 where AD1_ID=" + SqlNum(AD1_ID);
            belrinia.GetDB2(SQL, "U1_1,AD1_1,AD1_2,AD1_3,AD1_4,AD1_5,AD1_6,AD1_7,AD1_8,AD1_9,AD1_10,AD1_11,AD1_12,AD1_13,AD1_14,AD1_15", ref gets);
            U1_1 = gets[0].ToString();
            AD1_1 = gets[1].ToString();
            AD1_2 = gets[2].ToString();
            AD1_3 = gets[3].ToString();
            AD1_4 = gets[4].ToString();
            AD1_5 = gets[5].ToString();
            AD1_6 = gets[6].ToString();
            AD1_7 = gets[7].ToString();
            AD1_8 = gets[8].ToString();
            AD1_9 = gets[9].ToString();
            AD1_10 = gets[10].ToString();
            AD1_11 = gets[11].ToString();
            AD1_12 = gets[12].ToString();
            AD1_13 = gets[13].ToString();
            // The price column is built as in D1_2, but from the stored billing mode and play mode
            // rather than posted values.
            SQL = "select * from P_QZ_AD2 where AD2_ID='" + AD1_7 + "'";
            AD2_ = belrinia.GetDB(SQL, "AD2_" + AD1_3 + "_" + AD1_2);
            UY = gets[15].ToString();

            if (LoginPower != "Y")
            {
                if (LoginName != U1_1) { belrinia.GoTo("TelvoNo.aspx?A=D1_4", "权限不够！"); }
            }

            HTM1.Replace("<!--AD1_ID-->", AD1_ID);

            HTM1.Replace("<!--类型-->", GetAD1_8(AD1_8));
            HTM1.Replace("<!--播放方式-->", GetAD1_2(AD1_2));
            HTM1.Replace("<!--计费方式-->", GetAD1_3(AD1_3));
            HTM1.Replace("<!--选择广告位-->", GetAD1_7(AD1_7));
            HTM1.Replace("<!--广告价-->", AD2_);
            HTM1.Replace("<!--总广告数-->", AD1_4);
            HTM1.Replace("<!--已用广告数-->", AD1_5);
            string AD1_16_ = belrinia.User_Read(LoginName, "U1_16");
            HTM1.Replace("<!--用户积分-->", AD1_16_);

            HTM1.Replace("<!--区公用代码-->", MB_Menu);

            Response.Write(HTM1);

            belrinia.JsCk();
            Response.Write("<script>");
            // The same floor(points / price) limit as D1_2, but the minimum is 1, and the checks
            // apply to privileged users too.
            Response.Write("AD_J=" + AD2_ + ";");
            Response.Write("AD_M=" + AD1_16_ + ";");
            Response.Write("AD_G=parseInt(AD_M/AD_J);");
            Response.Write("document.L.AD1_4.value=AD_G;");
            Response.Write("document.all.MaxAD.innerHTML=AD_G;");
            Response.Write("function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.AD1_4.value,'广告次数')==0) {return false;}");
            Response.Write("AD_T=parseInt(document.L.AD1_4.value);");
            Response.Write("if(AD_T>AD_G) {alert('你的积分最多只能增加投放'+AD_G+'次广告！');return false;}");
            Response.Write("if(AD_T<1) {alert('最低限度要增加投放1次广告！');return false;}");


            Response.Write("}</script>");

            web_end();
        }
        //增加广告投放
        private void D1_4_7()
        {
            // Saves a top-up: it adds the posted count to the ad's total AD1_4 and deducts count
            // times price from the user's points, with the limit enforced for every user.
            string SQL;
            string AD1_1;
            string AD1_2;
            string AD1_3;
            string AD1_4;
            string AD1_5;
            string AD2_;
            string AD1_7;

            string AD1_ID = belrinia.cfw2("AD1_ID");     //获取AD1_ID
            AD1_4 = belrinia.cfw2("AD1_4");     //广告次数


            // A missing ID stops here, before the row is read.
            if (AD1_ID == "") { belrinia.GoTo("TelvoNo.ASPX", "丢失编号，操作被中止！"); }
            if (belrinia.User_HY(LoginName, "") == "N") { belrinia.GoTo("TelvoNo.aspx", "很抱歉！您还没有登陆。"); }

            string U1_1;
            string AD1_4_DB;
            string AD1_6;
            string AD1_8;
            string AD1_9;
            string AD1_10;
            string AD1_11;
            string AD1_12;
            string AD1_13;
            string AD1_15;
            string[] gets = new string[17];
            for (int i = 0; i < 17; i++) { gets[i] = ""; }
            SQL = "select * from P_QZ_AD1 where AD1_ID=" + SqlNum(AD1_ID);
            belrinia.GetDB2(SQL, "U1_1,AD1_1,AD1_2,AD1_3,AD1_4,AD1_5,AD1_6,AD1_7,AD1_8,AD1_9,AD1_10,AD1_11,AD1_12,AD1_13,AD1_14,AD1_15", ref gets);
            U1_1 = gets[0].ToString();
            AD1_1 = gets[1].ToString();
            AD1_2 = gets[2].ToString();
            AD1_3 = gets[3].ToString();
            AD1_4_DB = gets[4].ToString();
            AD1_5 = gets[5].ToString();
            AD1_6 = gets[6].ToString();
            AD1_7 = gets[7].ToString();
            AD1_8 = gets[8].ToString();
            AD1_9 = gets[9].ToString();
            AD1_10 = gets[10].ToString();
            AD1_11 = gets[11].ToString();
            AD1_12 = gets[12].ToString();
            AD1_13 = gets[13].ToString();
            SQL = "select * from P_QZ_AD2 where AD2_ID='" + AD1_7 + "'";
            AD2_ = belrinia.GetDB(SQL, "AD2_" + AD1_3 + "_" + AD1_2);
            AD1_15 = gets[15].ToString();

            belrinia.User_Read2(LoginName);
            int AD1_16_ = Convert.ToInt32(belrinia.User_Read(LoginName, "U1_16"));

            int AD2_1_ = Convert.ToInt32(AD2_);
            int AD1_4_ = Convert.ToInt32(AD1_4);

            int s;
            // Truncating division again: 300 points at price 7 allow s = 42, so a request for 43
            // is refused with an alert and history step back.
            s = AD1_16_ / AD2_1_;
            if (s < AD1_4_)
            {
                Response.Write("<script>alert('您最多能增加投放广告" + s + "次。');window.history.go(-1)</script>");
                Response.End();
            }
            if (AD1_4_ < 1)
            {
                Response.Write("<script>alert('最少要投放广告1次。');window.history.go(-1)</script>");
                Response.End();
            }

            // The new total is the stored count plus the added count, for example 200 + 50 = 250;
            // AD1_5 (already shown) is left as it is.
            int Int_X = Convert.ToInt32(AD1_4_DB) + AD1_4_;

            SQL = "update P_QZ_AD1 set AD1_4=" + Int_X + " where AD1_ID=" + SqlNum(AD1_ID);
            belrinia.WriteDB(SQL);
            AD1_Del(AD1_ID);

            // Points drop by the added count times the current price: 300 - 42 * 7 = 6.
            AD1_16_ = AD1_16_ - AD1_4_ * AD2_1_;
            belrinia.User_Up(LoginName, "U1_16", AD1_16_);

            belrinia.GoTo("TelvoNo.aspx?A=D1_4");
        }

        //广告计费状态
        private void D1_4_8()
        {
            // Privileged-only toggle of AD1_6 between charged ("0") and free ("1") using the Sel
            // value from the listing link.
            string LoginPower = belrinia.User_Power(LoginName, "A14", "1");
            if (LoginPower != "Y") { belrinia.GoTo("TelvoNo.aspx?A=D1_4", "权限不够！"); }

            string SQL;
            string AD1_6 = belrinia.ckw2("Sel");
            string AD1_ID = belrinia.ckw2("AD1_ID");

            SQL = "update P_QZ_AD1 set AD1_6='" + SqlText(AD1_6) + "' where AD1_ID=" + SqlNum(AD1_ID);
            belrinia.WriteDB(SQL);
            AD1_Ref();
            AD1_Del(AD1_ID);

            belrinia.GoTo("TelvoNo.aspx?A=D1_4");
        }

        //广告页面
        //浮动广告
        private void AD()
        {
            // Serves one ad for the slot given by "ID". It collects every ad in that slot that is
            // playing, reviewed and not used up (or free), and picks one at random. The response
            // carries no page template: play modes "1" to "3" go through belrinia.JsFly2, and mode
            // "4" writes a document.write statement.
            string AD2_1 = "";
            string AD2_2 = "";

            string AD1_ID;
            string AD1_1;
            string AD1_2;
            string AD1_3;
            string AD1_4;
            string AD1_5;
            string AD1_6;
            string AD1_8;
            string AD1_11;
            string AD1_10;
            string AD1_13;
            string AD1_12;
            string AD1_7;

            string D1_4_2;
            string AD_HTM;

            string AD_Width;
            string AD_Height;

            string AD_File;

            string Random1 = "";
            string Random2 = "";

            DateTime Date_1 = DateTime.Now;

            // Here "ID" is a slot ID (compared with AD1_7), whereas ADH reads "ID" as an ad ID.
            AD1_ID = belrinia.ckw2("ID");

            // NewURL is put in front of the stored file or text value, so embedding pages can
            // supply a base path.
            string NewURL = belrinia.ckw2("NewURL");

            // Without a slot ID the response ends empty.
            if (AD1_ID == "")
            {
                Response.End();
            }

            string User_IP = belrinia.User_IP();

            // Comes from the Application cache when present; each ID then has its row fields read
            // through the per-ad cache, which loads from the database on first use.
            string AllAD = Read_AD1();


            System.Text.StringBuilder YX = new System.Text.StringBuilder();
            foreach (string ID in AllAD.Split(','))
            {
                D1_4_2 = ID;
                if (D1_4_2 != "")
                {
                    AD1_7 = Read_AD1(D1_4_2, "AD1_7");
                    if (AD1_7 == AD1_ID)
                    {
                        AD1_1 = Read_AD1(D1_4_2, "AD1_1");
                        AD1_4 = Read_AD1(D1_4_2, "AD1_4");
                        AD1_5 = Read_AD1(D1_4_2, "AD1_5");
                        AD1_6 = Read_AD1(D1_4_2, "AD1_6");
                        AD1_11 = Read_AD1(D1_4_2, "AD1_11");
                        AD1_13 = Read_AD1(D1_4_2, "AD1_13");

                        int Int_4 = Convert.ToInt32(AD1_4);
                        int Int_5 = Convert.ToInt32(AD1_5);

                        DateTime Date_2 = Convert.ToDateTime(AD1_11);
                        TimeSpan ValueX = Date_1 - Date_2;
                        // Whole days since AD1_11, truncated: 25 hours gives 1 and triggers
                        // AD1_UP, 23 hours gives 0. The reset empties the IP list, so display
                        // counting restarts once a day per visitor.
                        int Int_3 = (int)ValueX.TotalDays;
                        if (Int_3 > 0)
                        {
                            AD1_UP(D1_4_2);
                        }

                        // Eligible means playing (AD1_1 "1") and reviewed (AD1_13 "0"), plus
                        // either shown count below the purchased count or free (AD1_6 "1"). For
                        // example, 500 bought and 500 shown is excluded unless free.
                        if (AD1_1 == "1" && AD1_13 == "0" && (Int_4 > Int_5 || AD1_6 == "1"))
                        {
                            YX.Append(D1_4_2).Append(",");
                        }
                    }
                }
            }
            // With no eligible ad the string is empty and Split yields one empty entry, so the
            // random pick selects an empty ID.
            D1_4_2 = YX.ToString().TrimEnd(',');
            string[] AD_List = D1_4_2.TrimEnd(',').Split(',');
            int ADS = AD_List.Length;
            System.Random R = new System.Random();
            // Random.Next(n) returns 0 to n-1, so every eligible ad has equal chance.
            int ADS_Int = R.Next(ADS);

            D1_4_2 = AD_List[ADS_Int].ToString();
            AD1_2 = Read_AD1(D1_4_2, "AD1_2");
            AD1_3 = Read_AD1(D1_4_2, "AD1_3");
            AD1_7 = Read_AD1(D1_4_2, "AD1_7");
            AD1_8 = Read_AD1(D1_4_2, "AD1_8");
            AD_File = NewURL + Read_AD1(D1_4_2, "AD1_9");
            AD1_10 = Read_AD1(D1_4_2, "AD1_10");
            AD1_12 = Read_AD1(D1_4_2, "AD1_12");
            // Width and height come from the slot's AD2_1 and AD2_2, cached per slot by Read_AD2.
            Read_AD2(AD1_7, ref AD2_1, ref AD2_2);
            AD_Width = AD2_1;
            AD_Height = AD2_2;

            AD_HTM = "";
            // Billing "3" counts displays: the ad links straight to its target and is counted
            // here, but only for an IP not already in AD1_12. Any other billing routes the link
            // through ADH, which does the counting on click.
            switch (AD1_3)
            {
                case "3": //显示投放
                    switch (AD1_8)
                    {
                        case "1": //图片
                            AD_HTM = "<a href=" + Attr(AD1_10) + " target=_blank><img src=" + Attr(AD_File) + " border=0 width=" + AD_Width + " height=" + AD_Height + "></a>";
                            break;
                        case "2": //文字
                            AD_HTM = "<a href=" + Attr(AD1_10) + " target=_blank>" + AD_File + "</a>";
                            break;
                        case "3": //媒体
                            AD_HTM = "<a href=" + Attr(AD1_10) + " target=_blank><OBJECT classid=clsid:CFCDAA03-8BE4-11cf-B84B-0020AFBBCCFA class=OBJECT id=RAOCX width=" + AD_Width + " height=" + AD_Height + "><PARAM NAME=SRC VALUE=" + Attr(AD_File) + "><PARAM NAME=CONSOLE VALUE=Clip1><PARAM NAME=CONTROLS VALUE=imagewindow><PARAM NAME=AUTOSTART VALUE=true></OBJECT><br><OBJECT classid=CLSID:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA height=" + AD_Height + " id=video2 width=" + AD_Width + "><PARAM NAME=SRC VALUE=" + Attr(AD_File) + "><PARAM NAME=AUTOSTART VALUE=-1><PARAM NAME=CONTROLS VALUE=controlpanel><PARAM NAME=CONSOLE VALUE=Clip1></OBJECT></a>";
                            break;
                        case "4": //Flash
                            AD_HTM = "<a href=" + Attr(AD1_10) + " target=_blank><object classid=clsid:D27CDB6E-AE6D-11cf-96B8-444553540000 codebase=http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0 width=" + AD_Width + " height=" + AD_Height + "><param name=movie value=" + Attr(AD_File) + "><param name=quality value=high><embed src=" + Attr(AD_File) + " quality=high pluginspage=http://www.macromedia.com/go/getflashplayer type=application/x-shockwave-flash width=" + AD_Width + " height=" + AD_Height + "></embed></object></a>";
                            break;
                        default:
                            break;
                    }

                    if (belrinia.IsIN(User_IP, AD1_12) == "N") { AD1_Add(D1_4_2, User_IP); }

                    break;
                default: //点击投放
                    switch (AD1_8)
                    {
                        case "1": //图片
                            AD_HTM = "<a href=TelvoNo.aspx?A=ADH&ID=" + D1_4_2 + " target=_blank><img src=" + Attr(AD_File) + " border=0 width=" + AD_Width + " height=" + AD_Height + "></a>";
                            break;
                        case "2": //文字
                            AD_HTM = "<a href=TelvoNo.aspx?A=ADH&ID=" + D1_4_2 + " target=_blank>" + AD_File + "</a>";
                            break;
                        case "3": //媒体
                            AD_HTM = "<a href=TelvoNo.aspx?A=ADH&ID=" + D1_4_2 + " target=_blank><OBJECT classid=clsid:CFCDAA03-8BE4-11cf-B84B-0020AFBBCCFA class=OBJECT id=RAOCX width=" + AD_Width + " height=" + AD_Height + "><PARAM NAME=SRC VALUE=" + Attr(AD_File) + "><PARAM NAME=CONSOLE VALUE=Clip1><PARAM NAME=CONTROLS VALUE=imagewindow><PARAM NAME=AUTOSTART VALUE=true></OBJECT><br><OBJECT classid=CLSID:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA height=" + AD_Height + " id=video2 width=" + AD_Width + "><PARAM NAME=SRC VALUE=" + Attr(AD_File) + "><PARAM NAME=AUTOSTART VALUE=-1><PARAM NAME=CONTROLS VALUE=controlpanel><PARAM NAME=CONSOLE VALUE=Clip1></OBJECT></a>";
                            break;
                        case "4": //Flash
                            AD_HTM = "<a href=TelvoNo.aspx?A=ADH&ID=" + D1_4_2 + " target=_blank><object classid=clsid:D27CDB6E-AE6D-11cf-96B8-444553540000 codebase=http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0 width=" + AD_Width + " height=" + AD_Height + "><param name=movie value=" + Attr(AD_File) + "><param name=quality value=high><embed src=" + Attr(AD_File) + " quality=high pluginspage=http://www.macromedia.com/go/getflashplayer type=application/x-shockwave-flash width=" + AD_Width + " height=" + AD_Height + "></embed></object></a>";
                            break;
                        default:
                            break;
                    }
                    break;
            }
            // Two values from 0 to 299 form part of the element ID and are also passed to JsFly2,
            // so two copies of the same ad on a page are unlikely to share an ID.
            Random2 = R.Next(300).ToString();
            Random1 = R.Next(300).ToString();
            string ID_RN = "AD" + D1_4_2 + Random2 + Random1;


            // Play modes map to JsFly2 motion names: "1" Fly, "2" Left, "3" Right. Mode "4" writes
            // the markup in place, and any other value writes nothing.
            switch (AD1_2)
            {
                case "1":
                    belrinia.JsFly2(ID_RN, AD_HTM, Random2, Random1, "Fly", AD_Width);
                    break;
                case "2":
                    belrinia.JsFly2(ID_RN, AD_HTM, Random2, Random1, "Left", AD_Width);
                    break;
                case "3":
                    belrinia.JsFly2(ID_RN, AD_HTM, Random2, Random1, "Right", AD_Width);
                    break;
                case "4":
                    Response.Write("document.write('" + AD_HTM + "')");
                    break;
                default:
                    break;
            }
        }
        //广告点击计数
        private void ADH()
        {
            // Click counter for ads whose billing is not "3": it counts the click with the
            // visitor's IP and forwards to the ad's stored link AD1_10; an empty "ID" ends the
            // response.
            string AD1_ID = belrinia.ckw2("ID");

            if (AD1_ID == "")
            {
                Response.End();
            }

            string User_IP = belrinia.User_IP();

            // Every click is counted; unlike the display path in AD, there is no check against the
            // stored IP list here.
            AD1_Add(AD1_ID, User_IP);
            belrinia.GoTo(Read_AD1(AD1_ID, "AD1_10"));
        }
        //用户点击广告后，增加广告投放数，并写入用户IP
        private void AD1_Add(string AD1_ID, string IP)
        {
            // Adds one to the shown or clicked count AD1_5 and puts the visitor IP at the front of
            // AD1_12. It writes both the database row and the cached fields, so AD sees the new
            // values without a reload.
            string SQL;
            string AD1_5;
            string AD1_12;

            string AppID;

            System.Text.StringBuilder NewAD1_12 = new System.Text.StringBuilder();

            AD1_5 = Read_AD1(AD1_ID, "AD1_5");
            // The cached count must be numeric; "7" becomes 8.
            int Int_5 = Convert.ToInt32(AD1_5) + 1;
            AD1_5 = Int_5.ToString();
            NewAD1_12.Append(IP).Append(",").Append(Read_AD1(AD1_ID, "AD1_12"));
            AD1_12 = NewAD1_12.ToString().TrimEnd(',');


            SQL = "update P_QZ_AD1 set AD1_5=" + AD1_5 + ",AD1_12='" + SqlText(AD1_12) + "' where AD1_ID=" + SqlNum(AD1_ID);
            belrinia.WriteDB(SQL);

            // Only the two changed cache fields are replaced; the row's flag and other fields
            // stay, so no reload is triggered.
            AppID = "AD_AD1_ID_" + AD1_ID;
            Application.Lock();
            Application[AppID + "_AD1_5"] = AD1_5;
            Application[AppID + "_AD1_12"] = AD1_12;
            Application.UnLock();
        }
        //读取过期广告
        //重置广告IP列表
        private void AD1_UP(string AD1_ID)
        {
            // Starts a new daily window for one ad: AD1_11 becomes now and the IP list is emptied,
            // both in the table and in the cached fields that AD reads afterwards.
            string SQL;

            SQL = "update P_QZ_AD1 set AD1_11='" + DateTime.Now + "',AD1_12='' where AD1_ID=" + AD1_ID;
            belrinia.WriteDB(SQL);

            string AppID;

            AppID = "AD_AD1_ID_" + AD1_ID;
            Application.Lock();
            Application[AppID + "_AD1_11"] = DateTime.Now;
            Application[AppID + "_AD1_12"] = "";
            Application.UnLock();
        }
        //读取全站广告编号
        private string Read_AD1()
        {
            // Returns the comma-separated IDs of all ads, from Application["AD_All_AD1_ID"] when
            // set or from the database otherwise; the loaded list is stored back so later requests
            // skip the query.
            string AD1_ID_1;

            AD1_ID_1 = "";

            System.Text.StringBuilder AD1_ID_1x = new System.Text.StringBuilder();
            AD1_ID_1x.Append(Application["AD_All_AD1_ID"]);
            // An empty cached list counts as absent, so with zero ads the query runs on every
            // call.
            if (AD1_ID_1x.ToString() == "")
            {
                switch (belrinia.SelSQL())
                {
                    case "0":
                        AD1_ID_1 = Read_AD1_SQL();
                        break;
                    case "1":
                        AD1_ID_1 = Read_AD1_MDB();
                        break;
                    default:
                        break;
                }

                AD1_ID_1x.Length = 0;
                AD1_ID_1x.Append(AD1_ID_1);

                Application.Lock();
                Application["AD_All_AD1_ID"] = AD1_ID_1;
                Application.UnLock();
            }

            return AD1_ID_1x.ToString();  //返回全站广告编号
        }
        //刷新全站广告编号
        private void AD1_Ref()
        {
            // Removing the key makes the next Read_AD1() call reload the ID list, which must
            // happen after any insert or delete so AD neither misses new ads nor offers deleted
            // ones.
            Application.Lock();
            Application.Remove("AD_All_AD1_ID");
            Application.UnLock();
        }
        //读取全站广告编号
        private string Read_AD1_SQL()
        {
            // Joins every AD1_ID in P_QZ_AD1 with commas via SqlClient, for example rows 3, 8 and
            // 12 give "3,8,12"; no rows give "".
            string SQL;
            System.Text.StringBuilder HTM1 = new System.Text.StringBuilder();

            SQL = "select AD1_ID from P_QZ_AD1";

            using (System.Data.SqlClient.SqlConnection Conn = new System.Data.SqlClient.SqlConnection(belrinia.MySQL()))
            {
                System.Data.SqlClient.SqlCommand SSC = new System.Data.SqlClient.SqlCommand(SQL);
                SSC.Connection = Conn;
                SSC.Connection.Open();
                System.Data.SqlClient.SqlDataReader SDR = SSC.ExecuteReader();

                while (SDR.Read())
                {
                    HTM1.Append(SDR["AD1_ID"]).Append(",");
                }

                SSC.Connection.Close();
                Conn.Close();
            }
            return HTM1.ToString().TrimEnd(',');
        }
        //读取全站广告编号
        private string Read_AD1_MDB()
        {
            // Same ID list as Read_AD1_SQL, read through OleDb.
            string SQL;
            System.Text.StringBuilder HTM1 = new System.Text.StringBuilder();

            SQL = "select AD1_ID from P_QZ_AD1";

            using (System.Data.OleDb.OleDbConnection Conn = new System.Data.OleDb.OleDbConnection(belrinia.MyMDB()))
            {
                System.Data.OleDb.OleDbCommand SSC = new System.Data.OleDb.OleDbCommand(SQL);
                SSC.Connection = Conn;
                SSC.Connection.Open();
                System.Data.OleDb.OleDbDataReader SDR = SSC.ExecuteReader();

                while (SDR.Read())
                {
                    HTM1.Append(SDR["AD1_ID"]).Append(",");
                }

                SSC.Connection.Close();
                Conn.Close();
            }
            return HTM1.ToString().TrimEnd(',');
        }
        //读取某一个广告ID数组写入程序池
        private void Read_AD1(string AD1_ID)
        {
            // Makes sure one ad's fields are in Application state. The key "AD_AD1_ID_" plus the
            // ID holds a "Y" flag, and each column is stored under that key plus "_" plus the
            // column name; an existing flag means no query is run.
            string SQL;

            string AppID;
            System.Text.StringBuilder AppID_Load = new System.Text.StringBuilder();

            //获取是否写入程序池
            AppID = "AD_AD1_ID_" + AD1_ID;
            AppID_Load.Append(Application[AppID]);


            // Only the flag is tested, so cached fields stay as loaded until AD1_Del removes the
            // flag or the counters overwrite single fields.
            if (AppID_Load.ToString() == "")    //如果没有写入程序池
            {
                string U1_1;
                string AD1_1;
                string AD1_2;
                string AD1_3;
                string AD1_4;
                string AD1_5;
                string AD1_6;
                string AD1_7;
                string AD1_8;
                string AD1_9;
                string AD1_10;
                string AD1_11;
                string AD1_12;
                string AD1_13;
                string AD1_14;
                string AD1_15;

                // Unset slots stay "", so a missing row is cached as a set of empty fields with
                // the flag "Y".
                string[] gets = new string[17];
                for (int i = 0; i < 17; i++) { gets[i] = ""; }
                SQL = "select * from P_QZ_AD1 where AD1_ID=" + SqlNum(AD1_ID);
                belrinia.GetDB2(SQL, "U1_1,AD1_1,AD1_2,AD1_3,AD1_4,AD1_5,AD1_6,AD1_7,AD1_8,AD1_9,AD1_10,AD1_11,AD1_12,AD1_13,AD1_14,AD1_15", ref gets);
                U1_1 = gets[0].ToString();
                AD1_1 = gets[1].ToString();
                AD1_2 = gets[2].ToString();
                AD1_3 = gets[3].ToString();
                AD1_4 = gets[4].ToString();
                AD1_5 = gets[5].ToString();
                AD1_6 = gets[6].ToString();
                AD1_7 = gets[7].ToString();
                AD1_8 = gets[8].ToString();
                AD1_9 = gets[9].ToString();
                AD1_10 = gets[10].ToString();
                AD1_11 = gets[11].ToString();
                AD1_12 = gets[12].ToString();
                AD1_13 = gets[13].ToString();
                AD1_14 = gets[14].ToString();
                AD1_15 = gets[15].ToString();

                // All fields and the flag are written under one lock, so another request never
                // sees the flag without its fields.
                Application.Lock();
                Application[AppID] = "Y";
                Application[AppID + "_U1_1"] = U1_1;
                Application[AppID + "_AD1_1"] = AD1_1;
                Application[AppID + "_AD1_2"] = AD1_2;
                Application[AppID + "_AD1_3"] = AD1_3;
                Application[AppID + "_AD1_4"] = AD1_4;
                Application[AppID + "_AD1_5"] = AD1_5;
                Application[AppID + "_AD1_6"] = AD1_6;
                Application[AppID + "_AD1_7"] = AD1_7;
                Application[AppID + "_AD1_8"] = AD1_8;
                Application[AppID + "_AD1_9"] = AD1_9;
                Application[AppID + "_AD1_10"] = AD1_10;
                Application[AppID + "_AD1_11"] = AD1_11;
                Application[AppID + "_AD1_12"] = AD1_12;
                Application[AppID + "_AD1_13"] = AD1_13;
                Application[AppID + "_AD1_14"] = AD1_14;
                Application[AppID + "_AD1_15"] = AD1_15;
                Application.UnLock();
            }
        }
        //读取某一个广告写入程序池
        private string Read_AD1(string AD1_ID, string AD1)
        {
            // Returns one cached column for one ad, loading the row first when needed; the field
            // name must match a stored suffix such as "AD1_12", otherwise the result is "".
            Read_AD1(AD1_ID);

            string AppID = "AD_AD1_ID_" + AD1_ID;

            System.Text.StringBuilder TTT = new System.Text.StringBuilder();
            // Appending the Application value to a StringBuilder turns a missing value into "" and
            // a stored DateTime into its string form.
            TTT.Append(Application[AppID + "_" + AD1]);

            return TTT.ToString();
        }
        //删除某一个广告ID数组写入程序池
        private void AD1_Del(string AD1_ID)
        {
            // Drops one ad's flag and all sixteen field keys under a single lock, so the next
            // Read_AD1 call reloads the whole row from the table.
            string AppID;
            AppID = "AD_AD1_ID_" + AD1_ID;

            Application.Lock();
            Application.Remove(AppID);
            Application.Remove(AppID + "_U1_1");
            Application.Remove(AppID + "_AD1_1");

            Application.Remove(AppID + "_AD1_2");
            Application.Remove(AppID + "_AD1_3");
            Application.Remove(AppID + "_AD1_4");
            Application.Remove(AppID + "_AD1_5");
            Application.Remove(AppID + "_AD1_6");
            Application.Remove(AppID + "_AD1_7");
            Application.Remove(AppID + "_AD1_8");
            Application.Remove(AppID + "_AD1_9");
            Application.Remove(AppID + "_AD1_10");
            Application.Remove(AppID + "_AD1_11");
            Application.Remove(AppID + "_AD1_12");
            Application.Remove(AppID + "_AD1_13");
            Application.Remove(AppID + "_AD1_14");
            Application.Remove(AppID + "_AD1_15");
            Application.UnLock();
        }
        //读取广告位数组写入程序池
        private void Read_AD2(string AD2_ID, ref string AD2_1, ref string AD2_2)
        {
            // Returns a slot's width AD2_1 and height AD2_2 through the ref parameters. It uses
            // the Application cache under "AD_AD2_ID_" plus the slot ID, and queries P_QZ_AD2 only
            // when that flag is missing.
            string SQL;

            string AppID;
            System.Text.StringBuilder AD2_1x = new System.Text.StringBuilder();
            System.Text.StringBuilder AD2_2x = new System.Text.StringBuilder();

            //获取是否写入程序池
            AppID = "AD_AD2_ID_" + AD2_ID;
            AD2_1x.Append(Application[AppID]);

            // Once the flag is set, later calls use the cached width and height for that slot
            // without querying.
            if (AD2_1x.Length < 1)
            {
                string[] gets = new string[2];
                for (int i = 0; i < 2; i++) { gets[i] = ""; }
                SQL = "select * from P_QZ_AD2 where AD2_ID='" + AD2_ID + "'";
                belrinia.GetDB2(SQL, "AD2_1,AD2_2", ref gets);

                Application.Lock();
                Application[AppID] = "Y";
                Application[AppID + "_AD2_1"] = gets[0];
                Application[AppID + "_AD2_2"] = gets[1];
                Application.UnLock();
            }

            // The builder that held the flag is cleared and reused for the width, so the returned
            // values come from the cache in both branches.
            AD2_1x.Length = 0;

            AD2_1x.Append(Application[AppID + "_AD2_1"]);
            AD2_2x.Append(Application[AppID + "_AD2_2"]);

            AD2_1 = AD2_1x.ToString();
            AD2_2 = AD2_2x.ToString();
        }

        //广告播放方式
        private string GetAD1_2(string A)
        {
            // Maps play mode codes "1" to "4" to their labels; any other code gives "", which D1_2
            // and D1_3 treat as invalid input.
            string s = "";
            switch (A)
            {
                case "1": s = "飘动"; break;
                case "2": s = "左浮"; break;
                case "3": s = "右浮"; break;
                case "4": s = "固定"; break;
                default: break;
            }
            return s;
        }
        //计费方式
        private string GetAD1_3(string A)
        {
            // Only billing codes "3" (display) and "4" (click) have labels; AD uses "3" to count
            // displays and routes every other code through ADH.
            string s = "";
            switch (A)
            {
                case "3": s = "显示"; break;
                case "4": s = "点击"; break;
                default: break;
            }
            return s;
        }
        //广告位选择
        private string GetAD1_7(string AD2_ID)
        {
            // Builds the slot label "(id).width*height(AD2_5)" with a lookup in P_QZ_AD2; for
            // example slot 5 at 468 by 60 gives "(5).468*60(" followed by the AD2_5 value and ")".
            string SQL;

            string[] gets = new string[3];
            gets[0] = "";
            gets[1] = "";
            gets[2] = "";
            SQL = "select * from P_QZ_AD2 where AD2_ID='" + SqlText(AD2_ID) + "'";
            belrinia.GetDB2(SQL, "AD2_1,AD2_2,AD2_5", ref gets);

            string s = "(" + AD2_ID + ")." + gets[0].ToString() + "*" + gets[1].ToString() + "(" + gets[2].ToString() + ")";

            return s;
        }
        //广告类型
        private string GetAD1_8(string A)
        {
            // Maps ad type codes "1" to "4" to labels; the same codes choose the preview and
            // display markup in the list, edit and serving code.
            string s = "";
            switch (A)
            {
                case "1": s = "图片"; break;
                case "2": s = "文字"; break;
                case "3": s = "媒体"; break;
                case "4": s = "Flash"; break;
                default: break;
            }
            return s;
        }
        //SQL文本转义
        private string SqlText(string s)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL string, for
            // example O'Neil becomes O''Neil; null gives "".
            if (s == null) { return ""; }
            return s.Replace("'", "''");
        }
        //HTML属性值：加双引号并转义
        private string Attr(string s)
        {
            // Encodes the value with HtmlAttributeEncode and wraps it in double quotes, so callers
            // insert it right after "=" with no quotes of their own.
            return "\"" + System.Web.HttpUtility.HtmlAttributeEncode(s) + "\"";
        }
        //SQL数字校验
        private string SqlNum(string s)
        {
            // Returns the input when it is made only of ASCII digits and "0" otherwise: "007"
            // stays "007", "12a" and "" become "0". It keeps numeric SQL parts numeric, and a
            // mismatch with the input serves as a validity test.
            if (s == null || s.Length == 0) { return "0"; }
            foreach (char ch in s)
            {
                if (ch < '0' || ch > '9') { return "0"; }
            }
            return s;
        }
        //注册校验参数
        private string RegKey()
        {
            // Builds a dash-separated number string from the current year, month, day, hour and
            // minute, and passes it to IsReg. The value changes each minute, and month, day, hour
            // and minute have no zero padding.
            int NNN = 3;
            int ZZZ = 30;
            DateTime Now = DateTime.Now;
            string Sel = Now.Year.ToString() + Now.Month.ToString() + Now.Day.ToString() + Now.Hour.ToString() + Now.Minute.ToString();

            System.Text.StringBuilder y2 = new System.Text.StringBuilder();
            for (int xx = 0; xx < Sel.Length; xx++)
            {
                // A char plus an int is an int in C#, so each digit becomes a number: digit '2'
                // (code 50) at index 0 gives 50 + 3 + 0 = 53.
                y2.Append((Sel[xx] + NNN + xx)).Append("-");
            }
            Sel = y2.ToString().TrimEnd('-');
            y2.Length = 0;
            for (int zz = 0; zz < Sel.Length; zz++)
            {
                // The second pass walks the characters of the first result, dashes included: for
                // "53-..." it gives 53 + 30 + 0 = 83, 51 + 30 + 1 = 82, then '-' (45) + 30 + 2 =
                // 77.
                y2.Append((Sel[zz] + ZZZ + zz)).Append("-");
            }
            return y2.ToString().TrimEnd('-');
        }




        //代码自动生成

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        /// <summary>
        /// Attaches Page_Load to the Load event before the base init runs; without it no handler
        /// would ever execute.
        /// </summary>
        override protected void OnInit(System.EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
    }
}

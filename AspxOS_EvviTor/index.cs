/*
 * Serves an entry page that either sends the visitor to a target stored for the requested host
 * name or renders a template page. Page_Load first calls the helper's registration check with a
 * minute-based key from BuildRegKey and reads the login cookie. Read_Domain then loads the P_QZ_B7
 * table into Application state once per application, from SQL Server or an OLE DB source. If no
 * target is stored for the host, D1_1 renders the page through web_head, the template and web_end.
 */
using System;
using System.Web.UI;
using AspxOS_Tools;

namespace AspxOS_EvviTor
{
    public class index : Page
    {
        DateTime BeginTime;
        pnx helper = new pnx();
        string AspxOS_NO; string AspxOS_Name; string AspxOS_Ver; string AspxOS_Chg; string AspxOS_Reg;
        string M1_1;
        string MB_Menu;
        string LoginName;
        private int AspxOS_MaxUser;

        public index()
        {
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(Page_Load);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Written before anything else, so a page loaded inside a frame moves itself to the
            // top window.
            Response.Write("<script>if (top.location !== self.location) {top.location=self.location;}</script>");

            BeginTime = DateTime.Now;
            M1_1 = "I"; AspxOS_NO = "0"; AspxOS_Chg = "0";
            string Me = ""; string RegTo = ""; string RegDate = "";
            helper.IsReg(BuildRegKey(), AspxOS_NO, ref AspxOS_Name, ref AspxOS_Ver, ref AspxOS_MaxUser, ref AspxOS_Reg, ref Me, ref RegTo, ref RegDate);

            LoginName = helper.Cook_Read("p1");
            Read_Domain();
            string st1 = System.Web.HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString();
            string st = "";
            // Read_Domain stores rows under "B7_1_{B7_1}_B7_3_{B7_3}", so this finds the B7_2
            // value of the row whose B7_1 equals the server name and whose B7_3 is 1.
            if (Application["B7_1_" + st1 + "_B7_3_1"] != null) st = Application["B7_1_" + st1 + "_B7_3_1"].ToString();
            // An empty result, either a missing key or an empty stored value, renders the page;
            // any other value goes to helper.GoTo.
            if (st == "") D1_1(); else helper.GoTo(st);
        }

        /// <summary>
        /// 页面头部图片
        /// </summary>
        private void web_head(string M1_2)
        {
            // Sets MB_Menu, which D1_1 later puts in place of the template's shared-code marker,
            // so this must run before that replacement.
            MB_Menu = helper.ReadMB(M1_1, "02", "M1_5");
            string sLogo = "";
            Response.Write(helper.PowerBy(AspxOS_NO, AspxOS_Name, AspxOS_Ver, AspxOS_Chg, AspxOS_Reg));
            helper.css(M1_1, M1_2, ref sLogo);
            helper.scriptValue("aspxos_user.aspx", LoginName);
            Response.Write("<script>url='" + sLogo + "'</script>");
        }

        private void web_end()
        {
            Response.Write(helper.End(BeginTime));
            // Ends the response so nothing else is written after the footer.
            Response.End();
        }

        /// <summary>
        /// 读用户状态
        /// </summary>
        private void D1_1()
        {
            helper.User_WZ(LoginName, M1_1, "1");
            web_head("1");
            var sb1 = new System.Text.StringBuilder();
            sb1.Append(helper.ReadMB(M1_1, "1", "M1_5"));
            // The placeholder comment in the template is replaced with the menu markup read in
            // web_head.
            Response.Write(sb1.Replace("<!--区公用代码-->", MB_Menu));
            web_end();
        }

        /// <summary>
        /// 读Domain
        /// </summary>
        private void Read_Domain()
        {

            if (Application["B7_ID_Read"] == null)
            {
                Application.Lock();
                // The flag is set before the read, so later requests skip loading even when SelSQL
                // returns something other than "0" or "1" and no rows are read.
                Application["B7_ID_Read"] = "Y";
                switch (helper.SelSQL())
                {
                    case "0":
                        Read_SQL();
                        break;
                    case "1":
                        Read_MDB();
                        break;
                }
                Application.UnLock();
            }
        }

        /// <summary>
        /// 读SQL
        /// </summary>
        private void Read_SQL()
        {
            string sql = "select * from P_QZ_B7";
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sql);
            cmd.Connection = new System.Data.SqlClient.SqlConnection(helper.MySQL());
            cmd.Connection.Open();
            System.Data.SqlClient.SqlDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                // Each row becomes one Application entry, and a later row with the same B7_1 and
                // B7_3 overwrites an earlier one.
                Application["B7_1_" + reader["B7_1"] + "_B7_3_" + reader["B7_3"]] = reader["B7_2"];
            }
            cmd.Connection.Close();
        }

        /// <summary>
        /// 读MDB
        /// </summary>
        private void Read_MDB()
        {
            string sql = "select * from P_QZ_B7";
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(sql);
            cmd.Connection = new System.Data.OleDb.OleDbConnection(helper.MyMDB());
            cmd.Connection.Open();
            System.Data.OleDb.OleDbDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                Application["B7_1_" + reader["B7_1"] + "_B7_3_" + reader["B7_3"]] = reader["B7_2"];
            }
            cmd.Connection.Close();
        }

        private string BuildRegKey()
        {
            int Number_A = 3, Number_B = 30;
            DateTime now = DateTime.Now;
            // Parts are joined without zero padding, so the stamp length varies with the time.
            string stamp = now.Year.ToString() + now.Month.ToString() + now.Day.ToString() + now.Hour.ToString() + now.Minute.ToString();
            var asb2 = new System.Text.StringBuilder();
            for (int pp = 0; pp < stamp.Length; pp++)
            {
                // A char plus an int gives an int, so each digit becomes its character code plus 3
                // plus its index: stamp "12" gives 49+3+0=52 and 50+3+1=54, that is "52-54".
                asb2.Append(stamp[pp] + Number_A + pp).Append("-");
            }
            stamp = (asb2.ToString()).TrimEnd('-');
            asb2.Length = 0;
            for (int pp = 0; pp < stamp.Length; pp++)
            {
                // This pass also encodes the dashes: "52-54" gives 83, 81, 77 for the dash
                // (45+30+2), then 86 and 86.
                asb2.Append(stamp[pp] + Number_B + pp).Append("-");
            }
            return (asb2.ToString()).TrimEnd('-');
        }
    }
}

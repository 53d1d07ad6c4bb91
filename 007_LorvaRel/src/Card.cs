/*
 * Card is an ASP.NET page class whose four public methods each return a fixed string, "N" or
 * empty, without reading the request, the session or any field. The two methods that take
 * BradaTor_NO switch on it, but every branch assigns the same value, so the argument never changes
 * the result. The methods share no state and need no call order, so each can be called on its own.
 */
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO.Compression;
using System.Web.SessionState;

namespace LorvaRel
{
	/// <summary>
	/// Card derives from System.Web.UI.Page but overrides no lifecycle method, so its members are
	/// plain public methods that return strings.
	/// </summary>
	public class Card : System.Web.UI.Page
	{
        /// <summary>
        /// Returns the constant "N" on every call, so any caller comparing the result against "N"
        /// always gets true.
        /// </summary>
        public string IsReg()
        {

            return "N";
        }

        /// <summary>
        /// Returns the empty string on every call, so a caller that appends the result adds
        /// nothing.
        /// </summary>
        public string MyPower()
        {

            return "";
        }

        public string DelPower(string BradaTor_NO)
        {
            // Pow starts as "N", the same value every branch below assigns.
            string Pow = "N";
            // Every case and the default set "N", so any BradaTor_NO, including null or an
            // unlisted number, yields "N". Granting delete for a module means changing that case's
            // value; adding a case alone changes nothing.
            switch (BradaTor_NO)
            {
                case "0":
                    Pow = "N";
                    break;
                case "1":
                    Pow = "N";
                    break;
                case "2":
                    Pow = "N";
                    break;
                case "3":
                    Pow = "N";
                    break;
                case "4":
                    Pow = "N";
                    break;
                case "5":
                    Pow = "N";
                    break;
                case "6":
                    Pow = "N";
                    break;
                case "7":
                    Pow = "N";
                    break;
                case "8":
                    Pow = "N";
                    break;
                case "9":
                    Pow = "N";
                    break;
                case "10":
                    Pow = "N";
                    break;
                case "11":
                    Pow = "N";
                    break;
                case "12":
                    Pow = "N";
                    break;
                case "13":
                    Pow = "N";
                    break;
                case "14":
                    Pow = "N";
                    break;
                case "15":
                    Pow = "N";
                    break;
                case "16":
                    Pow = "N";
                    break;
                default:
                    Pow = "N";
                    break;
            }
            // For example, DelPower("7") matches case "7" and returns "N", while DelPower("99")
            // falls to the default and also returns "N".
            return Pow;
        }

        public string RegDomain(string BradaTor_NO)
        {
            // Pow starts empty, matching what every branch below assigns.
            string Pow = "";
            // As in DelPower, every branch sets the empty string, so RegDomain returns "" for any
            // BradaTor_NO, null included.
            switch (BradaTor_NO)
            {
                case "0":
                    Pow = "";
                    break;
                case "1":
                    Pow = "";
                    break;
                case "2":
                    Pow = "";
                    break;
                case "3":
                    Pow = "";
                    break;
                case "4":
                    Pow = "";
                    break;
                case "5":
                    Pow = "";
                    break;
                case "6":
                    Pow = "";
                    break;
                case "7":
                    Pow = "";
                    break;
                case "8":
                    Pow = "";
                    break;
                case "9":
                    Pow = "";
                    break;
                case "10":
                    Pow = "";

                    break;
                case "11":
                    Pow = "";
                    break;
                default:
                    Pow = "";
                    break;
            }
            // For example, RegDomain("11") returns "" from case "11", and RegDomain("12") returns
            // "" from the default, which also covers "13" through "16".
            return Pow;
        }
    }
}

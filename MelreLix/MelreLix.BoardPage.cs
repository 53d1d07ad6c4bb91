/*
 * Handles a board page request and the rules for posting on a board. D1_2 reads the board id "T".
 * If the id is empty it shows the index and ends the response. Otherwise it picks the id list to
 * show from setting "10_3_1" and passes it to D1_2A. SK sums the B1_13 value over a
 * comma-separated id list. FT_Close returns "Y" or "N" for whether posting is allowed.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;

using System.Security.Cryptography;

using System.Data.SqlClient;
using AspxOS_Tools;

namespace MelreLix
{
public partial class MelreLix : System.Web.UI.Page
{
	private void D1_2()
	{
		string T = pnx.ck("T");
		string TreeID="";
		string NBName=pnx.NB_Get(M1_1,T,"B1_1");
		// Response.End stops the request here, so D1_2A is never reached with an empty board id.
		if(T==""){index();Response.End();}
                // Only "1" uses the board itself; "0", empty or any other value use the NB_SubID
                // result for T.
                switch (pnx.GetSet("10_3_1"))
		{
			case "0":		//关闭
				TreeID=pnx.NB_SubID(M1_1, T);
				break;
			case "1":		//开启
				TreeID= T;
                break;
			default:		//默认
				TreeID=pnx.NB_SubID(M1_1, T);
				break;
		}

		D1_2A(T, TreeID, NBName);
	}

	//计数求和
	private int SK(string TreeID_Sub)
	{
		string a="0";			//变量:计数器
		int b=0;			//变量:计数求和器
		// Example: "3,7" where board 3 has B1_13 "5" and board 7 has "" gives 5. A non-numeric
		// value makes Convert.ToInt32 throw.
		string[] xa=TreeID_Sub.Split(char.Parse(","));
		for(int ix=0;ix<xa.Length;ix++)
		{
			a=pnx.NB_Get(M1_1, xa[ix], "B1_13");
			if(a!=""){b=b+System.Convert.ToInt32(a);}
		}
		return b;
	}

	//论坛区 是否可发贴
	//使用方法:FT_Close(树形号, 通行证, 是否授权 ,是否管理员)
	private string FT_Close(string TreeID,string Pass,string MyPower,int MyAdminLev)
	{
		string Ext="Y";						//基本参数 是否可发贴
		string B_2="";					//基本参数 是否限制
		string TreeID_Power="";					//权限参数 树形号
		string XA500=pnx.NBT_Get(TreeID, "B_6");		//体验是否需要会员

		// Unless B_6 is "Y", a visitor with no U1_1 entry in Application starts at "N".
		if(XA500!="Y")
		{
			if(Application["OL_User_" + LoginName + "_U1_1"]==null)
			{
				Ext="N";
			}
		}

		pnx.NBT_Get(TreeID,"B_2",ref B_2,ref TreeID_Power);
		// When B_2 is "Y", the result is reset to "N", even for members, and any one grant rule
		// below sets it back to "Y".
		if(B_2=="Y")
		{
			Ext="N";
			string AdminTF=pnx.User_Power(LoginName,"A4","5");
			if(MyPower=="Y"){Ext="Y";}
			if(AdminTF=="Y"	&& pnx.IsIN("1",TreeID_Power)=="Y"){Ext="Y";}
			if(MyAdminLev>1 && pnx.IsIN("2",TreeID_Power)=="Y" || AdminTF=="Y"){Ext="Y";}
			if(MyAdminLev>0 && pnx.IsIN("3",TreeID_Power)=="Y" || AdminTF=="Y"){Ext="Y";}
			if(pnx.B15_Power(LoginName,pnx.User_Read(LoginName,"U1_34"),"21")=="Y" && pnx.IsIN("4",TreeID_Power)=="Y" || AdminTF=="Y"){Ext="Y";}
			if(pnx.IsIN(LoginName,Pass)=="Y"  && pnx.IsIN("4",TreeID_Power)=="Y" || AdminTF=="Y"){Ext="Y";}
		}
		return Ext;
	}
}
}

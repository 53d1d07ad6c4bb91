/*
 * Admin actions for a category tree kept in P_QZ_B1 and for user-defined web pages kept in
 * P_QZ_W1, plus a database backup form. Each rendering method writes an HTML form whose hidden
 * field A names the handler that the next post reaches. For example, D3_1_3 posts A=D3_1_4, and
 * D4_1 posts D4_1_2 through form L and D4_1_3/D4_1_5/D4_1_6 through form Reg. Handlers read posted
 * fields through pnx, change the database, then refresh caches: Ref_NB/Ref_NBT for categories, or
 * removal of the Application entry "W1_2_"+code for pages. Each handler then redirects back to its
 * listing with pnx.GoTo. Numeric ids pass through SqlId and column names through IsSqlName before
 * being joined into SQL text.
 */
using System;

using AspxOS_Tools;

namespace TeldeLix
{
    public partial class TeldeLix : System.Web.UI.Page
    {
        /// <summary>
        /// Returns the input unchanged when it is an optional leading minus followed by one or more
        /// ASCII digits, and "0" otherwise. So "-12" stays "-12", while "12a", "-", "" and null all
        /// become "0". Every id or sort value concatenated into SQL here goes through it, so
        /// non-numeric input makes the statement target id 0 instead of failing.
        /// </summary>
        private static string SqlId(string value)
        {
            if (value == null) return "0";
            // Only one leading minus is removed before the digit check, so "--5" leaves "-5",
            // which fails on the '-' and yields "0".
            string digits = value.StartsWith("-") ? value.Substring(1) : value;
            if (digits.Length == 0) return "0";
            foreach (char c in digits)
            {
                // Comparing against '0'..'9' limits the check to ASCII digits; char.IsDigit would
                // also accept digits from other scripts.
                if (c < '0' || c > '9') return "0";
            }
            // The original string is returned, so a negative value keeps its minus sign.
            return value;
        }


        /// <summary>
        /// Matches strings made only of ASCII letters, digits and underscores. An empty string
        /// fails because + needs at least one character. D3_1_9 uses it before a posted column name
        /// is placed directly in an UPDATE.
        /// </summary>
        private static bool IsSqlName(string value)
        {
            return value != null && System.Text.RegularExpressions.Regex.IsMatch(value, "^[A-Za-z0-9_]+$");
        }

        /// <summary>
        /// Renders the edit form for one category. The row is loaded into v by column list, and
        /// form L posts back with A=D3_1_4 and hidden B1_ID and B1_5, so the update handler knows
        /// which row and group to change. Client function ck() validates name and sort before
        /// submit.
        /// </summary>
        private void D3_1_3(string B1_ID, string B1_5)
        {
            Banner_Admin();//头
            AdminNB(B1_5);//NB头
            pnx.JsCo(); pnx.JsIs(); pnx.JsCk();//客户端函数
            string sSQL;
            // Every slot starts as "" so the later v[i].ToString() calls have a value to work on
            // even for a field GetDB2 does not fill.
            string[] v = new string[6];
            for (int i = 0; i < 6; i++)
            {
                v[i] = "";
            }
            sSQL = "select * from P_QZ_B1 where B1_ID=" + SqlId(B1_ID);
            // Slots follow the column list: v[0]=B1_ID, v[1]=B1_1 (name), v[2]=B1_2 (sort),
            // v[3]=B1_3 (home display), v[4]=B1_4 (open/closed), v[5]=B1_5.
            pnx.GetDB2(sSQL, "B1_ID,B1_1,B1_2,B1_3,B1_4,B1_5", ref v);

            Response.Write("<style>");
            Response.Write(".bg1{background-color:#f0f0f0}");
            Response.Write(".bg2{background-color:#fdfdfd}");
            Response.Write("</style>");
            //导航
            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：分类的创建与管理</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff >");
            Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");

            Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=return(ck())>");
            Response.Write("<tr><td>");
            Response.Write("<table width=100%>");
            Response.Write("<tr><td align=right>分类名称：</td><td><input type=text name=B1_1 value='" + v[1].ToString() + "' size=20> ( 20个字符以内 )</td></tr>");
            Response.Write("<tr><td align=right>分类排序：</td><td><input type=text name=B1_2 value='" + v[2].ToString() + "' maxlength=20 size=4 onKeyPress=isnum()> ( 值越小排列越前。 )</td></tr>");
            // A radio is pre-checked only when the stored value is exactly "Y" or "N"; any other
            // stored value leaves both options unchecked.
            Response.Write("<tr><td align=right>首页显示：</td><td><input type=radio name=B1_3 value='Y'");
            if (v[3].ToString() == "Y") Response.Write(" checked");
            Response.Write(">显示&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=B1_3 value='N'");
            if (v[3].ToString() == "N") Response.Write(" checked");
            Response.Write(">隐藏</td></tr>");
            Response.Write("<tr><td align=right>开/关：</td><td><input type=radio name=B1_4 value='Y'");
            if (v[4].ToString() == "Y") Response.Write(" checked");
            Response.Write(">开放&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=B1_4 value='N'");
            if (v[4].ToString() == "N") Response.Write(" checked");
            Response.Write(">关闭</td></tr>");

            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
            // Hidden A=D3_1_4 routes this submit to the update handler, and B1_5 is carried along
            // so the redirect afterwards returns to the same group.
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=B1_5 value='" + HtmlAttr(B1_5) + "'><input type=hidden name=B1_ID value='" + B1_ID + "'><input type=hidden name=A value='D3_1_4'><input type=submit value=' 修 改 '> <br><br></td></tr>");
            Response.Write("</table>");
            Response.Write("</td></tr></form>");
            Response.Write("</table>");

            Response.Write("<script>");
            // ck() runs from onsubmit and returns false to cancel the post when CkTxt2 or CkNum
            // reports 0, selecting the field that failed.
            Response.Write("function ck(){");
            Response.Write("if(CkTxt2(document.L.B1_1.value,'分类名称')==0) {document.L.B1_1.select(); return false;}");
            Response.Write("if(CkNum(document.L.B1_2.value,'分类排序')==0) {document.L.B1_2.select(); return false;}");
            Response.Write("" + "}" + "</script>");
        }

        /// <summary>
        /// Saves the edit form from D3_1_3. It checks pnx.IsReg(evvitor()), reads the posted
        /// fields, runs AdminNB on the group, and updates the row. Sort and id go through SqlId and
        /// the flags and group through SqlText. It then refreshes and redirects to the D3_1 listing
        /// of the same group.
        /// </summary>
        private void D3_1_4()
        {
            pnx.IsReg(evvitor());
            string sSQL;
            string B1_ID = pnx.cf("B1_ID");
            string B1_1 = pnx.cfw("B1_1");
            // B1_2 passes through SqlId when used, so a non-numeric sort such as "abc" is stored
            // as 0.
            string B1_2 = pnx.cf("B1_2");
            string B1_3 = pnx.cf("B1_3");
            string B1_4 = pnx.cf("B1_4");
            string B1_5 = pnx.cf("B1_5");

            AdminNB(B1_5);
            sSQL = "update P_QZ_B1 set B1_1='" + B1_1 + "',B1_2=" + SqlId(B1_2) + ",B1_3='" + SqlText(B1_3) + "',B1_4='" + SqlText(B1_4) + "',B1_5='" + SqlText(B1_5) + "'  where B1_ID=" + SqlId(B1_ID);
            pnx.WriteDB(sSQL);
            // Both refreshes run after WriteDB, so they see the updated row. Ref_NB takes the
            // group value and Ref_NBT the category id.
            pnx.Ref_NB(B1_5);
            pnx.Ref_NBT(B1_ID);
            // The redirect carries B1_5 so the listing reopens on the same category group.
            pnx.GoTo("TeldeLix.aspx?A=D3_1&B1_5=" + B1_5);//header背景刷新
        }

        /// <summary>
        /// Decrements the sort value inside the UPDATE itself, so no read is needed first. Since a
        /// smaller value sorts earlier, this moves the category one step toward the top.
        /// </summary>
        private void D3_1_5()
        {
            pnx.IsReg(evvitor());
            string sSQL;
            string B1_ID = pnx.cf("B1_ID");
            string B1_5 = pnx.cf("B1_5");
            AdminNB(B1_5);
            sSQL = "update P_QZ_B1 set B1_2=B1_2-1 where B1_ID=" + SqlId(B1_ID);
            pnx.WriteDB(sSQL);
            pnx.Ref_NB(B1_5); pnx.Ref_NBT(B1_ID);
            pnx.GoTo("TeldeLix.aspx?A=D3_1&B1_5=" + B1_5);//header背景刷新
        }

        /// <summary>
        /// Increments the sort value inside the UPDATE, moving the category one step toward the
        /// bottom; it mirrors D3_1_5.
        /// </summary>
        private void D3_1_6()
        {
            pnx.IsReg(evvitor());
            string sSQL;
            string B1_ID = pnx.cf("B1_ID");
            string B1_5 = pnx.cf("B1_5");
            AdminNB(B1_5);
            sSQL = "update P_QZ_B1 set B1_2=B1_2+1 where B1_ID=" + SqlId(B1_ID);
            pnx.WriteDB(sSQL);
            pnx.Ref_NB(B1_5);
            pnx.Ref_NBT(B1_ID);
            pnx.GoTo("TeldeLix.aspx?A=D3_1&B1_5=" + B1_5);//header背景刷新
        }

        /// <summary>
        /// Creates a category. The posted B1_ID becomes the new row's SubID (its parent), B1_6 to
        /// B1_8 are empty, B1_9 holds the creation time and B1_10 to B1_13 start at 0. With an
        /// empty B1_5 nothing is inserted and the redirect carries an error message instead.
        /// </summary>
        private void D3_1_7()
        {
            pnx.IsReg(evvitor());
            string sSQL;
            string B1_ID = pnx.cf("B1_ID");
            string B1_1 = pnx.cfw("B1_1");
            string B1_2 = pnx.cf("B1_2");
            string B1_3 = pnx.cf("B1_3");
            string B1_4 = pnx.cf("B1_4");
            string B1_5 = pnx.cf("B1_5");
            AdminNB(B1_5);
            if (B1_5 != "")
            {
                // DateTime.Now is concatenated with its default ToString, so the stored text
                // follows the server's current culture format.
                sSQL = "insert into P_QZ_B1(SubID,B1_1,B1_2,B1_3,B1_4,B1_5,B1_6,B1_7,B1_8,B1_9,B1_10,B1_11,B1_12,B1_13) values(" + SqlId(B1_ID) + ",'" + B1_1 + "'," + SqlId(B1_2) + ",'" + SqlText(B1_3) + "','" + SqlText(B1_4) + "','" + SqlText(B1_5) + "','','','','" + DateTime.Now + "',0,0,0,0)";
                pnx.WriteDB(sSQL);
                pnx.Ref_NB(B1_5);
                pnx.Ref_NBT(B1_ID);
                pnx.GoTo("TeldeLix.aspx?A=D3_1&B1_5=" + B1_5);//header背景刷新
            }
            else
            {
                pnx.GoTo("TeldeLix.aspx?A=D3_1&B1_5=" + B1_5, "分类缺少变量，操作意外终止！");
            }
        }

        /// <summary>
        /// Moves category ToB1_ID under B1_ID. Choosing the same id is refused. GetSubID walks up
        /// from B1_ID and returns "Y" when ToB1_ID is not among its ancestors, which allows a plain
        /// reparent. Otherwise B1_ID lies inside ToB1_ID's subtree, so ToB1_ID's direct children
        /// are first lifted to ToB1_ID's own parent and only then is ToB1_ID attached under B1_ID.
        /// This keeps the parent chain from looping back on itself.
        /// </summary>
        private void D3_1_8()
        {
            pnx.IsReg(evvitor());
            string sSQL;
            string MxSF = "N";
            string MoveID2 = "";
            string B1_ID = pnx.cf("B1_ID");
            string B1_5 = pnx.cf("B1_5");
            string ToB1_ID = pnx.cf("ToB1_ID");
            AdminNB(B1_5);
            if (B1_ID != ToB1_ID)
            {
                // Note the argument order: the moved node ToB1_ID is GetSubID's MoveID and the new
                // parent B1_ID is its start point.
                MxSF = GetSubID(ToB1_ID, B1_ID);
                if (MxSF == "Y")
                {
                    sSQL = "update P_QZ_B1 set SubID=" + SqlId(B1_ID) + " where B1_ID=" + SqlId(ToB1_ID);
                    pnx.WriteDB(sSQL);
                    pnx.Ref_NB(B1_5);
                    pnx.Ref_NBT(B1_ID);
                    pnx.GoTo("TeldeLix.aspx?A=D3_1&B1_5=" + B1_5);//header背景刷新
                }
                else//调整非母子关系
                {
                    // Example: chain 0→5→7→9, moving 5 under 9. GetSubID finds 5 above 9, so this
                    // branch runs. MoveID2 = parent of 5 = 0, child 7 is re-hung on 0, then 5 is
                    // hung on 9, giving 0→7→9→5.
                    sSQL = "select SubID from P_QZ_B1 where B1_ID=" + SqlId(ToB1_ID);
                    MoveID2 = pnx.GetDB(sSQL, "SubID");//调整的ID的父级ID
                    // Only direct children (SubID equal to ToB1_ID) are lifted; deeper descendants
                    // stay attached to those children.
                    sSQL = "update P_QZ_B1 set SubID=" + SqlId(MoveID2) + " where SubID=" + SqlId(ToB1_ID);
                    pnx.WriteDB(sSQL);//调整的ID的子级改名字
                    sSQL = "update P_QZ_B1 set SubID=" + SqlId(B1_ID) + " where B1_ID=" + SqlId(ToB1_ID);
                    pnx.WriteDB(sSQL);//调整的ID挂父级
                    pnx.Ref_NB(B1_5);
                    pnx.Ref_NBT(B1_ID);
                    // Both ids are refreshed here because ToB1_ID lost its children as well as
                    // gaining a new parent.
                    pnx.Ref_NBT(ToB1_ID);
                    pnx.GoTo("TeldeLix.aspx?A=D3_1&B1_5=" + B1_5);//header背景刷新
                }
            }
            else
            {
                pnx.GoTo("TeldeLix.aspx?A=D3_1&B1_5=" + B1_5, "不能选择自已，移动失败！");
            }
        }

        /// <summary>
        /// Sets one column, named by posted DB, to posted Sel on one category. When DB fails
        /// IsSqlName the UPDATE is skipped, but the refreshes and redirect still run.
        /// </summary>
        private void D3_1_9()
        {
            pnx.IsReg(evvitor());
            string sSQL;
            string B1_ID = pnx.cf("B1_ID");
            string B1_5 = pnx.cf("B1_5");
            string Sel = pnx.cf("Sel");
            string DB = pnx.cf("DB");
            AdminNB(B1_5);
            if (IsSqlName(DB))
            {
                sSQL = "update P_QZ_B1 set " + DB + "='" + SqlText(Sel) + "' where B1_ID=" + SqlId(B1_ID);
                pnx.WriteDB(sSQL);
            }
            pnx.Ref_NB(B1_5);
            pnx.Ref_NBT(B1_ID);
            pnx.GoTo("TeldeLix.aspx?A=D3_1&B1_5=" + B1_5);//header背景刷新
        }

        /// <summary>
        /// Returns "Y" when MoveID is not an ancestor of MoveToID, and "N" otherwise. It starts at
        /// MoveToID and repeatedly replaces the current id with its parent from GetSubID2. The walk
        /// stops at a parent of "0" or empty, or as soon as a parent equals MoveID (RX becomes 1).
        /// MoveToID itself is never compared to MoveID, so callers exclude equal ids first.
        /// </summary>
        public string GetSubID(string MoveID, string MoveToID)
        {
            string ToID = MoveToID;//最后放ID的父节点
            string MxSF = "N";//是否移动合格
            string RS = "";
            int RX = 0;
            while (ToID != "0" && !string.IsNullOrEmpty(ToID) && RX < 1)//开始节点 箭头指向父节点ID 父节点是0表示到顶了
            {
                GetSubID2(ToID, ref RS);//取父节点的父节点
                ToID = RS;
                if (RS == MoveID)//父节点的父节点是被移动的节点
                {
                    RX = RX + 1;
                }
            }
            if (RX < 1)//没有下级的情况下，合法移动
            {
                MxSF = "Y";
            }
            return MxSF;
        }

        /// <summary>
        /// Looks up the SubID (parent id) of one category into MoveID2; the id passes through
        /// SqlId, so a non-numeric id queries row 0.
        /// </summary>
        private void GetSubID2(string B1_ID, ref string MoveID2)
        {
            string sSQL;
            sSQL = "select SubID from P_QZ_B1 where B1_ID=" + SqlId(B1_ID);
            MoveID2 = pnx.GetDB(sSQL, "SubID");//调整的ID的父级ID
        }

        /// <summary>
        /// Lists the stored web pages with an add form. The opening script matters when this page
        /// loads inside D4_1_3's hidden temp iframe after a Ctrl+S save: it writes the "save
        /// finished" text into the parent's MSG element and sends the iframe to temp.aspx. Loaded
        /// as a normal top page, parent is the window itself, MSG does not exist, the assignment
        /// throws, and the catch skips the rest.
        /// </summary>
        private void D4_1()
        {
            Response.Write("<script>");
            Response.Write("try{");
            Response.Write("parent.document.all.MSG.innerHTML='<font color=blue>存盘结束！</font>';");
            Response.Write("window.location.href='temp.aspx'");
            Response.Write("}catch(e){}");
            Response.Write("</script>");
            Banner_Admin();
            // KZ is fixed at "I", so the power check below runs on each request. F1_1 starts empty
            // and therefore always becomes "网页1".
            string KZ = "I";
            string F1_1 = "";
            string F1_2 = "";
            // Access is refused when User_HY does not report "Y" for the login, or when the user
            // holds neither A1 at level 3 nor A3 at level 2.
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("TeldeLix.aspx?A=D1_2", "很抱歉！您还没有登陆。");
            }
            if (KZ == "I" && pnx.User_Power(LoginName, "A1", "3") == "N" && pnx.User_Power(LoginName, "A3", "2") == "N")
            {
                pnx.GoTo("TeldeLix.aspx?A=D1_2", "权限不够！");
            }
            if (F1_1 == "")
            {
                F1_1 = "网页1";
            }
            pnx.JsCk(); pnx.JsCo(); pnx.JsIs();
            Response.Write("<style>.bh{background-color:#ddd}</style>");
            //导航
            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：" + F1_1 + "</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff >");
            Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<tr align=right><td colspan=8 class=ad><a href=javascript:CO('Set_1') ><b>添加新网页</b></a></td></tr>");

            //更改状态提交表格
            Response.Write("<form name=Reg method=post action='TeldeLix.aspx'><input type=hidden name=A value=''><input type=hidden name=ID value=''><input type=hidden name=T value=''></form>");

            Response.Write("<form name=L method=post action='TeldeLix.aspx'>");
            Response.Write("<tr><td>");
            // The add table starts hidden with display:none; the "添加新网页" link calls CO with this
            // table's id Set_1.
            Response.Write("<table width=100% ID=Set_1 style=display:none>");
            Response.Write("<tr><td align=right width=100>网页标题名称：</td><td><input size=20 maxlength=20 name=W1_1 value='" + F1_1 + "'> ( " + F1_1 + " )</td></tr>");
            Response.Write("<tr><td align=right>网页编号：</td><td><input size=20 maxlength=8 name=W1_2 value='" + F1_2 + "'> ( 8字以内 )</td></tr>");
            Response.Write("<tr><td align=right>网页代码：</td><td><textarea cols=100 rows=28 name=W1_4></textarea> </td></tr>");
            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D4_1_2'><input type=submit value=' 添 加 '> <br><br></td></tr>");
            Response.Write("</table>");
            Response.Write("</td></tr></form>");
            Response.Write("</table>");

            Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
            Response.Write("<td align=center>");
            Response.Write("<table cellSpacing=2 cellPadding=2 width=98%>");
            Response.Write("<tr>");
            Response.Write("<td align=center colspan=8 height=28>--== 网 页 列 表  ==--</td>");
            Response.Write("</tr>");
            Response.Write("<tr height=20 align=center bgcolor=#d8d8d8><td>编号</td><td>网页名称</td><td>查看</td><td>链接方式</td><td>启用</td><td>修改</td><td>删除</td></tr>");
            // SelSQL picks the reader: "0" uses SQL Server through D4_1_SQL, "1" uses OLE DB
            // through D4_1_MDB, and any other value lists no rows.
            switch (pnx.SelSQL())
            {
                case "0":
                    D4_1_SQL(F1_2);
                    break;
                case "1":
                    D4_1_MDB(F1_2);
                    break;
                default:
                    break;
            }
            // These functions are written after the rows, and the rows' onclick and href handlers
            // call them by name when clicked.
            Response.Write("<script>");//用function分离相同功能代码段函数名避免经常修改的内容在函数中
            Response.Write("function DelU(ID)");
            Response.Write("{");
            Response.Write("document.Reg.A.value='D4_1_6';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
            Response.Write("}" + "function ChgU(ID)");
            Response.Write("{");
            Response.Write("document.Reg.A.value='D4_1_3';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
            Response.Write("}" + "function UseM(ID,Sel)");
            Response.Write("{");
            Response.Write("document.Reg.A.value='D4_1_5';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.T.value=Sel;document.Reg.submit();return;");
            Response.Write("}" + "function ListU(ID)");
            Response.Write("{");
            Response.Write("document.Reg.A.value='D2_1_10';document.Reg.target='List';document.Reg.ID.value=ID;document.Reg.submit();return;");
            Response.Write("}" + "</script>");
            Response.Write("</table>");
            Response.Write("</td>");
            Response.Write("</TR>");
            Response.Write("</table>");
        }

        /// <summary>
        /// Writes one page of P_QZ_W1 rows ordered by code W1_2, 36 per page, then the pager. The
        /// page index comes from NextPage (0-based) or NextPage8 (1-based, which wins). Example
        /// with 80 records: NextPage=1 gives rows 36–71, and NextPage=2 gives start 72 with
        /// iPageCurrent 8, so rows 72–79. NextPage=3 is clamped to index 2 and shows the same rows.
        /// </summary>
        private void D4_1_SQL(string W1_2)
        {
            string W1_ID, W1_1, W1_3;
            string FolderPath = "D4_1";
            int i;
            string sSQL, cSQL;
            int PageSize = 36;
            int iPageCurrent, iStratPosition;
            int RecordCount = 0;
            cSQL = "select count(*) as c from P_QZ_W1 ";
            sSQL = " * from P_QZ_W1 order by W1_2";
            RecordCount = Convert.ToInt32(pnx.GetSqlMax(cSQL));
            int iTotalPage, iEndItem, iPageCount;
            string NextPage = pnx.ck("NextPage");
            string NextPage8 = pnx.ck("NextPage8");
            if (NextPage != "") { iTotalPage = Convert.ToInt32(NextPage); }
            else { iTotalPage = 0; }
            // NextPage8 is one-based, so "3" becomes index 2 and overrides any NextPage value.
            if (NextPage8 != "") { iTotalPage = Convert.ToInt32(NextPage8) - 1; }
            // An index past the data is pulled back to RecordCount / PageSize; with 80 records
            // that is 80/36 = 2.
            if ((iTotalPage * PageSize) >= RecordCount) { iTotalPage = RecordCount / PageSize; }
            if (iTotalPage >= 0) { iEndItem = (iTotalPage + 1) * PageSize; } else { iEndItem = PageSize; }
            iStratPosition = iEndItem - PageSize; iPageCurrent = RecordCount - iStratPosition;
            iPageCount = RecordCount / PageSize;
            if ((iPageCount.ToString().IndexOf(".")) > 0) { iPageCount = iPageCount + 1; }
            if (iPageCurrent > PageSize) { iPageCurrent = PageSize; }
            if (iPageCurrent <= PageSize) { iEndItem = iStratPosition + iPageCurrent; }
            // PageEnd "Y" shows the last 36 records. With fewer than 36 records the start goes
            // negative, so the skip loop below does not run and all records are read.
            if (pnx.ck("PageEnd") == "Y") { iEndItem = RecordCount; iStratPosition = iEndItem - PageSize; iTotalPage = iPageCount; }
            // Keeps the TOP count at least 1 when the table is empty.
            if (iEndItem < 1) { iEndItem = 1; }
            // TOP fetches rows only up to the page end. The earlier rows still come back from the
            // database and are skipped by the first loop, since this query has no offset clause.
            sSQL = "select top " + iEndItem.ToString() + sSQL;
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(pnx.MySQL());
            try
            {
                System.Data.SqlClient.SqlCommand myComm = new System.Data.SqlClient.SqlCommand(sSQL);
                myComm.Connection = conn;
                myComm.Connection.Open();
                System.Data.SqlClient.SqlDataReader myReader = myComm.ExecuteReader();//读取MyReader居首区
                // Reads and discards the rows that belong to earlier pages.
                for (i = 0; i < iStratPosition; i++) { myReader.Read(); }
                for (i = iStratPosition; i < iEndItem; i++)
                {
                    // When Read returns false the data has run out, and the remaining loop passes
                    // write nothing.
                    if (myReader.Read())
                    {
                        // 从RecordSet中读出相应字段，
                        W1_ID = myReader["W1_ID"].ToString();
                        W1_1 = myReader["W1_1"].ToString();
                        W1_2 = myReader["W1_2"].ToString();
                        W1_3 = myReader["W1_3"].ToString();
                        Response.Write("<tr bgcolor=#f0f0f0 align=center>");
                        Response.Write("<td class=bh>" + W1_2 + "</td>");
                        Response.Write("<td><a title=' 编辑 ' href=javascript:ChgU('" + W1_ID + "') >" + W1_1 + "</a></td>");
                        Response.Write("<td><a href=AspxOS_Home.aspx?A=" + W1_2 + " target=_blank>预览</a></td>");
                        // The read-only looking box holds a ready-made anchor tag linking to the
                        // page by its code W1_2, for copying into other pages.
                        Response.Write("<td align=left><input style='border:1' size=68 value='<a href=AspxOS_Home.aspx?A=" + W1_2 + " target=_blank>" + W1_1 + "</a>'></td>");
                        // W1_3 "Y" marks an enabled page. The clickable label calls UseM with the
                        // opposite value, so one click toggles the state.
                        if (W1_3 == "Y")
                        {
                            Response.Write("<td><font style=cursor:hand;color:red onclick=UseM('" + W1_ID + "','N')>启用中</font></td>");//更改状态提交表格
                        }
                        else
                        {
                            Response.Write("<td><font style=cursor:hand;color:blue onclick=UseM('" + W1_ID + "','Y')>未启用</font></td>");//更改状态提交表格
                        }
                        Response.Write("<td><a title=' 编辑 ' href=javascript:ChgU('" + W1_ID + "') >修改</a></td>");
                        // IS receives the DelU call as a string; the escaped double quotes keep
                        // the id quoted inside that single-quoted argument.
                        Response.Write("<td><a href=javascript:IS('DelU(\"" + W1_ID + "\")','真的要删除吗？') >删除</a></td>");
                        Response.Write("</tr>");
                    }
                }
                myComm.Connection.Close();
                conn.Close();
            }
            finally
            {
                // The finally block disposes the connection even when opening or reading throws.
                if (conn != null) conn.Dispose();
            }
            // PageEnd builds the pager from the computed counts; FolderPath passes "D4_1" as its
            // last argument.
            Response.Write(pnx.PageEnd("", "", RecordCount, PageSize, iPageCount, iTotalPage, FolderPath));//翻页控件
        }

        /// <summary>
        /// Same paging arithmetic and row markup as D4_1_SQL, but the count comes from GetMdbMax
        /// and rows come from an OleDb connection built from pnx.MyMDB(). A change to the listing
        /// needs making in both methods.
        /// </summary>
        private void D4_1_MDB(string W1_2)
        {
            string W1_ID, W1_1, W1_3;
            string FolderPath = "D4_1";
            int i;
            string sSQL, cSQL;
            int PageSize = 36;
            int iPageCurrent, iStratPosition;
            int RecordCount = 0;
            cSQL = "select count(*) as c from P_QZ_W1 ";
            sSQL = " * from P_QZ_W1 order by W1_2";
            RecordCount = Convert.ToInt32(pnx.GetMdbMax(cSQL));
            int iTotalPage, iEndItem, iPageCount;
            string NextPage = pnx.ck("NextPage");
            string NextPage8 = pnx.ck("NextPage8");
            if (NextPage != "") { iTotalPage = Convert.ToInt32(NextPage); }
            else { iTotalPage = 0; }
            if (NextPage8 != "") { iTotalPage = Convert.ToInt32(NextPage8) - 1; }
            if ((iTotalPage * PageSize) >= RecordCount) { iTotalPage = RecordCount / PageSize; }
            if (iTotalPage >= 0) { iEndItem = (iTotalPage + 1) * PageSize; } else { iEndItem = PageSize; }
            iStratPosition = iEndItem - PageSize; iPageCurrent = RecordCount - iStratPosition;
            iPageCount = RecordCount / PageSize;
            if ((iPageCount.ToString().IndexOf(".")) > 0) { iPageCount = iPageCount + 1; }
            if (iPageCurrent > PageSize) { iPageCurrent = PageSize; }
            if (iPageCurrent <= PageSize) { iEndItem = iStratPosition + iPageCurrent; }
            if (pnx.ck("PageEnd") == "Y") { iEndItem = RecordCount; iStratPosition = iEndItem - PageSize; iTotalPage = iPageCount; }
            if (iEndItem < 1) { iEndItem = 1; }
            sSQL = "select top " + iEndItem.ToString() + sSQL;
            System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(pnx.MyMDB());
            try
            {
                System.Data.OleDb.OleDbCommand myComm = new System.Data.OleDb.OleDbCommand(sSQL);
                myComm.Connection = conn;
                myComm.Connection.Open();
                System.Data.OleDb.OleDbDataReader myReader = myComm.ExecuteReader();//读取MyReader居首区
                for (i = 0; i < iStratPosition; i++) { myReader.Read(); }
                for (i = iStratPosition; i < iEndItem; i++)
                {
                    if (myReader.Read())
                    {
                        // 从RecordSet中读出相应字段，
                        W1_ID = myReader["W1_ID"].ToString();
                        W1_1 = myReader["W1_1"].ToString();
                        W1_2 = myReader["W1_2"].ToString();
                        W1_3 = myReader["W1_3"].ToString();
                        Response.Write("<tr bgcolor=#f0f0f0 align=center>");
                        Response.Write("<td class=bh>" + W1_2 + "</td>");
                        Response.Write("<td><a title=' 编辑 ' href=javascript:ChgU('" + W1_ID + "') >" + W1_1 + "</a></td>");
                        Response.Write("<td><a href=AspxOS_Home.aspx?A=" + W1_2 + " target=_blank>预览</a></td>");
                        Response.Write("<td align=left><input style='border:1' size=68 value='<a href=AspxOS_Home.aspx?A=" + W1_2 + " target=_blank>" + W1_1 + "</a>'></td>");
                        if (W1_3 == "Y")
                        {
                            Response.Write("<td><font style=cursor:hand;color:red onclick=UseM('" + W1_ID + "','N')>启用中</font></td>");//更改状态提交表格
                        }
                        else
                        {
                            Response.Write("<td><font style=cursor:hand;color:blue onclick=UseM('" + W1_ID + "','Y')>未启用</font></td>");//更改状态提交表格
                        }
                        Response.Write("<td><a title=' 编辑 ' href=javascript:ChgU('" + W1_ID + "') >修改</a></td>");
                        Response.Write("<td><a href=javascript:IS('DelU(\"" + W1_ID + "\")','真的要删除吗？') >删除</a></td>");
                        Response.Write("</tr>");
                    }
                }
                myComm.Connection.Close();
                conn.Close();
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
            Response.Write(pnx.PageEnd("", "", RecordCount, PageSize, iPageCount, iTotalPage, FolderPath));//翻页控件
        }

        /// <summary>
        /// Inserts a new page row with W1_3='N', so it starts disabled until UseM enables it. An
        /// empty code W1_2 inserts nothing and redirects with a failure message.
        /// </summary>
        private void D4_1_2()
        {
            pnx.IsReg(evvitor());
            string sSQL;
            string W1_1 = pnx.cfw("W1_1");
            string W1_2 = pnx.cfw("W1_2");
            string W1_4 = pnx.cfw("W1_4");
            if (W1_2 != "")
            {
                sSQL = "insert into P_QZ_W1(W1_1,W1_2,W1_3,W1_4) values('" + W1_1 + "','" + W1_2 + "','N','" + W1_4 + "')";
                pnx.WriteDB(sSQL);
                pnx.GoTo("TeldeLix.aspx?A=D4_1");
            }
            else
            {
                pnx.GoTo("TeldeLix.aspx?A=D1_2", "操作失败！");
            }
        }

        /// <summary>
        /// Renders the edit form for one page. Slots follow the column list: v[0]=W1_1 name,
        /// v[1]=W1_2 code, v[2]=W1_3 enabled flag, v[3]=W1_4 HTML. The form can post normally to
        /// D4_1_4, or via Ctrl+S into the hidden temp iframe so the editor stays open.
        /// </summary>
        private void D4_1_3()
        {
            pnx.IsReg(evvitor());
            Banner_Admin();//头
            string RS, F1_1;
            string F1_2 = "";
            string F1_4 = "";
            string W1_ID = "";
            string[] v = new string[6];
            for (int i = 0; i < 5; i++) { v[i] = ""; }

            W1_ID = pnx.cf("ID");
            RS = "select * from P_QZ_W1 where W1_ID=" + SqlId(W1_ID);
            pnx.GetDB2(RS, "W1_1,W1_2,W1_3,W1_4", ref v);
            F1_1 = v[0];
            F1_2 = v[1];
            // The stored HTML is written inside a textarea, so < and > become character references
            // and the page shows markup as text. "&nbsp;" becomes "&#38;nbsp;", which the browser
            // displays as the literal "&nbsp;" instead of turning it into a space that would then
            // be saved back.
            F1_4 = v[3].ToString().Replace("<", "&#60;").Replace(">", "&#62;").Replace("&nbsp;", "&#38;nbsp;");//HTML
            //客户端函数
            pnx.JsCk();
            pnx.JsCo();
            pnx.JsIs();
            //导航
            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：" + F1_1 + "</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff >");
            Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");

            // This 1×1 iframe named temp receives the Ctrl+S post. D4_1_4 then redirects it to
            // D4_1, whose opening script writes the finished message into this page's MSG element.
            Response.Write("<iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe>");//存盘后告知

            //更改状态提交表格
            Response.Write("<form name=Reg method=post action='TeldeLix.aspx'><input type=hidden name=A value=''><input type=hidden name=ID value=''></form>");

            Response.Write("<form name=L method=post action='TeldeLix.aspx' onsubmit=msg()>");
            Response.Write("<tr><td>");
            Response.Write("<table width=100% ID=Set_1 ");
            Response.Write("<tr><td align=right width=100>网页名称：</td><td><input type=text name=W1_1 value='" + F1_1 + "' maxlength=20> ( " + F1_1 + " )</td></tr>");
            Response.Write("<tr><td align=right>网页编号：</td><td><input type=text name=W1_2 value='" + F1_2 + "' maxlength=8> ( " + F1_2 + " )</td></tr>");
            Response.Write("<tr><td align=right valign=top>网页代码：<br><br>Ctrl+S存盘<br><br><br><div ID=MSG style=color:red></div></td><td><textarea cols=100 rows=28 name=W1_4 onkeydown=save()>" + F1_4 + "</textarea> </td></tr>");
            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=W1_ID value='" + W1_ID + "'><input type=hidden name=A value='D4_1_4'><input type=submit value=' 修 改 '> <br><br></td></tr>");
            Response.Write("</table>");
            Response.Write("</td></tr></form>");
            Response.Write("</table>");

            Response.Write("<script>");
            //按ctrl+s键存盘
            Response.Write("function save()");
            Response.Write("{");
            // keyCode 83 is the S key. The form is submitted into temp, then its target is set
            // back to _self so the visible 修改 button still reloads the whole page.
            Response.Write("if(event.ctrlKey && window.event.keyCode==83){document.L.target='temp';document.L.submit();document.L.target='_self';msg();}");
            Response.Write("}");
            Response.Write("function msg()");
            Response.Write("{");
            Response.Write("document.all.MSG.innerHTML='正在存盘...';");
            Response.Write("}");
            Response.Write("</script>");
        }

        /// <summary>
        /// Saves name, code and HTML for one page and requires a non-empty W1_ID. It then removes
        /// the Application entry "W1_2_" plus the posted code under Lock/UnLock, so the next reader
        /// of that key finds no stale copy.
        /// </summary>
        private void D4_1_4()
        {
            pnx.IsReg(evvitor());
            string sSQL, W1_1, W1_2, W1_3, W1_4;
            string W1_ID = pnx.cf("W1_ID");
            W1_1 = pnx.cfw("W1_1");
            W1_2 = pnx.cfw("W1_2");
            W1_3 = pnx.cfw("W1_3");
            W1_4 = pnx.cfw("W1_4");
            if (W1_ID != "")
            {
                sSQL = "update P_QZ_W1 set W1_1='" + W1_1 + "',W1_2='" + W1_2 + "',W1_4='" + W1_4 + "' where W1_ID=" + SqlId(W1_ID);
                pnx.WriteDB(sSQL);
                Application.Lock();
                Application.Remove("W1_2_" + W1_2);
                Application.UnLock();
                pnx.GoTo("TeldeLix.aspx?A=D4_1");
            }
            else
            {
                pnx.GoTo("TeldeLix.aspx?A=D1_2", "操作失败！");
            }
        }

        /// <summary>
        /// Enables or disables a page. First every row sharing this row's code W1_2 gets W1_3='N';
        /// then, only when Sel is "Y", this row gets 'Y'. At most one row per code stays enabled.
        /// Example: rows 3 and 4 share code "about" and 3 is enabled; UseM(4,'Y') clears both and
        /// then sets 4.
        /// </summary>
        private void D4_1_5()
        {
            pnx.IsReg(evvitor());
            string sSQL, W1_2;
            string W1_ID = pnx.cf("ID");
            string Sel = pnx.cf("T");
            if (W1_ID != "")
            {
                sSQL = "select W1_2 from P_QZ_W1 where W1_ID=" + SqlId(W1_ID);
                W1_2 = pnx.GetDB(sSQL, "W1_2");
                sSQL = "update P_QZ_W1 set W1_3='N' where W1_2='" + SqlText(W1_2) + "'";
                pnx.WriteDB(sSQL);
                if (Sel == "Y")
                {
                    sSQL = "update P_QZ_W1 set W1_3='Y' where W1_ID=" + SqlId(W1_ID);
                    pnx.WriteDB(sSQL);
                }
                Application.Lock();
                Application.Remove("W1_2_" + W1_2);
                Application.UnLock();
                pnx.GoTo("TeldeLix.aspx?A=D4_1");
            }
            else
            {
                pnx.GoTo("TeldeLix.aspx?A=D1_2", "操作失败！");
            }
        }

        /// <summary>
        /// The code W1_2 is read before the DELETE because the row, and with it the code needed for
        /// the Application key, is gone afterwards.
        /// </summary>
        private void D4_1_6()
        {
            pnx.IsReg(evvitor());
            string sSQL;
            string W1_ID = pnx.cf("ID");
            if (W1_ID != "")
            {
                sSQL = "select W1_2 from P_QZ_W1 where W1_ID=" + SqlId(W1_ID);
                string W1_2 = pnx.GetDB(sSQL, "W1_2");
                sSQL = "delete from P_QZ_W1 where W1_ID=" + SqlId(W1_ID);
                pnx.WriteDB(sSQL);
                Application.Lock();
                Application.Remove("W1_2_" + W1_2);
                Application.UnLock();
                pnx.GoTo("TeldeLix.aspx?A=D4_1");
            }
            else
            {
                pnx.GoTo("TeldeLix.aspx?A=D1_2", "操作失败！");
            }
        }

        /// <summary>
        /// Renders the backup form: posted T is the file name (default SQL_BAK) and A=D4_2_2 sends
        /// it to the backup handler.
        /// </summary>
        private void D4_2()
        {//备份数据库
            Banner_Admin();//头
            //导航
            Response.Write("<table width=100% bgcolor=#ffffff >");
            Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<form name=L method=post action='TeldeLix.aspx'>");
            Response.Write("<tr><td align=right width=100>备份文件名：</td><td><input size=20 maxlength=50 name=T value='SQL_BAK'> </td></tr>");
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D4_2_2'><input type=submit value=' 备 份 '> <br><br></td></tr>");
            Response.Write("</td>");
            Response.Write("</TR>");
            Response.Write("</table>");
        }

        /// <summary>
        /// Renders the restore form; same field T, but A=D4_2_3 routes the post to the restore
        /// action.
        /// </summary>
        private void D4_2_1()
        {
            Banner_Admin();//头
            //导航
            Response.Write("<table width=100% bgcolor=#ffffff >");
            Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3 onclick=window.history.go(-1) style=cursor:hand >&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<form name=L method=post action='TeldeLix.aspx'>");
            Response.Write("<tr><td align=right width=100>还原文件名：</td><td><input size=20 maxlength=50 name=T value='SQL_BAK'> </td></tr>");
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D4_2_3'><input type=submit value=' 还原 '> <br><br></td></tr>");
            Response.Write("</td>");
            Response.Write("</TR>");
            Response.Write("</table>");
        }

        /// <summary>
        /// Requires power A0 at level 2, then backs up the database named by pnx.GetMy("I4") to a
        /// file in the directory Server.MapPath("") returns. Backslashes, slashes and spaces are
        /// stripped from the name, and an empty result falls back to SQL_BAK. Any exception in the
        /// try block redirects with the failure message.
        /// </summary>
        private void D4_2_2()
        {
            GetPower("A0", "2");
            string strSQL;
            string FileName = pnx.cf("T").Replace("\\", "").Replace("/", "").Replace(" ", "");
            if (FileName == "") { FileName = "SQL_BAK"; }
            string TFileName = Server.MapPath("") + "/" + FileName;
            try
            {
                strSQL = "backup database " + pnx.GetMy("I4") + " to disk='" + SqlText(TFileName) + "'";
                pnx.WriteSql(strSQL);
                // Each backslash in the path shown in the message is doubled, e.g.
                // "C:\site\SQL_BAK" becomes "C:\\site\\SQL_BAK".
                pnx.GoTo("TeldeLix.aspx?A=D1_2", "备份成功！文件名：" + TFileName.Replace("\\", "\\\\"));
            }
            catch (Exception)
            {
                pnx.GoTo("TeldeLix.aspx?A=D1_2", "备份操作失败！");
            }
        }
    }
}

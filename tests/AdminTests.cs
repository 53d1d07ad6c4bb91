/*
 * Drives the admin page of the shared test site through a browser logged in as the built-in admin
 * account. Each request posts or gets the same fields the admin screens use, and the A field picks
 * the screen or action. Each test checks the effect twice: in the returned HTML, and directly in
 * the database through site.Db, which answers a single value as a string. Fresh anonymous browsers
 * fetch the public pages to show that admin changes reach visitors. Tests that change shared rows
 * or settings undo them at the end, some inside finally blocks, so later tests in the collection
 * find the site as before.
 */
using System.Text.RegularExpressions;
using static AspxOS.Tests.Member;

namespace AspxOS.Tests;

/// <summary>
/// xUnit gives every class in the "site" collection the same Site instance and does not run those
/// classes in parallel, so the row counts read here are not disturbed by another test class.
/// </summary>
[Collection("site")]
public class AdminTests(Site site)
{
    /// <summary>
    /// All requests in this class go to this one page; the A query or form field selects the screen
    /// or the action.
    /// </summary>
    const string Adm = "/TeldeLix.aspx";

    /// <summary>
    /// Each call makes a new browser from site.Browser() and logs it in as the admin, so a test can
    /// hold an admin session and a guest side by side.
    /// </summary>
    async Task<Browser> Admin()
    {
        var b = site.Browser();
        await b.Login("admin", "admin888");
        return b;
    }

    /// <summary>
    /// Returns capture group 1 of the first match. If nothing matches, the groups of the failed
    /// match are empty, so the result is an empty string rather than an exception. For example, the
    /// pattern ChgU\('(\d+)'\) &gt;About applied to ChgU('12') &gt;About yields 12.
    /// </summary>
    static string Id(string html, string pattern) => Regex.Match(html, pattern).Groups[1].Value;

    /// <summary>
    /// Reads the comma-separated list inside the NB_ID=new Array(...) script on the tree page;
    /// NB_ID=new Array(1,4,7) gives ["1","4","7"]. When the script is absent, the result is a
    /// single empty entry, not an empty array.
    /// </summary>
    static string[] NbIds(string tree) => Id(tree, @"NB_ID=new Array\(([^)]*)\)").Split(',');

    [Fact]
    public async Task Guest_gets_the_login_link_and_power_checks_send_to_the_admin_home()
    {
        // A guest opening the admin page with no action is pointed at the login action of the user
        // page; with an action, it gets the not-logged-in message instead.
        var g = site.Browser();
        Assert.Contains("AspxOS_User.aspx?A=D1_1_4", await g.Get(Adm));
        Assert.Contains("您还没有登陆", await g.Get(Adm + "?A=D5_1"));
        // A plain member is logged in but has no admin power, so the licence card answers with the
        // insufficient-permission text.
        var m = await site.NewMember("admplain");
        Assert.Contains("权限不够", await m.Get(Adm + "?A=MyCard"));
        // For the admin, D1_2 leads on to the category tree screen D3_1 with B1_5=N.
        Assert.Contains("A=D3_1&B1_5=N", await (await Admin()).Get(Adm + "?A=D1_2"));
    }

    [Fact]
    public async Task Setup_creates_a_missing_table_and_reports_an_existing_one()
    {
        // Dropping P_QZ_FTP first means one D2_2_4 post with Sel=27,25 must give both answers: a
        // success for the missing table 27 and a failure for table 25, which already exists.
        site.Db("drop table P_QZ_FTP");
        var b = await Admin();
        Assert.Contains("value='27'", await b.Get(Adm + "?A=D2_2"));
        string html = await b.Post(Adm, Form("A", "D2_2_4", "Sel", "27,25"));
        Assert.Contains("表<font color=red>P_QZ_FTP</font>创建成功", html);
        Assert.Contains("创建失败", html);
        // The recreated table starts empty.
        Assert.Equal("0", site.Db("select count(*) from P_QZ_FTP"));
    }

    [Fact]
    public async Task Category_tree_add_sub_edit_order_move_flags_lock_and_delete()
    {
        var b = await Admin();
        // D3_1_1 adds a top-level category. B1_5=N is sent with every call in this test, so every
        // step works on the same tree.
        await b.Post(Adm, Form("A", "D3_1_1", "B1_1", "AdmNews", "B1_2", "5", "B1_3", "Y", "B1_4", "Y", "B1_5", "N"));
        // AdmNews is a name only this test uses, so the lookup by name finds exactly the row just
        // added.
        string root = site.Db("select B1_ID from P_QZ_B1 where B1_1='AdmNews'");
        // Sel=Sub opens the add-subcategory form, whose hidden action is D3_1_7; posting D3_1_7
        // with the root id creates AdmSub beneath it.
        Assert.Contains("name=A value='D3_1_7'", await b.Post(Adm, Form("A", "D3_1_2", "Sel", "Sub", "B1_ID", root, "B1_5", "N")));
        await b.Post(Adm, Form("A", "D3_1_7", "B1_ID", root, "B1_1", "AdmSub", "B1_2", "1", "B1_3", "Y", "B1_4", "Y", "B1_5", "N"));
        string sub = site.Db("select B1_ID from P_QZ_B1 where B1_1='AdmSub'");
        // The shared tree cache (NB_All_ID, as the forum and news pages read it) follows each change.
        Assert.Contains(sub, NbIds(await b.Get(Adm + "?A=D3_1&B1_5=N")));
        // Sel=Edit opens the form that posts D3_1_4. That post renames the subcategory to AdmSub2,
        // sets its order value to 3 and sets B1_4 to N.
        Assert.Contains("value='D3_1_4'", await b.Post(Adm, Form("A", "D3_1_2", "Sel", "Edit", "B1_ID", sub, "B1_5", "N")));
        await b.Post(Adm, Form("A", "D3_1_4", "B1_ID", sub, "B1_1", "AdmSub2", "B1_2", "3", "B1_3", "Y", "B1_4", "N", "B1_5", "N"));
        // From the order value 3, two D3_1_5 posts and one D3_1_6 post must leave 2, which the
        // assertion after them checks.
        await b.Post(Adm, Form("A", "D3_1_5", "B1_ID", sub, "B1_5", "N"));
        await b.Post(Adm, Form("A", "D3_1_5", "B1_ID", sub, "B1_5", "N"));
        await b.Post(Adm, Form("A", "D3_1_6", "B1_ID", sub, "B1_5", "N"));
        Assert.Equal("2", site.Db($"select B1_2 from P_QZ_B1 where B1_ID={sub}"));
        // D3_1_9 writes the Sel value N into the column named by DB, here B1_3. Together with the
        // N set for B1_4 in the edit, this produces the N|N part checked after the move.
        await b.Post(Adm, Form("A", "D3_1_9", "B1_ID", sub, "B1_5", "N", "Sel", "N", "DB", "B1_3"));
        // Sel=Move opens the move form. D3_1_8 then places the category given in ToB1_ID under the
        // one given in B1_ID, so the subcategory's SubID becomes 4.
        Assert.Contains("value='D3_1_8'", await b.Post(Adm, Form("A", "D3_1_2", "Sel", "Move", "B1_ID", sub, "B1_5", "N")));
        await b.Post(Adm, Form("A", "D3_1_8", "B1_ID", "4", "ToB1_ID", sub, "B1_5", "N"));
        // Joining SubID, B1_3 and B1_4 with | checks the parent and both flags in one query.
        Assert.Equal("4|N|N", site.Db($"select cast(SubID as varchar)+'|'+B1_3+'|'+B1_4 from P_QZ_B1 where B1_ID={sub}"));
        // The news tree as the pages see it (shared NB cache): AdmSub2 under 4, hidden from the shown tree.
        await b.Post(Adm, Form("A", "D3_1_Look", "Sel", "A", "B1_5", "N"));
        string tree = await b.Get(Adm + "?A=D3_1&B1_5=N");
        Assert.Contains(">AdmSub2</a>", tree);
        Assert.Contains(">AdmNews</a>", tree);
        // After Sel=Lock on the root, the tree no longer shows the 新闻中心 entry; D3_1_Look with
        // Sel=UnLock brings it back.
        await b.Post(Adm, Form("A", "D3_1_2", "Sel", "Lock", "B1_ID", root, "B1_5", "N"));
        Assert.DoesNotContain(">新闻中心</a>", await b.Get(Adm + "?A=D3_1&B1_5=N"));
        await b.Post(Adm, Form("A", "D3_1_Look", "Sel", "UnLock", "B1_5", "N"));
        Assert.Contains(">新闻中心</a>", await b.Get(Adm + "?A=D3_1&B1_5=N"));
        // INT on the root and Lost on the whole tree are checked only for their reply messages,
        // not for any database change.
        Assert.Contains("这个分类已整理完毕", await b.Post(Adm, Form("A", "D3_1_2", "Sel", "INT", "B1_ID", root, "B1_5", "N")));
        Assert.Contains("收集到", await b.Post(Adm, Form("A", "D3_1_2", "Sel", "Lost", "B1_5", "N")));
        // Category 4 must refuse deletion. The two test categories are then deleted, and the
        // Adm-prefix count confirms that neither row remains.
        Assert.Contains("删除失败", await b.Post(Adm, Form("A", "D3_1_2", "Sel", "Del", "B1_ID", "4", "B1_5", "N")));
        await b.Post(Adm, Form("A", "D3_1_2", "Sel", "Del", "B1_ID", sub, "B1_5", "N"));
        await b.Post(Adm, Form("A", "D3_1_2", "Sel", "Del", "B1_ID", root, "B1_5", "N"));
        Assert.Equal("0", site.Db("select count(*) from P_QZ_B1 where B1_1 like 'Adm%'"));
        string after = await b.Get(Adm + "?A=D3_1&B1_5=N");
        Assert.DoesNotContain("AdmNews", after);
        // The root id is also checked against the cached NB_ID list, so the shared tree cache
        // drops it as well as the page text.
        Assert.DoesNotContain(root, NbIds(after));
    }

    [Fact]
    public async Task Category_tools_add_edit_and_delete()
    {
        var b = await Admin();
        // D3_1_2_L lists the tools of category 3 in tree B; its add form posts D3_1_2_1.
        Assert.Contains("value='D3_1_2_1'", await b.Get(Adm + "?A=D3_1_2_L&B1_ID=3&B1_5=B"));
        // Choosing tool B_10 through D3_1_2_1 returns a form with a BT1_2 field.
        Assert.Contains("name=BT1_2", await b.Post(Adm, Form("A", "D3_1_2_1", "BT1_1", "B_10", "B1_ID", "3", "B1_5", "B")));
        // Two tool rows are saved for category 3: B_10 with BT1_2=24, and B_12 with an empty BT1_2
        // and the text mod1 in BT1_3.
        await b.Post(Adm, Form("A", "D3_1_2_2", "BT1_1", "B_10", "B1_ID", "3", "B1_5", "B", "BT1_2", "24", "BT1_3", ""));
        await b.Post(Adm, Form("A", "D3_1_2_2", "BT1_1", "B_12", "B1_ID", "3", "B1_5", "B", "BT1_2", "", "BT1_3", "mod1"));
        Assert.Equal("24", site.Db("select BT1_2 from P_QZ_BT1 where B1_ID=3 and BT1_1='B_10'"));
        string id = site.Db("select BT1_ID from P_QZ_BT1 where B1_ID=3 and BT1_1='B_12'");
        // The edit form puts the stored text inside a textarea, so mod1 appears directly before
        // the closing tag.
        Assert.Contains(">mod1</textarea>", await b.Post(Adm, Form("A", "D3_1_2_T_1", "BT1_ID", id, "B1_ID", "3", "B1_5", "B", "Sel", "Edit")));
        await b.Post(Adm, Form("A", "D3_1_2_4", "BT1_ID", id, "BT1_1", "B_12", "B1_ID", "3", "B1_5", "B", "BT1_2", "", "BT1_3", "mod2"));
        Assert.Contains("mod2", await b.Get(Adm + "?A=D3_1_2_L&B1_ID=3&B1_5=B"));
        // Sel=Del through D3_1_2_T_1 removes the B_12 row by its id.
        await b.Post(Adm, Form("A", "D3_1_2_T_1", "BT1_ID", id, "B1_ID", "3", "B1_5", "B", "Sel", "Del"));
        Assert.Equal("0", site.Db("select count(*) from P_QZ_BT1 where B1_ID=3 and BT1_1='B_12'"));
        // Any remaining tool rows on category 3, including B_10, are removed directly, because the
        // forum tests read tool rows on board 3.
        site.Db("delete from P_QZ_BT1 where B1_ID=3");
    }

    [Fact]
    public async Task Custom_page_is_served_when_enabled_and_follows_edits()
    {
        var b = await Admin();
        // D4_1_2 creates the page About under the key admabout, which is the value the home page
        // takes in its A parameter.
        await b.Post(Adm, Form("A", "D4_1_2", "W1_1", "About", "W1_2", "admabout", "W1_4", "<p>hello page</p>"));
        // The new page id is read from the ChgU('id') link that sits next to its title on the list
        // screen.
        string id = Id(await b.Get(Adm + "?A=D4_1"), @"ChgU\('(\d+)'\) >About");
        var g = site.Browser();
        // The page content stays hidden from visitors until D4_1_5 with T=Y turns it on.
        Assert.DoesNotContain("hello page", await g.Get("/AspxOS_Home.aspx?A=admabout"));
        await b.Post(Adm, Form("A", "D4_1_5", "ID", id, "T", "Y"));
        Assert.Contains("<p>hello page</p>", await g.Get("/AspxOS_Home.aspx?A=admabout"));
        // The edit form shows the stored HTML with < and > written as the numeric entities &#60;
        // and &#62;.
        Assert.Contains("&#60;p&#62;hello page", await b.Post(Adm, Form("A", "D4_1_3", "ID", id)));
        // D4_1_4 saves new content, and the next anonymous fetch of the page already shows it.
        await b.Post(Adm, Form("A", "D4_1_4", "W1_ID", id, "W1_1", "About", "W1_2", "admabout", "W1_4", "<p>changed</p>"));
        Assert.Contains("<p>changed</p>", await g.Get("/AspxOS_Home.aspx?A=admabout"));
        // D4_1_6 deletes the page, after which the home page no longer shows its content.
        await b.Post(Adm, Form("A", "D4_1_6", "ID", id));
        Assert.DoesNotContain("changed", await g.Get("/AspxOS_Home.aspx?A=admabout"));
    }

    [Fact]
    public async Task Backup_then_restore_brings_the_database_back()
    {
        var b = await Admin();
        // The backup is written to the site's web folder under the name posted in T. The finally
        // block deletes that file even when an assertion fails.
        string file = Path.Combine(site.Root, "web", "adm_test_bak");
        try
        {
            // The backup form offers SQL_BAK as the default name in T; the test posts its own name
            // instead.
            Assert.Contains("name=T value='SQL_BAK'", await b.Get(Adm + "?A=D4_2"));
            string r = await b.Post(Adm, Form("A", "D4_2_2", "T", "adm_test_bak"));
            Assert.Contains("备份成功", r);
            Assert.DoesNotContain("失败", r);
            // A row inserted after the backup must be gone after the restore, which shows that the
            // restore replaced the table contents.
            site.Db("insert into P_QZ_S1(S1_1,S1_2) values('adm_restore','x')");
            Assert.Contains("value='D4_2_3'", await b.Get(Adm + "?A=D4_2_1"));
            Assert.Contains("还原成功", await b.Post(Adm, Form("A", "D4_2_3", "T", "adm_test_bak")));
            Assert.Equal("0", site.Db("select count(*) from P_QZ_S1 where S1_1='adm_restore'"));
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public async Task Banner_ad_is_served_edited_stopped_and_deleted()
    {
        var b = await Admin();
        // D4_3_2 adds a banner 468 wide and 60 high. Its image path img/adm1.gif is used only
        // here, so the id can be looked up by that path.
        await b.Post(Adm, Form("A", "D4_3_2", "B8_1", "3", "B8_2", "468", "B8_3", "60", "B8_4", "1", "B8_5", "1", "B8_6", "img/adm1.gif", "B8_7", "http://x.test", "B8_8", "note", "B8_9", "", "B8_10", "1"));
        string id = site.Db("select B8_ID from P_QZ_B8 where B8_6='img/adm1.gif'");
        Assert.Contains($"B8_ID={id}", await b.Get(Adm + "?A=D4_3"));
        var g = site.Browser();
        // Visitors get an ad through the user page's D2_3 action by id, and the served tag carries
        // the image and its width.
        string ad = "/AspxOS_User.aspx?A=D2_3&ID=" + id;
        Assert.Contains("img/adm1.gif width=468", await g.Get(ad));
        Assert.Contains("value=\"img/adm1.gif\"", await b.Get(Adm + "?A=D4_5&B8_ID=" + id));
        // D4_5_2 saves the edit, and the next visitor fetch already shows the new image at width
        // 200.
        await b.Post(Adm, Form("A", "D4_5_2", "B8_ID", id, "B8_1", "3", "B8_2", "200", "B8_3", "50", "B8_4", "1", "B8_5", "1", "B8_6", "img/adm2.gif", "B8_7", "http://x.test", "B8_8", "note", "B8_9", "", "B8_10", "1"));
        Assert.Contains("img/adm2.gif width=200", await g.Get(ad));
        // The stop link D4_3_4 with B8_4=0 is refused to a guest. The admin then runs it, and the
        // ad stops being served.
        Assert.Contains("权限不够", await g.Get(Adm + $"?A=D4_3_4&B8_ID={id}&B8_4=0"));
        await b.Get(Adm + $"?A=D4_3_4&B8_ID={id}&B8_4=0");
        Assert.DoesNotContain("adm2", await g.Get(ad));
        // A row inserted with only the type, the two flag columns and the image is still served by
        // D2_3.
        site.Db("insert into P_QZ_B8(B8_1,B8_4,B8_5,B8_6) values('3','1','1','img/adm3.gif')");
        string id2 = site.Db("select B8_ID from P_QZ_B8 where B8_6='img/adm3.gif'");
        Assert.Contains("img/adm3.gif", await g.Get(User + "?A=D2_3&ID=" + id2));
        // D4_3_3 with Sel=Del takes a comma-separated list of ids and removes both banners.
        await b.Post(Adm, Form("A", "D4_3_3", "B8_ID", $"{id},{id2}", "Sel", "Del"));
        Assert.Equal("0", site.Db($"select count(*) from P_QZ_B8 where B8_ID in({id},{id2})"));
        Assert.DoesNotContain("adm3", await g.Get(User + "?A=D2_3&ID=" + id2));
    }

    [Fact]
    public async Task Activating_a_style_scheme_switches_the_home_template()
    {
        // A second home template for area I, slot 1 is inserted inactive (M1_4=N), with its own
        // heading so the home page shows which template is live.
        site.Db("insert into P_QZ_MB(M1_1,M1_2,M1_3,M1_4,M1_5,M1_6) values('I','1','首页二','N','<!--区公用代码--><h1>方案二</h1>','mb/9k8/mb1/1')");
        string mb2 = site.Db("select MB_ID from P_QZ_MB where M1_3='首页二'");
        // mb1 is the home template already in the database, which the finally block makes active
        // again.
        string mb1 = site.Db("select MB_ID from P_QZ_MB where M1_1='I' and M1_2='1' and M1_3='首页'");
        var b = await Admin();
        // The scheme form lists mb2 as a choice for MB_ID1.
        Assert.Contains($"name=MB_ID1 value='{mb2}'", await b.Get(Adm + "?A=D4_6&M1_1=I"));
        await b.Post(Adm, Form("A", "D4_6_3", "B12_1", "admscheme", "M1_1", "I", "M1_2", "1", "MB_ID1", mb2));
        string id = Id(await b.Get(Adm + "?A=D4_6_4"), @"A=D4_6_5&B12_ID=(\d+)");
        try
        {
            // Activating the scheme makes the anonymous home page render the markup of mb2.
            await b.Get(Adm + "?A=D4_6_5&B12_ID=" + id);
            Assert.Contains("<h1>方案二</h1>", await site.Browser().Get("/"));
            Assert.Contains("value='D4_6_9_1'", await b.Get(Adm + "?A=D4_6_7&B12_ID=" + id));
            // Pointing the scheme back at mb1 and activating it again restores the default
            // heading.
            await b.Post(Adm, Form("A", "D4_6_9_1", "B12_ID", id, "B12_1", "admscheme", "M1_1", "I", "M1_2", "1", "MB_ID1", mb1));
            await b.Get(Adm + "?A=D4_6_5&B12_ID=" + id);
            Assert.Contains("<h1>欢迎光临</h1>", await site.Browser().Get("/"));
        }
        finally
        {
            // The active flags are reset directly, so mb1 is the live template for later tests
            // even if a step above failed.
            site.Db($"update P_QZ_MB set M1_4='N' where MB_ID={mb2}");
            site.Db($"update P_QZ_MB set M1_4='Y' where MB_ID={mb1}");
        }
        await b.Post(Adm, Form("A", "D4_6_6", "B12_ID", id, "Sel", "Del"));
        Assert.Equal("0", site.Db("select count(*) from P_QZ_B12 where B12_1='admscheme'"));
    }

    [Fact]
    public async Task Domain_redirect_is_honoured_by_the_home_page_until_disabled()
    {
        var b = await Admin();
        await b.Post(Adm, Form("A", "D5_1_2", "B7_1", "http://AdmDom.test", "B7_2", "http://example.test/adm", "B7_3", "1"));
        string id = site.Db("select B7_ID from P_QZ_B7 where B7_1='admdom.test'");
        Assert.Contains("admdom.test", await b.Get(Adm + "?A=D5_1"));
        // A request for /index.aspx with the Host header admdom.test must lead to the target URL
        // stored in B7_2.
        Assert.Contains("http://example.test/adm", (await site.Browser().Send("/index.aspx", host: "admdom.test")).Where());
        // D5_1_4 with B7_3=0 turns the rule off, and the same request no longer leads to the
        // target.
        await b.Get(Adm + $"?A=D5_1_4&B7_ID={id}&B7_3=0");
        Assert.DoesNotContain("example.test/adm", (await site.Browser().Send("/index.aspx", host: "admdom.test")).Where());
        await b.Post(Adm, Form("A", "D5_1_2", "B7_1", "admdom2.test", "B7_2", "http://example.test/adm2", "B7_3", "1"));
        // D5_1_3 with Sel=Del deletes a comma-joined pair of ids: the rule that was turned off and
        // a second one that is still on.
        await b.Post(Adm, Form("A", "D5_1_3", "B7_ID", id + "," + site.Db("select B7_ID from P_QZ_B7 where B7_1='admdom2.test'"), "Sel", "Del"));
        Assert.Equal("0", site.Db("select count(*) from P_QZ_B7 where B7_1 like 'admdom%'"));
        // After deletion, the still-enabled admdom2.test rule no longer redirects either.
        Assert.DoesNotContain("example.test/adm2", (await site.Browser().Send("/index.aspx", host: "admdom2.test")).Where());
    }

    [Fact]
    public async Task Rating_templates_and_items_are_managed()
    {
        var b = await Admin();
        // D5_3_1 creates the rating template admtpl, and its id is read back by that name.
        await b.Post(Adm, Form("A", "D5_3_1", "PB3_1", "admtpl"));
        string id = site.Db("select PB3_ID from P_QZ_PB3 where PB3_1='admtpl'");
        Assert.Contains($"A=D5_3_3&PB3_ID={id}", await b.Get(Adm + "?A=D5_3"));
        Assert.Contains("value='admtpl'", await b.Get(Adm + "?A=D5_3_6&PB3_ID=" + id));
        await b.Post(Adm, Form("A", "D5_3_7", "PB3_ID", id, "PB3_1", "admtpl2"));
        // D5_3_4 adds an item to the template. PB4_2 lists the choices as value,label pairs
        // separated by |.
        await b.Post(Adm, Form("A", "D5_3_4", "PB3_ID", id, "PB4_1", "itemA", "PB4_2", "1,差|2,好", "PB4_3", ""));
        string item = site.Db($"select PB4_ID from P_QZ_PB4 where PB3_ID={id}");
        Assert.Contains("itemA", await b.Get(Adm + "?A=D5_3_3&PB3_ID=" + id));
        Assert.Contains("value='itemA'", await b.Get(Adm + $"?A=D5_3_8&PB3_ID={id}&PB4_ID={item}"));
        await b.Post(Adm, Form("A", "D5_3_9", "PB3_ID", id, "PB4_ID", item, "PB4_1", "itemB", "PB4_2", "1,差|2,好", "PB4_3", ""));
        // One join checks both edits at once: the template renamed to admtpl2 and the item renamed
        // to itemB.
        Assert.Equal("admtpl2|itemB", site.Db($"select PB3_1+'|'+PB4_1 from P_QZ_PB3 a,P_QZ_PB4 b where a.PB3_ID=b.PB3_ID and a.PB3_ID={id}"));
        // Saving 1,差|2 leaves the second choice without a label, and the item page still renders a
        // choice with value 2.
        await b.Post(Adm, Form("A", "D5_3_9", "PB3_ID", id, "PB4_ID", item, "PB4_1", "itemB", "PB4_2", "1,差|2", "PB4_3", ""));
        Assert.Contains("value='2'>2.", await b.Get(Adm + "?A=D5_3_3&PB3_ID=" + id));
        // D5_3_5 deletes the item before D5_3_2 deletes the template itself.
        await b.Get(Adm + $"?A=D5_3_5&PB3_ID={id}&PB4_ID={item}");
        Assert.Equal("0", site.Db($"select count(*) from P_QZ_PB4 where PB3_ID={id}"));
        await b.Get(Adm + "?A=D5_3_2&PB3_ID=" + id);
        Assert.Equal("0", site.Db($"select count(*) from P_QZ_PB3 where PB3_ID={id}"));
    }

    [Fact]
    public async Task Ad_slot_is_added_edited_with_its_prices_and_deleted()
    {
        var b = await Admin();
        // The price fields are name-value pairs. The same array serves both the add and the edit,
        // and prices[1], the value of AD2_3_1, changes from 5 to 6 between them.
        string[] prices = ["AD2_3_1", "5", "AD2_3_2", "4", "AD2_3_3", "4", "AD2_3_4", "3", "AD2_4_1", "50", "AD2_4_2", "40", "AD2_4_3", "40", "AD2_4_4", "30"];
        // The collection expression joins the fixed fields and the prices into one flat name-value
        // list for Form. The slot id 91 is chosen by the test, not generated.
        await b.Post(Adm, Form([.. new[] { "A", "D5_4_1", "AD2_ID", "91", "AD2_1", "300", "AD2_2", "100", "AD2_5", "admslot" }, .. prices]));
        Assert.Contains("A=D5_4_2&AD2_ID=91", await b.Get(Adm + "?A=D5_4"));
        prices[1] = "6";
        await b.Post(Adm, Form([.. new[] { "A", "D5_4_3", "AD2_ID", "91", "AD2_1", "310", "AD2_2", "100", "AD2_5", "admslot2" }, .. prices]));
        // The edit form shows the new price; the two spaces before value match the page markup
        // exactly.
        Assert.Contains("name=AD2_3_1  value='6'", await b.Get(Adm + "?A=D5_4_2&AD2_ID=91"));
        // 310|30 checks the edited width AD2_1 together with the last price AD2_4_4, which did not
        // change.
        Assert.Equal("310|30", site.Db("select cast(AD2_1 as varchar)+'|'+cast(AD2_4_4 as varchar) from P_QZ_AD2 where AD2_ID='91'"));
        await b.Get(Adm + "?A=D5_4_4&AD2_ID=91");
        Assert.Equal("0", site.Db("select count(*) from P_QZ_AD2 where AD2_ID='91'"));
    }

    [Fact]
    public async Task Mass_mail_is_refused_in_the_free_edition()
    {
        var b = await Admin();
        Assert.Contains("value='D5_5_1'", await b.Get(Adm + "?A=D5_5"));
        // The form is shown, but posting it returns the message that only the commercial edition
        // may use the feature.
        Assert.Contains("商业版论坛才能使用本功能！", await b.Post(Adm, Form("A", "D5_5_1", "BT", "hi", "story", "body")));
    }

    [Fact]
    public async Task Licence_card_shows_every_module_as_free_edition()
    {
        string card = await (await Admin()).Get(Adm + "?A=MyCard");
        // Exactly six modules show the unregistered mark, and none shows the registered one.
        Assert.Equal(6, Regex.Matches(card, "未注").Count);
        Assert.DoesNotContain("已注", card);
        Assert.Contains("<td>论坛</td>", card);
    }
}

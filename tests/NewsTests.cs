/*
 * Exercises the news pages through simulated browsers: home frames and listings, the headline
 * script and hit counter, member titles with sections and chapter trees, and admin moderation with
 * its static pages. NewTitle creates a title and reads its N1_ID from the redirect target and its
 * first N5_ID from the section list; Published builds on it with the admin account, passing the
 * section and approving the title so the public pages show it. Static pages are checked both over
 * HTTP and on disk under web plus Dir, which is built from the current year and month when the
 * check runs.
 */
using System.Text.RegularExpressions;
using static AspxOS.Tests.Member;

namespace AspxOS.Tests;

/// <summary>
/// Shares the one Site and database with the member tests, so earlier titles stay in the tables and
/// assertions look for text unique to each test.
/// </summary>
[Collection("site")]
public class NewsTests(Site site)
{
    const string Page = "/LanlaDex.aspx";

    /// <summary>
    /// Returns the digits after name=, so Id("A=D1_3_4&amp;N1_ID=17", "N1_ID") gives 17; the name
    /// goes into the pattern unescaped and a miss yields an empty string.
    /// </summary>
    static string Id(string text, string name) => Regex.Match(text, name + "=(\\d+)").Groups[1].Value;

    async Task<Browser> Admin()
    {
        var b = site.Browser();
        await b.Login("admin", "admin888");
        return b;
    }

    /// <summary>A new title (D1_3_1) with one section (D1_3_4_1); returns N1_ID and N5_ID.</summary>
    static async Task<(string n1, string n5)> NewTitle(Browser b, string title, string type = "1", string cat = "5")
    {
        // Send keeps the response so Where can read the target after creation, which carries the
        // new N1_ID.
        string n1 = Id((await b.Send(Page, Form("A", "D1_3_1", "B1_ID", cat, "N1_1", title, "N1_2", "笔名", "N1_8", type))).Where(), "N1_ID");
        // The story mixes [b] markup with the title so each test can find its own body.
        await b.Send(Page, Form("A", "D1_3_4_1", "N1_ID", n1, "N2_ID", "0", "B1_ID", cat, "N1_8", type, "N5_1", title + "之一", "story", "[b]正文[/b] " + title));
        // The first N5_ID on the section list is the one just added, since the title has no other
        // section.
        return (n1, Id(await b.Get(Page + "?A=D1_3_4&N1_ID=" + n1), "N5_ID"));
    }

    /// <summary>The admin passes the section (D1_3_3_4) and approves the title with its pages (D2_1 Sel=3).</summary>
    async Task<(string n1, string n5)> Published(string title, string type = "1")
    {
        var a = await Admin();
        var t = await NewTitle(a, title, type);
        // Passes the section with N5_3=1, then approves the title with bulk action Sel=3.
        await a.Get($"{Page}?A=D1_3_3_4&N1_ID={t.n1}&N5_ID={t.n5}&N5_TB=0&N5_3=1");
        await a.Send(Page, Form("A", "D2_1", "Sel", "3", "SelID", t.n1));
        return t;
    }

    /// <summary>
    /// Month and year are not padded, so the third month gives a folder ending _3/.
    /// </summary>
    static string Dir => "news/" + DateTime.Now.Year + "_" + DateTime.Now.Month + "/";

    [Fact]
    public async Task Home_frames_tree_and_home_pages()
    {
        site.Db("insert into P_QZ_S1(S1_1,S1_2) values('13','0')");
        await Published("首页新闻");
        var b = site.Browser();
        string frames = await b.Get(Page);
        // The bare page is a frameset pointing at the D1_1_tree and D1_1_2 frames.
        Assert.Contains("SRC=LanlaDex.aspx?A=D1_1_tree", frames);
        Assert.Contains("src=LanlaDex.aspx?A=D1_1_2", frames);
        Assert.Contains("<a href=\"LanlaDex.aspx?A=D1_2&T=5\">站内新闻</a>", await b.Get(Page + "?A=D1_1_tree"));
        Assert.Contains("<img id=OC", await b.Get(Page + "?A=D1_1_2"));
        string home = await b.Get(Page + "?A=index");
        Assert.Contains("href=LanlaDex.aspx?A=D1_2&T=5", home);
        Assert.Contains(">首页新闻</a>", home);
        // Each of index_1 to index_3 links the category; index_1 also lists the title and keeps
        // A=index_1 as a hidden field.
        foreach (string i in new[] { "index_1", "index_2", "index_3" })
            Assert.Contains("class=an1 href=LanlaDex.aspx?A=D1_2&T=5>站内新闻", await b.Get(Page + "?A=" + i));
        Assert.Contains(">首页新闻</a>", await b.Get(Page + "?A=index_1"));
        Assert.Contains("<input type=hidden name=\"A\" value=\"index_1\">", await b.Get(Page + "?A=index_1"));
    }

    [Fact]
    public async Task Category_listing()
    {
        var t = await Published("分类新闻");
        var b = site.Browser();
        string list = await b.Get(Page + "?A=D1_2&T=5");
        Assert.Contains("新闻中心 &gt; 站内新闻 (5)", list);
        Assert.Contains("<input type=hidden name=\"A\" value=\"D1_2\"><input type=hidden name=\"T\" value=\"5\"><input name=NextPage8", list);
        // The listing links the published section's static page by Dir and N5_ID.
        Assert.Contains($"<a href={Dir}0_{t.n5}.htm>分类新闻</a>", list);
        // The title was published in category 5, so the T=6 listing lacks it.
        Assert.DoesNotContain("分类新闻", await b.Get(Page + "?A=D1_2&T=6"));
        Assert.Contains("class=an1 href=LanlaDex.aspx?A=D1_2&T=5>站内新闻", await b.Get(Page + "?A=D1_2"));
    }

    [Fact]
    public async Task Headline_script_and_hit_counter()
    {
        var t = await Published("头条新闻");
        var b = site.Browser();
        string js = await b.Get(Page + "?A=DY_1&ban=4&num=5&hit=1");
        Assert.StartsWith("document.write('<table", js);
        // The script links the title's static index page with its hit count in brackets, 0 before
        // any hit.
        Assert.Contains($"href={Dir}index_{t.n1}.htm", js);
        Assert.Contains(">头条新闻</a>(0)", js);
        Assert.Contains("头条新闻", await b.Get(Page + "?A=DY_1&sel=3&nb=1"));
        // D2_0 counts once per browser: a repeat from the same browser still answers 1, and a
        // second browser raises it to 2.
        Assert.Equal("Hit='1';", await b.Get(Page + "?A=D2_0&N1_ID=" + t.n1));
        Assert.Equal("Hit='1';", await b.Get(Page + "?A=D2_0&N1_ID=" + t.n1));
        Assert.Equal("Hit='2';", await site.Browser().Get(Page + "?A=D2_0&N1_ID=" + t.n1));
        Assert.Contains(">头条新闻</a>(2)", await b.Get(Page + "?A=DY_1&ban=5&hit=1&sel=2"));
    }

    [Fact]
    public async Task Member_creates_lists_and_deletes_titles()
    {
        var b = await site.NewMember("news1");
        Assert.Contains("<option value='5'>", await b.Get(Page + "?A=D1_3"));
        Assert.Contains("没有标题", (await b.Send(Page, Form("A", "D1_3_1", "B1_ID", "5", "N1_1", "", "N1_8", "1"))).Where());
        // N1_8 picks where creation leads: type 2 to the section list D1_3_4, type 3 to the
        // chapter tree D1_3_5.
        var r = await b.Send(Page, Form("A", "D1_3_1", "B1_ID", "6", "N1_1", "我的文章", "N1_2", "我", "N1_8", "2"));
        string n1 = Id(r.Where(), "N1_ID");
        Assert.Contains("A=D1_3_4&N1_ID=" + n1, r.Where());
        Assert.Contains("A=D1_3_5&N1_ID=", (await b.Send(Page, Form("A", "D1_3_1", "B1_ID", "6", "N1_1", "我的小说", "N1_8", "3"))).Where());
        string mine = await b.Get(Page + "?A=D1_3_2");
        Assert.Contains("我的文章", mine);
        Assert.Contains("我的小说", mine);
        Assert.Contains("A=D1_3_Del&N1_ID=" + n1, mine);
        // Another member's delete gets 权限不足; the owner's returns to category 6 and removes only
        // that title.
        Assert.Contains("权限不足", (await (await site.NewMember("news1b")).Send(Page + "?A=D1_3_Del&N1_ID=" + n1)).Where());
        Assert.Contains("A=D1_3_2&T=6", (await b.Send(Page + "?A=D1_3_Del&N1_ID=" + n1)).Where());
        mine = await b.Get(Page + "?A=D1_3_2");
        Assert.DoesNotContain("我的文章", mine);
        Assert.Contains("我的小说", mine);
    }

    [Fact]
    public async Task Sections_add_edit_delete_insert()
    {
        var b = await site.NewMember("news2");
        var (n1, n5) = await NewTitle(b, "分节文章", "2");
        string view = await b.Get($"{Page}?A=D1_3_4&N1_ID={n1}&N2_ID=0");
        Assert.Contains("分节文章</a> &gt; 正文", view);
        Assert.Contains("<b>正文</b> 分节文章", view);
        Assert.Contains("待批", view);
        // A member's new title reads N1_9 = 3 and its section view shows 待批.
        Assert.Equal("3", site.Db($"select N1_9 from P_QZ_N1 where N1_ID={n1}"));
        Assert.Contains("name=N5_TB value=0", await b.Get($"{Page}?A=D1_3_4_2&N1_ID={n1}&N2_ID=0&N5_ID={n5}"));
        await b.Send(Page, Form("A", "D1_3_4_3", "N1_ID", n1, "N2_ID", "0", "N5_ID", n5, "N5_TB", "0", "N5_1", "改过", "story", "[i]新内容[/i]"));
        Assert.Contains("<i>新内容</i>", await b.Get($"{Page}?A=D1_3_4&N1_ID={n1}"));
        // a member's own title does not reach another title's section
        var o = await site.NewMember("news2c");
        string on1 = (await NewTitle(o, "他人文章", "2")).n1;
        // news2c owns on1, but naming on1 with news2's section id is refused for both edit and
        // delete, and the section keeps its content.
        Assert.Contains("权限不足", (await o.Send(Page, Form("A", "D1_3_4_3", "N1_ID", on1, "N2_ID", "0", "N5_ID", n5, "N5_TB", "0", "N5_1", "改写", "story", "改写内容"))).Where());
        Assert.Contains("权限不足", (await o.Send($"{Page}?A=D1_3_4_4&N1_ID={on1}&N2_ID=0&N5_ID={n5}")).Where());
        Assert.Contains("<i>新内容</i>", await b.Get($"{Page}?A=D1_3_4&N1_ID={n1}"));
        Assert.Contains("name=N5_ID value=" + n5, await b.Get($"{Page}?A=D1_3_4_5&N1_ID={n1}&N2_ID=0"));
        string book = Id((await b.Send(Page, Form("A", "D1_3_1", "B1_ID", "5", "N1_1", "另一本书", "N1_8", "3"))).Where(), "N1_ID");
        await b.Send(Page, Form("A", "D1_3_5_2", "N1_ID", book, "N2_1", "卷一", "N2_3", "1"));
        // D1_3_4_6 inserts a section at n5; the inserted text is on page NP=2.
        var r = await b.Send(Page, Form("A", "D1_3_4_6", "N1_ID", n1, "N2_ID", "0", "B1_ID", "5", "N5_ID", n5, "N5_1", "插入的", "story", "插入内容"));
        Assert.Contains($"A=D1_3_4&N1_ID={n1}&N2_ID=0", r.Where());
        Assert.Contains("插入内容", await b.Get($"{Page}?A=D1_3_4&N1_ID={n1}&N2_ID=0&NP=2"));
        Assert.Contains("权限不足", (await (await site.NewMember("news2b")).Send($"{Page}?A=D1_3_4_4&N1_ID={n1}&N2_ID=0&N5_ID={n5}")).Where());
        // After the owner deletes n5, the view shows the inserted section alone, paged 1/1.
        await b.Send($"{Page}?A=D1_3_4_4&N1_ID={n1}&N2_ID=0&N5_ID={n5}");
        view = await b.Get($"{Page}?A=D1_3_4&N1_ID={n1}&N2_ID=0");
        Assert.Contains("插入内容", view);
        Assert.Contains("1/1", view);
    }

    [Fact]
    public async Task Novel_chapter_tree()
    {
        var b = await site.NewMember("news3");
        string n1 = Id((await b.Send(Page, Form("A", "D1_3_1", "B1_ID", "5", "N1_1", "长篇小说", "N1_8", "3"))).Where(), "N1_ID");
        Assert.Contains("<span id=Set_1>", await b.Get(Page + "?A=D1_3_5&N1_ID=" + n1));
        await b.Send(Page, Form("A", "D1_3_5_2", "N1_ID", n1, "N2_1", "第一卷", "N2_3", "1"));
        await b.Send(Page, Form("A", "D1_3_5_2", "N1_ID", n1, "N2_1", "第二卷", "N2_3", "2"));
        string tree = await b.Get(Page + "?A=D1_3_5&N1_ID=" + n1);
        // Reads each node's id from the value before its image run and linked name.
        string v1 = Regex.Match(tree, "value=(\\d+)>(?:<img[^>]*>)+<a href=\"[^\"]*\">第一卷").Groups[1].Value;
        string v2 = Regex.Match(tree, "value=(\\d+)>(?:<img[^>]*>)+<a href=\"[^\"]*\">第二卷").Groups[1].Value;
        Assert.Contains("name=N2_ID value=" + v1, await b.Post(Page, Form("A", "D1_3_5_3", "N2_ID", v1, "Sel", "Sub")));
        // D1_3_5_5 adds 第一章 under v1, which then links to its own section page with the breadcrumb
        // 第一卷 > 第一章.
        await b.Send(Page, Form("A", "D1_3_5_5", "N2_ID", v1, "N1_ID", n1, "N2_1", "第一章", "N2_3", "1"));
        tree = await b.Get(Page + "?A=D1_3_5&N1_ID=" + n1);
        string c1 = Regex.Match(tree, "value=(\\d+)>(?:<img[^>]*>)+<a href=\"[^\"]*\">第一章").Groups[1].Value;
        Assert.Contains($"A=D1_3_4&N2_ID={c1}&N1_ID={n1}", tree);
        Assert.Contains("第一卷 > 第一章", await b.Get($"{Page}?A=D1_3_4&N1_ID={n1}&N2_ID={c1}"));
        Assert.Contains("value=\"第二卷\"", await b.Post(Page, Form("A", "D1_3_5_3", "N2_ID", v2, "Sel", "Edit")));
        await b.Send(Page, Form("A", "D1_3_5_7", "N1_ID", n1, "N2_ID", v2, "N2_1", "第二部", "N2_3", "2"));
        Assert.Contains("name=N2_IDT value=" + c1, await b.Post(Page, Form("A", "D1_3_5_3", "N2_ID", c1, "Sel", "Move")));
        // D1_3_6 takes the new parent in N2_ID and the moved node in N2_IDT, so the chapter's
        // SubID becomes v2.
        await b.Send(Page, Form("A", "D1_3_6", "N2_ID", v2, "N2_IDT", c1));
        Assert.Equal(v2, site.Db($"select SubID from P_QZ_N2 where N2_ID={c1}"));
        // Deleting v1 after the move leaves the chapter in the tree under its new parent.
        await b.Send(Page, Form("A", "D1_3_5_3", "N2_ID", v1, "Sel", "Del"));
        tree = await b.Get(Page + "?A=D1_3_5&N1_ID=" + n1);
        Assert.DoesNotContain("第一卷", tree);
        Assert.Contains("第二部", tree);
        Assert.Contains("第一章", tree);
    }

    [Fact]
    public async Task Moderation_of_titles_and_sections()
    {
        var a = await Admin();
        Assert.Contains("您还没有登陆", await site.Browser().Get(Page + "?A=D1_3_3"));
        // A plain member is refused the moderation list with 权限不足.
        Assert.Contains("权限不足", await (await site.NewMember("news4")).Get(Page + "?A=D1_3_3"));
        var (n1, n5) = await NewTitle(a, "审核新闻");
        var (m1, m5) = await NewTitle(a, "第二新闻");
        string list = await a.Get(Page + "?A=D1_3_3");
        Assert.Contains($"name=SelID value='{n1}'", list);
        Assert.Contains($"A=D1_3_3_6_1&N1_ID={n1}&N1_9=1>待审", list);
        string dir = Path.Combine(site.Root, "web", Dir);
        // sections: pass, make the static page, view, refuse (page removed), delete
        string secs = await a.Get($"{Page}?A=D1_3_3_1&N1_ID={n1}&N5_TB=0");
        Assert.Contains($"A=D1_3_3_4&N1_ID={n1}&N5_ID={n5}&N5_TB=0&N5_3=1>待审", secs);
        await a.Get($"{Page}?A=D1_3_3_4&N1_ID={n1}&N5_ID={n5}&N5_TB=0&N5_3=1");
        // D1_3_3_5 writes the section's static page and the title's index page, both served from
        // /Dir.
        await a.Get($"{Page}?A=D1_3_3_5&N1_ID={n1}&N5_ID={n5}&N5_TB=0");
        Assert.Contains("<b>正文</b> 审核新闻", await a.Get($"/{Dir}0_{n5}.htm"));
        Assert.Contains($"<a href=0_{n5}.htm>审核新闻之一</a>", await a.Get($"/{Dir}index_{n1}.htm"));
        Assert.Contains($"<a href={Dir}0_{n5}.htm target=_blank>浏览</a>", await a.Get($"{Page}?A=D1_3_3_1&N1_ID={n1}&N5_TB=0"));
        Assert.Contains("<h2>审核新闻 &gt; 审核新闻之一</h2>", await a.Get($"{Page}?A=D1_3_3_2&N5_ID={n5}&N5_TB=0&BT=审核新闻+>+审核新闻之一"));
        // N5_3=0 refuses the section: its static file is deleted and the list marks it 废弃.
        await a.Get($"{Page}?A=D1_3_3_4&N1_ID={n1}&N5_ID={n5}&N5_TB=0&N5_3=0");
        Assert.False(File.Exists(dir + $"0_{n5}.htm"));
        Assert.Contains(">废弃</a>", await a.Get($"{Page}?A=D1_3_3_1&N1_ID={n1}&N5_TB=0"));
        Assert.Contains($"A=D1_3_3_1&N1_ID={n1}", (await a.Send($"{Page}?A=D1_3_3_Del&N1_ID={n1}&N5_ID={n5}&N5_TB=0")).Where());
        Assert.Equal("0", site.Db($"select count(*) from P_QZ_N5_0 where N1_ID={n1}"));
        // title: approve, open/close
        await a.Get($"{Page}?A=D1_3_3_6_1&N1_ID={n1}&N1_9=1");
        await a.Get($"{Page}?A=D1_3_3_3&N1_ID={n1}&N1_6=1");
        // The concatenated select reads N1_9 and N1_6 together as 1|1.
        Assert.Equal("1|1", site.Db($"select N1_9+'|'+N1_6 from P_QZ_N1 where N1_ID={n1}"));
        await a.Get($"{Page}?A=D1_3_3_3&N1_ID={n1}&N1_6=0");
        Assert.Equal("0", site.Db($"select N1_6 from P_QZ_N1 where N1_ID={n1}"));
        // bulk actions
        async Task Do(string sel, string ids) => Assert.Contains("A=D1_3_3", (await a.Send(Page, Form("A", "D2_1", "Sel", sel, "SelID", ids))).Where());
        // Sel=1 sets N1_5 to 2, and Sel=2 sets it back to 1.
        await Do("1", $"{n1},{m1}");
        Assert.Equal("2", site.Db($"select N1_5 from P_QZ_N1 where N1_ID={m1}"));
        await Do("2", m1);
        Assert.Equal("1", site.Db($"select N1_5 from P_QZ_N1 where N1_ID={m1}"));
        await a.Get($"{Page}?A=D1_3_3_4&N1_ID={m1}&N5_ID={m5}&N5_TB=0&N5_3=1");
        // Adds a second, unpassed section before Sel=3 approves m1: N1_9, N1_6 and m5's N5_6 all
        // become 1.
        await a.Send(Page, Form("A", "D1_3_4_1", "N1_ID", m1, "N2_ID", "0", "B1_ID", "5", "N1_8", "1", "N5_1", "待审节", "story", "待审"));
        await Do("3", m1);
        Assert.Equal("1|1|1", site.Db($"select N1_9+'|'+N1_6+'|'+(select N5_6 from P_QZ_N5_0 where N5_ID={m5}) from P_QZ_N1 where N1_ID={m1}"));
        string page = await a.Get($"/{Dir}0_{m5}.htm");
        Assert.Contains($"PageDB=\"{m5}\";", page);
        Assert.Contains("<a href=/LanlaDex.aspx?A=index>", page);
        // With the file deleted, a repeat Sel=3 does not write it again, but Sel=7 does.
        File.Delete(dir + $"0_{m5}.htm");
        await Do("3", m1);
        Assert.False(File.Exists(dir + $"0_{m5}.htm"));
        await Do("7", m1);
        Assert.True(File.Exists(dir + $"0_{m5}.htm"));
        // Sel=4 sets N1_6 to 0 and Sel=5 back to 1.
        await Do("4", m1);
        Assert.Equal("0", site.Db($"select N1_6 from P_QZ_N1 where N1_ID={m1}"));
        await Do("5", m1);
        Assert.Equal("1", site.Db($"select N1_6 from P_QZ_N1 where N1_ID={m1}"));
        // Sel=6 deletes both titles along with m1's static section and index pages.
        await Do("6", $"{n1},{m1}");
        Assert.Equal("0", site.Db($"select count(*) from P_QZ_N1 where N1_ID in({n1},{m1})"));
        Assert.False(File.Exists(dir + $"0_{m5}.htm"));
        Assert.False(File.Exists(dir + $"index_{m1}.htm"));
    }

    [Fact]
    public async Task Admin_list_stops_past_the_free_edition_limit()
    {
        var a = await Admin();
        // With 1001 extra titles under user cap, the admin list shows the free-edition message
        // about 1000 records; the cleanup deletes them so later tests list normally.
        site.Db(string.Concat(Enumerable.Range(1, 1001).Select(i => $"insert into P_QZ_N1(N5_TB,B1_ID,U1_1,N1_1,N1_3,N1_8,N1_9) values(0,5,'cap','cap{i}','2026-01-01',1,'2');")));
        try { Assert.Contains("免费版最大可支持1000条记录", await a.Get(Page + "?A=D1_3_3")); }
        finally { site.Db("delete from P_QZ_N1 where U1_1='cap'"); }
    }
}

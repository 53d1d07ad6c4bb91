/*
 * Exercises the forum page through browsers for the admin, new members and guests, checking page
 * HTML, redirect targets and rows read through site.Db. Helpers post through the full compose
 * form, create a topic and return its id, and find a topic's opening post. Settings in P_QZ_S1
 * take effect only after the web application restarts. Restart therefore writes a marker setting,
 * touches web.config and polls until the new value is served. Tests that change settings undo them
 * in finally blocks and restart again. Member points (U1_16) and credit (U1_19) are set or read
 * around actions so the expected changes can be checked as exact numbers.
 */
using System.Net;
using System.Text.RegularExpressions;
using static AspxOS.Tests.Member;

namespace AspxOS.Tests;

[Collection("site")]
public class ForumTests(Site site)
{
    /// <summary>
    /// Every forum request goes to this page. A selects the action, and T selects the board in most
    /// calls.
    /// </summary>
    const string F = "/MelreLix.aspx";

    /// <summary>The admin with points to post (re-login reloads the user row).</summary>
    async Task<Browser> Admin()
    {
        // Admin() sets U1_16 to 100000 before logging in; Small_posters relies on this starting
        // value when it expects 99900 after one poster.
        site.Db("update P_QZ_U1 set U1_16=100000,U1_19=1000 where U1_1='admin'");
        var b = site.Browser();
        await b.Login("admin", "admin888");
        return b;
    }

    /// <summary>Posts through the compose form's fields; returns the page.</summary>
    static Task<string> Send(Browser b, string sel, string t, string title, string body, string selT = "", string selT2 = "", params string[] more)
    {
        // Every compose field is sent, empty by default. What SelCZ_T and SelCZ_T2 hold depends on
        // SelCZ: a reply (HuiFu) passes the topic id in SelCZ_T2, while a quote (YinYong) or an
        // edit passes the topic in SelCZ_T and the post in SelCZ_T2.
        var f = Form("A", "D1_3_1", "T", t, "SelCZ", sel, "SelCZ_T", selT, "SelCZ_T2", selT2, "B1", title, "story", body, "B3", "", "B4", "", "Code", "", "TP_TXT", "", "BQ", "", "btC", "");
        // more holds name-value pairs that add fields or overwrite them. It must have an even
        // length, because an odd count throws IndexOutOfRangeException on the last name.
        for (int i = 0; i < more.Length; i += 2) f[more[i]] = more[i + 1];
        return b.Post(F, f);
    }

    /// <summary>
    /// Posts a new topic in board t (2 by default) whose body is 正文 followed by the title. It
    /// returns the highest topic id with that title, so a repeated title yields the latest topic.
    /// </summary>
    async Task<string> Topic(Browser b, string title, string t = "2", params string[] more)
    {
        await Send(b, "SendNew", t, title, "正文" + title, more: more);
        return site.Db($"select max(B6_ID) from P_QZ_B3 where B6_14='{title}'");
    }

    /// <summary>
    /// A topic's opening post is its P_QZ_B5_0 row with SubID '0'; the replies these tests insert
    /// carry SubID '1'.
    /// </summary>
    string FirstPost(string id) => site.Db($"select B5_ID from P_QZ_B5_0 where B6_ID={id} and SubID='0'");

    /// <summary>
    /// The counter is static, so every restart in the run writes a width no earlier restart used:
    /// 201, then 202, and so on.
    /// </summary>
    static int restarts;

    /// <summary>
    /// Settings are cached per application: a change to web.config restarts it, as on ASP.NET.
    /// A fresh tree width (setting 12_9, shown by D1_1_2, read first so the old application holds the old one)
    /// tells when the new application answers.
    /// </summary>
    async Task Restart()
    {
        string w = (200 + Interlocked.Increment(ref restarts)).ToString();
        var g = site.Browser();
        await g.Get(F + "?A=D1_1_2");
        site.Db("delete from P_QZ_S1 where S1_1='12_9'");
        site.Db($"insert into P_QZ_S1(S1_1,S1_2) values('12_9','{w}')");
        // A touch that the file watcher misses is made again every 10 s.
        for (int i = 0; i < 120 && !(await g.Get(F + "?A=D1_1_2")).Contains(w + ",8,*"); i++)
        {
            // i % 20 == 0 is true on the first pass, so the first touch happens at once. After 120
            // passes of 500 ms, about 60 s, the loop ends without throwing, and the caller goes on
            // against whichever application answers.
            if (i % 20 == 0) File.SetLastWriteTimeUtc(Path.Combine(site.Root, "web", "web.config"), DateTime.UtcNow);
            await Task.Delay(500);
        }
    }

    [Fact]
    public async Task Frames_tree_user_panel_and_style_switch()
    {
        var b = await Admin();
        // The frameset page loads the tree frame through D1_1_tree.
        Assert.Contains("A=D1_1_tree", await b.Get(F));
        Assert.Contains("shiftwindow()", await b.Get(F + "?A=D1_1_2"));
        string tree = await b.Get(F + "?A=D1_1_tree");
        // The tree frame shows the logged-in account and links into the boards.
        Assert.Contains("帐号：admin", tree);
        Assert.Contains("MelreLix.aspx?A=D1_2&T=2", tree);
        // D1_0 with css_url answers by reloading the parent frameset, and later pages link the
        // mb.css of that folder.
        Assert.Contains("parent.location.reload()", await b.Get(F + "?A=D1_0&css_url=mb/other"));
        Assert.Contains("href=\"mb/other/mb.css\"", await b.Get(F + "?A=D1_1_5"));
    }

    [Fact]
    public async Task My_boards_are_saved_and_shown()
    {
        // A guest who tries to save boards gets the not-logged-in reply.
        Assert.Contains("没有登陆", await site.Browser().Post(F, Form("A", "D1_1_5_3", "ID", "2")));
        var b = await site.NewMember("fmy1");
        Assert.Contains("name=ID value=3>", await b.Get(F + "?A=D1_1_5"));
        // ID=2,3 saves two boards and redirects back to D1_1_5, where board 3 is then shown
        // checked.
        Assert.Contains("A=D1_1_5", (await b.Send(F, Form("A", "D1_1_5_3", "ID", "2,3"))).Where());
        Assert.Contains("name=ID value=3 checked >", await b.Get(F + "?A=D1_1_5"));
        // The saved boards appear as board links in the tree frame.
        Assert.Contains("A=D1_2&T=3&ST=0", await b.Get(F + "?A=D1_1_tree"));
    }

    [Fact]
    public async Task Home_in_its_three_styles()
    {
        var b = await Admin();
        await Topic(b, "首页主题");
        // Setting 9_26 picks the index layout: 2 gives the Index2 table with recent topics, 4
        // drops the Index tables for a line of topic and post counts, and 0 gives the Index table
        // headed by the board link. Each change needs a Restart before the next fetch.
        site.Db("delete from P_QZ_S1 where S1_1='9_26'");
        site.Db("insert into P_QZ_S1(S1_1,S1_2) values('9_26','2')");
        await Restart();
        string home = await b.Get(F + "?A=index");
        Assert.Contains("<table id=Index2>", home);
        Assert.Contains("首页主题", home);
        site.Db("update P_QZ_S1 set S1_2='4' where S1_1='9_26'");
        await Restart();
        home = await b.Get(F + "?A=index");
        Assert.DoesNotContain("<table id=Index", home);
        Assert.Matches("主题\\d+ 帖子\\d+", home);
        site.Db("update P_QZ_S1 set S1_2='0' where S1_1='9_26'");
        await Restart();
        Assert.Contains("<table id=Index><tr><th colspan=3><a href=MelreLix.aspx?A=D1_2&T=1>社区论坛</a>", await b.Get(F + "?A=index"));
    }

    [Fact]
    public async Task Board_list_and_search_modes()
    {
        var b = await Admin();
        string id = await Topic(b, "列表搜索题");
        // The reply carries a word used only here, so search mode 11 can find the topic by its
        // reply text.
        await Send(b, "HuiFu", "2", "", "回复内容独特词", selT2: id);
        Assert.Contains($"TD={id}>列表搜索题", await b.Get(F + "?A=D1_2&T=2"));
        // Each mode must list the topic. Mode 1 matches part of the title, modes 2, 3, 4 and 10
        // match by the admin's name, mode 11 matches reply text, and modes 0, 5 and 6 take no
        // search text.
        foreach (var (st, s) in new[] { ("0", ""), ("1", "列表搜索"), ("2", "admin"), ("3", "admin"), ("4", "admin"), ("5", ""), ("6", ""), ("10", "admin"), ("11", "独特词") })
            Assert.Contains($"TD={id}>", await b.Post(F, Form("A", "D1_2", "T", "2", "ST", st, "Search", s, "TT", "30")));
        // Modes 7 and 8 must not list this new topic.
        foreach (var st in new[] { "7", "8" })
            Assert.DoesNotContain($"TD={id}>", await b.Post(F, Form("A", "D1_2", "T", "2", "ST", st, "Search", "", "TT", "30")));
        // a member's replies in 19 topics: the second page of their reply search holds the 19th
        await site.NewMember("fpage1");
        // Each of 19 new topics gets one inserted fpage1 reply stamped with the current time, so
        // that member's reply search spans more than one page.
        var ids = new List<string>();
        for (int i = 0; i < 19; i++) ids.Add(await Topic(b, "翻页题" + i));
        string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        foreach (var t in ids) site.Db($"insert into P_QZ_B5_0(B6_ID,SubID,U1_1,B6_7,B6_15,B6_1) values({t},'1','fpage1','1','翻页回复','{now}')");
        // NextPage=1 asks for the second page. Assert.Contains with a predicate passes when any
        // one of the 19 ids appears on it.
        string page2 = await b.Post(F, Form("A", "D1_2", "T", "2", "ST", "4", "Search", "fpage1", "TT", "30", "NextPage", "1"));
        Assert.Contains(ids, t => page2.Contains($"TD={t}>"));
    }

    [Fact]
    public async Task Read_a_topic_under_the_board_rules_and_preview_it()
    {
        var a = await Admin();
        // The topic goes to board 3, and more overrides the story field, so its body is 积分版正文
        // instead of the default.
        string id = await Topic(a, "积分版主题", "3", "story", "积分版正文");
        // Tool row B_1 on board 3, with 7 and 500000, makes a new member see the demand for 500000
        // usable points instead of the body. The admin reads the body either way.
        site.Db("insert into P_QZ_BT1(B1_ID,BT1_1,BT1_2,BT1_3) values(3,'B_1','7','500000')");
        string page = await a.Get(F + "?A=D1_4&TD=" + id);
        Assert.Contains("积分版正文", page);
        // Nineteen inserted replies push the last one onto page 2, shown as #19楼.
        for (int i = 0; i < 19; i++) site.Db($"insert into P_QZ_B5_0(B6_ID,SubID,U1_1,B6_7,B6_15) values({id},'1','admin','1','楼')");
        Assert.Contains("#19楼", await a.Get(F + $"?A=D1_4&TD={id}&NextPage=1"));
        // D1_7_1 returns a script that fills the topic's BT_ element in the parent page. For the
        // member below, that script leaves the body out.
        Assert.Contains("parent.BT_" + id + ".innerHTML", await a.Get(F + "?A=D1_7_1&TD=" + id));
        var m = await site.NewMember("fread1");
        Assert.Contains("可用分必须达到500000", await m.Get(F + "?A=D1_4&TD=" + id));
        Assert.DoesNotContain("积分版正文", await m.Get(F + "?A=D1_7_1&TD=" + id));
        // A TD that is not a number redirects to a location that still carries TD=.
        Assert.Contains("TD=", (await m.Send(F + "?A=D1_4&TD=x")).Where());
    }

    [Fact]
    public async Task Post_reply_quote_edit_and_review()
    {
        var a = await Admin();
        string id = await Topic(a, "发贴主题");
        // Opening the compose form in edit mode for the opening post fills it with the current
        // body.
        Assert.Contains("正文发贴主题", await a.Post(F, Form("A", "D1_3", "T", "2", "SelCZ", "Edit", "SelCZ_T", id, "SelCZ_T2", FirstPost(id))));
        var m = await site.NewMember("fpost1");
        // The new member gets points and credit and then logs in again before posting.
        site.Db("update P_QZ_U1 set U1_16=100,U1_19=10 where U1_1='fpost1'");
        await m.Login("fpost1");
        Assert.Contains("发贴成功", await Send(m, "HuiFu", "2", "", "会员回复", selT2: id));
        // A second reply straight after the first is refused by the ten-second interval between
        // posts.
        Assert.Contains("请隔10秒再发贴", await Send(m, "HuiFu", "2", "", "太快", selT2: id));
        Assert.Contains("发贴成功", await Send(a, "YinYong", "2", "", "[quote]引用[/quote]", id, FirstPost(id)));
        Assert.Contains("发贴成功", await Send(a, "Edit", "2", "改过的标题", "改过的正文", id, FirstPost(id)));
        string page = await a.Get(F + "?A=D1_4&TD=" + id);
        Assert.Contains("会员回复", page);
        Assert.Contains("改过的正文", page);
        // B6_3_2 counts two replies, the member's and the admin's quote; the edit of the opening
        // post adds none.
        Assert.Equal("2", site.Db($"select B6_3_2 from P_QZ_B3 where B6_ID={id}"));
        // in a locked topic only its author may quote
        await a.Send(F, Form("A", "D1_3_3", "T", "2", "Sel", "13", "B6_ID", id, "TopTime", "1"));
        string mine = site.Db($"select B5_ID from P_QZ_B5_0 where B6_ID={id} and U1_1='fpost1'");
        Assert.Contains("本贴已加锁", await m.Post(F, Form("A", "D1_3", "T", "2", "SelCZ", "YinYong", "SelCZ_T", id, "SelCZ_T2", mine)));
        Assert.Contains("以下是引用", await a.Post(F, Form("A", "D1_3", "T", "2", "SelCZ", "YinYong", "SelCZ_T", id, "SelCZ_T2", mine)));
        // review mode 2: a post with banned words (setting 6) waits in the queue (status 5)
        site.Db("insert into P_QZ_S1(S1_1,S1_2) values('9_32','2')");
        site.Db("insert into P_QZ_S1(S1_1,S1_2) values('6','违禁词')");
        await Restart();
        try
        {
            await a.Login("admin", "admin888");
            Assert.Contains("正在审核", await Send(a, "SendNew", "2", "待审主题", "这里有违禁词呢"));
            string held = site.Db("select B6_ID from P_QZ_B3 where B6_14='待审主题'");
            Assert.Equal("5", site.Db($"select B6_7 from P_QZ_B3 where B6_ID={held}"));
            Assert.Contains("待审主题", await a.Get(F + "?A=D2_0&T=2&Sel=5"));
            // D2_3 with Sel=Pass takes the id triple topic|0|post, and it returns the held topic
            // to status 1.
            await a.Get(F + $"?A=D2_3&T=2&Sel=Pass&B6_ID={held}|0|{FirstPost(held)}");
            Assert.Equal("1", site.Db($"select B6_7 from P_QZ_B3 where B6_ID={held}"));
            await Send(a, "HuiFu", "2", "", "违禁词回复", selT2: held);
            string reply = site.Db($"select B5_ID from P_QZ_B5_0 where B6_ID={held} and SubID='1'");
            // The pass link for the held reply is read from its review page and requested as it
            // stands.
            string pass = Regex.Match(await a.Get(F + $"?A=D2_4&TD={held}&TB=0&ID={reply}"), "A=D2_3[^>]*Sel=Pass[^>]*").Value;
            Assert.Equal(HttpStatusCode.OK, (await a.Send(F + "?" + pass)).StatusCode);
            // Once passed, the reply counts toward the topic: B6_3_2 becomes 1.
            Assert.Equal("1", site.Db($"select B6_3_2 from P_QZ_B3 where B6_ID={held}"));
        }
        finally
        {
            site.Db("delete from P_QZ_S1 where S1_1 in ('9_32','6')");
            await Restart();
        }
    }

    [Fact]
    public async Task Free_edition_refuses_posts_once_the_post_table_rolled_over()
    {
        var a = await Admin();
        // With setting 12 at 1, the next new topic is refused with the free-edition limit message.
        site.Db("insert into P_QZ_S1(S1_1,S1_2) values('12','1')");
        await Restart();
        try
        {
            await a.Login("admin", "admin888");
            Assert.Contains("免费版最大发贴值为1000", await Send(a, "SendNew", "2", "超限", "超限"));
        }
        finally
        {
            site.Db("delete from P_QZ_S1 where S1_1='12'");
            await Restart();
        }
    }

    [Fact]
    public async Task Toolbar_actions_and_moving_topics()
    {
        var a = await Admin();
        string id = await Topic(a, "工具栏主题");
        // B3 reads one column of this topic's row in P_QZ_B3.
        string B3(string col) => site.Db($"select {col} from P_QZ_B3 where B6_ID={id}");
        // Do posts one toolbar action Sel for this topic in board 2, with pin time TopTime.
        Task<HttpResponseMessage> Do(string sel, string time = "1") => a.Send(F, Form("A", "D1_3_3", "T", "2", "Sel", sel, "B6_ID", id, "TopTime", time));
        // Actions work in pairs that set and clear a column. Actions 2 and 3 set B6_9 to 1 and
        // back to empty; 13 and 14 set it to 2 and back to empty. Actions 4, 9 and 10 set the
        // status B6_7 to 2, 4 and 1.
        await Do("2"); Assert.Equal("1", B3("B6_9"));
        await Do("3"); Assert.Equal("", B3("B6_9"));
        await Do("13"); Assert.Equal("2", B3("B6_9"));
        await Do("14"); Assert.Equal("", B3("B6_9"));
        await Do("4"); Assert.Equal("2", B3("B6_7"));
        await Do("9"); Assert.Equal("4", B3("B6_7"));
        await Do("10"); Assert.Equal("1", B3("B6_7"));
        // Action 6 sets B6_10 to 1 and also adds 10 points to the author, the admin here. Action
        // 11 clears B6_10, 7 sets it to 2, and 12 clears it again.
        int pts = int.Parse(site.Db("select U1_16 from P_QZ_U1 where U1_1='admin'"));
        await Do("6"); Assert.Equal("1", B3("B6_10"));
        Assert.Equal((pts + 10).ToString(), site.Db("select U1_16 from P_QZ_U1 where U1_1='admin'"));
        await Do("11"); Assert.Equal("", B3("B6_10"));
        await Do("7"); Assert.Equal("2", B3("B6_10"));
        await Do("12"); Assert.Equal("", B3("B6_10"));
        await Do("19");
        // Action 1 adds exactly one P_QZ_U6 row for the admin whose U6_2 holds a link to this
        // topic.
        await Do("1"); Assert.Equal("1", site.Db("select count(*) from P_QZ_U6 where U1_1='admin' and U6_2 like '%TD=" + id + "%'"));
        // Action 5 returns the move form, which offers board 3. D1_3_3_3 then moves the topic and
        // redirects to board 3.
        Assert.Contains("name=ID value='3'", await a.Post(F, Form("A", "D1_3_3", "T", "2", "Sel", "5", "B6_ID", id, "TopTime", "1")));
        Assert.Contains("T=3", (await a.Send(F, Form("A", "D1_3_3_3", "T", "2", "B6_ID", id, "ID", "3"))).Where());
        Assert.Equal("3", B3("B1_ID"));
        // Action 21 sent from board 3 moves the topic to board 1.
        await a.Send(F, Form("A", "D1_3_3", "T", "3", "Sel", "21", "B6_ID", id, "TopTime", "1"));
        Assert.Equal("1", B3("B1_ID"));
        // Action 8 sets the status to 0 while the row stays in P_QZ_B3, unlike action 15 below.
        await a.Send(F, Form("A", "D1_3_3", "T", "1", "Sel", "8", "B6_ID", id, "TopTime", "1"));
        Assert.Equal("0", B3("B6_7"));
        string id2 = await Topic(a, "物理删除题");
        await a.Send(F, Form("A", "D1_3_3", "T", "2", "Sel", "8", "B6_ID", id2, "TopTime", "1"));
        // B13_3 in the row with B13_2='1' holds a topic count that action 15 lowers by one.
        int topics = int.Parse(site.Db("select B13_3 from P_QZ_B13 where B13_2='1'"));
        // Action 15 on the status-0 topic removes its rows from both P_QZ_B3 and P_QZ_B2.
        await a.Send(F, Form("A", "D1_3_3", "T", "2", "Sel", "15", "B6_ID", id2, "TopTime", "1"));
        Assert.Equal("0", site.Db($"select count(*) from P_QZ_B3 where B6_ID={id2}"));
        Assert.Equal("0", site.Db($"select count(*) from P_QZ_B2 where B6_ID={id2}"));
        Assert.Equal((topics - 1).ToString(), site.Db("select B13_3 from P_QZ_B13 where B13_2='1'"));
        var m = await site.NewMember("ftool1");
        site.Db("update P_QZ_U1 set U1_16=100,U1_19=10 where U1_1='ftool1'");
        await m.Login("ftool1");
        string id3 = await Topic(m, "扣分删除题");
        // Action 16 deletes the member's topic and takes one credit point from that member, so 10
        // becomes 9.
        await a.Send(F, Form("A", "D1_3_3", "T", "2", "Sel", "16", "B6_ID", id3, "TopTime", "1"));
        Assert.Equal("0", site.Db($"select count(*) from P_QZ_B3 where B6_ID={id3}"));
        Assert.Equal("9", site.Db("select U1_19 from P_QZ_U1 where U1_1='ftool1'"));
        // A guest's toolbar post redirects to the not-logged-in page.
        Assert.Contains("没有登陆", (await site.Browser().Send(F, Form("A", "D1_3_3", "T", "2", "Sel", "2", "B6_ID", id, "TopTime", "1"))).Where());
        // a member pins for no less than the times offered and moves no topic to the parent board
        string id4 = await Topic(a, "成员操作题");
        int own = int.Parse(site.Db("select U1_16 from P_QZ_U1 where U1_1='ftool1'"));
        // A pin time of -1 is refused with a prompt to choose one, and action 21 is refused
        // outright. Neither changes the member's points or the topic's status and board.
        Assert.Contains("请选择置顶时间", (await m.Send(F, Form("A", "D1_3_3", "T", "2", "Sel", "4", "B6_ID", id4, "TopTime", "-1"))).Where());
        Assert.Contains("权限不够", (await m.Send(F, Form("A", "D1_3_3", "T", "2", "Sel", "21", "B6_ID", id4, "TopTime", "1"))).Where());
        Assert.Equal(own.ToString(), site.Db("select U1_16 from P_QZ_U1 where U1_1='ftool1'"));
        Assert.Equal("1|2", site.Db($"select B6_7+'|'+cast(B1_ID as nvarchar) from P_QZ_B3 where B6_ID={id4}"));
        // a moderator of one board moves only that board's topics
        var mod = await site.NewMember("fmvmod");
        // The B_12 tool row makes fmvmod a moderator of board 3 only. The topic stays in board 2
        // after the move attempt, and the row is removed straight after.
        site.Db("insert into P_QZ_BT1(B1_ID,BT1_1,BT1_2,BT1_3) values(3,'B_12','','fmvmod')");
        await mod.Send(F, Form("A", "D1_3_3_3", "T", "3", "B6_ID", id4, "ID", "1"));
        site.Db("delete from P_QZ_BT1 where B1_ID=3 and BT1_3='fmvmod'");
        Assert.Equal("2", site.Db($"select B1_ID from P_QZ_B3 where B6_ID={id4}"));
    }

    [Fact]
    public async Task Vote_once_in_a_poll()
    {
        var a = await Admin();
        // The poll options are two lines separated by CRLF, and the second option is rendered as
        // radio value 2.
        string id = await Topic(a, "投票主题", "2", "TP_TXT", "选项甲\r\n选项乙", "TypeTP", "0");
        string post = FirstPost(id);
        Assert.Contains("name=TP value=2>选项乙", await a.Get(F + "?A=D1_4&TD=" + id));
        Assert.Contains("A=D1_4&TD=" + id, (await a.Send(F, Form("A", "D1_3_4", "ID", post, "TD", id, "TP", "2"))).Where());
        // Votes are kept on the opening post as value,user| entries appended in order: the admin's
        // vote gives 2,admin|, and the member adm then adds 2,adm|.
        Assert.Equal("2,admin|", site.Db($"select B6_25 from P_QZ_B5_0 where B5_ID={post}"));
        await (await site.NewMember("adm")).Send(F, Form("A", "D1_3_4", "ID", post, "TD", id, "TP", "2"));
        Assert.Equal("2,admin|2,adm|", site.Db($"select B6_25 from P_QZ_B5_0 where B5_ID={post}"));
        // A second vote by the admin is refused, and a post with no TP field asks the voter to
        // choose.
        Assert.Contains("你已经投过票了", (await a.Send(F, Form("A", "D1_3_4", "ID", post, "TD", id, "TP", "1"))).Where());
        Assert.Contains("请选择投票", (await a.Send(F, Form("A", "D1_3_4", "ID", post, "TD", id))).Where());
    }

    [Fact]
    public async Task Moderator_actions_on_one_post()
    {
        var a = await Admin();
        var m = await site.NewMember("fmod1");
        site.Db("update P_QZ_U1 set U1_16=100,U1_19=10 where U1_1='fmod1'");
        await m.Login("fmod1");
        string id = await Topic(m, "版主操作题");
        string post = FirstPost(id);
        // Act builds a D1_3_5 link in which TD carries the post id and ID carries the topic id.
        string Act(string sel) => $"{F}?A=D1_3_5&Sel={sel}&TD={post}&ID={id}";
        int Points() => int.Parse(site.Db("select U1_16 from P_QZ_U1 where U1_1='fmod1'"));
        int p0 = Points();
        // Starting from p0, actions 1, 2, 3 and 4 change the author's points by +10, -10, +30 and
        // +10. The author therefore ends at p0+10, p0, p0+30 and then p0+40.
        Assert.Contains("parent.location.reload()", await a.Get(Act("1")));
        Assert.Equal(p0 + 10, Points());
        await a.Get(Act("2")); Assert.Equal(p0, Points());
        await a.Get(Act("3")); Assert.Equal(p0 + 30, Points());
        await a.Get(Act("4")); Assert.Equal(p0 + 40, Points());
        // Actions 12 and 13 set and clear B6_19 on the post.
        await a.Get(Act("12")); Assert.Equal("1", site.Db($"select B6_19 from P_QZ_B5_0 where B5_ID={post}"));
        await a.Get(Act("13")); Assert.Equal("", site.Db($"select B6_19 from P_QZ_B5_0 where B5_ID={post}"));
        // The same action from the member without moderator power is refused.
        Assert.Contains("权限不够", await m.Get(Act("1")));
        // a moderator of the board (tool B_12) may reward as well
        var mod = await site.NewMember("fmod2");
        // A B_12 tool row on board 2 listing fmod2 and fmod1 lets fmod2 reward the post as well,
        // raising the points from p0+40 to p0+50.
        site.Db("insert into P_QZ_BT1(B1_ID,BT1_1,BT1_2,BT1_3) values(2,'B_12','','fmod2,fmod1')");
        Assert.Contains("parent.location.reload()", await mod.Get(Act("1")));
        Assert.Equal(p0 + 50, Points());
        // The topic page then shows the moderator line, the author's current points, and a 12_1
        // action link for the post.
        string page = await a.Get(F + "?A=D1_4&TD=" + id);
        Assert.Contains("本版版主", page);
        Assert.Contains("可用积分" + Points(), page);
        Assert.Contains($"A=D1_3_5&Sel=12_1&TD={post}&ID={id}", page);
    }

    [Fact]
    public async Task Small_posters()
    {
        var a = await Admin();
        Assert.Contains("name=A value=D1_5_1", await a.Get(F + "?A=D1_5&T=2"));
        // One poster costs 100 points, so the 100000 set by Admin() drops to 99900.
        await a.Post(F + "?T=2", Form("A", "D1_5_1", "T", "2", "B1", "小字报标题", "story", "小字报内容"));
        Assert.Equal("99900", site.Db("select U1_16 from P_QZ_U1 where U1_1='admin'"));
        string xid = site.Db("select max(B11_ID) from P_QZ_B11 where B11_1='小字报标题'");
        Assert.NotNull(xid);
        Assert.Contains("小字报内容", await a.Get(F + $"?A=D1_5_2&T=2&ID={xid}"));
        Assert.Contains("小字报标题", await a.Get(F + "?A=D1_2&T=2"));
        // D1_5_3 deletes the poster by its id.
        await a.Get(F + $"?A=D1_5_3&T=2&ID={xid}");
        Assert.Equal("0", site.Db($"select count(*) from P_QZ_B11 where B11_ID={xid}"));
    }

    [Fact]
    public async Task Points_pay_to_read_bounty_and_giveaway()
    {
        var a = await Admin();
        var m = await site.NewMember("fpay1");
        site.Db("update P_QZ_U1 set U1_16=1000,U1_19=10 where U1_1='fpay1'");
        await m.Login("fpay1");
        // Pts reads one column of a member's row: U1_16 (points) by default, or U1_17 and U1_19 as
        // the checks below pass them.
        int Pts(string u, string c = "U1_16") => int.Parse(site.Db($"select {c} from P_QZ_U1 where U1_1='{u}'"));
        // pay to read
        string paid = await Topic(a, "收费主题", "2", "B3", "1", "B4", "50");
        string post = FirstPost(paid);
        Assert.DoesNotContain("正文收费主题", await m.Get(F + "?A=D1_4&TD=" + paid));
        int before = Pts("fpay1");
        // D1_6 with Sel=1 pays the B6_6 amount for this post to the user in U1_1, and the member's
        // points drop by exactly 50.
        await m.Send(F, Form("A", "D1_6", "Sel", "1", "T", "2", "B6_ID", paid, "B5_ID", post, "B5_TB", "0", "B6_6", "50", "U1_1", "admin"));
        Assert.Equal(before - 50, Pts("fpay1"));
        Assert.Contains("正文收费主题", await m.Get(F + "?A=D1_4&TD=" + paid));
        // bounty: the asker gives expert points to a reply
        string ask = await Topic(a, "悬赏主题", "2", "B3", "2", "B4", "30");
        // The eleven-second pause is longer than the ten-second posting interval checked in
        // Post_reply_quote_edit_and_review.
        await Task.Delay(11000);
        await Send(m, "HuiFu", "2", "", "答案", selT2: ask);
        string reply = site.Db($"select B5_ID from P_QZ_B5_0 where B6_ID={ask} and SubID='1'");
        int expert = Pts("fpay1", "U1_17");
        // The member's own attempt to award the bounty is refused; the admin's attempt sends 20
        // expert points (U1_17) to the reply.
        Assert.Contains("权限不够", await m.Post(F, Form("A", "D1_6", "Sel", "2", "T", "2", "B6_ID", ask, "B5_ID", reply, "B5_TB", "0", "B6_6", "20", "U1_1", "fpay1")));
        Assert.Contains("成功送出20分给fpay1", await a.Post(F, Form("A", "D1_6", "Sel", "2", "T", "2", "B6_ID", ask, "B5_ID", reply, "B5_TB", "0", "B6_6", "20", "U1_1", "fpay1")));
        Assert.Equal(expert + 20, Pts("fpay1", "U1_17"));
        // giveaway: 80% reaches the receiver
        string give = await Topic(a, "散分主题", "2", "B3", "7", "B4", "100");
        int p = Pts("fpay1"), giver = Pts("admin");
        Assert.Contains("权限不够", await m.Post(F, Form("A", "D1_6", "Sel", "7", "T", "2", "B6_ID", give, "B5_ID", FirstPost(give), "B5_TB", "0", "B6_6", "50", "U1_1", "fpay1")));
        Assert.Contains("成功转出50分", await a.Post(F, Form("A", "D1_6", "Sel", "7", "T", "2", "B6_ID", give, "B5_ID", FirstPost(give), "B5_TB", "0", "B6_6", "50", "U1_1", "fpay1")));
        Assert.Equal(p + 39, Pts("fpay1"));
        Assert.Equal(giver, Pts("admin"));
        // a paid reply in the giveaway topic stays closed to a member who has not bought it
        await Send(a, "HuiFu", "2", "", "收费回复内容", selT2: give, more: new[] { "B3", "1", "B4", "50" });
        Assert.DoesNotContain("收费回复内容", await m.Get(F + "?A=D1_4&TD=" + give));
        // paying nothing twice costs a credit point
        int credit = Pts("fpay1", "U1_19");
        // Two payments of 0 points for the paid post must leave the member one credit point lower
        // in total.
        for (int i = 0; i < 2; i++) await m.Post(F, Form("A", "D1_6", "Sel", "1", "T", "2", "B6_ID", paid, "B5_ID", post, "B5_TB", "0", "B6_6", "0", "U1_1", "admin"));
        Assert.Equal(credit - 1, Pts("fpay1", "U1_19"));
    }

    [Fact]
    public async Task Copyright_shield_hands_the_text_to_the_page()
    {
        var a = await Admin();
        string id = await Topic(a, "版权主题", "2", "B8", "Y", "story", "正文版权主题 it's mine");
        string post = FirstPost(id);
        Assert.Contains("NoCP('" + post + "')", await a.Get(F + "?A=D1_4&TD=" + id));
        string js = await a.Post(F, Form("A", "D1_7", "B5_ID", post));
        Assert.Contains("BanQuanT_" + post, js);
        // In the returned script, spaces become &#32; and the apostrophe is escaped with a
        // backslash inside the single-quoted string.
        Assert.Contains("正文版权主题&#32;it\\'s&#32;mine';", js);
        // Temp=Y returns the variant of the script that uses clipboardData.
        Assert.Contains("clipboardData", await a.Get(F + $"?A=D1_7&B5_ID={post}&Temp=Y"));
    }

    [Fact]
    public async Task Uploads_manager_lists_and_deletes()
    {
        var a = await Admin();
        // The inserted upload row belongs to the admin and carries -1 as both post id and table.
        site.Db("insert into P_QZ_B9(B5_ID,B5_TB,U1_1,B9_1,B9_2,B9_3,B9_4) values(-1,-1,'admin','upload/forum_t.txt','12','1','2026-01-01')");
        string bid = site.Db("select max(B9_ID) from P_QZ_B9 where B9_1='upload/forum_t.txt'");
        Assert.Contains("forum_t.txt", await a.Get(F + "?A=D1_9"));
        Assert.Contains("forum_t.txt", await a.Get(F + "?A=D1_9&Sel=2"));
        var m = await site.NewMember("fup1");
        Assert.DoesNotContain("forum_t.txt", await m.Get(F + "?A=D1_9"));
        // A member who does not own the upload asks to delete it, and the row remains until the
        // admin deletes it.
        await m.Get(F + "?A=D1_9_1&B9_ID=" + bid);
        Assert.Equal("1", site.Db($"select count(*) from P_QZ_B9 where B9_ID={bid}"));
        await a.Get(F + "?A=D1_9_1&B9_ID=" + bid);
        Assert.Equal("0", site.Db($"select count(*) from P_QZ_B9 where B9_ID={bid}"));
    }

    [Fact]
    public async Task Moderation_queue_review_and_actions()
    {
        var a = await Admin();
        string id = await Topic(a, "回收主题");
        string post = FirstPost(id);
        await Send(a, "HuiFu", "2", "", "留下的回复", selT2: id);
        // a member's reply sent to the bin and deleted with deduction charges that member
        var r = await site.NewMember("fq0");
        site.Db("update P_QZ_U1 set U1_16=100,U1_19=10 where U1_1='fq0'");
        await r.Login("fq0");
        await Send(r, "HuiFu", "2", "", "扣分的回复", selT2: id);
        string reply = site.Db($"select B5_ID from P_QZ_B5_0 where B6_ID={id} and U1_1='fq0'");
        // Action 8_2 sends the member's reply to the bin. Here B6_ID carries the reply id and TD
        // carries the topic.
        await a.Send(F, Form("A", "D1_3_3", "T", "2", "Sel", "8_2", "B6_ID", reply, "TD", id, "TopTime", "1"));
        int Credit(string u) => int.Parse(site.Db($"select U1_19 from P_QZ_U1 where U1_1='{u}'"));
        int mine = Credit("fq0"), admins = Credit("admin");
        // D2_3 with Sel=16 on topic|0|reply deletes the reply with a deduction. The replier loses
        // one credit point and the admin's credit stays the same.
        await a.Send(F, Form("A", "D2_3", "T", "2", "Sel", "16", "B6_ID", $"{id}|0|{reply}"));
        Assert.Equal(mine - 1, Credit("fq0"));
        Assert.Equal(admins, Credit("admin"));
        // the topic in the bin: listed, queued and reviewed as the topic, restored with its replies
        await a.Send(F, Form("A", "D1_3_3", "T", "2", "Sel", "8", "B6_ID", id, "TopTime", "1"));
        // Search mode 9 lists topics in the bin.
        Assert.Contains($"TD={id}>", await a.Post(F, Form("A", "D1_2", "T", "2", "ST", "9", "Search", "", "TT", "30")));
        string queue = await a.Get(F + "?A=D2_0&T=2");
        // The queue lists the binned topic by the triple topic|0|opening post.
        Assert.Contains($"value=\"{id}|0|{post}\"", queue);
        string review = await a.Get(F + $"?A=D2_4&TD={id}&TB=0&ID={post}");
        Assert.Contains("正文回收主题", review);
        // The review screen is a page of its own with its own body colour.
        Assert.Contains("<body bgcolor=#7B9AE7", review);
        // Sel=20 restores the topic: the status returns to 1 and the reply kept earlier shows
        // again.
        await a.Send(F, Form("A", "D2_3", "T", "2", "Sel", "20", "B6_ID", $"{id}|0|{post}"));
        Assert.Equal("1", site.Db($"select B6_7 from P_QZ_B3 where B6_ID={id}"));
        Assert.Contains("留下的回复", await a.Get(F + "?A=D1_4&TD=" + id));
        await a.Send(F, Form("A", "D1_3_3", "T", "2", "Sel", "8", "B6_ID", id, "TopTime", "1"));
        // Sel=15 on the binned topic removes the topic row and all its posts.
        await a.Send(F, Form("A", "D2_3", "T", "2", "Sel", "15", "B6_ID", $"{id}|0|{post}"));
        Assert.Equal("0", site.Db($"select count(*) from P_QZ_B5_0 where B6_ID={id}"));
        Assert.Equal("0", site.Db($"select count(*) from P_QZ_B3 where B6_ID={id}"));
        var m = await site.NewMember("fq1");
        // A plain member's D2_3 post is refused with the insufficient-permission reply.
        Assert.Contains("权限不够", (await m.Send(F, Form("A", "D2_3", "T", "2", "Sel", "15", "B6_ID", $"{id}|0|{post}"))).Where());
    }

    [Fact]
    public async Task Embeddable_scripts()
    {
        var a = await Admin();
        string id = await Topic(a, "嵌入主题");
        // After action 7 the DY script for board 2 lists the topic, and it still does after action
        // 9.
        await a.Send(F, Form("A", "D1_3_3", "T", "2", "Sel", "7", "B6_ID", id, "TopTime", "1"));
        var g = site.Browser();
        Assert.Contains("嵌入主题", await g.Get(F + "?A=DY&ban=2&num=5&word=20&td=1"));
        await a.Send(F, Form("A", "D1_3_3", "T", "2", "Sel", "9", "B6_ID", id, "TopTime", "1"));
        Assert.Contains("嵌入主题", await g.Get(F + "?A=DY&ban=2&num=6&word=20&td=1"));
        // DYJH lists the topic with sel=2 but not with sel=1.
        Assert.Contains("嵌入主题", await g.Get(F + "?A=DYJH&ban=2&num=5&word=20&td=1&sel=2"));
        Assert.DoesNotContain("嵌入主题", await g.Get(F + "?A=DYJH&ban=2&num=5&word=20&td=1&sel=1"));
        // DYBAN for boards 2 and 3 writes the board names through document.write.
        string ban = await g.Get(F + "?A=DYBAN&ban=2,3&word=10&td=2");
        Assert.Contains("document.write(", ban);
        Assert.Contains("综合讨论", ban);
    }
}

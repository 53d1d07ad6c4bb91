/*
 * End-to-end tests of the rating section served by one page. They drive it through browser
 * sessions and check both the returned HTML and the database tables for posts (P_QZ_PB1) and their
 * scoring items (P_QZ_PB2). Admin opens a logged-in session, NewPost creates a post and looks up
 * its id by title, and Item looks up an item's id by post and name. All tests share the "site"
 * collection fixture and so its database, which is why each test uses its own post titles and
 * member names.
 */
using static AspxOS.Tests.Member;

namespace AspxOS.Tests;

[Collection("site")]
public class RatingTests(Site site)
{
    /// <summary>
    /// Every request in these tests goes to this page, with the action chosen by the A parameter.
    /// </summary>
    const string PB = "/AspxOS_PB.aspx";

    /// <summary>
    /// Each call opens a new session, so a test that calls Admin twice holds two separate logged-in
    /// browsers.
    /// </summary>
    async Task<Browser> Admin()
    {
        var b = site.Browser();
        await b.Login("admin", "admin888");
        return b;
    }

    /// <summary>Admin posts a rating post from template 1 in board 8 and gets its id.</summary>
    async Task<string> NewPost(Browser admin, string title)
    {
        // Creating a post answers with a redirect to the board 8 list, checked through Where().
        // The id is then read back by title, so titles must stay distinct across tests that share
        // the database.
        Assert.Contains("A=D1_2&T=8", (await admin.Send(PB, Form("A", "D1_3_1", "T", "8", "B1", title, "PB3_ID", "1"))).Where());
        return site.Db($"select PB1_ID from P_QZ_PB1 where PB1_1='{title}'");
    }

    /// <summary>
    /// The lookup matches on post and item name, so it relies on item names being distinct within
    /// one post.
    /// </summary>
    string Item(string post, string name) => site.Db($"select PB2_ID from P_QZ_PB2 where PB1_ID={post} and PB2_1='{name}'");

    [Fact]
    public async Task Area_frames_tree_and_home()
    {
        // 12_8 = 0 turns the frames on; the setting goes in before anything reads it.
        site.Db("insert into P_QZ_S1(S1_1,S1_2) select '12_8','0' where not exists(select 1 from P_QZ_S1 where S1_1='12_8')");
        // This is an anonymous session, so the frame, tree and home pages are checked without a
        // login.
        var b = site.Browser();
        string frames = await b.Get(PB + "?A=D1_1");
        Assert.Contains("<frameset cols=180,8,* frameborder=0 border=0 name=bbs>", frames);
        Assert.Contains("SRC=AspxOS_PB.aspx?A=D1_1_tree", frames);
        // The tree nests board 8 under board 7, so the assertion matches both links in one string.
        Assert.Contains("<a href=\"AspxOS_PB.aspx?A=D1_2&T=7\">评分专区</a><ul class=NB_Tree><li><a href=\"AspxOS_PB.aspx?A=D1_2&T=8\">作品评分</a>", await b.Get(PB + "?A=D1_1_tree"));
        string middle = await b.Get(PB + "?A=D1_1_2");
        // The middle frame's script resets the same 180,8,* column widths that the frameset
        // declares.
        Assert.Contains("parent.bbs.cols='180,8,*'", middle);
        Assert.Contains("<img id=OC", middle);
        string home = await b.Get(PB);
        Assert.Contains("<h1>评分专区</h1>", home);
        Assert.Contains("<a href=AspxOS_PB.aspx?A=index>评分首页</a>", home);
    }

    [Fact]
    public async Task Create_a_rating_post_copies_the_template_items()
    {
        var admin = await Admin();
        string form = await admin.Get(PB + "?A=D1_3&T=8");
        Assert.Contains("<input type=hidden name=T value=8>", form);
        Assert.Contains("<option value='1'>综合评分", form);
        string id = await NewPost(admin, "新作品甲");
        // Template 1 yields three items. Each item's standard is a list of "value,label" pairs
        // joined by "|".
        Assert.Equal("3", site.Db($"select count(*) from P_QZ_PB2 where PB1_ID={id}"));
        Assert.Equal("1,极差|2,差|3,一般|4,良|5,优", site.Db($"select PB2_2 from P_QZ_PB2 where PB1_ID={id} and PB2_1='创意'"));
        // A new post starts with status PB1_4 = 1. The later tests change this status through the
        // admin actions.
        Assert.Equal("1", site.Db($"select PB1_4 from P_QZ_PB1 where PB1_ID={id}"));
        Assert.Contains($"<a href=AspxOS_PB.aspx?A=D1_2_2&TD={id}><b>新作品甲</b></a>", await admin.Get(PB + "?A=D1_2&T=8"));
        // A fresh member is refused both the form and a direct post, so the rights check covers
        // the action itself and not just the page.
        var member = await site.NewMember("pbposter");
        Assert.Contains("权限不够", await member.Get(PB + "?A=D1_3&T=8"));
        Assert.Contains("权限不够", await member.Post(PB, Form("A", "D1_3_1", "T", "8", "B1", "不行", "PB3_ID", "1")));
    }

    [Fact]
    public async Task Board_list_shows_scores_and_gap_to_the_average_paged()
    {
        // The scores 1 to 13 average 91/13 = 7, so post 13 shows a gap of 6.00 and post 1 shows
        // -6.00 in red.
        for (int i = 1; i <= 13; i++)
            site.Db($"insert into P_QZ_PB1(U1_1,B1_ID,PB1_1,PB1_2,PB1_3,PB1_4) values('admin',7,'页贴{i}',{i},'2026-01-01 00:00:00','1')");
        var b = await site.NewMember("pblister");
        string page1 = await b.Get(PB + "?A=D1_2&T=7");
        Assert.Contains("页贴13</b></a></td><td>admin</td><td>2026-01-01 00:00:00</td><td>13.00</td><td>6.00</td>", page1);
        Assert.DoesNotContain("页贴1<", page1);
        Assert.Contains("共 13 条 第 1/2 页", page1);
        Assert.DoesNotContain("name=Sel value='4'", page1);
        string page2 = await b.Get(PB + "?A=D1_2&T=7&NextPage=1");
        Assert.Contains("页贴1</b></a></td><td>admin</td><td>2026-01-01 00:00:00</td><td>1.00</td><td><font color=red>-6.00</font></td>", page2);
        Assert.DoesNotContain("页贴13", page2);
        Assert.Contains("name=Sel value='4'", await (await Admin()).Get(PB + "?A=D1_2&T=7"));
        Assert.Contains("您还没有登陆", await site.Browser().Get(PB + "?A=D1_2&T=7"));
        site.Db("insert into P_QZ_PB1(U1_1,B1_ID,PB1_1,PB1_2,PB1_3,PB1_4) values('admin',9,'未评贴',0,'2026-01-01 00:00:00','1')");
        // This board's only post scores 0, so both the score and the gap show 0.00, and no red is
        // used.
        Assert.Contains("未评贴</b></a></td><td>admin</td><td>2026-01-01 00:00:00</td><td>0.00</td><td>0.00</td>", await b.Get(PB + "?A=D1_2&T=9"));
    }

    [Fact]
    public async Task Items_and_voting_one_vote_per_member_scores_recomputed_voter_limit_kept()
    {
        string id = await NewPost(await Admin(), "投票作品");
        string a = Item(id, "内容"), c = Item(id, "表现");
        var v1 = await site.NewMember("pbvoter1");
        string list = await v1.Get(PB + $"?A=D1_2_2&TD={id}");
        Assert.Contains("<h2>投票作品</h2>", list);
        Assert.Contains($"<input type=hidden name=A value='D1_2_6'><input type=hidden name=PB2_ID value='{a}'>", list);
        Assert.Contains("<input type=radio name=PB2_2 value='4'>良", list);
        // A vote posts to action D1_2_6 with the item id and the chosen value.
        Assert.Contains("投票成功", await v1.Post(PB, Form("A", "D1_2_6", "PB2_ID", a, "PB2_2", "4")));
        Assert.Contains("你已经投过此票", await v1.Post(PB, Form("A", "D1_2_6", "PB2_ID", a, "PB2_2", "5")));
        // After voting, the member's form for that item is gone from the list.
        Assert.DoesNotContain($"name=PB2_ID value='{a}'", await v1.Get(PB + $"?A=D1_2_2&TD={id}"));
        var v2 = await site.NewMember("pbvoter2");
        await v2.Post(PB, Form("A", "D1_2_6", "PB2_ID", a, "PB2_2", "2"));
        // The item average is (4 + 2) / 2 = 3. The voter list keeps the newest voter first, as
        // "name,value" pairs.
        Assert.Equal("3", site.Db($"select PB2_5 from P_QZ_PB2 where PB2_ID={a}"));
        Assert.Equal("pbvoter2,2|pbvoter1,4", site.Db($"select PB2_4 from P_QZ_PB2 where PB2_ID={a}"));
        await v2.Post(PB, Form("A", "D1_2_6", "PB2_ID", c, "PB2_2", "5"));
        // The post score is 4, the mean of the two voted items' averages, 3 and 5. If the unvoted
        // third item counted, the score would be 8/3 instead.
        Assert.Equal("4", site.Db($"select PB1_2 from P_QZ_PB1 where PB1_ID={id}"));
        Assert.Contains("<td>2</td>", await v2.Get(PB + $"?A=D1_2_2&TD={id}"));
        // a third vote is averaged over all three
        await (await site.NewMember("pbvoter3")).Post(PB, Form("A", "D1_2_6", "PB2_ID", a, "PB2_2", "5"));
        // The item average becomes (4 + 2 + 5) / 3 = 11/3, checked to three decimal places.
        Assert.Equal(11 / 3.0, double.Parse(site.Db($"select PB2_5 from P_QZ_PB2 where PB2_ID={a}")), 3);
        // a scoring standard with a value but no name still lists
        site.Db($"update P_QZ_PB2 set PB2_2='1,差|2' where PB2_ID={c}");
        // The bare value 2 still renders as an option, with &nbsp; in place of a label.
        Assert.Contains("value='2'>&nbsp;", await v1.Get(PB + $"?A=D1_2_2&TD={id}"));
        // 999 earlier voters: the 1000th vote is refused in the free edition and not saved.
        string b = Item(id, "创意");
        // The voter list becomes x1,3|x2,3|...|x999,3, with the average set to 3 to match.
        site.Db($"update P_QZ_PB2 set PB2_4='{string.Join("|", Enumerable.Range(1, 999).Select(i => $"x{i},3"))}',PB2_5=3 where PB2_ID={b}");
        Assert.Contains("免费版最大评比人数值为1000", await v1.Post(PB, Form("A", "D1_2_6", "PB2_ID", b, "PB2_2", "5")));
        Assert.Equal("3", site.Db($"select PB2_5 from P_QZ_PB2 where PB2_ID={b}"));
    }

    [Fact]
    public async Task Item_admin_add_delete_start_rating_and_bulk_end_continue_delete()
    {
        var admin = await Admin();
        string id = await NewPost(admin, "管理作品"), id2 = await NewPost(admin, "管理作品二");
        // Adding an item to the post raises its item count from 3 to 4.
        await admin.Post(PB, Form("A", "D1_2_3", "TD", id, "B1", "音效", "PB2_2", "1,差|2,中|3,好", "PB2_3", "admin,2"));
        Assert.Equal("4", site.Db($"select count(*) from P_QZ_PB2 where PB1_ID={id}"));
        string added = Item(id, "音效");
        string list = await admin.Get(PB + $"?A=D1_2_2&TD={id}");
        Assert.Contains($"<a href=AspxOS_PB.aspx?A=D1_2_5&SelID={added}&TD={id}&Sel=4 >删除</a>", list);
        Assert.Contains("<input type=radio name=PB2_2 value='3'>好", list);
        // Deleting the item with Sel=4 redirects back to the post's item list, and the count drops
        // back to 3.
        Assert.Contains($"A=D1_2_2&TD={id}", (await admin.Send(PB + $"?A=D1_2_5&SelID={added}&TD={id}&Sel=4")).Where());
        Assert.Equal("3", site.Db($"select count(*) from P_QZ_PB2 where PB1_ID={id}"));
        // With the status forced to 0, the list offers a BG start button, and Sel=1 on D1_2_5
        // restores status 1.
        site.Db($"update P_QZ_PB1 set PB1_4='0' where PB1_ID={id}");
        Assert.Contains($"onclick=BG('{id}')", await admin.Get(PB + $"?A=D1_2_2&TD={id}"));
        await admin.Post(PB, Form("A", "D1_2_5", "TD", id, "Sel", "1"));
        Assert.Equal("1", site.Db($"select PB1_4 from P_QZ_PB1 where PB1_ID={id}"));
        var member = await site.NewMember("pbnotadmin");
        // The bulk action D1_3_3 takes a comma-separated SelID list and refuses members who are
        // not admins.
        Assert.Contains("权限不够", await member.Post(PB, Form("A", "D1_3_3", "SelID", id, "T", "8", "Sel", "4")));
        await admin.Post(PB, Form("A", "D1_3_3", "SelID", $"{id},{id2}", "T", "8", "Sel", "2"));
        Assert.Equal("2", site.Db($"select count(*) from P_QZ_PB1 where PB1_4='2' and PB1_ID in({id},{id2})"));
        Assert.Contains("评比结束", await admin.Get(PB + "?A=D1_2&T=8"));
        // Sel=3 returns the ended post to status 1.
        await admin.Post(PB, Form("A", "D1_3_3", "SelID", id2, "T", "8", "Sel", "3"));
        Assert.Equal("1", site.Db($"select PB1_4 from P_QZ_PB1 where PB1_ID={id2}"));
        // Sel=4 removes the posts together with their items, then redirects to the board list.
        Assert.Contains("A=D1_2&T=8", (await admin.Send(PB, Form("A", "D1_3_3", "SelID", $"{id},{id2}", "T", "8", "Sel", "4"))).Where());
        Assert.Equal("0", site.Db($"select count(*) from P_QZ_PB2 where PB1_ID in({id},{id2})"));
        Assert.Equal("0", site.Db($"select count(*) from P_QZ_PB1 where PB1_ID in({id},{id2})"));
    }

    [Fact]
    public async Task Board_script_writes_the_boards_as_javascript()
    {
        // With target=1 the links come out with target=_blank. The ico and URL values appear
        // unchanged in the image and links.
        string js = await site.Browser().Get(PB + "?A=DYBAN&ban=8&td=2&target=1&ico=i.gif&URL=AspxOS_PB.aspx");
        Assert.StartsWith("document.write(\"<table class=DY_TOP_TB>", js);
        Assert.Contains("<td class=DY_TOP><img src='i.gif' border=0 align=absmiddle> <a class=DY_TOP_URL href='AspxOS_PB.aspx?A=D1_2&T=7' target=_blank>评分专区</a></td><td class=DY_TOP>", js);
        Assert.Contains("T=8' target=_blank>作品评分</a></td></tr></table>\");", js);
    }
}

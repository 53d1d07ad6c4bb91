/*
 * Drives the member pages through simulated browsers and checks both the returned HTML and the
 * rows left in the database. It covers registration and its user cap, login and logout, profile
 * and password changes, private messages, friends, bookmarks, address book, notepad, online lists,
 * embeddable scripts and uploads. Each test makes members with names no other test uses, because
 * the Site fixture and its database are shared by the whole "site" collection and rows outlive a
 * test. Several tests post forms that name another member and then read the table to show the row
 * went to whoever is logged in.
 */
using System.Text.RegularExpressions;
using static AspxOS.Tests.Member;

namespace AspxOS.Tests;

/// <summary>
/// xUnit runs the classes of one collection one at a time against a single Site instance, so direct
/// SQL writes and max(...) lookups below see no concurrent inserts from those classes.
/// </summary>
[Collection("site")]
public class MemberTests(Site site)
{
    [Fact]
    public async Task Register_then_log_in_and_refuse_taken_name_or_email()
    {
        Assert.Contains("注册成功", await site.Browser().Register("reg1"));
        // REG1 differs from reg1 only in case and its email is new, yet it is refused as a taken
        // name, so the name check ignores case.
        Assert.Contains("登陆帐号已经有人使用了", await site.Browser().Register("REG1", mail: "other@test.local"));
        // Here only the email repeats the default address reg1 got (name plus the test domain), so
        // this refusal comes from the email check.
        Assert.Contains("Email已经有人使用了", await site.Browser().Register("reg2", mail: "reg1@test.local"));
        var b = site.Browser();
        // A successful login points at D1_1_3, the page that then shows the account row.
        Assert.Contains("A=D1_1_3", (await b.Login("reg1")).Where());
        Assert.Contains("<td>帐号</td><td>reg1</td>", await b.Get(User + "?A=D1_1_3"));
    }

    [Fact]
    public async Task Registration_stops_past_the_free_edition_user_cap()
    {
        // Inserts cap1 to cap1000 in one batch; with the admin account and other tests' members
        // already present the table holds over 1000 rows, so the next registration gets the
        // free-edition limit message.
        site.Db(string.Concat(Enumerable.Range(1, 1000).Select(i => $"insert into P_QZ_U1(U1_1,U1_5) values('cap{i}','cap{i}@x');")));
        // The cleanup matches every U1_1 starting with cap, including capped if it was written, so
        // later tests on the shared database are below the cap again.
        try { Assert.Contains("免费版最大用户数为1000", await site.Browser().Register("capped")); }
        finally { site.Db("delete from P_QZ_U1 where U1_1 like 'cap%'"); }
    }

    [Fact]
    public async Task Log_in_and_out()
    {
        await site.Browser().Register("inout");
        var b = site.Browser();
        // A wrong password yields the login-failed message and the browser stays a guest.
        Assert.Contains("登陆失败", (await b.Login("inout", "wrong")).Where());
        Assert.Contains("您还没有登陆", await b.Get(User + "?A=D1_1_3"));
        await b.Login("inout");
        Assert.Contains("<td>帐号</td><td>inout</td>", await b.Get(User + "?A=D1_1_3"));
        // D1_1_6 answers with a pointer to D1_1_4, after which the same session reads as not
        // logged in.
        Assert.Contains("A=D1_1_4", (await b.Send(User + "?A=D1_1_6")).Where());
        Assert.Contains("您还没有登陆", await b.Get(User + "?A=D1_1_3"));
    }

    [Fact]
    public async Task Daily_points_claim_moves_points_from_the_pool()
    {
        var b = await site.NewMember("claim");
        // Puts U1_25 in the past and sets U1_26 to 500 and U1_19 to 50 directly, then logs in
        // again before reading the page.
        site.Db("update P_QZ_U1 set U1_25='2020-01-01 00:00:00',U1_26=500,U1_19=50 where U1_1='claim'");
        await b.Login("claim");
        Assert.Contains("name=LZ", await b.Get(User + "?A=D1_1_3"));
        // Posting D1_1_7 moves 50 from U1_26 to U1_16: U1_16 ends at 50, the amount set in U1_19,
        // and U1_26 drops from 500 to 450.
        await b.Post(User, Form("A", "D1_1_7"));
        Assert.Equal("50", site.Db("select U1_16 from P_QZ_U1 where U1_1='claim'"));
        Assert.Equal("450", site.Db("select U1_26 from P_QZ_U1 where U1_1='claim'"));
        Assert.Contains("分钟", await b.Get(User + "?A=D1_1_3"));
    }

    [Fact]
    public async Task Other_members_see_private_fields_hidden_admin_sees_them()
    {
        var owner = await site.NewMember("private1");
        // The owner saves a profile with U1_22 set to 1 and U1_32 set to 5 along with an email
        // address.
        await owner.Post(User, Form("A", "D1_2_1", "Face", "face/10001.gif", "U1_2", "13800000000", "Email", "private1@test.local", "Sex", "1", "U1_11", "", "U1_12", "", "U1_13", "", "U1_22", "1", "U1_32", "5"));
        var other = await site.NewMember("viewer1");
        string seen = await other.Get(User + "?A=LookUser&LookUser=private1");
        // Another member sees the email cell as 隐藏 (hidden), while the admin account sees the
        // stored address.
        Assert.Contains("<td>邮箱</td><td>隐藏</td>", seen);
        var admin = site.Browser();
        await admin.Login("admin", "admin888");
        Assert.Contains("<td>邮箱</td><td>private1@test.local</td>", await admin.Get(User + "?A=LookUser&LookUser=private1"));
    }

    [Fact]
    public async Task Edit_profile()
    {
        var b = await site.NewMember("editor");
        Assert.Contains("name=Reg", await b.Get(User + "?A=D1_2"));
        // Sex 0 is refused with a message that changing sex needs over 10000 points, yet the
        // phone, the U1_11 text and the email are still saved, so the refusal covers only the sex
        // field; the [b] tag is rendered as HTML bold.
        Assert.Contains("改变性别需要超过1万点积分以上", await b.Post(User, Form("A", "D1_2_1", "Face", "face/10002.gif", "U1_2", "13900000000", "Email", "editor2@test.local", "Sex", "0", "U1_11", "[b]hi[/b]", "U1_12", "qq1", "U1_13", "", "U1_22", "1", "U1_32", "")));
        string page = await b.Get(User + "?A=D1_1_3");
        Assert.Contains("<td>手机</td><td>13900000000</td>", page);
        Assert.Contains("<b>hi</b>", page);
        Assert.Equal("editor2@test.local", site.Db("select U1_5 from P_QZ_U1 where U1_1='editor'"));
    }

    [Fact]
    public async Task Change_password()
    {
        var b = await site.NewMember("pwd1");
        // A wrong current password fails and leaves the password unchanged, so the correct one
        // works next; a fresh browser then proves the new password logs in.
        Assert.Contains("密码修改失败", (await b.Send(User, Form("A", "D1_3_1", "LoginName", "pwd1", "LoginPwd", "bad", "NewLoginPwd", "newpass1"))).Where());
        Assert.Contains("密码修改成功", (await b.Send(User, Form("A", "D1_3_1", "LoginName", "pwd1", "LoginPwd", "pass1234", "NewLoginPwd", "newpass1"))).Where());
        Assert.Contains("A=D1_1_3", (await site.Browser().Login("pwd1", "newpass1")).Where());
    }

    [Fact]
    public async Task Forgotten_password_mails_a_code_that_resets_it()
    {
        await site.Browser().Register("forgot1", mail: "forgot1@test.local");
        var b = site.Browser();
        Assert.Contains("name=L2", await b.Get(User + "?A=D1_3_2"));
        // D1_3_3 reports the mail as sent and writes an .eml file under web/App_Data/Mail.
        Assert.Contains("已经发到", (await b.Send(User, Form("A", "D1_3_3", "LoginName", "forgot1"))).Where());
        // Sorts all stored mails oldest to newest by write time and takes the newest that mentions
        // this member's address; Last throws if none does.
        string mail = Directory.GetFiles(Path.Combine(site.Root, "web/App_Data/Mail"), "*.eml").OrderBy(File.GetLastWriteTimeUtc).Select(File.ReadAllText).Last(m => m.Contains("forgot1@test.local"));
        // The body is the base64 block after a blank line running to the end of the message; line
        // breaks are stripped and the bytes decoded as UTF-8 so the Chinese text can be matched.
        mail = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(mail, "\r?\n\r?\n([A-Za-z0-9+/=\r\n]+)$").Groups[1].Value.Replace("\r", "").Replace("\n", "")));
        // Group 1 holds the digits and group 2 the 32 uppercase hex characters; the reset sends
        // the hex code as LoginPwd and the digits as U1_23.
        var m = Regex.Match(mail, "执行号输入栏输入：(\\d+)，然后在原密码输入栏输入：([0-9A-F]{32})");
        Assert.Contains("密码重置成功", (await b.Send(User, Form("A", "D1_3_4", "LoginName", "forgot1", "LoginPwd", m.Groups[2].Value, "U1_23", m.Groups[1].Value, "NewLoginPwd", "reset99"))).Where());
        Assert.Contains("A=D1_1_3", (await site.Browser().Login("forgot1", "reset99")).Where());
    }

    /// <summary>
    /// Finds the SelID value on the same HTML line as the given text; the lazy [^\n]*? never
    /// crosses a newline. For a line "name=SelID value=42&gt;...问候" it returns 42, and with no
    /// match an empty string.
    /// </summary>
    static string Id(string html, string name) => Regex.Match(html, "name=SelID value=(\\d+)>[^\\n]*?" + Regex.Escape(name)).Groups[1].Value;

    [Fact]
    public async Task Private_messages_from_send_to_trash_restore_and_sender_delete()
    {
        var a = await site.NewMember("mailfrom");
        var b = await site.NewMember("mailto");
        // A message to a name with no account is refused with 没有这个用户.
        Assert.Contains("没有这个用户", (await a.Send(User, Form("A", "D1_4_1", "U1_1", "mailfrom", "U1_1_2", "nobody", "U7_1", "t", "U7_2", "x"))).Where());
        await a.Post(User, Form("A", "D1_4_1", "U1_1", "mailfrom", "U1_1_2", "mailto", "U7_1", "问候", "U7_2", "[b]你好[/b]"));
        // the sender is the one logged in, whatever the form says; a guest sends nothing
        Assert.Contains("没有登陆", (await site.Browser().Send(User, Form("A", "D1_4_1", "U1_1", "mailfrom", "U1_1_2", "mailto", "U7_1", "游客信", "U7_2", "x"))).Where());
        // mailto names admin in U1_1, yet the stored row carries mailto; the guest's message left
        // no row.
        await b.Post(User, Form("A", "D1_4_1", "U1_1", "admin", "U1_1_2", "mailfrom", "U7_1", "自己信", "U7_2", "x"));
        Assert.Equal("0", site.Db("select count(*) from P_QZ_U7 where U7_1='游客信'"));
        Assert.Equal("mailto", site.Db("select U1_1 from P_QZ_U7 where U7_1='自己信'"));
        string inbox = await b.Get(User + "?A=D1_4");
        Assert.Contains("newmail.gif", inbox);
        // GetEmail reports one message, one unread, because the message mailto wrote went to
        // mailfrom.
        Assert.Equal("MaxEmail='1';MaxNewEmail='1';", await b.Get(User + "?A=GetEmail"));
        string id = Id(inbox, "问候");
        Assert.Contains("<b>你好</b>", await b.Get(User + "?A=D1_4_6&ID=" + id));
        // D1_4_3 moves the message to the trash list D1_4_7, and D1_4_2 puts it back in the inbox.
        await b.Post(User, Form("A", "D1_4_3", "SelID", id));
        Assert.DoesNotContain("问候", await b.Get(User + "?A=D1_4"));
        Assert.Contains("问候", await b.Get(User + "?A=D1_4_7"));
        await b.Post(User, Form("A", "D1_4_2", "SelID", id));
        Assert.Contains("问候", await b.Get(User + "?A=D1_4"));
        // The sender's list D1_4_8 shows the same id, and D1_4_4 removes it there.
        Assert.Contains("问候", await a.Get(User + "?A=D1_4_8"));
        await a.Post(User, Form("A", "D1_4_4", "SelID", id));
        Assert.DoesNotContain("问候", await a.Get(User + "?A=D1_4_8"));
    }

    [Fact]
    public async Task Add_a_friend_once()
    {
        var a = await site.NewMember("friender");
        Assert.Contains("加入好友名单成功", await a.Get(User + "?A=D1_8&Friend=admin"));
        // A second request for the same friend is answered with the already-listed message; the
        // inbox page then carries admin as a value.
        Assert.Contains("已经在好友名单了", await a.Get(User + "?A=D1_8&Friend=admin"));
        Assert.Contains("value='admin'", await a.Get(User + "?A=D1_4"));
    }

    [Fact]
    public async Task Url_bookmarks_and_categories()
    {
        var b = await site.NewMember("urls");
        await b.Post(User, Form("A", "D1_5_2", "U1_1", "urls", "U4_1N", "搜索"));
        await b.Post(User, Form("A", "D1_5_2", "U1_1", "urls", "U4_1N", "新闻"));
        // urls2 posts a category naming urls in U1_1; the row is stored under urls2.
        await (await site.NewMember("urls2")).Post(User, Form("A", "D1_5_2", "U1_1", "urls", "U4_1N", "冒名"));
        Assert.Equal("urls2", site.Db("select U1_1 from P_QZ_U4 where U4_1='冒名'"));
        string page = await b.Get(User + "?A=D1_5");
        // Reads both category ids from the select options; an empty string means the category was
        // not listed.
        string cat1 = Regex.Match(page, "<option value='(\\d+)'[^>]*>搜索").Groups[1].Value, cat2 = Regex.Match(page, "<option value='(\\d+)'[^>]*>新闻").Groups[1].Value;
        await b.Post(User, Form("A", "D1_5_1", "U1_1", "urls", "U4_1", "http://a.test/", "U4_2", "站点甲", "U4_1_2", cat1));
        page = await b.Get(User + "?A=D1_5");
        string id = Id(page, "站点甲");
        Assert.NotEqual("", id);
        await b.Post(User, Form("A", "D1_5_4", "SelID", id, "MoveTo", cat2));
        Assert.Equal(cat2, site.Db("select SubID from P_QZ_U4 where U4_ID=" + id));
        // Removing a category that still holds a bookmark is refused; after D1_5_5 renames cat1
        // and D1_5_3 deletes the bookmark, the same removal of cat2 goes through.
        Assert.Contains("还有网站记录", (await b.Send(User, Form("A", "D1_5_6", "U4_1_2", cat2))).Where());
        await b.Post(User, Form("A", "D1_5_5", "U4_1_2", cat1, "NewU4_1", "引擎"));
        await b.Post(User, Form("A", "D1_5_3", "SelID", id));
        await b.Post(User, Form("A", "D1_5_6", "U4_1_2", cat2));
        page = await b.Get(User + "?A=D1_5");
        Assert.Contains(">引擎", page);
        Assert.DoesNotContain("站点甲", page);
        // The brackets make this match the category name itself.
        Assert.DoesNotContain(">新闻<", page);
    }

    [Fact]
    public async Task Address_book_add_edit_delete()
    {
        var b = await site.NewMember("book");
        await b.Post(User, Form("A", "D1_6_1", "U1_1", "book", "U5_1", "张三", "U5_2", "123", "U5_3", "北京"));
        string id = Id(await b.Get(User + "?A=D1_6"), "张三");
        Assert.Contains("value=\"北京\"", await b.Post(User, Form("A", "D1_6_4", "SelID", id)));
        // another member's edit and add naming this owner touch only the poster's own book
        var c = await site.NewMember("book2");
        // book2 edits book's entry id and adds one naming book; the entry keeps 北京 and the new one
        // belongs to book2.
        await c.Post(User, Form("A", "D1_6_5", "U1_1", "book", "U5_ID", id, "U5_1", "李四", "U5_2", "0", "U5_3", "广州"));
        await c.Post(User, Form("A", "D1_6_1", "U1_1", "book", "U5_1", "王五", "U5_2", "1", "U5_3", "x"));
        Assert.Equal("北京", site.Db($"select U5_3 from P_QZ_U5 where U5_ID={id}"));
        Assert.Equal("book2", site.Db("select U1_1 from P_QZ_U5 where U5_1='王五'"));
        await b.Post(User, Form("A", "D1_6_5", "U1_1", "book", "U5_ID", id, "U5_1", "张三", "U5_2", "456", "U5_3", "上海"));
        Assert.Contains("上海", await b.Get(User + "?A=D1_6"));
        await b.Post(User, Form("A", "D1_6_3", "SelID", id));
        Assert.DoesNotContain("张三", await b.Get(User + "?A=D1_6"));
    }

    [Fact]
    public async Task Notepad_add_view_edit_delete()
    {
        var b = await site.NewMember("notes");
        await b.Post(User, Form("A", "D1_7_1", "U1_1", "notes", "U6_1", "购物", "U6_2", "[b]牛奶[/b]"));
        string id = Regex.Match(await b.Get(User + "?A=D1_7"), "D1_7_2&ID=(\\d+)>购物").Groups[1].Value;
        Assert.Contains("<b>牛奶</b>", await b.Get(User + "?A=D1_7_2&ID=" + id));
        Assert.Contains("value=\"购物\"", await b.Post(User, Form("A", "D1_7_4", "SelID", id)));
        var c = await site.NewMember("notes2");
        // notes2 edits notes' note id and adds one naming notes; the original stays and the new
        // note belongs to notes2.
        await c.Post(User, Form("A", "D1_7_5", "U1_1", "notes", "U6_ID", id, "U6_1", "改写", "U6_2", "x"));
        await c.Post(User, Form("A", "D1_7_1", "U1_1", "notes", "U6_1", "冒记", "U6_2", "x"));
        Assert.Equal("购物", site.Db($"select U6_1 from P_QZ_U6 where U6_ID={id}"));
        Assert.Equal("notes2", site.Db("select U1_1 from P_QZ_U6 where U6_1='冒记'"));
        await b.Post(User, Form("A", "D1_7_5", "U1_1", "notes", "U6_ID", id, "U6_1", "采购", "U6_2", "面包"));
        Assert.Contains("采购", await b.Get(User + "?A=D1_7"));
        await b.Post(User, Form("A", "D1_7_3", "SelID", id));
        Assert.DoesNotContain("采购", await b.Get(User + "?A=D1_7"));
    }

    [Fact]
    public async Task Who_is_online()
    {
        var b = await site.NewMember("online1");
        // A guest browser opens the member centre before both online lists are read.
        await site.Browser().Get(User + "?A=D1_1");
        Assert.Contains("<td>online1</td>", await b.Get(User + "?A=LookOnline_Reg"));
        Assert.Contains("<td>游客0</td><td>会员中心页面</td>", await b.Get(User + "?A=LookOnline_Guest"));
    }

    [Fact]
    public async Task Embeddable_scripts_ranking_url_list_and_floating_ad()
    {
        var b = await site.NewMember("ranked");
        // U1_16 set to 99999 puts the member in the three-row ranking asked for.
        site.Db("update P_QZ_U1 set U1_16=99999 where U1_1='ranked'");
        Assert.Contains("ranked", await b.Get(User + "?A=D2_1&TopNum=3&TopType=1&URL=http://x.test/"));
        site.Db("insert into P_QZ_W2(W2_1,W2_2,W2_3,W2_4,W2_5) values('友站','http://friend.test/','Y','Y',1)");
        Assert.Contains("friend.test", await b.Get(User + "?A=D2_2"));
        // max(B8_ID) picks this row because no other class in the collection inserts at the same
        // time.
        site.Db("insert into P_QZ_B8(U1_1,B8_1,B8_2,B8_3,B8_4,B8_5,B8_6,B8_7,B8_10) values('admin','3','100','50','1','1','ad.gif','http://ad.test/','1')");
        string js = await b.Get(User + "?A=D2_3&ID=" + site.Db("select max(B8_ID) from P_QZ_B8"));
        Assert.Contains("document.write(", js);
        Assert.Contains("ad.gif", js);
    }

    /// <summary>Posts a file through the upload page's own form (view state and button included); a picture over 16 KB.</summary>
    static async Task<string> Upload(Browser b, string a, string file)
    {
        // Fetches the upload page first, since the postback needs its hidden fields.
        string url = "/AspxOS_UpLoad.aspx?A=" + a, form = await b.Get(url);
        var content = new MultipartFormDataContent();
        // Copies each hidden input whose name is two underscores then capitals, such as the
        // WebForms view state, HTML-decoding the escaped attribute value.
        foreach (Match m in Regex.Matches(form, "<input type=\"hidden\" name=\"(__[A-Z]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            content.Add(new StringContent(System.Net.WebUtility.HtmlDecode(m.Groups[2].Value)), m.Groups[1].Value);
        // Naming UploadButton in the post lets WebForms raise that button's click handler.
        content.Add(new StringContent("上传"), "UploadButton");
        // The file is the decoded payload followed by 20000 zero bytes, so it is over 20000 bytes.
        content.Add(new ByteArrayContent([.. Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAEElEQVR4nGP4z8AARwzEcQCukw/x0F8jngAAAABJRU5ErkJggg=="), .. new byte[20000]]), "UpFileName", file);
        var req = new HttpRequestMessage(HttpMethod.Post, url) { Content = content };
        return await (await b.Http.SendAsync(req)).Content.ReadAsStringAsync();
    }

    [Fact]
    public async Task Upload_saves_file_and_thumbnail_and_charges_forum_uploads()
    {
        var b = await site.NewMember("uploader");
        string id = site.Db("select U1_ID from P_QZ_U1 where U1_1='uploader'");
        // The User upload is pending (待批) and saved as FaceUp/<U1_ID>S.png, which U1_20 then
        // holds.
        Assert.Contains("待批", await Upload(b, "User", "me.png"));
        Assert.True(File.Exists(Path.Combine(site.Root, "web/FaceUp", id + "S.png")));
        Assert.Equal("FaceUp/" + id + "S.png", site.Db("select U1_20 from P_QZ_U1 where U1_1='uploader'"));
        site.Db("insert into P_QZ_S1(S1_1,S1_2) values('9_29','2')");
        site.Db("update P_QZ_U1 set U1_16=100 where U1_1='uploader'");
        await b.Login("uploader");
        // With setting 9_29 = 2 and U1_16 at 100, the forum upload charges 40, leaving 60, and
        // records one B9 row.
        string bbs = await Upload(b, "BBS", "pic.png");
        Assert.Contains("[URL=bbs/upload/", bbs);
        Assert.Contains("花费了40分", bbs);
        Assert.Equal("60", site.Db("select U1_16 from P_QZ_U1 where U1_1='uploader'"));
        Assert.Equal("1", site.Db("select count(*) from P_QZ_B9 where U1_1='uploader'"));
        Assert.Contains("A=News", await Upload(b, "News", "n.png"));
        Assert.Equal("1", site.Db("select count(*) from P_QZ_N9 where U1_1='uploader'"));
        Assert.Contains("parent.L.AD1_9.value='AD/UpLoad/", await Upload(b, "AD", "ad.png"));
        // A guest is told to log in first, and an empty action is refused as 非法操作.
        Assert.Contains("请先登陆", await Upload(site.Browser(), "User", "x.png"));
        Assert.Contains("非法操作", await Upload(b, "", "x.png"));
    }
}

/*
 * End-to-end tests for the ad-billing page and the points-exchange page against a shared site
 * fixture. Each test registers and logs in its own member through Rich, with points written
 * straight into the database first. It then drives the pages with form posts and checks both the
 * page text and the database rows. Ads pass through an owner step, an admin approval step, a
 * content step and a start step before the serving and click URLs produce output.
 */
using static AspxOS.Tests.Member;

namespace AspxOS.Tests;

[Collection("site")]
public class AdTests(Site site)
{
    const string Ad = "/TelvoNo.aspx", YH = "/AspxOS_YH.aspx";

    /// <summary>A member with points (set before login, which reloads the cached user row).</summary>
    async Task<Browser> Rich(string name, int points)
    {
        var b = site.Browser();
        Assert.Contains("注册成功", await b.Register(name));
        // Points are set between registration and login, because login reloads the cached user
        // row; setting them after login would leave the page showing the old balance.
        site.Db($"update P_QZ_U1 set U1_16={points} where U1_1='{name}'");
        await b.Login(name);
        return b;
    }

    static Dictionary<string, string> Order(string slot, string mode, string bill, string type, string n = null)
    {
        var f = Form("AD1_7", slot, "AD1_2", mode, "AD1_3", bill, "AD1_8", type);
        // The count field is optional: the price form (D1_2) is posted without it, while the order
        // step (D1_3) needs it.
        if (n != null) f["AD1_4"] = n;
        return f;
    }

    /// <summary>Orders an ad and returns its id (from the redirect to the content form).</summary>
    static async Task<string> Buy(Browser b, string slot, string mode, string bill, string type, string n)
    {
        // Send is used instead of Post so the redirect target can be read through Where; a
        // successful order redirects to the content form carrying the new id.
        string to = (await b.Send(Ad + "?A=D1_3", Order(slot, mode, bill, type, n))).Where();
        Assert.Contains("A=D1_4_3&AD1_ID=", to);
        return System.Text.RegularExpressions.Regex.Match(to, "AD1_ID=(\\d+)").Groups[1].Value;
    }

    [Fact]
    public async Task Order_an_ad_lists_slots_and_prices_deducts_points_and_saves_it_stopped_unapproved()
    {
        // With 1000 points and a price of 3, the minimum order is 100 and the maximum is
        // floor(1000/3) = 333, so 50 and 400 are both refused.
        var b = await Rich("adbuyer", 1000);
        string home = await b.Get(Ad);
        Assert.Contains("<option value='1'>(1).468 * 60", home);
        Assert.Contains("<td>(2).120 * 240</td><td>2</td><td>1</td><td>1</td><td>1</td><td>20</td>", home);
        string form = await b.Post(Ad + "?A=D1_2", Order("1", "1", "3", "1"));
        Assert.Contains("单价：3 积分：1000", form);
        Assert.Contains("AD_G=parseInt(AD_M/AD_J)", form);
        Assert.Contains("最少要投放广告100次", await b.Post(Ad + "?A=D1_3", Order("1", "1", "3", "1", "50")));
        Assert.Contains("您最多能投放广告333次", await b.Post(Ad + "?A=D1_3", Order("1", "1", "3", "1", "400")));
        string id = await Buy(b, "1", "1", "3", "1", "200");
        // Buying 200 at price 3 costs 600, which leaves 1000 - 600 = 400.
        Assert.Equal("400", site.Db("select U1_16 from P_QZ_U1 where U1_1='adbuyer'"));
        // Five ad columns are joined with '|' in a single query, so one comparison checks the
        // whole saved row.
        Assert.Equal("0|1|200|0|3", site.Db($"select AD1_1+'|'+AD1_13+'|'+cast(AD1_4 as nvarchar)+'|'+cast(AD1_5 as nvarchar)+'|'+cast(AD1_14 as nvarchar) from P_QZ_AD1 where AD1_ID={id}"));
        // A mode value outside the offered options is rejected before any points are deducted.
        Assert.Contains("请选择完整", await b.Post(Ad + "?A=D1_3", Order("1", "9", "3", "1", "100")));
    }

    [Fact]
    public async Task Manage_ads_list_is_refused_in_the_free_edition_and_its_handlers_work()
    {
        var owner = await Rich("adowner", 1000);
        var admin = site.Browser();
        await admin.Login("admin", "admin888");
        Assert.Contains("alert('很抱歉！您使用的广告计费系统是免费版！\\n\\n如有疑问", await owner.Get(Ad + "?A=D1_4"));
        Assert.Contains("您使用的广告计费系统是免费版", await admin.Get(Ad + "?A=D1_4"));
        // At price 10, 100 impressions cost all 1000 points, so the balance drops to 0.
        string id = await Buy(owner, "1", "4", "4", "2", "100"), row = $"from P_QZ_AD1 where AD1_ID={id}";
        Assert.Equal("0", site.Db("select U1_16 from P_QZ_U1 where U1_1='adowner'"));
        // Until the admin approves the ad, the owner cannot start it, and the approval handler
        // refuses anyone who is not admin.
        Assert.Contains("广告还未审批", await owner.Get(Ad + $"?A=D1_4_2&AD1_ID={id}&Sel=1"));
        Assert.Contains("权限不够", await owner.Get(Ad + $"?A=D1_4_1&AD1_ID={id}&Sel=0"));
        await admin.Get(Ad + $"?A=D1_4_1&AD1_ID={id}&Sel=0");
        await owner.Get(Ad + $"?A=D1_4_2&AD1_ID={id}&Sel=1");
        Assert.Equal("0", site.Db($"select AD1_13 {row}"));
        Assert.Equal("1", site.Db($"select AD1_1 {row}"));
        Assert.Contains("<input type=hidden name=AD1_ID value=" + id + ">文字<input name=AD1_9>", await owner.Get(Ad + $"?A=D1_4_3&AD1_ID={id}"));
        await owner.Post(Ad + "?A=D1_4_4", Form("AD1_ID", id, "AD1_9", "Buy now", "AD1_10", "http://shop.test/"));
        Assert.Contains("<a href=\"http://shop.test/\" target=_blank>Buy now</a>", await owner.Get(Ad + $"?A=D1_4_3&AD1_ID={id}"));
        Assert.Contains("权限不够", await (await Rich("adother", 0)).Get(Ad + $"?A=D1_4_3&AD1_ID={id}"));
        site.Db("update P_QZ_U1 set U1_16=100 where U1_1='adowner'");
        // Logging in again is needed after the direct update, for the same cached-row reason as in
        // Rich.
        await owner.Login("adowner");
        Assert.Contains("单价：10 总数：100 已用：0 积分：100", await owner.Get(Ad + $"?A=D1_4_6&AD1_ID={id}"));
        // With 100 points at price 10 the owner can add at most 10; adding 4 makes the total 104
        // and costs 40, leaving 60.
        Assert.Contains("您最多能增加投放广告10次", await owner.Post(Ad + "?A=D1_4_7", Form("AD1_ID", id, "AD1_4", "11")));
        await owner.Post(Ad + "?A=D1_4_7", Form("AD1_ID", id, "AD1_4", "4"));
        Assert.Equal("104", site.Db($"select AD1_4 {row}"));
        Assert.Equal("60", site.Db("select U1_16 from P_QZ_U1 where U1_1='adowner'"));
        Assert.Contains("权限不够", await owner.Get(Ad + $"?A=D1_4_8&AD1_ID={id}&Sel=1"));
        await admin.Get(Ad + $"?A=D1_4_8&AD1_ID={id}&Sel=1");
        Assert.Equal("1", site.Db($"select AD1_6 {row}"));
        await owner.Get(Ad + $"?A=D1_4_2&AD1_ID={id}&Sel=0");
        // Once the owner sets the start flag back to 0, the public slot-1 output no longer
        // includes the text ad.
        Assert.DoesNotContain("Buy now", await site.Browser().Get(Ad + "?A=AD&ID=1"));
        Assert.Contains("A=D1_4", (await admin.Send(Ad + $"?A=D1_4_5&AD1_ID={id}")).Where());
        Assert.Equal("0", site.Db($"select count(*) {row}"));
    }

    [Fact]
    public async Task Serve_an_ad_as_javascript_and_count_a_click()
    {
        var b = await Rich("adserve", 2000);
        var admin = site.Browser();
        await admin.Login("admin", "admin888");
        string id = await Buy(b, "2", "4", "4", "1", "100");
        await site.Browser().Get(Ad + "?A=AD&ID=2");
        await b.Post(Ad + "?A=D1_4_4", Form("AD1_ID", id, "AD1_9", "pic/ad.gif", "AD1_10", "http://shop.test/"));
        await admin.Get(Ad + $"?A=D1_4_1&AD1_ID={id}&Sel=0");
        await b.Get(Ad + $"?A=D1_4_2&AD1_ID={id}&Sel=1");
        string js = await site.Browser().Get(Ad + "?A=AD&ID=2&NewURL=http://cdn.test/");
        // The image path is prefixed with NewURL, and the width and height come from slot 2's 120
        // * 240 size.
        Assert.Equal($"document.write('<a href=TelvoNo.aspx?A=ADH&ID={id} target=_blank><img src=\"http://cdn.test/pic/ad.gif\" border=0 width=120 height=240></a>')", js);
        Assert.Contains("location.href='http://shop.test/'", (await site.Browser().Send(Ad + $"?A=ADH&ID={id}")).Where());
        // Two click requests, one from Send and one from Get, raise the click count to 2.
        await site.Browser().Get(Ad + $"?A=ADH&ID={id}");
        Assert.Equal("2", site.Db($"select AD1_5 from P_QZ_AD1 where AD1_ID={id}"));
        await b.Post(Ad + "?A=D1_4_4", Form("AD1_ID", id, "AD1_9", "pic/my ad.gif", "AD1_10", "http://shop.test/"));
        // Without NewURL the stored path is written out exactly as saved, space included.
        Assert.Contains("src=\"pic/my ad.gif\" border=0", await site.Browser().Get(Ad + "?A=AD&ID=2"));
        // Slot 1 has no running ad here, so the script output is empty.
        Assert.Equal("", await site.Browser().Get(Ad + "?A=AD&ID=1"));
    }

    [Fact]
    public async Task Exchange_points_for_silver_gold_and_coins_and_back()
    {
        var b = await Rich("yhuser", 1020600);
        string page = await b.Get(YH);
        Assert.Contains("积分：1020600 银砂：0 金砂：0 社区币：0", page);
        Assert.Contains("<input type=hidden name=Set value=10000>", page);
        async Task<string> Do(string sel, string n) => (await b.Send(YH + "?A=D1_2", Form("Sel", sel, "Y1_1", n))).Where();
        // Three conversions spend all 1020600 points, leaving 6 silver, 2 gold and 1 coin.
        await Do("1", "6");
        await Do("2", "2");
        await Do("3", "1");
        Assert.Contains("积分：0 银砂：6 金砂：2 社区币：1", await b.Get(YH));
        Assert.Contains("你没有这么多积分兑换", await Do("1", "1"));
        Assert.Contains("你没有这么多银砂", await Do("4", "7"));
        // Asking for more silver than is held fails, and so does a count of zero.
        Assert.Contains("数据填写不正确", await Do("4", "0"));
        // Converting back returns all 6 silver, 1 gold and 1 coin, leaving 1010600 points and 1
        // gold; the database confirms the points.
        await Do("4", "6");
        await Do("5", "1");
        await Do("6", "1");
        Assert.Contains("积分：1010600 银砂：0 金砂：1 社区币：0", await b.Get(YH));
        Assert.Equal("1010600", site.Db("select U1_16 from P_QZ_U1 where U1_1='yhuser'"));
        // An anonymous post to the exchange handler gets a response containing A=D1_1_4, not an
        // exchange.
        Assert.Contains("A=D1_1_4", await site.Browser().Post(YH + "?A=D1_2", Form("Sel", "1", "Y1_1", "1")));
    }
}

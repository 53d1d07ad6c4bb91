
/*
 * Drives the running site as a browser would: the home page must come back fully templated, and a
 * request for a bound host must send the caller to that domain's address.
 */
namespace AspxOS.Tests;

[Collection("site")]
public class HomeTests(Site site)
{
    [Fact]
    public async Task Home_page_shows_template_with_menu_banner_and_footer()
    {
        string html = await site.Browser().Get("/");
        Assert.Contains("<h1>欢迎光临</h1>", html);
        Assert.Contains("<a href=AspxOS_User.aspx>会员中心</a>", html);
        Assert.DoesNotContain("<!--区公用代码-->", html);
        Assert.Contains("免费版", html);
        Assert.Contains("页面执行时间", html);
    }

    [Fact]
    public async Task Bound_domain_redirects_to_its_address()
    {
        // bound.test is the row the Site constructor inserts before any page loads; the redirect
        // may arrive as a Location header or inside the page body.
        var res = await site.Browser().Send("/index.aspx", host: "bound.test");
        string where = res.Headers.Location?.ToString() ?? await res.Content.ReadAsStringAsync();
        Assert.Contains("http://example.test/bound", where);
    }
}

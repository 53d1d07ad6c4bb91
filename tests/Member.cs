namespace AspxOS.Tests;

/// <summary>Member-centre steps as a browser takes them.</summary>
public static class Member
{
    public const string User = "/AspxOS_User.aspx";

    public static Dictionary<string, string> Form(params string[] kv)
    {
        var d = new Dictionary<string, string>();
        for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
        return d;
    }

    /// <summary>Opens the registration form (it starts the session) and posts it.</summary>
    public static async Task<string> Register(this Browser b, string name, string pwd = "pass1234", string mail = null)
    {
        await b.Get(User + "?A=D1_1_1");
        return await b.Post(User, Form("A", "D1_1_2", "LoginName", name, "LoginPwd", pwd, "LoginPwd2", pwd, "EMail", mail ?? name + "@test.local", "CName", ""));
    }

    public static async Task<HttpResponseMessage> Login(this Browser b, string name, string pwd = "pass1234")
        => await b.Send(User, Form("A", "D1_1_5", "LoginName", name, "LoginPwd", pwd, "Hidden", "N", "Cook", "0", "GoToBack", ""));

    /// <summary>A new member, registered and logged in.</summary>
    public static async Task<Browser> NewMember(this Site site, string name)
    {
        var b = site.Browser();
        Assert.Contains("注册成功", await b.Register(name));
        await b.Login(name);
        return b;
    }

    /// <summary>Where a response sends the browser: its redirect, or its page, whose script writes '&amp;' as \u0026.</summary>
    public static string Where(this HttpResponseMessage r) => r.Headers.Location?.ToString() ?? r.Content.ReadAsStringAsync().Result.Replace("\\u0026", "&");
}

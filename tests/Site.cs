/*
 * Shared xUnit fixture for the "site" collection: Site launches start.sh under bash with three
 * free ports and a new temporary data folder, blocks until the script prints the site's address,
 * then seeds a bound domain through the SQL port. Tests get a Browser per simulated user, each
 * with its own cookie jar and with redirects left for the test to inspect, and can query the
 * database directly through Db. Disposing the fixture kills the script's whole process tree.
 */
global using Xunit;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Data.SqlClient;

namespace AspxOS.Tests;

/// <summary>Starts the site with start.sh on free ports and a fresh database, once for all tests.</summary>
public sealed class Site : IDisposable
{
    public readonly string Url, Data, Root, SqlPort;
    readonly Process proc;

    public Site()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "start.sh"))) root = Path.GetDirectoryName(root);
        Root = root;
        Data = Directory.CreateTempSubdirectory("aspxos-").FullName;
        var psi = new ProcessStartInfo("bash", Path.Combine(root, "start.sh")) { RedirectStandardOutput = true, RedirectStandardError = true };
        psi.Environment["PORT"] = FreePort().ToString();
        psi.Environment["SQL_PORT"] = SqlPort = FreePort().ToString();
        psi.Environment["FCGI_PORT"] = FreePort().ToString();
        psi.Environment["DATA"] = Data;
        proc = Process.Start(psi);
        proc.ErrorDataReceived += (s, e) => { if (e.Data != null) Console.Error.WriteLine(e.Data); };
        proc.BeginErrorReadLine();
        string line;
        while ((line = proc.StandardOutput.ReadLine()) != null && !line.StartsWith("http://")) { }
        if (line == null) throw new Exception("start.sh stopped before the site came up; see " + Data);
        Url = line.Trim();
        // The home page reads its domain table once per application: the bound domain goes in first.
        Db("insert into P_QZ_B7(B7_1,B7_2,B7_3) values('bound.test','http://example.test/bound',1)");
    }

    /// <summary>
    /// Binding port 0 makes the OS pick an unused port, which is read back and released so start.sh
    /// can bind it.
    /// </summary>
    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }

    /// <summary>A browser: its own cookies, no automatic redirects.</summary>
    public Browser Browser() => new Browser(Url);

    /// <summary>Runs SQL on the site's database, for test setup and checks.</summary>
    public string Db(string sql)
    {
        // Talks to the database server that start.sh started on SqlPort, with encryption turned
        // off.
        using var cn = new SqlConnection("Data Source=127.0.0.1," + SqlPort + ";User ID=sa;Password=AspxOS;Encrypt=false");
        cn.Open();
        var cmd = cn.CreateCommand();
        cmd.CommandText = sql;
        // Returns the first column of the first row as text: null when there is no row, and an
        // empty string when that value is a database NULL.
        return cmd.ExecuteScalar()?.ToString();
    }

    public void Dispose()
    {
        // Kills start.sh and every process it started, waits at most ten seconds, and ignores any
        // failure so teardown never throws.
        try { proc.Kill(true); proc.WaitForExit(10000); } catch { }
    }
}

public sealed class Browser
{
    public readonly CookieContainer Cookies = new();
    public readonly HttpClient Http;

    public Browser(string url)
    {
        // AllowAutoRedirect is false so tests see 302 responses and their Location headers
        // themselves; the shared CookieContainer keeps the session between requests.
        Http = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false }) { BaseAddress = new Uri(url), Timeout = TimeSpan.FromSeconds(60) };
    }

    public async Task<HttpResponseMessage> Send(string path, Dictionary<string, string> form = null, string host = null)
    {
        var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, path);
        if (form != null) req.Content = new FormUrlEncodedContent(form);
        // Overriding the Host header lets one local server answer as another domain, as the
        // bound-domain test needs.
        if (host != null) req.Headers.Host = host;
        return await Http.SendAsync(req);
    }

    public async Task<string> Get(string path) => await (await Send(path)).Content.ReadAsStringAsync();

    public async Task<string> Post(string path, Dictionary<string, string> form) => await (await Send(path, form)).Content.ReadAsStringAsync();
}

/// <summary>
/// Every test class marked [Collection("site")] receives this same Site instance, so the site
/// starts only once for all of them.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

// SqlServer: a test/dev stand-in for Microsoft SQL Server. It listens on 127.0.0.1, speaks the TDS 7.4
// protocol as Mono's System.Data.SqlClient uses it (PRELOGIN without TLS, LOGIN7, SQL batches, RPC
// sp_executesql with parameters, attention) and runs every statement, translated from T-SQL, on SQLite.
//   usage: SqlServer PORT DBFILE [--init FILE]   (FILE runs only when DBFILE does not exist yet)
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

static class Program
{
    static int Main(string[] a)
    {
        if (a.Length < 2 || !int.TryParse(a[0], out int port)) { Console.Error.WriteLine("usage: SqlServer PORT DBFILE [--init FILE]"); return 2; }
        string file = Path.GetFullPath(a[1]), init = null;
        for (int i = 2; i + 1 < a.Length; i++) if (a[i] == "--init") init = a[i + 1];
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        bool fresh = !File.Exists(file);
        var db = new Engine(file);
        if (fresh && init != null) db.Init(File.ReadAllText(init));
        var l = new TcpListener(IPAddress.Loopback, port);
        l.Start();
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        while (true)
        {
            var c = l.AcceptTcpClient();
            new Thread(() => new Tds(c, db).Run()) { IsBackground = true }.Start();
        }
    }
}

sealed class Tds(TcpClient c, Engine db)
{
    // Collation Chinese_PRC_CI_AS: LCID 0x0804, case/kana/width insensitive; code page 936 for varchar.
    static readonly byte[] Coll = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
    readonly Stream ns = c.GetStream();
    readonly Session s = new();
    readonly MemoryStream o = new();
    int pkt = 4096;

    public void Run()
    {
        try
        {
            c.NoDelay = true;
            s.Sock = c.Client;
            using (c)
                while (true)
                {
                    var (type, d) = Read();
                    if (d == null) return;
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: Login(d); break;
                        case 0x01: int h = Hdr(d); Results(db.Run(s, Encoding.Unicode.GetString(d, h, d.Length - h), null), false, true); break;
                        case 0x03:
                            try { Rpc(d); }
                            catch (Exception e) when (e is not IOException) { o.SetLength(0); Results(new() { new Res { Err = e.Message, ErrNo = 8016 } }, true, true); }
                            break;
                        case 0x06: Done(0xFD, 0x20, 0, 0); break; // attention: acknowledge (requests run synchronously)
                        default: return;
                    }
                    Flush();
                }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
    }

    (int, byte[]) Read()
    {
        var m = new MemoryStream();
        var hd = new byte[8];
        int type = -1;
        while (true)
        {
            if (!Fill(hd)) return (0, null);
            var b = new byte[Math.Max(0, (hd[2] << 8 | hd[3]) - 8)];
            if (!Fill(b)) return (0, null);
            if (type < 0) type = hd[0];
            m.Write(b);
            if ((hd[1] & 1) != 0) return (type, m.ToArray());
        }
    }

    bool Fill(byte[] b)
    {
        for (int n = 0, k; n < b.Length; n += k) if ((k = ns.Read(b, n, b.Length - n)) <= 0) return false;
        return true;
    }

    // Sends what was written to o as TDS packets of the negotiated size.
    void Flush()
    {
        var buf = o.GetBuffer();
        int len = (int)o.Length, off = 0, id = 1;
        var w = new MemoryStream();
        do
        {
            int n = Math.Min(pkt - 8, len - off);
            w.Write(new byte[] { 4, (byte)(off + n >= len ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 51, (byte)id++, 0 });
            w.Write(buf, off, n);
            off += n;
        } while (off < len);
        ns.Write(w.GetBuffer(), 0, (int)w.Length);
        o.SetLength(0);
    }

    static int Hdr(byte[] d)
    {
        if (d.Length < 4) return 0;
        int n = BitConverter.ToInt32(d, 0);
        return n >= 4 && n <= d.Length ? n : 0; // ALL_HEADERS
    }

    void B(int v) => o.WriteByte((byte)v);
    void U16(int v) { B(v); B(v >> 8); }
    void U32(long v) { U16((int)v); U16((int)(v >> 16)); }
    void U64(long v) { U32(v); U32(v >> 32); }
    void Raw(byte[] b) => o.Write(b);
    void BStr(string v) { B(v.Length); Raw(Encoding.Unicode.GetBytes(v)); }
    void Done(int token, int status, int cmd, long count) { B(token); U16(status); U16(cmd); U64(Math.Max(count, 0)); }
    void Env(int type, string nv, string ov) { B(0xE3); U16(3 + 2 * (nv.Length + ov.Length)); B(type); BStr(nv); BStr(ov); }

    void PreLogin()
    {
        var opts = new (int tok, byte[] data)[] { (0, new byte[] { 11, 0, 0x0C, 0x38, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[4]), (4, new byte[] { 0 }) };
        int off = opts.Length * 5 + 1;
        foreach (var (t, d) in opts) { B(t); B(off >> 8); B(off); B(d.Length >> 8); B(d.Length); off += d.Length; }
        B(0xFF);
        foreach (var (_, d) in opts) Raw(d);
    }

    void Login(byte[] d)
    {
        int size = d.Length > 12 ? BitConverter.ToInt32(d, 8) : 0;
        pkt = size >= 512 && size <= 32767 ? size : 4096;
        // Only the database name is read from LOGIN7, and user name and password are never
        // checked, so every login succeeds; SQL Server refuses bad credentials with error 18456
        // and refuses a database it does not have, while any name is accepted here.
        int dbOff = BitConverter.ToUInt16(d, 68), dbLen = BitConverter.ToUInt16(d, 70);
        string name = dbLen > 0 && dbOff + dbLen * 2 <= d.Length ? Encoding.Unicode.GetString(d, dbOff, dbLen * 2) : "master";
        Env(1, name, "master");
        B(0xE3); U16(8); B(7); B(5); Raw(Coll); B(0);
        Env(2, "us_english", "");
        const string prog = "Microsoft SQL Server";
        B(0xAD); U16(10 + prog.Length * 2); B(1); Raw(new byte[] { 0x74, 0, 0, 4 }); BStr(prog); Raw(new byte[] { 11, 0, 0x0C, 0x38 });
        Env(4, pkt.ToString(), "4096");
        if ((d[27] & 0x10) != 0) { B(0xAE); B(0xFF); } // FEATUREEXTACK: no feature acknowledged
        Done(0xFD, 0, 0, 0);
    }

    void Rpc(byte[] d)
    {
        var r = new Rd(d, Hdr(d));
        while (r.More)
        {
            int nl = r.U16();
            string proc = nl == 0xFFFF ? "#" + r.U16() : r.Str(nl);
            r.U16(); // option flags
            var ps = new List<(string name, object v)>();
            while (r.More && r.Peek != 0xFF && r.Peek != 0x80)
            {
                string pn = r.Str(r.U8());
                r.U8(); // status (output parameters get no value back)
                ps.Add((pn, r.Value()));
            }
            if (r.More) r.U8();
            bool last = !r.More;
            // Only sp_executesql, by name or by procedure id 10, is run; every other procedure
            // ends in error 2812 here, including system procedures such as sp_prepare that SQL
            // Server runs.
            if (proc == "#10" || proc.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var p = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (var (n, v) in ps.Skip(2)) p[n.StartsWith('@') ? n : "@" + n] = v;
                Results(db.Run(s, ps.Count > 0 ? ps[0].v as string ?? "" : "", p), true, last);
            }
            else Results(new() { new Res { Err = $"Could not find stored procedure '{proc}'.", ErrNo = 2812 } }, true, last);
        }
    }

    void Results(List<Res> rs, bool rpc, bool final)
    {
        bool err = false;
        for (int i = 0; i < rs.Count; i++)
        {
            var r = rs[i];
            bool more = rpc || !final || i < rs.Count - 1;
            if (r.Err != null)
            {
                err = true;
                Error(r.ErrNo, r.Err);
                if (!rpc) Done(0xFD, 0x02 | (more ? 1 : 0), 0, 0);
                continue;
            }
            if (r.Cols != null)
            {
                B(0x81); U16(r.Cols.Count);
                foreach (var col in r.Cols) { U32(0); U16(1); TypeInfo(col); BStr(col.Name.Length > 128 ? col.Name[..128] : col.Name); }
                foreach (var row in r.Rows) { B(0xD1); for (int k = 0; k < row.Length; k++) Value(r.Cols[k], row[k]); }
            }
            Done(rpc ? 0xFF : 0xFD, (r.Count >= 0 ? 0x10 : 0) | (more ? 1 : 0), r.Cmd, r.Count);
        }
        if (rpc) { B(0x79); U32(err ? -6 : 0); Done(0xFE, (err ? 2 : 0) | (final ? 0 : 1), 0, 0); }
        else if (rs.Count == 0) Done(0xFD, final ? 0 : 1, 0, 0);
    }

    void Error(int no, string msg)
    {
        const string srv = "SqlServer";
        if (msg.Length > 4000) msg = msg[..4000];
        B(0xAA); U16(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + srv.Length * 2 + 1 + 4);
        // State is always 1, severity 16 and line number 1, whatever failed; SQL Server sends the
        // actual state, severity and line of each error.
        U32(no); B(1); B(16); U16(msg.Length); Raw(Encoding.Unicode.GetBytes(msg)); BStr(srv); B(0); U32(1);
    }

    static int DecLen(int p) => p <= 9 ? 5 : p <= 19 ? 9 : p <= 28 ? 13 : 17;

    void TypeInfo(Col c)
    {
        switch (c.K)
        {
            case 'I': B(0x26); B(c.N); break;
            case 'B': B(0x68); B(1); break;
            case 'D': B(0x6A); B(DecLen(c.P)); B(c.P); B(c.S); break;
            case 'F': B(0x6D); B(c.N); break;
            case 'T': B(0x6F); B(8); break;
            case 'X': B(0xA5); U16(0xFFFF); break;
            // Text columns and any kind not listed above are described as NVARCHAR(MAX) with the
            // fixed collation, whatever their declared type and length, unlike SQL Server, which
            // reports each column's real type.
            default: B(0xE7); U16(0xFFFF); Raw(Coll); break; // NVARCHAR(MAX)
        }
    }

    static string Str(object v) => v as string ?? (v is double f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : v is byte[] b ? Convert.ToHexString(b) : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
    static double Dbl(object v) => v switch { long l => l, double f => f, string t when double.TryParse(t, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) => f, _ => 0 };

    void Value(Col c, object v)
    {
        if (v == null) { if (c.K is 'S' or 'X') U64(-1); else B(0); return; }
        switch (c.K)
        {
            case 'I':
                long l = v is long x ? x : (long)Math.Round(Dbl(v));
                B(c.N); for (int i = 0; i < c.N; i++) B((int)(l >> (8 * i)));
                break;
            case 'B': B(1); B(Dbl(v) != 0 || v is string t && t.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : 0); break;
            case 'F': if (c.N == 4) { B(4); Raw(BitConverter.GetBytes((float)Dbl(v))); } else { B(8); Raw(BitConverter.GetBytes(Dbl(v))); } break;
            case 'D':
                decimal m;
                try { m = v is long li ? li : v is double df ? (decimal)df : decimal.Parse((string)v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture); }
                catch { B(0); break; }
                m = Math.Round(m, c.S, MidpointRounding.AwayFromZero);
                var mag = BigInteger.Parse(Math.Abs(m).ToString("F" + c.S, System.Globalization.CultureInfo.InvariantCulture).Replace(".", "")).ToByteArray(true, false);
                int n = DecLen(c.P);
                B(n); B(m < 0 ? 0 : 1);
                for (int i = 1; i < n; i++) B(i - 1 < mag.Length ? mag[i - 1] : 0);
                break;
            case 'T':
                if (Engine.ParseDt(v) is not DateTime dt || dt.Year < 1753) { B(0); break; }
                int days = (dt.Date - new DateTime(1900, 1, 1)).Days;
                long ticks = (long)Math.Round((dt - dt.Date).Ticks * 3 / 100000.0);
                if (ticks >= 25920000) { days++; ticks = 0; }
                B(8); U32(days); U32(ticks);
                break;
            default: Plp(c.K == 'X' && v is byte[] bin ? bin : Encoding.Unicode.GetBytes(Str(v))); break;
        }
    }

    void Plp(byte[] b)
    {
        U64(b.Length);
        if (b.Length > 0) { U32(b.Length); Raw(b); }
        U32(0);
    }
}

// Reads RPC parameters (TYPE_INFO + value) into long / double / string / byte[] / null.
sealed class Rd(byte[] d, int p)
{
    public bool More => p < d.Length;
    public int Peek => d[p];
    public int U8() => d[p++];
    public int U16() { p += 2; return BitConverter.ToUInt16(d, p - 2); }
    int I32() { p += 4; return BitConverter.ToInt32(d, p - 4); }
    byte[] Take(int n) { var b = d.AsSpan(p, n).ToArray(); p += n; return b; }
    public string Str(int chars) => Encoding.Unicode.GetString(Take(chars * 2));

    static readonly Dictionary<int, int> Fixed = new() { [0x30] = 1, [0x32] = 1, [0x34] = 2, [0x38] = 4, [0x7F] = 8, [0x3B] = 4, [0x3E] = 8 };
    static readonly DateTime D1900 = new(1900, 1, 1);

    public object Value()
    {
        int t = U8(), n;
        if (t == 0x1F) return null;
        if (Fixed.TryGetValue(t, out n)) return Num(t, Take(n));
        switch (t)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F:
                U8(); n = U8(); return n == 0 ? null : Num(t, Take(n));
            case 0x6A: case 0x6C:
                U8(); U8(); int scale = U8(); n = U8();
                if (n == 0) return null;
                var b = Take(n);
                var mag = new BigInteger(b.AsSpan(1), true, false);
                if (b[0] == 0) mag = -mag;
                try { return Dec((decimal)mag / (decimal)BigInteger.Pow(10, scale)); } catch (OverflowException) { return (double)mag / Math.Pow(10, scale); }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                {
                    int max = U16();
                    Encoding enc = t is 0xE7 or 0xEF ? Encoding.Unicode : t is 0xA7 or 0xAF ? CodePage(Take(5)) : null;
                    if (enc == Encoding.Unicode) Take(5);
                    byte[] v = max == 0xFFFF ? Plp() : (n = U16()) == 0xFFFF ? null : Take(n);
                    return v == null ? null : enc == null ? v : enc.GetString(v);
                }
            // Parameter types outside these cases, such as date, time or uniqueidentifier, are
            // refused here and reach the client as error 8016, while SQL Server accepts them.
            default: throw new NotSupportedException($"TDS parameter type 0x{t:X2} is not supported");
        }
    }

    byte[] Plp()
    {
        p += 8;
        if (BitConverter.ToUInt64(d, p - 8) == ulong.MaxValue) return null;
        var m = new MemoryStream();
        for (int n; (n = I32()) != 0;) m.Write(Take(n));
        return m.ToArray();
    }

    static object Dec(decimal m) => m == decimal.Truncate(m) && m >= long.MinValue && m <= long.MaxValue ? (long)m : (double)m;

    static Encoding CodePage(byte[] coll) => (BitConverter.ToInt32(coll, 0) & 0xFFFFF) switch
    {
        0x804 or 0x1004 => Encoding.GetEncoding(936), 0x404 or 0xC04 or 0x1404 => Encoding.GetEncoding(950),
        0x411 => Encoding.GetEncoding(932), 0x412 => Encoding.GetEncoding(949), _ => Encoding.GetEncoding(1252),
    };

    static object Num(int t, byte[] b)
    {
        switch (t)
        {
            case 0x32: case 0x68: return b[0] != 0 ? 1L : 0L;
            case 0x3B: case 0x3E: case 0x6D: return b.Length == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
            case 0x6F: return Engine.Iso(D1900.AddDays(BitConverter.ToInt32(b, 0)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * (100000 / 3.0))));
            default: return b.Length switch { 1 => (long)b[0], 2 => BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) };
        }
    }
}

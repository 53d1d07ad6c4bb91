// The SQL side of the SQL Server stand-in: splits T-SQL batches into statements, translates the
// dialect the portal uses into SQLite SQL and runs it on one shared SQLite connection (a global lock
// serialises batches, so each batch is atomic and @@IDENTITY is tracked per client session).
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using SQLitePCL;

sealed class Session { public long LastId; public System.Net.Sockets.Socket Sock; }

/// <summary>A result column: K = I(int, N bytes) B(bit) D(decimal P,S) F(float, N bytes) T(datetime) S(string) X(binary).</summary>
sealed class Col
{
    public string Name; public char K; public int N, P, S;
    public static Col Of(string name, string type)
    {
        var c = new Col { Name = name, K = 'S' };
        string t = (type ?? "").Trim().ToLowerInvariant(), args = "";
        int p = t.IndexOf('(');
        if (p >= 0) { args = t[(p + 1)..].TrimEnd(')'); t = t[..p].Trim(); }
        switch (t)
        {
            case "int": case "integer": c.K = 'I'; c.N = 4; break;
            case "bigint": c.K = 'I'; c.N = 8; break;
            case "smallint": c.K = 'I'; c.N = 2; break;
            case "tinyint": c.K = 'I'; c.N = 1; break;
            case "bit": c.K = 'B'; break;
            case "decimal": case "numeric": case "dec":
                var a = args.Split(',');
                c.K = 'D'; c.P = int.TryParse(a[0], out var pr) ? Math.Clamp(pr, 1, 38) : 18;
                c.S = a.Length > 1 && int.TryParse(a[1], out var sc) ? Math.Clamp(sc, 0, c.P) : 0; break;
            case "money": case "smallmoney": c.K = 'D'; c.P = 19; c.S = 4; break;
            // Every float gets 8 bytes whatever its argument, whereas SQL Server makes float(1) to
            // float(24) a 4-byte real.
            case "float": case "double": case "num": c.K = 'F'; c.N = 8; break;
            case "real": c.K = 'F'; c.N = 4; break;
            // All five date types become one kind and the triggers store them as 'yyyy-MM-dd
            // HH:mm:ss.fff' text, so date values carry a time part and datetime2 keeps only
            // milliseconds, unlike SQL Server, where date holds no time and datetime2 keeps up to
            // seven fractional digits.
            case "datetime": case "smalldatetime": case "date": case "datetime2": case "datetimeoffset": c.K = 'T'; break;
            case "binary": case "varbinary": case "image": case "timestamp": case "rowversion": case "blob": c.K = 'X'; break;
        }
        return c;
    }
}

sealed class Res { public List<Col> Cols; public List<object[]> Rows; public long Count = -1; public int Cmd; public string Err; public int ErrNo; }
sealed class SqlErr(int no, string msg) : Exception(msg) { public readonly int No = no; }

sealed class Engine
{
    static readonly StringComparer CI = StringComparer.OrdinalIgnoreCase;
    readonly SqliteConnection cn;
    readonly sqlite3 h;
    Session cur;
    readonly Dictionary<string, string> types = new(CI);    // "table.column" -> T-SQL type
    readonly Dictionary<string, string> colTypes = new(CI); // column -> T-SQL type (first table that has it)
    readonly HashSet<string> tables = new(CI);              // table and view names
    readonly HashSet<string> identity = new(CI);            // tables with an IDENTITY column
    List<string> scope = new();                             // tables named by the current statement

    public Engine(string file)
    {
        cn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file }.ToString());
        cn.Open();
        h = cn.Handle;
        Q("PRAGMA journal_mode=DELETE; PRAGMA synchronous=OFF"); // one connection: the file is complete after each statement
        Functions();
        // While a statement runs, the client can only send an ATTENTION (cancel): stop the statement then.
        raw.sqlite3_progress_handler(h, 50000, _ => cur?.Sock is { } k && k.Available > 0 ? 1 : 0, null);
        LoadSchema();
    }

    /// <summary>Runs an init script: T-SQL batches separated by lines holding only GO.</summary>
    public void Init(string text)
    {
        var s = new Session();
        int n = 0, bad = 0;
        lock (this) Q("BEGIN");
        foreach (var b in Regex.Split(text, @"^[ \t]*go[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
        {
            n++;
            foreach (var r in Run(s, b, null))
                if (r.Err != null) { bad++; Console.Error.WriteLine($"init: batch {n}: {r.Err}"); }
        }
        lock (this) Q("COMMIT");
        Console.WriteLine($"init: {n} batches, {bad} errors");
    }

    /// <summary>Runs one T-SQL batch; one Res per statement; stops at the first failing statement.</summary>
    public List<Res> Run(Session s, string sql, Dictionary<string, object> p)
    {
        var list = new List<Res>();
        lock (this)
        {
            cur = s;
            foreach (var st in Split(Lex(sql)))
            {
                var r = new Res();
                list.Add(r);
                try { Stmt(st, p, r); }
                catch (SqlErr e) { r.Err = e.Message; r.ErrNo = e.No; }
                catch (Exception e) { r.Err = e.Message; r.ErrNo = 50000; }
                // Any failing statement ends the batch here, whereas SQL Server by default goes on
                // after statement-level errors such as a key violation and aborts the batch only
                // for more severe ones.
                if (r.Err != null) { r.Cols = null; break; }
            }
        }
        return list;
    }

    // ---------- statements ----------

    void Stmt(List<string> rawToks, Dictionary<string, object> p, Res r)
    {
        var sig = rawToks.Where(x => x != " ").ToList();
        string w0 = sig[0].ToLowerInvariant(), w1 = sig.Count > 1 ? sig[1].ToLowerInvariant() : "";
        scope = sig.Select(Un).Where(tables.Contains).Distinct(CI).ToList();
        if (w0 == "backup") { Backup(sig); return; }
        if (w0 == "restore") { Restore(sig); return; }
        var t = Map(rawToks);
        sig = t.Where(x => x != " ").ToList();
        int into = w0 == "select" ? IntoIndex(t) : -1;
        if (w0 == "create" && w1 == "table") CreateTable(sig);
        else if (w0 == "create" && sig.Take(5).Any(x => Is(x, "index"))) CreateIndex(sig);
        else if (into > 0) SelectInto(t, into, p, r);
        else
        {
            Top(t);
            Dates(t);
            int a = Nx(t, -1), b = Nx(t, a);
            if (b > 0 && w0 == "delete" && !Is(t[b], "from")) t.Insert(b, "FROM ");
            if (b > 0 && w0 == "insert" && !Is(t[b], "into")) t.Insert(b, "INTO ");
            Q(string.Concat(t), p, r, Items(t));
            if (r.Cols == null && w0 is "insert" or "update" or "delete")
            {
                r.Count = raw.sqlite3_changes(h);
                r.Cmd = w0 == "insert" ? 0xC3 : w0 == "update" ? 0xC5 : 0xC4;
                int tb = Nx(t, b); // t[b] is INTO; @@IDENTITY only changes for tables with an identity column
                if (w0 == "insert" && r.Count > 0 && tb > 0 && identity.Contains(Un(t[tb]))) cur.LastId = raw.sqlite3_last_insert_rowid(h);
            }
        }
        if (w0 is "create" or "drop" || into > 0) LoadSchema();
    }

    void CreateTable(List<string> s)
    {
        string name = Un(s[2]);
        if (Exists(name)) throw new SqlErr(2714, $"There is already an object named '{name}' in the database.");
        if (s.Count < 4 || s[3] != "(") throw new SqlErr(102, $"Incorrect syntax near '{name}'.");
        var defs = SplitComma(s, 4, Match(s, 3)).Where(it => it.Count > 0).Select(ColDef);
        Q($"CREATE TABLE {Qi(name)} ({string.Join(", ", defs)})");
        Triggers(name);
    }

    // One column definition. An IDENTITY column becomes the rowid alias; its T-SQL type is kept in a comment.
    static string ColDef(List<string> it)
    {
        string name = Un(it[0]), type = it.Count > 1 ? Un(it[1]).ToLowerInvariant() : "nvarchar";
        int i = 2;
        if (i < it.Count && it[i] == "(") { int m = Match(it, i); type += "(" + string.Concat(it.GetRange(i + 1, m - i - 1)) + ")"; i = m + 1; }
        var rest = new StringBuilder();
        bool isId = false;
        for (; i < it.Count; i++)
        {
            string w = it[i].ToLowerInvariant();
            // IDENTITY(seed, increment) arguments are skipped, so numbering starts at 1 and steps
            // by 1 whatever they say. DEFAULT, PRIMARY KEY, UNIQUE, CHECK and other constraints
            // are dropped too, and only NOT NULL reaches SQLite, while SQL Server enforces them
            // all.
            if (w == "identity") { isId = true; if (i + 1 < it.Count && it[i + 1] == "(") i = Match(it, i + 1); }
            else if (w == "collate") i++;
            else if (w == "not" && i + 1 < it.Count && Is(it[i + 1], "null")) { rest.Append(" NOT NULL"); i++; }
        }
        if (isId) return $"{Qi(name)} INTEGER PRIMARY KEY AUTOINCREMENT /*identity {type}*/";
        bool text = Regex.IsMatch(type, @"^(n?char|n?varchar|n?text|sysname|xml|uniqueidentifier)\b");
        return Qi(name) + " " + type + (text ? " COLLATE NOCASE" : "") + rest;
    }

    void CreateIndex(List<string> s)
    {
        int i = 1;
        while (i < s.Count && !Is(s[i], "index")) i++;
        if (i + 4 >= s.Count || !Is(s[i + 2], "on") || s[i + 4] != "(") throw new SqlErr(102, "Incorrect syntax near 'INDEX'.");
        string ix = Un(s[i + 1]), tb = Un(s[i + 3]);
        int m = Match(s, i + 4);
        // UNIQUE, CLUSTERED and any other words before INDEX are skipped, so every index is
        // created as a plain non-unique one named table_index, whereas SQL Server enforces a
        // UNIQUE index.
        Q($"CREATE INDEX {Qi(tb + "_" + ix)} ON {Qi(tb)} ({string.Join(" ", s.GetRange(i + 5, m - i - 5))})");
    }

    // SELECT ... INTO new FROM old: "SELECT * INTO new FROM old ..." copies old's definition (identity included).
    void SelectInto(List<string> t, int k, Dictionary<string, object> p, Res r)
    {
        int n = Nx(t, k);
        string target = Un(t[n]);
        if (Exists(target)) throw new SqlErr(2714, $"There is already an object named '{target}' in the database.");
        var sel = new List<string>(t);
        sel.RemoveRange(k, n - k + 1);
        Top(sel);
        Dates(sel);
        var g = sel.Where(x => x != " ").ToList();
        string ddl = null;
        if (g.Count > 3 && g[1] == "*" && Is(g[2], "from") && (g.Count == 4 || Is(g[4], "where") || Is(g[4], "order") || g[4].StartsWith(" LIMIT")))
        {
            var d = new Res();
            Q("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @n COLLATE NOCASE", new() { ["@n"] = Un(g[3]) }, d);
            if (d.Rows.Count > 0 && d.Rows[0][0] is string sql && Regex.IsMatch(sql, "^CREATE TABLE \"(?:[^\"]|\"\")*\""))
                ddl = Regex.Replace(sql, "^CREATE TABLE \"(?:[^\"]|\"\")*\"", _ => "CREATE TABLE " + Qi(target));
        }
        if (ddl != null)
        {
            Q(ddl);
            Triggers(target);
            Q("INSERT INTO " + Qi(target) + " " + string.Concat(sel), p);
            r.Count = raw.sqlite3_changes(h);
            r.Cmd = 0xC1;
        }
        else Q("CREATE TABLE " + Qi(target) + " AS " + string.Concat(sel), p);
    }

    void Backup(List<string> s)
    {
        string f = Disk(s);
        // An existing file is deleted, so each BACKUP leaves a single SQLite copy made by VACUUM
        // INTO and ignores any WITH options, unlike SQL Server, which by default (NOINIT) appends
        // a backup set in its own format to the media.
        try { if (File.Exists(f)) File.Delete(f); }
        catch (Exception e) { throw new SqlErr(3201, $"Cannot open backup device '{f}'. {e.Message}"); }
        Q("VACUUM INTO " + Lit(f));
    }

    void Restore(List<string> s)
    {
        string f = Disk(s);
        if (!File.Exists(f)) throw new SqlErr(3201, $"Cannot open backup device '{f}'. Operating system error 2(The system cannot find the file specified.).");
        using (var src = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = f, Mode = SqliteOpenMode.ReadOnly }.ToString()))
        {
            src.Open();
            src.BackupDatabase(cn);
        }
        LoadSchema();
    }

    static string Disk(List<string> s)
    {
        int i = s.FindIndex(x => Is(x, "disk"));
        if (i < 0 || i + 2 >= s.Count || s[i + 2][0] != '\'') throw new SqlErr(102, "Incorrect syntax: expected DISK = 'file'.");
        return Un(s[i + 2]);
    }

    // Per-table triggers that store every datetime column as ISO 'yyyy-MM-dd HH:mm:ss.fff'.
    void Triggers(string tb)
    {
        var c = new Res();
        Q($"PRAGMA table_info({Qi(tb)})", null, c);
        var dts = c.Rows.Where(x => Col.Of("", x[2] as string).K == 'T').Select(x => Qi((string)x[1])).ToList();
        string a = Qi(tb + "__dti"), u = Qi(tb + "__dtu");
        Q($"DROP TRIGGER IF EXISTS {a}; DROP TRIGGER IF EXISTS {u}");
        if (dts.Count == 0) return;
        string body = $"WHEN {string.Join(" OR ", dts.Select(x => $"NEW.{x} IS NOT __dt(NEW.{x})"))} BEGIN UPDATE {Qi(tb)} SET " +
                      $"{string.Join(", ", dts.Select(x => $"{x} = __dt({x})"))} WHERE rowid = NEW.rowid; END";
        Q($"CREATE TRIGGER {a} AFTER INSERT ON {Qi(tb)} {body}; CREATE TRIGGER {u} AFTER UPDATE OF {string.Join(", ", dts)} ON {Qi(tb)} {body}");
    }

    void LoadSchema()
    {
        types.Clear(); colTypes.Clear(); tables.Clear(); identity.Clear();
        var r = new Res();
        Q("SELECT name, sql FROM sqlite_master WHERE type IN ('table', 'view')", null, r);
        foreach (var row in r.Rows)
        {
            string n = (string)row[0];
            tables.Add(n);
            var ids = Regex.Matches(row[1] as string ?? "", "\"((?:[^\"]|\"\")+)\" INTEGER PRIMARY KEY AUTOINCREMENT /\\*identity (.+?)\\*/")
                .ToDictionary(m => m.Groups[1].Value.Replace("\"\"", "\""), m => m.Groups[2].Value, CI);
            if (ids.Count > 0) identity.Add(n);
            var c = new Res();
            Q($"PRAGMA table_info({Qi(n)})", null, c);
            foreach (var cr in c.Rows)
            {
                string col = (string)cr[1], ty = ids.TryGetValue(col, out var it) ? it : (cr[2] as string ?? "").ToLowerInvariant();
                types[n + "." + col] = ty;
                colTypes.TryAdd(col, ty);
            }
        }
    }

    bool Exists(string name) { LoadSchema(); return tables.Contains(name); }

    // ---------- SQLite execution ----------

    void Q(string sql, Dictionary<string, object> p = null, Res r = null, List<string> items = null)
    {
        while (!string.IsNullOrWhiteSpace(sql))
        {
            if (raw.sqlite3_prepare_v2(h, sql, out sqlite3_stmt st, out string tail) != raw.SQLITE_OK) { var e = Fail(); st?.Dispose(); throw e; }
            using (st)
            {
                if (st == null || st.IsInvalid) break;
                for (int i = 1, np = raw.sqlite3_bind_parameter_count(st); i <= np; i++)
                {
                    string name = raw.sqlite3_bind_parameter_name(st, i).utf8_to_string();
                    if (p == null || !p.TryGetValue(name, out var v)) throw new SqlErr(137, $"Must declare the scalar variable \"{name}\".");
                    _ = v switch
                    {
                        long l => raw.sqlite3_bind_int64(st, i, l),
                        double d => raw.sqlite3_bind_double(st, i, d),
                        string s => raw.sqlite3_bind_text(st, i, s),
                        byte[] b => raw.sqlite3_bind_blob(st, i, b),
                        _ => raw.sqlite3_bind_null(st, i),
                    };
                }
                int n = raw.sqlite3_column_count(st), rc;
                var rows = new List<object[]>();
                while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
                {
                    var row = new object[n];
                    for (int i = 0; i < n; i++)
                        row[i] = raw.sqlite3_column_type(st, i) switch
                        {
                            raw.SQLITE_INTEGER => raw.sqlite3_column_int64(st, i),
                            raw.SQLITE_FLOAT => raw.sqlite3_column_double(st, i),
                            raw.SQLITE_TEXT => raw.sqlite3_column_text(st, i).utf8_to_string(),
                            raw.SQLITE_BLOB => raw.sqlite3_column_blob(st, i).ToArray(),
                            _ => null,
                        };
                    rows.Add(row);
                }
                if (rc != raw.SQLITE_DONE) throw Fail();
                if (r != null && n > 0)
                {
                    r.Rows = rows; r.Count = rows.Count; r.Cmd = 0xC1;
                    r.Cols = Enumerable.Range(0, n).Select(i => Column(st, i, rows, items != null && items.Count == n ? items[i] : null)).ToList();
                }
            }
            if (tail == sql) break;
            sql = tail;
        }
    }

    Exception Fail()
    {
        string m = raw.sqlite3_errmsg(h).utf8_to_string();
        // Only a missing table (208), a missing column (207) and UNIQUE violations (2627) get SQL
        // Server numbers. Every other SQLite error goes out as 50000, the number SQL Server uses
        // for user-raised messages, and keeps SQLite's own wording.
        return new SqlErr(m.StartsWith("no such table") ? 208 : m.StartsWith("no such column") ? 207 : m.Contains("UNIQUE constraint") ? 2627 : 50000, m);
    }

    // The T-SQL type of a result column: the declared type of a table column, else guessed from the expression or the values.
    Col Column(sqlite3_stmt st, int i, List<object[]> rows, string item)
    {
        string name = raw.sqlite3_column_name(st, i).utf8_to_string() ?? "", t = null;
        string tb = raw.sqlite3_column_table_name(st, i).utf8_to_string(), org = raw.sqlite3_column_origin_name(st, i).utf8_to_string();
        if (tb != null && org != null) types.TryGetValue(tb + "." + org, out t);
        if (string.IsNullOrEmpty(t)) t = raw.sqlite3_column_decltype(st, i).utf8_to_string();
        if (string.IsNullOrEmpty(t)) t = item != null ? ExprType(item) : null;
        if (t == null)
            foreach (var row in rows)
                switch (row[i])
                {
                    case string: t = "nvarchar"; goto done;
                    case byte[]: t = "varbinary"; goto done;
                    case double: t = "float"; break;
                    case long l when t != "float": if (l > int.MaxValue || l < int.MinValue) t = "bigint"; else t ??= "int"; break;
                }
        done:
        return Col.Of(name.Contains('(') ? "" : name, t ?? "int");
    }

    static readonly Regex Agg = new(@"^(count|count_big|sum|max|min|avg)\s*\(\s*(?:distinct\s+)?(?:""?\w+""?\s*\.\s*)?""?(\w+|\*)""?\s*\)", RegexOptions.IgnoreCase);

    string ExprType(string e)
    {
        if (e.Contains("__ident(")) return "decimal(38,0)";
        if (Regex.IsMatch(e, @"^datediff\s*\(", RegexOptions.IgnoreCase)) return "int";
        var m = Agg.Match(e);
        if (!m.Success) return TypeOf(Un(e));
        string f = m.Groups[1].Value.ToLowerInvariant();
        if (f == "count") return "int";
        if (f == "count_big") return "bigint";
        if (TypeOf(m.Groups[2].Value) is not string t) return null;
        if (f is "max" or "min") return t;
        var c = Col.Of("", t);
        return c.K switch { 'D' => $"decimal(38,{c.S})", 'I' => c.N == 8 ? "bigint" : "int", 'F' or 'B' => "float", _ => null };
    }

    // ---------- SQL functions ----------

    void Functions()
    {
        cn.CreateFunction("__ident", () => cur != null && cur.LastId > 0 ? (object)cur.LastId : null);
        cn.CreateFunction("__dt", (object v) => DtNorm(N(v)), true);
        cn.CreateFunction("datediff", (string i, object a, object b) => DateDiff(i, N(a), N(b)), true);
    }

    static object N(object v) => v is DBNull ? null : v;

    static readonly string[] Fmts = {
        "yyyy-M-d H:m:s.FFFFFFF", "yyyy-M-d H:m:s", "yyyy-M-d H:m", "yyyy-M-d", "yyyy-M-dTH:m:s.FFFFFFF", "yyyy-M-dTH:m:s", "yyyy-M-dTH:m",
        "yyyy/M/d H:m:s.FFFFFFF", "yyyy/M/d H:m:s", "yyyy/M/d H:m", "yyyy/M/d", "M/d/yyyy h:m:s tt", "M/d/yyyy h:m tt", "M/d/yyyy H:m:s",
        "M/d/yyyy H:m", "M/d/yyyy", "yyyyMMdd", "yyyy-M-d h:m:s tt", "yyyy/M/d h:m:s tt", "yyyyMMdd H:m:s" };

    public static DateTime? ParseDt(object v) => v switch
    {
        DateTime d => d,
        long l => new DateTime(1900, 1, 1).AddDays(l),
        double x => new DateTime(1900, 1, 1).AddDays(x),
        string s when DateTime.TryParseExact(s.Trim(), Fmts, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var d) => d,
        string s when DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var d) => d,
        _ => null,
    };

    public static string Iso(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

    static string DtNorm(object v)
    {
        if (v == null) return null;
        if (ParseDt(v) is DateTime d) return Iso(d);
        if (v is string s && s.Trim() == "") return "1900-01-01 00:00:00.000";
        throw new Exception("Conversion failed when converting date and/or time from character string.");
    }

    static object DateDiff(string iv, object a, object b)
    {
        if (ParseDt(a) is not DateTime x || ParseDt(b) is not DateTime y) return null;
        long T(long unit) => y.Ticks / unit - x.Ticks / unit;
        return (iv ?? "").Trim().ToLowerInvariant() switch
        {
            "yy" or "yyyy" or "year" => (long)(y.Year - x.Year),
            "q" or "qq" or "quarter" => (long)(y.Year * 4 + (y.Month - 1) / 3 - x.Year * 4 - (x.Month - 1) / 3),
            "m" or "mm" or "month" => (long)(y.Year * 12 + y.Month - x.Year * 12 - x.Month),
            "d" or "dd" or "day" or "y" or "dy" or "dayofyear" or "w" or "dw" or "weekday" => T(TimeSpan.TicksPerDay),
            "wk" or "ww" or "week" => (long)(y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).TotalDays / 7,
            "h" or "hh" or "hour" => T(TimeSpan.TicksPerHour),
            "n" or "mi" or "minute" => T(TimeSpan.TicksPerMinute),
            "s" or "ss" or "second" => T(TimeSpan.TicksPerSecond),
            "ms" or "millisecond" => T(TimeSpan.TicksPerMillisecond),
            _ => throw new Exception($"'{iv}' is not a recognized datediff option."),
        };
    }

    // ---------- T-SQL tokens and translation ----------

    // Tokens: ' ' for whitespace and comments, 'string' (N prefix dropped), "ident", [ident], words, numbers, operators.
    static List<string> Lex(string s)
    {
        var t = new List<string>();
        for (int i = 0, n = s.Length; i < n;)
        {
            char c = s[i];
            int j = i + 1;
            if (char.IsWhiteSpace(c)) { while (j < n && char.IsWhiteSpace(s[j])) j++; Space(); i = j; continue; }
            if (c == '-' && j < n && s[j] == '-') { while (j < n && s[j] != '\n') j++; Space(); i = j; continue; }
            if (c == '/' && j < n && s[j] == '*') { int e = s.IndexOf("*/", j + 1, StringComparison.Ordinal); Space(); i = e < 0 ? n : e + 2; continue; }
            if ((c == 'N' || c == 'n') && j < n && s[j] == '\'') { i++; c = '\''; j = i + 1; }
            if (c is '\'' or '"' or '[')
            {
                char close = c == '[' ? ']' : c;
                while (j < n) { if (s[j] != close) j++; else if (j + 1 < n && s[j + 1] == close) j += 2; else { j++; break; } }
            }
            else if (char.IsDigit(c) || c == '.' && j < n && char.IsDigit(s[j]))
                while (j < n && (char.IsLetterOrDigit(s[j]) || s[j] == '.' || (s[j] is '+' or '-') && (s[j - 1] is 'e' or 'E'))) j++;
            else if (char.IsLetter(c) || c is '_' or '@' or '#' || c > 127)
                while (j < n && (char.IsLetterOrDigit(s[j]) || s[j] is '_' or '@' or '#' or '$' || s[j] > 127)) j++;
            else if (j < n && c is '<' or '>' or '!' or '=' or '|' && s[j] is '=' or '>' or '|') j++;
            t.Add(s[i..j]);
            i = j;
        }
        return t;
        void Space() { if (t.Count == 0 || t[^1] != " ") t.Add(" "); }
    }

    // Words that start a statement; T-SQL allows statements one after the other without ';'.
    static readonly HashSet<string> Kw = new(CI) { "select", "insert", "update", "delete", "create", "drop", "backup", "restore" };

    static List<List<string>> Split(List<string> t)
    {
        var res = new List<List<string>>();
        var cur = new List<string>();
        int d = 0;
        string first = null, prev = null;
        bool values = false;
        foreach (var x in t)
        {
            if (x == "(") d++;
            else if (x == ")") d--;
            if (d <= 0 && x == ";") { Push(); continue; }
            if (d == 0 && first != null && Kw.Contains(x) && Starts(x.ToLowerInvariant())) Push();
            if (x != " ")
            {
                first ??= x.ToLowerInvariant();
                prev = x.ToLowerInvariant();
                if (d == 0 && prev == "values") values = true;
            }
            if (first != null) cur.Add(x);
        }
        Push();
        return res;

        void Push() { if (first != null) res.Add(cur); cur = new(); first = prev = null; values = false; d = Math.Max(d, 0); }
        bool Starts(string k) => k != "select" || prev is not ("union" or "all" or "except" or "intersect" or "as") && (first != "insert" || values);
    }

    // Token-level translation: [x] -> "x", dbo. dropped, ISNULL and @@IDENTITY, DATEDIFF's datepart quoted.
    static List<string> Map(List<string> t)
    {
        var o = new List<string>();
        for (int i = 0; i < t.Count; i++)
        {
            string x = t[i], lx = x.ToLowerInvariant();
            if (x[0] == '[') x = Qi(Un(x));
            if (Un(x).Equals("dbo", StringComparison.OrdinalIgnoreCase) && x[0] != '\'' && i + 1 < t.Count && t[i + 1] == ".") { i++; continue; }
            // '+' becomes concatenation only next to a string literal. Between two string columns
            // or variables it stays SQLite arithmetic, whereas SQL Server concatenates any two
            // character operands.
            if (x == "+" && (Pv(t, i) is int pv && pv >= 0 && t[pv][0] == '\'' || Nx(t, i) is int nv && nv >= 0 && t[nv][0] == '\'')) x = "||"; // 'a' + b
            else if (lx == "@@identity") x = "__ident()";
            int nx = Nx(t, i);
            if (nx > 0 && t[nx] == "(" && x[0] != '\'' && x[0] != '"')
            {
                if (lx == "isnull") x = "ifnull";
                else if (lx == "datediff")
                {
                    int a = Nx(t, nx), c = Nx(t, a);
                    if (c > 0 && t[c] == ",") { o.Add(x); o.Add("("); o.Add(Lit(Un(t[a]))); i = a; continue; }
                }
            }
            o.Add(x);
        }
        return o;
    }

    // SELECT [DISTINCT] TOP n ... -> ... LIMIT n at the end of that SELECT (wrapped when it is a UNION member).
    static void Top(List<string> t)
    {
        for (int i = 0; i < t.Count; i++)
        {
            if (!Is(t[i], "select")) continue;
            int j = Nx(t, i);
            if (j > 0 && (Is(t[j], "distinct") || Is(t[j], "all"))) j = Nx(t, j);
            if (j < 0 || !Is(t[j], "top")) continue;
            int k = Nx(t, j);
            if (k < 0) continue;
            int e = t[k] == "(" ? Match(t, k) : k;
            string n = string.Concat(t.GetRange(k, e - k + 1));
            t.RemoveRange(j, e - j + 1);
            int d = 0, end = i + 1;
            for (; end < t.Count; end++)
            {
                if (t[end] == "(") d++;
                else if (t[end] == ")") { if (d-- == 0) break; }
                else if (d == 0 && (t[end] == ";" || Is(t[end], "union") || Is(t[end], "except") || Is(t[end], "intersect"))) break;
            }
            int p = Pv(t, i);
            bool wrap = end < t.Count && t[end] != ")" && t[end] != ";" || p >= 0 && (Is(t[p], "union") || Is(t[p], "all") || Is(t[p], "except") || Is(t[p], "intersect"));
            t.Insert(end, " LIMIT " + n + " ");
            if (wrap) { t.Insert(end + 1, ") "); t.Insert(i, "SELECT * FROM ("); i++; }
        }
    }

    static readonly Regex DateLit = new(@"^\s*(\d{4}[-/]\d{1,2}[-/]\d{1,2}([ T]\d{1,2}:\d{1,2}(:\d{1,2}(\.\d+)?)?)?|\d{1,2}/\d{1,2}/\d{4}( \d{1,2}:\d{1,2}(:\d{1,2})?( ?[AP]M)?)?)\s*$", RegexOptions.IgnoreCase);
    static readonly HashSet<string> Cmp = new() { "=", "<", ">", "<=", ">=", "<>", "!=" };

    // A date literal compared with (or assigned to) a datetime column is rewritten in the stored ISO form.
    void Dates(List<string> t)
    {
        for (int i = 0; i < t.Count; i++)
        {
            if (t[i][0] != '\'' || !DateLit.IsMatch(Un(t[i])) || ParseDt(Un(t[i])) is not DateTime d) continue;
            int p = Pv(t, i), n = Nx(t, i), q = p >= 0 ? Pv(t, p) : -1, b = q >= 0 ? Pv(t, q) : -1;
            if (p >= 0 && Cmp.Contains(t[p]) && DtCol(t, q) || n >= 0 && Cmp.Contains(t[n]) && DtCol(t, Nx(t, n))
                || p >= 0 && Is(t[p], "between") && DtCol(t, q)
                || p >= 0 && Is(t[p], "and") && q >= 0 && t[q][0] == '\'' && b >= 0 && Is(t[b], "between") && DtCol(t, Pv(t, b)))
                t[i] = Lit(Iso(d));
        }
    }

    bool DtCol(List<string> t, int i) => i >= 0 && Col.Of("", TypeOf(Un(t[i]))).K == 'T';

    // The declared type of a column, looked up first in the tables the statement names.
    string TypeOf(string col)
    {
        foreach (var tb in scope) if (types.TryGetValue(tb + "." + col, out var t)) return t;
        return colTypes.TryGetValue(col, out var c) ? c : null;
    }

    // The select-list items of a statement starting with SELECT (null when it has a '*').
    static List<string> Items(List<string> t)
    {
        int i = Nx(t, -1);
        if (i < 0 || !Is(t[i], "select")) return null;
        var items = new List<string>();
        var sb = new StringBuilder();
        int d = 0;
        for (i++; i < t.Count; i++)
        {
            string x = t[i];
            if (x == "(") d++; else if (x == ")") d--;
            if (d == 0 && (x == "," || Is(x, "from") || Is(x, "where") || Is(x, "group") || Is(x, "order") || Is(x, "union") || Is(x, "having") || x.Trim().StartsWith("LIMIT")))
            {
                items.Add(sb.ToString().Trim()); sb.Clear();
                if (x != ",") break;
                continue;
            }
            sb.Append(x);
        }
        if (sb.Length > 0) items.Add(sb.ToString().Trim());
        if (items.Count > 0) items[0] = Regex.Replace(items[0], @"^(distinct|all)\s+", "", RegexOptions.IgnoreCase);
        return items.Any(s => s == "*" || s.EndsWith(".*")) ? null : items;
    }

    static int IntoIndex(List<string> t)
    {
        int d = 0;
        for (int i = 0; i < t.Count; i++)
        {
            if (t[i] == "(") d++; else if (t[i] == ")") d--;
            else if (d == 0 && Is(t[i], "from")) return -1;
            else if (d == 0 && Is(t[i], "into")) return i;
        }
        return -1;
    }

    static bool Is(string x, string w) => string.Equals(x, w, StringComparison.OrdinalIgnoreCase);
    static int Nx(List<string> t, int i) { for (i++; i < t.Count; i++) if (t[i] != " ") return i; return -1; }
    static int Pv(List<string> t, int i) { for (i--; i >= 0; i--) if (t[i] != " ") return i; return -1; }
    static int Match(List<string> t, int i) { for (int d = 0; i < t.Count; i++) if (t[i] == "(") d++; else if (t[i] == ")" && --d == 0) return i; return t.Count - 1; }
    static string Qi(string n) => "\"" + n.Replace("\"", "\"\"") + "\"";
    static string Lit(string s) => "'" + s.Replace("'", "''") + "'";

    static string Un(string x) => x.Length >= 2 && x[0] is '"' or '\'' or '[' ? x[1..^1].Replace(x[0] == '[' ? "]]" : x[..1] + x[..1], x[0] == '[' ? "]" : x[..1]) : x;

    static List<List<string>> SplitComma(List<string> t, int from, int to)
    {
        var res = new List<List<string>> { new() };
        for (int i = from, d = 0; i < to && i < t.Count; i++)
        {
            if (t[i] == "(") d++; else if (t[i] == ")") d--;
            if (d == 0 && t[i] == ",") res.Add(new()); else if (t[i] != " ") res[^1].Add(t[i]);
        }
        return res;
    }
}

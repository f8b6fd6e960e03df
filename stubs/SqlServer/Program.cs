// Stand-in for SQL Server: a small TDS server on 127.0.0.1 that hands the work to SQLite.
// Start:  mono SqlServer.exe [--port 1433] --db <file.sqlite> [--database MyMusic] [--user sa] [--password <p>] [--schema <MyMusic.sql>]
// It serves one database under one user and password. When --db does not exist yet it is created
// by running the --schema script (T-SQL, batches split by GO lines). Prints "listening on ..." when ready.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            var opt = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            { { "port", "1433" }, { "database", "MyMusic" }, { "user", "sa" }, { "password", "" } };
            for (int i = 0; i + 1 < args.Length; i += 2) opt[args[i].TrimStart('-')] = args[i + 1];
            if (!opt.ContainsKey("db")) { Console.Error.WriteLine("usage: SqlServer.exe --port N --db FILE --database NAME --user U --password P --schema FILE"); return 2; }
            var engine = new Engine { DbPath = Path.GetFullPath(opt["db"]), DatabaseName = opt["database"], User = opt["user"], Password = opt["password"] };
            bool fresh = !File.Exists(engine.DbPath);
            engine.Open();
            if (fresh && opt.ContainsKey("schema"))
            {
                try
                {
                    foreach (var batch in Regex.Split(File.ReadAllText(opt["schema"]), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                        if (batch.Trim().Length > 0) engine.Exec(null, batch, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), new TokenWriter(), 0xFD);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("schema: " + e.Message);
                    engine.Close();
                    File.Delete(engine.DbPath);
                    return 1;
                }
            }
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(opt["port"]));
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + opt["port"]);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                new Thread(() => new TdsSession(client, engine).Run()) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>An error reported to the client as a SQL Server ERROR token.</summary>
    class TdsError : Exception
    {
        public int Number;
        public TdsError(int number, string message) : base(message) { Number = number; }
    }

    /// <summary>Runs translated T-SQL on one SQLite connection, one request at a time.</summary>
    class Engine
    {
        public string DbPath, DatabaseName, User, Password;
        /// <summary>The open client connections (RESTORE needs the database to itself, as on SQL Server).</summary>
        public readonly List<TdsSession> Sessions = new List<TdsSession>();
        SqliteConnection conn;
        /// <summary>
        /// In this stub one lock and one SQLite connection serve every session, so requests run one
        /// at a time. SQL Server gives each session its own connection and runs requests
        /// concurrently.
        /// </summary>
        readonly object sync = new object();
        const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        public void Open()
        {
            conn = new SqliteConnection("Data Source=" + DbPath);
            conn.Open();
            using (var cmd = new SqliteCommand("CREATE TABLE IF NOT EXISTS __procs(name TEXT PRIMARY KEY COLLATE NOCASE, def TEXT)", conn))
                cmd.ExecuteNonQuery();
        }

        public void Close() { conn.Close(); conn.Dispose(); }

        public static string DateText(DateTime d) { return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture); }

        public void Batch(TdsSession s, string sql, TokenWriter w)
        {
            lock (sync)
            {
                try { Exec(s, sql, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), w, 0xFD); w.Done(0xFD, 0, 0, 0); }
                catch (Exception e) { Fail(w, e); w.Done(0xFD, TokenWriter.Err, 0, 0); }
            }
        }

        public void Rpc(TdsSession s, string proc, string sql, Dictionary<string, object> prms, TokenWriter w)
        {
            lock (sync)
            {
                try
                {
                    if (proc == null) Exec(s, sql, prms, w, 0xFF);
                    else CallProc(s, proc, prms, w);
                    // The return status is always 0 in this stub. SQL Server reports the value of
                    // the procedure's RETURN statement.
                    w.ReturnStatus(0);
                    w.Done(0xFE, 0, 0, 0);
                }
                catch (Exception e) { Fail(w, e); w.Done(0xFE, TokenWriter.Err, 0, 0); }
            }
        }

        static void Fail(TokenWriter w, Exception e)
        {
            // Here any error that is neither a TdsError nor one of the messages below gets number
            // 50000, and every error is sent with severity 16. SQL Server reports each error's own
            // number and severity.
            int n = 50000;
            var te = e as TdsError;
            if (te != null) n = te.Number;
            else if (e.Message.Contains("no such table")) n = 208;
            else if (e.Message.Contains("no such column")) n = 207;
            else if (e.Message.Contains("syntax error")) n = 102;
            else if (e.Message.Contains("UNIQUE constraint")) n = 2627;
            else if (e.Message.Contains("NOT NULL constraint")) n = 515;
            string msg = e.Message.Replace("SQLite error\n", "").Replace("\n", " ");
            Console.Error.WriteLine("error " + n + ": " + msg);
            w.Error(n, 16, msg);
        }

        /// <summary>Runs one T-SQL batch; each statement ends with a DONE-type token (doneTok) carrying MORE.</summary>
        public void Exec(TdsSession s, string sql, Dictionary<string, object> prms, TokenWriter w, byte doneTok)
        {
            var text = new SqlText(sql);
            var m = Regex.Match(text.Code, @"^\s*CREATE\s+PROC(?:EDURE)?\s+(\S+)", I);
            if (m.Success)
            {
                // The procedure text is stored without parsing, so syntax errors in its body
                // appear only when it is called. SQL Server rejects them at CREATE time.
                using (var cmd = new SqliteCommand("INSERT OR REPLACE INTO __procs(name, def) VALUES (@n, @p)", conn))
                {
                    cmd.Parameters.AddWithValue("@n", ProcName(m.Groups[1].Value));
                    cmd.Parameters.AddWithValue("@p", sql);
                    cmd.ExecuteNonQuery();
                }
                w.Done(doneTok, TokenWriter.More, 0, 0);
                return;
            }
            foreach (var st in SqlText.Statements(text.Code)) Statement(s, text, st, prms, w, doneTok);
        }

        static string ProcName(string name) { return Regex.Replace(name, @"^.*\.|[\[\]""]", ""); }

        object Value(SqlText text, string token, Dictionary<string, object> prms)
        {
            token = token.Trim();
            object v;
            if (token.StartsWith("@")) return prms.TryGetValue(token, out v) ? v : DBNull.Value;
            return text.LiteralOf(token) ?? token.Trim('[', ']', '"');
        }

        /// <summary>Evaluates a T-SQL expression through SQLite with the variables bound.</summary>
        object Eval(SqlText text, string expr, Dictionary<string, object> prms)
        {
            using (var cmd = Command("SELECT " + text.Restore(text.Translate(expr, n => Lookup(prms, n))), prms))
                return cmd.ExecuteScalar();
        }

        static object Lookup(Dictionary<string, object> prms, string n) { object v; return prms.TryGetValue(n, out v) ? v : null; }

        SqliteCommand Command(string sql, Dictionary<string, object> prms)
        {
            var cmd = new SqliteCommand(sql, conn);
            foreach (var p in prms) cmd.Parameters.AddWithValue(p.Key, p.Value);
            return cmd;
        }

        void Statement(TdsSession s, SqlText text, string st, Dictionary<string, object> prms, TokenWriter w, byte tok)
        {
            Match m;
            if ((m = Regex.Match(st, @"^USE\s+(\S+)$", I)).Success)
            {
                string db = (string)Value(text, m.Groups[1].Value, prms);
                // USE master only renames the session's database here, and statements still run
                // against the one SQLite file. On SQL Server, master is a separate database.
                db = db.Equals("master", StringComparison.OrdinalIgnoreCase) ? "master" : Served(db);
                if (s != null) { w.EnvDatabase(db, s.Database); s.Database = db; }
            }
            else if ((m = Regex.Match(st, @"^(BACKUP|RESTORE)\s+DATABASE\s+(\S+)\s+(?:TO|FROM)\s+DISK\s*=\s*(\S+)", I)).Success)
            {
                Served((string)Value(text, m.Groups[2].Value, prms));
                string path = ((string)Value(text, m.Groups[3].Value, prms)).Replace('\\', '/');
                try
                {
                    // BACKUP copies the SQLite file as it is, so the result is not in SQL Server's
                    // backup format and only this stub can RESTORE it.
                    if (m.Groups[1].Value.ToUpperInvariant() == "BACKUP") File.Copy(DbPath, path, true);
                    else
                    {
                        if (!File.Exists(path)) throw new FileNotFoundException("not found");
                        lock (Sessions)
                            foreach (var o in Sessions)
                                if (o != s && string.Equals(o.Database, DatabaseName, StringComparison.OrdinalIgnoreCase) && !o.Closed)
                                    throw new TdsError(3101, "Exclusive access could not be obtained because the database is in use.");
                        Close();
                        try { File.Copy(path, DbPath, true); }
                        finally { Open(); }
                    }
                }
                catch (IOException e) { throw new TdsError(3201, "Cannot open backup device '" + path + "'. " + e.Message); }
            }
            else if ((m = Regex.Match(st, @"^EXEC(?:UTE)?\s*\((.*)\)$", I)).Success)
            {
                Exec(s, Convert.ToString(Eval(text, m.Groups[1].Value, prms)), new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), w, tok);
                return;
            }
            else if (!Regex.IsMatch(st, @"^SET\b", I))
            {
                Sqlite(text.Restore(text.Translate(st, n => Lookup(prms, n))), prms, w, tok);
                return;
            }
            // Reached after USE, BACKUP and RESTORE, and also for SET statements, which this stub
            // accepts and ignores. SQL Server applies them; SET NOCOUNT ON, for one, drops row
            // counts.
            w.Done(tok, TokenWriter.More, 0, 0);
        }

        /// <summary>The served database's name when db names it, else SQL Server's error 911.</summary>
        string Served(string db)
        {
            if (!db.Equals(DatabaseName, StringComparison.OrdinalIgnoreCase))
                throw new TdsError(911, "Database '" + db + "' does not exist. Make sure that the name is entered correctly.");
            return DatabaseName;
        }

        void CallProc(TdsSession s, string name, Dictionary<string, object> args, TokenWriter w)
        {
            string def;
            using (var cmd = new SqliteCommand("SELECT def FROM __procs WHERE name = @p", conn))
            {
                cmd.Parameters.AddWithValue("@p", ProcName(name));
                def = cmd.ExecuteScalar() as string;
            }
            if (def == null) throw new TdsError(2812, "Could not find stored procedure '" + name + "'.");
            var text = new SqlText(def);
            var m = Regex.Match(text.Code, @"^\s*CREATE\s+PROC(?:EDURE)?\s+\S+?\s*\(?(.*?)\)?\s+AS\s+(?:BEGIN\b(.*)\bEND\s*|(.*))$", I);
            var vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (Match p in Regex.Matches(m.Groups[1].Value, @"(@\w+)\s+\w+(?:\s*\([^)]*\))?(?:\s*=\s*([^,\s]+))?"))
            {
                object v;
                vars[p.Groups[1].Value] = args.TryGetValue(p.Groups[1].Value, out v) ? v : p.Groups[2].Success ? Value(text, p.Groups[2].Value, vars) : DBNull.Value;
            }
            string body = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value;
            foreach (var st in SqlText.Statements(body)) Statement(s, text, st, vars, w, 0xFF);
        }

        void Sqlite(string sql, Dictionary<string, object> prms, TokenWriter w, byte tok)
        {
            using (var cmd = Command(sql, prms))
            using (var r = cmd.ExecuteReader())
            {
                if (r.FieldCount > 0)
                {
                    int rows = Result(r, w);
                    w.Done(tok, TokenWriter.More | TokenWriter.Count, 0xC1, rows);
                    return;
                }
                string verb = Regex.Match(sql, @"^\s*(\w+)").Groups[1].Value.ToUpperInvariant();
                int cur = verb == "INSERT" ? 0xC3 : verb == "DELETE" ? 0xC4 : verb == "UPDATE" ? 0xC5 : 0;
                w.Done(tok, TokenWriter.More | (cur != 0 ? TokenWriter.Count : 0), cur, cur != 0 ? r.RecordsAffected : 0);
            }
        }

        /// <summary>Writes COLMETADATA and the ROWs; types come from the declared column types, else from the values.</summary>
        static int Result(SqliteDataReader r, TokenWriter w)
        {
            int n = r.FieldCount;
            var rows = new List<object[]>();
            while (r.Read())
            {
                var row = new object[n];
                for (int i = 0; i < n; i++)
                {
                    try { row[i] = r.GetValue(i); }
                    catch (FormatException) { row[i] = r.GetString(i); }
                }
                rows.Add(row);
            }
            var types = new char[n];
            for (int i = 0; i < n; i++)
            {
                string decl = (r.GetDataTypeName(i) ?? "").ToLowerInvariant();
                // Declared types are reduced to int, bigint, bit, datetime, float and nvarchar.
                // Decimal and money columns therefore arrive as float, and char or varchar columns
                // as nvarchar, whereas SQL Server sends each column's own type.
                char t = decl.Contains("bigint") ? 'l' : decl.Contains("int") ? 'i' : decl == "bit" ? 'b'
                    : decl.Contains("date") || decl.Contains("time") ? 'd'
                    : Regex.IsMatch(decl, "float|real|double|decimal|numeric|money") ? 'f'
                    : decl.Contains("text") ? 'S' : decl.Contains("char") ? 's' : '?';
                if (t == '?')
                {
                    t = 's';
                    foreach (var row in rows)
                    {
                        var v = row[i];
                        if (v is DBNull) continue;
                        t = v is long || v is int ? 'l' : v is double ? 'f' : v is bool ? 'b' : v is DateTime ? 'd' : 's';
                        break;
                    }
                }
                if (t == 's')
                    foreach (var row in rows)
                        if (row[i] is string && ((string)row[i]).Length > 4000) t = 'S';
                types[i] = t;
            }
            w.B(0x81); w.U16(n);
            for (int i = 0; i < n; i++)
            {
                w.I32(0); w.U16(0x0009);
                switch (types[i])
                {
                    case 'i': w.B(0x26); w.B(4); break;
                    case 'l': w.B(0x26); w.B(8); break;
                    case 'b': w.B(0x68); w.B(1); break;
                    case 'd': w.B(0x6F); w.B(8); break;
                    case 'f': w.B(0x6D); w.B(8); break;
                    default: w.B(0xE7); w.U16(types[i] == 'S' ? 0xFFFF : 8000); w.Bytes(TokenWriter.Collation); break;
                }
                w.BVarChar(r.GetName(i));
            }
            foreach (var row in rows)
            {
                w.B(0xD1);
                for (int i = 0; i < n; i++) WriteValue(w, types[i], row[i]);
            }
            return rows.Count;
        }

        static void WriteValue(TokenWriter w, char t, object v)
        {
            bool isNull = v == null || v is DBNull;
            var inv = CultureInfo.InvariantCulture;
            if (t == 'S')
            {
                if (isNull) { w.Bytes(BitConverter.GetBytes(ulong.MaxValue)); return; }
                byte[] data = System.Text.Encoding.Unicode.GetBytes(Text(v));
                w.Bytes(BitConverter.GetBytes((ulong)data.Length));
                if (data.Length > 0) { w.I32(data.Length); w.Bytes(data); }
                w.I32(0);
                return;
            }
            if (t == 's')
            {
                if (isNull) { w.U16(0xFFFF); return; }
                byte[] data = System.Text.Encoding.Unicode.GetBytes(Text(v));
                w.U16(data.Length); w.Bytes(data);
                return;
            }
            if (isNull) { w.B(0); return; }
            switch (t)
            {
                case 'i': w.B(4); w.I32(Convert.ToInt32(v, inv)); break;
                case 'l': w.B(8); w.Bytes(BitConverter.GetBytes(Convert.ToInt64(v, inv))); break;
                case 'b': w.B(1); w.B((byte)(v is string ? (bool.Parse((string)v) ? 1 : 0) : Convert.ToInt64(v, inv) != 0 ? 1 : 0)); break;
                case 'f': w.B(8); w.Bytes(BitConverter.GetBytes(Convert.ToDouble(v, inv))); break;
                case 'd': TdsSession.WriteDate(w, v is DateTime ? (DateTime)v : DateTime.Parse(Convert.ToString(v, inv), inv)); break;
            }
        }

        static string Text(object v)
        {
            if (v is DateTime) return DateText((DateTime)v);
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }
    }
}

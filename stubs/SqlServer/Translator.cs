// Stand-in for SQL Server: turns the T-SQL that MyMusic sends into SQLite SQL (regex level, no parser).
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer
{
    /// <summary>A T-SQL text with its string literals taken out (placeholders \u0001n\u0002) and comments dropped.</summary>
    class SqlText
    {
        /// <summary>
        /// Rewrites T-SQL into SQLite SQL by text substitution. The constructor moves string
        /// literals into numbered placeholders and drops comments. Statements splits the code on
        /// semicolons, Translate rewrites one statement, and Restore puts the literals back,
        /// quoted.
        /// </summary>
        public string Code;
        public List<string> Literals = new List<string>();
        const RegexOptions I = RegexOptions.IgnoreCase;

        public SqlText(string sql)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\'' && (i == 0 || !IsWord(sql[i - 1]))))
                {
                    if (c != '\'') i++;
                    var lit = new StringBuilder();
                    for (i++; i < sql.Length; i++)
                    {
                        if (sql[i] == '\'') { if (i + 1 < sql.Length && sql[i + 1] == '\'') { lit.Append('\''); i++; } else break; }
                        else lit.Append(sql[i]);
                    }
                    sb.Append('\u0001').Append(Literals.Count).Append('\u0002');
                    Literals.Add(lit.ToString());
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    sb.Append('\n');
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int e = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = e < 0 ? sql.Length : e + 1;
                    sb.Append(' ');
                }
                else sb.Append(c);
            }
            Code = sb.ToString();
        }

        public static bool IsWord(char c) { return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#'; }

        /// <summary>The literal a placeholder token stands for, or null.</summary>
        public string LiteralOf(string token)
        {
            var m = Regex.Match(token.Trim(), "^\u0001(\\d+)\u0002$");
            return m.Success ? Literals[int.Parse(m.Groups[1].Value)] : null;
        }

        /// <summary>Puts the literals back, SQL-quoted.</summary>
        public string Restore(string code)
        {
            return Regex.Replace(code, "\u0001(\\d+)\u0002", m => "'" + Literals[int.Parse(m.Groups[1].Value)].Replace("'", "''") + "'");
        }

        /// <summary>Splits code on ';' (literals are already out of the way).</summary>
        public static List<string> Statements(string code)
        {
            var list = new List<string>();
            foreach (var s in code.Split(';'))
                if (s.Trim().Length > 0) list.Add(s.Trim());
            return list;
        }

        /// <summary>Translates one statement (in placeholder form) to SQLite.</summary>
        public string Translate(string st, Func<string, object> param)
        {
            st = Regex.Replace(st, @"\[([^\]]*)\]", "\"$1\"");
            st = Regex.Replace(st, @"@@IDENTITY", "last_insert_rowid()", I);
            st = Regex.Replace(st, @"\bGETDATE\s*\(\s*\)", "(strftime('%Y-%m-%d %H:%M:%f','now','localtime'))", I);
            st = Regex.Replace(st, @"^\s*DELETE\s+(?!FROM\b)", "DELETE FROM ", I);
            st = Regex.Replace(st, @"\bOFFSET\s+(.+?)\s+ROWS?\s+FETCH\s+(?:NEXT|FIRST)\s+(.+?)\s+ROWS?\s+ONLY", "LIMIT $2 OFFSET $1", I | RegexOptions.Singleline);
            st = Top(st);
            st = Concat(st, param);
            if (Regex.IsMatch(st, @"^\s*CREATE\s+TABLE", I)) st = CreateTable(st);
            return st;
        }

        /// <summary>SELECT TOP n ... becomes ... LIMIT n at the end of the select's own parenthesis level.</summary>
        static string Top(string st)
        {
            var re = new Regex(@"\bSELECT\s+TOP\s+([\w@]+)\s+", I);
            for (Match m = re.Match(st); m.Success; m = re.Match(st))
            {
                string n = m.Groups[1].Value;
                int depth = 0, end = m.Index + m.Length;
                for (; end < st.Length; end++)
                {
                    if (st[end] == '(') depth++;
                    else if (st[end] == ')' && --depth < 0) break;
                }
                st = st.Substring(0, end) + " LIMIT " + n + st.Substring(end);
                st = st.Substring(0, m.Index) + "SELECT " + st.Substring(m.Index + m.Length);
            }
            return st;
        }

        /// <summary>'+' next to a string literal or a string-valued parameter becomes '||'.</summary>
        static string Concat(string st, Func<string, object> param)
        {
            var sb = new StringBuilder(st);
            for (int i = sb.Length - 1; i >= 0; i--)
            {
                if (sb[i] != '+') continue;
                int l = i - 1; while (l >= 0 && char.IsWhiteSpace(sb[l])) l--;
                int r = i + 1; while (r < sb.Length && char.IsWhiteSpace(sb[r])) r++;
                // The '+' becomes '||' only next to a literal or a string parameter, so two string
                // columns joined with '+' are still added as numbers by SQLite. SQL Server would
                // concatenate them.
                bool isString = (l >= 0 && sb[l] == '\u0002') || (r < sb.Length && sb[r] == '\u0001');
                if (!isString && l >= 0 && IsWord(sb[l]))
                {
                    int s = l; while (s > 0 && IsWord(sb[s - 1])) s--;
                    isString = sb[s] == '@' && param(sb.ToString(s, l - s + 1)) is string;
                }
                if (!isString && r < sb.Length && sb[r] == '@')
                {
                    int e = r; while (e < sb.Length && IsWord(sb[e])) e++;
                    isString = param(sb.ToString(r, e - r)) is string;
                }
                if (isString) { sb.Remove(i, 1); sb.Insert(i, "||"); }
            }
            return sb.ToString();
        }

        static string CreateTable(string st)
        {
            st = Regex.Replace(st, @"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", I);
            return Regex.Replace(st, @"\b(n?varchar|n?char|n?text)\b(\s*\(\s*\d+\s*\))?", "$0 COLLATE NOCASE", I);
        }
    }
}

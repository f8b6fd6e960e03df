// Stand-in for NVelocity's NVelocity.Template: parses and merges the Velocity syntax this project's
// templates use: $ref, $!ref, ${ref}, properties and method calls with arguments, #set, #if/#else,
// #foreach (with $velocityCount), #end; in expressions 'strings', "strings", integers, && == != > < + -.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using NVelocity.Context;

namespace NVelocity
{
    public class Template
    {
        private readonly List<Node> nodes;

        internal Template(string text)
        {
            nodes = new Parser(text).ParseAll();
        }

        public void Merge(IContext context, TextWriter writer)
        {
            Node.RenderAll(nodes, context, writer);
        }
    }

    #region 语法树
    internal abstract class Node
    {
        public abstract void Render(IContext ctx, TextWriter w);

        public static void RenderAll(List<Node> nodes, IContext ctx, TextWriter w)
        {
            foreach (Node n in nodes) n.Render(ctx, w);
        }
    }

    internal class TextNode : Node
    {
        public string Text;
        public override void Render(IContext ctx, TextWriter w) { w.Write(Text); }
    }

    internal class RefNode : Node
    {
        public RefExpr Ref;
        public override void Render(IContext ctx, TextWriter w)
        {
            object v = Ref.Eval(ctx);
            if (v != null) w.Write(Convert.ToString(v));
            else if (!Ref.Silent) w.Write(Ref.Raw);
        }
    }

    internal class SetNode : Node
    {
        public string Name;
        public Expr Value;
        public override void Render(IContext ctx, TextWriter w) { ctx.Put(Name, Value.Eval(ctx)); }
    }

    internal class IfNode : Node
    {
        public Expr Condition;
        public List<Node> Body, Else;
        public override void Render(IContext ctx, TextWriter w)
        {
            if (Ops.Truth(Condition.Eval(ctx))) RenderAll(Body, ctx, w);
            else if (Else != null) RenderAll(Else, ctx, w);
        }
    }

    internal class ForeachNode : Node
    {
        public string Name;
        public Expr List;
        public List<Node> Body;
        public override void Render(IContext ctx, TextWriter w)
        {
            object v = List.Eval(ctx);
            IEnumerable items = v as IEnumerable;
            if (items == null || v is string) return;
            object oldItem = ctx.Get(Name), oldCount = ctx.Get("velocityCount");
            int count = 0;
            foreach (object item in items)
            {
                ctx.Put(Name, item);
                ctx.Put("velocityCount", ++count);
                RenderAll(Body, ctx, w);
            }
            Restore(ctx, Name, oldItem);
            Restore(ctx, "velocityCount", oldCount);
        }

        private static void Restore(IContext ctx, string name, object old)
        {
            if (old == null) ctx.Remove(name);
            else ctx.Put(name, old);
        }
    }

    internal abstract class Expr
    {
        public abstract object Eval(IContext ctx);
    }

    internal class Literal : Expr
    {
        public object Value;
        public override object Eval(IContext ctx) { return Value; }
    }

    /// <summary>
    /// && == != > < + -; 比较与加减只对整数有效,否则为 false 或 null
    /// </summary>
    internal class Binary : Expr
    {
        public string Op;
        public Expr Left, Right;
        public override object Eval(IContext ctx)
        {
            object a = Left.Eval(ctx);
            if (Op == "&&") return Ops.Truth(a) && Ops.Truth(Right.Eval(ctx));
            object b = Right.Eval(ctx);
            if (Op == "==" || Op == "!=") return Ops.Equal(a, b) == (Op == "==");
            if (!Ops.IsNum(a) || !Ops.IsNum(b)) return Op == ">" || Op == "<" ? (object)false : null;
            long x = Convert.ToInt64(a), y = Convert.ToInt64(b);
            switch (Op)
            {
                case ">": return x > y;
                case "<": return x < y;
                case "+": return (int)(x + y);
                default: return (int)(x - y);
            }
        }
    }

    internal class Step
    {
        public string Name;
        public List<Expr> Args;   // null: 属性
    }

    internal class RefExpr : Expr
    {
        public string Root, Raw;
        public bool Silent;
        public List<Step> Steps = new List<Step>();

        public override object Eval(IContext ctx)
        {
            object v = ctx.Get(Root);
            foreach (Step s in Steps)
            {
                if (v == null) return null;
                if (s.Args == null) v = Ops.GetProperty(v, s.Name);
                else v = Ops.Call(v, s.Name, s.Args.ConvertAll(a => a.Eval(ctx)).ToArray());
            }
            return v;
        }
    }
    #endregion

    #region 运算与反射
    internal static class Ops
    {
        public static bool Truth(object v)
        {
            return v is bool ? (bool)v : v != null;
        }

        public static bool IsNum(object v)
        {
            return v is int || v is long || v is short || v is byte;
        }

        public static bool Equal(object a, object b)
        {
            if (a == null || b == null) return a == b;
            if (IsNum(a) && IsNum(b)) return Convert.ToInt64(a) == Convert.ToInt64(b);
            return a.GetType() == b.GetType() ? a.Equals(b) : Convert.ToString(a) == Convert.ToString(b);
        }

        /// <summary>
        /// $obj.Name: 公共实例属性(不分大小写)
        /// </summary>
        public static object GetProperty(object o, string name)
        {
            foreach (PropertyInfo p in o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) && p.GetIndexParameters().Length == 0)
                    return p.GetValue(o, null);
            }
            return null;
        }

        /// <summary>
        /// $obj.Method(args): 按名称与参数个数选重载,先找类型相符的,再找参数可转换的
        /// </summary>
        public static object Call(object o, string name, object[] args)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (MethodInfo m in o.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
                {
                    if (!string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != args.Length) continue;
                    object[] conv = new object[args.Length];
                    bool ok = true;
                    for (int i = 0; i < ps.Length && ok; i++)
                        ok = !ps[i].ParameterType.IsByRef && Fit(args[i], ps[i].ParameterType, pass == 1, out conv[i]);
                    if (!ok) continue;
                    try
                    {
                        return m.Invoke(o, conv);
                    }
                    catch (TargetInvocationException ex)
                    {
                        throw ex.InnerException;
                    }
                }
            }
            return null;
        }

        private static bool Fit(object a, Type pt, bool convert, out object r)
        {
            Type u = Nullable.GetUnderlyingType(pt) ?? pt;
            r = a;
            if (a == null) return !pt.IsValueType || u != pt;
            if (u.IsInstanceOfType(a)) return true;
            if (!convert || !(a is IConvertible) || !(u.IsPrimitive || u == typeof(string) || u == typeof(decimal))) return false;
            try
            {
                r = Convert.ChangeType(a, u, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception) { return false; }
        }
    }
    #endregion

    #region 解析
    internal class Parser
    {
        private readonly string s;
        private int p;

        public Parser(string text)
        {
            s = text;
        }

        public List<Node> ParseAll()
        {
            string stop;
            List<Node> list = ParseBlock(out stop);
            if (stop != null) throw Error("#" + stop + " without #if or #foreach");
            return list;
        }

        private Exception Error(string message)
        {
            int line = s.Substring(0, Math.Min(p, s.Length)).Split('\n').Length;
            // This stub throws a plain Exception, whereas NVelocity reports template syntax errors
            // as ParseErrorException.
            return new Exception("Template error at line " + line + ": " + message);
        }

        private static bool IdStart(char c) { return char.IsLetter(c) || c == '_'; }
        private static bool IdChar(char c) { return char.IsLetterOrDigit(c) || c == '_'; }

        private string Ident()
        {
            int start = p;
            while (p < s.Length && IdChar(s[p])) p++;
            return s.Substring(start, p - start);
        }

        private void Ws()
        {
            while (p < s.Length && char.IsWhiteSpace(s[p])) p++;
        }

        private bool Next(string t)
        {
            Ws();
            if (string.CompareOrdinal(s, p, t, 0, t.Length) != 0) return false;
            p += t.Length;
            return true;
        }

        private void Expect(string t)
        {
            if (!Next(t)) throw Error("'" + t + "' expected");
        }

        /// <summary>
        /// 读到 #end、#else 或文本结尾; stop 告知是哪一个(结尾为 null)
        /// </summary>
        private List<Node> ParseBlock(out string stop)
        {
            List<Node> list = new List<Node>();
            StringBuilder text = new StringBuilder();
            stop = null;
            while (p < s.Length)
            {
                if (s[p] == '#')
                {
                    int d = p;
                    string word = Directive();
                    if (word != null)
                    {
                        string name = null;
                        Expr header = null;
                        if (word == "if" || word == "foreach" || word == "set")
                        {
                            Expect("(");
                            if (word != "if")
                            {
                                Expect("$");
                                name = Ident();
                                if (name.Length == 0) throw Error("variable name expected");
                                Expect(word == "set" ? "=" : "in");
                            }
                            header = ParseExpr();
                            Expect(")");
                        }
                        // 独占一行的指令不输出该行的空白与换行
                        if (OwnLine(d))
                            while (text.Length > 0 && (text[text.Length - 1] == ' ' || text[text.Length - 1] == '\t')) text.Length--;
                        Flush(list, text);
                        if (word == "end" || word == "else")
                        {
                            stop = word;
                            return list;
                        }
                        list.Add(word == "set" ? new SetNode { Name = name, Value = header } : ParseBody(word, name, header));
                        continue;
                    }
                }
                if (s[p] == '$')
                {
                    RefExpr r = TryRef();
                    if (r != null)
                    {
                        Flush(list, text);
                        list.Add(new RefNode { Ref = r });
                        continue;
                    }
                }
                text.Append(s[p++]);
            }
            Flush(list, text);
            return list;
        }

        private static void Flush(List<Node> list, StringBuilder text)
        {
            if (text.Length == 0) return;
            list.Add(new TextNode { Text = text.ToString() });
            text.Length = 0;
        }

        /// <summary>
        /// #name; 不是指令时返回 null 并不移动位置
        /// </summary>
        private string Directive()
        {
            int start = p++;
            string word = Ident();
            // Only these five words are directives here. #elseif, #macro, #parse, #include and ##
            // or #* comments, which Velocity handles, are written out as plain text by this stub.
            switch (word)
            {
                case "set": case "if": case "else": case "end": case "foreach":
                    return word;
            }
            p = start;
            return null;
        }

        /// <summary>
        /// 从 d 起的指令独占一行时跳过该行余下的空白与换行
        /// </summary>
        private bool OwnLine(int d)
        {
            while (d > 0 && (s[d - 1] == ' ' || s[d - 1] == '\t')) d--;
            int e = p;
            while (e < s.Length && (s[e] == ' ' || s[e] == '\t' || s[e] == '\r')) e++;
            if ((d > 0 && s[d - 1] != '\n') || (e < s.Length && s[e] != '\n')) return false;
            p = e < s.Length ? e + 1 : e;
            return true;
        }

        /// <summary>
        /// #if 或 #foreach 的内容(与 #else 之后的部分),到 #end 为止
        /// </summary>
        private Node ParseBody(string word, string name, Expr header)
        {
            string stop;
            List<Node> body = ParseBlock(out stop);
            Node n;
            if (word == "foreach") n = new ForeachNode { Name = name, List = header, Body = body };
            else
            {
                IfNode f = new IfNode { Condition = header, Body = body };
                if (stop == "else") f.Else = ParseBlock(out stop);
                n = f;
            }
            if (stop != "end") throw Error("#end expected");
            return n;
        }

        /// <summary>
        /// $a.b.c(x, y), $!a, ${a.b}; 不成引用时返回 null 并不移动位置
        /// </summary>
        private RefExpr TryRef()
        {
            int start = p++;
            RefExpr r = new RefExpr();
            if (p < s.Length && s[p] == '!') { r.Silent = true; p++; }
            bool braced = p < s.Length && s[p] == '{';
            if (braced) p++;
            if (!(p < s.Length && IdStart(s[p]))) { p = start; return null; }
            r.Root = Ident();
            while (p + 1 < s.Length && s[p] == '.' && IdStart(s[p + 1]))
            {
                p++;
                Step step = new Step { Name = Ident() };
                if (p < s.Length && s[p] == '(')
                {
                    p++;
                    step.Args = new List<Expr>();
                    if (!Next(")"))
                    {
                        do step.Args.Add(ParseExpr()); while (Next(","));
                        Expect(")");
                    }
                }
                r.Steps.Add(step);
            }
            if (braced)
            {
                if (!(p < s.Length && s[p] == '}')) { p = start; return null; }
                p++;
            }
            r.Raw = s.Substring(start, p - start);
            return r;
        }

        /// <summary>
        /// Velocity also has ||, !, &gt;=, &lt;=, *, / and %. None of them parse in this stub's
        /// expressions, and each leads to a template error.
        /// </summary>
        private static readonly string[][] Levels = { new[] { "&&" }, new[] { "==", "!=", ">", "<" }, new[] { "+", "-" } };

        /// <summary>
        /// 左结合的二元运算; Levels 中越靠后的结合越紧
        /// </summary>
        private Expr ParseExpr(int level = 0)
        {
            if (level == Levels.Length) return ParsePrimary();
            Expr l = ParseExpr(level + 1);
            string op;
            while ((op = Array.Find(Levels[level], Next)) != null)
                l = new Binary { Op = op, Left = l, Right = ParseExpr(level + 1) };
            return l;
        }

        private Expr ParsePrimary()
        {
            Ws();
            if (p >= s.Length) throw Error("expression expected");
            char c = s[p];
            if (c == '$')
            {
                RefExpr r = TryRef();
                if (r == null) throw Error("reference expected");
                return r;
            }
            // Both quote kinds give the raw text. Velocity interpolates references inside
            // double-quoted strings, but this stub does not, so "$a" stays as written.
            if (c == '"' || c == '\'')
            {
                int e = s.IndexOf(c, p + 1);
                if (e < 0) throw Error("unterminated string");
                string text = s.Substring(p + 1, e - p - 1);
                p = e + 1;
                return new Literal { Value = text };
            }
            if (char.IsDigit(c))
            {
                int start = p;
                while (p < s.Length && char.IsDigit(s[p])) p++;
                return new Literal { Value = int.Parse(s.Substring(start, p - start), CultureInfo.InvariantCulture) };
            }
            // Velocity also accepts true and false, [list] literals and [1..3] ranges; in this
            // stub each of them ends in this error.
            throw Error("unexpected '" + c + "'");
        }
    }
    #endregion
}

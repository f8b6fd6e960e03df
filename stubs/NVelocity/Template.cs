// Stand-in for NVelocity's NVelocity.Template: parses and merges the Velocity syntax this project's
// templates use: $ref, $!ref, ${ref}, properties and method calls with arguments, #set, #if/#elseif/
// #else, #foreach (with $velocityCount), #end, ## and #* *# comments; in expressions strings,
// numbers, true/false/null, [a..b] ranges, [a, b] lists, ! && || == != > < >= <= + - * / %.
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
        public List<Expr> Conditions = new List<Expr>();
        public List<List<Node>> Bodies = new List<List<Node>>();
        public List<Node> Else;
        public override void Render(IContext ctx, TextWriter w)
        {
            for (int i = 0; i < Conditions.Count; i++)
            {
                if (Ops.Truth(Conditions[i].Eval(ctx)))
                {
                    RenderAll(Bodies[i], ctx, w);
                    return;
                }
            }
            if (Else != null) RenderAll(Else, ctx, w);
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
            if (v is IDictionary) v = ((IDictionary)v).Values;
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
    /// 双引号字符串中的 $ref 在求值时合并
    /// </summary>
    internal class Interpolated : Expr
    {
        public List<Node> Parts;
        public override object Eval(IContext ctx)
        {
            StringWriter sw = new StringWriter();
            Node.RenderAll(Parts, ctx, sw);
            return sw.ToString();
        }
    }

    internal class ListExpr : Expr
    {
        public List<Expr> Items = new List<Expr>();
        public Expr From, To;
        public override object Eval(IContext ctx)
        {
            ArrayList list = new ArrayList();
            if (From != null)
            {
                object a = From.Eval(ctx), b = To.Eval(ctx);
                if (!Ops.IsNum(a) || !Ops.IsNum(b)) return null;
                int i = Convert.ToInt32(a), j = Convert.ToInt32(b), step = i <= j ? 1 : -1;
                for (; i != j + step; i += step) list.Add(i);
            }
            foreach (Expr e in Items) list.Add(e.Eval(ctx));
            return list;
        }
    }

    internal class Unary : Expr
    {
        public Expr Operand;
        public override object Eval(IContext ctx) { return !Ops.Truth(Operand.Eval(ctx)); }
    }

    internal class Binary : Expr
    {
        public string Op;
        public Expr Left, Right;
        public override object Eval(IContext ctx)
        {
            object a = Left.Eval(ctx);
            if (Op == "&&") return Ops.Truth(a) && Ops.Truth(Right.Eval(ctx));
            if (Op == "||") return Ops.Truth(a) || Ops.Truth(Right.Eval(ctx));
            object b = Right.Eval(ctx);
            switch (Op)
            {
                case "==": return Ops.Equal(a, b);
                case "!=": return !Ops.Equal(a, b);
                case ">": return a != null && b != null && Ops.Compare(a, b) > 0;
                case "<": return a != null && b != null && Ops.Compare(a, b) < 0;
                case ">=": return a != null && b != null && Ops.Compare(a, b) >= 0;
                case "<=": return a != null && b != null && Ops.Compare(a, b) <= 0;
                default: return Ops.Arith(Op, a, b);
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
                if (s.Args == null)
                {
                    v = Ops.GetMember(v, s.Name);
                }
                else
                {
                    object[] args = new object[s.Args.Count];
                    for (int i = 0; i < args.Length; i++) args[i] = s.Args[i].Eval(ctx);
                    v = Ops.Call(v, s.Name, args);
                }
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
            return v is int || v is long || v is short || v is byte || v is sbyte || v is uint || v is ulong
                || v is ushort || v is double || v is float || v is decimal;
        }

        private static bool IsIntegral(object v)
        {
            return IsNum(v) && !(v is double || v is float || v is decimal);
        }

        public static bool Equal(object a, object b)
        {
            if (a == null || b == null) return a == null && b == null;
            if (IsNum(a) && IsNum(b)) return Convert.ToDouble(a) == Convert.ToDouble(b);
            if (a.GetType() != b.GetType()) return Convert.ToString(a) == Convert.ToString(b);
            return a.Equals(b);
        }

        public static int Compare(object a, object b)
        {
            if (IsNum(a) && IsNum(b)) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            return string.CompareOrdinal(Convert.ToString(a), Convert.ToString(b));
        }

        public static object Arith(string op, object a, object b)
        {
            if (op == "+" && (a is string || b is string)) return Convert.ToString(a) + Convert.ToString(b);
            if (!IsNum(a) || !IsNum(b)) return null;
            if (IsIntegral(a) && IsIntegral(b))
            {
                long x = Convert.ToInt64(a), y = Convert.ToInt64(b), r;
                if ((op == "/" || op == "%") && y == 0) return null;
                switch (op)
                {
                    case "+": r = x + y; break;
                    case "-": r = x - y; break;
                    case "*": r = x * y; break;
                    case "/": r = x / y; break;
                    default: r = x % y; break;
                }
                return r >= int.MinValue && r <= int.MaxValue ? (object)(int)r : r;
            }
            double d = Convert.ToDouble(a), e = Convert.ToDouble(b);
            switch (op)
            {
                case "+": return d + e;
                case "-": return d - e;
                case "*": return d * e;
                case "/": return d / e;
                default: return d % e;
            }
        }

        /// <summary>
        /// $obj.Name: 属性、字段或 IDictionary 的键(不分大小写)
        /// </summary>
        public static object GetMember(object o, string name)
        {
            Type t = o.GetType();
            foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) && p.GetIndexParameters().Length == 0)
                    return p.GetValue(o, null);
            }
            FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (f != null) return f.GetValue(o);
            IDictionary d = o as IDictionary;
            if (d != null) return d.Contains(name) ? d[name] : null;
            return null;
        }

        /// <summary>
        /// $obj.Method(args): 按名称与参数个数选重载,参数按需转换; get(key) 取 IDictionary/IList 的项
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
            if (name.Equals("get", StringComparison.OrdinalIgnoreCase) && args.Length == 1)
            {
                if (o is IDictionary) return ((IDictionary)o).Contains(args[0]) ? ((IDictionary)o)[args[0]] : null;
                if (o is IList && IsNum(args[0]))
                {
                    int i = Convert.ToInt32(args[0]);
                    return i >= 0 && i < ((IList)o).Count ? ((IList)o)[i] : null;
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
            catch (FormatException) { return false; }
            catch (InvalidCastException) { return false; }
            catch (OverflowException) { return false; }
        }
    }
    #endregion

    #region 解析
    internal class Parser
    {
        private readonly string s;
        private int p;
        private Expr elseIf;   // 刚读到的 #elseif 的条件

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
            int line = 1;
            for (int i = 0; i < p && i < s.Length; i++) if (s[i] == '\n') line++;
            return new Exception("Template error at line " + line + ": " + message);
        }

        private bool At(string t)
        {
            return string.CompareOrdinal(s, p, t, 0, t.Length) == 0;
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

        private void Expect(string t)
        {
            Ws();
            if (!At(t)) throw Error("'" + t + "' expected");
            p += t.Length;
        }

        /// <summary>
        /// 读到 #end、#else、#elseif 或文本结尾; stop 告知是哪一个(结尾为 null)
        /// </summary>
        private List<Node> ParseBlock(out string stop)
        {
            List<Node> list = new List<Node>();
            StringBuilder text = new StringBuilder();
            stop = null;
            while (p < s.Length)
            {
                if (At("##"))
                {
                    int e = s.IndexOf('\n', p);
                    p = e < 0 ? s.Length : e + 1;
                    continue;
                }
                if (At("#*"))
                {
                    int e = s.IndexOf("*#", p + 2, StringComparison.Ordinal);
                    p = e < 0 ? s.Length : e + 2;
                    continue;
                }
                if (s[p] == '#')
                {
                    int d = p;
                    string word = Directive();
                    if (word != null)
                    {
                        string name = null;
                        Expr header = null;
                        if (word == "if" || word == "elseif") header = ParenExpr();
                        else if (word == "foreach" || word == "set")
                        {
                            Expect("(");
                            name = VarName();
                            Expect(word == "set" ? "=" : "in");
                            header = ParseExpr();
                            Expect(")");
                        }
                        // 独占一行的指令不输出该行的空白与换行
                        if (LineStart(d) && EatRestOfLine())
                            while (text.Length > 0 && (text[text.Length - 1] == ' ' || text[text.Length - 1] == '\t')) text.Length--;
                        Flush(list, text);
                        if (word == "end" || word == "else" || word == "elseif")
                        {
                            stop = word;
                            elseIf = header;
                            return list;
                        }
                        if (word == "set") list.Add(new SetNode { Name = name, Value = header });
                        else if (word == "if") list.Add(ParseIf(header));
                        else list.Add(ParseForeach(name, header));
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
        /// #name 或 #{name}; 不是指令时返回 null 并不移动位置
        /// </summary>
        private string Directive()
        {
            int start = p++;
            bool braced = p < s.Length && s[p] == '{';
            if (braced) p++;
            string word = Ident();
            if (braced && !(p < s.Length && s[p++] == '}')) word = "";
            switch (word)
            {
                case "set": case "if": case "elseif": case "else": case "end": case "foreach":
                    return word;
            }
            p = start;
            return null;
        }

        private bool LineStart(int d)
        {
            while (d > 0 && (s[d - 1] == ' ' || s[d - 1] == '\t')) d--;
            return d == 0 || s[d - 1] == '\n';
        }

        private bool EatRestOfLine()
        {
            int e = p;
            while (e < s.Length && (s[e] == ' ' || s[e] == '\t' || s[e] == '\r')) e++;
            if (e < s.Length && s[e] != '\n') return false;
            p = e < s.Length ? e + 1 : e;
            return true;
        }

        private Expr ParenExpr()
        {
            Expect("(");
            Expr e = ParseExpr();
            Expect(")");
            return e;
        }

        private Node ParseIf(Expr cond)
        {
            IfNode n = new IfNode();
            while (true)
            {
                string stop;
                n.Conditions.Add(cond);
                n.Bodies.Add(ParseBlock(out stop));
                if (stop == "elseif")
                {
                    cond = elseIf;
                    continue;
                }
                if (stop == "else") n.Else = ParseBlock(out stop);
                if (stop != "end") throw Error("#end expected");
                return n;
            }
        }

        private string VarName()
        {
            Expect("$");
            string name = Ident();
            if (name.Length == 0) throw Error("variable name expected");
            return name;
        }

        private Node ParseForeach(string name, Expr list)
        {
            string stop;
            ForeachNode n = new ForeachNode { Name = name, List = list, Body = ParseBlock(out stop) };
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
                    Ws();
                    if (p < s.Length && s[p] == ')') p++;
                    else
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

        private bool Next(string t)
        {
            Ws();
            if (!At(t)) return false;
            p += t.Length;
            return true;
        }

        private Expr ParseExpr()
        {
            Expr l = ParseAnd();
            while (Next("||")) l = new Binary { Op = "||", Left = l, Right = ParseAnd() };
            return l;
        }

        private Expr ParseAnd()
        {
            Expr l = ParseCompare();
            while (Next("&&")) l = new Binary { Op = "&&", Left = l, Right = ParseCompare() };
            return l;
        }

        private Expr ParseCompare()
        {
            Expr l = ParseAdd();
            foreach (string op in new string[] { "==", "!=", ">=", "<=", ">", "<" })
            {
                if (Next(op)) return new Binary { Op = op, Left = l, Right = ParseAdd() };
            }
            return l;
        }

        private Expr ParseAdd()
        {
            Expr l = ParseMul();
            while (true)
            {
                if (Next("+")) l = new Binary { Op = "+", Left = l, Right = ParseMul() };
                else if (Next("-")) l = new Binary { Op = "-", Left = l, Right = ParseMul() };
                else return l;
            }
        }

        private Expr ParseMul()
        {
            Expr l = ParseUnary();
            while (true)
            {
                Ws();
                if (p < s.Length && (s[p] == '*' || s[p] == '/' || s[p] == '%'))
                    l = new Binary { Op = s[p++].ToString(), Left = l, Right = ParseUnary() };
                else return l;
            }
        }

        private Expr ParseUnary()
        {
            if (Next("!")) return new Unary { Operand = ParseUnary() };
            if (Next("-")) return new Binary { Op = "-", Left = new Literal { Value = 0 }, Right = ParseUnary() };
            return ParsePrimary();
        }

        private Expr ParsePrimary()
        {
            Ws();
            if (p >= s.Length) throw Error("expression expected");
            char c = s[p];
            if (c == '(') return ParenExpr();
            if (c == '$')
            {
                RefExpr r = TryRef();
                if (r == null) throw Error("reference expected");
                return r;
            }
            if (c == '"' || c == '\'')
            {
                int e = s.IndexOf(c, p + 1);
                if (e < 0) throw Error("unterminated string");
                string text = s.Substring(p + 1, e - p - 1);
                p = e + 1;
                if (c == '"' && (text.IndexOf('$') >= 0 || text.IndexOf('#') >= 0))
                    return new Interpolated { Parts = new Parser(text).ParseAll() };
                return new Literal { Value = text };
            }
            if (char.IsDigit(c))
            {
                int start = p;
                while (p < s.Length && char.IsDigit(s[p])) p++;
                if (p + 1 < s.Length && s[p] == '.' && char.IsDigit(s[p + 1]))
                {
                    p++;
                    while (p < s.Length && char.IsDigit(s[p])) p++;
                    return new Literal { Value = double.Parse(s.Substring(start, p - start), CultureInfo.InvariantCulture) };
                }
                long v = long.Parse(s.Substring(start, p - start), CultureInfo.InvariantCulture);
                return new Literal { Value = v <= int.MaxValue ? (object)(int)v : v };
            }
            if (c == '[')
            {
                p++;
                ListExpr list = new ListExpr();
                if (Next("]")) return list;
                Expr first = ParseExpr();
                if (Next(".."))
                {
                    list.From = first;
                    list.To = ParseExpr();
                }
                else
                {
                    list.Items.Add(first);
                    while (Next(",")) list.Items.Add(ParseExpr());
                }
                Expect("]");
                return list;
            }
            string word = Ident();
            if (word == "true" || word == "false") return new Literal { Value = word == "true" };
            if (word == "null") return new Literal { Value = null };
            throw Error("unexpected '" + c + "'");
        }
    }
    #endregion
}

// Stand-in for the suite's filter criteria language (DevExpress.Data.Filtering): the operator tree the
// grid's filter builds (GridFilter, FilterString/FilterExpression), its text form and parser, and an
// evaluator that decides whether a row fits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DevExpress.Data.Utils;

namespace DevExpress.Data.Filtering {
    public abstract class CriteriaOperator {
        public static CriteriaOperator And(params CriteriaOperator[] operands) => GroupOperator.Combine(GroupOperatorType.And, operands);
        public static CriteriaOperator And(IEnumerable<CriteriaOperator> operands) => GroupOperator.Combine(GroupOperatorType.And, operands);
        public static CriteriaOperator Or(params CriteriaOperator[] operands) => GroupOperator.Combine(GroupOperatorType.Or, operands);
        /// <summary>Text that doesn't parse gives null, which means no filter.</summary>
        public static CriteriaOperator TryParse(string text) {
            if(string.IsNullOrWhiteSpace(text)) return null;
            try { return Parse(text); } catch(FormatException) { return null; }
        }
        /// <summary>
        /// This stub takes only the text, while DevExpress's Parse also takes parameter values that
        /// fill ? placeholders; the stub parser has no reading for ?, so such text throws an
        /// Unexpected '?' error.
        /// </summary>
        public static CriteriaOperator Parse(string text) => string.IsNullOrWhiteSpace(text) ? null : new DevExpress.Data.Filtering.Helpers.CriteriaParser(text).ParseAll();
        /// <summary>
        /// DevExpress's CriteriaOperator has no such member and evaluates criteria through a
        /// separate evaluator; in this stub each node evaluates itself from a callback that returns
        /// a field's value.
        /// </summary>
        public abstract object Evaluate(Func<string, object> getValue);
        public override bool Equals(object obj) => obj is CriteriaOperator c && c.GetType() == GetType() && c.ToString() == ToString();
        public override int GetHashCode() => ToString().GetHashCode();
        internal static string Wrap(CriteriaOperator c) => c is GroupOperator || c is BinaryOperator || c is BetweenOperator || c is UnaryOperator ? "(" + c + ")" : c.ToString();
    }
    public class OperandProperty : CriteriaOperator {
        public OperandProperty(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; }
        public override object Evaluate(Func<string, object> getValue) => getValue(PropertyName);
        public override string ToString() => "[" + PropertyName + "]";
    }
    public class OperandValue : CriteriaOperator {
        public OperandValue(object value) { Value = value; }
        public object Value { get; }
        public override object Evaluate(Func<string, object> getValue) => Value;
        public override string ToString() => Value switch {
            null => "null",
            string s => "'" + s.Replace("'", "''") + "'",
            bool b => b ? "True" : "False",
            DateTime d => "#" + d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "#",
            TimeSpan t => "#" + t.ToString("c", CultureInfo.InvariantCulture) + "#",
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => "'" + Value + "'"
        };
    }
    /// <summary>
    /// This stub has only the six comparisons, while DevExpress's BinaryOperatorType also has
    /// arithmetic, bitwise and Like members such as Plus, Modulo and BitwiseAnd.
    /// </summary>
    public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual }
    public class BinaryOperator : CriteriaOperator {
        static readonly string[] Texts = { "=", "<>", ">", "<", "<=", ">=" };
        public BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type) { LeftOperand = left; RightOperand = right; OperatorType = type; }
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type) : this(new OperandProperty(propertyName), new OperandValue(value), type) { }
        public CriteriaOperator LeftOperand { get; }
        public CriteriaOperator RightOperand { get; }
        public BinaryOperatorType OperatorType { get; }
        public override object Evaluate(Func<string, object> getValue) {
            int? c = CriteriaCompare.Compare(LeftOperand.Evaluate(getValue), RightOperand.Evaluate(getValue));
            return OperatorType switch {
                BinaryOperatorType.Equal => c == 0,
                BinaryOperatorType.NotEqual => c != 0,
                BinaryOperatorType.Greater => c > 0,
                BinaryOperatorType.Less => c < 0,
                BinaryOperatorType.LessOrEqual => c <= 0,
                _ => c >= 0
            };
        }
        public override string ToString() => Wrap(LeftOperand) + " " + Texts[(int)OperatorType] + " " + Wrap(RightOperand);
    }
    public class BetweenOperator : CriteriaOperator {
        public BetweenOperator(CriteriaOperator test, CriteriaOperator begin, CriteriaOperator end) { TestExpression = test; BeginExpression = begin; EndExpression = end; }
        public BetweenOperator(string propertyName, object begin, object end) : this(new OperandProperty(propertyName), new OperandValue(begin), new OperandValue(end)) { }
        public CriteriaOperator TestExpression { get; }
        public CriteriaOperator BeginExpression { get; }
        public CriteriaOperator EndExpression { get; }
        public override object Evaluate(Func<string, object> getValue) {
            object value = TestExpression.Evaluate(getValue);
            return CriteriaCompare.Compare(value, BeginExpression.Evaluate(getValue)) >= 0 && CriteriaCompare.Compare(value, EndExpression.Evaluate(getValue)) <= 0;
        }
        public override string ToString() => Wrap(TestExpression) + " Between(" + BeginExpression + ", " + EndExpression + ")";
    }
    /// <summary>
    /// This stub has only Not and IsNull, while DevExpress's UnaryOperatorType also has Minus, Plus
    /// and BitwiseNot.
    /// </summary>
    public enum UnaryOperatorType { Not, IsNull }
    public class UnaryOperator : CriteriaOperator {
        public UnaryOperator(UnaryOperatorType type, CriteriaOperator operand) { OperatorType = type; Operand = operand; }
        public UnaryOperatorType OperatorType { get; }
        public CriteriaOperator Operand { get; }
        public override object Evaluate(Func<string, object> getValue) {
            object value = Operand.Evaluate(getValue);
            return OperatorType == UnaryOperatorType.IsNull ? value == null : !(value is true);
        }
        public override string ToString() => OperatorType == UnaryOperatorType.Not ? "Not " + Wrap(Operand) : Wrap(Operand) + " Is Null";
    }
    public enum GroupOperatorType { And, Or }
    public class GroupOperator : CriteriaOperator {
        public GroupOperator(GroupOperatorType type, IEnumerable<CriteriaOperator> operands) { OperatorType = type; Operands = operands.ToList(); }
        public GroupOperatorType OperatorType { get; }
        public IList<CriteriaOperator> Operands { get; }
        /// <summary>Null operands are dropped; no operand gives null and one operand is returned as is.</summary>
        public static CriteriaOperator Combine(GroupOperatorType type, IEnumerable<CriteriaOperator> operands) {
            var list = new List<CriteriaOperator>();
            foreach(var op in operands ?? Enumerable.Empty<CriteriaOperator>()) {
                if(op is GroupOperator g && g.OperatorType == type) list.AddRange(g.Operands);
                else if(!ReferenceEquals(op, null)) list.Add(op);
            }
            return list.Count == 0 ? null : list.Count == 1 ? list[0] : new GroupOperator(type, list);
        }
        public override object Evaluate(Func<string, object> getValue) => OperatorType == GroupOperatorType.And
            ? Operands.All(x => x.Evaluate(getValue) is true)
            : Operands.Any(x => x.Evaluate(getValue) is true);
        public override string ToString() => string.Join(OperatorType == GroupOperatorType.And ? " And " : " Or ", Operands.Select(Wrap));
    }
    /// <summary>
    /// This stub knows four functions, and its parser rejects any other name with an Unknown
    /// function error; DevExpress's FunctionOperatorType has many more, such as Iif, Len, Upper and
    /// Substring.
    /// </summary>
    public enum FunctionOperatorType { Contains, StartsWith, EndsWith, ClearMilliseconds }
    public class FunctionOperator : CriteriaOperator {
        public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands) { OperatorType = type; Operands = operands; }
        public FunctionOperator(FunctionOperatorType type, CriteriaOperator operand, object value) : this(type, operand, new OperandValue(value)) { }
        public FunctionOperatorType OperatorType { get; }
        public IList<CriteriaOperator> Operands { get; }
        public override object Evaluate(Func<string, object> getValue) {
            object first = Operands[0].Evaluate(getValue);
            if(OperatorType == FunctionOperatorType.ClearMilliseconds)
                return first is DateTime d ? d.AddTicks(-(d.Ticks % TimeSpan.TicksPerSecond)) : first;
            string text = Convert.ToString(first, CultureInfo.CurrentCulture), part = Convert.ToString(Operands[1].Evaluate(getValue), CultureInfo.CurrentCulture);
            if(text == null || part == null) return false;
            return OperatorType switch {
                FunctionOperatorType.Contains => text.Contains(part, StringComparison.CurrentCultureIgnoreCase),
                FunctionOperatorType.StartsWith => text.StartsWith(part, StringComparison.CurrentCultureIgnoreCase),
                _ => text.EndsWith(part, StringComparison.CurrentCultureIgnoreCase)
            };
        }
        public override string ToString() => OperatorType + "(" + string.Join(", ", Operands) + ")";
    }
}

namespace DevExpress.Data.Utils {
    static class CriteriaCompare {
        /// <summary>Null compares equal only to null; numbers compare by value whatever their type.</summary>
        public static int? Compare(object a, object b) {
            if(a == null || b == null) return a == null && b == null ? 0 : null;
            if(IsNumber(a) && IsNumber(b)) return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
            if(a.GetType() != b.GetType()) {
                try { b = Convert.ChangeType(b, Nullable.GetUnderlyingType(a.GetType()) ?? a.GetType(), CultureInfo.InvariantCulture); } catch { return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase); }
            }
            if(a is string s) return string.Compare(s, (string)b, StringComparison.CurrentCultureIgnoreCase);
            return a is IComparable c ? c.CompareTo(b) : (Equals(a, b) ? 0 : null);
        }
        static bool IsNumber(object v) => v is sbyte or byte or short or ushort or int or uint or long or ulong or float or double or decimal;
    }
}

namespace DevExpress.Data.Filtering.Helpers {
    using DevExpress.Data.Utils;
    /// <summary>Reads the text form written by ToString above.</summary>
    class CriteriaParser {
        readonly string text;
        int pos;
        public CriteriaParser(string text) { this.text = text; }
        public CriteriaOperator ParseAll() {
            var result = ParseOr();
            SkipSpaces();
            if(pos < text.Length) throw new DevExpress.Data.Filtering.Exceptions.CriteriaParserException("Unexpected '" + text.Substring(pos) + "'");
            return result;
        }
        CriteriaOperator ParseOr() {
            var list = new List<CriteriaOperator> { ParseAnd() };
            while(Keyword("Or")) list.Add(ParseAnd());
            return list.Count == 1 ? list[0] : new GroupOperator(GroupOperatorType.Or, list);
        }
        CriteriaOperator ParseAnd() {
            var list = new List<CriteriaOperator> { ParseNot() };
            while(Keyword("And")) list.Add(ParseNot());
            return list.Count == 1 ? list[0] : new GroupOperator(GroupOperatorType.And, list);
        }
        CriteriaOperator ParseNot() => Keyword("Not") ? new UnaryOperator(UnaryOperatorType.Not, ParseNot()) : ParseComparison();
        /// <summary>
        /// In this stub only Between, Is Null and the six comparison signs can follow an operand.
        /// DevExpress's language also reads In lists, Like and arithmetic signs, which this stub
        /// leaves unread, so parsing such text throws.
        /// </summary>
        CriteriaOperator ParseComparison() {
            var left = ParseOperand();
            if(Keyword("Between")) {
                Expect('(');
                var begin = ParseOperand(); Expect(',');
                var end = ParseOperand(); Expect(')');
                return new BetweenOperator(left, begin, end);
            }
            if(Keyword("Is")) { if(!Keyword("Null")) throw new DevExpress.Data.Filtering.Exceptions.CriteriaParserException("Null expected"); return new UnaryOperator(UnaryOperatorType.IsNull, left); }
            SkipSpaces();
            string[] ops = { "<>", "<=", ">=", "=", "<", ">" };
            BinaryOperatorType[] types = { BinaryOperatorType.NotEqual, BinaryOperatorType.LessOrEqual, BinaryOperatorType.GreaterOrEqual, BinaryOperatorType.Equal, BinaryOperatorType.Less, BinaryOperatorType.Greater };
            for(int i = 0; i < ops.Length; i++) {
                if(string.CompareOrdinal(text, pos, ops[i], 0, ops[i].Length) == 0) {
                    pos += ops[i].Length;
                    return new BinaryOperator(left, ParseOperand(), types[i]);
                }
            }
            return left;
        }
        CriteriaOperator ParseOperand() {
            SkipSpaces();
            if(pos >= text.Length) throw new DevExpress.Data.Filtering.Exceptions.CriteriaParserException("Operand expected");
            char c = text[pos];
            if(c == '(') { pos++; var inner = ParseOr(); Expect(')'); return inner; }
            if(c == '[') { int end = text.IndexOf(']', pos); if(end < 0) throw new DevExpress.Data.Filtering.Exceptions.CriteriaParserException("] expected"); var p = new OperandProperty(text.Substring(pos + 1, end - pos - 1)); pos = end + 1; return p; }
            if(c == '\'') {
                var sb = new StringBuilder();
                for(pos++; ; pos++) {
                    if(pos >= text.Length) throw new DevExpress.Data.Filtering.Exceptions.CriteriaParserException("' expected");
                    if(text[pos] == '\'') { if(pos + 1 < text.Length && text[pos + 1] == '\'') { sb.Append('\''); pos++; } else { pos++; break; } } else sb.Append(text[pos]);
                }
                return new OperandValue(sb.ToString());
            }
            if(c == '#') {
                int end = text.IndexOf('#', pos + 1); if(end < 0) throw new DevExpress.Data.Filtering.Exceptions.CriteriaParserException("# expected");
                string s = text.Substring(pos + 1, end - pos - 1); pos = end + 1;
                return new OperandValue(TimeSpan.TryParseExact(s, "c", CultureInfo.InvariantCulture, out var t) && !s.Contains('-') ? t : DateTime.Parse(s, CultureInfo.InvariantCulture));
            }
            int start = pos;
            if(char.IsDigit(c) || c == '-' || c == '.') {
                pos++;
                while(pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
                string n = text.Substring(start, pos - start);
                return new OperandValue(n.Contains('.') ? decimal.Parse(n, CultureInfo.InvariantCulture) : (object)(long.TryParse(n, out long l) && l >= int.MinValue && l <= int.MaxValue ? (int)l : l));
            }
            while(pos < text.Length && char.IsLetter(text[pos])) pos++;
            string word = text.Substring(start, pos - start);
            if(word.Length == 0) throw new DevExpress.Data.Filtering.Exceptions.CriteriaParserException("Unexpected '" + c + "'");
            if(word.Equals("null", StringComparison.OrdinalIgnoreCase)) return new OperandValue(null);
            if(bool.TryParse(word, out bool b)) return new OperandValue(b);
            if(!Enum.TryParse(word, true, out FunctionOperatorType type)) throw new DevExpress.Data.Filtering.Exceptions.CriteriaParserException("Unknown function " + word);
            Expect('(');
            var args = new List<CriteriaOperator> { ParseOperand() };
            while(TryTake(',')) args.Add(ParseOperand());
            Expect(')');
            return new FunctionOperator(type, args.ToArray());
        }
        bool Keyword(string word) {
            SkipSpaces();
            if(pos + word.Length > text.Length || string.Compare(text, pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            if(pos + word.Length < text.Length && char.IsLetter(text[pos + word.Length])) return false;
            pos += word.Length;
            return true;
        }
        bool TryTake(char c) { SkipSpaces(); if(pos < text.Length && text[pos] == c) { pos++; return true; } return false; }
        void Expect(char c) { if(!TryTake(c)) throw new DevExpress.Data.Filtering.Exceptions.CriteriaParserException("'" + c + "' expected"); }
        void SkipSpaces() { while(pos < text.Length && char.IsWhiteSpace(text[pos])) pos++; }
    }
}

namespace DevExpress.Data.Filtering {
    /// <summary>Splits an And-joined filter into one criterion a column; what names no single column stays under a null-named key.</summary>
    public static class CriteriaColumnAffinityResolver {
        public static Dictionary<OperandProperty, CriteriaOperator> SplitByColumnsWithOptionalLegacyFallback(CriteriaOperator criteria) {
            var result = new Dictionary<OperandProperty, CriteriaOperator>(new PropertyComparer());
            IEnumerable<CriteriaOperator> parts = criteria is GroupOperator g && g.OperatorType == GroupOperatorType.And ? g.Operands : new[] { criteria };
            foreach(var part in parts.Where(x => !ReferenceEquals(x, null))) {
                var names = new HashSet<string>();
                Collect(part, names);
                var key = new OperandProperty(names.Count == 1 ? names.First() : null);
                result[key] = result.TryGetValue(key, out var existing) ? CriteriaOperator.And(existing, part) : part;
            }
            return result;
        }
        static void Collect(CriteriaOperator op, HashSet<string> names) {
            switch(op) {
                case OperandProperty p: names.Add(p.PropertyName); break;
                case BinaryOperator b: Collect(b.LeftOperand, names); Collect(b.RightOperand, names); break;
                case BetweenOperator b: Collect(b.TestExpression, names); Collect(b.BeginExpression, names); Collect(b.EndExpression, names); break;
                case UnaryOperator u: Collect(u.Operand, names); break;
                case GroupOperator g: foreach(var o in g.Operands) Collect(o, names); break;
                case FunctionOperator f: foreach(var o in f.Operands) Collect(o, names); break;
            }
        }
        class PropertyComparer : IEqualityComparer<OperandProperty> {
            public bool Equals(OperandProperty x, OperandProperty y) => x.PropertyName == y.PropertyName;
            public int GetHashCode(OperandProperty obj) => obj.PropertyName?.GetHashCode() ?? 0;
        }
    }
}

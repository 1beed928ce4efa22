// Stand-in for NCache's client (Alachisoft.NCache.Web): the equality-only object query used by Search/SearchEntries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Alachisoft.NCache.Web.Caching
{
    /// <summary>
    /// A parsed query of the form
    /// <c>SELECT Namespace.Type [WHERE [this.]Prop = value [AND [this.]Prop2 = value]...]</c>
    /// (keywords ignore case). Type matches the cached value's type or a base type, by full or short name.
    /// Prop may be a dotted path (this.Address.City). A value is <c>?</c>, a quoted string ('x' or "x"),
    /// a bare number / word, or null. A <c>?</c> takes its value from the dictionary by the property name
    /// (the path without "this.", ignoring case), else by position (the n-th ? takes the n-th dictionary value).
    /// A dictionary value that is a collection (not a string) matches when the property equals any element.
    /// Values are converted to the property's type before comparing. OR, &lt;, &gt;, LIKE, IN are not supported.
    /// </summary>
    internal sealed class Query
    {
        private sealed class Term
        {
            public string[] Path;
            public object Value;     // resolved value, or the candidates when IsAny
            public bool IsAny;
        }

        private string typeName;
        private readonly List<Term> terms = new List<Term>();

        public static Query Parse(string text, IDictionary values)
        {
            if (string.IsNullOrEmpty(text)) throw new ArgumentNullException("query");
            List<string> tokens = Tokenize(text);
            int i = 0;
            Query q = new Query();

            Expect(tokens, ref i, "SELECT", text);
            if (i >= tokens.Count || IsKeyword(tokens[i])) throw Bad(text, "type name expected after SELECT");
            q.typeName = tokens[i++];

            if (i < tokens.Count)
            {
                // Aggregate queries that NCache accepts, such as SELECT COUNT(Type), fail here
                // with a CacheException. COUNT is read as the type name, and the '(' after it
                // stands where WHERE is expected.
                Expect(tokens, ref i, "WHERE", text);
                List<object> positional = new List<object>();
                if (values != null) foreach (DictionaryEntry de in values) positional.Add(de.Value);
                int questionMarks = 0;

                while (true)
                {
                    if (i + 2 >= tokens.Count) throw Bad(text, "term of the form this.Prop = value expected");
                    string attr = tokens[i];
                    string op = tokens[i + 1];
                    string val = tokens[i + 2];
                    i += 3;
                    if (op != "=" && op != "==") throw Bad(text, "only '=' is supported, found '" + op + "'");
                    if (attr.StartsWith("this.", StringComparison.OrdinalIgnoreCase)) attr = attr.Substring(5);
                    if (attr.Length == 0 || IsKeyword(attr) || attr[0] == '\'' || attr[0] == '"') throw Bad(text, "property name expected");

                    Term t = new Term { Path = attr.Split('.') };
                    if (val == "?")
                    {
                        object v;
                        if (!TryByName(values, attr, out v))
                        {
                            if (questionMarks >= positional.Count)
                                throw Bad(text, "no value given for parameter " + (questionMarks + 1) + " (" + attr + ")");
                            v = positional[questionMarks];
                        }
                        questionMarks++;
                        if (v is ICollection && !(v is string))
                        {
                            t.IsAny = true;
                        }
                        t.Value = v;
                    }
                    else if (val.Length >= 2 && (val[0] == '\'' || val[0] == '"'))
                        t.Value = val.Substring(1, val.Length - 2);
                    else if (string.Equals(val, "null", StringComparison.OrdinalIgnoreCase))
                        t.Value = null;
                    else if (val == "=" || IsKeyword(val))
                        throw Bad(text, "value expected after '='");
                    else
                        t.Value = val;
                    q.terms.Add(t);

                    if (i == tokens.Count) break;
                    if (!string.Equals(tokens[i], "AND", StringComparison.OrdinalIgnoreCase))
                        throw Bad(text, "only AND may join terms, found '" + tokens[i] + "'");
                    i++;
                }
            }
            return q;
        }

        /// <summary>
        /// Every cached item is tested by reflection, with no query index needed for its type.
        /// NCache searches only types whose query index is defined in its configuration.
        /// </summary>
        public bool Matches(object item)
        {
            if (item == null || !TypeMatches(item.GetType())) return false;
            foreach (Term t in terms)
            {
                object actual;
                if (!TryRead(item, t.Path, out actual)) return false;
                if (t.IsAny)
                {
                    bool any = false;
                    foreach (object candidate in (ICollection)t.Value)
                        if (ValueEquals(actual, candidate)) { any = true; break; }
                    if (!any) return false;
                }
                else if (!ValueEquals(actual, t.Value)) return false;
            }
            return true;
        }

        private bool TypeMatches(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (string.Equals(t.FullName, typeName, StringComparison.Ordinal)
                    || string.Equals(t.Name, typeName, StringComparison.Ordinal)
                    || (t.FullName != null && string.Equals(t.FullName.Replace('+', '.'), typeName, StringComparison.Ordinal)))
                    return true;
            }
            return false;
        }

        private static bool TryByName(IDictionary values, string name, out object value)
        {
            value = null;
            if (values == null) return false;
            if (values.Contains(name)) { value = values[name]; return true; }
            foreach (DictionaryEntry de in values)
            {
                string k = de.Key as string;
                if (k == null) continue;
                if (k.StartsWith("this.", StringComparison.OrdinalIgnoreCase)) k = k.Substring(5);
                if (string.Equals(k, name, StringComparison.OrdinalIgnoreCase)) { value = de.Value; return true; }
            }
            return false;
        }

        private static bool TryRead(object obj, string[] path, out object value)
        {
            value = obj;
            foreach (string part in path)
            {
                if (value == null) return false;
                Type type = value.GetType();
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
                PropertyInfo p = type.GetProperty(part, flags)
                    ?? type.GetProperty(part, flags | BindingFlags.IgnoreCase);
                if (p != null && p.GetIndexParameters().Length == 0 && p.CanRead)
                {
                    value = p.GetValue(value, null);
                    continue;
                }
                FieldInfo f = type.GetField(part, flags) ?? type.GetField(part, flags | BindingFlags.IgnoreCase);
                if (f == null) return false;
                value = f.GetValue(value);
            }
            return true;
        }

        private static bool ValueEquals(object actual, object wanted)
        {
            if (actual == null || wanted == null) return actual == null && wanted == null;
            if (actual.GetType() == wanted.GetType()) return actual.Equals(wanted);
            object converted;
            if (TryConvert(wanted, actual.GetType(), out converted)) return actual.Equals(converted);
            return string.Equals(Convert.ToString(actual, CultureInfo.InvariantCulture),
                                 Convert.ToString(wanted, CultureInfo.InvariantCulture), StringComparison.Ordinal);
        }

        private static bool TryConvert(object value, Type target, out object result)
        {
            result = null;
            try
            {
                if (target.IsEnum)
                {
                    result = value is string
                        ? Enum.Parse(target, (string)value, true)
                        : Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
                    return true;
                }
                if (target == typeof(Guid))
                {
                    result = new Guid(Convert.ToString(value, CultureInfo.InvariantCulture));
                    return true;
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    result = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (FormatException) { }
            catch (InvalidCastException) { }
            catch (OverflowException) { }
            catch (ArgumentException) { }
            return false;
        }

        private static bool IsKeyword(string token)
        {
            return string.Equals(token, "SELECT", StringComparison.OrdinalIgnoreCase)
                || string.Equals(token, "WHERE", StringComparison.OrdinalIgnoreCase)
                || string.Equals(token, "AND", StringComparison.OrdinalIgnoreCase)
                || string.Equals(token, "OR", StringComparison.OrdinalIgnoreCase);
        }

        private static void Expect(List<string> tokens, ref int i, string keyword, string text)
        {
            if (i >= tokens.Count || !string.Equals(tokens[i], keyword, StringComparison.OrdinalIgnoreCase))
                throw Bad(text, keyword + " expected");
            i++;
        }

        private static CacheException Bad(string text, string why)
        {
            return new CacheException("Unsupported or malformed query \"" + text + "\": " + why + ".");
        }

        /// <summary>Words (letters, digits, _ . + $ ` -), quoted strings (quote kept), ?, = / ==, and any other symbol alone.</summary>
        private static List<string> Tokenize(string text)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '\'' || c == '"')
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(c);
                    int j = i + 1;
                    while (true)
                    {
                        if (j >= text.Length) throw Bad(text, "unclosed quote");
                        if (text[j] == c)
                        {
                            if (j + 1 < text.Length && text[j + 1] == c) { sb.Append(c); j += 2; continue; } // doubled quote
                            break;
                        }
                        sb.Append(text[j++]);
                    }
                    sb.Append(c);
                    tokens.Add(sb.ToString());
                    i = j + 1;
                    continue;
                }
                if (c == '=')
                {
                    if (i + 1 < text.Length && text[i + 1] == '=') { tokens.Add("=="); i += 2; }
                    else { tokens.Add("="); i++; }
                    continue;
                }
                if (char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '+' || c == '$' || c == '`' || c == '-')
                {
                    int j = i;
                    while (j < text.Length && (char.IsLetterOrDigit(text[j]) || text[j] == '_' || text[j] == '.'
                           || text[j] == '+' || text[j] == '$' || text[j] == '`' || text[j] == '-'))
                        j++;
                    tokens.Add(text.Substring(i, j - i));
                    i = j;
                    continue;
                }
                tokens.Add(c.ToString());
                i++;
            }
            return tokens;
        }
    }
}

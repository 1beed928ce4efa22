// Part of the ODP.NET stand-in: writes an Oracle object / collection value as json for PostgreSQL.
//   object (IOracleCustomType)      -> {"attr": value, ...}  keys = attribute names in lower case
//   collection (array of objects)   -> [ {...}, {...} ]       null elements are left out
//   collection set by index 0       -> the value set (e.g. SetValue(con, pUdt, 0, array) -> [ ... ])
//   other objects                   -> members marked [OracleObjectMapping], else public properties
//   DateTime -> "yyyy-MM-ddTHH:mm:ss.fffffff", enum -> its number, byte[] -> base64 string.
namespace Oracle.DataAccess.Types
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using Oracle.DataAccess.Client;

    /// <summary>
    /// Turns an Oracle custom object, a collection of them or any nested value into one json text
    /// by recursion. A custom object is first read into a UdtBag through its FromCustomObject.
    /// Every value then passes through WriteValue, which tests types in a fixed order: strings,
    /// dictionaries and byte arrays are caught before the general IEnumerable case. Nesting deeper
    /// than 32 levels throws InvalidOperationException.
    /// </summary>
    internal static class UdtJson
    {
        /// <summary>Whether a value is an Oracle object or a collection of them.</summary>
        internal static bool IsUdt(object value)
        {
            if (value is IOracleCustomType)
            {
                return true;
            }

            Array array = value as Array;
            return array != null && typeof(IOracleCustomType).IsAssignableFrom(array.GetType().GetElementType());
        }

        internal static string Write(object value, OracleConnection con)
        {
            StringBuilder sb = new StringBuilder();
            WriteValue(sb, value, con, 0);
            return sb.ToString();
        }

        private static void WriteValue(StringBuilder sb, object value, OracleConnection con, int depth)
        {
            if (depth > 32)
            {
                throw new InvalidOperationException("Object nesting too deep to write as json.");
            }

            if (value == null || value is DBNull)
            {
                sb.Append("null");
                return;
            }

            IOracleCustomType custom = value as IOracleCustomType;
            if (custom != null)
            {
                WriteBag(sb, UdtBag.From(custom, con), con, depth);
                return;
            }

            if (value is string || value is char || value is Guid)
            {
                WriteString(sb, Convert.ToString(value, CultureInfo.InvariantCulture));
                return;
            }

            if (value is bool)
            {
                sb.Append((bool)value ? "true" : "false");
                return;
            }

            // Enums are tested before the integer types, so an enum value is written as its
            // underlying number and not as its name.
            if (value is Enum)
            {
                sb.Append(Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                return;
            }

            if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is decimal)
            {
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
                return;
            }

            if (value is float || value is double)
            {
                double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                // json has no NaN or infinity, so these are written as null. Other values use "R"
                // so that they parse back to the same double.
                if (double.IsNaN(d) || double.IsInfinity(d))
                {
                    sb.Append("null");
                }
                else
                {
                    sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
                }

                return;
            }

            if (value is DateTime)
            {
                WriteString(sb, ((DateTime)value).ToString("yyyy-MM-dd'T'HH:mm:ss.fffffff", CultureInfo.InvariantCulture));
                return;
            }

            if (value is DateTimeOffset)
            {
                WriteString(sb, ((DateTimeOffset)value).ToString("o", CultureInfo.InvariantCulture));
                return;
            }

            if (value is TimeSpan)
            {
                WriteString(sb, ((TimeSpan)value).ToString("c", CultureInfo.InvariantCulture));
                return;
            }

            byte[] bytes = value as byte[];
            if (bytes != null)
            {
                WriteString(sb, Convert.ToBase64String(bytes));
                return;
            }

            IDictionary dict = value as IDictionary;
            if (dict != null)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry e in dict)
                {
                    first = WriteMember(sb, Convert.ToString(e.Key, CultureInfo.InvariantCulture), e.Value, con, depth, first);
                }

                sb.Append('}');
                return;
            }

            IEnumerable list = value as IEnumerable;
            if (list != null)
            {
                sb.Append('[');
                bool first = true;
                foreach (object item in list)
                {
                    if (item == null || item is DBNull)
                    {
                        continue;
                    }

                    if (!first)
                    {
                        sb.Append(',');
                    }

                    WriteValue(sb, item, con, depth + 1);
                    first = false;
                }

                sb.Append(']');
                return;
            }

            WritePlainObject(sb, value, con, depth);
        }

        private static void WriteBag(StringBuilder sb, UdtBag bag, OracleConnection con, int depth)
        {
            // A collection type sets its elements as one value by index: write that value itself.
            if (bag.Entries.Count == 1 && !(bag.Entries[0].Key is string))
            {
                WriteValue(sb, bag.Entries[0].Value, con, depth + 1);
                return;
            }

            sb.Append('{');
            bool first = true;
            foreach (KeyValuePair<object, object> e in bag.Entries)
            {
                first = WriteMember(sb, Convert.ToString(e.Key, CultureInfo.InvariantCulture), e.Value, con, depth, first);
            }

            sb.Append('}');
        }

        private static void WritePlainObject(StringBuilder sb, object value, OracleConnection con, int depth)
        {
            const BindingFlags Flags = BindingFlags.Public | BindingFlags.Instance;
            Type type = value.GetType();
            List<KeyValuePair<string, object>> members = new List<KeyValuePair<string, object>>();
            foreach (MemberInfo m in type.GetMembers(Flags))
            {
                OracleObjectMappingAttribute map =
                    (OracleObjectMappingAttribute)Attribute.GetCustomAttribute(m, typeof(OracleObjectMappingAttribute));
                if (map == null)
                {
                    continue;
                }

                FieldInfo f = m as FieldInfo;
                PropertyInfo p = m as PropertyInfo;
                if (f != null)
                {
                    members.Add(new KeyValuePair<string, object>(map.AttributeName, f.GetValue(value)));
                }
                else if (p != null && p.CanRead && p.GetIndexParameters().Length == 0)
                {
                    members.Add(new KeyValuePair<string, object>(map.AttributeName, p.GetValue(value, null)));
                }
            }

            if (members.Count == 0)
            {
                foreach (PropertyInfo p in type.GetProperties(Flags))
                {
                    if (p.CanRead && p.GetIndexParameters().Length == 0)
                    {
                        members.Add(new KeyValuePair<string, object>(p.Name, p.GetValue(value, null)));
                    }
                }
            }

            sb.Append('{');
            bool first = true;
            foreach (KeyValuePair<string, object> e in members)
            {
                first = WriteMember(sb, e.Key, e.Value, con, depth, first);
            }

            sb.Append('}');
        }

        private static bool WriteMember(StringBuilder sb, string name, object value, OracleConnection con, int depth, bool first)
        {
            if (!first)
            {
                sb.Append(',');
            }

            WriteString(sb, (name ?? string.Empty).ToLowerInvariant());
            sb.Append(':');
            WriteValue(sb, value, con, depth + 1);
            return false;
        }

        private static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            sb.Append(c);
                        }

                        break;
                }
            }

            sb.Append('"');
        }
    }
}

/*
 * Small null-tolerant string helpers: NVL turns null into an empty string, Upperize upper-cases
 * with the current culture, and ReplaceFirstOccurance swaps only the first match.
 */
using System;
using System.Linq;
using System.Text;

namespace Infra.Helper.Common 
{
    public static class StringHelper
    {
        public static string NVL(object value)
        {
            if (value == null)
            {
                return "";
            }

            return value.ToString();
        }

        public static string Upperize(string text)
        {
            if (text != null)
            {
                return text.ToUpper();
            }

            return text;
        }

        public static string ReplaceFirstOccurance(this string text, string texttoreplace, string replacewith)
        {
            StringBuilder sb = new StringBuilder();
            int ind = -1;
            if (!string.IsNullOrEmpty(texttoreplace))
            {
                ind = text.IndexOf(texttoreplace);
            }
            // Example: "a-b-c" with "-" and "+" gives ind 1, so the result is "a" + "+" + "b-c" =
            // "a+b-c". A null or empty search text leaves ind at -1, and the input comes back
            // unchanged.
            if (ind > -1)
            {
                sb.Append(text.Substring(0, ind));
                sb.Append(replacewith);
                // This is false when the match ends the string. For example, "abc" with "c" gives
                // ind 2, and 2 + 1 = 3, so no tail is appended.
                if (text.Length > ind + texttoreplace.Length)
                {
                    sb.Append(text.Substring(ind + texttoreplace.Length));
                }
            }
            else
            {
                return text;
            }
            return sb.ToString();
        }
    }
}

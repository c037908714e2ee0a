/*
 * Fills {name} placeholders from a dictionary keyed by name, with an optional alignment and format
 * after the name. FormatNamed copies the literal text between regex matches and formats each value
 * through AppendFormat. FormatSymbolicNamed first checks that every placeholder has a key. Both
 * share one compiled regex built on first use.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace LabelPrinter.Services.SymbolicNames
{
    public static class NamedFormatter
    {
        /// <summary>
        /// Matches {Id}, {A.B}, {Id:F2} and {Id,-5:F2}. An alignment is only accepted together with
        /// a format, so {Id,5} stays literal. The regex is cached on first use, so changing this
        /// string later has no effect.
        /// </summary>
        public static string FormatSymbolicRegexString = @"\{(?<id>\w+(\.\w+)*)(?<param>(,-?\d+)?:[^}]+)?\}";
        public static string GetSymbolicVariableFullName(string providerName, string symbolicPropertyName)
        {
            return string.Format("{0}.{1}", providerName, symbolicPropertyName);
        }

        public static string GetSymbolicVariableForText(string fullName)
        {
            return string.Format("{{{0}}}", fullName);
        }

        /// <summary>
        /// With no dictionary, any placeholder throws; text without placeholders comes back with
        /// only its doubled braces collapsed.
        /// </summary>
        public static string FormatSymbolicNamed(string format)
        {
            return FormatSymbolicNamed(format, null);
        }

        public static string FormatSymbolicNamed(string format, IDictionary<string, object> args)
        {
            if (_formatNamedRegex == null)
            {
                _formatNamedRegex = new Regex(FormatSymbolicRegexString, RegexOptions.Compiled);
            }

            if (args == null) args = new Dictionary<string, object>();

            foreach (Match m in _formatNamedRegex.Matches(format))
            {
                Group idGroup = m.Groups["id"];

                // Every id is checked before anything is formatted, so a missing key throws
                // without partial work.
                if (!args.ContainsKey(idGroup.ToString()))
                {
                    throw new FormatException("Nezname Id symbolicke promenne");
                }
            }

            return FormatNamed(format, args);
        }

        public static string FormatNamed(string format, IDictionary<string, object> args)
        {
            if (_formatNamedRegex == null)
            {
                _formatNamedRegex = new Regex(FormatSymbolicRegexString, RegexOptions.Compiled);
            }

            StringBuilder res = new StringBuilder();
            int reformatedPos = 0;
            foreach (Match m in _formatNamedRegex.Matches(format))
            {
                if (reformatedPos < m.Index)
                {
                    res.Append(format.Substring(reformatedPos, m.Index - reformatedPos));
                }
                Group idGroup = m.Groups["id"];
                Group paramGroup = m.Groups["param"];

                // The captured alignment and format go after index 0. For {Floor,4:D2} with the
                // int 3, this builds "{0,4:D2}" and appends "  03".
                string resFrmt = "{0" + paramGroup.ToString() + "}";

                var valueExist = args.ContainsKey(idGroup.ToString());

                if (!valueExist)
                {
                    throw new FormatException("Neznamy parametr");
                }
                object arg = args[idGroup.ToString()];
                    
                res.AppendFormat(resFrmt, arg);
                reformatedPos = m.Index + m.Length;
            }

            if (reformatedPos < format.Length)
            {
                res.Append(format.Substring(reformatedPos));
            }

            // These replacements run over the whole result, substituted values included.
            res.Replace("{{", "{");
            res.Replace("}}", "}");

            return res.ToString();
        }

        private static Regex _formatNamedRegex = null;
    }
}

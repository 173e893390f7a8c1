/*
 * Adds custom format specifiers to string.Format. Passing CmFormatProvider.Default makes
 * string.Format hand each argument to CmCustomFormatter. The formatter recognizes "sec" and
 * "percent", with an optional numeric format after a colon; other formats fall back to the
 * argument's ToString. For example, {0:sec:0.0} with 1500u yields 1.5, and {0:percent} with 0.25f
 * yields 25, both in the current culture.
 */
using System;

namespace Brivabex.Utils
{
    class CmFormatProvider : IFormatProvider
    {
        public static readonly CmFormatProvider Default = new CmFormatProvider();

        object IFormatProvider.GetFormat(Type formatType)
        {
            // string.Format asks for an ICustomFormatter and, when one is returned, routes every
            // argument through it.
            if (formatType == typeof(ICustomFormatter))
            {
                return CmCustomFormatter.Default;
            }
            else
            {
                return null;
            }
        }

        public static string Format(string format, object arg0)
        {
            return string.Format(Default, format, arg0);
        }

        public static string Format(string format, object arg0, object arg1)
        {
            return string.Format(Default, format, arg0, arg1);
        }

        public static string Format(string format, object arg0, object arg1, object arg2)
        {
            return string.Format(Default, format, arg0, arg1, arg2);
        }

        public static string Format(string format, params object[] args)
        {
            return string.Format(Default, format, args);
        }
    }

    class CmCustomFormatter : ICustomFormatter
    {
        public static readonly CmCustomFormatter Default = new CmCustomFormatter();

        string ICustomFormatter.Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (!string.IsNullOrEmpty(format))
            {
                var colonIndex = format.IndexOf(':');
                // A colon at index 0 is not treated as a separator, so ":0.0" reaches FormatString
                // whole and ends in ToString.
                if (colonIndex > 0)
                {
                    return FormatString(format.Substring(0, colonIndex), arg, format.Substring(colonIndex + 1, format.Length - colonIndex - 1));
                }
                else
                {
                    return FormatString(format, arg);
                }
            }
            else
            {
                // Items with no format string use the argument's own ToString.
                return arg.ToString();
            }
        }

        string FormatString(string format, object arg, string valueFormat = null)
        {
            float value = 0;
            switch (format)
            {
                case "sec":
                    // The named formats accept only float and uint; any other type, int and double
                    // included, throws ArgumentException naming the type.
                    if (arg is float)
                    {
                        // Input is taken as milliseconds, so 2500f becomes 2.5.
                        value = (float)arg / 1000;
                    }
                    else if (arg is uint)
                    {
                        value = (uint)arg / 1000f;
                    }
                    else
                    {
                        throw new ArgumentException(arg.GetType().ToString());
                    }
                    break;
                case "percent":
                    if (arg is float)
                    {
                        // Input is taken as a fraction, so 0.5f becomes 50.
                        value = (float)arg * 100;
                    }
                    else if (arg is uint)
                    {
                        value = (uint)arg * 100f;
                    }
                    else
                    {
                        throw new ArgumentException(arg.GetType().ToString());
                    }
                    break;
                default:
                    // Unknown names ignore any value format and return ToString.
                    return arg.ToString();
            }

            if (!string.IsNullOrEmpty(valueFormat))
            {
                return value.ToString(valueFormat);
            }
            else
            {
                return value.ToString();
            }
        }
    }
}

/*
 * Formats numbers as kilobytes when a string.Format format starts with "fs". GetFormat hands out
 * this object as the ICustomFormatter, and Format divides the value by 1024 and prints a grouped
 * whole number followed by " KB". Other formats, strings and values that cannot be converted go to
 * defaultFormat unchanged.
 */
using System;

namespace ImageToPDFLib.Util
{
    /// <summary>
    /// http://www.codeproject.com/Articles/31616/NET-Internationalization-Part-The-Lost-IFormatProv.aspx?bt=7&msg=3277456
    /// </summary>
    public class FileSizeFormatProvider : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// Matched as a prefix, so "fs" and any format beginning with it both select kilobytes.
        /// </summary>
        const string fileSizeFormat = "fs";
        static readonly decimal OneKiloByte = 1024M;
        static readonly decimal OneMegaByte = OneKiloByte * 1024M;
        static readonly decimal OneGigaByte = OneMegaByte * 1024M;

        public object GetFormat(Type formatType)
        {
            // Any other type gets null, so the framework uses its own formatter for it.
            if (formatType == typeof(ICustomFormatter))
                return this;

            return null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (format == null || !format.StartsWith(fileSizeFormat))
            {
                return defaultFormat(format, arg, formatProvider);
            }

            if (arg is string)
            {
                return defaultFormat(format, arg, formatProvider);
            }

            decimal size;

            try
            {
                // Only InvalidCastException falls back to default formatting; other conversion
                // exceptions pass up to the caller.
                size = Convert.ToDecimal(arg);
            }
            catch (InvalidCastException)
            {
                return defaultFormat(format, arg, formatProvider);
            }

            size /= OneKiloByte;
            // 1536 bytes gives 1.5, which "n0" rounds to "2 KB"; 500 bytes gives about 0.49, shown
            // as "0 KB".
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:n0} KB", size);
        }

        /// <summary>
        /// IFormattable values keep the format and provider; other values use plain ToString, and
        /// null gives an empty string, as string.Format does without this provider.
        /// </summary>
        private static string defaultFormat(string format, object arg, IFormatProvider formatProvider)
        {
            IFormattable formattableArg = arg as IFormattable;
            if (formattableArg != null)
            {
                return formattableArg.ToString(format, formatProvider);
            }
            return arg != null ? arg.ToString() : string.Empty;
        }
    }

}

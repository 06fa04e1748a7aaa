/*
 * Formats any IFormattable with a fixed format string and provider. Null arguments fall back to
 * "G" and the current culture.
 */
using System;
using System.Globalization;

namespace Report.Format
{
    // Convert whatever into string
    public class DefaultFormatter : IFormatter
    {
        public DefaultFormatter(string formatStr = null, IFormatProvider formatProvider = null)
        {
            FormatStr = formatStr ?? "G";
            // The decimal separator therefore follows the machine's settings, so 1.5 may print as
            // "1,5".
            FormatProvider = formatProvider ?? CultureInfo.CurrentCulture;
        }

        public virtual string Format<T>(T o) where T : IFormattable
        {
            return o.ToString(FormatStr, FormatProvider);
        }

        // A format string used to represent value
        protected string FormatStr { get; set; }
        protected IFormatProvider FormatProvider { get; set; }
    }
}

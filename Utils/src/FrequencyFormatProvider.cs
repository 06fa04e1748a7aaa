using System;
using System.Linq;

namespace Utils
{
    /// <summary>
    /// Based on a tutorial from stackoverflow to allow frequency formatting of 
    /// numbers into strings.
    /// 
    /// Sample usage:
    /// 
    ///     Console.WriteLine("Custom Format for 897: {0:f3}", 897);
    ///     Console.WriteLine("Custom Format for 1897: {0:f}", 1897);
    ///     
    /// The format for the number of decimal points comes after the f. For example,
    /// if you want to see "1 kHz" instead of "1000 Hz", you would use this formatting
    /// command (no decimal points shown):
    /// 
    ///     {0:f0}
    ///     
    /// </summary>
    public class FrequencyFormatProvider : IFormatProvider, ICustomFormatter
    {
        private const string fileSizeFormat = "f";
        private static readonly decimal OneKilo = 1000;
        private static readonly decimal OneMega = 1000000;
        private static readonly decimal OneGiga = 1000000000;

        /// <summary>
        /// Returning this for ICustomFormatter makes String.Format(provider, ...) route every item
        /// through Format below.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter)) return this;
            return null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Check whether this is an appropriate callback             
            if (format == null || !format.StartsWith(fileSizeFormat))
            {
                return defaultFormat(format, arg, formatProvider);
            }

            // Strings are IConvertible, so Convert.ToDecimal would parse them; this keeps text as
            // it is.
            if (arg is string)
            {
                return defaultFormat(format, arg, formatProvider);
            }

            // Convert.ToDecimal accepts all numeric types and can 
            // throw OverflowException, InvalidCastException.
            Decimal size;

            try
            {
                size = Convert.ToDecimal(arg);
            }
            catch (InvalidCastException)
            {
                return defaultFormat(format, arg, formatProvider);
            }

            // Negative values never reach a larger unit and always print in Hz.
            string suffix;
            if (size >= OneGiga)
            {
                size /= OneGiga;
                suffix = " GHz";
            }
            else if (size >= OneMega)
            {
                size /= OneMega;
                suffix = " MHz";
            }
            else if (size >= OneKilo)
            {
                size /= OneKilo;
                suffix = " kHz";
            }
            else
            {
                suffix = " Hz";
            }

            // Counts the fractional digits of the scaled value, e.g. 1500 becomes 1.5 kHz with one
            // digit, and 1234567 becomes 1.234567 MHz with six.
            decimal auto_size = size;
            int auto_length = 0;
            while (auto_size != decimal.Round(auto_size))
            {
                auto_size *= 10;
                auto_length += 1;
            }

            // An explicit digit count after "f" overrides the automatic one: 1897 with "f0" gives
            // "2 kHz", with "f" gives "1.897 kHz". N is applied with the current culture, so
            // separators follow it.
            string dynamic_format = format.Substring(1);
            if (string.IsNullOrEmpty(dynamic_format))
            {
                dynamic_format = auto_length.ToString();
            }

            // Build the format string.
            return String.Format("{0:N" + dynamic_format + "}{1}", size, suffix);
        }

        /// <summary>
        /// Uses the argument's own IFormattable formatting with the same provider, otherwise plain
        /// ToString().
        /// </summary>
        private static string defaultFormat(string format, object arg, IFormatProvider formatProvider)
        {
            IFormattable formattableArg = arg as IFormattable;
            if (formattableArg != null)
            {
                return formattableArg.ToString(format, formatProvider);
            }
            return arg == null ? string.Empty : arg.ToString();
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
//
namespace Utils
{
    public static class StringUtils
    {
        public static string RemoveNonNumericChars(string text)
        {
            return new string(text.Where(c => c >= '0' && c <= '9').ToArray());
        }
        //
        public static string RemoveNonHexChars(string text)
        {
            return new string(text.Where(c => Uri.IsHexDigit(c)).ToArray());
        }
        //
        /// <summary>
        /// Printable ASCII plus CR and LF. An empty text passes.
        /// </summary>
        public static bool IsAsciiAndLineBreaksOnly(string text)
        {
            return text != null && text.All(c => (c >= 0x20 && c < 0x7F) || c == '\r' || c == '\n');
        }
        //
        /// <summary>
        /// "1.5 s" below a minute, "3 min 4 s" below an hour, "2 h 3 min 4 s" above.
        /// </summary>
        public static string FormatTimeSpan(TimeSpan span, int decimals)
        {
            string text;
            if (span.TotalSeconds < 60)
            {
                text = span.TotalSeconds.ToString("F" + Math.Max(0, decimals)) + " s";
            }
            else if (span.TotalHours < 1)
            {
                text = string.Format("{0} min {1} s", span.Minutes, span.Seconds);
            }
            else
            {
                text = string.Format("{0} h {1} min {2} s", (int)span.TotalHours, span.Minutes, span.Seconds);
            }
            return text;
        }
        //
        public static string StringifyList<T>(List<T> list, string separator)
        {
            return string.Join(separator, list);
        }
        //
        /// <summary>
        /// Hex text to bytes, two digits a byte, in the order the digits appear ("12AB" gives
        /// 0x12, 0xAB). False, with an empty array, for an odd length or a non-hex digit.
        /// </summary>
        public static bool StringToByteArray(string hex, out byte[] bytes)
        {
            bool ok = hex != null && hex.Length % 2 == 0 && hex.All(c => Uri.IsHexDigit(c));
            bytes = new byte[0];
            if (ok)
            {
                bytes = new byte[hex.Length / 2];
                for (int i = 0; i < bytes.Length; i++)
                {
                    bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
                }
            }
            return ok;
        }
        //
        public static string MakeValidFileName(string name)
        {
            char[] invalid = Path.GetInvalidFileNameChars();
            return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
        //
        public static string FormatFrequency(double hz, uint decimals)
        {
            return string.Format(new FrequencyFormatProvider(), "{0:f" + decimals + "}", hz);
        }
    }
}

/*
 * Static helpers with no shared state: a three-valued flag enum, a check that a date falls in year
 * 2000 or later, invariant-culture string conversions, and a private zero-string builder.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;

namespace Utils
{
    /// <summary>
    /// Miscellaneous data including basic datatype conversions and short functions 
    /// for manipulating datatypes, such as decimal numbers.
    /// </summary>
    public class DataUtils
    {
        /// <summary>
        /// Unknown is listed first, so it is the default value of an unset field.
        /// </summary>
        public enum TriStateBool
        {
            Unknown,
            True,
            False
        };
        public static bool IsAfterYear2000(DateTime date_time)
        {
            bool result = false;

            // The boundary is inclusive, so any date in 2000 itself returns true.
            if (date_time.Year >= 2000)
            {
                result = true;
            }

            return result;
        }

        #region CONVERSIONS
        public static string ToLongString(float input)
        {
            // "F6" always gives six decimals with a period separator, e.g. 1.5f becomes
            // "1.500000".
            return input.ToString("F6", CultureInfo.InvariantCulture);
        }
        public static string ToLongString(double input)
        {
            return input.ToString("F6", CultureInfo.InvariantCulture);
        }
        public static string ToLongString(long input)
        {
            return input.ToString("G", CultureInfo.InvariantCulture);
        }

        #endregion

        #region DECIMAL FUNCTIONS



        private static string GetZeros(uint number_of_zeros)
        {
            StringBuilder result = new StringBuilder();
            // A count of 0 gives an empty string; 3 gives "000".
            for (int i = 0; i < number_of_zeros; i++)
            {
                result.Append("0");
            }
            return result.ToString();
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// Miscelaneous set of functions relating to math or manipulating numebrs.
    /// </summary>
    public class MathUtils
    {
        /// <summary>
        /// Calculates a linear regression using a simple least-squares approach. A linear relationship between the x and y data is assumed. The formula:
        /// 
        /// y = mx + b OR
        /// y = slope * x + y_0
        /// 
        /// NOTE: https://en.wikipedia.org/wiki/Numerical_stability#Accuracy_problems and https://en.wikipedia.org/wiki/Ordinary_least_squares
        /// </summary>
        /// <param name="points"></param>
        /// <param name="y_0"></param>
        /// <param name="slope"></param>
        /// <returns>returns calculation is successful</returns>
        public static bool CalculateLinearRegression(List<Tuple<int, int>> points, out double y_0, out double slope)
        {
            double x_average = 0;
            double y_average = 0;
            double n = 0;
            double d = 0;

            bool calc_success = false;
            y_0 = 0;
            slope = 0;


            // Returns false with both outputs 0 for an empty list, a single point, or when all x
            // values are equal, since d is then 0.
            if (points.Count > 0)
            {

                int i;
                for (i = 0; i < points.Count; i++)
                {
                    // Sums in double, so large int coordinates cannot overflow.
                    x_average += points[i].Item1;
                    y_average += points[i].Item2;
                }
                x_average /= points.Count;
                y_average /= points.Count;

                // A second pass over deviations from the means, rather than raw sums of squares,
                // keeps precision when x values are large and close together.
                for (i = 0; i < points.Count; i++)
                {
                    n += ((points[i].Item1 - x_average) * (points[i].Item2 - y_average));
                    d += ((points[i].Item1 - x_average) * (points[i].Item1 - x_average));
                }

                if (d != 0)
                {
                    // Example: (0,1), (1,3), (2,5) give means 1 and 3, n = 4 and d = 2, so slope =
                    // 2 and y_0 = 3 - 2*1 = 1.
                    slope = n / d;

                    y_0 = y_average - (slope * x_average);
                    calc_success = true;
                }
            }
            return calc_success;
        }

        /// <param name="a">number 1</param>
        /// <param name="b">number 2</param>
        /// <param name="up_to_decimal">number of decimal places to check, set to 0 to just check the integer parts</param>
        /// <returns></returns>
        public static bool DoublesMatch(double a, double b, uint up_to_decimal)
        {
            return DoublesMatchToDecimalTruncated(a, b, (int)up_to_decimal);
        }

        /// <summary>
        /// Checks if two floating point numbers are the same up to the given decimal point. If given a negative number,
        /// checks that they are within a certain number of orders of magnitude. Note: TRUNCATES (doesn't round!)
        /// </summary>
        /// <param name="decimal_num">e.g. 2 checks up to 100ths, 10 checks up to 10ths, 0 checks the integer part only, and negative numbers round up </param>
        /// <returns></returns>
        public static bool DoublesMatchToDecimalTruncated(double number1, double number2, int decimal_num)
        {
            bool result = false;
            // Math.Sign gives 0 its own sign, so 0 never matches a nonzero value however small;
            // NaN makes Math.Sign throw ArithmeticException.
            if (Math.Sign(number1) == Math.Sign(number2))
            {
                if (decimal_num < 0)
                {
                    decimal_num *= -1;

                    double denominator = Math.Pow(10, decimal_num);

                    // Example: decimal_num -2 compares 1234 and 1299 as 12.34 and 12.99, whose
                    // integer parts are both 12, so they match.
                    result = DoublesMatchToDecimalTruncated(number1 / denominator, number2 / denominator, 0);
                }
                else
                {
                    // At 0, 1.1 and 1.9 match but 1.9 and 2.1 do not. Above 0 nothing is
                    // truncated; the difference is compared with 10^-decimal_num, so 1.29 and 1.31
                    // match at 1. Rounding to 9 places absorbs representation error: 0.3 and 0.2
                    // at 1 give 0.9999999999999998, which rounds to 1 and does not match.
                    if (decimal_num == 0)
                    {
                        /* Only consider the digits in the 1's place (before the decimal point) for this calculation. */
                        number1 = Math.Truncate(number1);
                        number2 = Math.Truncate(number2);
                    }
                    /* Return true if the difference between the numbers when shifted to the specified 
                    * decimal place divided by the decimal place is less than 1, which means they are
                    * probably the same. */
                    result = (Math.Round(Math.Abs(number1 - number2) * Math.Pow(10.0, decimal_num),9) < 1);
                }
            }
            /* Otherwise return false. */
            return result;
        }
        public static bool DoublesMatchToDecimalRounded(double number1, double number2, int decimal_num)
        {
            bool result = false;
            // A product test lets zero pair with either sign; after rounding, values that round to
            // 0 also pass the Math.Sign check.
            if (number1 * number2 >= 0)
            {
                if (decimal_num < 0)
                {
                    decimal_num *= -1;

                    double denominator = Math.Pow(10, decimal_num);

                    result = DoublesMatchToDecimalRounded(number1 / denominator, number2 / denominator, 0);
                }
                else
                {
                    // Math.Round defaults to banker's rounding (2.5 becomes 2) and throws
                    // ArgumentOutOfRangeException for more than 15 digits.
                    number1 = Math.Round(number1, decimal_num);
                    number2 = Math.Round(number2, decimal_num);
                    // Example at 1 place: 1.24 and 1.26 round to 1.2 and 1.3, a full step apart,
                    // and do not match; 1.26 and 1.34 both round to 1.3 and match.
                    result = DoublesMatchToDecimalTruncated(number1, number2, decimal_num);
                }
            }
            return result;
        }
    }
}

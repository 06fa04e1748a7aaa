/*
 * Equality comparer for doubles: two values count as equal when
 * MathUtils.DoublesMatchToDecimalTruncated says they match after truncation to the number of
 * decimals given at construction.
 */
using System.Collections.Generic;
//
namespace Utils
{
    public class DoubleComparer : IEqualityComparer<double>
    {
		private uint _up_to_decimal;
		//
		public DoubleComparer(uint up_to_decimal)
		{
			_up_to_decimal = up_to_decimal;
		}
        //
        public bool Equals(double x, double y)
        {
			return MathUtils.DoublesMatchToDecimalTruncated(x, y, (int)_up_to_decimal);
        }
        //
        public int GetHashCode(double f)
        {
            throw new System.NotImplementedException("Sorry, Don't know what GetHashCode should do for this class");
        }
    }
}

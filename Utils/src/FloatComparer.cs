/*
 * Equality comparer for floats: both values are widened to double and compared by
 * MathUtils.DoublesMatch with the decimal count given at construction.
 */
using System.Collections.Generic;
//
namespace Utils
{
	public class FloatComparer : IEqualityComparer<float>
	{
		private uint _up_to_decimal;
		//
		public FloatComparer(uint up_to_decimal)
		{
			_up_to_decimal = up_to_decimal;
		}
		//
		public bool Equals(float x, float y)
		{
			return MathUtils.DoublesMatch(x, y, _up_to_decimal);
		}
		//
		public int GetHashCode(float f)
		{
			throw new System.NotImplementedException("Sorry, Don't know what GetHashCode should do for this class");
		}
	}
}

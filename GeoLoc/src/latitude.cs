namespace GeoLoc
{
	/// <summary>
	/// This class exists mostly to provide N,S in addition to signed double, and probably
	/// also to have seperate classes for Latitude, Longitude to avoid coding mistakes.
	/// </summary>
	public class Latitude : Coordinate
	{
		/// <summary>
		/// For symbolic + and - use below, and use this member to say N or S.
		/// For math etc the signed value can be used as usual.
		/// </summary>
		public enum Direction {N, S};
		public Direction direction
		{
			get
			{
				Direction to_return;

				// Zero counts as N, so the equator reads as north.
				if (direction_int < 0) to_return = Direction.S;
				else to_return = Direction.N;

				return (to_return);
			}
		}

		public Latitude(double value, InputFormat format = InputFormat.DD_dddddd)
			:base (value, format)
		{
			_string_format_provider = "la";
		}

		public static bool operator ==(Latitude v1, Latitude v2)
		{
			bool return_value;

			// Casting to object keeps these null tests from calling this operator again. Two nulls
			// are equal, and a null never equals a value. Otherwise both direction and degrees
			// rounded to six decimal places must match.
			if ( ((object)v1 == null) && ((object)v2 == null) ) return_value = true;
			else if ( ((object)v1 == null) || ((object)v2 == null) ) return_value = false;
			else return_value = (v1.direction == v2.direction) && (Utils.MathUtils.DoublesMatchToDecimalRounded(v1.DD_dddddd_degrees, v2.DD_dddddd_degrees, 6));

			return return_value;
		}

		public static bool operator !=(Latitude v1, Latitude v2)
		{
			return(!(v1 == v2));
		}

		public override bool Equals (object obj)
		{
			bool to_return = false;
			Latitude v_obj = obj as Latitude;
			// The != here goes through the operator above, so a null or a non-Latitude argument
			// gives false.
			if(v_obj != null) to_return = (v_obj == this);
			return to_return;
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode();
		}
	}
}

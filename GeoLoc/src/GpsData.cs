using System;

namespace GeoLoc
{
	/// <summary>
	/// A single position reading: latitude, longitude, optional height and pdop.
	/// </summary>
	public class GpsData
	{
		/// <summary>
		/// When this data was created.
		/// </summary>
		protected DateTime _creation_time = DateTime.Now;
		/// <summary>
		/// Location as Latitude, Longitude, fundamental class to geo-location.
		/// </summary>
		protected Latitude _latitude;
		public Latitude latitude
		{
			get {return(_latitude);}
		}
		protected Longitude _longitude;
		public Longitude longitude
		{
			get {return(_longitude);}
		}
		/// <summary>
		/// Height is in metres; only meaningful when has_height is set.
		/// </summary>
		protected double _height_m;
		public double height_m
		{
			get {return(_height_m);}
		}

		protected bool _has_height = false;
		public bool has_height
		{
			get {return(_has_height);}
		}

		/// <summary>
		/// pdop tells how accurate the reading is; float.MaxValue when not available.
		/// </summary>
		protected float _pdop = float.MaxValue;
		public float pdop
		{
			get {return(_pdop);}
		}

		public bool pdop_is_available
		{
			// float.MaxValue marks a missing pdop, so a caller passing it explicitly also reads as
			// unavailable.
			get {return(_pdop < float.MaxValue);}
		}

		/// <summary>
		/// Time since this data was created.
		/// </summary>
		public TimeSpan time_since_obtained
		{
			get
			{
				return(DateTime.Now - _creation_time);
			}
		}

		public GpsData(double latitude_, double longitude_, Coordinate.InputFormat format = Coordinate.InputFormat.DD_dddddd, float pdop_ = float.MaxValue)
		{
			_latitude = new Latitude(latitude_, format);
			_longitude = new Longitude(longitude_, format);
			_pdop = pdop_;
		}

		public GpsData(double latitude_, double longitude_, double height_m_, Coordinate.InputFormat format = Coordinate.InputFormat.DD_dddddd, float pdop_ = float.MaxValue)
		: this(latitude_, longitude_, format, pdop_)
		{
			_height_m = height_m_;
			// Only this constructor sets has_height. The other leaves height_m at 0, which is not
			// a real height.
			_has_height = true;
		}

		public GpsData(GpsData data_to_copy)
		{
			// Creation time is copied, not renewed, so the copy reports the same age. Latitude and
			// longitude are references, so both readings share the same objects.
			_creation_time = data_to_copy._creation_time;
			_latitude = data_to_copy._latitude;
			_longitude = data_to_copy._longitude;
			_has_height = data_to_copy.has_height;
			_height_m = data_to_copy.height_m;
			_pdop = data_to_copy.pdop;
		}

		public static bool operator ==(GpsData v1, GpsData v2)
		{
			bool return_value;

			// Height and pdop are compared exactly, not to six decimals like the coordinates.
			// height_m is compared even when neither reading has a height.
			if ( ((object)v1 == null) && ((object)v2 == null) ) return_value = true;
			else if ( ((object)v1 == null) || ((object)v2 == null) ) return_value = false;
			else return_value = (v1.latitude == v2.latitude && v1.longitude == v2.longitude && v1.has_height == v2.has_height && v1.height_m == v2.height_m && v1.pdop == v2.pdop && v1.pdop_is_available == v2.pdop_is_available);

			return(return_value);
		}

		public static bool operator !=(GpsData v1, GpsData v2)
		{
			return(!(v1 == v2));
		}

		public override bool Equals (object obj)
		{
			bool to_return = false;
			GpsData v_obj = obj as GpsData;
			if(v_obj != null) to_return = (v_obj == this);
			return to_return;
		}

		public override int GetHashCode ()
		{
			// Height and pdop are summed before hashing, so different pairs with the same sum
			// share a hash.
			return _latitude.GetHashCode() + _longitude.GetHashCode() + (_height_m + _pdop).GetHashCode();
		}

		public string ToString(Coordinate.StringFormat data_format)
		{
			// This overloads ToString rather than overriding it, so the parameterless form still
			// comes from object.
			return string.Format("{0}   {1}", _latitude.ToString(data_format), _longitude.ToString(data_format));
		}
	}
}

namespace GeoLoc
{
	/// <summary>
	/// A postal address as the reverse geocoder fills it: one field per address component, plus
	/// the full formatted address.
	/// </summary>
	public class Address
	{
		public string country_long = string.Empty;
		public string country_short = string.Empty;
		public string street_number = string.Empty;
		public string route = string.Empty;
		public string locality = string.Empty;
		public string sublocality = string.Empty;
		public string neighborhood = string.Empty;
		public string colloquial_area = string.Empty;
		public string administrative_area_level_1 = string.Empty;
		public string administrative_area_level_2 = string.Empty;
		public string administrative_area_level_3 = string.Empty;
		public string full_address = string.Empty;
	}
}

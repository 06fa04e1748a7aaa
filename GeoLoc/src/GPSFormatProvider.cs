using System;
using System.Globalization;

namespace GeoLoc
{
	/// <summary>
	/// Formats a Coordinate in the user's GPS format setting, whose text is a
	/// Coordinate.StringFormat name (default "DD_dddddd"). Other values are formatted as usual.
	/// </summary>
	public class GPSFormatProvider : IFormatProvider, ICustomFormatter
	{
		public object GetFormat(Type formatType)
		{
			return (formatType == typeof(ICustomFormatter)) ? this : null;
		}

		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			Coordinate coordinate = arg as Coordinate;
			if (coordinate != null)
				return coordinate.ToString(Coordinate.ParseStringFormat(format));

			IFormattable formattable = arg as IFormattable;
			if (formattable != null)
				return formattable.ToString(format, CultureInfo.InvariantCulture);

			return (arg != null) ? arg.ToString() : string.Empty;
		}
	}
}

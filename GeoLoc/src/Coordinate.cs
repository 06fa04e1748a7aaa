using System;
using System.Globalization;

namespace GeoLoc
{
	/// <summary>
	/// Base of Latitude and Longitude: a signed angle in decimal degrees. The subclasses set
	/// _string_format_provider to "la" or "lo", which picks the direction letters (N/S or E/W)
	/// written by ToString.
	/// </summary>
	public abstract class Coordinate : IFormattable
	{
		/// <summary>
		/// How the value given to the constructor is written.
		/// </summary>
		public enum InputFormat
		{
			///Signed decimal degrees, e.g. -3.703790
			DD_dddddd
		}

		/// <summary>
		/// How ToString writes the value. The names are also the texts of the GPS format setting.
		/// </summary>
		public enum StringFormat
		{
			///Decimal degrees, e.g. "40.416775 N"
			DD_dddddd,
			///Degrees and decimal minutes, e.g. "40 25.0065 N"
			DD_MM_mmmm,
			///Degrees, minutes and decimal seconds, e.g. "40 25 00.4 N"
			DD_MM_SS_s
		}

		private double _degrees;
		protected string _string_format_provider = string.Empty;

		/// <summary>
		/// Signed decimal degrees: negative for S and W.
		/// </summary>
		public double DD_dddddd_degrees
		{
			get { return _degrees; }
		}

		/// <summary>
		/// Sign of the value: -1, 0 or 1.
		/// </summary>
		protected int direction_int
		{
			get { return Math.Sign(_degrees); }
		}

		protected Coordinate(double value, InputFormat format)
		{
			switch (format)
			{
				case InputFormat.DD_dddddd:
				default:
					_degrees = value;
					break;
			}
		}

		public string ToString(StringFormat format)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			double abs = Math.Abs(_degrees);
			int deg = (int)Math.Floor(abs);
			double minutes = (abs - deg) * 60.0;
			string text;

			switch (format)
			{
				case StringFormat.DD_MM_mmmm:
					minutes = Math.Round(minutes, 4);
					if (minutes >= 60) { deg++; minutes = 0; }
					text = string.Format(inv, "{0} {1:0.0000}", deg, minutes);
					break;
				case StringFormat.DD_MM_SS_s:
					int min = (int)Math.Floor(minutes);
					double seconds = Math.Round((minutes - min) * 60.0, 1);
					if (seconds >= 60) { min++; seconds = 0; }
					if (min >= 60) { deg++; min = 0; }
					text = string.Format(inv, "{0} {1:00} {2:00.0}", deg, min, seconds);
					break;
				case StringFormat.DD_dddddd:
				default:
					text = abs.ToString("0.000000", inv);
					break;
			}

			return text + " " + DirectionLetter();
		}

		/// <summary>
		/// fmt is a StringFormat name (null or an unknown name gives DD_dddddd). A provider with a
		/// custom formatter, such as GPSFormatProvider, does the formatting.
		/// </summary>
		public string ToString(string fmt, IFormatProvider provider)
		{
			ICustomFormatter formatter = (provider != null) ? provider.GetFormat(typeof(ICustomFormatter)) as ICustomFormatter : null;
			if (formatter != null)
				return formatter.Format(fmt, this, provider);

			return ToString(ParseStringFormat(fmt));
		}

		public override string ToString()
		{
			return ToString(StringFormat.DD_dddddd);
		}

		public override int GetHashCode()
		{
			return Math.Round(_degrees, 6).GetHashCode();
		}

		/// <summary>
		/// A StringFormat name, case ignored; anything else gives DD_dddddd.
		/// </summary>
		public static StringFormat ParseStringFormat(string fmt)
		{
			StringFormat format;
			if (string.IsNullOrEmpty(fmt) || !Enum.TryParse(fmt, true, out format) || !Enum.IsDefined(typeof(StringFormat), format))
				format = StringFormat.DD_dddddd;
			return format;
		}

		private string DirectionLetter()
		{
			if (_string_format_provider == "la")
				return (direction_int < 0) ? "S" : "N";
			if (_string_format_provider == "lo")
				return (direction_int < 0) ? "W" : "E";
			return (direction_int < 0) ? "-" : "+";
		}
	}
}

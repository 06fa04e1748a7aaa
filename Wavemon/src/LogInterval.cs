/*
 * Holds a logging threshold paired with a time in seconds, and converts it to and from text of the
 * form threshold_seconds, with '.' as the decimal separator regardless of the current culture.
 */
using System;
using Utils;

namespace Wavemon
{
	public class LogInterval : ICloneable
	{
		//	LogVal
		private float _threshold;
		public float Threshold
		{
			get { return _threshold; }
			set { _threshold = value; }
		}

		//	LogTime
		private int _secs;
		public int Secs
		{
			get { return _secs; }
			set { _secs = value; }
		}

		public LogInterval(float threshold, int secs)
		{
			Threshold = threshold;
			Secs = secs;
		}

		/// <summary>
		/// "1.500000_60" gives threshold 1.5 and 60 s. A string without exactly one '_' yields (0,
		/// 0); a non-numeric part throws from Parse.
		/// </summary>
		public static LogInterval Parse(string str)
		{
			string[] values_str = str.Split(new char[]	{ '_' });
			float threshold = 0;
			int seconds = 0;
			if (2 == values_str.Length)
			{
				System.Globalization.NumberFormatInfo numberFormatInfo = new System.Globalization.NumberFormatInfo();
				numberFormatInfo.NumberDecimalSeparator = ".";
				threshold = float.Parse(values_str[0], numberFormatInfo);
				seconds = int.Parse(values_str[1]);
			}
			return new LogInterval(threshold, seconds);
		}

		public static string Serialize(LogInterval log_interval)
		{
			System.Globalization.NumberFormatInfo number_format_info = new System.Globalization.NumberFormatInfo();
			number_format_info.NumberDecimalSeparator = ".";
			// Six fixed decimals: threshold 1.5 and 60 s serialize to "1.500000_60", which Parse
			// reads back.
			return log_interval.Threshold.ToString("0.000000", number_format_info) + "_" + log_interval.Secs.ToString();
		}

		#region ICloneable Members
		public object Clone()
		{
			return new LogInterval(_threshold, _secs);
		}
		#endregion
	}
}

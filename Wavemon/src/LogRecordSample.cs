using Physics;
using Units = Physics.FieldUnits.Units;

namespace Wavemon
{
	/// <summary>
	/// A single probe reading in a record. Average-based constructors leave value_max_since_last at
	/// 0, and max-based ones leave both averages at 0.
	/// </summary>
	public class LogRecordSample
	{
		//***************************************
		//	PUBLIC MEMBER VARIABLES
		//***************************************
		private Units _unit;
		public Units unit
		{
			get { return _unit; }
		}

		private EmData.Field _field = Physics.EmData.Field.Invalid;
		public EmData.Field field
		{
			get { return _field; }
		}

		/// <summary>
		/// The detector type defaults to Both unless a constructor taking a detector type is used.
		/// </summary>
		private EmData.DetectorType _detector_type = EmData.DetectorType.Both;
		public EmData.DetectorType detector_type
		{
			get { return _detector_type; }
			set { _detector_type = value; }
		}

		private int _alarm_level;
		/// <summary>Alarm level index. If it is 0 means no alarm state (below lower limit), otherwise is the index of 1 to +n limit according to index of limit array used. Minus value means alarm from audio region detector (0: below lower limit, -1 to -n from limit array)</summary>
		public int alarm_level
		{
			get { return _alarm_level; }
		}
		private double _value_instant;
		public double value_instant
		{
			get { return _value_instant; }
		}
		private double _value_avg;
		public double value_avg
		{
			get { return _value_avg; }
		}
		private double _value_avg_max_since_last_record;
		public double value_avg_max_since_last_record
		{
			get { return _value_avg_max_since_last_record; }
		}
		private double _value_max_since_last;
		public double value_max_since_last
		{
			get { return _value_max_since_last; }
		}

		//***************************************
		//	CONSTRUCTORS
		//***************************************
		public LogRecordSample(EmData.Field field, EmData.DetectorType detector_type, Units unit, double instant, double avg, double max_avg, int alarm_level)
			: this(field, unit, instant, avg, max_avg, alarm_level)
		{
			_detector_type = detector_type;
		}

		public LogRecordSample(EmData.Field field, Units unit, double instant, double avg, double max_avg, int alarm_level)
		{
			_field = field;
			_unit = unit;
			_value_instant = instant;
			_value_avg = avg;
			_value_avg_max_since_last_record = max_avg;
			_alarm_level = alarm_level;
		}

		/// <summary>
		/// Takes instant and max values only, plus a detector type.
		/// </summary>
		public LogRecordSample(EmData.Field field, EmData.DetectorType detector_type, Units unit, double instant, double maximum, int alarm_level)
			: this(field, unit, instant, maximum, alarm_level)
		{
			_detector_type = detector_type;
		}

		public LogRecordSample(EmData.Field field, Units unit, double instant, double maximum, int alarm_level)
		{
			_field = field;
			_unit = unit;
			_value_instant = instant;
			_value_max_since_last = maximum;
			_alarm_level = alarm_level;
		}
	}
}

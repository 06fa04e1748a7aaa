using GeoLoc;
using Physics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Wavemon
{
	/// <summary>
	/// Esta clase representa cada muestra guardada para cada intervalo de tiempo. Está parseada en base al header, es decir, sabe cuántas sondas está 
	/// usando. El parseo lo hace el header, que es el encargado de extraer la definición del contenido de cada registro. Es el encargado de informar 
	/// de cuántas sondas van incluidas en cada registro.
	/// </summary>
	public class LogRecord : LogParser
	{
		//**************************************
		//	PUBLIC MEMBER VARIABLES
		//**************************************		

		//**************************************
		//	PUBLIC PROPERTIES
		//**************************************
		public GpsData gps
		{
			get { return _gps; }
		}

		public bool has_gps_data
		{
			get { return _has_gps; }
		}

		public List<LogRecordSample> samples
		{
			get { return _samples; }
		}

		public System.DateTime date
		{
			get { return _date; }
		}

		//**************************************
		//	PROTECTED MEMBER VARIABLES
		//**************************************
		/// <summary>
		/// Data y hora del registro en el log. Es la que va al inicio del registro en el csv.
		/// </summary>
		protected System.DateTime _date = DateTime.MinValue;
		
		protected GpsData _gps;
		protected bool _has_gps;

		protected List<LogRecordSample> _samples;

		//	Factory
		/// <summary>
		/// Retorna un registro de log parseado según el header
		/// </summary>
		/// <param name="header"></param>
		/// <param name="line">Renglón del log a parsear.</param>
		/// <returns></returns>
		public static LogRecord FromString(LogHeader header, string line)
		{
			// The header's LOG_VERSION selects the record layout; it must be parsed before any
			// record, or the default case throws.
			switch (header.log_version)
			{
				case 1:
					return new LogRecord_v1(header, line);
					
				case 2:
					return new LogRecord_v2(header, line);

				case 3:
					return new LogRecord_v3(header, line);

				case 4:
					return new LogRecord_v4(header, line);

				default:
					throw new Exception("Log version unknown, v," + header.log_version);
			}
		}

		//***************************************
		//	PUBLIC METHODS
		//***************************************
		public LogRecordGraphicData GetGraphicData()
		{
			double arr_E_inst = 0, arr_E_avg = 0, arr_H_inst = 0, arr_H_avg = 0;

			// Sample 0 feeds the E-field graph: instant and average for Both, Avg4s or v4 detectors,
			// and the max value for Max detectors.
			if (_samples.Count > 0)
			{
				//	sonda 0 single ch: canal 0 es indiferente del campo
				if ((EmData.DetectorType.Both == _samples[0].detector_type) || (EmData.DetectorType.Avg4s == _samples[0].detector_type) ||
					IsHeaderDetector(_samples[0].detector_type))
				{
					arr_E_inst = _samples[0].value_instant;
					arr_E_avg = _samples[0].value_avg_max_since_last_record;
				}
				//	sonda 0: canal dual tomando el canal de sonda 0
				else if (EmData.DetectorType.Max == _samples[0].detector_type)
				{
					arr_E_inst = _samples[0].value_max_since_last;
				}
			}			
			
			if (_samples.Count > 1)
			{
				//	sonda 1 single ch: canal 0 ó 1 pero el detector es AVG4s
				if ((_samples[1].detector_type == EmData.DetectorType.Both) || IsHeaderDetector(_samples[1].detector_type) ||
					((_samples[1].detector_type == EmData.DetectorType.Avg4s) && (2 >= _samples.Count)))
				{
					arr_H_inst = _samples[1].value_instant;
					arr_H_avg = _samples[1].value_avg_max_since_last_record;
				}
				//	sonda 1 audio
				else if ((_samples[1].detector_type == EmData.DetectorType.Avg4s) && (_samples.Count > 2) &&
					(_samples[2].detector_type == EmData.DetectorType.Region))
				{
					//	PEAK MODE: maximum value is the max of both channels in the audio probe.
					arr_H_inst = Math.Max(_samples[1].value_max_since_last, _samples[2].value_max_since_last);
				}
			}

			return new LogRecordGraphicData(_date, arr_E_inst, arr_E_avg, arr_H_inst, arr_H_avg);
		}

		/// <summary>
		/// Detectors named by a v4 header's columns (_DC, _PEAK, else RMS): sample 0 gives the first
		/// series and sample 1 the second, as for the legacy Both detector.
		/// </summary>
		private static bool IsHeaderDetector(EmData.DetectorType detector)
		{
			return (EmData.DetectorType.Dc == detector) || (EmData.DetectorType.Rms == detector) || (EmData.DetectorType.Peak == detector);
		}

		//***************************************
		//	CONSTRUCTORS
		//***************************************
		protected LogRecord()
		{
			_samples = new System.Collections.Generic.List<LogRecordSample>();
			// The default GPS position is a placeholder; has_gps_data stays false until
			// ParseGpsData succeeds.
			_gps = new GpsData(0, 0, Coordinate.InputFormat.DD_dddddd, float.MaxValue);
		}

		/// <summary>
		/// Builds a record with one E and one H sample, using each average as its max average and
		/// alarm level 0.
		/// </summary>
		public LogRecord(System.DateTime time, double E_inst, double E_avg, double H_inst, double H_avg)
			: this()
		{
			_date = time;
			_samples.Add(new LogRecordSample(Physics.EmData.Field.E, Physics.FieldUnits.Units.V_m, E_inst, E_avg, E_avg, 0));
			_samples.Add(new LogRecordSample(Physics.EmData.Field.H, Physics.FieldUnits.Units.A_m_H, H_inst, H_avg, H_avg, 0));
		}

		//***************************************
		//	PROTECTED METHODS
		//***************************************
		protected void ParseGpsData(string lat_str, string long_str, string height_str)
		{
			double lat, lon, height;
			// All three GPS values must parse, or the record keeps no GPS data without a parse
			// error.
			if (double.TryParse(lat_str, System.Globalization.NumberStyles.Number, System.Globalization.NumberFormatInfo.InvariantInfo, out lat) &&
				double.TryParse(long_str, System.Globalization.NumberStyles.Number, System.Globalization.NumberFormatInfo.InvariantInfo, out lon) &&
				double.TryParse(height_str, System.Globalization.NumberStyles.Number, System.Globalization.NumberFormatInfo.InvariantInfo, out height))
			{
				_gps = new GpsData(lat, lon, height, Coordinate.InputFormat.DD_dddddd, float.MaxValue);
				_has_gps = true;
			}
		}
	}
}

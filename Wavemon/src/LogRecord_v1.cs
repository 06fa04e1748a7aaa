/*
 * Parses a version 1 log line. The line is a timestamp, four fields per probe described by the
 * header, then optionally three GPS fields. Each probe becomes one sample with its unit taken from
 * the probe's field, and any error leaves the record with no samples.
 */
using Physics;
using System;
using System.Globalization;
using Utils;
using Units = Physics.FieldUnits.Units;

namespace Wavemon
{
	public class LogRecord_v1 : LogRecord
	{
		private const int PARTS_PER_PROBE_COUNT = 4;

		internal LogRecord_v1(LogHeader header, string line)
			: base()
		{
			//	[hh:mm:ss];....
			char[] separators = { ';' };
			string[] log_parts = line.Split(separators, StringSplitOptions.RemoveEmptyEntries);

			// The first part is the timestamp; the rest must split exactly into probe groups, plus
			// GPS parts when the header enables GPS.
			int probe_part_count = log_parts.Length - 1;
			if (header.record_description.gps_enabled)
			{
				probe_part_count -= LogHeader.PARTS_GPS_COUNT;
			}

			// Example: 2 probes with GPS means 12 parts; 11 minus 3 GPS parts leaves 8, which is 8
			// % 4 == 0 and 8 / 4 == 2 probes, so the line is accepted.
			if ((log_parts.Length == 0) || (probe_part_count < 0) ||
				(0 != (probe_part_count % PARTS_PER_PROBE_COUNT)) ||
				((probe_part_count / PARTS_PER_PROBE_COUNT) != header.record_description.probe.Count))
			{
				parse_error = true;
			}
			else if (!DateTime.TryParseExact(log_parts[0], @"yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None, out _date))
			{
				parse_error = true;
			}
			else
			{
				int part_index = 1;
				for (int i = 0; i < header.record_description.probe.Count; i++)
				{
					double instant = 0, avg = 0;
					int alarm = 0;
					Units unit = Units.V_m;

					// Order within a group is instant, average, a literal "%" marker, then the
					// alarm level; the average also fills the max-average slot below.
					if (!double.TryParse(log_parts[part_index++], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out instant) ||
						!double.TryParse(log_parts[part_index++], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out avg) ||
						(log_parts[part_index++] != "%") ||
						!int.TryParse(log_parts[part_index++], out alarm))
					{
						parse_error = true;
					}

					// Once any probe fails, no further samples are added, because parse_error
					// stays set.
					if (false == parse_error)
					{
						switch (header.record_description.probe[i].field)
						{
							case EmData.Field.E:
								unit = Units.V_m;
								break;

							case EmData.Field.H:
								unit = Units.A_m_H;
								break;

							default:
								parse_error = true;
								break;
						}
						_samples.Add(new LogRecordSample(header.record_description.probe[i].field, unit, instant, avg, avg, alarm));
					}
				}

				if (header.record_description.gps_enabled)
				{
					// GPS parts come after all probes, in latitude, longitude, height order;
					// unparsable values just leave has_gps_data false.
					ParseGpsData(log_parts[part_index++], log_parts[part_index++], log_parts[part_index++]);
				}
			}

			// A failed record keeps no partial samples, so callers see either all probes or none.
			if (true == parse_error)
			{
				_samples.Clear();
			}
		}
	}
}

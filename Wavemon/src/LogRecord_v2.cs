/*
 * Parses a version 2 log line: like version 1, but each probe carries a separate maximum value
 * between the average and the "%" marker. Each probe group yields one sample, and a failed record
 * ends with no samples.
 */
using Physics;
using System;
using System.Globalization;
using Utils;
using Units = Physics.FieldUnits.Units;

namespace Wavemon
{
	public class LogRecord_v2 : LogRecord
	{
		/// <summary>
		/// Group layout: instant, average, max, "%", alarm.
		/// </summary>
		private const int PARTS_PER_PROBE_COUNT = 5;

		internal LogRecord_v2(LogHeader header, string line)
			: base()
		{
			//	[hh:mm:ss];....
			char[] separators = { ';' };
			string[] log_parts = line.Split(separators, StringSplitOptions.RemoveEmptyEntries);

			int probe_part_count = log_parts.Length - 1;
			if (header.record_description.gps_enabled)
			{
				probe_part_count -= LogHeader.PARTS_GPS_COUNT;
			}

			// Example: 1 probe without GPS means 6 parts; 5 probe parts give 5 % 5 == 0 and 1
			// probe, which matches.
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
					double instant, avg, max;
					// Each field is checked separately, not chained, so part_index always advances
					// by five per probe and stays aligned with the group layout.
					if (!double.TryParse(log_parts[part_index++], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out instant))
					{
						parse_error = true;
					}
					if (!double.TryParse(log_parts[part_index++], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out avg))
					{
						parse_error = true;
					}

					// An unreadable max does not fail the record; it becomes 0.
					if (!double.TryParse(log_parts[part_index++], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out max))
					{
						max = 0d;
					}

					if (log_parts[part_index++] != "%")
					{
						parse_error = true;
					}
					int alarm;
					if (!int.TryParse(log_parts[part_index++], out alarm))
					{
						parse_error = true;
					}



					// A unit outside E or H sets parse_error but the sample is still added; the
					// clear at the end removes it.
					if (false == parse_error)
					{
						Units unit = Units.V_m;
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
						_samples.Add(new LogRecordSample(header.record_description.probe[i].field, unit, instant, avg, max, alarm));
					}
				}

				if (header.record_description.gps_enabled)
				{
					ParseGpsData(log_parts[part_index++], log_parts[part_index++], log_parts[part_index++]);
				}
			}

			// Drops any samples collected before an error so the record is all or nothing.
			if (true == parse_error)
			{
				_samples.Clear();
			}
		}
	}
}

using System;
using System.Linq;
using Physics;
using GeoLoc;
using System.Globalization;

namespace Wavemon
{
    /// <summary>
    /// Fixed v3 layout: the date, then 5 columns per probe (peak, avg, avg max, "%", alarm), then
    /// the optional latitude, longitude and height.
    /// </summary>
    public class LogRecord_v3 : LogRecord
    {
        private const Int32 PARTS_PER_PROBE_COUNT = 5;

        // Takes a line from the log file and parses it into a LogRecord object. Unrecognized
        // column data will be silently ignored.
        internal LogRecord_v3( LogHeader header, String line )
        {
            String[] record_parts = line.Split( new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries );

            Int32 expected_record_parts = record_parts.Length - 1;          // date is 1 part
            if ( header.record_description.gps_enabled )
                expected_record_parts -= LogHeader.PARTS_GPS_COUNT;     // Subtract the GPS data count

            // Record parts should be 1 (for the date) + 5 per each probe
            // If probes are of different detector types (peak, max-hold, etc.) then record will have
            // correspondingly more data
            if ( record_parts.Length == 0 || expected_record_parts < 0 || expected_record_parts % PARTS_PER_PROBE_COUNT != 0 || (expected_record_parts/PARTS_PER_PROBE_COUNT) != header.record_description.probe.Count )
            {
                parse_error = true;
            }
            else
            {
                if ( !DateTime.TryParseExact( record_parts[0], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _date ) )
                {
                    parse_error = true;
                }
                else
                {
                    // Now parse the data
                    Int32 index = 1;
                    for( Int32 i = 0; i < header.record_description.probe.Count; ++i )
                    {
                        double peak_val;
                        double avg_val;
                        double avg_max_val;
                        Int32 alarm;
                        FieldUnits.Units  units = FieldUnits.Units.E_field_strength_percent;      // OK to default to this for legacy logfiles

                        // The index advances even when parsing fails, so later fields stay
                        // aligned.
                        if ( !Double.TryParse( record_parts[index++], NumberStyles.Number, CultureInfo.InvariantCulture, out peak_val ) )
                            parse_error = true;
                        if ( !Double.TryParse( record_parts[index++], NumberStyles.Number, CultureInfo.InvariantCulture, out avg_val ) )
                            parse_error = true;
                        // A missing or unreadable avg max reads as 0 rather than failing the
                        // record.
                        if ( !Double.TryParse( record_parts[index++], NumberStyles.Number, CultureInfo.InvariantCulture, out avg_max_val ) )
                            avg_max_val = 0;

                        // The only unit v3 allows is "%". The real unit is taken from the probe's
                        // field.
                        if ( record_parts[index++] != "%" ) 
                            parse_error = true;

                        if ( !Int32.TryParse( record_parts[index++], out alarm ) )
                            parse_error = true;

                        if ( !parse_error )
                        {
                            switch( header.record_description.probe[i].field )
                            {
                                case EmData.Field.E:
                                    units = FieldUnits.Units.E_field_strength_percent;
                                    break;
                                case EmData.Field.H:
                                    units = FieldUnits.Units.H_field_strength_percent;
                                    break;
                                default:
                                    parse_error = true;
                                    break;
                            }

                            _samples.Add( new LogRecordSample( header.record_description.probe[i].field, units, peak_val, avg_val, avg_max_val, alarm ) );
                        }
                    }

                    // Parse the GPS data
                    if ( header.record_description.gps_enabled )
                    {
                        ParseGpsData( record_parts[index++], record_parts[index++], record_parts[index++] );
                    }
                }
            }

            // Any error empties the record. No partial data is kept.
            if ( parse_error )
                _samples.Clear();           // Discard any data we may have been able to parse
        }
    }
}

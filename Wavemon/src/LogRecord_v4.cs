/*
 * Parses one semicolon-separated log line in the v4 layout, where the header's record description
 * gives the column of the date, of each probe's units and alarm, of each detector's values and of
 * the GPS fields. The constructor checks the field count, parses the date, hands each probe to
 * ParseProbe and then reads the GPS fields. ParseProbe and the constructor share the inherited
 * parse_error flag, and any error found by the end clears every sample, so a record is kept whole
 * or empty. ParseUnitsFromString maps unit strings to field units.
 */
using System;
using System.Globalization;
using System.Linq;
using Physics;
using GeoLoc;
using WavemonSpecs;

namespace Wavemon
{
    public class LogRecord_v4 : LogRecord
    {
        internal LogRecord_v4( LogHeader header, String line )
        {
            // RemoveEmptyEntries drops empty fields, so two adjacent semicolons collapse and the
            // header's column indices count only non-empty entries.
            String[] record_parts = line.Split( new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries );

            // Without GPS, a line with 4 parts and 3 probes gives 3, which passes the check below,
            // while 3 parts would give 2 and fail. This check only sets a lower bound, since each
            // probe may span many columns.
            Int32 expected_record_parts = record_parts.Length - 1;          // date is 1 part
            if ( header.record_description.gps_enabled )
                expected_record_parts -= LogHeader.PARTS_GPS_COUNT;     // Subtract the GPS data count

            // Check we got the expected number of record parts
            if ( record_parts.Length == 0 || expected_record_parts < 0 || expected_record_parts < header.record_description.probe.Count )
            {
                parse_error = true;
            }
            else
            {
                // Parse the date/time field
                if ( header.record_description.col_index_date >= record_parts.Length || 
                     !DateTime.TryParseExact( record_parts[header.record_description.col_index_date], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _date ) )
                {
                    // A date column beyond the split fields, or text that does not match
                    // yyyy-MM-dd HH:mm:ss in the invariant culture, fails the whole record.
                    parse_error = true;
                }
                else
                {
                   // ParseProbe's return value is not used. The loop stops through the shared
                   // parse_error flag, so probes after the first error are not parsed.
                   for( Int32 i = 0; !parse_error && i < header.record_description.probe.Count; ++i )
                        ParseProbe( header, record_parts, header.record_description.probe[i] );

                    // Parse the GPS data
                    if ( !parse_error && header.record_description.gps_enabled )
                    {
                        // Each of the three GPS columns must fall inside the split fields before
                        // ParseGpsData is called with latitude, longitude and height.
                        if ( header.record_description.col_index_gps_lat >= record_parts.Length ||
                             header.record_description.col_index_gps_long >= record_parts.Length ||
                             header.record_description.col_index_height >= record_parts.Length )
                            parse_error = true;
                        else
                            ParseGpsData( record_parts[header.record_description.col_index_gps_lat], record_parts[header.record_description.col_index_gps_long], record_parts[header.record_description.col_index_height] );
                    }
                }
            }

            // Samples added by probes parsed before the error are discarded as well.
            if ( parse_error )
                _samples.Clear();
        }
        /// <summary>
        /// Appends one sample per data type of the probe to _samples and returns the negation of
        /// parse_error. A unit string that cannot be matched, or an alarm that is not an integer,
        /// does not raise an error. Instead, each data type gets an Invalid sample with zero
        /// values, which keeps the number of samples per probe fixed.
        /// </summary>
        private bool ParseProbe( LogHeader header, String[] record_parts, LogHeaderDataPerProbe probe )
        {
            // Check there is an entry for the type of probe and the probe data units and alarm status
            if ( probe.column_index_units < 0 || probe.column_index_units >= record_parts.Length ||
                probe.column_index_alarm < 0 || probe.column_index_alarm >= record_parts.Length )
            {
                parse_error = true;
            }
            else
            {
                // Parse the units and alarm state
                FieldUnits.Units units;
                Int32 alarm;

                if ( !ParseUnitsFromString( header, probe.field, record_parts[probe.column_index_units], out units ) ||
                     !Int32.TryParse( record_parts[probe.column_index_alarm], out alarm ) )
                {
                    // If probe not detected, ad log records fir each expected measurement type
                    for( Int32 i = 0; i < probe.per_data_type.Count; ++i )
                        _samples.Add( new LogRecordSample( EmData.Field.Invalid, EmData.DetectorType.Invalid, FieldUnits.Units.Invalid, 0, 0, 0 ) );
                }
                else
                {
                    // Parse each of the data types
                    for ( Int32 i = 0; !parse_error && i < probe.per_data_type.Count; ++i )
                    {
                        // The value -1 stays for any column that the header marks absent with a
                        // negative index. The Double.TryParse results are ignored, and a failed
                        // parse sets the value to 0, so "abc" in a present column yields 0 rather
                        // than -1.
                        double inst_val = -1.0;
                        double peak_val = -1.0;
                        double avg_val = -1.0;
                        double avg_peak_val = -1.0;
                        Boolean has_avg_data = false;

                        if( probe.per_data_type[i].index_inst >= 0 )
                        {
                            if ( probe.per_data_type[i].index_inst >= record_parts.Length )
                            {
                                // An index past the end sets the error and ends the loop after
                                // this data type, which leaves the samples of earlier data types
                                // for the constructor to clear.
                                parse_error = true;
                            }
                            else
                                Double.TryParse( record_parts[probe.per_data_type[i].index_inst], NumberStyles.Number, CultureInfo.InvariantCulture, out inst_val );
                        }

                        if ( probe.per_data_type[i].index_max >= 0 )
                        {
                            if ( probe.per_data_type[i].index_max >= record_parts.Length )
                            {
                                parse_error = true;
                            }
                            else
                                Double.TryParse( record_parts[probe.per_data_type[i].index_max], NumberStyles.Number, CultureInfo.InvariantCulture, out peak_val );
                        }
                        if ( probe.per_data_type[i].index_avg >= 0 )
                        {
                            if ( probe.per_data_type[i].index_avg >= record_parts.Length )
                            {
                                parse_error = true;
                            }
                            else
                            {
                                // Either an average column or an average-max column switches the
                                // sample to the averaging constructor.
                                has_avg_data = true;
                                Double.TryParse( record_parts[probe.per_data_type[i].index_avg], NumberStyles.Number, CultureInfo.InvariantCulture, out avg_val );
                            }
                        }

                        if ( probe.per_data_type[i].index_avg_max >= 0 )
                        {
                            if ( probe.per_data_type[i].index_avg_max >= record_parts.Length )
                            {
                                parse_error = true;
                            }
                            else
                            {
                                has_avg_data = true;
                                Double.TryParse( record_parts[probe.per_data_type[i].index_avg_max], NumberStyles.Number, CultureInfo.InvariantCulture, out avg_peak_val );
                            }
                        }

                        if ( !parse_error )
                        {
                            // With averaging data, the sample takes inst, avg and avg_peak, and
                            // peak_val is not passed. Otherwise it takes inst and peak. For
                            // example, index_inst 3, index_max 4 and both average indices at -1
                            // give a sample built from columns 3 and 4.
                            if( has_avg_data )
                                _samples.Add( new LogRecordSample( probe.field, probe.per_data_type[i].detector, units, inst_val, avg_val, avg_peak_val, alarm ) );
                            else
                                _samples.Add( new LogRecordSample( probe.field, probe.per_data_type[i].detector, units, inst_val, peak_val, alarm ) );
                        }
                    }
                }
            }

            return !parse_error;
        }

        // Parse the units string to retrieve a Units value. Return true if the unit could be parsed, false otherwise
        // due to the unit value being invalid or not in the correct format. The correct format is a field within 
        // the record currently being parsed in the log file. 
        private bool ParseUnitsFromString( LogHeader header, EmData.Field field, String unit_str, out FieldUnits.Units unit )
        {
            Boolean valid = false;
            unit = FieldUnits.Units.Invalid;

            // The strings "%E" and "%H" are accepted only for the matching field, so "%H" on an E
            // probe returns false with the unit left Invalid.
            if ( unit_str == "%E" )
            {
                if ( field == EmData.Field.E )
                {
                    unit = FieldUnits.Units.E_field_strength_percent;
                    valid = true;
                }
            }
            else if ( unit_str == "%H" )
            {
                if ( field == EmData.Field.H )
                {
                    unit = FieldUnits.Units.H_field_strength_percent;
                    valid = true;
                }
            }
            else if ( unit_str == "%W" )
            {
                if ( field == EmData.Field.E )
                {
                    unit = FieldUnits.Units.E_power_density_percent;
                    valid = true;
                }
                else if ( field == EmData.Field.H )
                {
                    unit = FieldUnits.Units.H_power_density_percent;
                    valid = true;
                }
            }
            else if ( unit_str == "%" )
            {
                // A bare % means field strength on SINGLE_FIELD products and power density on
                // every other product.
                if ( header.model_by_serial.product_specs.product_id == WavemonProductSpecs.Product.SINGLE_FIELD )
                {
                    if ( field == EmData.Field.E )
                    {
                        unit = FieldUnits.Units.E_field_strength_percent;
                        valid = true;
                    }
                    else if ( field == EmData.Field.H )
                    {
                        unit = FieldUnits.Units.H_field_strength_percent;
                        valid = true;
                    }
                }
                else if ( field == EmData.Field.E )
                {
                    unit = FieldUnits.Units.E_power_density_percent;
                    valid = true;
                }
                else if ( field == EmData.Field.H )
                {
                    unit = FieldUnits.Units.H_power_density_percent;
                    valid = true;
                }
            }
            else
            {
                // Get all the values of the units enum and find it in the units string
                foreach( FieldUnits.Units u in Enum.GetValues( typeof( FieldUnits.Units ) ) )
                {
                    // String.Compare here is case-sensitive and culture-sensitive. Every enum
                    // value is tried without a break, so if several unit strings matched, the last
                    // one in enum order would win. The probe's field is not checked on this path.
                    if ( String.Compare( unit_str, FieldUnits.GetUnitString( u ) ) == 0 )
                    {
                        unit = u;
                        valid = true;
                    }
                }
            }

            return valid;
        }
        
    }
}

/*
 * Turns the text reply of the calibration-data request into a reference voltage and per-probe
 * calibration samples. The constructor splits the reply into records, reads Ref_mV from the first
 * one, and passes each later record to the newer-format parser, falling back to the older one.
 * Both parsers supply their E and H patterns to ParseFromPattern, which reads the probe number and
 * detector, extracts the numbers through ParseValues, and adds one sample to device_calib_data. A
 * bad reference voltage, a bad number or a record neither parser accepts sets error_found, which
 * is read alongside the collected data.
 */
using CommProtocol;
using Physics;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using ProbeSpecs;
using static ProbeSpecs.Probes;

namespace WavemonCalibratorCommands
{
    /// <summary>
    /// Reply get calibration data
    /// </summary>
    public class ReplyGetCalibrationData : ReplyWavemonCalibrator
    {
        /// <summary>
        /// Matches float values
        /// </summary>
        private const string FLOAT_REGEX_PATTERN = @"[+-]?[0-9]+(?:\.[0-9]*)?";
        /// <summary>
        /// Ref volatame in mv
        /// </summary>
        float _ref_voltage_mV;
        /// <summary>
        /// Re volatage in mv.
        /// </summary>
        public float ref_voltage_mv { get { return _ref_voltage_mV; } }
        /// <summary>
        /// Wavemon respone data
        /// </summary>
        DeviceCalibrationData _device_calib_data = new DeviceCalibrationData();

        /// <summary>
        /// Calibration data
        /// </summary>
        public DeviceCalibrationData device_calib_data { get { return _device_calib_data; } }

        /// <summary>
        /// Error flag
        /// </summary>
        bool _error_found;

        /// <summary>
        /// Error flag
        /// </summary>
        public bool error_found { get { return _error_found; } }

        /// <summary>
        /// Parse reply
        /// </summary>
        /// <param name="text"></param>
        public ReplyGetCalibrationData(string text) : base(CommandGetCalibrationData.CMD_ID)
        {
            // WP19F/W15/LF/OCT13/2013    Ref_mV:1000.00    
            //      2/WP03/DC    mVEx:   -0.024708  FEx:     22.1025   mVEy:   -0.085665  FEy:     14.5032   mVEz:   -0.048942  FEz:      7.7209
            //      mVHx:   -0.001651  FHx:      0.1034   mVHy:   -0.004950  FHy:      0.2950   mVHz:   -0.030389  FHz:      0.7651 
            //      2/WP03/PEAK    mVEx:   -0.035572  FEx:     31.8302   mVEy:   -0.080147  FEy:     13.5665   mVEz:   -0.056692  FEz:      8.9441
            //      mVHx:   -0.001872  FHx:      0.1172   mVHy:   -0.004721  FHy:      0.2814   mVHz:   -0.027346  FHz:      0.6884  
            //      3/WP03/DC    mVEx:   -0.023794  FEx:     21.2851   mVEy:   -0.086492  FEy:     14.6471   mVEz:   -0.043585  FEz:      6.8777   
            //      mVHx:    0.004437  FHx:      0.2780   mVHy:   -0.002245  FHy:      0.1338   mVHz:   -0.029649  FHz:      0.7461 
            //      3/WP03/PEAK    mVEx:   -0.037232  FEx:     33.3182   mVEy:   -0.077798  FEy:     13.1706   mVEz:   -0.043847  FEz:      6.9188
            //      mVHx:    0.004368  FHx:      0.2736   mVHy:   -0.002045  FHy:      0.1219   mVHz:   -0.026472  FHz:      0.6665 
            string reply_text = text.Trim(new char[] { '\t' });
            // Records are separated by semicolons and empty segments are dropped, so a reply made
            // only of tabs and semicolons leaves no records and is flagged as an error.
            string[] lines = reply_text.Split(new string[] { ";" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length < 1)
            {
                _error_found = true;
            }
            else
            {
                // The first record is taken to hold only the reference voltage; calibration
                // records start at index 1.
                ParseReferenceVoltage(lines[0]);
                for (int i = 1; i < lines.Length; i++)
                {
                    // The newer format must be tried first: the older patterns are not anchored,
                    // so they would also match a newer record and silently drop its total field
                    // value.
                    if(!ParseCalibrationDataFrom1_13(lines[i]) && !ParseCalibrationDataUntilFw1_12(lines[i]))
                    {
                        _error_found = true;
                    }
                }
            }
        }

        /// <summary>
        /// Expects seven tab-separated name:value fields per field type, the last being the total
        /// (FEt or FHt), for example mVEx:-0.02 FEx:22.1 ... FEt:27.5 joined by tabs.
        /// </summary>
        bool ParseCalibrationDataFrom1_13(string calib_data_str)
        {
            string pattern_E =
                @"mVEx:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"FEx:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"mVEy:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"FEy:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"mVEz:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"FEz:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"FEt:[+-]?[0-9]+(?:\.[0-9]*)?";
            string pattern_H =
                @"mVHx:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"FHx:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"mVHy:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"FHy:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"mVHz:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"FHz:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"FHt:[+-]?[0-9]+(?:\.[0-9]*)?";
            return ParseFromPattern(pattern_E, pattern_H, calib_data_str);
        }

        /// <summary>
        /// Same as the newer format but with six fields, ending at FEz or FHz; the total is then
        /// computed in ParseFromPattern.
        /// </summary>
        bool ParseCalibrationDataUntilFw1_12(string calib_data_str)
        {
            string pattern_E =
                @"mVEx:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"FEx:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"mVEy:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"FEy:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"mVEz:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"FEz:[+-]?[0-9]+(?:\.[0-9]*)?";
            string pattern_H =
                @"mVHx:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"FHx:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"mVHy:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"FHy:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"mVHz:[+-]?[0-9]+(?:\.[0-9]*)?" + "\t" +
                @"FHz:[+-]?[0-9]+(?:\.[0-9]*)?";
            return ParseFromPattern(pattern_E, pattern_H, calib_data_str);
        }

        /// <summary>
        /// Returns false only when the probe number, the detector-independent field block or a
        /// pattern match fails; a record with no "mV" after its first character returns true
        /// without adding a sample.
        /// </summary>
        bool ParseFromPattern(string E_pattern, string H_pattern, string calib_data_str)
        {
            bool error_found = false; 
            string pattern_WP = @"WP\d*";
            string pattern_PEAK = @"\d/WP\d{2}/PEAK";
            string pattern_DC = @"\d/WP\d{2}/DC";
            Regex wp_regex = new Regex(pattern_WP);
            Regex peak_regex = new Regex(pattern_PEAK);
            Regex dc_regex = new Regex(pattern_DC);
            MatchCollection coll = wp_regex.Matches(calib_data_str);
            ProbeType wp_type = default(ProbeType);
            // Exactly one WP token is required; a record with none or several is rejected.
            if (coll.Count != 1)
            {
                error_found = true;
            }
            else
            {
                // For example "WP03" becomes "03", parses as 3 and is cast to ProbeType 3; the
                // cast accepts any integer, and a bare "WP" fails to parse.
                string wp_str = coll[0].Value.Replace("WP", string.Empty);
                int wp_type_int;
                if (!int.TryParse(wp_str, out wp_type_int))
                {
                    error_found = true;
                }
                else
                {
                    wp_type = (ProbeType)wp_type_int;
                }
            }
            Physics.EmData.DetectorType detector = Physics.EmData.DetectorType.Invalid;
            // PEAK is checked before DC, and any record matching neither is treated as an RMS
            // detector.
            if (peak_regex.IsMatch(calib_data_str))
            {
                detector = Physics.EmData.DetectorType.Peak;
            }
            else if (dc_regex.IsMatch(calib_data_str))
            {
                detector = Physics.EmData.DetectorType.Dc;
            }
            else
            {
                detector = Physics.EmData.DetectorType.Rms;
            }
            // Cutting the record at its first "mV" leaves only the value block, so the probe and
            // detector header cannot interfere with the E and H patterns.
            int mv_prefix = calib_data_str.IndexOf("mV", 0);
            if (mv_prefix > 0)
            {
                calib_data_str = calib_data_str.Substring(mv_prefix);
                Regex E_regex = new Regex(E_pattern);
                Regex H_regex = new Regex(H_pattern);
                Physics.FieldUnits.Units units = Physics.FieldUnits.Units.V_m;
                float[] vals = new float[6];
                // When both an E block and an H block are present, the E block wins and the H
                // values are ignored.
                if (E_regex.IsMatch(calib_data_str))
                {
                    units = Physics.FieldUnits.Units.V_m;
                    vals = ParseValues(E_regex.Matches(calib_data_str)[0].Value);
                }
                else if (H_regex.IsMatch(calib_data_str))
                {
                    units = Physics.FieldUnits.Units.A_m_H;
                    vals = ParseValues(H_regex.Matches(calib_data_str)[0].Value);
                }
                else
                {
                    error_found = true;
                }
                if(!error_found)
                {
                    // Even indexes hold the mV readings for x, y and z; odd indexes hold the
                    // matching field strengths, and index 6 holds the total when present.
                    ProbeVoltages voltages = new ProbeVoltages(vals[0], vals[2], vals[4], Voltage.Unit.mV);
                    Physics.FieldValue reply_data = null;
                    if (vals.Length >= 7) // Calibration from fw. 1.13 init sample returns total field
                    {
                        reply_data = Physics.FieldValue.NewSample(vals[6], vals[1], vals[3], vals[5], units, detector, Physics.EmData.Filtering.Variable);
                    }
                    else if (vals.Length >= 6)
                    {
                        // With no total in the reply, the total is the root-sum-square of the
                        // field-strength axes. For example, 22.1, 14.5 and 7.7 give about 27.5.
                        reply_data = Physics.FieldValue.NewSample(System.Math.Sqrt(vals[1] * vals[1] + vals[3] * vals[3] + vals[5] * vals[5]), vals[1], vals[3], vals[5], units, detector, Physics.EmData.Filtering.Variable);
                    }
                    // Each accepted record adds its own one-sample set under its probe type, so DC
                    // and PEAK records for the same probe are added separately.
                    ProbeSampleSet sample_set = new ProbeSampleSet();
                    sample_set.Add(new ProbeSample(reply_data, voltages));
                    _device_calib_data.AddSampleByProbe(wp_type, sample_set);
                }
            }
            return !error_found;
        }

        /// <summary>
        /// Returns array of floats parsed.
        /// </summary>
        /// <param name="values_str"></param>
        /// <returns></returns>
        float[] ParseValues(string values_str)
        {
            List<float> values = new List<float>();
            // Splits a matched block such as "mVEx:-0.024708\tFEx:22.1025" into name:value fields
            // and returns -0.024708 and 22.1025 in order.
            string[] fields = values_str.Split(new string[] { "\t" }, System.StringSplitOptions.RemoveEmptyEntries);
            Regex val_regex = new Regex(FLOAT_REGEX_PATTERN);
            for (int i = 0; i < fields.Length; i++)
            {
                // Each field must hold exactly one number; the name part has no digits, so
                // "mVEx:-0.024708" yields the single match -0.024708.
                MatchCollection coll = val_regex.Matches(fields[i]);
                float val = float.MinValue;
                // Parsing uses the invariant culture, so a dot is always the decimal separator
                // whatever the machine's regional settings are.
                if (coll.Count != 1 || !float.TryParse(coll[0].Value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo, out val))
                {
                    // A bad field sets the reply-wide flag rather than the caller's local result,
                    // and its value is skipped, so the returned array is shorter.
                    _error_found = true;
                }
                else
                {
                    values.Add(val);
                }
            }
            return values.ToArray();
        }

        /// <summary>
        /// Parse reference volatage.
        /// </summary>
        /// <param name="first_line"></param>
        void ParseReferenceVoltage(string first_line)
        {
            // Matches the value after the Ref_mV tag, for example "Ref_mV:1000.00" gives 1000.0.
            string pattern_ref_mV = @"Ref_mV:[+-]?[0-9]+(?:\.[0-9]*)?";
            Regex regex_ref_mV = new Regex(pattern_ref_mV);
            MatchCollection coll = regex_ref_mV.Matches(first_line);
            // Zero or several Ref_mV tags in the first record both count as an error, and
            // ref_voltage_mv then stays at 0.
            if (coll.Count != 1)
            {
                _error_found = true;
            }
            else
            {
                string val = coll[0].Value.Replace("Ref_mV:", string.Empty);
                // TryParse writes straight into the field, so a failed parse also leaves
                // ref_voltage_mv at 0.
                if (!float.TryParse(val, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo, out _ref_voltage_mV))
                {
                    _error_found = true;
                }
            }
        }
    }
}

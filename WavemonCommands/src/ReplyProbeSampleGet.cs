/*
 * Turns the text of a PROBE_SAMPLE_GET reply into named values kept by the base reply class, then
 * reads them back through getters. All parsing happens once, in the constructor. If the text
 * contains any group prefix, each field is offered to the RMS, peak and DC parsers in turn and a
 * trailing "stamp_ms/" value is stored; otherwise the text is read by position as 21 RMS-plus-peak
 * values or 11 RMS values. Each parser stores values with EncodeAndAddParam under the TAG_ keys,
 * and every getter looks them up by the same key through GetParam, so a key renamed on one side
 * must change on both.
 */
using ProbeSpecs;
using Physics;
using System;
namespace WavemonCommands
{
    /// <summary>
    /// Measurement sample holding RMS, peak and DC groups, each with per-axis values, millivolt
    /// signal and noise, and a millisecond timestamp.
    /// </summary>
    public class ReplyProbeSampleGet : ReplyWavemon
    {
        /// <summary>
        /// Field prefixes of the tagged reply form. Any of the first three appearing anywhere in
        /// the text makes the constructor choose that form, and each group parser strips its prefix
        /// before splitting the values.
        /// </summary>
        private const string RMS_DATA_TYPE_TAG = "rms/";
        private const string PEAK_DATA_TYPE_TAG = "peak/";
        private const string DC_DATA_TYPE_TAG = "dc/";
        private const string TIMESTAMP_DATA_TYPE_TAG = "stamp_ms/";
        /// <summary>
        /// These are storage keys, not reply text: the parsers write under these names and the
        /// getters read the same names, so each must stay unique across the RMS, peak and DC
        /// groups.
        /// </summary>
        private const string TAG_RMS_AVG = "rms_avg";          
        private const string TAG_RMS_POWER = "rms_power";        
        private const string TAG_RMS_X = "rms_x";                
        private const string TAG_RMS_Y = "rms_y";                 
        private const string TAG_RMS_Z = "rms_z";                 
        private const string TAG_RMS_mV_X = "rms_mVx";                
        private const string TAG_RMS_mV_Y = "rms_mVy";                 
        private const string TAG_RMS_mV_Z = "rms_mVz";                 
        private const string TAG_RMS_NOISE_X = "rms_nx";                
        private const string TAG_RMS_NOISE_Y = "rms_ny";                 
        private const string TAG_RMS_NOISE_Z = "rms_nz";                 
        private const string TAG_P_POWER = "p_power";
        private const string TAG_P_X = "p_x";                    
        private const string TAG_P_Y = "p_y";                    
        private const string TAG_P_Z = "p_z";                    
        private const string TAG_P_mV_X = "p_mVx";                    
        private const string TAG_P_mV_Y = "p_mVy";                    
        private const string TAG_P_mV_Z = "p_mVz";                    
        private const string TAG_P_NOISE_X = "p_nx";                    
        private const string TAG_P_NOISE_Y = "p_ny";                    
        private const string TAG_P_NOISE_Z = "p_nz";                    
        private const string TAG_DC_POWER = "dc_power";
        private const string TAG_DC_X = "dc_x";
        private const string TAG_DC_Y = "dc_y";
        private const string TAG_DC_Z = "dc_z";
        private const string TAG_DC_mV_X = "dc_mVx";
        private const string TAG_DC_mV_Y = "dc_mVy";
        private const string TAG_DC_mV_Z = "dc_mVz";
        private const string TAG_DC_NOISE_X = "dc_nx";
        private const string TAG_DC_NOISE_Y = "dc_ny";
        private const string TAG_DC_NOISE_Z = "dc_nz";
        /// <summary>
        /// Timestamp in milliseconds, found by the "stamp_ms/" prefix inside the reply text.
        /// </summary>
        private const string TAG_TIMESTAMP = "stamp_ms";

        /// <summary>
        /// Only the RMS group carries an average, at index 0 in both the tagged and the untagged
        /// layouts.
        /// </summary>
        public float rms_avg
        {
            get
            {
                float r;
                // GetParam's found flag is dropped here and in the other float getters, so a key
                // that was never stored yields whatever GetParam puts in r on failure;
                // rms_available tells whether the value is real.
                GetParam(TAG_RMS_AVG, out r);
                return r;
            }
        }
        public float rms_x
        {
            get
            {
                float r;
                GetParam(TAG_RMS_X, out r);
                return r;
            }
        }
        public float rms_y
        {
            get
            {
                float r;
                GetParam(TAG_RMS_Y, out r);
                return r;
            }
        }
        public float rms_z
        {
            get
            {
                float r;
                GetParam(TAG_RMS_Z, out r);
                return r;
            }
        }
        /// <summary>
        /// Peak axes come from indices 1 to 3 of a "peak/" group or from indices 12 to 14 of the
        /// 21-field untagged form.
        /// </summary>
        public float p_x
        {
            get
            {
                float r;
                GetParam(TAG_P_X, out r);
                return r;
            }
        }
        public float p_y
        {
            get
            {
                float r;
                GetParam(TAG_P_Y, out r);
                return r;
            }
        }
        public float p_z
        {
            get
            {
                float r;
                GetParam(TAG_P_Z, out r);
                return r;
            }
        }
        /// <summary>
        /// RMS power is index 1 of both RMS layouts, right after the average.
        /// </summary>
        public float rms_power
        {
            get
            {
                float r;
                GetParam(TAG_RMS_POWER, out r);
                return r;
            }
        }
        /// <summary>
        /// Peak power is the first value of a "peak/" group and index 11 of the 21-field form.
        /// </summary>
        public float p_power
        {
            get
            {
                float r;
                GetParam(TAG_P_POWER, out r);
                return r;
            }
        }
        /// <summary>
        /// Missing axes default to 0 mV, so a partial reply still produces a full ProbeVoltages.
        /// </summary>
        public ProbeVoltages rms_noise
        {
            get
            {
                float x;
                if (!GetParam(TAG_RMS_NOISE_X, out x))
                { x = 0.0f; }
                float y;
                if (!GetParam(TAG_RMS_NOISE_Y, out y))
                { y = 0.0f; }
                float z;
                if (!GetParam(TAG_RMS_NOISE_Z, out z))
                { z = 0.0f; }
                // Floats are widened to double and tagged as millivolts with no scaling, so a
                // stored value of 1.5 becomes 1.5 mV.
                return new ProbeVoltages((double)x, (double)y, (double)z, Voltage.Unit.mV);
            }
        }
        /// <summary>
        /// Reads the mV keys, which are filled from indices 5 to 7 of the RMS group in every
        /// layout, with the same zero fill as rms_noise.
        /// </summary>
        public ProbeVoltages rms_signal
        {
            get
            {
                float x;
                if (!GetParam(TAG_RMS_mV_X, out x))
                { x = 0.0f; }
                float y;
                if (!GetParam(TAG_RMS_mV_Y, out y))
                { y = 0.0f; }
                float z;
                if (!GetParam(TAG_RMS_mV_Z, out z))
                { z = 0.0f; }
                return new ProbeVoltages((double)x, (double)y, (double)z, Voltage.Unit.mV);
            }
        }
        /// <summary>
        /// Peak noise and signal are stored only by a "peak/" field or by the 21-field form; after
        /// an 11-field reply both getters return three zeros.
        /// </summary>
        public ProbeVoltages p_noise
        {
            get
            {
                float x;
                if (!GetParam(TAG_P_NOISE_X, out x))
                { x = 0.0f; }
                float y;
                if (!GetParam(TAG_P_NOISE_Y, out y))
                { y = 0.0f; }
                float z;
                if (!GetParam(TAG_P_NOISE_Z, out z))
                { z = 0.0f; }
                return new ProbeVoltages((double)x, (double)y, (double)z, Voltage.Unit.mV);
            }
        }
        public ProbeVoltages p_signal
        {
            get
            {
                float x;
                if (!GetParam(TAG_P_mV_X, out x))
                { x = 0.0f; }
                float y;
                if (!GetParam(TAG_P_mV_Y, out y))
                { y = 0.0f; }
                float z;
                if (!GetParam(TAG_P_mV_Z, out z))
                { z = 0.0f; }
                return new ProbeVoltages((double)x, (double)y, (double)z, Voltage.Unit.mV);
            }
        }
        /// <summary>
        /// DC values are stored only by a "dc/" field in the tagged form, so any untagged reply
        /// leaves dc_noise and dc_signal at 0 mV on all axes.
        /// </summary>
        public ProbeVoltages dc_noise
        {
            get
            {
                float x;
                if (!GetParam(TAG_DC_NOISE_X, out x))
                { x = 0.0f; }
                float y;
                if (!GetParam(TAG_DC_NOISE_Y, out y))
                { y = 0.0f; }
                float z;
                if (!GetParam(TAG_DC_NOISE_Z, out z))
                { z = 0.0f; }
                return new ProbeVoltages((double)x, (double)y, (double)z, Voltage.Unit.mV);
            }
        }
        public ProbeVoltages dc_signal
        {
            get
            {
                float x;
                if (!GetParam(TAG_DC_mV_X, out x))
                { x = 0.0f; }
                float y;
                if (!GetParam(TAG_DC_mV_Y, out y))
                { y = 0.0f; }
                float z;
                if (!GetParam(TAG_DC_mV_Z, out z))
                { z = 0.0f; }
                return new ProbeVoltages((double)x, (double)y, (double)z, Voltage.Unit.mV);
            }
        }
        /// <summary>
        /// Like the other float getters, this ignores whether the key exists; check dc_available,
        /// which is false for every untagged reply.
        /// </summary>
        public float dc_power
        {
            get
            {
                float r;
                GetParam(TAG_DC_POWER, out r);
                return r;
            }
        }
        public float dc_x
        {
            get
            {
                float r;
                GetParam(TAG_DC_X, out r);
                return r;
            }
        }
        public float dc_y
        {
            get
            {
                float r;
                GetParam(TAG_DC_Y, out r);
                return r;
            }
        }
        public float dc_z
        {
            get
            {
                float r;
                GetParam(TAG_DC_Z, out r);
                return r;
            }
        }

        /// <summary>
        /// True only when the average, the power and all three axis values were stored; the signal
        /// and noise tags are not checked.
        /// </summary>
        public bool rms_available
        {
            get
            {
                // Only the found flags matter; each call overwrites fVal and the value is then
                // discarded.
                float fVal = 0.0f;
                // Because &= is used rather than &&, GetParam runs for every key even after a
                // miss; the final result is the same either way.
                bool b = GetParam( TAG_RMS_AVG, out fVal );
                b &= GetParam( TAG_RMS_POWER, out fVal );
                b &= GetParam( TAG_RMS_X, out fVal );
                b &= GetParam( TAG_RMS_Y, out fVal );
                b &= GetParam( TAG_RMS_Z, out fVal );

                return b;
            }
        }

        /// <summary>
        /// True only when the peak power and all three axes were stored.
        /// </summary>
        public bool peak_available
        {
            get
            {
                float fVal = 0.0f;
                bool b = GetParam( TAG_P_POWER, out fVal );
                b &= GetParam( TAG_P_X, out fVal );
                b &= GetParam( TAG_P_Y, out fVal );
                b &= GetParam( TAG_P_Z, out fVal );

                return b;
            }
        }

        /// <summary>
        /// True only when the DC power and all three axes were stored.
        /// </summary>
        public bool dc_available
        {
            get
            {
                float fVal = 0.0f;
                bool b = GetParam( TAG_DC_POWER, out fVal );
                b &= GetParam( TAG_DC_X, out fVal );
                b &= GetParam( TAG_DC_Y, out fVal );
                b &= GetParam( TAG_DC_Z, out fVal );

                return b;
            }
        }

        /// <summary>
        /// A ulong is used because a millisecond counter could run past the range of a uint.
        /// </summary>
        public ulong stamp_ms
        {
            get
            {
                ulong r;
                // The timestamp is stored only in the tagged form, and only when a "stamp_ms/"
                // prefix was found, so after an untagged reply this returns whatever GetParam
                // leaves in r.
                GetParam(TAG_TIMESTAMP, out r);
                return r;
            }
        }

        #region Ctor'n graveyard
        /// <summary>
        /// The base receives only the command name; every parameter is added afterwards through
        /// EncodeAndAddParam, so the getters see nothing that the branches below did not store.
        /// </summary>
        public ReplyProbeSampleGet(string text)
            :
            base("PROBE_SAMPLE_GET")
        {
            string[] sa;

            // Check if the message is in the form of "XX_data_type/... y_data_type/... TIMESTAMP/..."
            if (text.Contains(RMS_DATA_TYPE_TAG) || text.Contains(PEAK_DATA_TYPE_TAG) || text.Contains(DC_DATA_TYPE_TAG))
            {
                // Each field is tried as RMS, then peak, then DC; any field that matches none of
                // them, the timestamp field included, is ignored.
                if (SplitParametersIfEnough(text, 1, out sa))
                {
                    // The three prefixes differ, so at most one parser can accept a field; the
                    // nesting only skips the remaining parsers once one has succeeded. A group
                    // with too few values fails in its own parser and is rejected by prefix in the
                    // others, so its keys are left unset and its _available flag stays false.
                    foreach (string str in sa)
                    {
                        if (!ParseRMSDataString(str))
                        {
                            if (!ParsePeakDataString(str))
                            {
                                ParseDcDataString(str);
                            }
                        }
                    }

                    // Try to parse timestamp string
                    int idx_time = text.LastIndexOf(TIMESTAMP_DATA_TYPE_TAG);
                    // The timestamp is read only inside the successful split, and from the last
                    // "stamp_ms/" in the whole text. Everything after it, up to the end of the
                    // text, becomes the value, so it must be the final field.
                    if (idx_time >= 0)
                    {
                        string timestampstr = text.Substring(idx_time + TIMESTAMP_DATA_TYPE_TAG.Length);
                        // Strips spaces and semicolons at both ends, so "stamp_ms/ 12345;" leaves
                        // "12345"; other whitespace, such as a newline, is kept and reaches
                        // EncodeAndAddParam as it is.
                        timestampstr = timestampstr.Trim(new char[] { ' ', ';' });
                        EncodeAndAddParam(TAG_TIMESTAMP, timestampstr);
                    }
                }
            }
            else
            {
                // The untagged 21-field form is RMS (11 fields) followed by peak (10 fields); it
                // is tried first so the longer form wins.
                if (SplitParametersIfEnough(text, 21, out sa))  // Parameters are ordered as follow : AVG;PWR; X Y Z; NOISE_X NOISE_Y NOISE_Z
                {
                    // The values actually stored run avg, power, three axes, three mV values and
                    // three noise values at indices 0 to 10. The peak group repeats that layout
                    // without the average at indices 11 to 20.
                    EncodeAndAddParam(TAG_RMS_AVG, sa[0]);
                    EncodeAndAddParam(TAG_RMS_POWER, sa[1]);

                    EncodeAndAddParam(TAG_RMS_X, sa[2]);
                    EncodeAndAddParam(TAG_RMS_Y, sa[3]);
                    EncodeAndAddParam(TAG_RMS_Z, sa[4]);

                    EncodeAndAddParam(TAG_RMS_mV_X, sa[5]);
                    EncodeAndAddParam(TAG_RMS_mV_Y, sa[6]);
                    EncodeAndAddParam(TAG_RMS_mV_Z, sa[7]);

                    EncodeAndAddParam(TAG_RMS_NOISE_X, sa[8]);
                    EncodeAndAddParam(TAG_RMS_NOISE_Y, sa[9]);
                    EncodeAndAddParam(TAG_RMS_NOISE_Z, sa[10]);

                    EncodeAndAddParam(TAG_P_POWER, sa[11]);
                    EncodeAndAddParam(TAG_P_X, sa[12]);
                    EncodeAndAddParam(TAG_P_Y, sa[13]);
                    EncodeAndAddParam(TAG_P_Z, sa[14]);

                    EncodeAndAddParam(TAG_P_mV_X, sa[15]);
                    EncodeAndAddParam(TAG_P_mV_Y, sa[16]);
                    EncodeAndAddParam(TAG_P_mV_Z, sa[17]);

                    EncodeAndAddParam(TAG_P_NOISE_X, sa[18]);
                    EncodeAndAddParam(TAG_P_NOISE_Y, sa[19]);
                    EncodeAndAddParam(TAG_P_NOISE_Z, sa[20]);
                }
                else if (SplitParametersIfEnough(text, 11, out sa))  // Parameters are ordered as follow : AVG;PWR; X Y Z; NOISE_X NOISE_Y NOISE_Z
                {
                    // Only RMS keys are stored in this branch, so peak_available and dc_available
                    // stay false. If neither split succeeds, nothing is stored and all three flags
                    // are false.
                    EncodeAndAddParam(TAG_RMS_AVG, sa[0]);
                    EncodeAndAddParam(TAG_RMS_POWER, sa[1]);
                    EncodeAndAddParam(TAG_RMS_X, sa[2]);
                    EncodeAndAddParam(TAG_RMS_Y, sa[3]);
                    EncodeAndAddParam(TAG_RMS_Z, sa[4]);
                    EncodeAndAddParam(TAG_RMS_mV_X, sa[5]);
                    EncodeAndAddParam(TAG_RMS_mV_Y, sa[6]);
                    EncodeAndAddParam(TAG_RMS_mV_Z, sa[7]);
                    EncodeAndAddParam(TAG_RMS_NOISE_X, sa[8]);
                    EncodeAndAddParam(TAG_RMS_NOISE_Y, sa[9]);
                    EncodeAndAddParam(TAG_RMS_NOISE_Z, sa[10]);
                }
            }
        }

        /// <summary>
        /// Returns true only when the field starts with "dc/" and at least ten values follow. On
        /// false nothing has been stored, because every EncodeAndAddParam call sits after both
        /// checks.
        /// </summary>
        private bool ParseDcDataString(string str_data_type)
        {
            bool b = false;
            string[] sa;

            if (str_data_type.StartsWith(DC_DATA_TYPE_TAG))
            {
                // The prefix is removed before splitting, so "dc/1;2;3;4;5;6;7;8;9;10" yields the
                // ten parts "1" to "10"; any values past the tenth are ignored.
                str_data_type = str_data_type.Substring(DC_DATA_TYPE_TAG.Length);
                // A DC group needs 10 values: power, x, y, z, three mV values and three noise
                // values.
                if (SplitDataTypeComponentsIfEnough(str_data_type, 10, out sa))
                {
                    this.EncodeAndAddParam(TAG_DC_POWER, sa[0]);
                    this.EncodeAndAddParam(TAG_DC_X, sa[1]);
                    this.EncodeAndAddParam(TAG_DC_Y, sa[2]);
                    this.EncodeAndAddParam(TAG_DC_Z, sa[3]);
                    this.EncodeAndAddParam(TAG_DC_mV_X, sa[4]);
                    this.EncodeAndAddParam(TAG_DC_mV_Y, sa[5]);
                    this.EncodeAndAddParam(TAG_DC_mV_Z, sa[6]);
                    this.EncodeAndAddParam(TAG_DC_NOISE_X, sa[7]);
                    this.EncodeAndAddParam(TAG_DC_NOISE_Y, sa[8]);
                    this.EncodeAndAddParam(TAG_DC_NOISE_Z, sa[9]);
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// Same contract as ParseDcDataString for the "peak/" prefix, filling the P_ keys that the
        /// peak getters and peak_available read.
        /// </summary>
        private bool ParsePeakDataString(string str_data_type)
        {
            bool b = false;
            string[] sa;

            if (str_data_type.StartsWith(PEAK_DATA_TYPE_TAG))
            {
                str_data_type = str_data_type.Substring(PEAK_DATA_TYPE_TAG.Length);
                // A peak group uses the same 10-value layout as the DC group.
                if (SplitDataTypeComponentsIfEnough(str_data_type, 10, out sa))
                {
                    this.EncodeAndAddParam(TAG_P_POWER, sa[0]);
                    this.EncodeAndAddParam(TAG_P_X, sa[1]);
                    this.EncodeAndAddParam(TAG_P_Y, sa[2]);
                    this.EncodeAndAddParam(TAG_P_Z, sa[3]);
                    this.EncodeAndAddParam(TAG_P_mV_X, sa[4]);
                    this.EncodeAndAddParam(TAG_P_mV_Y, sa[5]);
                    this.EncodeAndAddParam(TAG_P_mV_Z, sa[6]);
                    this.EncodeAndAddParam(TAG_P_NOISE_X, sa[7]);
                    this.EncodeAndAddParam(TAG_P_NOISE_Y, sa[8]);
                    this.EncodeAndAddParam(TAG_P_NOISE_Z, sa[9]);
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// Same contract for "rms/", except that eleven values are required; a group with ten
        /// values, as a peak or DC group has, fails here and stores nothing.
        /// </summary>
        private bool ParseRMSDataString(string str_data_type)
        {
            bool b = false;
            string[] sa;

            if (str_data_type.StartsWith(RMS_DATA_TYPE_TAG))
            {
                str_data_type = str_data_type.Substring(RMS_DATA_TYPE_TAG.Length);
                // The RMS group has 11 values, because the average comes first.
                if (SplitDataTypeComponentsIfEnough(str_data_type, 11, out sa))
                {
                    // The indices match the 11-field untagged branch, so both forms fill the same
                    // keys in the same order.
                    this.EncodeAndAddParam(TAG_RMS_AVG, sa[0]);
                    this.EncodeAndAddParam(TAG_RMS_POWER, sa[1]);
                    this.EncodeAndAddParam(TAG_RMS_X, sa[2]);
                    this.EncodeAndAddParam(TAG_RMS_Y, sa[3]);
                    this.EncodeAndAddParam(TAG_RMS_Z, sa[4]);
                    this.EncodeAndAddParam(TAG_RMS_mV_X, sa[5]);
                    this.EncodeAndAddParam(TAG_RMS_mV_Y, sa[6]);
                    this.EncodeAndAddParam(TAG_RMS_mV_Z, sa[7]);
                    this.EncodeAndAddParam(TAG_RMS_NOISE_X, sa[8]);
                    this.EncodeAndAddParam(TAG_RMS_NOISE_Y, sa[9]);
                    this.EncodeAndAddParam(TAG_RMS_NOISE_Z, sa[10]);
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// Splits on ';' and drops empty entries, so "1;;2" gives two parts; extra parts beyond the
        /// expected count are accepted.
        /// </summary>
        protected bool SplitDataTypeComponentsIfEnough(string text, int expected_num_parameters, out string[] parameters_out)
        {
            char[] delim = new char[] { ';' };
            bool b = false;
            // Set before the null-or-empty check so the out array is never null; a null or empty
            // text returns false with zero parts.
            parameters_out = new string[0];
            if (!string.IsNullOrEmpty(text))
            {
                parameters_out = text.Split(delim, StringSplitOptions.RemoveEmptyEntries);
                // Empty entries are removed before counting, so a trailing ';' adds no part:
                // "1;2;3;" with an expected count of 3 yields three parts and passes.
                b = (parameters_out.Length >= expected_num_parameters);
            }
            return (b);
        }
        #endregion // Ctor'n graveyard

    }
}

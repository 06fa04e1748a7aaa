/*
 * Holds a probe's average offset and noise voltages on three axes for one gain setting, and turns
 * them into a single semicolon-separated line and back. The constructor builds both voltage
 * triples in one unit, and ConvertToUnit changes both together. Serialize switches to volts for
 * writing, emits gain, then offset x, y, z, then noise x, y, z, and switches back to the earlier
 * unit. Parse reads fields in that same order and always builds the result in volts.
 */
using System;
using System.Linq;
using System.Text;

using Physics;

namespace ProbeSpecs
{
    public class ProbeOffsetPerGain
    {
        # region members

        private uint _gain        ;
        private ProbeVoltages _offset   ;
        private ProbeVoltages _noise    ;

        #endregion

        # region getters

        public uint gain { get { return _gain; } }
        public ProbeVoltages avg { get { return _offset; } }
        public ProbeVoltages noise { get { return _noise; } }

        #endregion

        # region constructor

        public ProbeOffsetPerGain(uint gain_,
                                  double offset_x, double offset_y, double offset_z,
                                  double noise_x, double noise_y, double noise_z, Voltage.Unit unit_)
        {
            _gain = gain_;
            _offset = new ProbeVoltages(offset_x, offset_y, offset_z, unit_);
            _noise = new ProbeVoltages(noise_x, noise_y, noise_z, unit_);
        }

        #endregion

        # region implementation details

        public bool ConvertToUnit(Voltage.Unit new_unit)
        {
            // The && short-circuits, so when the offset conversion returns false the noise
            // conversion is not attempted.
            return _offset.ConvertToUnit(new_unit) && _noise.ConvertToUnit(new_unit);
        }

        #region serialization

        /// <summary>
        /// Converts itself to string.
        /// </summary>
        /// <returns>
        /// All members as a single line, in volts. Members are separated by ';'.
        /// </returns>
        public string Serialize()
        {
            StringBuilder sb = new StringBuilder();
            Voltage.Unit prevUnit = avg.unit;
            ConvertToUnit(Voltage.Unit.V);

            // Example: gain 4, offsets 0.1, 0.2, 0.3 and noise 0.01 on each axis give
            // "4;0.1;0.2;0.3;0.01;0.01;0.01;".
            sb.Append(gain);
            sb.Append(';');

            // Invariant culture always writes '.' as the decimal separator, which matches the
            // culture Parse reads with.
            sb.Append(avg.x.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append(';');

            sb.Append(avg.y.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append(';');

            sb.Append(avg.z.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append(';');

            sb.Append(noise.x.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append(';');

            sb.Append(noise.y.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append(';');

            sb.Append(noise.z.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // The line therefore ends with ';', and the empty piece after it is dropped by Parse's
            // RemoveEmptyEntries.
            sb.Append(';');

            // Restoring the unit leaves the object in the same unit it had before the call.
            ConvertToUnit(prevUnit);
            return sb.ToString();
        }
        /// <summary>
        /// Parses a serialized line.
        /// </summary>
        /// <param name="str"> serialized line, expected format is <see cref="Serialize">serialized</see>.</param>
        /// <param name="offset">if successfully parsed, resulting object. If parsing failed this parameter will be null</param>
        public static bool Parse(string str, out ProbeOffsetPerGain offset)
        {
            bool parsedSuccessfully = false;
            offset = null;
            if(!string.IsNullOrEmpty(str))
            {
                // RemoveEmptyEntries also drops empty fields between separators, so in
                // "4;;0.1;..." every later value moves up one position.
                string[] members = str.Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);
                // Fewer than seven non-empty fields fails with offset left null; fields after the
                // seventh are ignored.
                if(members.Length >= 7)
                {
                    uint gain = 0;
                    double x = 0, y = 0, z = 0, x_noise = 0, y_noise = 0, z_noise = 0;

                    // Each field is trimmed before parsing. The chain stops at the first field
                    // that fails, and uint.TryParse rejects a negative or fractional gain.
                    parsedSuccessfully = 
                        uint.TryParse(members[0].Trim(), out gain) && 
                        double.TryParse(members[1].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x) &&
                        double.TryParse(members[2].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y) &&
                        double.TryParse(members[3].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out z) &&
                        double.TryParse(members[4].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x_noise) &&
                        double.TryParse(members[5].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y_noise) &&
                        double.TryParse(members[6].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out z_noise);

                    if (parsedSuccessfully)
                    {
                        // The values are taken as volts, the unit that Serialize writes.
                        offset = new ProbeOffsetPerGain(gain, x, y, z, x_noise, y_noise, z_noise, Voltage.Unit.V);
                    }
                }
            }
            return parsedSuccessfully;
        }

        #endregion

        #endregion
    }
}

/*
 * Collects calibration sample sets per probe type and prints them through ToString, one line per
 * sample.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ProbeSpecs
{
    /// <summary>
    /// Calibration readings of a device, by probe type in the order they were added.
    /// </summary>
    public class DeviceCalibrationData
    {
        /// <summary>
        /// A list of pairs, not a dictionary, so the same probe type may appear more than once and
        /// insertion order is kept for printing.
        /// </summary>
        private List<KeyValuePair<Probes.ProbeType, ProbeSampleSet>> _samples = new List<KeyValuePair<Probes.ProbeType, ProbeSampleSet>>();

        public List<KeyValuePair<Probes.ProbeType, ProbeSampleSet>> samples { get { return _samples; } }

        public void AddSampleByProbe(Probes.ProbeType type, ProbeSampleSet sample_set)
        {
            _samples.Add(new KeyValuePair<Probes.ProbeType, ProbeSampleSet>(type, sample_set));
        }

        /// <summary>
        /// One line per sample: "WPnn/DETECTOR" then mV and field per axis, as the calibrator
        /// prints them.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<Probes.ProbeType, ProbeSampleSet> pair in _samples)
            {
                foreach (ProbeSample sample in pair.Value.data)
                {
                    // The probe type number is padded to two digits, e.g. 5 gives "WP05". A sample
                    // without a field prints "-" as its detector.
                    sb.AppendFormat("WP{0:00}/{1}", (int)pair.Key, sample.field != null ? sample.field.detector.ToString().ToUpperInvariant() : "-");
                    // f goes into every label. When the field is null it is empty, so the voltage
                    // labels read "mVx", "mVy" and "mVz".
                    string f = sample.field != null ? sample.field.field.ToString() : string.Empty;
                    string[] axes = { "x", "y", "z" };
                    // Axes are interleaved: voltage then field for x, then for y, then for z.
                    // Either part is skipped when its data is null.
                    for (int i = 0; i < 3; i++)
                    {
                        if (sample.voltages_field != null)
                        {
                            Physics.Voltage v = i == 0 ? sample.voltages_field.x : (i == 1 ? sample.voltages_field.y : sample.voltages_field.z);
                            // Invariant culture keeps '.' as the decimal mark whatever the
                            // machine's locale is.
                            sb.AppendFormat(CultureInfo.InvariantCulture, "    mV{0}{1}: {2:0.000000}", f, axes[i], v.GetInUnit(Physics.Voltage.Unit.mV));
                        }
                        if (sample.field != null)
                        {
                            double value = i == 0 ? sample.field.x : (i == 1 ? sample.field.y : sample.field.z);
                            sb.AppendFormat(CultureInfo.InvariantCulture, "  F{0}{1}: {2:0.0000}", f, axes[i], value);
                        }
                    }
                    // Each sample ends its own line, even when it printed only the "WP" prefix.
                    sb.AppendLine();
                }
            }
            return sb.ToString();
        }
    }
}

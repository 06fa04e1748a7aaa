/*
 * Turns a probe data-type reply into a Probes.DataType. The constructor hands the command name,
 * the "data_type" tag and the raw text to the one-string-parameter base, and data_type maps the
 * base's result_str onto Time, Frequency, FrequencyLogarithmic or Error.
 */
using Physics;
using ProbeSpecs;
namespace WavemonCommands
{
    public class ReplyProbeDataTypeSet : ReplyWithOneStrParameter
    {
        private const string TAG_DATA_TYPE = "data_type";

        public Probes.DataType data_type
        {
            get
            {
                // Matching is exact and case-sensitive; any other text, "time" included, yields
                // Error.
                Probes.DataType r = Probes.DataType.Error;
                if (string.Compare(result_str, "TIME") == 0) { r = Probes.DataType.Time; }
                else if (string.Compare(result_str, "FREQ") == 0) { r = Probes.DataType.Frequency; }
                else if (string.Compare(result_str, "FREQLOG") == 0) { r = Probes.DataType.FrequencyLogarithmic; }
                return r;
            }
        }

        public ReplyProbeDataTypeSet(string text)
            :
            base("PROBE_DATATYPE_SET", TAG_DATA_TYPE, text)
        {
        }
    }
}

/*
 * Parses an averaging configuration reply into an averaging type and a period in seconds, and the
 * Get or Set subclass supplies the command id. The constructor stores the first split part under
 * avg_type and the second under avg_period_s. avg_type maps the stored text to Probes.AvgType, and
 * interval_s reads the period back as an integer.
 */
using ProbeSpecs;
namespace WavemonCommands
{
    public class ReplyProbeAvg : ReplyWavemon
    {
        private const string TAG_AVG_TYPE = "avg_type";
        private const string TAG_AVG_PERIOD_S = "avg_period_s";

        public Probes.AvgType avg_type
        {
            get
            {
                // By default, Probes.AvgType.OverSampling is returned. Allows to detect when tag TAG_AVG_TYPE has been received or not.
                Probes.AvgType r = Probes.AvgType.OverSampling;
                string value;
                if (GetParam(TAG_AVG_TYPE, out value))
                {
                    // Matching ignores case: "Tumbling" or "ARITHMETIC" give Arithmetic and
                    // "sliding" gives Sliding. Any other text, such as "exp", leaves OverSampling.
                    if (string.Compare(value, "arithmetic", true) == 0 || string.Compare(value, "tumbling", true) == 0)
                    {
                        r = Probes.AvgType.Arithmetic;
                    }
                    else if (string.Compare(value, Probes.AvgType.Sliding.ToString(), true) == 0)
                    {
                        r = Probes.AvgType.Sliding;
                    }
                }
                return r;
            }
        }

        public int interval_s
        {
            get
            {
                int r;
                GetParam(TAG_AVG_PERIOD_S, out r);
                return r;
            }
        }

        public ReplyProbeAvg(string id, string text)
            :
            base(id)
        {
            string[] sa;
            if (SplitParametersIfEnough(text, 2, out sa))
            {
                EncodeAndAddParam(TAG_AVG_TYPE, sa[0]);
                EncodeAndAddParam(TAG_AVG_PERIOD_S, sa[1]);
            }
        }
    }
}

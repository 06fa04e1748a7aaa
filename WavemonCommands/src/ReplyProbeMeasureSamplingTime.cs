/*
 * Holds the PROBES_SAMPLING_TIME_GET reply. The constructor stores the first two reply tokens as
 * the measured sampling time for all probes and the configured sampling period, both in ms. The
 * properties read them back as integers.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class ReplyProbeMeasureSamplingTime : ReplyWavemon
    {
        private const string TAG_SAMPLING_TIME_MEASURED_MS = "measured_sampling_time_ms";
        private const string TAG_SAMPLING_PERIOD_MS = "sampling_period_ms";
        public int measured_sampling_time_all_probes_ms
        {
            get
            {
                GetParam(TAG_SAMPLING_TIME_MEASURED_MS, out int value);
                return value;
            }
        }
        public int configured_sampling_period_ms
        {
            get
            {
                GetParam(TAG_SAMPLING_PERIOD_MS, out int value);
                return value;
            }
        }

        public ReplyProbeMeasureSamplingTime(string text) : base("PROBES_SAMPLING_TIME_GET")
        {
            string[] parameters;
            // The first token is the measured time and the second the configured period. When
            // SplitParametersIfEnough reports too few tokens, neither is stored.
            if (SplitParametersIfEnough(text, 2, out parameters))
            {
                EncodeAndAddParam(TAG_SAMPLING_TIME_MEASURED_MS, parameters[0]);
                EncodeAndAddParam(TAG_SAMPLING_PERIOD_MS, parameters[1]);
            }
        }
    }
}

/*
 * Holds the PROBE_ADC_TIME_GET reply. The constructor splits the reply text into tokens and stores
 * the first two under the measured and expected tags. The properties read them back as integer
 * microseconds per axis.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class ReplyProbeMeasureAdcSamplingTime : ReplyWavemon
    {
        private const string TAG_US_PER_AXIS_MEASURED = "adc_us_per_axis_measured";
        private const string TAG_US_PER_AXIS_EXPECTED = "adc_us_per_axis_expected";

        public int measured_time_per_axis_us 
        { 
            get 
            { 
                GetParam(TAG_US_PER_AXIS_MEASURED, out int value); 
                return value; 
            } 
        }
        public int expected_time_per_axis_us
        {
            get
            {
                GetParam(TAG_US_PER_AXIS_EXPECTED, out int value);
                return value;
            }
        }

        public ReplyProbeMeasureAdcSamplingTime(string text) : base("PROBE_ADC_TIME_GET")
        {
            string[] parameters;
            // The first token is the measured time and the second the expected one; further tokens
            // are not stored. When SplitParametersIfEnough reports too few tokens, neither is
            // stored.
            if (SplitParametersIfEnough(text, 2, out parameters))
            {
                EncodeAndAddParam(TAG_US_PER_AXIS_MEASURED, parameters[0]);
                EncodeAndAddParam(TAG_US_PER_AXIS_EXPECTED, parameters[1]);
            }
        }
    }
}

/*
 * Builds the PROBE_ADC_TIME_GET request for one probe; ReplyProbeMeasureAdcSamplingTime is built
 * with the same command id.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeMeasureAdcSamplingTime : CommandWavemon
    {
        public const string CMD_ID = "PROBE_ADC_TIME_GET";

        public CommandProbeMeasureAdcSamplingTime(int probe_num) : base(CMD_ID)
        {
            SetParameter("probe_num", probe_num.ToString());
        }
    }
}

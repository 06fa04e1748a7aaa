/*
 * Builds the PROBE_ALARM_GET request with the probe number as its one probe_num parameter.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeAlarmLevelsGet : CommandWavemon
    {
        public const string CMD_ID = "PROBE_ALARM_GET";

        public CommandProbeAlarmLevelsGet(int probe_num) : base(CMD_ID)
        {
            SetParameter("probe_num", probe_num.ToString());
        }
    }
}

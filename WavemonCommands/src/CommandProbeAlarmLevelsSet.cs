/*
 * Builds the PROBE_ALARM_SET request with a probe number and two float alarm levels.
 */
using System.Globalization;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeAlarmLevelsSet : CommandWavemon
    {
        public const string CMD_ID = "PROBE_ALARM_SET";

        public CommandProbeAlarmLevelsSet(int probe_num, float level_0, float level_1) : base(CMD_ID)
        {
            SetParameter("probe_num", probe_num.ToString());
            // The invariant culture keeps a dot as the decimal separator; for example, 1.5f
            // becomes "1.5" on any locale.
            SetParameter("level_0", level_0.ToString(CultureInfo.InvariantCulture));
            SetParameter("level_1", level_1.ToString(CultureInfo.InvariantCulture));
        }
    }
}

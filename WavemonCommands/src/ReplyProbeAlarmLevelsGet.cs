/*
 * Binds the shared alarm level reply parsing to the PROBE_ALARM_GET command id.
 */
namespace WavemonCommands
{
    public class ReplyProbeAlarmLevelsGet : ReplyProbeAlarmLevels
    {
        public ReplyProbeAlarmLevelsGet(string text)
            :
            base("PROBE_ALARM_GET", text)
        {
        }
    }
}

/*
 * Binds the shared alarm level reply parsing to the PROBE_ALARM_SET command id.
 */
namespace WavemonCommands
{
    public class ReplyProbeAlarmLevelsSet : ReplyProbeAlarmLevels
    {
        public ReplyProbeAlarmLevelsSet(string text)
            :
            base("PROBE_ALARM_SET", text)
        {
        }
    }
}

/*
 * Binds the shared averaging reply parsing to the PROBE_AVG_CFG_SET command id.
 */
namespace WavemonCommands
{
    public class ReplyProbeAvgSet : ReplyProbeAvg
    {
        public ReplyProbeAvgSet(string text)
        :
        base("PROBE_AVG_CFG_SET",text)
        {
        }
    }
}

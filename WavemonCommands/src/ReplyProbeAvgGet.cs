/*
 * Binds the shared averaging reply parsing to the PROBE_AVG_CFG_GET command id.
 */
namespace WavemonCommands
{
    public class ReplyProbeAvgGet : ReplyProbeAvg
    {
        public ReplyProbeAvgGet(string text)
            :
            base("PROBE_AVG_CFG_GET", text)
        {
        }
    }
}

/*
 * Binds the shared probe limit reply parsing to the PROBE_LIMIT_SET command id.
 */
using ProbeSpecs;
namespace WavemonCommands
{
    public class ReplyProbeLimitSet : ReplyProbeLimitReply
    {
        public ReplyProbeLimitSet(string text)
            :
            base("PROBE_LIMIT_SET", text)
        {
        }
    }
}

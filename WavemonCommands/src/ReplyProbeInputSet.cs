/*
 * Holds the reply to PROBE_ZERO_INPUT as one boolean parameter tagged "msg".
 */
namespace WavemonCommands
{
    public class ReplyProbeInputSet : ReplyWithOneBoolParameter
    {
        private const string TAG = "msg";

        public ReplyProbeInputSet(string text)
            :
            base("PROBE_ZERO_INPUT", TAG, text)
        {
        }
    }
}

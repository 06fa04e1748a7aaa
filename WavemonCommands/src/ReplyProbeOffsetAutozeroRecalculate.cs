/*
 * Holds the PROBE_OFFSET_AUTOZERO reply as a single boolean parameter stored under the "msg" tag.
 */
namespace WavemonCommands
{
    public class ReplyProbeOffsetAutozeroRecalculate : ReplyWithOneBoolParameter
    {
        private const string TAG = "msg";

        public ReplyProbeOffsetAutozeroRecalculate(string text)
            :
            base("PROBE_OFFSET_AUTOZERO", TAG, text)
        {
        }
    }
}

/*
 * Exposes the "offsets" text of the PROBE_OFFSET_GET reply as a ProbeSpecs.ProbeOffset, which is
 * parsed again on every read.
 */
using SerialDeviceProbe;
namespace WavemonCommands
{
    public class ReplyProbeOffsetGet : ReplyWithOneStrParameter, ISerialProbeApiOffsetGetReply
    {
        private const string TAG = "offsets";

        public ProbeSpecs.ProbeOffset offsets
        {
            get
            {
                ProbeSpecs.ProbeOffset off;
                // The flag Parse returns is discarded, so the property yields whatever Parse
                // assigned to off.
                ProbeSpecs.ProbeOffset.Parse(result_str, out off);
                return off;
            }
        }

        public ReplyProbeOffsetGet(string text)
        :
        base("PROBE_OFFSET_GET", TAG, text)
        {
        }
    }
}

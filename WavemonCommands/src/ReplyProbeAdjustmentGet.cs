/*
 * Exposes the "adjustment" text of the PROBE_ADJUSTMENT_GET reply as a ProbeAdjustment, which is
 * parsed again on every read of the property.
 */
using SerialDeviceProbe;
using ProbeSpecs;
namespace WavemonCommands
{
    public class ReplyProbeAdjustmentGet : ReplyWithOneStrParameter, ISerialProbeApiAdjustmentGetReply
    {
        private const string TAG = "adjustment";

        public ProbeAdjustment adjustment
        {
            get
            {
                ProbeAdjustment adj = null;
                // The flag Parse returns is ignored, and the property returns whatever Parse
                // writes to its out argument.
                ProbeAdjustment.Parse(result_str, out adj);
                return adj;
            }
        }

        public ReplyProbeAdjustmentGet(string text)
            :
            base("PROBE_ADJUSTMENT_GET", TAG, text)
        {
        }
    }
}

/*
 * Holds the PROBE_ADJUSTMENT_SET reply as one boolean tagged "adjustment_set" and meets the serial
 * probe API's adjustment-set reply contract.
 */
using SerialDeviceProbe;
namespace WavemonCommands
{
    public class ReplyProbeAdjustmentSet : ReplyWithOneBoolParameter, ISerialProbeApiAdjustmentSetReply
    {
        private const string TAG = "adjustment_set";

        public ReplyProbeAdjustmentSet(string text)
            :
            base("PROBE_ADJUSTMENT_SET", TAG, text)
        {
        }
    }
}

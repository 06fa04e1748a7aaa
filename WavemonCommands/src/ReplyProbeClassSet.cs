/*
 * Holds the PROBE_CLASS_SET reply as one boolean tagged "msg" and meets the serial probe API's
 * class-set reply contract.
 */
using SerialDeviceProbe;
namespace WavemonCommands
{
    public class ReplyProbeClassSet : ReplyWithOneBoolParameter, ISerialProbeApiClassSetReply
    {
        private const string TAG_MSG = "msg";

        public ReplyProbeClassSet(string text)
            :
            base("PROBE_CLASS_SET", TAG_MSG, text)
        {
        }
    }
}

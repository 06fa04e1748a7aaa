/*
 * Holds the PROBE_VERSION_SET reply as one boolean tagged "msg" and meets the serial probe API's
 * version-set reply contract.
 */
using SerialDeviceProbe;
namespace WavemonCommands
{
    public class ReplyProbeVersionSet : ReplyWithOneBoolParameter, ISerialProbeApiVersionSetReply
    {
        private const string TAG_MSG = "msg";

        public ReplyProbeVersionSet(string text)
            :
            base("PROBE_VERSION_SET", TAG_MSG, text)
        {
        }
    }
}

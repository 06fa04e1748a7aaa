/*
 * Holds the PROBE_DATE_SET reply as one boolean stored under the "date" tag, for the serial probe
 * API's date-set reply.
 */
using SerialDeviceProbe;
namespace WavemonCommands
{
    public class ReplyProbeDateSet : ReplyWithOneBoolParameter, ISerialProbeApiDateSetReply
    {
        private const string TAG_MSG = "date";

        public ReplyProbeDateSet(string text)
        :
        base("PROBE_DATE_SET", TAG_MSG, text)
        {
        }
    }
}

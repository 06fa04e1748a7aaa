/*
 * Holds the "serial" text of the PROBE_SERIAL_SET reply and returns it unparsed through serial,
 * for the serial probe API's serial-set reply contract.
 */
using SerialDeviceProbe;
namespace WavemonCommands
{
    public class ReplyProbeSerialSet : ReplyWithOneStrParameter, ISerialProbeApiSerialSetReply
    {
        private const string TAG_SERIAL = "serial";

        public string serial
        {
            get { return result_str; }
        }

        public ReplyProbeSerialSet(string text)
            :
            base("PROBE_SERIAL_SET", TAG_SERIAL, text)
        {
        }
    }
}

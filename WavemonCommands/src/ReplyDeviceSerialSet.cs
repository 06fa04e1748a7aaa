/*
 * Holds the DEVICE_SERIAL_SET reply and exposes its single value, the base class's string result,
 * as serial.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class ReplyDeviceSerialSet : ReplyWithOneStrParameter
    {
        private const string TAG = "serial";
        public string serial { get { return result_str; } }

        public ReplyDeviceSerialSet(string text) : base("DEVICE_SERIAL_SET", TAG, text) { }
    }
}

/*
 * Builds the DEVICE_SERIAL_SET request with one dev_serial parameter; a null or empty serial
 * leaves it out.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandDeviceSerialSet : CommandWavemon
    {
        public const string CMD_ID = "DEVICE_SERIAL_SET";

        public CommandDeviceSerialSet(string serial) : base(CMD_ID) {
            
            SetParameter("dev_serial", serial);        
        }
    }
}

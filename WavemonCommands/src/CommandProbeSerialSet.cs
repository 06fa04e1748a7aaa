/*
 * Builds the PROBE_SERIAL_SET request carrying a probe number and a serial string. Values come
 * through SetParams or are parsed from a raw space-separated buffer.
 */
using CommProtocol;
using SerialDeviceProbe;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeSerialSet : CommandWavemon, ISerialProbeApiSerialSetCmd
    {
        public const string CMD_ID = "PROBE_SERIAL_SET";

        public const string TAG_PROBE = "PROBE";

        public const string TAG_SERIAL = "TAG_SERIAL";
        public CommandProbeSerialSet() : base(CMD_ID) { }

        public bool SetParams(int probe_num, string serial)
        {
             SetParameter(TAG_PROBE, probe_num.ToString());
             SetParameter(TAG_SERIAL, serial);
             return true;
        }

        /// <summary>
        /// Needs two tokens: an int probe number, then the serial, taken as the second token as it
        /// stands.
        /// </summary>
        public bool ParseAndSetParams(byte[] parameters)
        {
            bool res = false;
            if (ParseParamsIfEnough(parameters, 2, out var param_str))
            {
                if (int.TryParse(param_str[0], out var probe_num)) {
                    res = SetParams(probe_num, param_str[1]);
                }
            }
            return res;
        }
    }
}

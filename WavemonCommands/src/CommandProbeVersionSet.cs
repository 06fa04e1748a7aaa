/*
 * Builds the PROBE_VERSION_SET request carrying a probe number and an unsigned version. Values
 * come through SetParams or are parsed from a raw space-separated buffer.
 */
using Physics;
using SerialDeviceProbe;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeVersionSet : CommandWavemon, ISerialProbeApiVersionSetCmd
    {
        public const string CMD_ID = "PROBE_VERSION_SET";


        public const string TAG_PROBE = "PROBE";

        public const string TAG_VERSION = "VERSION";

        public CommandProbeVersionSet() : base(CMD_ID) { }

        public bool SetParams(int probe_num, uint version)
        {
             SetParameter(TAG_PROBE, probe_num.ToString());
             SetParameter(TAG_VERSION, version.ToString());
             return true;
        }

        /// <summary>
        /// Needs at least two tokens, an int followed by a uint. Extra tokens are ignored, so "1 3
        /// x" sets PROBE 1 and VERSION 3.
        /// </summary>
        public bool ParseAndSetParams(byte[] parameters)
        {
            bool res = false;
            if (ParseParamsIfEnough(parameters, 2, out var param_str))
            {
                if (int.TryParse(param_str[0], out var probe_num))
                {
                    if (uint.TryParse(param_str[1], out var version))
                    {
                        res = SetParams(probe_num, version);
                    }
                }
            }
            return res;
        }
    }
}

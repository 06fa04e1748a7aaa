/*
 * Builds the PROBE_CLASS_SET request carrying a probe number and an unsigned class value. Values
 * come either typed through SetParams or from a raw space-separated buffer through
 * ParseAndSetParams.
 */
using Physics;
using SerialDeviceProbe;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeClassSet : CommandWavemon, ISerialProbeApiClassSetCmd
    {
        public const string CMD_ID = "PROBE_CLASS_SET";


        public const string TAG_PROBE = "PROBE";

        public const string TAG_CLASS = "CLASS";

        public CommandProbeClassSet() : base(CMD_ID) { }

        public bool SetParams(int probe_num, uint probe_class)
        {
             SetParameter(TAG_PROBE, probe_num.ToString());
             SetParameter(TAG_CLASS, probe_class.ToString());
             return true;
        }

        /// <summary>
        /// Needs at least two tokens, an int followed by a uint. For example, "2 7" sets PROBE 2
        /// and CLASS 7. "2 -7" fails uint parsing and returns false with nothing set.
        /// </summary>
        public bool ParseAndSetParams(byte[] parameters)
        {
            bool res = false;
            if (ParseParamsIfEnough(parameters, 2, out var param_str))
            {
                if (int.TryParse(param_str[0], out var probe_num))
                {
                    if (uint.TryParse(param_str[1], out var probe_class))
                    {
                        res = SetParams(probe_num, probe_class);
                    }
                }
            }
            return res;
        }
    }
}

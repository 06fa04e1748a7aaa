/*
 * Builds the PROBE_DATE_SET request carrying a probe number and a date string passed through
 * unchanged. Values come through SetParams or are parsed from a raw buffer.
 */
using SerialDeviceProbe;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeDateSet : CommandWavemon, ISerialProbeApiDateSetCmd
    {
        public const string CMD_ID = "PROBE_DATE_SET";

        public const string TAG_PROBE = "PROBE";

        public const string TAG_DATE = "DATE";
        public CommandProbeDateSet() : base(CMD_ID) { }

        public bool SetParams(int probe_num, string date)
        {
             SetParameter(TAG_PROBE, probe_num.ToString());
             SetParameter(TAG_DATE, date);
             return true;
        }

        /// <summary>
        /// Needs two tokens. The first must parse as int; the second is taken as the date text with
        /// no format check.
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

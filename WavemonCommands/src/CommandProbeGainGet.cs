/*
 * Builds the PROBE_GAIN_GET request with the probe number as its one probe_num parameter.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeGainGet : CommandWithOneParameter
    {
        public const string CMD_ID = "PROBE_GAIN_GET";

        public CommandProbeGainGet(int probe_num) : base(CMD_ID, "probe_num", probe_num.ToString()) { }
    }
}

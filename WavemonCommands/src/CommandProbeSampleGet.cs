/*
 * Builds the PROBE_SAMPLE_GET request with the probe number as its single probe_num parameter.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeSampleGet : CommandWithOneParameter
    {
        public const string CMD_ID = "PROBE_SAMPLE_GET";
        public CommandProbeSampleGet(int probe_num) : base(CMD_ID, "probe_num", probe_num.ToString()) { }
    }
}

/*
 * Builds the parameterless PROBE_GET_MAX_NUM request.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbesGetMaxNum : CommandWavemon
    {
        public const string CMD_ID = "PROBE_GET_MAX_NUM";
        public CommandProbesGetMaxNum() : base(CMD_ID) { }
    }
}

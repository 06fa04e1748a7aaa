/*
 * Builds the parameterless RESET request.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandReset : CommandWavemon
    {
        public const string CMD_ID = "RESET";

        public CommandReset() : base(CMD_ID) { }
    }
}

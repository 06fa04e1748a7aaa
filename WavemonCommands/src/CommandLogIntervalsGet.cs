/*
 * Builds the LOG_INTERVALS_GET request, which carries no parameters.
 */
using CommProtocol;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandLogIntervalsGet : CommandWavemon
    {
        public const string CMD_ID = "LOG_INTERVALS_GET";

        public CommandLogIntervalsGet() : base(CMD_ID) { }
    }
}

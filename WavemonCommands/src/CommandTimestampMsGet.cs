/*
 * Builds the parameterless TIMESTAMP_MS_GET request; ReplyTimestampMsGet carries the same id.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandTimestampMsGet : CommandWavemon
    {
        public const string CMD_ID = "TIMESTAMP_MS_GET";
        public CommandTimestampMsGet() : base(CMD_ID) { }

    }
}

/*
 * Builds the parameterless SYS_INFO_GET request, whose id ReplySysInfoGet shares.
 */
namespace WavemonCommands
{
    public class CommandSysInfoGet : CommandWavemon
    {
        public const string CMD_ID = "SYS_INFO_GET";

        public CommandSysInfoGet() : base(CMD_ID) { }
    }
}

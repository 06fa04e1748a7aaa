/*
 * Builds the GETSYSTIME request, which carries no parameters.
 */
using CommProtocol;
using WavemonSpecs;

namespace WavemonCommands
{
	public class CommandDateTimeGet : CommandWavemon
	{
        public const string CMD_ID = "GETSYSTIME";

		public CommandDateTimeGet() : base(CMD_ID) { }
    }
}

/*
 * Builds the WAIT_US request with a wait length in us and a repeat count; ReplyWaitUs reads the
 * elapsed time back.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandWaitUs : CommandWavemon
    {
        public const string CMD_ID = "WAIT_US";
        public CommandWaitUs(int us, int num_times) : base(CMD_ID)
        {
            SetParameter("us", us.ToString());
            SetParameter("count", num_times.ToString());
        }
    }
}

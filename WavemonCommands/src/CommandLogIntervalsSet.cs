/*
 * Builds the LOG_INTERVALS_SET request, passing the caller's string unchanged as log_intervals_s;
 * a null or empty string adds nothing.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandLogIntervalsSet : CommandWavemon
    {
        public const string CMD_ID = "LOG_INTERVALS_SET";

        public CommandLogIntervalsSet(string log_intervals_s) : base(CMD_ID) {
            
            SetParameter("log_intervals_s", log_intervals_s);        
        }
    }
}

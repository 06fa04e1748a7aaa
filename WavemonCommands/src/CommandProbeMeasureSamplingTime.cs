/*
 * Builds the parameterless PROBES_SAMPLING_TIME_GET request, the id ReplyProbeMeasureSamplingTime
 * also uses.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeMeasureSamplingTime : CommandWavemon
    {
        public const string CMD_ID = "PROBES_SAMPLING_TIME_GET";

        public CommandProbeMeasureSamplingTime() : base(CMD_ID)
        {
        }
    }
}

/*
 * Builds the PROBE_LIMIT_SET request with the probe number and the limit identifier sent as its
 * integer enum value.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeLimitSet : CommandWavemon
    {
        public const string CMD_ID = "PROBE_LIMIT_SET";

        public CommandProbeLimitSet(int probe_num, ProbeSpecs.Limit.Id limit) : base(CMD_ID)
        {
            SetParameter("probe_num", probe_num.ToString());
            SetParameter("limit", ((int)limit).ToString());
        }
    }
}

/*
 * Builds the PROBE_AVG_CFG_SET request with the probe number, the averaging type sent as its enum
 * member name, and the averaging interval in seconds.
 */
using CommProtocol;
using ProbeSpecs;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeAvgSet : CommandWavemon
    {
        public const string CMD_ID = "PROBE_AVG_CFG_SET";
        public CommandProbeAvgSet(int probe_num, Probes.AvgType avg_type, int interval_s) : base(CMD_ID)
        {
            SetParameter("probe_num", probe_num.ToString());
            SetParameter("avg_type", avg_type.ToString());
            SetParameter("avg_interval_s", interval_s.ToString());
        }
    }
}

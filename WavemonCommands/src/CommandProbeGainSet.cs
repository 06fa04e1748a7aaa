/*
 * Builds the PROBE_GAIN_SET request with the probe number, the gain mode sent as its integer enum
 * value rather than its name, and the gain.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeGainSet : CommandWavemon
    {
        public const string CMD_ID = "PROBE_GAIN_SET";

        public CommandProbeGainSet(int probe_num, ProbeSpecs.Probes.GainMode mode, int gain) : base(CMD_ID)
        {
            SetParameter("probe_num", probe_num.ToString());
            SetParameter("gain_mode", ((int)mode).ToString());
            SetParameter("gain", gain.ToString());
        }
    }
}

/*
 * Parses the PROBE_GAIN_SET reply into gain, gain count and gain mode parameters. Each is read
 * back as an integer, and the mode is cast to Probes.GainMode.
 */
using ProbeSpecs;
namespace WavemonCommands
{
    public class ReplyProbeGainSet : ReplyWavemon
    {
        private const string TAG_GAIN_MODE = "gain_mode";
        private const string TAG_NUM_GAINS = "num_gains";
        private const string TAG_GAIN = "gain";

        public Probes.GainMode gain_mode
        {
            get
            {
                int r;
                GetParam(TAG_GAIN_MODE, out r);
                // The cast is unchecked, so an integer that matches no named GainMode member still
                // comes back as that numeric value.
                return (Probes.GainMode)r;
            }
        }

        public int num_gains
        {
            get
            {
                int r;
                GetParam(TAG_NUM_GAINS, out r);
                return r;
            }
        }

        public int gain
        {
            get
            {
                int r;
                GetParam(TAG_GAIN, out r);
                return r;
            }
        }
        public ReplyProbeGainSet(string text)
            :
            base("PROBE_GAIN_SET")
        {
            string[] sa;
            // The parts come in a different order from the properties: parts "3", "4", "1" give
            // gain 3, num_gains 4 and gain_mode (GainMode)1. If the split is refused, nothing is
            // stored.
            if (SplitParametersIfEnough(text, 3, out sa))
            {
                EncodeAndAddParam(TAG_GAIN, sa[0]);
                EncodeAndAddParam(TAG_NUM_GAINS, sa[1]);
                EncodeAndAddParam(TAG_GAIN_MODE, sa[2]);
            }
        }
    }
}

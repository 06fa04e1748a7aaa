/*
 * Splits a PROBE_GAIN_GET reply into gain, gain count and gain mode, and stores each under a tag.
 * The getters read them back as integers, and the mode is cast to GainMode.
 */
using CommProtocol;
using ProbeSpecs;
using static ProbeSpecs.Probes;


namespace WavemonCommands
{
    /// <summary>
    /// Answer to the PROBE GAIN GET wavemon command.
    /// </summary>
    public class ReplyProbeGainGet : ReplyWavemon
    {
        private const string TAG_GAIN_MODE = "gain_mode";
        private const string TAG_NUM_GAINS = "num_gains";
        private const string TAG_GAIN = "gain";

        public GainMode gain_mode
        {
            get
            {
                int i32;
                GetParam(TAG_GAIN_MODE, out i32);
                // A cast from int succeeds for any value, including one with no named GainMode
                // member.
                return (GainMode)i32;
            }
        }

        public int num_gains
        {
            get
            {
                int num;
                GetParam(TAG_NUM_GAINS, out num);
                return num;
            }
        }

        public int gain
        {
            get
            {
                int gain;
                GetParam(TAG_GAIN, out gain);
                return gain;
            }
        }

        public ReplyProbeGainGet(string text) : base("PROBE_GAIN_GET")
        {
            string[] ans_items;
            // The reply order is gain, number of gains, gain mode, which differs from the order of
            // the properties. When SplitParametersIfEnough returns false, nothing is stored.
            if (SplitParametersIfEnough(text, 3, out ans_items))
            {
                EncodeAndAddParam(TAG_GAIN, ans_items[0]);
                EncodeAndAddParam(TAG_NUM_GAINS, ans_items[1]);
                EncodeAndAddParam(TAG_GAIN_MODE, ans_items[2]);
            }
        }
    }
}

/*
 * Parses a three-value probe ADC configuration reply into tagged x, y and z parameters, and the
 * Get and Set subclasses supply the command id. The constructor stores the split parts by
 * position, and each getter reads its own tag back as an integer through GetParam.
 */
namespace WavemonCommands
{
    public class ReplyProbeAdc : ReplyWavemon
    {
        private const string TAG_ADC_X = "x";
        private const string TAG_ADC_Y = "y";
        private const string TAG_ADC_Z = "z";

        public int z
        {
            get
            {
                int r;
                GetParam(TAG_ADC_Z, out r);
                return r;
            }
        }

        public int y
        {
            get
            {
                int r;
                GetParam(TAG_ADC_Y, out r);
                return r;
            }
        }

        public int x
        {
            get
            {
                int r;
                GetParam(TAG_ADC_X, out r);
                return r;
            }
        }

        public ReplyProbeAdc(string cmd_id, string text)
            :
            base(cmd_id)
        {
            string[] sa;
            // When SplitParametersIfEnough reports false, no tag is stored, so the getters return
            // whatever GetParam yields for an absent tag.
            if (SplitParametersIfEnough(text, 3, out sa))
            {
                EncodeAndAddParam(TAG_ADC_X, sa[0]);
                EncodeAndAddParam(TAG_ADC_Y, sa[1]);
                EncodeAndAddParam(TAG_ADC_Z, sa[2]);
            }
        }
    }
}

/*
 * Parses a two-value alarm level reply into level_0 and level_1 parameters, which alarm_0 and
 * alarm_1 read back as floats. The Get or Set subclass supplies the command id.
 */
namespace WavemonCommands
{
    public class ReplyProbeAlarmLevels : ReplyWavemon
    {
        private const string TAG_LEVEL_0 = "level_0";
        private const string TAG_LEVEL_1 = "level_1";

        public float alarm_0
        {
            get
            {
                float r;
                GetParam(TAG_LEVEL_0, out r);
                return r;
            }
        }

        public float alarm_1
        {
            get
            {
                float r;
                GetParam(TAG_LEVEL_1, out r);
                return r;
            }
        }

        public ReplyProbeAlarmLevels(string id, string text)
            :
            base(id)
        {
            string[] sa;
            // The first part becomes level_0 and the second becomes level_1. If the split is
            // refused, neither is stored.
            if (SplitParametersIfEnough(text, 2, out sa))
            {
                EncodeAndAddParam(TAG_LEVEL_0, sa[0]);
                EncodeAndAddParam(TAG_LEVEL_1, sa[1]);
            }
        }
    }
}

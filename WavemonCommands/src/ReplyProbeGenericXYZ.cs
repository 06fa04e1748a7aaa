/*
 * Parses a three-value reply into x, y and z parameters, which mV_x, mV_y and mV_z read back as
 * floats. The caller chooses the command id.
 */
namespace WavemonCommands
{
    public class ReplyProbeGenericXYZ : ReplyWavemon
    {
        private const string TAG_X = "x";
        private const string TAG_Y = "y";
        private const string TAG_Z = "z";

        public float mV_x
        {
            get
            {
                float r;
                GetParam(TAG_X, out r);
                return r;
            }
        }

        public float mV_y
        {
            get
            {
                float r;
                GetParam(TAG_Y, out r);
                return r;
            }
        }

        public float mV_z
        {
            get
            {
                float r;
                GetParam(TAG_Z, out r);
                return r;
            }
        }
        public ReplyProbeGenericXYZ(string id, string text)
            :
            base(id)
        {
            string[] sa;
            // Parts map by position: the first to x, the second to y and the third to z. If the
            // split is refused, none is stored and the getters see absent tags.
            if (SplitParametersIfEnough(text, 3, out sa))
            {
                EncodeAndAddParam(TAG_X, sa[0]);
                EncodeAndAddParam(TAG_Y, sa[1]);
                EncodeAndAddParam(TAG_Z, sa[2]);
            }
        }
    }
}

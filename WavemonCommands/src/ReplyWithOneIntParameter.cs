/*
 * Serves as the base for replies that carry one integer: the constructor stores the raw text under
 * the given tag, and result_int reads that same tag back as an int.
 */
namespace WavemonCommands
{
    public class ReplyWithOneIntParameter : ReplyWavemon
    {
        private string _tag = string.Empty;

        public int result_int
        {
            get
            {
                int r = 0;
                GetParam(this._tag, out r);
                return r;
            }
        }

        public ReplyWithOneIntParameter(string cmd_id, string param_tag, string param_value)
            :
            base(cmd_id)
        {
            // The tag is kept so that result_int later looks up the same key the value was stored
            // under.
            this._tag = param_tag;
            EncodeAndAddParam(param_tag, param_value);
        }
    }
}

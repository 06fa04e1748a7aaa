/*
 * Stores one reply value under a tag given by the subclass and exposes it as result_str.
 */
using CommProtocol;
using SerialDeviceDisk;

namespace WavemonCommands
{
    public class ReplyWithOneStrParameter : ReplyWavemon
    {
        string _tag = string.Empty;

        public string result_str
        {
            get 
            {
                string param_value;
                GetParam(_tag, out param_value);
                return param_value;
            }
        }

        public ReplyWithOneStrParameter(string cmd_id, string param_tag, string param_value) : base(cmd_id) 
        {
            // The tag is set before storing so that result_str reads the same key. Subclass
            // constructors such as ReplyFileList can read result_str because this constructor has
            // already run.
            _tag = param_tag;
            EncodeAndAddParam(_tag, param_value);
        }
    }
}

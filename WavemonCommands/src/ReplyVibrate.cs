/*
 * Holds the VIBRATE reply as a single boolean parameter stored under the "msg" tag.
 */
namespace WavemonCommands
{
    public class ReplyVibrate : ReplyWithOneBoolParameter
    {
        private const string _Arg_msg = "msg";

        public ReplyVibrate(string text)
            :
            base("VIBRATE", _Arg_msg, text)
        {
        }
    }
}

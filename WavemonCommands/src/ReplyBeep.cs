/*
 * Holds the BEEP reply as one boolean parameter stored under the "msg" tag.
 */
namespace WavemonCommands
{
    public class ReplyBeep : ReplyWithOneBoolParameter
    {
        private const string TAG_MSG = "msg";

        public ReplyBeep(string text)
        :
            base("BEEP", TAG_MSG, text)
        {
        }
    }
}

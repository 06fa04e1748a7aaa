/*
 * Holds the FORMAT_SD reply as a single boolean parameter tagged "msg".
 */
namespace WavemonCommands
{
    public class ReplyFormatSD : ReplyWithOneBoolParameter
    {
        private const string TAG = "msg";

        public ReplyFormatSD(string text)
            :
            base("FORMAT_SD", TAG, text)
        {
        }
    }
}

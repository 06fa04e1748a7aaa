/*
 * Holds the RESET reply as one boolean parameter, stored under the literal tag "reset".
 */
namespace WavemonCommands
{
    public class ReplyReset : ReplyWithOneBoolParameter
    {
        private const string TAG_RESET = "reset";

        public ReplyReset(string text)
        :
        base("RESET", "reset", text)
        {
        }
    }
}

/*
 * Holds an ECHO reply text as a single string parameter under the tag msg.
 */
using CommProtocol;

namespace WavemonCommands
{
    public class ReplyEcho : ReplyWithOneStrParameter
    {
        const string TAG = "msg";

        public ReplyEcho(string text) : base("ECHO", TAG, text)
        {}
    }
}

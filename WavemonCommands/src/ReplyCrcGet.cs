/*
 * Holds a GETCRC reply text as a single string parameter stored under the tag msg.
 */
using CommProtocol;


namespace WavemonCommands
{
    public class ReplyCrcGet : ReplyWithOneStrParameter
    {
        const string TAG = "msg";

        public ReplyCrcGet(string text) : base("GETCRC", TAG, text)
        {}
    }
}

/*
 * Holds the TIMESTAMP_MS_GET reply and exposes the base's integer result as a timestamp in ms.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class ReplyTimestampMsGet : ReplyWithOneIntParameter
    {
        private const string TAG = "timestamp";
        public int timestamp_ms { get { return result_int; } }

        public ReplyTimestampMsGet(string text) : base("TIMESTAMP_MS_GET", TAG, text) { }
    }
}

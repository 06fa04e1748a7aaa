/*
 * Holds the WAIT_US reply with the elapsed time in us, also offered in ms.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class ReplyWaitUs : ReplyWithOneIntParameter
    {
        private const string TAG = "elapsed_us";
        /// <summary>
        /// Integer division truncates, so 1999 us gives 1 ms.
        /// </summary>
        public int elapsed_ms { get { return elapsed_us / 1000; } }

        public int elapsed_us { get { return result_int; } }

        public ReplyWaitUs(string text) : base("WAIT_US", TAG, text) { }
    }
}

/*
 * Builds the BEEP request from four integers: tone frequency, tone length in ms, repeat count and
 * pause between tones in ms. Each is added as decimal text.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandBeep : CommandWavemon
    {
        public const string CMD_ID = "BEEP";

        public CommandBeep(int freq, int len_ms, int count, int off_btw_tones_ms) : base(CMD_ID)
        {
            SetParameter("freq", freq.ToString());
            SetParameter("len_ms", len_ms.ToString());
            SetParameter("count", count.ToString());
            SetParameter("off_btw_tones_ms", off_btw_tones_ms.ToString());
        }
    }
}

/*
 * Builds the VIBRATE request with the same four timing parameters as BEEP plus a duty_cycle value.
 * Each is added as decimal text.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandVibrate : CommandWavemon
    {
        public const string CMD_ID = "VIBRATE";

        public CommandVibrate(int freq, int len_ms, int count, int off_btw_tones_ms, int duty) : base(CMD_ID)
        {
            SetParameter("freq", freq.ToString());
            SetParameter("len_ms", len_ms.ToString());
            SetParameter("count", count.ToString());
            SetParameter("off_btw_tones_ms", off_btw_tones_ms.ToString());
            SetParameter("duty_cycle", duty.ToString());
        }
    }
}

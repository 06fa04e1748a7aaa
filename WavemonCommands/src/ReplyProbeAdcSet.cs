/*
 * Binds the shared probe ADC reply parsing to the PROBE_ADC_CFG_SET command id.
 */
namespace WavemonCommands
{
    public class ReplyProbeAdcSet : ReplyProbeAdc
    {
        public ReplyProbeAdcSet(string text)
        :
        base("PROBE_ADC_CFG_SET", text)
        {
        }
    }
}

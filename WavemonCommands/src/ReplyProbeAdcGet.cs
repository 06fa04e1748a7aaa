/*
 * Binds the shared probe ADC reply parsing to the PROBE_ADC_CFG_GET command id.
 */
namespace WavemonCommands
{
    public class ReplyProbeAdcGet : ReplyProbeAdc
    {
        public ReplyProbeAdcGet(string text)
            :
        base("PROBE_ADC_CFG_GET", text)
        {
        }
    }
}

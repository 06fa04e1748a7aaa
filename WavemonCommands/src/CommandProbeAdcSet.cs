/*
 * Builds the PROBE_ADC_CFG_SET request with the probe number and three integers, adc_x, adc_y and
 * adc_z, each as decimal text.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeAdcSet : CommandWavemon
    {
        public const string CMD_ID = "PROBE_ADC_CFG_SET";
        public CommandProbeAdcSet(int probe_num, int adc_x, int adc_y, int adc_z) : base(CMD_ID)
        {
            SetParameter("probe_num", probe_num.ToString());
            SetParameter("adc_x", adc_x.ToString());
            SetParameter("adc_y", adc_y.ToString());
            SetParameter("adc_z", adc_z.ToString());
        }
    }
}

/*
 * Builds the PROBE_ADC_CFG_GET request with one probe_num parameter holding the probe number as
 * decimal text.
 */
using CommProtocol;

namespace WavemonCommands
{
    public class CommandProbeAdcGet : CommandWavemon
    {
        public const string CMD_ID = "PROBE_ADC_CFG_GET";
        public CommandProbeAdcGet(int probe_num) : base(CMD_ID)
        {
            SetParameter("probe_num", probe_num.ToString());
        }
    }
}

/*
 * Builds the PROBE_AVG_CFG_GET request with the probe number as its one probe_num parameter.
 */
using CommProtocol; 

namespace WavemonCommands
{
    public class CommandProbeAvgGet : CommandWavemon
    {
        public const string CMD_ID = "PROBE_AVG_CFG_GET";
        public CommandProbeAvgGet(int probe_num) : base(CMD_ID)
        {
            SetParameter("probe_num", probe_num.ToString());
        }
    }
}

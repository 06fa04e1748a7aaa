/*
 * Builds the PROBE_OFFSET_AUTOZERO request with the probe number as its one probe_num parameter.
 */
using SerialDeviceProbe;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeOffsetAutozeroRecalculate : CommandWavemon
    {
        public const string CMD_ID = "PROBE_OFFSET_AUTOZERO";
        public CommandProbeOffsetAutozeroRecalculate(int probe_num) : base(CMD_ID)
        {
            SetParameter("probe_num", probe_num.ToString());
        }
    }
}

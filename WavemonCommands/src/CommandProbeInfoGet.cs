/*
 * Builds the PROBE_INFO_GET request on the shared probe simple-operation base and exposes it
 * through the probe info-get interfaces.
 */
using SerialDeviceProbe;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeInfoGet : CommandProbeSimpleOperation, ISerialProbeApiInfoGetCmd, ISerialProbeApiCmdOnlyProbeNum
    {
        public const string CMD_ID = "PROBE_INFO_GET";

        public CommandProbeInfoGet() : base(CMD_ID) { }
    }
}

/*
 * Builds the PROBE_OFFSET_GET request on the shared probe simple-operation base and exposes it
 * through the probe offset-get interfaces.
 */
using SerialDeviceProbe;
using WavemonSpecs;

namespace WavemonCommands
{
    public  class CommandProbeOffsetGet : CommandProbeSimpleOperation, ISerialProbeApiOffsetGetCmd, ISerialProbeApiCmdOnlyProbeNum
    {
        public const string CMD_ID = "PROBE_OFFSET_GET";

        public CommandProbeOffsetGet() : base(CMD_ID) { }
    }
}

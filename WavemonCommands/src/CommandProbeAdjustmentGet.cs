/*
 * Builds the PROBE_ADJUSTMENT_GET request on the shared probe simple-operation base and exposes it
 * through the probe adjustment-get interfaces.
 */
using SerialDeviceProbe;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeAdjustmentGet : CommandProbeSimpleOperation, ISerialProbeApiAdjustmentGetCmd, ISerialProbeApiCmdOnlyProbeNum
    {
        public const string CMD_ID = "PROBE_ADJUSTMENT_GET";

        public CommandProbeAdjustmentGet() : base(CMD_ID) { }
    }
}

/*
 * Builds the parameterless FORMAT_SD request and exposes it through the serial disk format command
 * interface.
 */
using CommProtocol;
using SerialDeviceDisk;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandFormatSD : CommandWavemon, ISerialDiskApiDiskFormatCmd
    {
        public const string CMD_ID = "FORMAT_SD";

        public CommandFormatSD() : base(CMD_ID) { }
    }
}

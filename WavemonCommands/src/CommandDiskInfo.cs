/*
 * Parameterless DISK_INFO command, offered to the serial disk layer through
 * ISerialDiskApiDiskInfoCmd.
 */
using SerialDeviceDisk;

namespace WavemonCommands
{
  public class CommandDiskInfo : CommandWavemon, ISerialDiskApiDiskInfoCmd
  {
    public const string CMD_ID = "DISK_INFO";
    public CommandDiskInfo()
      : base(CMD_ID)
    {
    }
  }
}

/*
 * FILE_CRC command for a single file path, built on CommandFileSimpleOperation. The new CMD_ID
 * hides the base constant, so CommandFileChecksum.CMD_ID names this command. The parameterless
 * form starts with an empty path.
 */
using SerialDeviceDisk;

namespace WavemonCommands
{
  public class CommandFileChecksum : CommandFileSimpleOperation, ISerialDiskApiFileChecksumCmd
  {
    public new const string CMD_ID = "FILE_CRC";
    public CommandFileChecksum()
      : base(CMD_ID, string.Empty)
    {
    }

    public CommandFileChecksum(string file_path)
      : base(CMD_ID, file_path)
    {
    }

    public CommandFileChecksum(string[] parameters)
      : base(CMD_ID, parameters)
    {
    }
  } 
}

/*
 * FILE_DEL command for a single file path, built on CommandFileSimpleOperation. The new CMD_ID
 * hides the inherited constant. The parameterless form starts with an empty path.
 */
using SerialDeviceDisk;

namespace WavemonCommands
{
  public class CommandFileDelete : CommandFileSimpleOperation, ISerialDiskApiFileDeleteCmd
  {
    public new const string CMD_ID = "FILE_DEL";
    public CommandFileDelete()
      : base(CMD_ID, string.Empty)
    {
    }

    public CommandFileDelete(string file_path)
      : base(CMD_ID, file_path)
    {
    }

    public CommandFileDelete(string[] parameters)
      : base(CMD_ID, parameters)
    {
    }
  }  
}

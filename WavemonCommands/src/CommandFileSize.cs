using SerialDeviceDisk;

namespace WavemonCommands 
{
  public class CommandFileSize : CommandFileSimpleOperation, ISerialDiskApiFileSizeCmd
  {
    /// <summary>
    /// Hides the base CMD_ID so that this class's own id is used.
    /// </summary>
    public new const string CMD_ID = "FILE_SIZE";
    public CommandFileSize()
      : base(CMD_ID, string.Empty)
    {
    }

    public CommandFileSize(string file_path)
      : base(CMD_ID, file_path)
    {
    }

    public CommandFileSize(string[] parameters)
      : base(CMD_ID, parameters)
    {
    }
  }
}

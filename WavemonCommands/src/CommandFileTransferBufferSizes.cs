using SerialDeviceDisk;

namespace WavemonCommands
{
  /// <summary>
  /// Asks the device for its file transfer buffer sizes.
  /// </summary>
  public class CommandFileTransferBufferSizes : CommandWavemon, ISerialDiskApiBufferSizesCmd
  {
    public const string CMD_ID = "FILE_TRANS_BUFF_SIZE";

    public CommandFileTransferBufferSizes()
      : base(CMD_ID)
    {
    }
  }
} 

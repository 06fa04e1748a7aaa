/*
 * FILE_GET_FOLDER_CONTENTS command that asks for one page of a folder listing, defined by a path,
 * an entry limit and an offset. The values come either from typed arguments or from a raw byte
 * payload. Both routes end in SetParams, which writes the three tagged parameters as strings.
 */
using SerialDeviceDisk;

namespace WavemonCommands
{
  public class CommandFileList : CommandWavemon, ISerialDiskApiFileListCmd
  {
    public const string CMD_ID = "FILE_GET_FOLDER_CONTENTS";
    public const string TAG_PATH = "path";
    public const string TAG_MAX_ENTRIES = "max_entries";
    public const string TAG_OFFSET = "offset";

    public CommandFileList()
      : base(CMD_ID)
    {
    }

    public CommandFileList(string path, int max_entries, int offset)
      : base(CMD_ID)
    {
      // The arguments are reordered here because SetParams takes the offset before the entry
      // limit.
      SetParams(path, offset, max_entries);
    }

    public bool SetParams(string path, int offset, int max_files)
    {
      SetParameter(TAG_PATH, path);
      SetParameter(TAG_MAX_ENTRIES, max_files.ToString());
      SetParameter(TAG_OFFSET, offset.ToString());
      return true;
    }

    public bool ParseAndSetParams(byte[] parameters)
    {
      bool return_value = false;
      if (ParseParamsIfEnough(parameters, 3, out string[] param_list))
      { // [0] path, [1] offset, [2] max entries to return
        // Both numbers must parse as int. For fields "logs", "5" and "20" this sets offset 5 and
        // max_entries 20. A non-numeric field leaves every parameter unset and returns false.
        if (int.TryParse(param_list[1], out int offset) && int.TryParse(param_list[2], out int max_files))
        {
          return_value = SetParams(param_list[0], offset, max_files);
        }
      }
      return return_value;
    }
  }
}

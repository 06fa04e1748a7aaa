/*
 * Command and reply pair for DIRECTORY_REMOVE_CONTENTS. The command carries one folder path
 * through CommandFileSimpleOperation, and the reply reads one boolean under the deleted tag.
 */
using SerialDeviceDisk;

namespace WavemonCommands
{
  /// <summary>
  /// Built with the folder-contents command id.
  /// </summary>
  class ReplyFolderDeleteContents : ReplyWithOneBoolParameter, ISerialDiskApiDiskFolderDeleteContentsReply
  {
    const string TAG = "deleted";
    /// <summary>
    /// The raw reply text goes unchanged to ReplyWithOneBoolParameter, together with the command
    /// identifier and the deleted tag.
    /// </summary>
    public ReplyFolderDeleteContents(string text)
      : base(CommandFolderDeleteContents.CMD_ID, TAG, text)
    {
    }
  }

  public class CommandFolderDeleteContents : CommandFileSimpleOperation, ISerialDiskApiDiskFolderDeleteContentsCmd
  {
    /// <summary>
    /// Hides the inherited CMD_ID, so the reply and callers refer to this command's identifier.
    /// </summary>
    public new const string CMD_ID = "DIRECTORY_REMOVE_CONTENTS";
    public CommandFolderDeleteContents()
      : base(CMD_ID, string.Empty)
    {
    }

    public CommandFolderDeleteContents(string file_path)
      : base(CMD_ID, file_path)
    {
    }

    public CommandFolderDeleteContents(string[] parameters)
      : base(CMD_ID, parameters)
    {
    }
  }
}

/*
 * Snooze replies decoded as one boolean under the snooze tag. The get and set variants differ only
 * in the command identifier they pass, and the parameterless get form parses empty text.
 */
namespace WavemonCommands 
{
  public class ReplySnooze : ReplyWithOneBoolParameter
  {
    const string TAG = "snooze";
    public ReplySnooze(string id, string value)
      : base(id, TAG, value)
    {
    }
  }
  public class ReplySnoozeGet : ReplySnooze
  {
    public ReplySnoozeGet()
      : base(CommandSnoozeGet.CMD_ID, string.Empty)
    {
    }
    public ReplySnoozeGet(string text)
      : base(CommandSnoozeGet.CMD_ID, text)
    {
    }
  }
  public class ReplySnoozeSet : ReplySnooze
  {
    public ReplySnoozeSet(string text)
      : base(CommandSnoozeSet.CMD_ID, text)
    {
    }
  }
}

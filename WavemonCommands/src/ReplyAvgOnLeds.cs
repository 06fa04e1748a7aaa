/*
 * Replies to the avg_on_leds get and set commands. Both are decoded as one boolean under the
 * avg_on_leds tag, and the two subclasses differ only in the command identifier they pass.
 */
namespace WavemonCommands 
{
  public class ReplyAvgOnLedsGet : ReplyAvgOnLeds
  {
    /// <summary>
    /// The parameterless form parses empty text, so the object exists before any reply arrives.
    /// </summary>
    public ReplyAvgOnLedsGet()
      : base(CommandAvgOnLedsGet.CMD_ID, string.Empty)
    {
    }
    public ReplyAvgOnLedsGet(string text)
      : base(CommandAvgOnLedsGet.CMD_ID, text)
    {
    }
  }
  public class ReplyAvgOnLedsSet : ReplyAvgOnLeds
  {
    public ReplyAvgOnLedsSet(string text)
      : base(CommandAvgOnLedsSet.CMD_ID, text)
    {
    }
  }
  public class ReplyAvgOnLeds : ReplyWithOneBoolParameter
  {
    const string TAG = "avg_on_leds";
    public ReplyAvgOnLeds(string id, string value)
      : base(id, TAG, value)
    {
    }
  }
}

/*
 * Powerline replies carrying one string under the powerline tag, exposed through powerline. The
 * get and set variants differ only in command identifier.
 */
namespace WavemonCommands
{
  public class ReplyPowerline : ReplyWithOneStrParameter
  {
    const string TAG = "powerline";
    public string powerline
    {
      get { return result_str; }
    }
    public ReplyPowerline(string id, string text)
      : base(id, TAG, text)
    {
    }
  }
  public class ReplyPowerlineGet : ReplyPowerline
  {
    /// <summary>
    /// Starts from empty text, so a get reply exists before any reply is received.
    /// </summary>
    public ReplyPowerlineGet()
      : base(CommandPowerlineGet.CMD_ID, string.Empty)
    {
    }
    public ReplyPowerlineGet(string text)
      : base(CommandPowerlineGet.CMD_ID, text)
    {
    }
  }
  public class ReplyPowerlineSet : ReplyPowerline
  {
    public ReplyPowerlineSet(string text)
      : base(CommandPowerlineSet.CMD_ID, text)
    {
    }
  }
} 

/*
 * Double-tap replies decoded as one boolean under double_tap_on. The get and set variants share
 * this parser and differ only in the command identifier they pass.
 */
using ProbeSpecs;
using WavemonSpecs;

namespace WavemonCommands
{
  public class ReplyDoubleTapOn : ReplyWithOneBoolParameter
  {
    const string TAG = "double_tap_on";
    public ReplyDoubleTapOn(string id, string value)
      : base(id, TAG, value)
    {
    }
  }
  public class ReplyDoubleTapOnGet : ReplyDoubleTapOn
  {
    /// <summary>
    /// Parses empty text, so a get reply can be built before any reply text exists.
    /// </summary>
    public ReplyDoubleTapOnGet()
      : base(CommandDoubleTapOnGet.CMD_ID, string.Empty)
    {
    }
    public ReplyDoubleTapOnGet(string text)
      : base(CommandDoubleTapOnGet.CMD_ID, text)
    {
    }
  }
  public class ReplyDoubleTapOnSet : ReplyDoubleTapOn
  {
    public ReplyDoubleTapOnSet(string text)
      : base(CommandDoubleTapOnSet.CMD_ID, text)
    {
    }
  }
}

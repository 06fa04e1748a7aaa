/*
 * SET_LED reply decoded as one boolean under the set tag.
 */
namespace WavemonCommands
{
  public class ReplyLedSet : ReplyWithOneBoolParameter
  {
    private const string TAG = "set";
    public ReplyLedSet(string text)
      : base(CommandLedSet.CMD_ID, TAG, text)
    {
    }
  }
} 

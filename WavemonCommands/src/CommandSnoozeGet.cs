/*
 * Parameterless SNOOZE_ENABLED_GET command; ReplySnoozeGet reuses this identifier.
 */
namespace WavemonCommands
{
  public class CommandSnoozeGet : CommandWavemon
  {
    public const string CMD_ID = "SNOOZE_ENABLED_GET";

    public CommandSnoozeGet()
      : base(CMD_ID)
    {
    }
  }
} 

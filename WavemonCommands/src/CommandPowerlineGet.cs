/*
 * Parameterless POWERLINE_GET command; ReplyPowerlineGet reuses this identifier.
 */
namespace WavemonCommands
{
  public class CommandPowerlineGet : CommandWavemon
  {
    public const string CMD_ID = "POWERLINE_GET";

    public CommandPowerlineGet()
      : base(CMD_ID)
    {
    }
  }
}

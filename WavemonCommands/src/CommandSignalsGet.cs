/*
 * Parameterless SIGNALS_GET command; ReplySignalsGet reuses this identifier.
 */
namespace WavemonCommands
{
  public class CommandSignalsGet : CommandWavemon
  {
    public const string CMD_ID = "SIGNALS_GET";
    public CommandSignalsGet()
      : base(CMD_ID)
    {
    }
  }
}

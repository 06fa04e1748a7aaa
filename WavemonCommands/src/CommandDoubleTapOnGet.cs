/*
 * Parameterless DOUBLE_TAP_ON_GET command; ReplyDoubleTapOnGet reuses this identifier.
 */
namespace WavemonCommands 
{ 
  public class CommandDoubleTapOnGet : CommandWavemon
  { 
    public const string CMD_ID = "DOUBLE_TAP_ON_GET"; 
    public CommandDoubleTapOnGet() 
      : base(CMD_ID) 
    { 
    }
  } 
}

/*
 * Parameterless BAROMETER_IS_ALIVE command; ReplyBarometerIsAlive reuses this identifier.
 */
namespace WavemonCommands
{
  public class CommandBarometerIsAlive : CommandWavemon
  {
    public const string CMD_ID = "BAROMETER_IS_ALIVE";

    public CommandBarometerIsAlive() 
      : base(CMD_ID)
    {      
    }
  } 
}

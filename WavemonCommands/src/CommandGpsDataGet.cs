/*
 * Parameterless GPS_DATA_GET command; ReplyGpsDataGet reuses this identifier.
 */
namespace WavemonCommands
{
  public class CommandGpsDataGet : CommandWavemon
  {
    public const string CMD_ID = "GPS_DATA_GET";
    public CommandGpsDataGet() 
      : base(CMD_ID)
    {      
    }
  }
}

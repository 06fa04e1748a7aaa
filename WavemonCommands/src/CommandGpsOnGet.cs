/*
 * Parameterless GPS_ON_GET command, passed straight to the CommandWavemon base.
 */
namespace WavemonCommands
{
  public class CommandGpsOnGet : CommandWavemon
  {
    public const string CMD_ID = "GPS_ON_GET";

    public CommandGpsOnGet()
      : base(CMD_ID)
    {
    }
  }
} 

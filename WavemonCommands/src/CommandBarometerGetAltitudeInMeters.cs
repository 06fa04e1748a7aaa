/*
 * Parameterless BAROMETER_GET_ALTITUDE_IN_METERS command; ReplyBarometerGetAltitudeInMeters reuses
 * this identifier.
 */
namespace WavemonCommands 
{
  public class CommandBarometerGetAltitudeInMeters : CommandWavemon
  {
    public const string CMD_ID = "BAROMETER_GET_ALTITUDE_IN_METERS";
    public CommandBarometerGetAltitudeInMeters() 
      : base(CMD_ID)
    {      
    }
  }
}

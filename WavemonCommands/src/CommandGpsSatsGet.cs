/*
 * Parameterless GPS_SATS_GET command; ReplyGpsSatsGet reuses this identifier.
 */
namespace WavemonCommands
{
  public class CommandGpsSatsGet : CommandWavemon
  {
    public const string CMD_ID = "GPS_SATS_GET";
    public CommandGpsSatsGet()
      : base(CMD_ID)
    {
    }
  }
}

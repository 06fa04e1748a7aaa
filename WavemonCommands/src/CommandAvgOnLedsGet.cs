/*
 * Parameterless command that hands the AVG_ON_LEDS_GET identifier to the CommandWavemon base.
 */
namespace WavemonCommands
{
  public class CommandAvgOnLedsGet : CommandWavemon
  {
    public const string CMD_ID = "AVG_ON_LEDS_GET";
    public CommandAvgOnLedsGet()
      : base(CMD_ID)
    {
    }
  }
}

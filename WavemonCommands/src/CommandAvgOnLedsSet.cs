/*
 * Command that sets avg_on_leds, encoding the flag as "1" or "0". The bool constructor applies the
 * flag at once through SetParam; the parameterless one leaves it unset.
 */
namespace WavemonCommands
{
  public class CommandAvgOnLedsSet : CommandWavemon, IWavemonCommandBool
  {
    public const string CMD_ID = "AVG_ON_LEDS_SET";
    public CommandAvgOnLedsSet()
      : base(CMD_ID)
    {
    }

    public CommandAvgOnLedsSet(bool enabled)
      : base(CMD_ID)
    {
      SetParam(enabled);
    }

    public bool SetParam(bool enabled)
    {
      return SetParameter("avg_on_leds", enabled ? "1" : "0");
    }
  }
}

/*
 * SNOOZE_ENABLED_SET command that stores its flag under the snooze tag as "1" or "0". The flag is
 * set either by the bool constructor or later through SetParam.
 */
namespace WavemonCommands
{
  public class CommandSnoozeSet : CommandWavemon, IWavemonCommandBool
  {
    public const string CMD_ID = "SNOOZE_ENABLED_SET";
    public CommandSnoozeSet()
      : base(CMD_ID)
    {
    }

    public CommandSnoozeSet(bool enabled)
      : base(CMD_ID)
    {
      SetParam(enabled);
    }

    public bool SetParam(bool enabled)
    {
      return SetParameter("snooze", enabled ? "1" : "0");
    }
  }
}

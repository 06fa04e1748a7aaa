/*
 * Set and get commands for the VAR_DEMO_MODE_ENABLED EEPROM variable, layered on the generic
 * EEPROM variable commands. A set carries the variable name plus 1 or 0, given either to the
 * constructor or to SetParam.
 */
using WavemonSpecs;

namespace WavemonCommands 
{
  public class CommandModeDemoSet : CommandEepromVarSet, IWavemonCommandBool
  {
    public CommandModeDemoSet()
      : base()
    {
    }
    public CommandModeDemoSet(bool enabled)
      : base(WavemonEeprom.Variables.VAR_DEMO_MODE_ENABLED.ToString(), (enabled ? 1u : 0u))
    {
    }

    public bool SetParam(bool enabled)
    {
      // The name must be accepted before the value is written; otherwise SetParam returns false
      // and no value is set.
      if (SetParameter(TAG_VAR_NAME, WavemonEeprom.Variables.VAR_DEMO_MODE_ENABLED.ToString()))
      {
        return SetParameter(TAG_VAR_VALUE, enabled ? "1" : "0");
      }
      return false;
    }
  }
  public class CommandModeDemoGet : CommandEepromVarGet
  {
    public CommandModeDemoGet()
      : base(WavemonEeprom.Variables.VAR_DEMO_MODE_ENABLED)
    {
    }
  }
}  

/*
 * Get and set commands for the VAR_CALIBRATION_MODE EEPROM variable, built on the generic EEPROM
 * variable commands. The setter sends the variable name and 1 or 0, either through its bool
 * constructor or later through SetParam.
 */
using WavemonSpecs;

namespace WavemonCommands 
{
  public class CommandModeCalibGet : CommandEepromVarGet
  {
    public CommandModeCalibGet()
      : base(WavemonEeprom.Variables.VAR_CALIBRATION_MODE)
    {
    }
  }
  public class CommandModeCalibSet : CommandEepromVarSet, IWavemonCommandBool
  {
    public CommandModeCalibSet()
      : base()
    {
    }
    public CommandModeCalibSet(bool enabled)
      : base(WavemonEeprom.Variables.VAR_CALIBRATION_MODE.ToString(), (enabled ? 1u : 0u))
    {
    }

    public bool SetParam(bool enabled)
    {
      // The value is written only after the name is accepted, so a rejected name makes SetParam
      // return false without setting a value.
      if (SetParameter(TAG_VAR_NAME, WavemonEeprom.Variables.VAR_CALIBRATION_MODE.ToString()))
      {
        return SetParameter(TAG_VAR_VALUE, enabled ? "1" : "0");
      }
      return false;
    }
  }
}

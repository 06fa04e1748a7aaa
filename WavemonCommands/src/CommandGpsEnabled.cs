/*
 * Set and get commands for the VAR_GPS_ON EEPROM variable, built on the generic EEPROM variable
 * commands. Setting sends the variable name and 1 or 0, either at construction or through
 * SetParam.
 */
using WavemonSpecs;

namespace WavemonCommands 
{
  public class CommandGpsEnabledSet : CommandEepromVarSet, IWavemonCommandBool
  {
    public CommandGpsEnabledSet()
      : base()
    {
    }
    public CommandGpsEnabledSet(bool gps_on)
      : base(WavemonEeprom.Variables.VAR_GPS_ON.ToString(), (gps_on ? 1u : 0u))
    {
    }

    public bool SetParam(bool enabled)
    {
      // The value is written only once the name has been stored; a failed name makes SetParam
      // return false.
      if (SetParameter(TAG_VAR_NAME, WavemonEeprom.Variables.VAR_GPS_ON.ToString()))
      { 
        return SetParameter(TAG_VAR_VALUE, enabled ? "1" : "0");
      }
      return false;
    }
  }
  public class CommandGpsEnabledGet : CommandEepromVarGet
  {
    public CommandGpsEnabledGet() 
      : base(WavemonEeprom.Variables.VAR_GPS_ON)      
    {
    }
  }
}

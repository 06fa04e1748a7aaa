/*
 * On/off settings kept as EEPROM variables but exposed under setting-specific tags. Each reply
 * text is parsed as a generic EEPROM variable reply and reduced to one boolean parameter under its
 * own tag. The subclasses only pick the tag and pass EEPROM_VAR_GET or EEPROM_VAR_SET as the
 * identifier.
 */
using ProbeSpecs;
using WavemonSpecs;

namespace WavemonCommands
{
  public class ReplyOnOffSettingInEEPROM : ReplyWithOneBoolParameter
  {
    /// <summary>
    /// The base receives empty text, so the tag is filled from the converted value rather than from
    /// the raw text.
    /// </summary>
    public ReplyOnOffSettingInEEPROM(string id, string tag, string value) : base(id, tag, string.Empty)
    {
      // user get/set, type of reply is the same, but XML names are different, hence fake conversion here:
      var eeprom_reply = new ReplyEepromVarSet(value);
      // Any entry stored under the tag during base construction is removed before the converted
      // one is added.
      DeleteParam(tag);
      // Only a var_value of exactly 1 yields "1"; 0, 2 or any other value yields "0".
      EncodeAndAddParam(tag, (eeprom_reply.var_value == 1) ? "1" : "0");
    }
  }
  public class ReplyGpsEnabled : ReplyOnOffSettingInEEPROM
  {
    const string TAG = "gps_enabled";
    public ReplyGpsEnabled(string id, string value)
      : base(id, TAG, value)
    {
    }
  }
  public class ReplyModeCalibGet : ReplyOnOffSettingInEEPROM
  {
    const string TAG = "calib_mode_enabled";
    public ReplyModeCalibGet(string value)
      : base("EEPROM_VAR_GET", TAG, value)
    {
    }
  }  
  public class ReplyModeCalibSet : ReplyOnOffSettingInEEPROM
  {
    /// <summary>
    /// The calibration-mode and demo-mode set replies use the var tag, while their get replies use
    /// setting-specific tags.
    /// </summary>
    const string TAG = "var";
    public ReplyModeCalibSet(string value)
      : base("EEPROM_VAR_SET", TAG, value)
    {
    }
  }

  public class ReplyModeDemoGet : ReplyOnOffSettingInEEPROM
  {
    const string TAG = "demo_mode_enabled";
    public ReplyModeDemoGet(string value)
      : base("EEPROM_VAR_GET", TAG, value)
    {
    }
  }
  public class ReplyModeDemoSet : ReplyOnOffSettingInEEPROM
  {
    const string TAG = "var";
    public ReplyModeDemoSet(string value)
      : base("EEPROM_VAR_SET", TAG, value)
    {
    }
  }

  public class ReplyGpsEnabledGet : ReplyGpsEnabled
  {
    public ReplyGpsEnabledGet(string value)
      : base("EEPROM_VAR_GET", value)
    {
    }
  }
  public class ReplyGpsEnabledSet : ReplyGpsEnabled
  {
    public ReplyGpsEnabledSet(string value)
      : base("EEPROM_VAR_SET", value)
    {
    }
  }
}

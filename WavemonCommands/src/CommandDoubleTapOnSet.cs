/*
 * Command that sets double_tap_on to "1" or "0". The bool constructor fills the value at once; the
 * parameterless one leaves it for a later SetParam call.
 */
namespace WavemonCommands 
{ 
  public class CommandDoubleTapOnSet : CommandWavemon, IWavemonCommandBool 
  {
    public const string CMD_ID = "DOUBLE_TAP_ON_SET"; 
    public CommandDoubleTapOnSet() 
      : base(CMD_ID) 
    { 
    }
    public CommandDoubleTapOnSet(bool double_tap_on)
      : base(CMD_ID)
    {
      SetParam(double_tap_on);
    }
    public bool SetParam(bool double_tap_on)
    {
      return SetParameter("double_tap_on", double_tap_on ? "1" : "0");
    }
  }
}

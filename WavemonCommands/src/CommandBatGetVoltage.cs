/*
 * Parameterless BAT_VOLTAGE_GET command; ReplyBatGetVoltage reuses this identifier.
 */
namespace WavemonCommands 
{ 
  public class CommandBatGetVoltage : CommandWavemon 
  {
    public const string CMD_ID = "BAT_VOLTAGE_GET"; 
    public CommandBatGetVoltage() 
      : base(CMD_ID) 
    {      
    }
  }
}

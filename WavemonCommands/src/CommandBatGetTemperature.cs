/*
 * Parameterless BAT_TEMPERATURE_GET command; ReplyBatGetTemperature reuses this identifier.
 */
namespace WavemonCommands 
{ 
  public class CommandBatGetTemperature : CommandWavemon 
  { 
    public const string CMD_ID = "BAT_TEMPERATURE_GET"; 
    public CommandBatGetTemperature() 
      : base(CMD_ID) 
    {      
    }
  }
}

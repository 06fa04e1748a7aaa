/*
 * Battery temperature reply parsed as one int under the sample tag. temperature_C returns that int
 * as it is.
 */
namespace WavemonCommands 
{
  public class ReplyBatGetTemperature : ReplyWithOneIntParameter
  {
    private const string TAG = "sample";
    public int temperature_C 
    { 
      get { return result_int; } 
    }
    
    public ReplyBatGetTemperature(string text)
      : base(CommandBatGetTemperature.CMD_ID, TAG, text) 
    { 
    }
  }
}

/*
 * Battery voltage reply parsed as one int under the sample tag and returned unchanged through mV.
 */
namespace WavemonCommands 
{
  public class ReplyBatGetVoltage : ReplyWithOneIntParameter
  {
    private const string TAG = "sample";
    public int mV 
    { 
      get { return result_int; } 
    }
    
    public ReplyBatGetVoltage(string text)
      : base(CommandBatGetVoltage.CMD_ID, TAG, text) 
    { 
    }
  }
}

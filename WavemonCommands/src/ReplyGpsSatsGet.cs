/*
 * Satellite count reply parsed as one int under gps_num_sats_s and returned unchanged by Sats.
 */
namespace WavemonCommands 
{
  public class ReplyGpsSatsGet : ReplyWithOneIntParameter
  {
    private const string TAG = "gps_num_sats_s";
    public int Sats 
    { 
      get { return result_int; } 
    }
    
    public ReplyGpsSatsGet(string text)
      : base(CommandGpsSatsGet.CMD_ID, TAG, text) 
    { 
    }
  }
}

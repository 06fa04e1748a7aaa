/*
 * Altitude reply parsed as one float under the altitude tag. The altitude property returns
 * result_float unchanged.
 */
namespace WavemonCommands 
{
  public class ReplyBarometerGetAltitudeInMeters : ReplyWithOneFloatParameter
  {
    private const string TAG = "altitude";
    public float altitude
    { 
      get { return result_float; }
    }

    public ReplyBarometerGetAltitudeInMeters(string text)
      : base(CommandBarometerGetAltitudeInMeters.CMD_ID, TAG, text)
    {
    }
  }
}

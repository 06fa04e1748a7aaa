/*
 * Accelerometer and barometer liveness replies. Each is decoded as one boolean under the alive tag
 * and tied to its own command identifier.
 */
namespace WavemonCommands 
{
  public class ReplyAccelerometerIsAlive : ReplyWithOneBoolParameter
  {
    private const string TAG = "alive";
    public ReplyAccelerometerIsAlive(string text)
      : base(CommandAccelerometerIsAlive.CMD_ID, TAG, text) 
    { 
    }
  }
  public class ReplyBarometerIsAlive : ReplyWithOneBoolParameter
  {
    private const string TAG = "alive";
    public ReplyBarometerIsAlive(string text)
      : base(CommandBarometerIsAlive.CMD_ID, TAG, text) 
    { 
    }
  }
}

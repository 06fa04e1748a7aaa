/*
 * Parameterless command whose identifier, ACCELEROMETER_IS_ALIVE, is handed to the CommandWavemon
 * base.
 */
namespace WavemonCommands 
{
  public class CommandAccelerometerIsAlive : CommandWavemon
  {
    public const string CMD_ID = "ACCELEROMETER_IS_ALIVE";

    public CommandAccelerometerIsAlive() 
      : base(CMD_ID)
    {      
    }
  } 
}

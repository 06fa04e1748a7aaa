/*
 * PROBES_INIT reply decoded as one boolean under the init_ok tag.
 */
using SerialDeviceProbe;

namespace WavemonCommands 
{
  public class ReplyProbesInit : ReplyWithOneBoolParameter 
  {
    private const string TAG = "init_ok";
    public ReplyProbesInit(string text)
      : base(CommandProbesInit.CMD_ID, TAG, text) 
    { 
    }
  }
}

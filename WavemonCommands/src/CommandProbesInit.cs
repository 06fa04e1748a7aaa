/*
 * Parameterless PROBES_INIT command; ReplyProbesInit reuses this identifier.
 */
namespace WavemonCommands
{ 
  public class CommandProbesInit : CommandWavemon
  {
    public const string CMD_ID = "PROBES_INIT";
    public CommandProbesInit()
      : base(CMD_ID)
    {
    }
  }
} 

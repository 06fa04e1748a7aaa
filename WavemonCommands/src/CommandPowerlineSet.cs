/*
 * POWERLINE_SET command that passes the powerline string through unchanged as its only parameter.
 */
namespace WavemonCommands
{
  public class CommandPowerlineSet : CommandWavemon
  {
    public const string CMD_ID = "POWERLINE_SET";

    public CommandPowerlineSet(string powerline)
      : base(CMD_ID)
    {
      SetParameter("powerline", powerline);
    }
  }
}

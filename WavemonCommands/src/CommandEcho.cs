/*
 * ECHO command with a single msg parameter. It is built either from one text, which defaults to
 * "HI", or from a parameter array.
 */
namespace WavemonCommands
{
  public class CommandEcho : CommandWithOneParameter 
  {
    public const string CMD_ID = "ECHO";
    protected const string PARAM_TAG_ECHO_MSG = "msg";
    public CommandEcho(string text = "HI")
      : base(CMD_ID, PARAM_TAG_ECHO_MSG, text) 
    {
    }
    public CommandEcho(string[] parameters)
      : base(CMD_ID, PARAM_TAG_ECHO_MSG, parameters) 
    {
    }
  }
}

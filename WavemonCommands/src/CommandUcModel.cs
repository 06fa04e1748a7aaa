/*
 * Parameterless UC_MODEL command; ReplyUcModel reuses this identifier.
 */
namespace WavemonCommands
{
  public class CommandUcModel : CommandWavemon
  {
    public const string CMD_ID = "UC_MODEL";

    public CommandUcModel() 
      : base(CMD_ID)
    {      
    }
  } 
}

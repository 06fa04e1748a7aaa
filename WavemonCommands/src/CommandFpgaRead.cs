/*
 * FPGA_READ command holding one address parameter, written as the decimal string of the unsigned
 * address.
 */
namespace WavemonCommands 
{ 
  public class CommandFpgaRead : CommandWithOneParameter 
  { 
    public const string CMD_ID = "FPGA_READ"; 
    protected const string PARAM_TAG_ADDRESS = "address";

    public CommandFpgaRead(uint address)
      : base(CMD_ID, PARAM_TAG_ADDRESS, address.ToString())
    {
    }
  }
}

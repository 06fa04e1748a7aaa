/*
 * FPGA_WRITE command whose constructor stores the address and the value as decimal strings under
 * their own tags.
 */
namespace WavemonCommands 
{
  public class CommandFpgaWrite : CommandWavemon
  {
    public const string CMD_ID = "FPGA_WRITE";
    public CommandFpgaWrite(uint address, uint value)
      : base(CMD_ID)
    {
      SetParameter("address", address.ToString());
      SetParameter("value", value.ToString());
    }
  }
}

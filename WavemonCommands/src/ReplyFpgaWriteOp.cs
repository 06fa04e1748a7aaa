/*
 * Replies to FPGA reads and writes, both parsed by ReplyFpgaOp into an address and a value. The
 * constructor splits the reply text and stores the two fields as tagged parameters, and the
 * properties read them back as uint.
 */
namespace WavemonCommands 
{
  public class ReplyFpgaWrite: ReplyFpgaOp
  {
    public ReplyFpgaWrite(string text)
      : base(CommandFpgaWrite.CMD_ID, text)
    {
    }
  }
  public class ReplyFpgaRead : ReplyFpgaOp
  {
    public ReplyFpgaRead(string text)
      : base(CommandFpgaRead.CMD_ID, text)
    {
    }
  }  
  public class ReplyFpgaOp : ReplyWavemon
  {
    private const string TAG_ADDRESS = "address";
    private const string TAG_VALUE = "value";

    public uint address
    {
      get
      {
        uint address;
        // The result of GetParam is not checked, so the property returns whatever GetParam leaves
        // in the out value.
        this.GetParam(TAG_ADDRESS, out address);
        return address;
      }
    }
    public uint value
    { 
      get
      { 
        uint value; 
        this.GetParam(TAG_VALUE, out value);  
        return value;
      }
    }

    public ReplyFpgaOp(string cmd_id, string text)
      : base(cmd_id)
    {
      string[] parameters;
      // If the text does not split into two fields, no parameters are stored.
      if (this.SplitParametersIfEnough(text, 2, out parameters))
      {
        this.EncodeAndAddParam(TAG_ADDRESS, parameters[0]);
        this.EncodeAndAddParam(TAG_VALUE, parameters[1]);
      }      
    }
  }
}

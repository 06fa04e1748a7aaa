/*
 * Base reply holding one uint parameter. The constructor stores the text under the given tag and
 * keeps the tag, so result_uint reads the same entry back.
 */
namespace WavemonCommands
{
  public class ReplyWithOneUintParameter: ReplyWavemon
  {
    private string _tag = string.Empty;
    public uint result_uint
    { 
      get 
      {
        uint result_uint = 0;
        this.GetParam(_tag, out result_uint);
        return result_uint;
      }
    }
    public ReplyWithOneUintParameter(string cmd_id, string param_tag, string param_value)
      : base(cmd_id)
    {
      // The tag is kept so that the getter looks up the key the constructor used.
      _tag = param_tag;
      this.EncodeAndAddParam(param_tag, param_value);
    }
  }
}

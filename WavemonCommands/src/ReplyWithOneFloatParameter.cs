/*
 * Base reply holding one float parameter. The constructor stores the text under the given tag and
 * remembers that tag, so result_float reads the same entry back.
 */
namespace WavemonCommands
{
  public class ReplyWithOneFloatParameter: ReplyWavemon
  {
    private string _tag = string.Empty;
    public float result_float
    { 
      get 
      {
        float result_float = 0;
        this.GetParam(_tag, out result_float);
        return result_float;
      }
    }
    public ReplyWithOneFloatParameter(string cmd_id, string param_tag, string param_value)
      : base(cmd_id)
    {
      // The tag is kept so that the getter looks up the key the constructor used.
      _tag = param_tag;
      this.EncodeAndAddParam(param_tag, param_value);
    }
  }
}

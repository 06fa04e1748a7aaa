/*
 * Microcontroller identity reply. The constructor splits the text into model, family and revision
 * fields stored under uc_model, uc_family and uc_rev, and the three properties read them back as
 * strings.
 */
namespace WavemonCommands
{
  public class ReplyUcModel : ReplyWavemon
  {
    private const string TAG_MODEL = "uc_model";
    private const string TAG_FAMILY = "uc_family";
    private const string TAG_REVISION = "uc_rev";
    public string uc_model_str
    {
      get
      {
        string uc_model_str;
        this.GetParam(TAG_MODEL, out uc_model_str);
        return uc_model_str;
      }
    }
    public string uc_family_str
    {
      get
      {
        string uc_family_str;
        this.GetParam(TAG_FAMILY, out uc_family_str);
        return uc_family_str;
      }
    }
    public string uc_revision_str
    {
      get
      {
        string uc_revision_str;
        this.GetParam(TAG_REVISION, out uc_revision_str);
        return uc_revision_str;
      }
    }

    public ReplyUcModel(string text) 
      : base(CommandUcModel.CMD_ID)
    {
      string[] parameters;
      // The fields are taken in order: model, then family, then revision. Nothing is stored unless
      // the split yields three fields.
      if (this.SplitParametersIfEnough(text, 3, out parameters))
      {
        this.EncodeAndAddParam(TAG_MODEL, parameters[0]);
        this.EncodeAndAddParam(TAG_FAMILY, parameters[1]);
        this.EncodeAndAddParam(TAG_REVISION, parameters[2]);
      }
    }
  }
}

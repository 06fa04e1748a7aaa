/*
 * Probe alarm reference replies. The constructor splits the text into two fields stored as
 * reference_0 and reference_1, and the properties read them back as strings. The get and set
 * variants share this parser and pass their own command identifiers.
 */
namespace WavemonCommands
{
  public class ReplyProbeAlarmReferences: ReplyWavemon
  {
    private const string TAG_REFERENCE_1 = "reference_1";
    private const string TAG_REFERENCE_0 = "reference_0";
    public string reference_0
    {
      get 
      { 
        string ref_0;
        // The result of GetParam is not checked; the property returns whatever the out value
        // holds.
        this.GetParam(TAG_REFERENCE_0, out ref_0); 
        return ref_0;
      }
    }
    public string reference_1
    {
      get 
      { 
        string ref_1;
        this.GetParam(TAG_REFERENCE_1, out ref_1); 
        return ref_1;
      }
    }
    public ReplyProbeAlarmReferences(string id, string text)
      : base(id)
    { 
      string[] parameters;
      // The first field becomes reference_0 and the second becomes reference_1. If the split does
      // not produce two fields, nothing is stored.
      if (this.SplitParametersIfEnough(text, 2, out parameters))
      {
        this.EncodeAndAddParam(TAG_REFERENCE_0, parameters[0]);
        this.EncodeAndAddParam(TAG_REFERENCE_1, parameters[1]);
      }
    }
  }
  public class ReplyProbeAlarmReferencesGet : ReplyProbeAlarmReferences
  {
    public ReplyProbeAlarmReferencesGet(string text)
      : base(CommandProbeAlarmReferencesGet.CMD_ID, text)
    {
    }
  }
  public class ReplyProbeAlarmReferencesSet : ReplyProbeAlarmReferences
  {
    public ReplyProbeAlarmReferencesSet(string text)
      : base(CommandProbeAlarmReferencesSet.CMD_ID, text)
    {
    }
  }
}

/*
 * Signal replies. The constructor splits the text into two fields stored as signals_0 and
 * signals_1, and the properties return them as strings. The get and set variants share this parser
 * and differ only in command identifier.
 */
namespace WavemonCommands
{
  public class ReplyProbeAlarmSignals : ReplyWavemon
  {
    private const string TAG_SIGNAL_1 = "signals_1";
    private const string TAG_SIGNAL_0 = "signals_0";
    public string signals_0
    {
      get 
      { 
        string signals_0;
        // Whether GetParam succeeded is not checked; the out value is returned as it is.
        this.GetParam(TAG_SIGNAL_0, out signals_0); 
        return signals_0;
      }
    }
    public string signals_1
    {
      get 
      { 
        string signals_1;
        this.GetParam(TAG_SIGNAL_1, out signals_1);
        return signals_1;
      }
    }
    public ReplyProbeAlarmSignals(string id, string text)
      : base(id)
    { 
      string[] parameters;
      // The first field becomes signals_0 and the second becomes signals_1. Text that does not
      // split into two fields stores nothing.
      if (this.SplitParametersIfEnough(text, 2, out parameters))
      {
        this.EncodeAndAddParam(TAG_SIGNAL_0, parameters[0]);
        this.EncodeAndAddParam(TAG_SIGNAL_1, parameters[1]);
      }
    }
  }
  public class ReplySignalsGet : ReplyProbeAlarmSignals
  {
    /// <summary>
    /// Empty text lets a get reply be created before any reply arrives.
    /// </summary>
    public ReplySignalsGet()
      : base(CommandSignalsGet.CMD_ID, string.Empty)
    {
    }
    public ReplySignalsGet(string text)
      : base(CommandSignalsGet.CMD_ID, text)
    {
    }
  }
  public class ReplySignalsSet : ReplyProbeAlarmSignals
  {
    public ReplySignalsSet(string text)
      : base(CommandSignalsSet.CMD_ID, text)
    {
    }
  }
} 

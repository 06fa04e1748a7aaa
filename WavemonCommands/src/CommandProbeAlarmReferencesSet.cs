/*
 * PROBE_REFERENCES_SET command that sends a probe number and two reference strings. The references
 * are passed through as given, without parsing.
 */
namespace WavemonCommands
{
  public class CommandProbeAlarmReferencesSet: CommandWavemon
  {
    public const string CMD_ID = "PROBE_REFERENCES_SET";
    public CommandProbeAlarmReferencesSet(
      int probe_num,
      string reference_0,
      string reference_1)
      : base(CMD_ID)
    {
      SetParameter("probe_num", probe_num.ToString());
      SetParameter("reference_0", reference_0);
      SetParameter("reference_1", reference_1);
    }
  }
} 

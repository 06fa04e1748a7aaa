/*
 * PROBE_REFERENCES_GET command that sends one probe number, written as a decimal string under
 * probe_num.
 */
namespace WavemonCommands
{
  public class CommandProbeAlarmReferencesGet: CommandWavemon
  {
    public const string CMD_ID = "PROBE_REFERENCES_GET";
    public CommandProbeAlarmReferencesGet(int probe_num)
      : base(CMD_ID)
    {
      SetParameter("probe_num", probe_num.ToString());
    }
  }
}

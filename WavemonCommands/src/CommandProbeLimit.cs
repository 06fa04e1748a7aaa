/*
 * Two commands that each send one probe number as a decimal string under probe_num. The first
 * carries PROBE_LIMIT_GET as its identifier and the second carries PROBE_LIMIT_AVAILABLE_GET.
 */
namespace WavemonCommands 
{
  public class CommandProbeLimitGet : CommandWavemon
  {
    public const string CMD_ID = "PROBE_LIMIT_GET";
    public CommandProbeLimitGet(int probe_num)
      : base(CMD_ID)
    {
      SetParameter("probe_num", probe_num.ToString());
    }
  }  
  public class CommandProbeLimitAvailableGet : CommandWavemon
  {
    public const string CMD_ID = "PROBE_LIMIT_AVAILABLE_GET";
    public CommandProbeLimitAvailableGet(int probe_num)
      : base(CMD_ID)
    {
      SetParameter("probe_num", probe_num.ToString());
    }
  }  

}

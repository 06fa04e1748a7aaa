/*
 * Base for commands whose only argument is a probe number under the PROBE tag. The parameter
 * starts empty, and SetParams writes the number as a decimal string.
 */
using SerialDeviceProbe;

namespace WavemonCommands
{
  public class CommandProbeSimpleOperation : CommandWithOneParameter, SerialDeviceProbe.ISerialProbeApiCmdOnlyProbeNum 
  {
    public const string TAG_PROBE = "PROBE";   
    /// <summary>
    /// The constructor is internal, so only code in this assembly can build or derive from this
    /// class.
    /// </summary>
    internal CommandProbeSimpleOperation(string cmd_id) 
      : base(cmd_id, TAG_PROBE, string.Empty) 
    { 
    }      
    public bool SetParams(int probe_num) 
    {
      return SetParameter(TAG_PROBE, probe_num.ToString());
    }
  }
} 

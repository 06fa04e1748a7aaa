/*
 * SIGNALS_SET command that passes two signal strings through unchanged under signals_0 and
 * signals_1.
 */
using SerialDeviceProbe;

namespace WavemonCommands
{
  public class CommandSignalsSet : CommandWavemon
  {
    public const string CMD_ID = "SIGNALS_SET";
    public CommandSignalsSet(
      string signals_0,
      string signals_1)
      : base(CMD_ID)
    {
      SetParameter("signals_0", signals_0);
      SetParameter("signals_1", signals_1);
    }
  }
}

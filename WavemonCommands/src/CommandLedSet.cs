/*
 * SET_LED command whose constructor writes the LED number and the r, g, b and ms values as decimal
 * strings under matching tags.
 */
namespace WavemonCommands
{
  public class CommandLedSet : CommandWavemon
  {
    public const string CMD_ID = "SET_LED";

    public CommandLedSet(uint led_num, uint r, uint g, uint b, uint ms)
      : base(CMD_ID)
    {
      SetParameter("led_num", led_num.ToString());
      SetParameter("r", r.ToString());
      SetParameter("g", g.ToString());
      SetParameter("b", b.ToString());
      SetParameter("ms", ms.ToString());
    }
  } 
}

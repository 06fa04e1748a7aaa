/*
 * GPS_ON_SET command that stores its flag under the gps_on_s tag as "1" or "0", either at
 * construction or through SetParam.
 */
namespace WavemonCommands
{
  public class CommandGpsOnSet : CommandWavemon, IWavemonCommandBool
  {
    public const string CMD_ID = "GPS_ON_SET";
    public CommandGpsOnSet()
      : base(CMD_ID)
    {
    }

    public CommandGpsOnSet(bool gps_on)
      : base(CMD_ID)
    {
      SetParam(gps_on);
    }

    public bool SetParam(bool gps_on)
    {
      return SetParameter("gps_on_s", gps_on ? "1" : "0");
    }
  }
}

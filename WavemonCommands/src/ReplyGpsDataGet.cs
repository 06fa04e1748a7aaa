/*
 * GPS position reply. The constructor splits the text into a fix flag, latitude and longitude,
 * stored as tagged parameters, and GetPosition turns them back into a GpsData.
 */
using GeoLoc;

namespace WavemonCommands
{
  public class ReplyGpsDataGet : ReplyWavemon
  {
    private const string TAG_HAS_FIX = "has_fix";
    private const string TAG_LONGITUDE = "longitude";
    private const string TAG_LATITUDE = "latitude";

    public ReplyGpsDataGet(string text)
      : base(CommandGpsDataGet.CMD_ID)
    {
      string[] parameters;
      if (this.SplitParametersIfEnough(text, 3, out parameters))
      {
        this.EncodeAndAddParam(TAG_HAS_FIX, parameters[0]);
        this.EncodeAndAddParam(TAG_LATITUDE, parameters[1]);
        this.EncodeAndAddParam(TAG_LONGITUDE, parameters[2]);
      }
    }
    public bool GetPosition(out GpsData gps_data)
    {
      gps_data = null;
      double latitude_dbl;
      double longitude_dbl;
      bool has_gps_fix;
      // The checks short-circuit in order. Without a fix, the coordinates are never read and the
      // method returns false with gps_data left null.
      if (
        this.GetParam(TAG_HAS_FIX, out has_gps_fix) &&
        has_gps_fix &&
        GetParam(TAG_LATITUDE, out latitude_dbl) &&
        GetParam(TAG_LONGITUDE, out longitude_dbl)
        )
      {
        // The coordinates are passed with the DD_dddddd input format.
        gps_data = new GpsData(latitude_dbl, longitude_dbl, Coordinate.InputFormat.DD_dddddd);
      }
      // The result is true exactly when a GpsData was built.
      return (gps_data != null);
    }
  }
}

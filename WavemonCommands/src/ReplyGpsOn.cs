/*
 * Holds GPS replies with one boolean gps_on_s value. The Get and Set variants only fix the command
 * id to GPS_ON_GET or GPS_ON_SET.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class ReplyGpsOn : ReplyWithOneBoolParameter
    {
        private const string TAG = "gps_on_s";
        public ReplyGpsOn(string id, string value) : base(id, TAG, value) { }
    }

    public class ReplyGpsOnGet : ReplyGpsOn
    {
        public ReplyGpsOnGet(string text) : base("GPS_ON_GET", text) { }
    }

    public class ReplyGpsOnSet : ReplyGpsOn
    {
        public ReplyGpsOnSet(string text) : base("GPS_ON_SET", text) { }
    }
}

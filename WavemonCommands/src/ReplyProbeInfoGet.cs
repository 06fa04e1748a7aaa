/*
 * Parses the PROBE_INFO_GET reply into four tagged parameters: a serial text, a date, a version
 * and a probe class, with the last two read back as unsigned integers. Each property converts its
 * tag only when read, through the GetParam overload that matches its type, and it meets the serial
 * probe API's info-get reply contract.
 */
using System;
using SerialDeviceProbe;
namespace WavemonCommands
{
    public class ReplyProbeInfoGet : ReplyWavemon, ISerialProbeApiInfoGetReply
    {
        private const string TAG_CLASS = "probe_class";
        private const string TAG_VERSION = "version";
        private const string TAG_DATE = "date";
        private const string TAG_SERIAL = "serial";

        public uint version
        {
            get
            {
                uint r;
                GetParam(TAG_VERSION, out r);
                return r;
            }
        }

        public uint probe_class
        {
            get
            {
                uint r;
                GetParam(TAG_CLASS, out r);
                return r;
            }
        }

        public DateTime date
        {
            get
            {
                DateTime r;
                GetParam(TAG_DATE, out r);
                return r;
            }
        }

        public string serial
        {
            get
            {
                string r;
                GetParam(TAG_SERIAL, out r);
                return r;
            }
        }

        public ReplyProbeInfoGet(string text)
            :
            base("PROBE_INFO_GET")
        {
            string[] sa;
            // Position matters: the first part is the serial, then the date, the version and the
            // class, in the reverse of the property order. A refused split stores none of them.
            if (SplitParametersIfEnough(text, 4, out sa))
            {
                EncodeAndAddParam(TAG_SERIAL, sa[0]);
                EncodeAndAddParam(TAG_DATE, sa[1]);
                EncodeAndAddParam(TAG_VERSION, sa[2]);
                EncodeAndAddParam(TAG_CLASS, sa[3]);
            }
        }
    }
}

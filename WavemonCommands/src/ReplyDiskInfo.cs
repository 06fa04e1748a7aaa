/*
 * Splits a DISK_INFO reply into three values and stores each under its own tag. The properties
 * read those values back through GetParam, and used_bytes is derived from the two sizes.
 */
using CommProtocol;
using SerialDeviceDisk;

namespace WavemonCommands
{
    public class ReplyDiskInfo : ReplyWavemon, ISerialDiskApiDiskInfotReply
    {
        private const string TAG_TOTAL_SPACE = "size_bytes";
        private const string TAG_FREE_SPACE = "free_bytes";
        private const string TAG_SD_FOUND = "sd_found";

        public int total_bytes
        {
            get
            {
                int i32;
                GetParam(TAG_TOTAL_SPACE, out i32);
                return i32;
            }
        }

        public int free_bytes
        {
            get
            {
                int i32;
                GetParam(TAG_FREE_SPACE, out i32);
                return i32;
            }
        }

        public int used_bytes
        {
            get
            {
                // Computed on each read, not stored: a total of 1000 and a free count of 400 give
                // 600.
                return total_bytes - free_bytes;
            }
        }

        public bool disk_found
        {
            get
            {
                bool found;
                GetParam(TAG_SD_FOUND, out found);
                return found;
            }
        }

        public ReplyDiskInfo(string text) : base("DISK_INFO")
        {
            string[] ans_items;
            // The reply fields come in the order sd_found, free bytes, total bytes. When
            // SplitParametersIfEnough returns false, nothing is stored and every getter sees no
            // parameter.
            if (SplitParametersIfEnough(text, 3, out ans_items))
            {
                EncodeAndAddParam(TAG_SD_FOUND, ans_items[0]);
                EncodeAndAddParam(TAG_FREE_SPACE, ans_items[1]);
                EncodeAndAddParam(TAG_TOTAL_SPACE, ans_items[2]);
            }
        }
    }
}

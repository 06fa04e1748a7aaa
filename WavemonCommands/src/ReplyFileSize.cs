/*
 * Stores a FILE_SIZE reply as one string and reads it as a decimal size. Text that cannot be
 * parsed counts as zero.
 */
using CommProtocol;
using SerialDeviceDisk;


namespace WavemonCommands
{
    public class ReplyFileSize : ReplyWithOneStrParameter, ISerialDiskApiFileSizeReply
    {
        const string TAG = "checksum";

        public bool file_exists
        {
            get
            {
                // A zero size, including a parse failure, reports the file as absent, so an
                // existing empty file gives false.
                return file_size > 0;
            }
        }

        public int file_size
        {
            get
            {
                int val = 0;
                bool is_ok = int.TryParse(result_str, out val);
                if (!is_ok)
                {
                    val = 0;
                }
                return val;
            }
        }

        public ReplyFileSize(string text) : base("FILE_SIZE", TAG, text) { }
    }
}

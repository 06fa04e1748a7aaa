/*
 * Splits a FILE_WRITE_BIN reply into file path, offset and bytes written, and stores each under a
 * tag constant. Each getter reads back with the same constant the constructor wrote under.
 */
using CommProtocol;
using SerialDeviceDisk;

namespace WavemonCommands
{
    public class ReplyFileWriteBinary : ReplyWavemon, ISerialDiskApiFileWriteReply
    {
        private const string TAG_NUM_BYTES = "size_bytes";

        private const string TAG_OFFSET = "free_bytes";

        private const string TAG_FILE_PATH = "sd_found";

        public int offset
        {
            get
            {
                int i32;
                GetParam(TAG_OFFSET, out i32);
                return i32;
            }
        }

        public int bytes_written
        {
            get
            {
                int i32;
                GetParam(TAG_NUM_BYTES, out i32);
                return i32;
            }
        }

        public string file_path
        {
            get
            {
                string str;
                GetParam(TAG_FILE_PATH, out str);
                return str;
            }
        }

        public ReplyFileWriteBinary(string text) : base("FILE_WRITE_BIN")
        {
            string[] ans_items;
            // The fields come in the order path, offset, bytes written. When
            // SplitParametersIfEnough returns false, nothing is stored and the getters find no
            // parameter.
            if (SplitParametersIfEnough(text, 3, out ans_items))
            {
                EncodeAndAddParam(TAG_FILE_PATH, ans_items[0]);
                EncodeAndAddParam(TAG_OFFSET, ans_items[1]);
                EncodeAndAddParam(TAG_NUM_BYTES, ans_items[2]);
            }
        }
    }
}

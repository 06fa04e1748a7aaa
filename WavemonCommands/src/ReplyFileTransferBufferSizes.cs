/*
 * Splits a FILE_TRANS_BUFF_SIZE reply into maximum read and write chunk sizes, stored under
 * separate tags and read back through GetParam.
 */
using CommProtocol;
using SerialDeviceDisk;


namespace WavemonCommands
{
    public class ReplyFileTransferBufferSizes : ReplyWavemon, ISerialDiskApiBufferSizesReply
    {
        private const string TAG_MAX_BYTES_PER_WRITE = "max_bytes_write";
        private const string TAG_MAX_BYTES_PER_READ = "max_bytes_read";

        public int max_bytes_per_read
        {
            get
            {
                int i32;
                GetParam(TAG_MAX_BYTES_PER_READ, out i32);
                return i32;
            }
        }

        public int max_bytes_per_write
        {
            get
            {
                int i32;
                GetParam(TAG_MAX_BYTES_PER_WRITE, out i32);
                return i32;
            }
        }

        public ReplyFileTransferBufferSizes(string text) : base("FILE_TRANS_BUFF_SIZE")
        {
            string[] ans_items;
            // The read limit comes first and the write limit second. When SplitParametersIfEnough
            // returns false, nothing is stored.
            if (SplitParametersIfEnough(text, 2, out ans_items))
            {
                EncodeAndAddParam(TAG_MAX_BYTES_PER_READ, ans_items[0]);
                EncodeAndAddParam(TAG_MAX_BYTES_PER_WRITE, ans_items[1]);
            }
        }
    }
}

/*
 * Splits a FILE_READ_BIN reply into file path, offset, byte count and base64 data, and stores each
 * under a tag. The getters read them back through GetParam. data_bytes decodes the base64 text on
 * every read, and data_as_string decodes those bytes as UTF-8, so each access repeats the work.
 */
using CommProtocol;
using SerialDeviceDisk;
using System;
using Utils;

namespace WavemonCommands
{
    public class ReplyFileReadBinary : ReplyWavemon, ISerialDiskApiFileReadReply
    {
        private const string TAG_DATA_B64 = "b64_data";
        private const string TAG_NUM_BYTES = "num_bytes";

        private const string TAG_OFFSET = "offset";

        private const string TAG_FILE_PATH = "file";

        public int offset
        {
            get
            {
                int i32;
                GetParam(TAG_OFFSET, out i32);
                return i32;
            }
        }

        public int data_size_bytes
        {
            get
            {
                int i32;
                GetParam(TAG_NUM_BYTES, out i32);
                return i32;
            }
        }

        public string file_name
        {
            get
            {
                string str;
                GetParam(TAG_FILE_PATH, out str);
                return str;
            }
        }

        public string data_b64
        {
            get
            {
                string str;
                GetParam(TAG_DATA_B64, out str);
                return str;
            }
        }

        /// <summary>
        /// Data as string
        /// </summary>
        public string data_as_string
        {
            get
            {
                // Builds on data_bytes, so undecodable data yields an empty string rather than an
                // exception.
                return System.Text.Encoding.UTF8.GetString(data_bytes);
            }
        }

        /// <summary>
        /// Byte array with data
        /// </summary>
        public byte[] data_bytes
        {
            get
            {
                byte[] data;
                try
                {
                    // For example "aGk=" decodes to the two bytes 0x68 0x69.
                    data = Convert.FromBase64String(data_b64);
                }
                catch (Exception e)
                {
                    data = new byte[0];
                    ExceptionUtils.ReportProblem(e);
                }
                return data;
            }
        }
        

        public ReplyFileReadBinary(string text) : base("FILE_READ_BIN")
        {
            string[] ans_items;
            // The reply needs four fields in the order path, offset, byte count, data. When
            // SplitParametersIfEnough returns false, nothing is stored.
            if (SplitParametersIfEnough(text, 4, out ans_items))
            {
                EncodeAndAddParam(TAG_FILE_PATH, ans_items[0]);
                EncodeAndAddParam(TAG_OFFSET, ans_items[1]);
                EncodeAndAddParam(TAG_NUM_BYTES, ans_items[2]);
                EncodeAndAddParam(TAG_DATA_B64, ans_items[3]);
            }
        }

       
    }
}

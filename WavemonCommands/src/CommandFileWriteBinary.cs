/*
 * Builds the FILE_WRITE_BIN request carrying a file path, a byte offset, the byte count and the
 * data as base64 text. SetParams derives num_bytes and bytes_b64 from the same array. An empty
 * array gives num_bytes 0 but, because its base64 text is empty, no bytes_b64 parameter.
 */
using CommProtocol;
using SerialDeviceDisk;
using System;
using WavemonSpecs;
using static WavemonSpecs.WavemonSystem;

namespace WavemonCommands
{
    public class CommandFileWriteBinary : CommandWavemon, ISerialDiskApiFileWriteCmd
    {
        public const string CMD_ID = "FILE_WRITE_BIN";


        public const string TAG_PATH = "file_path";

        public const string TAG_OFFSET = "offset";

        public const string TAG_NUM_BYTES = "num_bytes";

        public const string TAG_DATA= "bytes_b64";

        public CommandFileWriteBinary() : base(CMD_ID) { }
        public CommandFileWriteBinary(string file_path, long offset, Byte[] bytes) : base(CMD_ID)
        {
            SetParams(file_path, offset, bytes);
        }

        public bool SetParams(string file_path, long offset, byte[] bytes)
        {
            SetParameter(TAG_PATH, file_path);
            SetParameter(TAG_OFFSET, offset.ToString());
            SetParameter(TAG_NUM_BYTES, bytes.Length.ToString());
            SetParameter(TAG_DATA, Convert.ToBase64String(bytes));
            return true;
        }

        /// <summary>
        /// Needs at least four tokens: path, offset, count and base64 data. The data is decoded and
        /// passed to SetParams, which recomputes num_bytes from the decoded length; for example,
        /// "AQID" decodes to three bytes.
        /// </summary>
        public bool ParseAndSetParams(byte[] parameters)
        {
            bool res = false;
            if (ParseParamsIfEnough(parameters, 4, out var param_str))
            {
                if (long.TryParse(param_str[1], out var offset))
                {
                    byte[] decodedBytes = Convert.FromBase64String(param_str[3]);
                    res = SetParams(param_str[0], offset, decodedBytes);                    
                } 
            }
            return res;
        }
    }
}

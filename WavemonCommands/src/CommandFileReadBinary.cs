/*
 * Builds the FILE_READ_BIN request carrying a file path, a byte offset and a maximum byte count.
 * Typed values go in through SetParams. A raw space-separated byte buffer goes through
 * ParseAndSetParams, which converts the tokens and then hands them to SetParams.
 */
using CommProtocol;
using SerialDeviceDisk;
using WavemonSpecs;
using static WavemonSpecs.WavemonSystem;

namespace WavemonCommands
{
    public class CommandFileReadBinary : CommandWavemon, ISerialDiskApiFileReadCmd
    {
        public const string CMD_ID = "FILE_READ_BIN";


        public const string TAG_PATH = "file_path";

        public const string TAG_OFFSET = "offset";

        public const string TAG_MAX_BYTES = "max_bytes";

        public CommandFileReadBinary() : base(CMD_ID) { }
        public CommandFileReadBinary(string file_path, long offset, int max_bytes) : base(CMD_ID)
        {
            SetParams(file_path, offset, max_bytes);
        }

        public bool SetParams(string file_path, long offset, int max_bytes)
        {
            SetParameter(TAG_PATH, file_path);
            SetParameter(TAG_OFFSET, offset.ToString());
            SetParameter(TAG_MAX_BYTES, max_bytes.ToString());
            return true;
        }

        /// <summary>
        /// Needs at least three tokens: the path, an offset that parses as long and a max_bytes
        /// that parses as int. For example, "log.bin 512 64" sets path log.bin, offset 512 and
        /// max_bytes 64. Any failed conversion returns false and adds nothing.
        /// </summary>
        public bool ParseAndSetParams(byte[] parameters)
        {
            bool res = false;
            if (ParseParamsIfEnough(parameters, 3, out var param_str))
            {
                if (long.TryParse(param_str[1], out var offset))
                {                    
                    if (int.TryParse(param_str[2], out var max_bytes))
                    {
                        res = SetParams(param_str[0], offset, max_bytes);
                    }                   
                }
            }
            return res;
        }
    }
}

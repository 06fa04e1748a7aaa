/*
 * Stores a FILE_CRC reply as one string under the tag checksum. It offers that text in three
 * forms: raw, as an unsigned number and as bytes.
 */
using System;
using CommProtocol;
using SerialDeviceDisk;
using Utils;
using System.Globalization;

namespace WavemonCommands
{
    public class ReplyFileChecksum : ReplyWithOneStrParameter, ISerialDiskApiFileChecksumReply
    {
        const string TAG = "checksum";

        /// <summary>
        /// CRC as hex text
        /// </summary>
        public string crc_str
        {
            get
            {
                return result_str;
            }
        }

        /// <summary>
        /// CRC 
        /// </summary>
        public uint crc
        {
            get
            {
                uint val = 0;
                // Every "0x" is removed before the hex parse, so "0x1A2B" becomes "1A2B", which
                // gives 6699. Text that does not parse, or exceeds uint range, yields 0.
                bool is_ok = uint.TryParse(crc_str.Replace("0x",string.Empty), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out val);
                if (!is_ok)
                {
                    val = 0;
                }
                return val;
            }
        }

        public byte[] checksum
        {
            get
            {
                byte[] crc_bytes = new byte[0];
                // The same "0x" stripping is applied before conversion. The result starts as an
                // empty array in case the conversion leaves it unchanged.
                StringUtils.StringToByteArray(crc_str.Replace("0x",string.Empty), out crc_bytes);
                return crc_bytes;
            }
        }

        public ReplyFileChecksum(string text) : base("FILE_CRC", TAG, text) {}
    }
}

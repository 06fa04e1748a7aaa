/*
 * Checks and unpacks one received reply frame: tag byte 0x52, a byte the code does not check, a
 * two-byte big-endian payload length, the payload, then a one-byte checksum. The constructor
 * validates the frame with IsValidReply and ChecksumMatches and, on success, copies the frame and
 * its payload into fields that the ParsePayload methods and ToString read back.
 */
using System;
using System.Reflection;
using System.Text;

namespace CommProtocol
{
    public class ReplyWA01 : Reply
    {
        private byte[] _frame;
        private byte[] _payload;
        private byte REPLY_TAG = 0x52;
        /// <summary>
        /// Tag, unchecked byte and two length bytes, plus the trailing checksum byte.
        /// </summary>
        private int   REPLY_OVERHEAD_IN_BYTES = 5; // 4 Header + 1 checksum

        public ReplyWA01(byte[] data) : base(new SyntaxWA01())
        {
            if( data != null )
            {
                int payload_length;
                // Sets the base class's validity flag; when data is null, the flag is not set here
                // and both arrays stay null.
                _is_valid = IsValidReply( data, out payload_length );
                if (_is_valid)
                {
                    // Bytes after the frame end are dropped, e.g. a length of 2 gives a 7-byte
                    // frame.
                    int length_frame = payload_length + REPLY_OVERHEAD_IN_BYTES;

                    _frame = new byte[length_frame];
                    System.Array.Copy(data, _frame, length_frame);

                    _payload = new byte[payload_length];
                    // The payload starts after the four header bytes.
                    System.Array.Copy(data, 4, _payload, 0, payload_length);
                }
            }
        }

        public static bool Parse( Assembly cmds_assembly, Command original_cmd, byte[] data, out Reply result )
        {
            ReplyWA01 reply = new ReplyWA01( data );
            result = reply;
            return reply.Is_valid;
        }

        /// <summary>
        /// A missing or multi-byte payload and a one-byte payload holding 0xff all return 0xff.
        /// </summary>
        public byte ParsePayloadByte()
        {
            if( _payload == null)
            {
                return 0xff;
            }
            if( _payload.Length == 1)
            {
                return _payload[0];
            }
            return 0xff;
        }

        public byte[] ParsePayloadBytes()
        {
            return _payload;
        }

        public string ParsePayloadString()
        {
            return System.Text.Encoding.UTF8.GetString(_payload);
        }

        public override string ToString()
        {   
            return BitConverter.ToString( _frame );
        }

        private bool IsValidReply( byte[] recv_data, out int payload_length )
        {
            bool  result = false;
            payload_length = 0;

            if (recv_data != null && recv_data.Length >= REPLY_OVERHEAD_IN_BYTES)
            {
                if (recv_data[0] == REPLY_TAG)
                {
                    // High byte first, so 0x01, 0x02 gives 258.
                    payload_length = (recv_data[2] * 256) + recv_data[3];
                    result = ChecksumMatches(recv_data, payload_length + REPLY_OVERHEAD_IN_BYTES);
                }
            }
            return result;
            
        }
        /// <summary>
        /// Adds every byte before the last one, wrapping modulo 256, and compares the total with
        /// the last byte. For 52 00 00 01 07, the sum is 0x5A, so the frame's last byte must be
        /// 0x5A.
        /// </summary>
        private bool ChecksumMatches(byte[] data, int length)
        {
            bool result = false;

            // Rejects a declared length longer than the received data, so the loop stays in
            // bounds.
            if( data != null && length >= REPLY_OVERHEAD_IN_BYTES && length <= data.Length)
            {
                byte sum = 0;
                int i = 0;
                for (i = 0; i < length - 1; i++)
                {
                    sum += data[i];
                }
                result = (sum == data[length - 1]);
            }
            return result;
        }
    }

}

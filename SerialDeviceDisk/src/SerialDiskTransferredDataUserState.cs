/*
 * Carries the bytes of one transferred chunk as the user state of a progress report. The bytes are
 * returned as text only when Arrays.IsAsciiArray accepts them; otherwise an empty string and false
 * are returned.
 */
using System;
using System.Text;
using Utils;

namespace SerialDeviceDisk
{
    public class SerialDiskTransferredDataUserState
    {
        public byte[] transfer_bytes { get; protected set; }

        public SerialDiskTransferredDataUserState(byte[] transfer_bytes_)
        {
            transfer_bytes = transfer_bytes_;
        }

        public bool GetAsAsciiString(out String result)
        {
            bool ok = false;
            result = String.Empty;

            if (Arrays.IsAsciiArray(transfer_bytes))
            {
                // The decoding uses the system default encoding, which gives the same characters
                // as ASCII for bytes in the ASCII range.
                result = Encoding.Default.GetString(this.transfer_bytes);
                ok = true;
            }

            return ok;
        }
    }
}

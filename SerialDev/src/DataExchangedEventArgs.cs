/*
 * Carries a block of exchanged bytes and a response timeout for data events. One constructor keeps
 * the caller's array, and the other copies a leading part of it.
 */
using System;
using System.Linq;

namespace SerialDev
{
    public class DataExchangedEventArgs : EventArgs
    {
        public Byte[] data;
        public int response_timeout_ms;

        public DataExchangedEventArgs(byte[] new_data, int response_timeout_ms = 0)
        {
            this.data = new_data;
            this.response_timeout_ms = response_timeout_ms;
        }

        public DataExchangedEventArgs(byte[] _new_data, int num_bytes, int response_timeout_ms = 0)
        {
            // Copies Math.Min(num_bytes, array length) bytes. For example, num_bytes 10 with a
            // 4-byte array gives 4 bytes.
            this.data = new byte[Math.Min(num_bytes, _new_data.Length)];
            Array.Copy(_new_data, this.data, this.data.Length);
            this.response_timeout_ms = response_timeout_ms;
        }
    }
}

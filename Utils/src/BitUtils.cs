//
namespace Utils
{
    public class BitUtils
    {
        /// <summary>
        /// Works on 8 bytes, so bit must be 0 to 63; otherwise it returns false with output 0.
        /// </summary>
        public static bool SetBit(ulong input, uint bit, bool set, out ulong output)
        {
            return (SetBit(input, bit, set, out output, 8));
        }

        public static bool SetBit(uint input, uint bit, bool set, out uint output)
        {
            bool success = false;
            output = 0;

            ulong output_8;
            // Widens to ulong and limits bit to 0 to 31; for example, input 5 (binary 101) with
            // bit 1 and set true gives 7.
            if (SetBit(input, bit, set, out output_8, 4))
            {
                output = (uint)output_8;
                success = true;
            }

            return success;
        }

        private static bool SetBit(ulong input, uint bit, bool set, out ulong output, uint size_bytes)
        {
            bool success = false;
            output = 0;

            // Rejecting bit >= size_bytes * 8 also keeps the shift below 64, where C# would mask
            // the count.
            if (size_bytes != 0 && bit < (size_bytes * 8))
            {
                if (set)
                    output = input | ((ulong)1 << (int)bit);
                else
                    output = input & (~((ulong)1 << (int)bit));
                
                success = true;
            }

            return (success);
        }
    }
}

using System;
//
namespace Utils
{
    /// <summary>
    /// Array helpers, also callable as extensions.
    /// </summary>
    public static class Arrays
    {
        /// <summary>
        /// Same length and content; two nulls are equal.
        /// </summary>
        public static bool ByteArraysAreEqual(byte[] a, byte[] b)
        {
            bool equal = a == b;
            if (!equal && a != null && b != null && a.Length == b.Length)
            {
                equal = true;
                for (int i = 0; equal && i < a.Length; i++)
                {
                    equal = a[i] == b[i];
                }
            }
            return equal;
        }
        //
        public static bool IsAsciiArray(byte[] data)
        {
            bool ascii = data != null;
            for (int i = 0; ascii && i < data.Length; i++)
            {
                ascii = data[i] < 0x80;
            }
            return ascii;
        }
        //
        /// <summary>
        /// The tail of the array from index.
        /// </summary>
        public static T[] SubArray<T>(this T[] data, int index)
        {
            return SubArray(data, index, data.Length - index);
        }
        //
        public static T[] SubArray<T>(this T[] data, int index, int length)
        {
            T[] result = new T[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }
        //
        /// <summary>
        /// Index of the first occurrence of sequence in data, or -1.
        /// </summary>
        public static int GetSequencePos(this byte[] data, byte[] sequence)
        {
            int pos = -1;
            for (int i = 0; pos < 0 && sequence.Length > 0 && i <= data.Length - sequence.Length; i++)
            {
                int j = 0;
                while (j < sequence.Length && data[i + j] == sequence[j])
                {
                    j++;
                }
                if (j == sequence.Length)
                {
                    pos = i;
                }
            }
            return pos;
        }
    }
}

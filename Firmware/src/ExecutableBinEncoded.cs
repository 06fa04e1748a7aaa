/*
 * Recognizes an encoded binary by a fixed 27-byte header rather than by platform. The first byte
 * must be 'W', and a 32-bit size field inside the header must equal the length of the whole file.
 */
using System;
using System.IO;
using FileSystem;

namespace Firmware
{
    /// <summary>
    /// This executable does not necessarily need to be for another class of soc
    /// Only difference with normal binaries is that this needs a specific encoder 
    /// </summary>
    public class ExecutableBinEncoded : ExecutableFile, ICloneable
    {
        public static string USUAL_EXTENSION = "ENC";

        public ExecutableBinEncoded(string file_path) : base(file_path)
        {
            _extension_expected = USUAL_EXTENSION;
            _format = GetType();
        }
        
        public ExecutableBinEncoded(ExecutableBinPic24 original) : base(original) {}
        
        public override bool IsWellFormatted()
        {
            bool well_formatted = false;

            long file_size = FileUtils.FileSize(path);
            // Files of 27 bytes or fewer are rejected, so the file is always longer than the
            // header read below.
            if (file_size > 27)
            {
                // If the file cannot be opened, the method returns false without throwing.
                FileStream file = FileUtils.TryOpenFile(path, FileAccess.Read, FileShare.Read);
                if (file != null)
                {
                    byte[] content = new byte[27];
                    file.Read(content, 0, content.Length);
                    if (content[0] == 'W')
                    {
                        byte[] aux = new byte[4];
                        // Bytes 23 to 26 of the header hold the size in big-endian order. On a
                        // little-endian machine they are reversed so BitConverter reads them
                        // correctly, e.g. 00 00 10 00 gives 4096.
                        Array.Copy(content, 23, aux, 0, aux.Length);
                        if (BitConverter.IsLittleEndian)
                        {
                            Array.Reverse(aux);
                        }
                        uint size = BitConverter.ToUInt32(aux, 0);
                        // The stored size must match the full file length, header included.
                        if (size == file_size)
                        {
                            well_formatted = true;
                        }
                    }
                    file.Close();
                }
            }
            
            return well_formatted;
        }
    }
}

/*
 * Abstract base for ARM ELF (AXF) executables. It sets AXF as the expected extension for the file
 * at path and gives subclasses AxfFileParsed, which they call from IsWellFormatted before checking
 * word size, byte order and machine type.
 */
using System;

namespace Firmware
{
    public abstract class ExecutableArmAxf : ExecutableFile, ICloneable
    {
        public static string USUAL_EXTENSION = "AXF";

        protected ExecutableArmAxf(string file_path) : base(file_path)
        {
            _extension_expected = USUAL_EXTENSION;
            _format = GetType();
        }

        public ExecutableArmAxf(ExecutableBinPic24 original) : base(original) { }

        /// <summary>
        /// Returns true only when Elf.FromFile parses the file and its magic is exactly the four
        /// bytes 0x7F 'E' 'L' 'F'. Any exception while parsing or checking yields false, and axf
        /// stays null if the parse itself throws.
        /// </summary>
        public bool AxfFileParsed(out Elf axf)
        {
            bool axfParsed = false;
            axf = null;
            
            try
            {
                axf = Elf.FromFile(path);
                if (axf.Magic.Length == 4)
                {
                    if (axf.Magic[0] == 0x7F && axf.Magic[1] == 'E' && axf.Magic[2] == 'L' &&  axf.Magic[3] == 'F' )
                    {
                        axfParsed = true;
                    }
                }
            }
            catch
            {
                axfParsed = false;
            }

            return axfParsed;
        }
    }
}

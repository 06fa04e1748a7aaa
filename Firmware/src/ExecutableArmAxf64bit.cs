/*
 * Accepts a file as a 64-bit ARM executable when the shared AxfFileParsed check passes and the
 * parsed ELF is 64-bit, little-endian and built for the Aarch64 machine type.
 */
using System;

namespace Firmware
{
    public class ExecutableArmAxf64bit : ExecutableArmAxf, ICloneable
    {
        public ExecutableArmAxf64bit(string file_path) : base(file_path)
        {
            _format = GetType();
        }

        public ExecutableArmAxf64bit(ExecutableBinPic24 original) : base(original) { }

        /// <summary>
        /// The conditions are nested, so the first one that fails leaves the result false. The
        /// catch turns any exception from reading the parsed header into false instead of letting
        /// it reach the caller.
        /// </summary>
        public override bool IsWellFormatted()
        {
            bool well_formatted = false;
            try
            {
                Elf axf;
                if (AxfFileParsed(out axf))
                {
                    if (axf.bits == Elf.Bits.B64)
                    {
                        if (axf.endian == Elf.Endian.Le)
                        {
                            if (axf.Header.Machine == Elf.Machine.Aarch64)
                            {
                                well_formatted = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                well_formatted = false;
            }
            return well_formatted;
        }
    }
}

/*
 * Accepts a file as a 32-bit ARM executable when the shared AxfFileParsed check passes and the
 * parsed ELF is 32-bit, little-endian and built for the Arm machine type.
 */
using System;

namespace Firmware
{
    public class ExecutableArmAxf32bit : ExecutableArmAxf, ICloneable
    {
        public ExecutableArmAxf32bit(string file_path) : base(file_path)
        {
            _format = GetType();
        }

        public ExecutableArmAxf32bit(ExecutableBinPic24 original) : base(original) { }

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
                    if (axf.bits == Elf.Bits.B32)
                    {
                        if (axf.endian == Elf.Endian.Le)
                        {
                            if (axf.Header.Machine == Elf.Machine.Arm)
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

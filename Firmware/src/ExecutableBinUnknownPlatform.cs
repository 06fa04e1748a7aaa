/*
 * Accepts any non-empty file as a binary for an unknown platform and sets BIN as its expected
 * extension. ExecutableBinPic24 builds its own check on top of this one.
 */
using System;

namespace Firmware
{
    public class ExecutableBinUnknownPlatform : ExecutableFile, ICloneable
    {
        public static string USUAL_EXTENSION = "BIN";

        public ExecutableBinUnknownPlatform(string file_path) : base (file_path)
        {
            _extension_expected = USUAL_EXTENSION;
            _format = GetType();
        }

        public ExecutableBinUnknownPlatform(ExecutableBinUnknownPlatform original) : base(original) { }

        public override bool IsWellFormatted()
        {
            bool well_formatted = false;
            // A zero-length file gives false.
            if (FileSystem.FileUtils.FileSize(path) > 0)
            {
                well_formatted = true;
            }
            return well_formatted;
        }
    }
}

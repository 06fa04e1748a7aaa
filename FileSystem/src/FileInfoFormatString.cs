/*
 * Scales a byte count by 1024 per step, stopping below 1024 or at TB, and GetReadableSpeed appends
 * "/s" to that text.
 */
using System;

namespace FileSystem
{
    /// <summary>
    /// Byte counts as short readable texts, e.g. "1.5 KB" or "120 KB/s".
    /// </summary>
    public static class FileInfoFormatString
    {
        private static readonly string[] _units = { "B", "KB", "MB", "GB", "TB" };

        public static string GetReadableDiskSpace(long bytes)
        {
            double value = bytes;
            int unit = 0;
            while (Math.Abs(value) >= 1024 && unit < _units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            // For 1536 bytes, one division gives 1.5 and unit 1, so "0.#" writes "1.5 KB"; with no
            // division, "0" keeps bytes whole. Both formats use the current culture's decimal
            // separator.
            return value.ToString(unit == 0 ? "0" : "0.#") + " " + _units[unit];
        }

        public static string GetReadableSpeed(long bytes_per_s)
        {
            return GetReadableDiskSpace(bytes_per_s) + "/s";
        }
    }
}

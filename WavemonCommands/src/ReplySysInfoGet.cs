/*
 * Parses the SYS_INFO_GET reply text into system information. The constructor expects seven tokens
 * in a fixed order. Text values are stored under tags and read back on demand through GetParam,
 * while the firmware and bootloader versions are parsed once into major and minor fields. If the
 * split does not yield enough tokens, no tags are stored and all four version numbers stay 0.
 */
using System;
using System.Text.RegularExpressions;
using WavemonSpecs;
using static WavemonSpecs.WavemonSystem;

namespace WavemonCommands
{
    public class ReplySysInfoGet : ReplyWavemon
    {
        /// <summary>
        /// Used only as a pre-check; ParseFwVersion then splits on '.' and parses both parts as
        /// unsigned numbers.
        /// </summary>
        private const string FW_VERSION_PATTERN = @"[0-9]+.[0-9]+";
        private const string TAG_DEVICE_SERIAL = "serial";
        private const string TAG_FW_VERSION = "fw_version";
        private const string TAG_FW_DATE = "fw_date_time";
        private const string TAG_BOOTLOADER_VERSION = "boot_version";
        private const string TAG_PRODUCT_NAME = "product";
        private const string TAG_HW_VERSION = "hw_version";
        private uint _bootloader_version_major;
        public uint bootloader_version_major { get { return _bootloader_version_major; } }
        private uint _bootloader_version_minor;
        public uint bootloader_version_minor { get { return _bootloader_version_minor; } }

        private uint _firmware_version_major;
        public uint firmware_version_major { get { return _firmware_version_major; } }
        private uint _firmware_version_minor;
        public uint firmware_version_minor { get { return _firmware_version_minor; } }
        public DateTime fw_compilation_date { get { GetParam(TAG_FW_DATE, out DateTime value); return value; } }
        public string serial { get { GetParam(TAG_DEVICE_SERIAL, out string value); return value; } }
        public string name { get { GetParam(TAG_PRODUCT_NAME, out string value); return value; } }
        public string hw_version { get { GetParam(TAG_HW_VERSION, out string value); return value; } }

        public ReplySysInfoGet(string text) : base("SYS_INFO_GET")
        {
            string[] parameters;
            // The token order is product, serial, hardware version, firmware version, firmware
            // date, firmware time and bootloader version.
            if (SplitParametersIfEnough(text, 7, out parameters))
            {
                EncodeAndAddParam(TAG_PRODUCT_NAME, parameters[0]);
                EncodeAndAddParam(TAG_DEVICE_SERIAL, parameters[1]);
                EncodeAndAddParam(TAG_HW_VERSION, parameters[2]);
                ParseFwVersion(parameters[3], out _firmware_version_major, out _firmware_version_minor);
                // Date and time arrive as two separate tokens, so they are rejoined with one space
                // before being stored as fw_date_time.
                EncodeAndAddParam(TAG_FW_DATE, $"{parameters[4]} {parameters[5]}");
                ParseFwVersion(parameters[6], out _bootloader_version_major, out _bootloader_version_minor);
                
            }

        }

        /// <summary>
        /// Returns true only when the text matches the pattern and splits on '.' into exactly two
        /// unsigned numbers; for example, "2.15" gives major 2 and minor 15. "2.15.1" splits into
        /// three parts and returns false, leaving both at 0.
        /// </summary>
        protected bool ParseFwVersion(string version_string, out uint major, out uint minor)
        {
            bool status = false;
            var match = Regex.Match(version_string, FW_VERSION_PATTERN, RegexOptions.IgnoreCase);
            major = 0; minor = 0;
            if (match.Success)
            {
                var items = version_string.Split('.');
                if (items.Length == 2 && uint.TryParse(items[0], out major) && uint.TryParse(items[1], out minor))
                {
                        status = true;
                }
            }
            return status;
        }
    }
}

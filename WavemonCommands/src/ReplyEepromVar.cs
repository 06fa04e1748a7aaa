/*
 * Holds an EEPROM variable reply and reads its value as a hexadecimal number from the last tab- or
 * space-separated token.
 */
using SerialDeviceDisk;
using System;
using System.Globalization;
using WavemonSpecs;
using static WavemonSpecs.WavemonEeprom;

namespace WavemonCommands
{
    public class ReplyEepromVar : ReplyWithOneStrParameter
    {
        private const string TAG = "var";
        public uint var_value 
        { 
            get {                 
                uint result = 0;
                string value = string.Empty;
                char[] separator = new char[] { '\t', ' '}; // there may be TAB or SPACE, both we have to remove 
                string[] items = result_str.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                if(items.Length >= 2)
                {
                    value = items[items.Length - 1];
                    // HexNumber parsing rejects a 0x or &H prefix, so the prefix is stripped
                    // first. For example, tokens ["X", "0x1F"] leave "1F", which parses to 31.
                    if (value.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase) || value.StartsWith("&H", StringComparison.CurrentCultureIgnoreCase)) value = value.Substring(2);

                    // On a parse failure, or with fewer than two tokens, the result stays 0.
                    uint.TryParse(value, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out result);
                }
                return result;
            } 
        }

        public ReplyEepromVar (string id, string text) : base(id, TAG, text)
        {            
        }
    }
}

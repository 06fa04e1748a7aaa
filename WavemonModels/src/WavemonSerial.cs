/*
 * Parses a serial string into product, model letter, year and device number, and decides which
 * broadband hardware generation the serial belongs to. The constructor first sets invalid or zero
 * defaults, takes the product from the two product serial patterns, and fills the other fields
 * from fixed positions: a two-digit year, two letters, a model letter and five digits. The
 * generation checks build a reference serial for the same letter and compare year first, then
 * device number. Their exclusions make 8 GHz, 40 GHz, v0, v1 and v2 mutually exclusive, with v2
 * taking every remaining broadband serial.
 */
using System;
using System.Text.RegularExpressions;

namespace WavemonModels
{
    using WavemonSpecs;

    public class WavemonSerial
    {
        public string serial_str { get; protected set; }
        public WavemonProductSpecs.Product product { get; protected set; }
        public WavemonModel.Id model { get; protected set; }
        public uint year { get; protected set; }
        public uint device_number { get; protected set; }

        /// <summary>
        /// Depends only on product, so it is false for LF serials and for serials that match
        /// neither pattern.
        /// </summary>
        public bool is_broadband_serial { get { return product == WavemonProductSpecs.Product.Broadband; } }

        public WavemonSerial(string serial_)
        {
            serial_str = serial_;
            product = WavemonProductSpecs.Product.Invalid;
            model = WavemonModel.Id.Invalid;
            year = 0;
            device_number = 0;

            if (Regex.Match(serial_str, WavemonProductSpecsBroadband.DEVICE_SERIAL_PATTERN, RegexOptions.IgnoreCase).Success)
                product = WavemonProductSpecs.Product.Broadband;
            else if (Regex.Match(serial_str, WavemonProductSpecsLF.DEVICE_SERIAL_PATTERN, RegexOptions.IgnoreCase).Success)
                product = WavemonProductSpecs.Product.LF;

            // Example: "19WME00042" matches, giving year 2019, model E and device number 42. When
            // the pattern does not match, year, model and device number keep their defaults.
            string pattern = "[0-9]{2}" + 
                "[A-Z]{2}" +
                "[A-Z]{1}" +
                "[0-9]{5}";
            Match m = Regex.Match(serial_str, pattern, RegexOptions.IgnoreCase);
            if (m.Success)
            {
                uint year_tmp;
                // The two leading digits are taken as years after 2000, so "19" becomes 2019.
                if (uint.TryParse(serial_str.Substring(0, 2), out year_tmp))
                    year = year_tmp + 2000;

                WavemonModel.Id model_tmp;
                // The fifth character is the model letter, parsed case-insensitively so "e" also
                // gives E.
                if (Enum.TryParse<WavemonModel.Id>(serial_str.Substring(4, 1), true, out model_tmp))
                    model = model_tmp;

                uint device_number_tmp;
                // Everything after the model letter is read as the device number, so "00042"
                // becomes 42.
                if (uint.TryParse(serial_str.Substring(5), out device_number_tmp))
                    device_number = device_number_tmp;
            }
        }

        public bool Is60GHzSerial_v0()
        {
            bool ret = false;
            if (is_broadband_serial && !IsBroadband8GHzSerial() && !Is40GHzSerial())
            {
                // For model E the reference "20WME00999" parses as 2020 #999, so this is true for
                // serials before 2020 or from 2020 up to device 999.
                WavemonSerial serial = new WavemonSerial("20WM" + model + "00999");
                if (serial != null)
                {
                    if (serial.year > year)
                        ret = true;
                    else if (serial.year == year && serial.device_number >= device_number)
                        ret = true;
                }
            }
            return ret;
        }

        public bool Is60GHzSerial_v1()
        {
            bool ret = false;
            if (is_broadband_serial && !IsBroadband8GHzSerial() && !Is40GHzSerial() && !Is60GHzSerial_v0())
            {
                // The reference parses as 2020 #4999, and v0 serials were already excluded above,
                // so this covers 2020 devices 1000 to 4999 in the example case.
                WavemonSerial serial = new WavemonSerial("20WM" + model + "04999");
                if (serial != null)
                {
                    if (serial.year > year)
                        ret = true;
                    else if (serial.year == year && serial.device_number >= device_number)
                        ret = true;
                }
            }
            return ret;
        }

        public bool Is60GHzSerial_v2()
        {
            // There is no upper cutoff: any broadband serial not claimed by 8 GHz, 40 GHz, v0 or
            // v1 is v2.
            return is_broadband_serial && !IsBroadband8GHzSerial() && !Is40GHzSerial() && !Is60GHzSerial_v0() && !Is60GHzSerial_v1();
        }

        public bool Is40GHzSerial()
        {
            bool ret = false;
            if (is_broadband_serial && !IsBroadband8GHzSerial())
            {
                WavemonSerial serial = null;
                switch(model)
                {
                    case WavemonModel.Id.E:
                        serial = new WavemonSerial(WavemonModelBroadband_E_40GHz.LAST_UNIT);
                        break;
                    case WavemonModel.Id.F:
                        serial = new WavemonSerial(WavemonModelBroadband_F_40GHz.LAST_UNIT);
                        break;
                    case WavemonModel.Id.G:
                        serial = new WavemonSerial(WavemonModelBroadband_G_40GHz.LAST_UNIT);
                        break;
                    case WavemonModel.Id.H:
                        serial = new WavemonSerial(WavemonModelBroadband_H_40GHz.LAST_UNIT);
                        break;
                    case WavemonModel.Id.I:
                        serial = new WavemonSerial(WavemonModelBroadband_I_40GHz.LAST_UNIT);
                        break;
                }
                if (serial != null)
                {
                    // A later reference year wins outright; in the same year the serial must not
                    // exceed the reference device number, which is inclusive.
                    if (serial.year > year)
                        ret = true;
                    else if (serial.year == year && serial.device_number >= device_number)
                        ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Only broadband letters A to D count as 8 GHz; every other letter, and any non-broadband
        /// serial, gives false.
        /// </summary>
        public bool IsBroadband8GHzSerial()
        {
            bool ret = false;
            if (is_broadband_serial) {
                switch (model)
                {
                    case WavemonModel.Id.A:
                        ret = true;
                        break;
                    case WavemonModel.Id.B:
                        ret = true;
                        break;
                    case WavemonModel.Id.C:
                        ret = true;
                        break;
                    case WavemonModel.Id.D:
                        ret = true;
                        break;
                }
            }
            return ret;
        }
    }
}

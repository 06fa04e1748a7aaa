/*
 * Gives the CHINA_2014_PUBLIC electric-field limit in V/m from 1 Hz to 300 GHz as a chain of
 * bands. Each band's lower edge is inclusive, because the band before it ends with a strict
 * less-than. Frequencies outside the span return false.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace ProbeSpecs
{
    public class Limit_CHINA_2014_PUBLIC_E : LimitDefinition
    {
        const double SPEC_F_MIN_HZ = 1;
        const double SPEC_F_MAX_HZ = 300e9;

        public Limit_CHINA_2014_PUBLIC_E() :
            base(Limit.Id.CHINA_2014_PUBLIC, Physics.EmData.Field.E, Physics.FieldUnits.Units.V_m, SPEC_F_MIN_HZ, SPEC_F_MAX_HZ)
        { }

        protected override Boolean GetValueAtFreq(double f_hz, out double limit_value) 
        {
            Boolean result = true;
            limit_value = 0;

            if (f_hz < SPEC_F_MIN_HZ) {
                result = false;
            } else if (f_hz < 25) {
                limit_value = 8e3; // 8000
            } else if (f_hz < 2.9e3) {
                // At 1 kHz this gives 200 / 1 = 200 V/m, and at 25 Hz it gives 200 / 0.025 = 8000,
                // which meets the flat band below.
                limit_value = 200 / (f_hz / 1e3);
            } else if (f_hz < 57e3) {
                limit_value = 70;
            } else if (f_hz < 100e3) {
                limit_value = 4000 / (f_hz / 1e3);
            } else if (f_hz < 3e6) {
                limit_value = 40;
            } else if (f_hz < 30e6) {
                // At 3 MHz this gives 67 / sqrt(3) ≈ 38.7, and at 30 MHz it gives 67 / sqrt(30) ≈
                // 12.2.
                limit_value = 67 / Math.Sqrt(f_hz / 1e6);
            } else if (f_hz < 3e9) {
                limit_value = 12;
            } else if (f_hz < 15e9) {
                // At 3 GHz this gives 0.22 × sqrt(3000) ≈ 12.05, and at 15 GHz it gives 0.22 ×
                // sqrt(15000) ≈ 26.9, close to the flat 27 above.
                limit_value = 0.22 * Math.Sqrt(f_hz / 1e6);
            } else if (f_hz <= SPEC_F_MAX_HZ) {
                limit_value = 27;
            } else {
                result = false;
            }

            return result;
        }
    }
}

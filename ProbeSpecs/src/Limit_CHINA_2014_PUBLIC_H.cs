/*
 * Gives the CHINA_2014_PUBLIC magnetic-field limit in the A_m_H unit from 1 Hz to 300 GHz as
 * chained bands with inclusive lower edges. Frequencies outside the span return false, and
 * conversion to other units is left to the base class.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace ProbeSpecs
{
    public class Limit_CHINA_2014_PUBLIC_H : LimitDefinition
    {
        const double SPEC_F_MIN_HZ = 1;
        const double SPEC_F_MAX_HZ = 300e9;

        public Limit_CHINA_2014_PUBLIC_H() :
            base(Limit.Id.CHINA_2014_PUBLIC, Physics.EmData.Field.H, Physics.FieldUnits.Units.A_m_H, SPEC_F_MIN_HZ, SPEC_F_MAX_HZ)
        { }

        protected override Boolean GetValueAtFreq(double f_hz, out double limit_value) 
        {
            Boolean result = true;
            limit_value = 0;

            if (f_hz < SPEC_F_MIN_HZ) {
                result = false;
            } else if (f_hz < 8) {
                // At 1 Hz this gives 32000, and at 8 Hz it gives 32000 / 64 = 500, which matches
                // 4000 / 8 from the next band.
                limit_value = 32e3 / (f_hz * f_hz); // (32000)
            } else if (f_hz < 1.2e3) {
                limit_value = 4000 / f_hz;
            } else if (f_hz < 2.9e3) {
                limit_value = 3.3;
            } else if (f_hz < 1e5) {
                // At 2.9 kHz this gives 10 / 2.9 ≈ 3.45, and at 100 kHz it gives 0.1, which meets
                // the flat band after it.
                limit_value = 10 / (f_hz / 1e3);
            } else if (f_hz < 3e6) {
                limit_value = 0.1;
            } else if (f_hz < 30e6) {
                limit_value = 0.17 / Math.Sqrt(f_hz / 1e6);
            } else if (f_hz < 3e9) {
                limit_value = 0.032;
            } else if (f_hz < 15e9) {
                // At 3 GHz this gives 0.00059 × sqrt(3000) ≈ 0.032, and at 15 GHz it gives ≈
                // 0.0723, near the flat 0.073.
                limit_value = 0.00059 * Math.Sqrt(f_hz / 1e6);
            } else if (f_hz <= SPEC_F_MAX_HZ) {
                limit_value = 0.073;
            } else {
                result = false;
            }

            return result;
        }
    }
}

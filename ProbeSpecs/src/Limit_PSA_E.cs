/*
 * Gives the PSA electric-field limit in V/m from 25 Hz to 6 GHz as chained bands with inclusive
 * lower edges. Requests below 25 Hz or above 6 GHz return false.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace ProbeSpecs
{
    public class Limit_PSA_E : LimitDefinition
    {
        const double SPEC_F_MIN_HZ = 25;
        const double SPEC_F_MAX_HZ = 6e9;

        public Limit_PSA_E() :
            base(Limit.Id.PSA, Physics.EmData.Field.E, Physics.FieldUnits.Units.V_m, SPEC_F_MIN_HZ, SPEC_F_MAX_HZ)
        { }

        protected override Boolean GetValueAtFreq(double f_hz, out double limit_value)
        {
            Boolean result = true;
            limit_value = 0;

            if (f_hz < SPEC_F_MIN_HZ)
            {
                result = false;
            }
            else if (f_hz < 3e3)
            {
                // At 25 Hz this gives 250 / 0.025 = 10000 V/m, and just under 3 kHz about 83.3,
                // before the flat 87 band begins.
                limit_value = 250 / (f_hz / 1e3);
            }
            else if (f_hz < 1e6)
            {
                limit_value = 87;
            }
            else if (f_hz < 10e6)
            {
                // At 10 MHz this gives 87 / sqrt(10) ≈ 27.5, next to the flat 28 above.
                limit_value = 87 / Math.Sqrt(f_hz / 1e6);
            }
            else if (f_hz < 400e6)
            {
                limit_value = 28;
            }
            else if (f_hz < 2e9)
            {
                // At 400 MHz this gives 1.375 × 20 = 27.5, and at 2 GHz it gives 1.375 ×
                // sqrt(2000) ≈ 61.5, next to the flat 61.
                limit_value = 1.375 * Math.Sqrt(f_hz / 1e6);
            }
            else if (f_hz <= SPEC_F_MAX_HZ)
            {
                limit_value = 61;
            }
            else {
                result = false;
            }

            return result;
        }
    }
}

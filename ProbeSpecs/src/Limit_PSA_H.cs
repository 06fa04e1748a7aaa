/*
 * Gives the PSA magnetic-field limit in the A_m_H unit from 1 Hz to 400 kHz as chained bands with
 * inclusive lower edges. Frequencies outside that span return false.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace ProbeSpecs
{
    public class Limit_PSA_H : LimitDefinition
    {
        const double SPEC_F_MIN_HZ = 1;
        const double SPEC_F_MAX_HZ = 400e3;

        public Limit_PSA_H() :
            base(Limit.Id.PSA, Physics.EmData.Field.H, Physics.FieldUnits.Units.A_m_H, SPEC_F_MIN_HZ, SPEC_F_MAX_HZ)
        { }

        protected override Boolean GetValueAtFreq(double f_hz, out double limit_value) 
        {
            Boolean result = true;
            limit_value = 0;

            if (f_hz < SPEC_F_MIN_HZ) {
                result = false;
            } else if (f_hz < 8) {
                // At 1 Hz this gives 32000, and at 8 Hz it gives 500, which equals 4000 / 8 from
                // the next band.
                limit_value = 32000 / (f_hz * f_hz);
            } else if (f_hz < 1.2e3) {
                limit_value = 4000 / f_hz;
            } else if (f_hz < 3e3) {
                limit_value = 3.3;
            } else if (f_hz < 1e5) {
                // At 3 kHz this gives 10 / 3 ≈ 3.33, and at 100 kHz it gives 0.1, which matches
                // the flat top band.
                limit_value = 10 / (f_hz / 1e3); // (10 | f > 3 kHz | kHz)
            } else if (f_hz <= SPEC_F_MAX_HZ) {
                limit_value = 0.1;
            } else {
                result = false;
            }
            return result;
        }
    }
}

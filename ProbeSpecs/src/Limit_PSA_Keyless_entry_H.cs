/*
 * Gives the PSA_Keyless_entry magnetic-field limit in the A_m_H unit from 100 kHz to 150 kHz as a
 * V-shaped curve with a flat 0.01 floor between 119 kHz and 131 kHz. Unlike the other limits, each
 * band checks both of its edges, so the final else catches everything outside the span.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace ProbeSpecs
{
    public class Limit_PSA_Keyless_entry_H : LimitDefinition
    {
        const double SPEC_F_MIN_HZ = 100e3;
        const double SPEC_F_MAX_HZ = 150e3;

        public Limit_PSA_Keyless_entry_H() :
            base(Limit.Id.PSA_Keyless_entry, Physics.EmData.Field.H, Physics.FieldUnits.Units.A_m_H, SPEC_F_MIN_HZ, SPEC_F_MAX_HZ)
        { }

        protected override Boolean GetValueAtFreq(double f_hz, out double limit_value) 
        {
            Boolean result = true;
            limit_value = 0;

            if ((SPEC_F_MIN_HZ <= f_hz) && (f_hz < 119e3))
            {
                // The frequency is taken in MHz. At 100 kHz this gives 0.145284 − 0.113684 ≈
                // 0.0316, and at 119 kHz it gives ≈ 0.01, which meets the floor.
                limit_value = (0.145284 - (1.13684 * (f_hz / 1e6))); //  (y = -1.13684x+0.145284)
            }
            else if ((119e3 <= f_hz) && (f_hz < 131e3))
            {
                limit_value = 0.01;
            }
            else if ((131e3 <= f_hz) && (f_hz <= SPEC_F_MAX_HZ))
            {
                // At 131 kHz this gives 0.148926 − 0.138926 = 0.01, and at 150 kHz it gives ≈
                // 0.0316, mirroring the falling side.
                limit_value = ((1.13684 * (f_hz / 1e6)) - 0.138926); // (y = 1.13684x-0.138926)
            }
            else{
                result = false;
            }

            return result;
        }
    }
}

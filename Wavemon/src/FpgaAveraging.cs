/*
 * Exposes the FPGA's sample-averaging length as one 32-bit count held across the MEAN_VAL_MSB and
 * MEAN_VAL_LSB registers, which the constructor looks up by address and joins through a
 * FpgaDualRegister. Callers set the length either as a sample count or as a period in
 * milliseconds; the period path converts to a count and goes through the same validation. Changes
 * arriving from the register pair are forwarded through OnNewValue, which SetNumSamples also
 * raises on every call, whether or not it succeeded.
 */
using System;
using Utils;

namespace Wavemon
{
    public class FpgaAveraging
    {
        /// <summary>
        /// The upper bound is itself a multiple of SAMPLE_COUNT_STEP (16383 × 32), so it passes the
        /// step check in SetNumSamples.
        /// </summary>
        public const uint SAMPLE_COUNT_MAX = 524256;
        public const uint SAMPLE_COUNT_MIN = 32;
        /// <summary>
        /// Valid counts are whole multiples of the minimum, e.g. 32, 64, 96.
        /// </summary>
        public const uint SAMPLE_COUNT_STEP = SAMPLE_COUNT_MIN;

        //-------------------------------------------------------------------------

        public bool avg_count_is_real
        {
            // False until both halves have been read or written; until then avg_count reads 0.
            get { return _avg_count.loaded; }
        }
        public uint avg_count
        {
            get { return _avg_count.merged_value; }
        }
        public event Action OnNewValue;

        //-------------------------------------------------------------------------

        public double mean_samples_per_second
        {
            get
            {
                double sps = 0;
                double time_taken = mean_period.TotalSeconds;

                // Guards against dividing by zero when the count is not loaded or the period
                // truncates to 0 ms.
                if (time_taken > 0)
                    sps = 1 / time_taken;

                return sps;
            }
        }
        public TimeSpan mean_period
        {
            get
            {
                // The period is count × 1000 / sampling rate, truncated to whole milliseconds, so
                // any period under 1 ms becomes zero.
                return new TimeSpan(0, 0, 0, 0, (int)(1000f * _avg_count.merged_value / FPGA.SAMPLING_RATE_HZ));
            }
        }

        private FpgaDualRegister _avg_count;
        private FPGA _fpga;

        internal FpgaAveraging(FPGA fpga_)
        {
            _fpga = fpga_;
            
            // Tie _avg_count to /MEAN_VAL[0:31]
            FpgaRegister r_msb, r_lsb;
            // Both halves are required; if either address is missing, construction throws.
            if(!fpga_.GetRegisterByAddress(FpgaRegister.Address.MEAN_VAL_LSB, out r_lsb) ||
                !fpga_.GetRegisterByAddress(FpgaRegister.Address.MEAN_VAL_MSB, out r_msb))
                    throw new Exception("Could not find the required registers");

            _avg_count = new FpgaDualRegister(r_msb, r_lsb);
            SubscribeToRegisterChanges();
        }

        ~FpgaAveraging() { }


        public void UpdateBlocking()
        {
            _avg_count.ReadBlocking();
        }
        public bool SetNumSamples(uint count)
        {
            bool ret = false;
            if (count >= SAMPLE_COUNT_MIN &&
                count <= SAMPLE_COUNT_MAX &&
                count % SAMPLE_COUNT_STEP == 0)
            {
                // Skips the write when the register is already known to hold the requested count.
                if(_avg_count.loaded && _avg_count.merged_value == count)
                    ret = true;
                else
                    ret = _avg_count.WriteBlocking(count);
            }
            // Raised even for rejected counts, so listeners can re-read the current value.
            OnNewValue.SafeInvoke();
            return ret;
        }

        public bool SetMeanPeriod(double ms)
        {
            bool ret = false;
            if (ms > 0)
            {
                // The cast truncates, and SetNumSamples still rejects the result unless it lands
                // on a multiple of 32 within range.
                uint count = (uint)((FPGA.SAMPLING_RATE_HZ * ms) / 1000);
                ret = SetNumSamples(count);                
            }
            return ret;
        }

        private void SubscribeToRegisterChanges()
        {
            _avg_count.OnNewValue += _num_samples_OnNewValue;
        }
        private void UnsubscribeFromRegisterChanges()
        {
            _avg_count.OnNewValue -= _num_samples_OnNewValue;
        }
        private void _num_samples_OnNewValue()
        {
            OnNewValue.SafeInvoke();
        }
    }
}

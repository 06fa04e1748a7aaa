/*
 * Records when one key went down and, after SetReleaseTime, when it came up, both in DateTime.Now
 * ticks, and derives how long it was held.
 */
using System;
using System.Windows.Forms;

namespace Utils
{
    class KeyPressData
    {
        public Int64 down_tick { get; protected set; }
        public Int64 up_tick { get; protected set; }
        public bool has_been_released { get { return up_tick > 0; } }
        public TimeSpan key_press_length
        {
            get
            {
                // While the key is still held, the length reads as TimeSpan.MaxValue.
                TimeSpan result = TimeSpan.MaxValue;
                if (has_been_released)
                {
                    result = new TimeSpan(up_tick - down_tick);
                }
                return result;
            }
        }

        public Keys key { get; protected set; }

        public KeyPressData(Keys k)
        {
            down_tick = DateTime.Now.Ticks;
            // The -1 marks the key as not yet released, because has_been_released tests up_tick >
            // 0.
            up_tick = -1;
            key = k;
        }
        public void SetReleaseTime()
        {
            up_tick = DateTime.Now.Ticks;
        }
    }
}

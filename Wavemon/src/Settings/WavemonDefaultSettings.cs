/*
 * Holds default settings in public fields: vibrate and GPS flags, plus warning and alert
 * thresholds. The constructor turns on both GPS flags and leaves Vibrate_enabled false.
 */
using ProbeSpecs;

namespace Wavemon.Settings
{
    public class WavemonDefaultSettings
    {

        public bool Vibrate_enabled;
        public bool GPS_enabled;
        public bool GPS_ON;

        public int measure_Warnign_ElectricField = 20;

        public int measure_Warning_MagneticField = 20;

        public int type_Warning_ElectricField = 1;

        public int measure_Alert_ElectricField = 80;

        public int measure_Alert_MagneticField = 80;

        public WavemonDefaultSettings()
        {
            GPS_enabled = true;
            GPS_ON = true;
        }
    }
}

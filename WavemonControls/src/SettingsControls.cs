/*
 * Seven on/off settings controls each tie one setting of a WavemonDevice to the shared
 * WavemonSettingsOnOffControl base. Each constructor sets the visible label. A caller then passes
 * a device to SetDevice, which picks the matching field from the device's settings and hands it to
 * the base class through SetFeature. The boolean from SetFeature is passed back unchanged.
 */
using System.Windows.Forms;

using Wavemon;

namespace WavemonControls
{
    /// <summary>
    /// The label is fixed in the constructor, so SetDevice only has to supply the setting to bind.
    /// </summary>
    public class WavemonSettingsOnOffControlModeCalib : WavemonSettingsOnOffControl
    {
        public WavemonSettingsOnOffControlModeCalib() : base()
        {
            Text = "Calibration mode (lab)";
        }
        public bool SetDevice(WavemonDevice wavemon)
        {
            // Stays false when no device is given, so a null device returns false without calling
            // the base or reading any settings.
            bool rc = false;

            if (wavemon != null)
            {
                rc = base.SetFeature(wavemon.settings.mode_calib);
            }
            return rc;
        }
    }
    /// <summary>
    /// Same pattern as the calibration control, but it binds mode_demo.
    /// </summary>
    public class WavemonSettingsOnOffControlModeDemo : WavemonSettingsOnOffControl
    {
        public WavemonSettingsOnOffControlModeDemo() : base()
        {
            Text = "Demo mode (light pattern)";
        }
        public bool SetDevice(WavemonDevice wavemon)
        {
            bool rc = false;

            if (wavemon != null)
            {
                rc = base.SetFeature(wavemon.settings.mode_demo);
            }

            return rc;
        }
    }
    /// <summary>
    /// gps_enabled and gps_on are bound by two separate controls, each with its own label.
    /// </summary>
    public class WavemonSettingsOnOffControlGps_Enabled : WavemonSettingsOnOffControl
    {
        public WavemonSettingsOnOffControlGps_Enabled() : base()
        {
            Text = "GPS enabled";
        }
        public bool SetDevice(WavemonDevice wavemon)
        {
            bool rc = false;

            if (wavemon != null)
            {
                rc = base.SetFeature(wavemon.settings.gps_enabled);
            }

            return rc;
        }
    }
    public class WavemonSettingsOnOffControlGps_On : WavemonSettingsOnOffControl
    {
        public WavemonSettingsOnOffControlGps_On() : base()
        {
            Text = "GPS on";
        }
        public bool SetDevice(WavemonDevice wavemon)
        {
            bool rc = false;

            if (wavemon != null)
            {
                rc = base.SetFeature(wavemon.settings.gps_on);
            }

            return rc;
        }
    }
    public class WavemonSettingsOnOffControlSnooze : WavemonSettingsOnOffControl
    {
        public WavemonSettingsOnOffControlSnooze() : base()
        {
            Text = "Snooze";
        }
        public bool SetDevice(WavemonDevice wavemon)
        {
            bool rc = false;

            if (wavemon != null)
            {
                // The device's snooze setting goes to the base as is; this class does no checking
                // of its own.
                rc = base.SetFeature(wavemon.settings.snooze);
            }

            return rc;
        }
    }
    public class WavemonSettingsOnOffControlDoubleTap : WavemonSettingsOnOffControl
    {
        public WavemonSettingsOnOffControlDoubleTap() : base()
        {
            Text = "Vibrate with double tap";
        }
        public bool SetDevice(WavemonDevice wavemon)
        {
            bool rc = false;

            if (wavemon != null)
            {
                rc = base.SetFeature(wavemon.settings.double_tap);
            }

            return rc;
        }
    }
    public class WavemonSettingsOnOffControlAvgOnLeds : WavemonSettingsOnOffControl
    {
        public WavemonSettingsOnOffControlAvgOnLeds() : base()
        {
            Text = "Average on leds";
        }
        /// <summary>
        /// Returns false either when wavemon is null or when SetFeature reports false for
        /// avg_on_leds, and callers cannot tell these cases apart.
        /// </summary>
        public bool SetDevice(WavemonDevice wavemon)
        {
            bool rc = false;

            if (wavemon != null)
            {
                rc = base.SetFeature(wavemon.settings.avg_on_leds);
            }

            return rc;
        }
    }
}

/*
 * Shows a probe gain's mode and level in two controls; Clear resets them by sending a freshly
 * constructed ProbeGain through SetValues.
 */
using System;
using System.Windows.Forms;

using Utils;


namespace ProbeSpecs
{
    public partial class ProbeGainViewControl : UserControl
    {
        public ProbeGainViewControl()
        {
            InitializeComponent();
            // Overwrites the designer's sample "Level 10 of 12" text.
            Clear();
        }

        public void SetValues(ProbeGain new_gain)
        {
            GuiUtils.SetText(textBoxProbeGainMode, new_gain.mode.ToString());
            string level_str = "-";
            // A negative level shows as a dash.
            if (new_gain.level >= 0)
                level_str = (new_gain.level).ToString();
            string level_count_str = "-";
            // The count is shown minus one, as the highest level index, so level 3 with
            // level_count 8 reads "Level 3 of 7"; a count of zero or less shows a dash.
            if (new_gain.level_count > 0)
                level_count_str = (new_gain.level_count - 1).ToString();
            string gain_str = String.Format("Level {0} of {1}",
                level_str, level_count_str);
            GuiUtils.SetText(labelProbeGainValue, gain_str);
        }

        public void Clear()
        {
            SetValues(new ProbeGain());
        }
    }
}

using System.Windows.Forms;

namespace GuiControls
{
    /// <summary>
    /// An on/off switch. It behaves as a CheckBox (Checked, CheckedChanged), which is all its
    /// users rely on.
    /// </summary>
    public class ToggleSwitch : CheckBox
    {
    }
}

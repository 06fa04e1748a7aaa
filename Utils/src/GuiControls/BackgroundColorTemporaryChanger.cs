using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

using Utils;

namespace GuiControls
{
    /// <summary>
    /// Flags a control: sets its back colour at once and puts the previous one back after the
    /// given time. Safe to create from any thread.
    /// </summary>
    public class BackgroundColorTemporaryChanger
    {
        public BackgroundColorTemporaryChanger(Control ctrl, Color color, int duration_ms)
        {
            Color original = ctrl.BackColor;
            GuiUtils.SetControlBackcolor(ctrl, color);
            Task.Delay(duration_ms).ContinueWith(t => GuiUtils.SetControlBackcolor(ctrl, original));
        }
    }
}

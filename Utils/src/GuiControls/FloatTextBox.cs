using System;
using System.Globalization;
using System.Windows.Forms;

namespace GuiControls
{
    /// <summary>
    /// A TextBox for real numbers written with a '.' decimal point (invariant culture). value is
    /// 0 when the text is not a number.
    /// </summary>
    public class FloatTextBox : TextBox
    {
        public double value
        {
            get
            {
                double result;
                if (!double.TryParse(Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                {
                    result = 0;
                }
                return result;
            }
            set
            {
                Text = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            if (!char.IsControl(c) && !char.IsDigit(c) && c != '.' && c != '-' && c != 'e' && c != 'E')
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }
}

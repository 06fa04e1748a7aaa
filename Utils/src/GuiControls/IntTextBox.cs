using System;
using System.Globalization;
using System.Windows.Forms;

namespace GuiControls
{
    /// <summary>
    /// A TextBox for whole numbers: it takes digits only from the keyboard, and value reads the
    /// text as an int, giving DefautValue when the text is not a number.
    /// </summary>
    public class IntTextBox : TextBox
    {
        /// <summary>
        /// The value read when the text does not hold a number (the spelling is the one the
        /// designers set).
        /// </summary>
        public int DefautValue { get; set; }

        public int value
        {
            get
            {
                int result;
                if (!int.TryParse(Text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                {
                    result = DefautValue;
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
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

using Utils;

namespace GuiControls
{
    /// <summary>
    /// A control that can tell whether the user has edited it, and owns the signaler that shows
    /// it.
    /// </summary>
    public interface IEditionSignaler
    {
        EditionSignaler edition_signaler { get; }
        bool IsEdited(Control ctrl);
    }

    /// <summary>
    /// Marks a control as edited (a highlighted back colour) while its check says so. The check
    /// runs on Refresh and whenever the control's text changes.
    /// </summary>
    public class EditionSignaler
    {
        public static readonly Color EDITED_BACK_COLOR = Color.FromArgb(255, 255, 192);

        private Control _ctrl;
        private Func<Control, bool> _is_edited;
        private bool _marked = false;
        private Color _unmarked_back_color;

        public bool is_edited
        {
            get { return _marked; }
        }

        public EditionSignaler(Control ctrl, Func<Control, bool> is_edited)
        {
            _ctrl = ctrl;
            _is_edited = is_edited;
            _unmarked_back_color = ctrl.BackColor;
            _ctrl.TextChanged += (s, e) => Refresh();
        }

        /// <summary>
        /// For a control that implements IEditionSignaler: its own IsEdited is the check.
        /// </summary>
        public static EditionSignaler CreateFromControl(Control ctrl)
        {
            IEditionSignaler signaler = ctrl as IEditionSignaler;
            if (signaler == null)
                throw new ArgumentException("Control does not implement IEditionSignaler");
            return new EditionSignaler(ctrl, signaler.IsEdited);
        }

        public void Refresh()
        {
            GuiUtils.CallMethodThatUpdatesControlUI(_ctrl, GUI_Refresh);
        }

        private void GUI_Refresh()
        {
            bool edited = _is_edited != null && _is_edited(_ctrl);
            if (edited && !_marked)
            {
                _unmarked_back_color = _ctrl.BackColor;
                _ctrl.BackColor = EDITED_BACK_COLOR;
            }
            else if (!edited && _marked)
            {
                _ctrl.BackColor = _unmarked_back_color;
            }
            _marked = edited;
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace GuiControls
{
    /// <summary>
    /// A RichTextBox that follows new text only while the user keeps it scrolled to the bottom:
    /// after appending, call ScrollIfWasAtBottom. Scrolling up stops the following, scrolling
    /// back to the end resumes it.
    /// </summary>
    public class RichTextBoxWithScrollControl : RichTextBox
    {
        private bool _was_at_bottom = true;

        public void ScrollIfWasAtBottom()
        {
            if (_was_at_bottom)
            {
                SelectionStart = TextLength;
                SelectionLength = 0;
                ScrollToCaret();
                _was_at_bottom = true;
            }
        }

        protected override void OnVScroll(EventArgs e)
        {
            base.OnVScroll(e);
            _was_at_bottom = IsAtBottom();
        }

        private bool IsAtBottom()
        {
            if (TextLength == 0 || ClientSize.Height <= 0)
                return true;

            int last_visible_char = GetCharIndexFromPosition(new Point(1, ClientSize.Height - 1));
            return GetLineFromCharIndex(last_visible_char) >= GetLineFromCharIndex(TextLength) - 1;
        }
    }
}

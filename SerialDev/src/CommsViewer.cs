/*
 * Builds a console panel inside the given container, with a title, a command box, a read-only
 * coloured log, "Clear" and "Copy to clipboard" links and a field for the maximum log size.
 * Pressing Enter sends the typed text with CRLF through the device's comms object. The comms sent
 * and received events append text to the log, black for sent and blue for received, then trim the
 * oldest text to the kiB limit and scroll. A disconnection clears the log. The controls are added
 * to the container, not to this Control, and are laid out again whenever the container resizes or
 * changes visibility.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using GuiControls;
using Utils;

namespace SerialDev
{
    /// <summary>
    /// Widget that implements a terminal with a simple command/response interface.
    /// </summary>
    public class CommsViewer : Control
    {
        /// <summary>
        /// Pixel gap used between stacked controls and at the container edges in GUI_PlaceControls.
        /// </summary>
        private const int CONTROL_MARGIN_PX = 5;

        private const int DEFAULT_MAX_KiB_IN_LOG = 50;
        /// <summary>
        /// The live limit, multiplied by 1024 in GUI_LimitLogLengthAndScroll to get a character
        /// count. It is rewritten on every edit of the size field.
        /// </summary>
        private int _max_kiB_in_log = 50;

        private RichTextBoxWithScrollControl _comms_log;
        private TextBox _out_cmds;
        private SerialDevice _device;
        private TextBox _max_log_len;
        private Label _title;
        private Label _max_log_len_txt;
        private LinkLabel _label_copy_to_clipboard;
        private LinkLabel _label_clear;
        private Panel _container;

        /// <summary>
        /// Controls are created here but not positioned; GUI_PlaceControls sets their places on the
        /// container's first Resize or VisibleChanged. device.comms must already exist, because its
        /// events are subscribed here.
        /// </summary>
        public CommsViewer(Panel container, SerialDevice device)
        {
            _container = container;
            _device = device;

            _title = new Label();
            _title.Text = "Console";
            _title.Location = new Point(CONTROL_MARGIN_PX, CONTROL_MARGIN_PX);
            _title.AutoSize = true;
            _container.Controls.Add(_title);

            _out_cmds = new TextBox();
            _out_cmds.KeyDown += out_cmds_KeyDown;
            _container.Controls.Add(_out_cmds);

            _comms_log = new RichTextBoxWithScrollControl();
            _comms_log.ReadOnly = true;
            _comms_log.BackColor = Color.White;
            _comms_log.ForeColor = Color.Black;
            _comms_log.ScrollBars = RichTextBoxScrollBars.ForcedVertical;
            _container.Controls.Add(_comms_log);

            _label_clear = new LinkLabel();
            _label_clear.AutoSize = true;
            _label_clear.Text = "Clear";
            _label_clear.Click += label_clear_Click;
            _container.Controls.Add(_label_clear);

            _label_copy_to_clipboard = new LinkLabel();
            _label_copy_to_clipboard.AutoSize = true;
            _label_copy_to_clipboard.Text = "Copy to clipboard";
            _label_copy_to_clipboard.Click += label_copy_to_clipboard_Click;
            _container.Controls.Add(_label_copy_to_clipboard);

            // Field to control the max length of a log
            _max_log_len = new TextBox();
            // The text is set before the TextChanged handler is attached, so the start value is
            // not parsed. MaxLength 5 caps the limit at 99999 kiB.
            _max_log_len.Text = _max_kiB_in_log.ToString();
            _max_log_len.MaxLength = 5;
            _max_log_len.TextChanged += max_log_len_TextChanged;
            _container.Controls.Add(_max_log_len);

            _max_log_len_txt = new Label();
            _max_log_len_txt.Text = "Max log length (kiB):";
            _max_log_len_txt.AutoSize = true;
            _container.Controls.Add(_max_log_len_txt);


            // These handlers stay attached for the life of the viewer; nothing in this class
            // removes them.
            _device.comms.OnDisconnected += comms_OnDisconnected;
            _device.comms.OnDataReceived += comms_OnDataReceived;
            _device.comms.OnDataSent += comms_OnDataSent;


            SetFonts();

            _container.VisibleChanged += container_VisibleChanged;
            _container.Resize += container_Resize;
        }

        /// <summary>
        /// Stacks the controls top to bottom: title, command box, log, then a bottom row with the
        /// links on the left and the size field with its label on the right. The order matters
        /// because each step reads the location or size of a control placed before it. The label's
        /// X is taken from the field's X, so the field must be placed first.
        /// </summary>
        private void GUI_PlaceControls()
        {
            _out_cmds.Location = new Point(CONTROL_MARGIN_PX, _title.Location.Y + _title.Height + CONTROL_MARGIN_PX);
            _out_cmds.Width = _container.Width - (2 * CONTROL_MARGIN_PX);

            int comms_log_y_pos = _out_cmds.Location.Y + _out_cmds.Height + CONTROL_MARGIN_PX;
            _comms_log.Location = new Point(CONTROL_MARGIN_PX, _out_cmds.Location.Y + _out_cmds.Height + CONTROL_MARGIN_PX);
            // This leaves a title-height row plus margins for the bottom row. Example: container
            // 300, title 13, command box 20 gives box y 23, log y 48 and log height 300-48-13-10 =
            // 229.
            _comms_log.Height = _container.Height - comms_log_y_pos - _title.Height - 2 * CONTROL_MARGIN_PX;
            _comms_log.Width = _container.Width - (2 * CONTROL_MARGIN_PX);

            _label_clear.Location = new Point(CONTROL_MARGIN_PX, _comms_log.Location.Y + _comms_log.Height + CONTROL_MARGIN_PX);
            _label_copy_to_clipboard.Location = new Point(CONTROL_MARGIN_PX + _label_clear.Width + CONTROL_MARGIN_PX, _label_clear.Location.Y);

            _max_log_len.Width = DEFAULT_MAX_KiB_IN_LOG;
            _max_log_len.Location = new Point(_container.Width - CONTROL_MARGIN_PX - _max_log_len.Width + CONTROL_MARGIN_PX, _label_clear.Location.Y);
            _max_log_len_txt.Location = new Point(_max_log_len.Location.X - _max_log_len_txt.Width - CONTROL_MARGIN_PX, _max_log_len.Location.Y);
        }

        private void container_VisibleChanged(object sender, EventArgs e)
        {
            SetFonts();
            GuiUtils.CallMethodThatUpdatesControlUI(_container, GUI_PlaceControls);
        }

        private void container_Resize(object sender, EventArgs e)
        {
            GuiUtils.CallMethodThatUpdatesControlUI(_container, GUI_PlaceControls);
        }

        /// <summary>
        /// Called at construction and on every visibility change. The two link labels get the 7 pt
        /// small font.
        /// </summary>
        private void SetFonts()
        {
            GuiUtils.SetFont(_title, new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))));
            GuiUtils.SetControlForecolor(_title, Color.Black);

            Font log_fonts = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            GuiUtils.SetFont(_out_cmds, log_fonts);
            GuiUtils.SetControlForecolor(_out_cmds, Color.Black);
            GuiUtils.SetFont(_comms_log, log_fonts);

            Font sm_fonts = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            GuiUtils.SetFont(_max_log_len_txt, sm_fonts);
            GuiUtils.SetControlForecolor(_max_log_len_txt, Color.Black);
            GuiUtils.SetFont(_max_log_len, sm_fonts);
            GuiUtils.SetControlForecolor(_max_log_len, Color.Black);

            Font link_font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            GuiUtils.SetFont(_label_copy_to_clipboard, sm_fonts);
            GuiUtils.SetFont(_label_clear, sm_fonts);
        }

        private void max_log_len_TextChanged(object sender, EventArgs e)
        {
            GuiUtils.RemoveNonNumericChars(_max_log_len);
            // TryParse writes 0 when it fails, so an emptied field falls back to 50 kiB. A typed
            // "0" does parse, so the next trim empties the log.
            if (!int.TryParse(_max_log_len.Text, out _max_kiB_in_log)) {
                _max_kiB_in_log = DEFAULT_MAX_KiB_IN_LOG;
            }
        }

        private void out_cmds_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // The text is UTF-8 encoded with CRLF appended, and CRLF is the expected response.
                // The box is cleared afterwards whatever SendBytes returns, and Handled stops
                // further processing of the Return key.
                byte[] cmd_to_send = Encoding.UTF8.GetBytes(_out_cmds.Text + "\r\n");
                byte[] expected_response = Encoding.UTF8.GetBytes("\r\n");
                byte[] received_response;

                _device.comms.SendBytes(cmd_to_send, expected_response, 20000, out received_response);

                GuiUtils.SetText(_out_cmds, string.Empty);
                e.Handled = true;
            }
        }

        private void label_copy_to_clipboard_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText throws on an empty string, so an empty log is skipped.
            if (!String.IsNullOrEmpty(_comms_log.Text)) {
                Clipboard.SetText(_comms_log.Text);
            }
        }

        private void label_clear_Click(object sender, EventArgs e)
        {
            ClearTransferenceLog();
        }

        private void ClearTransferenceLog()
        {
            GuiUtils.SetText(_comms_log, string.Empty);
        }

        private void comms_OnDataSent(object sender, DataExchangedEventArgs e)
        {
            // Sent bytes are shown as UTF-8 in black; the trim and scroll run afterwards on the
            // updated text.
            GuiUtils.AppendText(_comms_log, Encoding.UTF8.GetString(e.data), Color.Black);
            GuiUtils.CallMethodThatUpdatesControlUI(_comms_log, GUI_LimitLogLengthAndScroll);
        }

        private void GUI_LimitLogLengthAndScroll()
        {
            // The limit counts characters, not bytes. Example: 50 kiB gives 51200; a
            // 51300-character log has its first 100 characters removed.
            int max_txchars_in_log = _max_kiB_in_log * 1024;
            if (_comms_log.Text.Length > max_txchars_in_log)
            {
                // Read-only is lifted only around the deletion and restored straight after, so the
                // user still cannot edit the log.
                _comms_log.ReadOnly = false;
                // select text to be removed
                _comms_log.Select(0, _comms_log.Text.Length - max_txchars_in_log);
                // scrolls and empties selection
                _comms_log.SelectedRtf = string.Empty;
                _comms_log.ReadOnly = true;
            }

            _comms_log.ScrollIfWasAtBottom();
        }

        private void comms_OnDataReceived(object sender, DataExchangedEventArgs e)
        {
            // The data is split on Environment.NewLine and empty pieces are dropped, so
            // "OK\r\n\r\nX" gives two blue lines, "OK" and "X". A trailing fragment with no
            // terminator still gets a newline.
            string[] resp_msgs = Encoding.UTF8.GetString(e.data).Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string resp_msg in resp_msgs) {
                GuiUtils.AppendText(_comms_log, resp_msg + Environment.NewLine, Color.Blue);
            }

            GuiUtils.CallMethodThatUpdatesControlUI(_comms_log, GUI_LimitLogLengthAndScroll);
        }

        /// <summary>
        /// Any disconnection empties the log, the same as the Clear link.
        /// </summary>
        private void comms_OnDisconnected()
        {
            ClearTransferenceLog();
        }
    }
}

using System;
using System.Windows.Forms;
using System.Text;
using System.Threading.Tasks;
using Utils;

namespace Corporate
{
    /// <summary>
    /// Class BravevikRestrictedAccessPasswordForm.
    /// </summary>
    public partial class BravevikRestrictedAccessPasswordForm : Form
	{
		/// <summary>
		/// Lowercase hex SHA-512 of the password; ValidatePassword compares case-sensitively
		/// against a lowercased hash, so this must stay lowercase.
		/// </summary>
		const string MANAGER_PWD_HASH = "a711340bfddcdead18e542b751d137e35f44a96da7ba10648834249ea026f26c49141178347e81cfd61abedae4d8d928a28780f3d7cb4c280a18ca025e13a7eb";
		const string TXT_PLEASE_LOGIN = "This program is intended for internal use. Please log in:";
		const string TXT_INVALID_PWD = "Invalid password";
		bool _access_granted;

		/// <summary>
		/// Gets whether access to the program has been granted.
		/// </summary>
		public bool access_granted
		{
			get { return _access_granted; }
			protected set { _access_granted = value; }
		}

		Form _form;
		Task<bool> _check_task;
		Waiter _check_timeout;

        /// <summary>
        /// Initializes a new instance of the <see cref="BravevikRestrictedAccessPasswordForm"/> class.
        /// </summary>
        /// <param name="form">The form.</param>
        public BravevikRestrictedAccessPasswordForm(Form form): this()
		{			
			_form = form;
			_form.Load += _form_Load;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BravevikRestrictedAccessPasswordForm"/> class.
		/// </summary>
		protected BravevikRestrictedAccessPasswordForm()
        {
            InitializeComponent();
            System.Collections.Generic.List<System.Drawing.Image> images = new System.Collections.Generic.List<System.Drawing.Image>();
            images.Add(general_resources.wavemon_in_use);
            images.Add(general_resources.SMP2_in_use);
            images.Add(general_resources.cMonitEM);
            images.Add(general_resources.MonitEM_in_use);
            images.Add(general_resources.wavemon_ad);
            images.Add(general_resources.wpf40);

            ImageCarouselAds.picture_box.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            ImageCarouselAds.SetTimerPeriod(5000);
            ImageCarouselAds.SetImages(images);
            this.Icon = Bravevik_resources.icon_white_bck;  

			Utils.DebugUtils.Trace("Corporate.BravevikRestricted - Checking credentials");
			// From within the company, give access
            _check_timeout = new Waiter(5000);
            // The LAN check starts on a worker thread in the constructor so it overlaps with form
            // setup; _form_Load waits at most the 5000 ms of _check_timeout for it.
            Func<bool> DoCheckProcedure = () => { 
                return Bravevik.CorporateLanDetected();
            };            
            _check_task = new Task<bool>(DoCheckProcedure);
            _check_task.Start();

			linkLabelWebsite.Text = Bravevik.Contact.PUBLIC_WEBSITE_RFSafety;
        }

		private void _form_Load(object sender, EventArgs e)
		{
			// Shown modeless with the wait text only while the check is still running; a fast
			// check means this form never appears.
			if (_check_task.IsCompleted == false)
			{
				Show(); // Need to be displayed as it's an asynch operation
				GuiUtils.SetControlVisibility(textBoxPleaseWait, true);
				GuiUtils.SetControlVisibility(panelLogin, false);
			}

			// Polls in 100 ms steps on the UI thread until the check finishes or _check_timeout
			// hits.
			while(_check_timeout.hit == false && _check_task.IsCompleted == false)
				_check_timeout.WaitForMs(100);

			// If the timeout hits first, _access_granted stays false and the password is asked; a
			// later task result is ignored.
			if (_check_task.IsCompleted)
			{
				if (_check_task.Result)
				{
					_access_granted = true;
					Utils.DebugUtils.Trace("Corporate.BravevikRestricted - Protected program running in house, access granted");
				}
				else
				{
					ActiveControl = textBoxLogIn;
					_access_granted = false;
					Utils.DebugUtils.Trace("Corporate.BravevikRestricted - Program intended for internal use, will ask for password");
				}
			}

			if (access_granted)
            {
                // Closes only the wait view that was shown above; otherwise nothing was displayed.
                if (Visible)
					Close();
            }
			else
            {
                GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_AskForPwd);
            }
        }

        private void GUI_AskForPwd()
        {
            // ShowDialog throws InvalidOperationException on a form that is already visible, so
            // the modeless view is hidden first.
            Visible = false;
            textBoxPleaseWait.Visible = false;
            panelLogin.Visible = true;
            // Anything but OK with a valid password ends the whole application through
            // Application.Exit.
            if (ShowDialog() != DialogResult.OK || access_granted == false)
                Application.Exit();
        }

        /// <summary>
        /// Handles the Click event of the buttonCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}

        /// <summary>
        /// Handles the KeyPress event of the textBoxLogIn control.
        /// Validate password in real time.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        private void textBoxLogIn_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Any key other than Enter resets the prompt, clearing an earlier error; only Enter
			// validates.
			if (e.KeyChar != '\r')
			{
				GuiUtils.SetText(textBoxLoginMessage, TXT_PLEASE_LOGIN);
				GuiUtils.SetControlForecolor(textBoxLoginMessage, System.Drawing.Color.Black);
				return;
			}
			ValidatePassword();
		}

		/// <summary>
		/// Validates the password.
		/// </summary>
		private void ValidatePassword()
		{
			// Encoding.ASCII turns non-ASCII characters into '?' before hashing; BitConverter
			// gives "AB-CD-..." hex, which becomes 128 lowercase characters once the hyphens are
			// removed.
			string hash = System.BitConverter.ToString(System.Security.Cryptography.SHA512.Create().ComputeHash(Encoding.ASCII.GetBytes(textBoxLogIn.Text))).Replace("-", "").ToLower();

			if (0 == string.Compare(MANAGER_PWD_HASH, hash, false))
			{
				_access_granted = true;
				DialogResult = System.Windows.Forms.DialogResult.OK;
				Close();
			}
			else
			{
				// A wrong entry clears the box and shows the error in the brand orange until the
				// next keystroke.
				GuiUtils.SetText(textBoxLogIn, string.Empty);
				GuiUtils.SetText(textBoxLoginMessage, TXT_INVALID_PWD);
				GuiUtils.SetControlForecolor(textBoxLoginMessage, Bravevik.Colors.CYLAVAN_ORANGE);
			}
		}

        /// <summary>
        /// Handles the Click event of the buttonOk control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonOk_Click(object sender, EventArgs e)
		{
			ValidatePassword();
		}

        /// <summary>
        /// Handles the LinkClicked event of the linkLabelWebsite control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void linkLabelWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start(Bravevik.Contact.PUBLIC_WEBSITE_RFSafety);
		}
	}
}

using System;
using System.Diagnostics;
using System.Windows.Forms;
using Corporate;

namespace WaveMon_Reader
{
    /// <summary>
    /// Offers the product registration: shows the registration page's address for this device
    /// and opens it in the system browser on request.
    /// </summary>
    public partial class Registration : Form
    {
        readonly string _url;

        public Registration(string serial, string two_letter_language)
        {
            InitializeComponent();
            _url = string.Format(Bravevik.ByProduct.WaveMon.URL_REGISTRATION, two_letter_language, serial);
            linkLabelRegistration.Text = _url;
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(_url);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            Close();
        }

        private void buttonLater_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void linkLabelRegistration_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            buttonOpen_Click(sender, e);
        }
    }
}

/*
 * Opens the location shown in the read-only text box when the Open link is clicked, and reports
 * any launch failure.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Utils;

namespace Production
{
    public partial class FormAdjustmentReports : Form
    {
        public FormAdjustmentReports()
        {
            InitializeComponent();
        }

		private void linkLabelOpenOrigin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Empty text is skipped, so nothing is started.
			if (!string.IsNullOrEmpty(this.textBoxLocation.Text))
			{
				try
				{
					Process.Start(this.textBoxLocation.Text);
				}
				catch (Exception e2)
				{
					ExceptionUtils.ReportProblem(e2);
				}
			}
		}
    }
}

namespace Production
{
    partial class FormDownloadFirmware
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelFirmwaresOrigin = new System.Windows.Forms.Label();
            this.textBoxLocation = new System.Windows.Forms.TextBox();
            this.listBoxVersions = new System.Windows.Forms.ListBox();
            this.progressBarDownload = new System.Windows.Forms.ProgressBar();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelFirmwaresOrigin
            // 
            this.labelFirmwaresOrigin.AutoSize = true;
            this.labelFirmwaresOrigin.Location = new System.Drawing.Point(12, 15);
            this.labelFirmwaresOrigin.Name = "labelFirmwaresOrigin";
            this.labelFirmwaresOrigin.Size = new System.Drawing.Size(44, 13);
            this.labelFirmwaresOrigin.Text = "Origin";
            // 
            // textBoxLocation
            // 
            this.textBoxLocation.BackColor = System.Drawing.Color.White;
            this.textBoxLocation.Location = new System.Drawing.Point(62, 12);
            this.textBoxLocation.Name = "textBoxLocation";
            this.textBoxLocation.ReadOnly = true;
            this.textBoxLocation.Size = new System.Drawing.Size(310, 20);
            // 
            // listBoxVersions
            // 
            this.listBoxVersions.Location = new System.Drawing.Point(12, 40);
            this.listBoxVersions.Name = "listBoxVersions";
            this.listBoxVersions.Size = new System.Drawing.Size(360, 160);
            // 
            // progressBarDownload
            // 
            this.progressBarDownload.Location = new System.Drawing.Point(12, 208);
            this.progressBarDownload.Name = "progressBarDownload";
            this.progressBarDownload.Size = new System.Drawing.Size(360, 16);
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(12, 232);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(198, 23);
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(216, 230);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(297, 230);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FormDownloadFirmware
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(384, 265);
            this.Controls.Add(this.labelFirmwaresOrigin);
            this.Controls.Add(this.textBoxLocation);
            this.Controls.Add(this.listBoxVersions);
            this.Controls.Add(this.progressBarDownload);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDownloadFirmware";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Firmware versions";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormDownloadFirmware_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelFirmwaresOrigin;
        private System.Windows.Forms.TextBox textBoxLocation;
        private System.Windows.Forms.ListBox listBoxVersions;
        private System.Windows.Forms.ProgressBar progressBarDownload;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
    }
}

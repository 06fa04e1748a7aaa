namespace WavemonControls
{
    partial class WavemonSysInfoControl_reader
    {
        private System.Windows.Forms.ToolTip tip_no_bootloader_cannot_update_app;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                DataUpdatesUnsubscribe();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WavemonSysInfoControl_reader));
            this.groupBoxFactoryFirmware = new System.Windows.Forms.GroupBox();
            this.linkLabelFpgaSetFile = new System.Windows.Forms.LinkLabel();
            this.linkLabelAppSetFile = new System.Windows.Forms.LinkLabel();
            this.buttonFactoryCancelUpdate = new System.Windows.Forms.Button();
            this.labelFirmDownloadProgress = new System.Windows.Forms.Label();
            this.labelFirmDownProgress = new System.Windows.Forms.Label();
            this.progressBarFirmwareUpdate = new System.Windows.Forms.ProgressBar();
            this.labelFpgaVersion = new System.Windows.Forms.Label();
            this.textBoxFpgaVersion = new System.Windows.Forms.TextBox();
            this.labelProgramVersion = new System.Windows.Forms.Label();
            this.textBoxProgramVersion = new System.Windows.Forms.TextBox();
            this.openFileDialogFirmwareSelectFile = new System.Windows.Forms.OpenFileDialog();
            this.groupBoxFactoryFirmware.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxFactoryFirmware
            // 
            resources.ApplyResources(this.groupBoxFactoryFirmware, "groupBoxFactoryFirmware");
            this.groupBoxFactoryFirmware.BackColor = System.Drawing.Color.Black;
            this.groupBoxFactoryFirmware.Controls.Add(this.linkLabelFpgaSetFile);
            this.groupBoxFactoryFirmware.Controls.Add(this.linkLabelAppSetFile);
            this.groupBoxFactoryFirmware.Controls.Add(this.buttonFactoryCancelUpdate);
            this.groupBoxFactoryFirmware.Controls.Add(this.labelFirmDownloadProgress);
            this.groupBoxFactoryFirmware.Controls.Add(this.labelFirmDownProgress);
            this.groupBoxFactoryFirmware.Controls.Add(this.progressBarFirmwareUpdate);
            this.groupBoxFactoryFirmware.Controls.Add(this.labelFpgaVersion);
            this.groupBoxFactoryFirmware.Controls.Add(this.textBoxFpgaVersion);
            this.groupBoxFactoryFirmware.Controls.Add(this.labelProgramVersion);
            this.groupBoxFactoryFirmware.Controls.Add(this.textBoxProgramVersion);
            this.groupBoxFactoryFirmware.ForeColor = System.Drawing.Color.FromArgb(255, 87, 31);
            this.groupBoxFactoryFirmware.Name = "groupBoxFactoryFirmware";
            this.groupBoxFactoryFirmware.TabStop = false;
            // 
            // linkLabelFpgaSetFile
            // 
            resources.ApplyResources(this.linkLabelFpgaSetFile, "linkLabelFpgaSetFile");
            this.linkLabelFpgaSetFile.DisabledLinkColor = System.Drawing.Color.Gainsboro;
            this.linkLabelFpgaSetFile.LinkColor = System.Drawing.Color.FromArgb(255, 87, 31);
            this.linkLabelFpgaSetFile.Name = "linkLabelFpgaSetFile";
            this.linkLabelFpgaSetFile.TabStop = true;
            this.linkLabelFpgaSetFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFpgaSetFile_LinkClicked);
            // 
            // linkLabelAppSetFile
            // 
            resources.ApplyResources(this.linkLabelAppSetFile, "linkLabelAppSetFile");
            this.linkLabelAppSetFile.DisabledLinkColor = System.Drawing.Color.Gainsboro;
            this.linkLabelAppSetFile.LinkColor = System.Drawing.Color.FromArgb(255, 87, 31);
            this.linkLabelAppSetFile.Name = "linkLabelAppSetFile";
            this.linkLabelAppSetFile.TabStop = true;
            this.linkLabelAppSetFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAppSetFile_LinkClicked);
            // 
            // buttonFactoryCancelUpdate
            // 
            resources.ApplyResources(this.buttonFactoryCancelUpdate, "buttonFactoryCancelUpdate");
            this.buttonFactoryCancelUpdate.Name = "buttonFactoryCancelUpdate";
            this.buttonFactoryCancelUpdate.UseVisualStyleBackColor = true;
            this.buttonFactoryCancelUpdate.Click += new System.EventHandler(this.buttonFactoryCancelUpdate_Click);
            // 
            // labelFirmDownloadProgress
            // 
            resources.ApplyResources(this.labelFirmDownloadProgress, "labelFirmDownloadProgress");
            this.labelFirmDownloadProgress.Name = "labelFirmDownloadProgress";
            // 
            // labelFirmDownProgress
            // 
            resources.ApplyResources(this.labelFirmDownProgress, "labelFirmDownProgress");
            this.labelFirmDownProgress.ForeColor = System.Drawing.Color.FromArgb(255, 87, 31);
            this.labelFirmDownProgress.Name = "labelFirmDownProgress";
            // 
            // progressBarFirmwareUpdate
            // 
            resources.ApplyResources(this.progressBarFirmwareUpdate, "progressBarFirmwareUpdate");
            this.progressBarFirmwareUpdate.Name = "progressBarFirmwareUpdate";
            // 
            // labelFpgaVersion
            // 
            resources.ApplyResources(this.labelFpgaVersion, "labelFpgaVersion");
            this.labelFpgaVersion.ForeColor = System.Drawing.Color.FromArgb(255, 87, 31);
            this.labelFpgaVersion.Name = "labelFpgaVersion";
            // 
            // textBoxFpgaVersion
            // 
            this.textBoxFpgaVersion.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxFpgaVersion, "textBoxFpgaVersion");
            this.textBoxFpgaVersion.Name = "textBoxFpgaVersion";
            this.textBoxFpgaVersion.ReadOnly = true;
            // 
            // labelProgramVersion
            // 
            resources.ApplyResources(this.labelProgramVersion, "labelProgramVersion");
            this.labelProgramVersion.ForeColor = System.Drawing.Color.FromArgb(255, 87, 31);
            this.labelProgramVersion.Name = "labelProgramVersion";
            // 
            // textBoxProgramVersion
            // 
            this.textBoxProgramVersion.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxProgramVersion, "textBoxProgramVersion");
            this.textBoxProgramVersion.Name = "textBoxProgramVersion";
            this.textBoxProgramVersion.ReadOnly = true;
            // 
            // openFileDialogFirmwareSelectFile
            // 
            resources.ApplyResources(this.openFileDialogFirmwareSelectFile, "openFileDialogFirmwareSelectFile");
            // 
            // WavemonSysInfoControl_reader
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxFactoryFirmware);
            this.Name = "WavemonSysInfoControl_reader";
            this.groupBoxFactoryFirmware.ResumeLayout(false);
            this.groupBoxFactoryFirmware.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxFactoryFirmware;
        private System.Windows.Forms.Label labelFpgaVersion;
        private System.Windows.Forms.TextBox textBoxFpgaVersion;
        private System.Windows.Forms.Label labelProgramVersion;
        private System.Windows.Forms.TextBox textBoxProgramVersion;
        private System.Windows.Forms.Button buttonFactoryCancelUpdate;
        private System.Windows.Forms.Label labelFirmDownloadProgress;
        private System.Windows.Forms.Label labelFirmDownProgress;
        private System.Windows.Forms.ProgressBar progressBarFirmwareUpdate;
        private System.Windows.Forms.LinkLabel linkLabelAppSetFile;
        private System.Windows.Forms.LinkLabel linkLabelFpgaSetFile;
        private System.Windows.Forms.OpenFileDialog openFileDialogFirmwareSelectFile;
    }
}

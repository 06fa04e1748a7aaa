namespace WavemonControls
{
    partial class WavemonSystemSettingsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxFactoryDevice = new System.Windows.Forms.GroupBox();
            this.textBoxProbeB = new System.Windows.Forms.TextBox();
            this.textBoxProbeC = new System.Windows.Forms.TextBox();
            this.textBoxProbeA = new System.Windows.Forms.TextBox();
            this.textBoxModel = new System.Windows.Forms.TextBox();
            this.linkLabelSyncClock = new System.Windows.Forms.LinkLabel();
            this.textBoxDeviceClock = new System.Windows.Forms.TextBox();
            this.labelDeviceClock = new System.Windows.Forms.Label();
            this.buttonSetDeviceSerial = new System.Windows.Forms.Button();
            this.textBoxDevSerial = new System.Windows.Forms.TextBox();
            this.labelFactoryDevice = new System.Windows.Forms.Label();
            this.groupBoxFactoryDevice.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxModel
            // 
            this.textBoxModel.BackColor = System.Drawing.Color.White;
            this.textBoxModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxModel.Location = new System.Drawing.Point(61, 49);
            this.textBoxModel.Name = "textBoxModel";
            this.textBoxModel.ReadOnly = true;
            this.textBoxModel.Size = new System.Drawing.Size(211, 20);
            this.textBoxModel.TabIndex = 29;
            // 
            // groupBoxFactoryDevice
            // 
            this.groupBoxFactoryDevice.BackColor = System.Drawing.Color.AntiqueWhite;
            this.groupBoxFactoryDevice.Controls.Add(this.textBoxProbeC);
            this.groupBoxFactoryDevice.Controls.Add(this.textBoxProbeB);
            this.groupBoxFactoryDevice.Controls.Add(this.textBoxProbeA);
            this.groupBoxFactoryDevice.Controls.Add(this.textBoxModel);
            this.groupBoxFactoryDevice.Controls.Add(this.linkLabelSyncClock);
            this.groupBoxFactoryDevice.Controls.Add(this.textBoxDeviceClock);
            this.groupBoxFactoryDevice.Controls.Add(this.labelDeviceClock);
            this.groupBoxFactoryDevice.Controls.Add(this.buttonSetDeviceSerial);
            this.groupBoxFactoryDevice.Controls.Add(this.textBoxDevSerial);
            this.groupBoxFactoryDevice.Controls.Add(this.labelFactoryDevice);
            this.groupBoxFactoryDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxFactoryDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxFactoryDevice.Location = new System.Drawing.Point(0, 0);
            this.groupBoxFactoryDevice.Name = "groupBoxFactoryDevice";
            this.groupBoxFactoryDevice.Size = new System.Drawing.Size(284, 136);
            this.groupBoxFactoryDevice.TabIndex = 33;
            this.groupBoxFactoryDevice.TabStop = false;
            this.groupBoxFactoryDevice.Text = "System settings";
            // 
            // textBoxProbeB
            // 
            this.textBoxProbeB.BackColor = System.Drawing.Color.White;
            this.textBoxProbeB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.textBoxProbeB.Location = new System.Drawing.Point(107, 72);
            this.textBoxProbeB.Name = "textBoxProbeB";
            this.textBoxProbeB.ReadOnly = true;
            this.textBoxProbeB.Size = new System.Drawing.Size(40, 21);
            this.textBoxProbeB.TabIndex = 33;
            // 
            // textBoxProbeC
            // 
            this.textBoxProbeC.BackColor = System.Drawing.Color.White;
            this.textBoxProbeC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.textBoxProbeC.Location = new System.Drawing.Point(153, 72);
            this.textBoxProbeC.Name = "textBoxProbeC";
            this.textBoxProbeC.ReadOnly = true;
            this.textBoxProbeC.Size = new System.Drawing.Size(40, 21);
            this.textBoxProbeC.TabIndex = 34;
            // 
            // textBoxProbeA
            // 
            this.textBoxProbeA.BackColor = System.Drawing.Color.White;
            this.textBoxProbeA.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxProbeA.Location = new System.Drawing.Point(61, 72);
            this.textBoxProbeA.Name = "textBoxProbeA";
            this.textBoxProbeA.ReadOnly = true;
            this.textBoxProbeA.Size = new System.Drawing.Size(40, 21);
            this.textBoxProbeA.TabIndex = 32;
            // 
            // linkLabelSyncClock
            // 
            this.linkLabelSyncClock.AutoSize = true;
            this.linkLabelSyncClock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelSyncClock.Location = new System.Drawing.Point(199, 103);
            this.linkLabelSyncClock.Name = "linkLabelSyncClock";
            this.linkLabelSyncClock.Size = new System.Drawing.Size(70, 13);
            this.linkLabelSyncClock.TabIndex = 26;
            this.linkLabelSyncClock.TabStop = true;
            this.linkLabelSyncClock.Text = "Sync with PC";
            this.linkLabelSyncClock.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSyncClock_LinkClicked);
            // 
            // textBoxDeviceClock
            // 
            this.textBoxDeviceClock.BackColor = System.Drawing.Color.White;
            this.textBoxDeviceClock.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxDeviceClock.Location = new System.Drawing.Point(61, 98);
            this.textBoxDeviceClock.Name = "textBoxDeviceClock";
            this.textBoxDeviceClock.ReadOnly = true;
            this.textBoxDeviceClock.Size = new System.Drawing.Size(132, 21);
            this.textBoxDeviceClock.TabIndex = 28;
            // 
            // labelDeviceClock
            // 
            this.labelDeviceClock.AutoSize = true;
            this.labelDeviceClock.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDeviceClock.Location = new System.Drawing.Point(17, 101);
            this.labelDeviceClock.Name = "labelDeviceClock";
            this.labelDeviceClock.Size = new System.Drawing.Size(38, 15);
            this.labelDeviceClock.TabIndex = 27;
            this.labelDeviceClock.Text = "Time:";
            // 
            // buttonSetDeviceSerial
            // 
            this.buttonSetDeviceSerial.Enabled = false;
            this.buttonSetDeviceSerial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonSetDeviceSerial.Location = new System.Drawing.Point(235, 24);
            this.buttonSetDeviceSerial.Name = "buttonSetDeviceSerial";
            this.buttonSetDeviceSerial.Size = new System.Drawing.Size(37, 21);
            this.buttonSetDeviceSerial.TabIndex = 21;
            this.buttonSetDeviceSerial.Text = "Set";
            this.buttonSetDeviceSerial.UseVisualStyleBackColor = true;
            this.buttonSetDeviceSerial.TextChanged += new System.EventHandler(this.textBoxDevSerial_TextChanged);
            this.buttonSetDeviceSerial.Click += new System.EventHandler(this.buttonSetDeviceSerial_Click);
            // 
            // textBoxDevSerial
            // 
            this.textBoxDevSerial.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxDevSerial.Location = new System.Drawing.Point(61, 25);
            this.textBoxDevSerial.MaxLength = 20;
            this.textBoxDevSerial.Name = "textBoxDevSerial";
            this.textBoxDevSerial.Size = new System.Drawing.Size(168, 21);
            this.textBoxDevSerial.TabIndex = 17;
            this.textBoxDevSerial.TextChanged += new System.EventHandler(this.textBoxDevSerial_TextChanged);
            // 
            // labelFactoryDevice
            // 
            this.labelFactoryDevice.AutoSize = true;
            this.labelFactoryDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFactoryDevice.Location = new System.Drawing.Point(13, 27);
            this.labelFactoryDevice.Name = "labelFactoryDevice";
            this.labelFactoryDevice.Size = new System.Drawing.Size(42, 15);
            this.labelFactoryDevice.TabIndex = 16;
            this.labelFactoryDevice.Text = "Serial:";
            // 
            // WavemonSystemSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxFactoryDevice);
            this.MinimumSize = new System.Drawing.Size(284, 136);
            this.Name = "WavemonSystemSettingsControl";
            this.Size = new System.Drawing.Size(284, 136);
            this.groupBoxFactoryDevice.ResumeLayout(false);
            this.groupBoxFactoryDevice.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion


        private System.Windows.Forms.GroupBox groupBoxFactoryDevice;
        private System.Windows.Forms.LinkLabel linkLabelSyncClock;
        private System.Windows.Forms.TextBox textBoxDeviceClock;
        private System.Windows.Forms.Label labelDeviceClock;
        private System.Windows.Forms.Button buttonSetDeviceSerial;
        private System.Windows.Forms.TextBox textBoxDevSerial;
        private System.Windows.Forms.Label labelFactoryDevice;
        private System.Windows.Forms.TextBox textBoxModel;
        private System.Windows.Forms.TextBox textBoxProbeB;
        private System.Windows.Forms.TextBox textBoxProbeA;
        private System.Windows.Forms.TextBox textBoxProbeC;
    }
}

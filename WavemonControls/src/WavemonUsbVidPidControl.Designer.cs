namespace WavemonControls
{
	partial class WavemonUsbVidPidControl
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
				UnsubscribeFromDeviceEvents();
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
			this.groupBoxUsb = new System.Windows.Forms.GroupBox();
			this.textBoxUsbVid = new System.Windows.Forms.TextBox();
			this.labelVID = new System.Windows.Forms.Label();
			this.linkLabelDataChangeID = new System.Windows.Forms.LinkLabel();
			this.textPID = new System.Windows.Forms.TextBox();
			this.labelPID = new System.Windows.Forms.Label();
			this.groupBoxUsb.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxUsb
			// 
			this.groupBoxUsb.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(234)))), ((int)(((byte)(234)))));
			this.groupBoxUsb.Controls.Add(this.textBoxUsbVid);
			this.groupBoxUsb.Controls.Add(this.labelVID);
			this.groupBoxUsb.Controls.Add(this.linkLabelDataChangeID);
			this.groupBoxUsb.Controls.Add(this.textPID);
			this.groupBoxUsb.Controls.Add(this.labelPID);
			this.groupBoxUsb.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxUsb.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxUsb.Location = new System.Drawing.Point(0, 0);
			this.groupBoxUsb.Name = "groupBoxUsb";
			this.groupBoxUsb.Size = new System.Drawing.Size(120, 80);
			this.groupBoxUsb.TabIndex = 37;
			this.groupBoxUsb.TabStop = false;
			this.groupBoxUsb.Text = "Usb";
			// 
			// textBoxUsbVid
			// 
			this.textBoxUsbVid.BackColor = System.Drawing.Color.White;
			this.textBoxUsbVid.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.textBoxUsbVid.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxUsbVid.Location = new System.Drawing.Point(45, 21);
			this.textBoxUsbVid.Name = "textBoxUsbVid";
			this.textBoxUsbVid.ReadOnly = true;
			this.textBoxUsbVid.Size = new System.Drawing.Size(42, 21);
			this.textBoxUsbVid.TabIndex = 32;
			// 
			// labelVID
			// 
			this.labelVID.AutoSize = true;
			this.labelVID.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelVID.Location = new System.Drawing.Point(17, 24);
			this.labelVID.Name = "labelVID";
			this.labelVID.Size = new System.Drawing.Size(29, 15);
			this.labelVID.TabIndex = 31;
			this.labelVID.Text = "VID:";
			// 
			// linkLabelDataChangeID
			// 
			this.linkLabelDataChangeID.AutoSize = true;
			this.linkLabelDataChangeID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkLabelDataChangeID.Location = new System.Drawing.Point(93, 53);
			this.linkLabelDataChangeID.Name = "linkLabelDataChangeID";
			this.linkLabelDataChangeID.Size = new System.Drawing.Size(20, 13);
			this.linkLabelDataChangeID.TabIndex = 30;
			this.linkLabelDataChangeID.TabStop = true;
			this.linkLabelDataChangeID.Text = "Fix";
			this.linkLabelDataChangeID.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDataChangeID_LinkClicked);
			// 
			// textPID
			// 
			this.textPID.BackColor = System.Drawing.Color.White;
			this.textPID.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.textPID.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textPID.Location = new System.Drawing.Point(45, 48);
			this.textPID.Name = "textPID";
			this.textPID.Size = new System.Drawing.Size(42, 21);
			this.textPID.TabIndex = 27;
			// 
			// labelPID
			// 
			this.labelPID.AutoSize = true;
			this.labelPID.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelPID.Location = new System.Drawing.Point(17, 51);
			this.labelPID.Name = "labelPID";
			this.labelPID.Size = new System.Drawing.Size(30, 15);
			this.labelPID.TabIndex = 26;
			this.labelPID.Text = "PID:";
			// 
			// WavemonUsbVidPidControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoSize = true;
			this.Controls.Add(this.groupBoxUsb);
			this.MaximumSize = new System.Drawing.Size(120, 80);
			this.Name = "WavemonUsbVidPidControl";
			this.Size = new System.Drawing.Size(120, 80);
			this.groupBoxUsb.ResumeLayout(false);
			this.groupBoxUsb.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBoxUsb;
		private System.Windows.Forms.TextBox textBoxUsbVid;
		private System.Windows.Forms.Label labelVID;
		private System.Windows.Forms.LinkLabel linkLabelDataChangeID;
		private System.Windows.Forms.TextBox textPID;
		private System.Windows.Forms.Label labelPID;
	}
}

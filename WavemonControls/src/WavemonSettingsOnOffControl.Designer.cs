namespace WavemonControls
{
	partial class WavemonSettingsOnOffControl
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
			this.labelDescription = new System.Windows.Forms.Label();
			this.toggleSwitchOnOff = new GuiControls.ToggleSwitch();
			this.SuspendLayout();
			// 
			// labelDescription
			// 
			this.labelDescription.AutoSize = true;
			this.labelDescription.Location = new System.Drawing.Point(47, 5);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(158, 13);
			this.labelDescription.TabIndex = 83;
			this.labelDescription.Text = "Description of the on/off feature";
			this.labelDescription.Click += new System.EventHandler(this.OnControl_Click);
			// 
			// toggleSwitchOnOff
			// 
			this.toggleSwitchOnOff.Location = new System.Drawing.Point(3, 3);
			this.toggleSwitchOnOff.Name = "toggleSwitchOnOff";
			this.toggleSwitchOnOff.Padding = new System.Windows.Forms.Padding(3);
			this.toggleSwitchOnOff.Size = new System.Drawing.Size(38, 16);
			this.toggleSwitchOnOff.TabIndex = 2;
			this.toggleSwitchOnOff.Text = "toggleSwitch1";
			this.toggleSwitchOnOff.UseVisualStyleBackColor = true;
			this.toggleSwitchOnOff.CheckedChanged += new System.EventHandler(this.toggleSwitch_on_off_CheckedChanged);
			// 
			// WavemonSettingsOnOffControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.toggleSwitchOnOff);
			this.MaximumSize = new System.Drawing.Size(250, 23);
			this.MinimumSize = new System.Drawing.Size(180, 23);
			this.Name = "WavemonSettingsOnOffControl";
			this.Size = new System.Drawing.Size(208, 23);
			this.Click += new System.EventHandler(this.OnControl_Click);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private GuiControls.ToggleSwitch toggleSwitchOnOff;
		private System.Windows.Forms.Label labelDescription;
	}
}

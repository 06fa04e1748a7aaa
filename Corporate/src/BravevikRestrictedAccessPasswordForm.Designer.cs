namespace Corporate
{
	partial class BravevikRestrictedAccessPasswordForm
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BravevikRestrictedAccessPasswordForm));
			this.textBoxLogIn = new System.Windows.Forms.TextBox();
			this.textBoxLoginMessage = new System.Windows.Forms.TextBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.linkLabelWebsite = new System.Windows.Forms.LinkLabel();
			this.pictureBoxOrangeLine = new System.Windows.Forms.PictureBox();
			this.pictureBoxLoginCylavanLogo = new System.Windows.Forms.PictureBox();
			this.ImageCarouselAds = new GuiControls.ImageCarousel();
			this.panelLogin = new System.Windows.Forms.Panel();
			this.textBoxPleaseWait = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxOrangeLine)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLoginCylavanLogo)).BeginInit();
			this.panelLogin.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxLogIn
			// 
			this.textBoxLogIn.CausesValidation = false;
			this.textBoxLogIn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxLogIn.Location = new System.Drawing.Point(4, 45);
			this.textBoxLogIn.MaxLength = 40;
			this.textBoxLogIn.Name = "textBoxLogIn";
			this.textBoxLogIn.PasswordChar = '*';
			this.textBoxLogIn.Size = new System.Drawing.Size(242, 21);
			this.textBoxLogIn.TabIndex = 32;
			this.textBoxLogIn.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxLogIn_KeyPress);
			// 
			// textBoxLoginMessage
			// 
			this.textBoxLoginMessage.BackColor = System.Drawing.Color.White;
			this.textBoxLoginMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxLoginMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxLoginMessage.Location = new System.Drawing.Point(4, 3);
			this.textBoxLoginMessage.Multiline = true;
			this.textBoxLoginMessage.Name = "textBoxLoginMessage";
			this.textBoxLoginMessage.ReadOnly = true;
			this.textBoxLoginMessage.Size = new System.Drawing.Size(242, 36);
			this.textBoxLoginMessage.TabIndex = 31;
			this.textBoxLoginMessage.TabStop = false;
			this.textBoxLoginMessage.Text = "This program is intended for internal use. Please log in:";
			// 
			// buttonOk
			// 
			this.buttonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonOk.Location = new System.Drawing.Point(190, 72);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(56, 30);
			this.buttonOk.TabIndex = 34;
			this.buttonOk.Text = "Ok";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonCancel.Location = new System.Drawing.Point(128, 72);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(56, 30);
			this.buttonCancel.TabIndex = 35;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// linkLabelWebsite
			// 
			this.linkLabelWebsite.AutoSize = true;
			this.linkLabelWebsite.Location = new System.Drawing.Point(15, 305);
			this.linkLabelWebsite.Name = "linkLabelWebsite";
			this.linkLabelWebsite.Size = new System.Drawing.Size(268, 13);
			this.linkLabelWebsite.TabIndex = 37;
			this.linkLabelWebsite.TabStop = true;
			this.linkLabelWebsite.Text = "https://www.bravevik.example/rfsafety/es/test-systems";
			this.linkLabelWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelWebsite_LinkClicked);
			// 
			// pictureBoxOrangeLine
			// 
			this.pictureBoxOrangeLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(87)))), ((int)(((byte)(31)))));
			this.pictureBoxOrangeLine.Location = new System.Drawing.Point(18, 0);
			this.pictureBoxOrangeLine.Name = "pictureBoxOrangeLine";
			this.pictureBoxOrangeLine.Size = new System.Drawing.Size(8, 166);
			this.pictureBoxOrangeLine.TabIndex = 33;
			this.pictureBoxOrangeLine.TabStop = false;
			// 
			// pictureBoxLoginCylavanLogo
			// 
			this.pictureBoxLoginCylavanLogo.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxLoginCylavanLogo.Image")));
			this.pictureBoxLoginCylavanLogo.Location = new System.Drawing.Point(32, 0);
			this.pictureBoxLoginCylavanLogo.Name = "pictureBoxLoginCylavanLogo";
			this.pictureBoxLoginCylavanLogo.Size = new System.Drawing.Size(209, 61);
			this.pictureBoxLoginCylavanLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBoxLoginCylavanLogo.TabIndex = 11;
			this.pictureBoxLoginCylavanLogo.TabStop = false;
			// 
			// ImageCarouselAds
			// 
			this.ImageCarouselAds.BackColor = System.Drawing.Color.Gray;
			this.ImageCarouselAds.Location = new System.Drawing.Point(307, 0);
			this.ImageCarouselAds.Name = "ImageCarouselAds";
			this.ImageCarouselAds.Size = new System.Drawing.Size(318, 318);
			this.ImageCarouselAds.TabIndex = 38;
			// 
			// panelLogin
			// 
			this.panelLogin.Controls.Add(this.textBoxLogIn);
			this.panelLogin.Controls.Add(this.buttonOk);
			this.panelLogin.Controls.Add(this.textBoxLoginMessage);
			this.panelLogin.Controls.Add(this.buttonCancel);
			this.panelLogin.Location = new System.Drawing.Point(32, 67);
			this.panelLogin.Name = "panelLogin";
			this.panelLogin.Size = new System.Drawing.Size(258, 114);
			this.panelLogin.TabIndex = 39;
			this.panelLogin.Visible = false;
			// 
			// textBoxPleaseWait
			// 
			this.textBoxPleaseWait.BackColor = System.Drawing.Color.White;
			this.textBoxPleaseWait.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxPleaseWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxPleaseWait.Location = new System.Drawing.Point(33, 73);
			this.textBoxPleaseWait.Multiline = true;
			this.textBoxPleaseWait.Name = "textBoxPleaseWait";
			this.textBoxPleaseWait.ReadOnly = true;
			this.textBoxPleaseWait.Size = new System.Drawing.Size(242, 21);
			this.textBoxPleaseWait.TabIndex = 40;
			this.textBoxPleaseWait.TabStop = false;
			this.textBoxPleaseWait.Text = "Checking credentials, please wait...";
			// 
			// BravevikRestrictedAccessPasswordForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(644, 334);
			this.Controls.Add(this.textBoxPleaseWait);
			this.Controls.Add(this.ImageCarouselAds);
			this.Controls.Add(this.linkLabelWebsite);
			this.Controls.Add(this.pictureBoxOrangeLine);
			this.Controls.Add(this.pictureBoxLoginCylavanLogo);
			this.Controls.Add(this.panelLogin);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BravevikRestrictedAccessPasswordForm";
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxOrangeLine)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLoginCylavanLogo)).EndInit();
			this.panelLogin.ResumeLayout(false);
			this.panelLogin.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.PictureBox pictureBoxLoginCylavanLogo;
		private System.Windows.Forms.TextBox textBoxLogIn;
		private System.Windows.Forms.TextBox textBoxLoginMessage;
		private System.Windows.Forms.PictureBox pictureBoxOrangeLine;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.LinkLabel linkLabelWebsite;
		private GuiControls.ImageCarousel ImageCarouselAds;
		private System.Windows.Forms.Panel panelLogin;
		private System.Windows.Forms.TextBox textBoxPleaseWait;
	}
}

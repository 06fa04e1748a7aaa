namespace WaveMon_Reader
{
    partial class Registration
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
            this.labelRegistration = new System.Windows.Forms.Label();
            this.linkLabelRegistration = new System.Windows.Forms.LinkLabel();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.buttonLater = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelRegistration
            // 
            this.labelRegistration.Location = new System.Drawing.Point(12, 12);
            this.labelRegistration.Name = "labelRegistration";
            this.labelRegistration.Size = new System.Drawing.Size(460, 20);
            this.labelRegistration.Text = "Register your WaveMon:";
            // 
            // linkLabelRegistration
            // 
            this.linkLabelRegistration.Location = new System.Drawing.Point(12, 36);
            this.linkLabelRegistration.Name = "linkLabelRegistration";
            this.linkLabelRegistration.Size = new System.Drawing.Size(460, 60);
            this.linkLabelRegistration.UseMnemonic = false;
            this.linkLabelRegistration.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelRegistration_LinkClicked);
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(316, 104);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(75, 25);
            this.buttonOpen.Text = "Register";
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // buttonLater
            // 
            this.buttonLater.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonLater.Location = new System.Drawing.Point(397, 104);
            this.buttonLater.Name = "buttonLater";
            this.buttonLater.Size = new System.Drawing.Size(75, 25);
            this.buttonLater.Text = "Later";
            this.buttonLater.Click += new System.EventHandler(this.buttonLater_Click);
            // 
            // Registration
            // 
            this.CancelButton = this.buttonLater;
            this.ClientSize = new System.Drawing.Size(484, 141);
            this.Controls.Add(this.labelRegistration);
            this.Controls.Add(this.linkLabelRegistration);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.buttonLater);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Registration";
            this.Text = "Product registration";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelRegistration;
        private System.Windows.Forms.LinkLabel linkLabelRegistration;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.Button buttonLater;
    }
}

namespace Production
{
    partial class FormAdjustmentReports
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
            this.linkLabelOpenOrigin = new System.Windows.Forms.LinkLabel();
            this.textBoxLocation = new System.Windows.Forms.TextBox();
            this.labelFirmwaresOrigin = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // linkLabelOpenOrigin
            // 
            this.linkLabelOpenOrigin.AutoSize = true;
            this.linkLabelOpenOrigin.Location = new System.Drawing.Point(505, 15);
            this.linkLabelOpenOrigin.Name = "linkLabelOpenOrigin";
            this.linkLabelOpenOrigin.Size = new System.Drawing.Size(33, 13);
            this.linkLabelOpenOrigin.TabIndex = 26;
            this.linkLabelOpenOrigin.TabStop = true;
            this.linkLabelOpenOrigin.Text = "Open";
            this.linkLabelOpenOrigin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelOpenOrigin_LinkClicked);
            // 
            // textBoxLocation
            // 
            this.textBoxLocation.BackColor = System.Drawing.Color.White;
            this.textBoxLocation.Location = new System.Drawing.Point(76, 12);
            this.textBoxLocation.Name = "textBoxLocation";
            this.textBoxLocation.ReadOnly = true;
            this.textBoxLocation.Size = new System.Drawing.Size(423, 20);
            this.textBoxLocation.TabIndex = 24;
            // 
            // labelFirmwaresOrigin
            // 
            this.labelFirmwaresOrigin.AutoSize = true;
            this.labelFirmwaresOrigin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFirmwaresOrigin.Location = new System.Drawing.Point(10, 15);
            this.labelFirmwaresOrigin.Name = "labelFirmwaresOrigin";
            this.labelFirmwaresOrigin.Size = new System.Drawing.Size(60, 13);
            this.labelFirmwaresOrigin.TabIndex = 25;
            this.labelFirmwaresOrigin.Text = "Location:";
            // 
            // FormAdjustmentReports
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.linkLabelOpenOrigin);
            this.Controls.Add(this.textBoxLocation);
            this.Controls.Add(this.labelFirmwaresOrigin);
            this.Name = "FormAdjustmentReports";
            this.Text = "FormAdjustmentReports";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.LinkLabel linkLabelOpenOrigin;
        private System.Windows.Forms.TextBox textBoxLocation;
        private System.Windows.Forms.Label labelFirmwaresOrigin;
    }
}

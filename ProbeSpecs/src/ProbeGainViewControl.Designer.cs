namespace ProbeSpecs
{
    partial class ProbeGainViewControl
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
            this.groupBoxProbeGain = new System.Windows.Forms.GroupBox();
            this.textBoxProbeGainMode = new System.Windows.Forms.TextBox();
            this.labelProbeGainValue = new System.Windows.Forms.Label();
            this.labelProbeGainMode = new System.Windows.Forms.Label();
            this.groupBoxProbeGain.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxProbeGain
            // 
            this.groupBoxProbeGain.Controls.Add(this.textBoxProbeGainMode);
            this.groupBoxProbeGain.Controls.Add(this.labelProbeGainValue);
            this.groupBoxProbeGain.Controls.Add(this.labelProbeGainMode);
            this.groupBoxProbeGain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxProbeGain.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxProbeGain.Location = new System.Drawing.Point(0, 0);
            this.groupBoxProbeGain.Margin = new System.Windows.Forms.Padding(0);
            this.groupBoxProbeGain.MaximumSize = new System.Drawing.Size(120, 65);
            this.groupBoxProbeGain.MinimumSize = new System.Drawing.Size(120, 65);
            this.groupBoxProbeGain.Name = "groupBoxProbeGain";
            this.groupBoxProbeGain.Padding = new System.Windows.Forms.Padding(0);
            this.groupBoxProbeGain.Size = new System.Drawing.Size(120, 65);
            this.groupBoxProbeGain.TabIndex = 18;
            this.groupBoxProbeGain.TabStop = false;
            this.groupBoxProbeGain.Text = "Gain";
            // 
            // textBoxProbeGainMode
            // 
            this.textBoxProbeGainMode.BackColor = System.Drawing.Color.White;
            this.textBoxProbeGainMode.Location = new System.Drawing.Point(48, 17);
            this.textBoxProbeGainMode.Name = "textBoxProbeGainMode";
            this.textBoxProbeGainMode.ReadOnly = true;
            this.textBoxProbeGainMode.Size = new System.Drawing.Size(65, 21);
            this.textBoxProbeGainMode.TabIndex = 61;
            // 
            // labelProbeGainValue
            // 
            this.labelProbeGainValue.AutoSize = true;
            this.labelProbeGainValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProbeGainValue.Location = new System.Drawing.Point(4, 41);
            this.labelProbeGainValue.Name = "labelProbeGainValue";
            this.labelProbeGainValue.Size = new System.Drawing.Size(83, 15);
            this.labelProbeGainValue.TabIndex = 60;
            this.labelProbeGainValue.Text = "Level 10 of 12";
            // 
            // labelProbeGainMode
            // 
            this.labelProbeGainMode.AutoSize = true;
            this.labelProbeGainMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProbeGainMode.Location = new System.Drawing.Point(4, 20);
            this.labelProbeGainMode.Name = "labelProbeGainMode";
            this.labelProbeGainMode.Size = new System.Drawing.Size(42, 15);
            this.labelProbeGainMode.TabIndex = 29;
            this.labelProbeGainMode.Text = "Mode:";
            // 
            // ProbeGainViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxProbeGain);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MaximumSize = new System.Drawing.Size(120, 65);
            this.MinimumSize = new System.Drawing.Size(120, 65);
            this.Name = "ProbeGainViewControl";
            this.Size = new System.Drawing.Size(120, 65);
            this.groupBoxProbeGain.ResumeLayout(false);
            this.groupBoxProbeGain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxProbeGain;
        private System.Windows.Forms.Label labelProbeGainValue;
        private System.Windows.Forms.Label labelProbeGainMode;
        private System.Windows.Forms.TextBox textBoxProbeGainMode;

    }
}

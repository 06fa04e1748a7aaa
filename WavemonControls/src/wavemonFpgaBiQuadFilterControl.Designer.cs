namespace WavemonControls
{
    partial class wavemonFpgaBiQuadFilterControl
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
            Dsp.BiQuadCoefficientsDTO biQuadCoefficientsDTO1 = new Dsp.BiQuadCoefficientsDTO();
            this.biQuadCoefficientsControl1 = new Dsp.BiQuadCoefficientsControl();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // biQuadCoefficientsControl1
            // 
            biQuadCoefficientsDTO1.a0 = ((uint)(1u));
            biQuadCoefficientsDTO1.a1 = ((uint)(0u));
            biQuadCoefficientsDTO1.a2 = ((uint)(0u));
            biQuadCoefficientsDTO1.b0 = ((uint)(0u));
            biQuadCoefficientsDTO1.b1 = ((uint)(0u));
            biQuadCoefficientsDTO1.b2 = ((uint)(0u));
            this.biQuadCoefficientsControl1.Coefficients = biQuadCoefficientsDTO1;
            this.biQuadCoefficientsControl1.Location = new System.Drawing.Point(3, 0);
            this.biQuadCoefficientsControl1.Name = "biQuadCoefficientsControl1";
            this.biQuadCoefficientsControl1.Size = new System.Drawing.Size(196, 100);
            this.biQuadCoefficientsControl1.TabIndex = 4;
            this.biQuadCoefficientsControl1.Title = "BiQuad Filter coefficients (HEX)";
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Location = new System.Drawing.Point(124, 102);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(75, 23);
            this.buttonUpdate.TabIndex = 5;
            this.buttonUpdate.Text = "Update";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // wavemonFpgaBiQuadFilterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.biQuadCoefficientsControl1);
            this.Controls.Add(this.buttonUpdate);
            this.Name = "wavemonFpgaBiQuadFilterControl";
            this.Size = new System.Drawing.Size(200, 128);
            this.ResumeLayout(false);

        }

        #endregion

        private Dsp.BiQuadCoefficientsControl biQuadCoefficientsControl1;
        private System.Windows.Forms.Button buttonUpdate;
    }
}

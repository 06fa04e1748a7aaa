namespace WavemonControls
{
    partial class FormWavemonFpgaDdsSweep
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
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            this.floatTextBoxStart = new GuiControls.FloatTextBox();
            this.labelFrom = new System.Windows.Forms.Label();
            this.labelFromHz = new System.Windows.Forms.Label();
            this.labelTo = new System.Windows.Forms.Label();
            this.floatTextBoxEnd = new GuiControls.FloatTextBox();
            this.labelToHz = new System.Windows.Forms.Label();
            this.labelNumPoints = new System.Windows.Forms.Label();
            this.chartMeasure = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.buttonSweep = new System.Windows.Forms.Button();
            this.linkLabelMeasureClearGraphs = new System.Windows.Forms.LinkLabel();
            this.intTextBoxNumPoints = new GuiControls.IntTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.chartMeasure)).BeginInit();
            this.SuspendLayout();
            // 
            // floatTextBoxStart
            // 
            this.floatTextBoxStart.Location = new System.Drawing.Point(47, 12);
            this.floatTextBoxStart.Name = "floatTextBoxStart";
            this.floatTextBoxStart.Size = new System.Drawing.Size(100, 20);
            this.floatTextBoxStart.TabIndex = 0;
            this.floatTextBoxStart.Text = "0.1";
            // 
            // labelFrom
            // 
            this.labelFrom.AutoSize = true;
            this.labelFrom.Location = new System.Drawing.Point(11, 15);
            this.labelFrom.Name = "labelFrom";
            this.labelFrom.Size = new System.Drawing.Size(30, 13);
            this.labelFrom.TabIndex = 1;
            this.labelFrom.Text = "From";
            // 
            // labelFromHz
            // 
            this.labelFromHz.AutoSize = true;
            this.labelFromHz.Location = new System.Drawing.Point(153, 15);
            this.labelFromHz.Name = "labelFromHz";
            this.labelFromHz.Size = new System.Drawing.Size(20, 13);
            this.labelFromHz.TabIndex = 2;
            this.labelFromHz.Text = "Hz";
            // 
            // labelTo
            // 
            this.labelTo.AutoSize = true;
            this.labelTo.Location = new System.Drawing.Point(21, 39);
            this.labelTo.Name = "labelTo";
            this.labelTo.Size = new System.Drawing.Size(20, 13);
            this.labelTo.TabIndex = 3;
            this.labelTo.Text = "To";
            // 
            // floatTextBoxEnd
            // 
            this.floatTextBoxEnd.Location = new System.Drawing.Point(47, 36);
            this.floatTextBoxEnd.Name = "floatTextBoxEnd";
            this.floatTextBoxEnd.Size = new System.Drawing.Size(100, 20);
            this.floatTextBoxEnd.TabIndex = 4;
            this.floatTextBoxEnd.Text = "500000";
            // 
            // labelToHz
            // 
            this.labelToHz.AutoSize = true;
            this.labelToHz.Location = new System.Drawing.Point(153, 39);
            this.labelToHz.Name = "labelToHz";
            this.labelToHz.Size = new System.Drawing.Size(20, 13);
            this.labelToHz.TabIndex = 5;
            this.labelToHz.Text = "Hz";
            // 
            // labelNumPoints
            // 
            this.labelNumPoints.AutoSize = true;
            this.labelNumPoints.Location = new System.Drawing.Point(213, 15);
            this.labelNumPoints.Name = "labelNumPoints";
            this.labelNumPoints.Size = new System.Drawing.Size(87, 13);
            this.labelNumPoints.TabIndex = 6;
            this.labelNumPoints.Text = "Number of points";
            // 
            // chartMeasure
            // 
            this.chartMeasure.BackColor = System.Drawing.Color.Beige;
            legend1.Name = "Legend1";
            this.chartMeasure.Legends.Add(legend1);
            this.chartMeasure.Location = new System.Drawing.Point(12, 80);
            this.chartMeasure.Name = "chartMeasureRms";
            this.chartMeasure.Size = new System.Drawing.Size(1037, 413);
            this.chartMeasure.TabIndex = 78;
            this.chartMeasure.Text = "Battery evolution";
            this.chartMeasure.Click += new System.EventHandler(this.chartMeasureRms_Click);
            // 
            // buttonSweep
            // 
            this.buttonSweep.Location = new System.Drawing.Point(306, 39);
            this.buttonSweep.Name = "buttonSweep";
            this.buttonSweep.Size = new System.Drawing.Size(99, 25);
            this.buttonSweep.TabIndex = 79;
            this.buttonSweep.Text = "Sweep";
            this.buttonSweep.UseVisualStyleBackColor = true;
            this.buttonSweep.Click += new System.EventHandler(this.buttonSweep_Click);
            // 
            // linkLabelMeasureClearGraphs
            // 
            this.linkLabelMeasureClearGraphs.AutoSize = true;
            this.linkLabelMeasureClearGraphs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelMeasureClearGraphs.Location = new System.Drawing.Point(1018, 64);
            this.linkLabelMeasureClearGraphs.Name = "linkLabelMeasureClearGraphs";
            this.linkLabelMeasureClearGraphs.Size = new System.Drawing.Size(31, 13);
            this.linkLabelMeasureClearGraphs.TabIndex = 80;
            this.linkLabelMeasureClearGraphs.TabStop = true;
            this.linkLabelMeasureClearGraphs.Text = "Clear";
            this.linkLabelMeasureClearGraphs.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelMeasureClearGraphs_LinkClicked_1);
            // 
            // intTextBoxNumPoints
            // 
            this.intTextBoxNumPoints.DefautValue = 0;
            this.intTextBoxNumPoints.Location = new System.Drawing.Point(306, 12);
            this.intTextBoxNumPoints.Name = "intTextBoxNumPoints";
            this.intTextBoxNumPoints.Size = new System.Drawing.Size(100, 20);
            this.intTextBoxNumPoints.TabIndex = 81;
            this.intTextBoxNumPoints.Text = "100";
            // 
            // FormWavemonFpgaDdsSweep
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1061, 505);
            this.Controls.Add(this.intTextBoxNumPoints);
            this.Controls.Add(this.linkLabelMeasureClearGraphs);
            this.Controls.Add(this.buttonSweep);
            this.Controls.Add(this.chartMeasure);
            this.Controls.Add(this.labelNumPoints);
            this.Controls.Add(this.labelToHz);
            this.Controls.Add(this.floatTextBoxEnd);
            this.Controls.Add(this.labelTo);
            this.Controls.Add(this.labelFromHz);
            this.Controls.Add(this.labelFrom);
            this.Controls.Add(this.floatTextBoxStart);
            this.Name = "FormWavemonFpgaDdsSweep";
            this.Text = "FormWavemonFpgaDdsSweep";
            ((System.ComponentModel.ISupportInitialize)(this.chartMeasure)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private GuiControls.FloatTextBox floatTextBoxStart;
        private System.Windows.Forms.Label labelFrom;
        private System.Windows.Forms.Label labelFromHz;
        private System.Windows.Forms.Label labelTo;
        private GuiControls.FloatTextBox floatTextBoxEnd;
        private System.Windows.Forms.Label labelToHz;
        private System.Windows.Forms.Label labelNumPoints;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartMeasure;
        private System.Windows.Forms.Button buttonSweep;
        private System.Windows.Forms.LinkLabel linkLabelMeasureClearGraphs;
        private GuiControls.IntTextBox intTextBoxNumPoints;
    }
}

namespace WaveMon_Reader
{
    partial class WavemonReaderForm
    {
        private void checkBoxBlackInterface_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBoxBlackInterface.Checked)
                GUI_UI_Black();
            else
                GUI_UI_White();
            WaveMon_Reader.Properties.Settings.Default.UI_Black = checkBoxBlackInterface.Checked;
            WaveMon_Reader.Properties.Settings.Default.Save();
            if (treeViewMeasurementList.Nodes.Count > 0)
            {
                treeViewMeasurementList.Nodes.Clear();
                GUI_UpdateSessionList();
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WavemonReaderForm));
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            this.statusStripManager = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelConnectionStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelEmptySpace = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelCommsBusy = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripGlobalMenu = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelParameters = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelDownloadAllMeasurements = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelBack = new System.Windows.Forms.ToolStripLabel();
            this.splitContainerMeasurements = new System.Windows.Forms.SplitContainer();
            this.treeViewMeasurementList = new System.Windows.Forms.TreeView();
            this.richTextBoxNoData = new System.Windows.Forms.RichTextBox();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.panelMeasurement = new System.Windows.Forms.Panel();
            this.toolStripMeasurementAction = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelExportCSV = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabelCopytoClipBoard = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabelEraseMeasurement = new System.Windows.Forms.ToolStripLabel();
            this.chartMeasurement = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.buttonResetZoom = new System.Windows.Forms.Button();
            this.panelCheckBoxFields = new System.Windows.Forms.Panel();
            this.checkBoxChartSeriesEField = new System.Windows.Forms.CheckBox();
            this.checkBoxChartSeriesEFieldAvg = new System.Windows.Forms.CheckBox();
            this.checkBoxChartSeriesHField = new System.Windows.Forms.CheckBox();
            this.checkBoxChartSeriesHFieldAvg = new System.Windows.Forms.CheckBox();
            this.panelCheckBoxFieldsLF = new System.Windows.Forms.Panel();
            this.checkBoxChartSeriesDCField = new System.Windows.Forms.CheckBox();
            this.checkBoxChartSeriesACField = new System.Windows.Forms.CheckBox();
            this.checkBoxChartLogaritmic = new System.Windows.Forms.CheckBox();
            this.labelMeasurementLimit = new System.Windows.Forms.Label();
            this.panelParameters = new System.Windows.Forms.Panel();
            this.groupBoxParametersSystem = new System.Windows.Forms.GroupBox();
            this.labelParametersLanguage = new System.Windows.Forms.Label();
            this.comboBoxParametersLanguage = new System.Windows.Forms.ComboBox();
            this.checkBoxBlackInterface = new System.Windows.Forms.CheckBox();
            this.labelSoftwareVersion = new System.Windows.Forms.Label();
            this.groupBoxParametersData = new System.Windows.Forms.GroupBox();
            this.labelParametersDateFormat = new System.Windows.Forms.Label();
            this.comboBoxParametersDateFormat = new System.Windows.Forms.ComboBox();
            this.labelParametersTimeFormat = new System.Windows.Forms.Label();
            this.comboBoxParametersTimeFormat = new System.Windows.Forms.ComboBox();
            this.labelParametersHeightFormat = new System.Windows.Forms.Label();
            this.comboBoxParametersHeightUnit = new System.Windows.Forms.ComboBox();
            this.labelParametersGpsFormat = new System.Windows.Forms.Label();
            this.comboBoxParametersGpsFormat = new System.Windows.Forms.ComboBox();
            this.groupBoxSysInfo = new System.Windows.Forms.GroupBox();
            this.richTextBoxWaveMonInformation = new System.Windows.Forms.RichTextBox();
            this.buttonParameterCopyClipboard = new System.Windows.Forms.Button();
            this.wavemonSysInfoControl_reader1 = new WavemonControls.WavemonSysInfoControl_reader();
            this.groupBoxParametersWaveMon = new System.Windows.Forms.GroupBox();
            this.groupBoxParametersWaveMonDate = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxParametersDate = new System.Windows.Forms.TextBox();
            this.linkLabelSyncDateWithPC = new System.Windows.Forms.LinkLabel();
            this.groupBoxParametersWaveMonLog = new System.Windows.Forms.GroupBox();
            this.labelParametersLogInterval = new System.Windows.Forms.Label();
            this.textBoxParametersLogInterval = new GuiControls.IntTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxParametersLogInterval2 = new GuiControls.IntTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxParametersThresholdIntervallFast = new GuiControls.IntTextBox();
            this.labelpercentage = new System.Windows.Forms.Label();
            this.groupBoxParametersWaveMonAverage = new System.Windows.Forms.GroupBox();
            this.labelParametersAvgInterval = new System.Windows.Forms.Label();
            this.textBoxParametersAverage = new GuiControls.IntTextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBoxParametersWaveMonWarning0 = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.textBoxParametersThreshold0 = new GuiControls.IntTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxAlarm0Buzzer = new System.Windows.Forms.CheckBox();
            this.checkBoxAlarm0Vibration = new System.Windows.Forms.CheckBox();
            this.labelBasedOnAlarm0 = new System.Windows.Forms.Label();
            this.radioButtonAlarm0Instant = new System.Windows.Forms.RadioButton();
            this.radioButtonAlarm0Avg = new System.Windows.Forms.RadioButton();
            this.groupBoxParametersWaveMonWarning1 = new System.Windows.Forms.GroupBox();
            this.labelParameterThreshold1 = new System.Windows.Forms.Label();
            this.textBoxParametersThreshold1 = new GuiControls.IntTextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.checkBoxAlarm1Buzzer = new System.Windows.Forms.CheckBox();
            this.checkBoxAlarm1Vibration = new System.Windows.Forms.CheckBox();
            this.labelBasedOnAlarm1 = new System.Windows.Forms.Label();
            this.radioButtonAlarm1Instant = new System.Windows.Forms.RadioButton();
            this.radioButtonAlarm1Avg = new System.Windows.Forms.RadioButton();
            this.checkBoxshowAvgLED = new System.Windows.Forms.CheckBox();
            this.checkBoxSnoozeAlarm = new System.Windows.Forms.CheckBox();
            this.checkBoxDoubleTap = new System.Windows.Forms.CheckBox();
            this.checkBoxGPSEnabled = new System.Windows.Forms.CheckBox();
            this.checkBoxGPSOn = new System.Windows.Forms.CheckBox();
            this.buttonParametersSave = new System.Windows.Forms.Button();
            this.buttonParametersEraseAllMeasurement = new System.Windows.Forms.Button();
            this.groupBoxLimitsBroadband = new System.Windows.Forms.GroupBox();
            this.labelLimitsBroadbandAc = new System.Windows.Forms.Label();
            this.comboBoxLimitBroadbandAc = new System.Windows.Forms.ComboBox();
            this.labelLimitBroadbandNoHField = new System.Windows.Forms.Label();
            this.groupBoxLimitsLf = new System.Windows.Forms.GroupBox();
            this.labelLimitsLfDc = new System.Windows.Forms.Label();
            this.comboBoxLimitLfDc = new System.Windows.Forms.ComboBox();
            this.labelLimitsLfAc = new System.Windows.Forms.Label();
            this.comboBoxLimitLfAc = new System.Windows.Forms.ComboBox();
            this.checkBoxLimitLfAIMDuser = new System.Windows.Forms.CheckBox();
            this.groupBoxMaintenance = new System.Windows.Forms.GroupBox();
            this.checkBoxDemo = new System.Windows.Forms.CheckBox();
            this.panelOffline = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelWaveMonConnecting = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.timerMessageBox = new System.Windows.Forms.Timer(this.components);
            this.toolTipClipboardCopied = new System.Windows.Forms.ToolTip(this.components);
            this.statusStripManager.SuspendLayout();
            this.toolStripGlobalMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMeasurements)).BeginInit();
            this.splitContainerMeasurements.Panel1.SuspendLayout();
            this.splitContainerMeasurements.Panel2.SuspendLayout();
            this.splitContainerMeasurements.SuspendLayout();
            this.panelMeasurement.SuspendLayout();
            this.toolStripMeasurementAction.SuspendLayout();
            this.panelCheckBoxFields.SuspendLayout();
            this.panelCheckBoxFieldsLF.SuspendLayout();
            this.panelParameters.SuspendLayout();
            this.groupBoxParametersSystem.SuspendLayout();
            this.groupBoxParametersData.SuspendLayout();
            this.groupBoxSysInfo.SuspendLayout();
            this.groupBoxParametersWaveMon.SuspendLayout();
            this.groupBoxParametersWaveMonDate.SuspendLayout();
            this.groupBoxParametersWaveMonLog.SuspendLayout();
            this.groupBoxParametersWaveMonAverage.SuspendLayout();
            this.groupBoxParametersWaveMonWarning0.SuspendLayout();
            this.groupBoxParametersWaveMonWarning1.SuspendLayout();
            this.groupBoxLimitsBroadband.SuspendLayout();
            this.groupBoxLimitsLf.SuspendLayout();
            this.groupBoxMaintenance.SuspendLayout();
            this.panelOffline.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartMeasurement)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStripManager
            // 
            this.statusStripManager.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelConnectionStatus,
            this.toolStripStatusLabelEmptySpace,
            this.toolStripStatusLabelCommsBusy});
            this.statusStripManager.Location = new System.Drawing.Point(0, 698);
            this.statusStripManager.Size = new System.Drawing.Size(1184, 22);
            this.statusStripManager.Name = "statusStripManager";
            // 
            // toolStripStatusLabelConnectionStatus
            // 
            this.toolStripStatusLabelConnectionStatus.Size = new System.Drawing.Size(88, 17);
            resources.ApplyResources(this.toolStripStatusLabelConnectionStatus, "toolStripStatusLabelConnectionStatus");
            this.toolStripStatusLabelConnectionStatus.Name = "toolStripStatusLabelConnectionStatus";
            // 
            // toolStripStatusLabelEmptySpace
            // 
            this.toolStripStatusLabelEmptySpace.Size = new System.Drawing.Size(1000, 17);
            this.toolStripStatusLabelEmptySpace.Spring = true;
            this.toolStripStatusLabelEmptySpace.Name = "toolStripStatusLabelEmptySpace";
            // 
            // toolStripStatusLabelCommsBusy
            // 
            this.toolStripStatusLabelCommsBusy.Size = new System.Drawing.Size(30, 17);
            resources.ApplyResources(this.toolStripStatusLabelCommsBusy, "toolStripStatusLabelCommsBusy");
            this.toolStripStatusLabelCommsBusy.Visible = false;
            this.toolStripStatusLabelCommsBusy.Name = "toolStripStatusLabelCommsBusy";
            // 
            // toolStripGlobalMenu
            // 
            this.toolStripGlobalMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelParameters,
            this.toolStripLabelDownloadAllMeasurements,
            this.toolStripLabelBack});
            this.toolStripGlobalMenu.Location = new System.Drawing.Point(0, 0);
            this.toolStripGlobalMenu.Size = new System.Drawing.Size(1184, 25);
            this.toolStripGlobalMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripGlobalMenu.Name = "toolStripGlobalMenu";
            // 
            // toolStripLabelParameters
            // 
            this.toolStripLabelParameters.Size = new System.Drawing.Size(66, 22);
            resources.ApplyResources(this.toolStripLabelParameters, "toolStripLabelParameters");
            this.toolStripLabelParameters.Name = "toolStripLabelParameters";
            this.toolStripLabelParameters.ForeColor = System.Drawing.Color.White;
            this.toolStripLabelParameters.Click += new System.EventHandler(this.toolStripLabelParameters_Click);
            this.toolStripLabelParameters.MouseEnter += new System.EventHandler(this.toolStripLabel1_MouseEnter);
            this.toolStripLabelParameters.MouseLeave += new System.EventHandler(this.toolStripLabel1_MouseLeave);
            // 
            // toolStripLabelDownloadAllMeasurements
            // 
            this.toolStripLabelDownloadAllMeasurements.Size = new System.Drawing.Size(150, 22);
            resources.ApplyResources(this.toolStripLabelDownloadAllMeasurements, "toolStripLabelDownloadAllMeasurements");
            this.toolStripLabelDownloadAllMeasurements.Name = "toolStripLabelDownloadAllMeasurements";
            this.toolStripLabelDownloadAllMeasurements.ForeColor = System.Drawing.Color.White;
            this.toolStripLabelDownloadAllMeasurements.Click += new System.EventHandler(this.toolStripLabelDownloadAllMeasurements_Click);
            this.toolStripLabelDownloadAllMeasurements.MouseEnter += new System.EventHandler(this.toolStripLabelDownloadAllMeasurements_MouseEnter);
            this.toolStripLabelDownloadAllMeasurements.MouseLeave += new System.EventHandler(this.toolStripLabelDownloadAllMeasurements_MouseLeave);
            // 
            // toolStripLabelBack
            // 
            this.toolStripLabelBack.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabelBack.Size = new System.Drawing.Size(32, 22);
            resources.ApplyResources(this.toolStripLabelBack, "toolStripLabelBack");
            this.toolStripLabelBack.Name = "toolStripLabelBack";
            this.toolStripLabelBack.ForeColor = System.Drawing.Color.White;
            this.toolStripLabelBack.Click += new System.EventHandler(this.toolStripLabelBack_Click);
            this.toolStripLabelBack.MouseEnter += new System.EventHandler(this.toolStripLabelBack_MouseEnter);
            this.toolStripLabelBack.MouseLeave += new System.EventHandler(this.toolStripLabelBack_MouseLeave);
            // 
            // splitContainerMeasurements
            // 
            // 
            // splitContainerMeasurements.Panel1
            // 
            this.splitContainerMeasurements.Panel1.Controls.Add(this.listBox1);
            this.splitContainerMeasurements.Panel1.Controls.Add(this.richTextBoxNoData);
            this.splitContainerMeasurements.Panel1.Controls.Add(this.treeViewMeasurementList);
            // 
            // splitContainerMeasurements.Panel2
            // 
            this.splitContainerMeasurements.Panel2.Controls.Add(this.panelMeasurement);
            this.splitContainerMeasurements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMeasurements.Location = new System.Drawing.Point(0, 25);
            this.splitContainerMeasurements.Size = new System.Drawing.Size(1184, 673);
            this.splitContainerMeasurements.SplitterDistance = 220;
            this.splitContainerMeasurements.Name = "splitContainerMeasurements";
            // 
            // treeViewMeasurementList
            // 
            this.treeViewMeasurementList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewMeasurementList.ImageList = this.imageList1;
            this.treeViewMeasurementList.Location = new System.Drawing.Point(0, 60);
            this.treeViewMeasurementList.Size = new System.Drawing.Size(220, 613);
            this.treeViewMeasurementList.HideSelection = false;
            this.treeViewMeasurementList.Name = "treeViewMeasurementList";
            this.treeViewMeasurementList.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewMeasurementList_BeforeSelect);
            this.treeViewMeasurementList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewMeasurementList_AfterSelect);
            this.treeViewMeasurementList.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewMeasurementList_NodeMouseDoubleClick);
            this.treeViewMeasurementList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeViewMeasurementList_MouseClick);
            this.treeViewMeasurementList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewMeasurementList_MouseDown);
            this.treeViewMeasurementList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeViewMeasurementList_MouseMove);
            this.treeViewMeasurementList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewMeasurementList_MouseUp);
            // 
            // richTextBoxNoData
            // 
            this.richTextBoxNoData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBoxNoData.Dock = System.Windows.Forms.DockStyle.Top;
            this.richTextBoxNoData.Location = new System.Drawing.Point(0, 0);
            this.richTextBoxNoData.ReadOnly = true;
            this.richTextBoxNoData.Size = new System.Drawing.Size(220, 60);
            this.richTextBoxNoData.TabStop = false;
            this.richTextBoxNoData.Name = "richTextBoxNoData";
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(0, 0);
            this.listBox1.Size = new System.Drawing.Size(120, 95);
            this.listBox1.Visible = false;
            this.listBox1.Name = "listBox1";
            // 
            // panelMeasurement
            // 
            this.panelMeasurement.Controls.Add(this.labelMeasurementLimit);
            this.panelMeasurement.Controls.Add(this.checkBoxChartLogaritmic);
            this.panelMeasurement.Controls.Add(this.panelCheckBoxFieldsLF);
            this.panelMeasurement.Controls.Add(this.panelCheckBoxFields);
            this.panelMeasurement.Controls.Add(this.buttonResetZoom);
            this.panelMeasurement.Controls.Add(this.chartMeasurement);
            this.panelMeasurement.Controls.Add(this.toolStripMeasurementAction);
            this.panelMeasurement.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMeasurement.Location = new System.Drawing.Point(0, 0);
            this.panelMeasurement.Size = new System.Drawing.Size(960, 673);
            this.panelMeasurement.Name = "panelMeasurement";
            // 
            // toolStripMeasurementAction
            // 
            this.toolStripMeasurementAction.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelExportCSV,
            this.toolStripSeparator1,
            this.toolStripLabelCopytoClipBoard,
            this.toolStripSeparator2,
            this.toolStripLabelEraseMeasurement});
            this.toolStripMeasurementAction.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMeasurementAction.Location = new System.Drawing.Point(0, 0);
            this.toolStripMeasurementAction.Size = new System.Drawing.Size(960, 25);
            this.toolStripMeasurementAction.Name = "toolStripMeasurementAction";
            // 
            // toolStripLabelExportCSV
            // 
            this.toolStripLabelExportCSV.Size = new System.Drawing.Size(70, 22);
            resources.ApplyResources(this.toolStripLabelExportCSV, "toolStripLabelExportCSV");
            this.toolStripLabelExportCSV.Name = "toolStripLabelExportCSV";
            this.toolStripLabelExportCSV.Click += new System.EventHandler(this.toolStripLabelExportCSV_Click);
            this.toolStripLabelExportCSV.MouseEnter += new System.EventHandler(this.toolStrip_MouseEnter);
            this.toolStripLabelExportCSV.MouseLeave += new System.EventHandler(this.toolStrip_MouseLeave);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // toolStripLabelCopytoClipBoard
            // 
            this.toolStripLabelCopytoClipBoard.Size = new System.Drawing.Size(100, 22);
            resources.ApplyResources(this.toolStripLabelCopytoClipBoard, "toolStripLabelCopytoClipBoard");
            this.toolStripLabelCopytoClipBoard.Name = "toolStripLabelCopytoClipBoard";
            this.toolStripLabelCopytoClipBoard.Click += new System.EventHandler(this.toolStripLabelCopytoClipBoard_Click);
            this.toolStripLabelCopytoClipBoard.MouseEnter += new System.EventHandler(this.toolStrip_MouseEnter);
            this.toolStripLabelCopytoClipBoard.MouseLeave += new System.EventHandler(this.toolStrip_MouseLeave);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // toolStripLabelEraseMeasurement
            // 
            this.toolStripLabelEraseMeasurement.Size = new System.Drawing.Size(110, 22);
            resources.ApplyResources(this.toolStripLabelEraseMeasurement, "toolStripLabelEraseMeasurement");
            this.toolStripLabelEraseMeasurement.Name = "toolStripLabelEraseMeasurement";
            this.toolStripLabelEraseMeasurement.Click += new System.EventHandler(this.toolStripLabelEraseMeasurement_Click);
            this.toolStripLabelEraseMeasurement.MouseEnter += new System.EventHandler(this.toolStrip_MouseEnter);
            this.toolStripLabelEraseMeasurement.MouseLeave += new System.EventHandler(this.toolStrip_MouseLeave);
            // 
            // chartMeasurement
            // 
            this.chartMeasurement.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            chartArea1.Name = "ChartArea1";
            this.chartMeasurement.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chartMeasurement.Legends.Add(legend1);
            this.chartMeasurement.Location = new System.Drawing.Point(0, 28);
            this.chartMeasurement.Size = new System.Drawing.Size(960, 540);
            this.chartMeasurement.Name = "chartMeasurement";
            this.chartMeasurement.FormatNumber += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.FormatNumberEventArgs>(this.chartMeasurement_FormatNumber);
            this.chartMeasurement.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartMeasurement_MouseMove);
            this.chartMeasurement.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chartMeasurement_MouseUp);
            // 
            // buttonResetZoom
            // 
            this.buttonResetZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonResetZoom.Location = new System.Drawing.Point(860, 32);
            this.buttonResetZoom.Size = new System.Drawing.Size(90, 23);
            resources.ApplyResources(this.buttonResetZoom, "buttonResetZoom");
            this.buttonResetZoom.UseVisualStyleBackColor = true;
            this.buttonResetZoom.Visible = false;
            this.buttonResetZoom.Name = "buttonResetZoom";
            this.buttonResetZoom.Click += new System.EventHandler(this.buttonResetZoom_Click);
            // 
            // panelCheckBoxFields
            // 
            this.panelCheckBoxFields.Controls.Add(this.checkBoxChartSeriesHFieldAvg);
            this.panelCheckBoxFields.Controls.Add(this.checkBoxChartSeriesHField);
            this.panelCheckBoxFields.Controls.Add(this.checkBoxChartSeriesEFieldAvg);
            this.panelCheckBoxFields.Controls.Add(this.checkBoxChartSeriesEField);
            this.panelCheckBoxFields.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panelCheckBoxFields.Location = new System.Drawing.Point(8, 574);
            this.panelCheckBoxFields.Size = new System.Drawing.Size(440, 26);
            this.panelCheckBoxFields.Name = "panelCheckBoxFields";
            // 
            // checkBoxChartSeriesEField
            // 
            this.checkBoxChartSeriesEField.AutoSize = true;
            this.checkBoxChartSeriesEField.Checked = true;
            this.checkBoxChartSeriesEField.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxChartSeriesEField.Location = new System.Drawing.Point(3, 4);
            this.checkBoxChartSeriesEField.Size = new System.Drawing.Size(100, 17);
            resources.ApplyResources(this.checkBoxChartSeriesEField, "checkBoxChartSeriesEField");
            this.checkBoxChartSeriesEField.UseVisualStyleBackColor = true;
            this.checkBoxChartSeriesEField.Name = "checkBoxChartSeriesEField";
            this.checkBoxChartSeriesEField.CheckedChanged += new System.EventHandler(this.checkBoxChartSeries_CheckedChanged);
            // 
            // checkBoxChartSeriesEFieldAvg
            // 
            this.checkBoxChartSeriesEFieldAvg.AutoSize = true;
            this.checkBoxChartSeriesEFieldAvg.Checked = true;
            this.checkBoxChartSeriesEFieldAvg.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxChartSeriesEFieldAvg.Location = new System.Drawing.Point(113, 4);
            this.checkBoxChartSeriesEFieldAvg.Size = new System.Drawing.Size(100, 17);
            resources.ApplyResources(this.checkBoxChartSeriesEFieldAvg, "checkBoxChartSeriesEFieldAvg");
            this.checkBoxChartSeriesEFieldAvg.UseVisualStyleBackColor = true;
            this.checkBoxChartSeriesEFieldAvg.Name = "checkBoxChartSeriesEFieldAvg";
            this.checkBoxChartSeriesEFieldAvg.CheckedChanged += new System.EventHandler(this.checkBoxChartSeries_CheckedChanged);
            // 
            // checkBoxChartSeriesHField
            // 
            this.checkBoxChartSeriesHField.AutoSize = true;
            this.checkBoxChartSeriesHField.Checked = true;
            this.checkBoxChartSeriesHField.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxChartSeriesHField.Location = new System.Drawing.Point(223, 4);
            this.checkBoxChartSeriesHField.Size = new System.Drawing.Size(100, 17);
            resources.ApplyResources(this.checkBoxChartSeriesHField, "checkBoxChartSeriesHField");
            this.checkBoxChartSeriesHField.UseVisualStyleBackColor = true;
            this.checkBoxChartSeriesHField.Name = "checkBoxChartSeriesHField";
            this.checkBoxChartSeriesHField.CheckedChanged += new System.EventHandler(this.checkBoxChartSeries_CheckedChanged);
            // 
            // checkBoxChartSeriesHFieldAvg
            // 
            this.checkBoxChartSeriesHFieldAvg.AutoSize = true;
            this.checkBoxChartSeriesHFieldAvg.Checked = true;
            this.checkBoxChartSeriesHFieldAvg.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxChartSeriesHFieldAvg.Location = new System.Drawing.Point(333, 4);
            this.checkBoxChartSeriesHFieldAvg.Size = new System.Drawing.Size(100, 17);
            resources.ApplyResources(this.checkBoxChartSeriesHFieldAvg, "checkBoxChartSeriesHFieldAvg");
            this.checkBoxChartSeriesHFieldAvg.UseVisualStyleBackColor = true;
            this.checkBoxChartSeriesHFieldAvg.Name = "checkBoxChartSeriesHFieldAvg";
            this.checkBoxChartSeriesHFieldAvg.CheckedChanged += new System.EventHandler(this.checkBoxChartSeries_CheckedChanged);
            // 
            // panelCheckBoxFieldsLF
            // 
            this.panelCheckBoxFieldsLF.Controls.Add(this.checkBoxChartSeriesACField);
            this.panelCheckBoxFieldsLF.Controls.Add(this.checkBoxChartSeriesDCField);
            this.panelCheckBoxFieldsLF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panelCheckBoxFieldsLF.Location = new System.Drawing.Point(8, 600);
            this.panelCheckBoxFieldsLF.Size = new System.Drawing.Size(440, 26);
            this.panelCheckBoxFieldsLF.Name = "panelCheckBoxFieldsLF";
            // 
            // checkBoxChartSeriesDCField
            // 
            this.checkBoxChartSeriesDCField.AutoSize = true;
            this.checkBoxChartSeriesDCField.Checked = true;
            this.checkBoxChartSeriesDCField.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxChartSeriesDCField.Location = new System.Drawing.Point(3, 4);
            this.checkBoxChartSeriesDCField.Size = new System.Drawing.Size(100, 17);
            resources.ApplyResources(this.checkBoxChartSeriesDCField, "checkBoxChartSeriesDCField");
            this.checkBoxChartSeriesDCField.UseVisualStyleBackColor = true;
            this.checkBoxChartSeriesDCField.Name = "checkBoxChartSeriesDCField";
            this.checkBoxChartSeriesDCField.CheckedChanged += new System.EventHandler(this.checkBoxChartSeries_CheckedChanged);
            // 
            // checkBoxChartSeriesACField
            // 
            this.checkBoxChartSeriesACField.AutoSize = true;
            this.checkBoxChartSeriesACField.Checked = true;
            this.checkBoxChartSeriesACField.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxChartSeriesACField.Location = new System.Drawing.Point(113, 4);
            this.checkBoxChartSeriesACField.Size = new System.Drawing.Size(100, 17);
            resources.ApplyResources(this.checkBoxChartSeriesACField, "checkBoxChartSeriesACField");
            this.checkBoxChartSeriesACField.UseVisualStyleBackColor = true;
            this.checkBoxChartSeriesACField.Name = "checkBoxChartSeriesACField";
            this.checkBoxChartSeriesACField.CheckedChanged += new System.EventHandler(this.checkBoxChartSeries_CheckedChanged);
            // 
            // checkBoxChartLogaritmic
            // 
            this.checkBoxChartLogaritmic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxChartLogaritmic.AutoSize = true;
            this.checkBoxChartLogaritmic.Location = new System.Drawing.Point(11, 632);
            this.checkBoxChartLogaritmic.Size = new System.Drawing.Size(120, 17);
            resources.ApplyResources(this.checkBoxChartLogaritmic, "checkBoxChartLogaritmic");
            this.checkBoxChartLogaritmic.UseVisualStyleBackColor = true;
            this.checkBoxChartLogaritmic.Name = "checkBoxChartLogaritmic";
            this.checkBoxChartLogaritmic.CheckedChanged += new System.EventHandler(this.checkBoxChartLogaritmic_CheckedChanged);
            // 
            // labelMeasurementLimit
            // 
            this.labelMeasurementLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMeasurementLimit.Location = new System.Drawing.Point(470, 574);
            this.labelMeasurementLimit.Size = new System.Drawing.Size(480, 90);
            this.labelMeasurementLimit.Name = "labelMeasurementLimit";
            // 
            // panelParameters
            // 
            this.panelParameters.Controls.Add(this.groupBoxMaintenance);
            this.panelParameters.Controls.Add(this.groupBoxLimitsLf);
            this.panelParameters.Controls.Add(this.groupBoxLimitsBroadband);
            this.panelParameters.Controls.Add(this.buttonParametersEraseAllMeasurement);
            this.panelParameters.Controls.Add(this.groupBoxParametersWaveMon);
            this.panelParameters.Controls.Add(this.groupBoxSysInfo);
            this.panelParameters.Controls.Add(this.groupBoxParametersData);
            this.panelParameters.Controls.Add(this.groupBoxParametersSystem);
            this.panelParameters.AutoScroll = true;
            this.panelParameters.Location = new System.Drawing.Point(0, 25);
            this.panelParameters.Size = new System.Drawing.Size(1184, 673);
            this.panelParameters.Visible = false;
            this.panelParameters.Name = "panelParameters";
            // 
            // groupBoxParametersSystem
            // 
            this.groupBoxParametersSystem.Controls.Add(this.labelSoftwareVersion);
            this.groupBoxParametersSystem.Controls.Add(this.checkBoxBlackInterface);
            this.groupBoxParametersSystem.Controls.Add(this.comboBoxParametersLanguage);
            this.groupBoxParametersSystem.Controls.Add(this.labelParametersLanguage);
            this.groupBoxParametersSystem.Location = new System.Drawing.Point(10, 8);
            this.groupBoxParametersSystem.Size = new System.Drawing.Size(360, 110);
            resources.ApplyResources(this.groupBoxParametersSystem, "groupBoxParametersSystem");
            this.groupBoxParametersSystem.Name = "groupBoxParametersSystem";
            // 
            // labelParametersLanguage
            // 
            this.labelParametersLanguage.AutoSize = true;
            this.labelParametersLanguage.Location = new System.Drawing.Point(10, 24);
            resources.ApplyResources(this.labelParametersLanguage, "labelParametersLanguage");
            this.labelParametersLanguage.Name = "labelParametersLanguage";
            // 
            // comboBoxParametersLanguage
            // 
            this.comboBoxParametersLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParametersLanguage.FormattingEnabled = true;
            this.comboBoxParametersLanguage.Location = new System.Drawing.Point(130, 20);
            this.comboBoxParametersLanguage.Size = new System.Drawing.Size(210, 21);
            this.comboBoxParametersLanguage.Name = "comboBoxParametersLanguage";
            this.comboBoxParametersLanguage.SelectedIndexChanged += new System.EventHandler(this.comboBoxParametersLanguage_SelectedIndexChanged);
            // 
            // checkBoxBlackInterface
            // 
            this.checkBoxBlackInterface.AutoSize = true;
            this.checkBoxBlackInterface.Checked = true;
            this.checkBoxBlackInterface.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxBlackInterface.Location = new System.Drawing.Point(13, 52);
            resources.ApplyResources(this.checkBoxBlackInterface, "checkBoxBlackInterface");
            this.checkBoxBlackInterface.UseVisualStyleBackColor = true;
            this.checkBoxBlackInterface.Name = "checkBoxBlackInterface";
            this.checkBoxBlackInterface.CheckedChanged += new System.EventHandler(this.checkBoxBlackInterface_CheckedChanged);
            // 
            // labelSoftwareVersion
            // 
            this.labelSoftwareVersion.AutoSize = true;
            this.labelSoftwareVersion.Location = new System.Drawing.Point(10, 82);
            resources.ApplyResources(this.labelSoftwareVersion, "labelSoftwareVersion");
            this.labelSoftwareVersion.Name = "labelSoftwareVersion";
            // 
            // groupBoxParametersData
            // 
            this.groupBoxParametersData.Controls.Add(this.comboBoxParametersGpsFormat);
            this.groupBoxParametersData.Controls.Add(this.labelParametersGpsFormat);
            this.groupBoxParametersData.Controls.Add(this.comboBoxParametersHeightUnit);
            this.groupBoxParametersData.Controls.Add(this.labelParametersHeightFormat);
            this.groupBoxParametersData.Controls.Add(this.comboBoxParametersTimeFormat);
            this.groupBoxParametersData.Controls.Add(this.labelParametersTimeFormat);
            this.groupBoxParametersData.Controls.Add(this.comboBoxParametersDateFormat);
            this.groupBoxParametersData.Controls.Add(this.labelParametersDateFormat);
            this.groupBoxParametersData.Location = new System.Drawing.Point(10, 124);
            this.groupBoxParametersData.Size = new System.Drawing.Size(360, 140);
            resources.ApplyResources(this.groupBoxParametersData, "groupBoxParametersData");
            this.groupBoxParametersData.Name = "groupBoxParametersData";
            // 
            // labelParametersDateFormat
            // 
            this.labelParametersDateFormat.AutoSize = true;
            this.labelParametersDateFormat.Location = new System.Drawing.Point(10, 24);
            resources.ApplyResources(this.labelParametersDateFormat, "labelParametersDateFormat");
            this.labelParametersDateFormat.Name = "labelParametersDateFormat";
            // 
            // comboBoxParametersDateFormat
            // 
            this.comboBoxParametersDateFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParametersDateFormat.FormattingEnabled = true;
            this.comboBoxParametersDateFormat.Items.AddRange(new object[] {
            "dd/MM/yyyy",
            "MM/dd/yyyy",
            "yyyy/MM/dd"});
            this.comboBoxParametersDateFormat.Location = new System.Drawing.Point(130, 20);
            this.comboBoxParametersDateFormat.Size = new System.Drawing.Size(210, 21);
            this.comboBoxParametersDateFormat.Name = "comboBoxParametersDateFormat";
            this.comboBoxParametersDateFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxParametersDateFormat_SelectedIndexChanged);
            // 
            // labelParametersTimeFormat
            // 
            this.labelParametersTimeFormat.AutoSize = true;
            this.labelParametersTimeFormat.Location = new System.Drawing.Point(10, 52);
            resources.ApplyResources(this.labelParametersTimeFormat, "labelParametersTimeFormat");
            this.labelParametersTimeFormat.Name = "labelParametersTimeFormat";
            // 
            // comboBoxParametersTimeFormat
            // 
            this.comboBoxParametersTimeFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParametersTimeFormat.FormattingEnabled = true;
            this.comboBoxParametersTimeFormat.Items.AddRange(new object[] {
            "24h",
            "12h"});
            this.comboBoxParametersTimeFormat.Location = new System.Drawing.Point(130, 48);
            this.comboBoxParametersTimeFormat.Size = new System.Drawing.Size(210, 21);
            this.comboBoxParametersTimeFormat.Name = "comboBoxParametersTimeFormat";
            this.comboBoxParametersTimeFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxParametersTimeFormat_SelectedIndexChanged);
            // 
            // labelParametersHeightFormat
            // 
            this.labelParametersHeightFormat.AutoSize = true;
            this.labelParametersHeightFormat.Location = new System.Drawing.Point(10, 80);
            resources.ApplyResources(this.labelParametersHeightFormat, "labelParametersHeightFormat");
            this.labelParametersHeightFormat.Name = "labelParametersHeightFormat";
            // 
            // comboBoxParametersHeightUnit
            // 
            this.comboBoxParametersHeightUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParametersHeightUnit.FormattingEnabled = true;
            this.comboBoxParametersHeightUnit.Items.AddRange(new object[] {
            "m",
            "ft"});
            this.comboBoxParametersHeightUnit.Location = new System.Drawing.Point(130, 76);
            this.comboBoxParametersHeightUnit.Size = new System.Drawing.Size(210, 21);
            this.comboBoxParametersHeightUnit.Name = "comboBoxParametersHeightUnit";
            this.comboBoxParametersHeightUnit.SelectedIndexChanged += new System.EventHandler(this.comboBoxParametersAltitudeUnit_SelectedIndexChanged);
            // 
            // labelParametersGpsFormat
            // 
            this.labelParametersGpsFormat.AutoSize = true;
            this.labelParametersGpsFormat.Location = new System.Drawing.Point(10, 108);
            resources.ApplyResources(this.labelParametersGpsFormat, "labelParametersGpsFormat");
            this.labelParametersGpsFormat.Name = "labelParametersGpsFormat";
            // 
            // comboBoxParametersGpsFormat
            // 
            this.comboBoxParametersGpsFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParametersGpsFormat.FormattingEnabled = true;
            this.comboBoxParametersGpsFormat.Items.AddRange(new object[] {
            "DD_dddddd",
            "DD_MM_mmmm",
            "DD_MM_SS_s"});
            this.comboBoxParametersGpsFormat.Location = new System.Drawing.Point(130, 104);
            this.comboBoxParametersGpsFormat.Size = new System.Drawing.Size(210, 21);
            this.comboBoxParametersGpsFormat.Name = "comboBoxParametersGpsFormat";
            this.comboBoxParametersGpsFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxParametersGpsFormat_SelectedIndexChanged);
            // 
            // groupBoxSysInfo
            // 
            this.groupBoxSysInfo.Controls.Add(this.wavemonSysInfoControl_reader1);
            this.groupBoxSysInfo.Controls.Add(this.buttonParameterCopyClipboard);
            this.groupBoxSysInfo.Controls.Add(this.richTextBoxWaveMonInformation);
            this.groupBoxSysInfo.Location = new System.Drawing.Point(10, 270);
            this.groupBoxSysInfo.Size = new System.Drawing.Size(360, 395);
            resources.ApplyResources(this.groupBoxSysInfo, "groupBoxSysInfo");
            this.groupBoxSysInfo.Name = "groupBoxSysInfo";
            // 
            // richTextBoxWaveMonInformation
            // 
            this.richTextBoxWaveMonInformation.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBoxWaveMonInformation.Location = new System.Drawing.Point(10, 20);
            this.richTextBoxWaveMonInformation.ReadOnly = true;
            this.richTextBoxWaveMonInformation.Size = new System.Drawing.Size(340, 110);
            this.richTextBoxWaveMonInformation.TabStop = false;
            this.richTextBoxWaveMonInformation.Name = "richTextBoxWaveMonInformation";
            // 
            // buttonParameterCopyClipboard
            // 
            this.buttonParameterCopyClipboard.Location = new System.Drawing.Point(230, 134);
            this.buttonParameterCopyClipboard.Size = new System.Drawing.Size(120, 23);
            resources.ApplyResources(this.buttonParameterCopyClipboard, "buttonParameterCopyClipboard");
            this.buttonParameterCopyClipboard.UseVisualStyleBackColor = true;
            this.buttonParameterCopyClipboard.Name = "buttonParameterCopyClipboard";
            this.buttonParameterCopyClipboard.Click += new System.EventHandler(this.buttonParameterCopyClipboard_Click);
            this.buttonParameterCopyClipboard.MouseEnter += new System.EventHandler(this.buttonParameterCopyClipboard_MouseEnter);
            this.buttonParameterCopyClipboard.MouseLeave += new System.EventHandler(this.buttonParameterCopyClipboard_MouseLeave);
            // 
            // wavemonSysInfoControl_reader1
            // 
            this.wavemonSysInfoControl_reader1.Location = new System.Drawing.Point(6, 162);
            this.wavemonSysInfoControl_reader1.Size = new System.Drawing.Size(348, 225);
            this.wavemonSysInfoControl_reader1.Name = "wavemonSysInfoControl_reader1";
            // 
            // groupBoxParametersWaveMon
            // 
            this.groupBoxParametersWaveMon.Controls.Add(this.buttonParametersSave);
            this.groupBoxParametersWaveMon.Controls.Add(this.checkBoxGPSOn);
            this.groupBoxParametersWaveMon.Controls.Add(this.checkBoxGPSEnabled);
            this.groupBoxParametersWaveMon.Controls.Add(this.checkBoxDoubleTap);
            this.groupBoxParametersWaveMon.Controls.Add(this.checkBoxSnoozeAlarm);
            this.groupBoxParametersWaveMon.Controls.Add(this.checkBoxshowAvgLED);
            this.groupBoxParametersWaveMon.Controls.Add(this.groupBoxParametersWaveMonWarning1);
            this.groupBoxParametersWaveMon.Controls.Add(this.groupBoxParametersWaveMonWarning0);
            this.groupBoxParametersWaveMon.Controls.Add(this.groupBoxParametersWaveMonAverage);
            this.groupBoxParametersWaveMon.Controls.Add(this.groupBoxParametersWaveMonLog);
            this.groupBoxParametersWaveMon.Controls.Add(this.groupBoxParametersWaveMonDate);
            this.groupBoxParametersWaveMon.Location = new System.Drawing.Point(380, 8);
            this.groupBoxParametersWaveMon.Size = new System.Drawing.Size(420, 620);
            resources.ApplyResources(this.groupBoxParametersWaveMon, "groupBoxParametersWaveMon");
            this.groupBoxParametersWaveMon.Name = "groupBoxParametersWaveMon";
            // 
            // groupBoxParametersWaveMonDate
            // 
            this.groupBoxParametersWaveMonDate.Controls.Add(this.linkLabelSyncDateWithPC);
            this.groupBoxParametersWaveMonDate.Controls.Add(this.textBoxParametersDate);
            this.groupBoxParametersWaveMonDate.Controls.Add(this.label1);
            this.groupBoxParametersWaveMonDate.Location = new System.Drawing.Point(10, 20);
            this.groupBoxParametersWaveMonDate.Size = new System.Drawing.Size(400, 50);
            resources.ApplyResources(this.groupBoxParametersWaveMonDate, "groupBoxParametersWaveMonDate");
            this.groupBoxParametersWaveMonDate.Name = "groupBoxParametersWaveMonDate";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 22);
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxParametersDate
            // 
            this.textBoxParametersDate.Location = new System.Drawing.Point(100, 18);
            this.textBoxParametersDate.ReadOnly = true;
            this.textBoxParametersDate.Size = new System.Drawing.Size(170, 20);
            this.textBoxParametersDate.Name = "textBoxParametersDate";
            // 
            // linkLabelSyncDateWithPC
            // 
            this.linkLabelSyncDateWithPC.AutoSize = true;
            this.linkLabelSyncDateWithPC.Location = new System.Drawing.Point(280, 22);
            resources.ApplyResources(this.linkLabelSyncDateWithPC, "linkLabelSyncDateWithPC");
            this.linkLabelSyncDateWithPC.Name = "linkLabelSyncDateWithPC";
            this.linkLabelSyncDateWithPC.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSyncDateWithPC_LinkClicked);
            // 
            // groupBoxParametersWaveMonLog
            // 
            this.groupBoxParametersWaveMonLog.Controls.Add(this.labelpercentage);
            this.groupBoxParametersWaveMonLog.Controls.Add(this.textBoxParametersThresholdIntervallFast);
            this.groupBoxParametersWaveMonLog.Controls.Add(this.label6);
            this.groupBoxParametersWaveMonLog.Controls.Add(this.label5);
            this.groupBoxParametersWaveMonLog.Controls.Add(this.textBoxParametersLogInterval2);
            this.groupBoxParametersWaveMonLog.Controls.Add(this.label8);
            this.groupBoxParametersWaveMonLog.Controls.Add(this.label2);
            this.groupBoxParametersWaveMonLog.Controls.Add(this.textBoxParametersLogInterval);
            this.groupBoxParametersWaveMonLog.Controls.Add(this.labelParametersLogInterval);
            this.groupBoxParametersWaveMonLog.Location = new System.Drawing.Point(10, 76);
            this.groupBoxParametersWaveMonLog.Size = new System.Drawing.Size(400, 100);
            resources.ApplyResources(this.groupBoxParametersWaveMonLog, "groupBoxParametersWaveMonLog");
            this.groupBoxParametersWaveMonLog.Name = "groupBoxParametersWaveMonLog";
            // 
            // labelParametersLogInterval
            // 
            this.labelParametersLogInterval.AutoSize = true;
            this.labelParametersLogInterval.Location = new System.Drawing.Point(8, 22);
            resources.ApplyResources(this.labelParametersLogInterval, "labelParametersLogInterval");
            this.labelParametersLogInterval.Name = "labelParametersLogInterval";
            // 
            // textBoxParametersLogInterval
            // 
            this.textBoxParametersLogInterval.Location = new System.Drawing.Point(180, 18);
            this.textBoxParametersLogInterval.Size = new System.Drawing.Size(60, 20);
            this.textBoxParametersLogInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxParametersLogInterval.Name = "textBoxParametersLogInterval";
            this.textBoxParametersLogInterval.Validated += new System.EventHandler(this.textBoxParametersLogInterval_Validated);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(245, 22);
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 48);
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // textBoxParametersLogInterval2
            // 
            this.textBoxParametersLogInterval2.Location = new System.Drawing.Point(180, 44);
            this.textBoxParametersLogInterval2.Size = new System.Drawing.Size(60, 20);
            this.textBoxParametersLogInterval2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxParametersLogInterval2.Name = "textBoxParametersLogInterval2";
            this.textBoxParametersLogInterval2.Validated += new System.EventHandler(this.textBoxParametersLogInterval2_Validated);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(245, 48);
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 74);
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textBoxParametersThresholdIntervallFast
            // 
            this.textBoxParametersThresholdIntervallFast.Location = new System.Drawing.Point(180, 70);
            this.textBoxParametersThresholdIntervallFast.Size = new System.Drawing.Size(60, 20);
            this.textBoxParametersThresholdIntervallFast.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxParametersThresholdIntervallFast.Name = "textBoxParametersThresholdIntervallFast";
            this.textBoxParametersThresholdIntervallFast.Validated += new System.EventHandler(this.textBoxParametersThresholdIntervallFast_Validated);
            // 
            // labelpercentage
            // 
            this.labelpercentage.AutoSize = true;
            this.labelpercentage.Location = new System.Drawing.Point(245, 74);
            resources.ApplyResources(this.labelpercentage, "labelpercentage");
            this.labelpercentage.Name = "labelpercentage";
            // 
            // groupBoxParametersWaveMonAverage
            // 
            this.groupBoxParametersWaveMonAverage.Controls.Add(this.label7);
            this.groupBoxParametersWaveMonAverage.Controls.Add(this.textBoxParametersAverage);
            this.groupBoxParametersWaveMonAverage.Controls.Add(this.labelParametersAvgInterval);
            this.groupBoxParametersWaveMonAverage.Location = new System.Drawing.Point(10, 182);
            this.groupBoxParametersWaveMonAverage.Size = new System.Drawing.Size(400, 50);
            resources.ApplyResources(this.groupBoxParametersWaveMonAverage, "groupBoxParametersWaveMonAverage");
            this.groupBoxParametersWaveMonAverage.Name = "groupBoxParametersWaveMonAverage";
            // 
            // labelParametersAvgInterval
            // 
            this.labelParametersAvgInterval.AutoSize = true;
            this.labelParametersAvgInterval.Location = new System.Drawing.Point(8, 22);
            resources.ApplyResources(this.labelParametersAvgInterval, "labelParametersAvgInterval");
            this.labelParametersAvgInterval.Name = "labelParametersAvgInterval";
            // 
            // textBoxParametersAverage
            // 
            this.textBoxParametersAverage.Location = new System.Drawing.Point(180, 18);
            this.textBoxParametersAverage.Size = new System.Drawing.Size(60, 20);
            this.textBoxParametersAverage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxParametersAverage.Name = "textBoxParametersAverage";
            this.textBoxParametersAverage.Validated += new System.EventHandler(this.textBoxParametersAverage_Validated);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(245, 22);
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // groupBoxParametersWaveMonWarning0
            // 
            this.groupBoxParametersWaveMonWarning0.Controls.Add(this.radioButtonAlarm0Avg);
            this.groupBoxParametersWaveMonWarning0.Controls.Add(this.radioButtonAlarm0Instant);
            this.groupBoxParametersWaveMonWarning0.Controls.Add(this.labelBasedOnAlarm0);
            this.groupBoxParametersWaveMonWarning0.Controls.Add(this.checkBoxAlarm0Vibration);
            this.groupBoxParametersWaveMonWarning0.Controls.Add(this.checkBoxAlarm0Buzzer);
            this.groupBoxParametersWaveMonWarning0.Controls.Add(this.label4);
            this.groupBoxParametersWaveMonWarning0.Controls.Add(this.textBoxParametersThreshold0);
            this.groupBoxParametersWaveMonWarning0.Controls.Add(this.label11);
            this.groupBoxParametersWaveMonWarning0.Location = new System.Drawing.Point(10, 238);
            this.groupBoxParametersWaveMonWarning0.Size = new System.Drawing.Size(400, 102);
            resources.ApplyResources(this.groupBoxParametersWaveMonWarning0, "groupBoxParametersWaveMonWarning0");
            this.groupBoxParametersWaveMonWarning0.Name = "groupBoxParametersWaveMonWarning0";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 22);
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // textBoxParametersThreshold0
            // 
            this.textBoxParametersThreshold0.Location = new System.Drawing.Point(180, 18);
            this.textBoxParametersThreshold0.Size = new System.Drawing.Size(60, 20);
            this.textBoxParametersThreshold0.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxParametersThreshold0.Name = "textBoxParametersThreshold0";
            this.textBoxParametersThreshold0.Validated += new System.EventHandler(this.textBoxParametersThreshold1_Validated);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(245, 22);
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // checkBoxAlarm0Buzzer
            // 
            this.checkBoxAlarm0Buzzer.AutoSize = true;
            this.checkBoxAlarm0Buzzer.Location = new System.Drawing.Point(11, 46);
            resources.ApplyResources(this.checkBoxAlarm0Buzzer, "checkBoxAlarm0Buzzer");
            this.checkBoxAlarm0Buzzer.UseVisualStyleBackColor = true;
            this.checkBoxAlarm0Buzzer.Name = "checkBoxAlarm0Buzzer";
            this.checkBoxAlarm0Buzzer.CheckedChanged += new System.EventHandler(this.checkBoxThreshold0Sound_CheckedChanged);
            // 
            // checkBoxAlarm0Vibration
            // 
            this.checkBoxAlarm0Vibration.AutoSize = true;
            this.checkBoxAlarm0Vibration.Location = new System.Drawing.Point(120, 46);
            resources.ApplyResources(this.checkBoxAlarm0Vibration, "checkBoxAlarm0Vibration");
            this.checkBoxAlarm0Vibration.UseVisualStyleBackColor = true;
            this.checkBoxAlarm0Vibration.Name = "checkBoxAlarm0Vibration";
            this.checkBoxAlarm0Vibration.CheckedChanged += new System.EventHandler(this.checkBoxThreshold0Vibration_CheckedChanged);
            // 
            // labelBasedOnAlarm0
            // 
            this.labelBasedOnAlarm0.AutoSize = true;
            this.labelBasedOnAlarm0.Location = new System.Drawing.Point(8, 76);
            resources.ApplyResources(this.labelBasedOnAlarm0, "labelBasedOnAlarm0");
            this.labelBasedOnAlarm0.Name = "labelBasedOnAlarm0";
            // 
            // radioButtonAlarm0Instant
            // 
            this.radioButtonAlarm0Instant.AutoSize = true;
            this.radioButtonAlarm0Instant.Location = new System.Drawing.Point(120, 74);
            resources.ApplyResources(this.radioButtonAlarm0Instant, "radioButtonAlarm0Instant");
            this.radioButtonAlarm0Instant.UseVisualStyleBackColor = true;
            this.radioButtonAlarm0Instant.Name = "radioButtonAlarm0Instant";
            this.radioButtonAlarm0Instant.CheckedChanged += new System.EventHandler(this.radioButtonAlarmInstantAvg_CheckedChanged);
            // 
            // radioButtonAlarm0Avg
            // 
            this.radioButtonAlarm0Avg.AutoSize = true;
            this.radioButtonAlarm0Avg.Location = new System.Drawing.Point(220, 74);
            resources.ApplyResources(this.radioButtonAlarm0Avg, "radioButtonAlarm0Avg");
            this.radioButtonAlarm0Avg.UseVisualStyleBackColor = true;
            this.radioButtonAlarm0Avg.Name = "radioButtonAlarm0Avg";
            this.radioButtonAlarm0Avg.CheckedChanged += new System.EventHandler(this.radioButtonAlarmInstantAvg_CheckedChanged);
            // 
            // groupBoxParametersWaveMonWarning1
            // 
            this.groupBoxParametersWaveMonWarning1.Controls.Add(this.radioButtonAlarm1Avg);
            this.groupBoxParametersWaveMonWarning1.Controls.Add(this.radioButtonAlarm1Instant);
            this.groupBoxParametersWaveMonWarning1.Controls.Add(this.labelBasedOnAlarm1);
            this.groupBoxParametersWaveMonWarning1.Controls.Add(this.checkBoxAlarm1Vibration);
            this.groupBoxParametersWaveMonWarning1.Controls.Add(this.checkBoxAlarm1Buzzer);
            this.groupBoxParametersWaveMonWarning1.Controls.Add(this.label9);
            this.groupBoxParametersWaveMonWarning1.Controls.Add(this.textBoxParametersThreshold1);
            this.groupBoxParametersWaveMonWarning1.Controls.Add(this.labelParameterThreshold1);
            this.groupBoxParametersWaveMonWarning1.Location = new System.Drawing.Point(10, 346);
            this.groupBoxParametersWaveMonWarning1.Size = new System.Drawing.Size(400, 102);
            resources.ApplyResources(this.groupBoxParametersWaveMonWarning1, "groupBoxParametersWaveMonWarning1");
            this.groupBoxParametersWaveMonWarning1.Name = "groupBoxParametersWaveMonWarning1";
            // 
            // labelParameterThreshold1
            // 
            this.labelParameterThreshold1.AutoSize = true;
            this.labelParameterThreshold1.Location = new System.Drawing.Point(8, 22);
            resources.ApplyResources(this.labelParameterThreshold1, "labelParameterThreshold1");
            this.labelParameterThreshold1.Name = "labelParameterThreshold1";
            // 
            // textBoxParametersThreshold1
            // 
            this.textBoxParametersThreshold1.Location = new System.Drawing.Point(180, 18);
            this.textBoxParametersThreshold1.Size = new System.Drawing.Size(60, 20);
            this.textBoxParametersThreshold1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxParametersThreshold1.Name = "textBoxParametersThreshold1";
            this.textBoxParametersThreshold1.Validated += new System.EventHandler(this.textBoxParametersThreshold_Validated);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(245, 22);
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // checkBoxAlarm1Buzzer
            // 
            this.checkBoxAlarm1Buzzer.AutoSize = true;
            this.checkBoxAlarm1Buzzer.Location = new System.Drawing.Point(11, 46);
            resources.ApplyResources(this.checkBoxAlarm1Buzzer, "checkBoxAlarm1Buzzer");
            this.checkBoxAlarm1Buzzer.UseVisualStyleBackColor = true;
            this.checkBoxAlarm1Buzzer.Name = "checkBoxAlarm1Buzzer";
            this.checkBoxAlarm1Buzzer.CheckedChanged += new System.EventHandler(this.checkBoxThreshold1Sound_CheckedChanged);
            // 
            // checkBoxAlarm1Vibration
            // 
            this.checkBoxAlarm1Vibration.AutoSize = true;
            this.checkBoxAlarm1Vibration.Location = new System.Drawing.Point(120, 46);
            resources.ApplyResources(this.checkBoxAlarm1Vibration, "checkBoxAlarm1Vibration");
            this.checkBoxAlarm1Vibration.UseVisualStyleBackColor = true;
            this.checkBoxAlarm1Vibration.Name = "checkBoxAlarm1Vibration";
            this.checkBoxAlarm1Vibration.CheckedChanged += new System.EventHandler(this.checkBoxThreshold1Vibration_CheckedChanged);
            // 
            // labelBasedOnAlarm1
            // 
            this.labelBasedOnAlarm1.AutoSize = true;
            this.labelBasedOnAlarm1.Location = new System.Drawing.Point(8, 76);
            resources.ApplyResources(this.labelBasedOnAlarm1, "labelBasedOnAlarm1");
            this.labelBasedOnAlarm1.Name = "labelBasedOnAlarm1";
            // 
            // radioButtonAlarm1Instant
            // 
            this.radioButtonAlarm1Instant.AutoSize = true;
            this.radioButtonAlarm1Instant.Location = new System.Drawing.Point(120, 74);
            resources.ApplyResources(this.radioButtonAlarm1Instant, "radioButtonAlarm1Instant");
            this.radioButtonAlarm1Instant.UseVisualStyleBackColor = true;
            this.radioButtonAlarm1Instant.Name = "radioButtonAlarm1Instant";
            this.radioButtonAlarm1Instant.CheckedChanged += new System.EventHandler(this.radioButtonAlarmInstantAvg_CheckedChanged);
            // 
            // radioButtonAlarm1Avg
            // 
            this.radioButtonAlarm1Avg.AutoSize = true;
            this.radioButtonAlarm1Avg.Location = new System.Drawing.Point(220, 74);
            resources.ApplyResources(this.radioButtonAlarm1Avg, "radioButtonAlarm1Avg");
            this.radioButtonAlarm1Avg.UseVisualStyleBackColor = true;
            this.radioButtonAlarm1Avg.Name = "radioButtonAlarm1Avg";
            this.radioButtonAlarm1Avg.CheckedChanged += new System.EventHandler(this.radioButtonAlarmInstantAvg_CheckedChanged);
            // 
            // checkBoxshowAvgLED
            // 
            this.checkBoxshowAvgLED.AutoSize = true;
            this.checkBoxshowAvgLED.Location = new System.Drawing.Point(21, 456);
            resources.ApplyResources(this.checkBoxshowAvgLED, "checkBoxshowAvgLED");
            this.checkBoxshowAvgLED.UseVisualStyleBackColor = true;
            this.checkBoxshowAvgLED.Name = "checkBoxshowAvgLED";
            // 
            // checkBoxSnoozeAlarm
            // 
            this.checkBoxSnoozeAlarm.AutoSize = true;
            this.checkBoxSnoozeAlarm.Location = new System.Drawing.Point(21, 480);
            resources.ApplyResources(this.checkBoxSnoozeAlarm, "checkBoxSnoozeAlarm");
            this.checkBoxSnoozeAlarm.UseVisualStyleBackColor = true;
            this.checkBoxSnoozeAlarm.Name = "checkBoxSnoozeAlarm";
            this.checkBoxSnoozeAlarm.CheckedChanged += new System.EventHandler(this.checkBoxSnoozeAlarm_CheckedChanged);
            // 
            // checkBoxDoubleTap
            // 
            this.checkBoxDoubleTap.AutoSize = true;
            this.checkBoxDoubleTap.Location = new System.Drawing.Point(21, 504);
            resources.ApplyResources(this.checkBoxDoubleTap, "checkBoxDoubleTap");
            this.checkBoxDoubleTap.UseVisualStyleBackColor = true;
            this.checkBoxDoubleTap.Name = "checkBoxDoubleTap";
            // 
            // checkBoxGPSEnabled
            // 
            this.checkBoxGPSEnabled.AutoSize = true;
            this.checkBoxGPSEnabled.AutoCheck = false;
            this.checkBoxGPSEnabled.Location = new System.Drawing.Point(21, 528);
            resources.ApplyResources(this.checkBoxGPSEnabled, "checkBoxGPSEnabled");
            this.checkBoxGPSEnabled.UseVisualStyleBackColor = true;
            this.checkBoxGPSEnabled.Name = "checkBoxGPSEnabled";
            // 
            // checkBoxGPSOn
            // 
            this.checkBoxGPSOn.AutoSize = true;
            this.checkBoxGPSOn.Location = new System.Drawing.Point(21, 552);
            resources.ApplyResources(this.checkBoxGPSOn, "checkBoxGPSOn");
            this.checkBoxGPSOn.UseVisualStyleBackColor = true;
            this.checkBoxGPSOn.Name = "checkBoxGPSOn";
            this.checkBoxGPSOn.CheckedChanged += new System.EventHandler(this.checkBoxGPSOn_CheckedChanged);
            // 
            // buttonParametersSave
            // 
            this.buttonParametersSave.Location = new System.Drawing.Point(270, 584);
            this.buttonParametersSave.Size = new System.Drawing.Size(140, 26);
            resources.ApplyResources(this.buttonParametersSave, "buttonParametersSave");
            this.buttonParametersSave.UseVisualStyleBackColor = true;
            this.buttonParametersSave.Name = "buttonParametersSave";
            this.buttonParametersSave.Click += new System.EventHandler(this.buttonParametersSave_Click);
            // 
            // buttonParametersEraseAllMeasurement
            // 
            this.buttonParametersEraseAllMeasurement.Location = new System.Drawing.Point(380, 634);
            this.buttonParametersEraseAllMeasurement.Size = new System.Drawing.Size(200, 26);
            resources.ApplyResources(this.buttonParametersEraseAllMeasurement, "buttonParametersEraseAllMeasurement");
            this.buttonParametersEraseAllMeasurement.UseVisualStyleBackColor = true;
            this.buttonParametersEraseAllMeasurement.Name = "buttonParametersEraseAllMeasurement";
            this.buttonParametersEraseAllMeasurement.Click += new System.EventHandler(this.buttonParametersEraseAllMeasurement_Click_1);
            // 
            // groupBoxLimitsBroadband
            // 
            this.groupBoxLimitsBroadband.Controls.Add(this.labelLimitBroadbandNoHField);
            this.groupBoxLimitsBroadband.Controls.Add(this.comboBoxLimitBroadbandAc);
            this.groupBoxLimitsBroadband.Controls.Add(this.labelLimitsBroadbandAc);
            this.groupBoxLimitsBroadband.Location = new System.Drawing.Point(810, 8);
            this.groupBoxLimitsBroadband.Size = new System.Drawing.Size(360, 100);
            resources.ApplyResources(this.groupBoxLimitsBroadband, "groupBoxLimitsBroadband");
            this.groupBoxLimitsBroadband.Name = "groupBoxLimitsBroadband";
            // 
            // labelLimitsBroadbandAc
            // 
            this.labelLimitsBroadbandAc.AutoSize = true;
            this.labelLimitsBroadbandAc.Location = new System.Drawing.Point(8, 24);
            resources.ApplyResources(this.labelLimitsBroadbandAc, "labelLimitsBroadbandAc");
            this.labelLimitsBroadbandAc.Name = "labelLimitsBroadbandAc";
            // 
            // comboBoxLimitBroadbandAc
            // 
            this.comboBoxLimitBroadbandAc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLimitBroadbandAc.FormattingEnabled = true;
            this.comboBoxLimitBroadbandAc.Location = new System.Drawing.Point(100, 20);
            this.comboBoxLimitBroadbandAc.Size = new System.Drawing.Size(250, 21);
            this.comboBoxLimitBroadbandAc.Name = "comboBoxLimitBroadbandAc";
            this.comboBoxLimitBroadbandAc.SelectedIndexChanged += new System.EventHandler(this.comboBoxLimitBroadband_SelectedIndexChanged);
            // 
            // labelLimitBroadbandNoHField
            // 
            this.labelLimitBroadbandNoHField.Location = new System.Drawing.Point(8, 50);
            this.labelLimitBroadbandNoHField.Size = new System.Drawing.Size(340, 40);
            resources.ApplyResources(this.labelLimitBroadbandNoHField, "labelLimitBroadbandNoHField");
            this.labelLimitBroadbandNoHField.Visible = false;
            this.labelLimitBroadbandNoHField.Name = "labelLimitBroadbandNoHField";
            // 
            // groupBoxLimitsLf
            // 
            this.groupBoxLimitsLf.Controls.Add(this.checkBoxLimitLfAIMDuser);
            this.groupBoxLimitsLf.Controls.Add(this.comboBoxLimitLfAc);
            this.groupBoxLimitsLf.Controls.Add(this.labelLimitsLfAc);
            this.groupBoxLimitsLf.Controls.Add(this.comboBoxLimitLfDc);
            this.groupBoxLimitsLf.Controls.Add(this.labelLimitsLfDc);
            this.groupBoxLimitsLf.Location = new System.Drawing.Point(810, 114);
            this.groupBoxLimitsLf.Size = new System.Drawing.Size(360, 110);
            resources.ApplyResources(this.groupBoxLimitsLf, "groupBoxLimitsLf");
            this.groupBoxLimitsLf.Name = "groupBoxLimitsLf";
            // 
            // labelLimitsLfDc
            // 
            this.labelLimitsLfDc.AutoSize = true;
            this.labelLimitsLfDc.Location = new System.Drawing.Point(8, 24);
            resources.ApplyResources(this.labelLimitsLfDc, "labelLimitsLfDc");
            this.labelLimitsLfDc.Name = "labelLimitsLfDc";
            // 
            // comboBoxLimitLfDc
            // 
            this.comboBoxLimitLfDc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLimitLfDc.FormattingEnabled = true;
            this.comboBoxLimitLfDc.Location = new System.Drawing.Point(100, 20);
            this.comboBoxLimitLfDc.Size = new System.Drawing.Size(250, 21);
            this.comboBoxLimitLfDc.Name = "comboBoxLimitLfDc";
            this.comboBoxLimitLfDc.SelectedIndexChanged += new System.EventHandler(this.comboBoxLimitLfDC_SelectedIndexChanged);
            // 
            // labelLimitsLfAc
            // 
            this.labelLimitsLfAc.AutoSize = true;
            this.labelLimitsLfAc.Location = new System.Drawing.Point(8, 52);
            resources.ApplyResources(this.labelLimitsLfAc, "labelLimitsLfAc");
            this.labelLimitsLfAc.Name = "labelLimitsLfAc";
            // 
            // comboBoxLimitLfAc
            // 
            this.comboBoxLimitLfAc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLimitLfAc.FormattingEnabled = true;
            this.comboBoxLimitLfAc.Location = new System.Drawing.Point(100, 48);
            this.comboBoxLimitLfAc.Size = new System.Drawing.Size(250, 21);
            this.comboBoxLimitLfAc.Name = "comboBoxLimitLfAc";
            this.comboBoxLimitLfAc.SelectedIndexChanged += new System.EventHandler(this.comboBoxLimitLfAC_SelectedIndexChanged);
            // 
            // checkBoxLimitLfAIMDuser
            // 
            this.checkBoxLimitLfAIMDuser.AutoSize = true;
            this.checkBoxLimitLfAIMDuser.Location = new System.Drawing.Point(11, 80);
            resources.ApplyResources(this.checkBoxLimitLfAIMDuser, "checkBoxLimitLfAIMDuser");
            this.checkBoxLimitLfAIMDuser.UseVisualStyleBackColor = true;
            this.checkBoxLimitLfAIMDuser.Name = "checkBoxLimitLfAIMDuser";
            this.checkBoxLimitLfAIMDuser.CheckedChanged += new System.EventHandler(this.checkBoxAIMDUser_CheckedChanged);
            // 
            // groupBoxMaintenance
            // 
            this.groupBoxMaintenance.Controls.Add(this.checkBoxDemo);
            this.groupBoxMaintenance.Location = new System.Drawing.Point(810, 230);
            this.groupBoxMaintenance.Size = new System.Drawing.Size(360, 60);
            resources.ApplyResources(this.groupBoxMaintenance, "groupBoxMaintenance");
            this.groupBoxMaintenance.Visible = false;
            this.groupBoxMaintenance.Name = "groupBoxMaintenance";
            // 
            // checkBoxDemo
            // 
            this.checkBoxDemo.AutoSize = true;
            this.checkBoxDemo.Location = new System.Drawing.Point(11, 24);
            resources.ApplyResources(this.checkBoxDemo, "checkBoxDemo");
            this.checkBoxDemo.UseVisualStyleBackColor = true;
            this.checkBoxDemo.Name = "checkBoxDemo";
            this.checkBoxDemo.CheckedChanged += new System.EventHandler(this.checkBoxDemo_CheckedChanged);
            // 
            // panelOffline
            // 
            this.panelOffline.Controls.Add(this.labelWaveMonConnecting);
            this.panelOffline.Controls.Add(this.pictureBox1);
            this.panelOffline.Controls.Add(this.toolStrip1);
            this.panelOffline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOffline.Location = new System.Drawing.Point(0, 0);
            this.panelOffline.Size = new System.Drawing.Size(1184, 698);
            this.panelOffline.Name = "panelOffline";
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Size = new System.Drawing.Size(1184, 25);
            this.toolStrip1.Name = "toolStrip1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBox1.Image = global::WaveMon_Reader.Properties.Resources._180202_Wavemon_CMF_853;
            this.pictureBox1.Location = new System.Drawing.Point(392, 150);
            this.pictureBox1.Size = new System.Drawing.Size(400, 300);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Name = "pictureBox1";
            // 
            // labelWaveMonConnecting
            // 
            this.labelWaveMonConnecting.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelWaveMonConnecting.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.labelWaveMonConnecting.Location = new System.Drawing.Point(192, 470);
            this.labelWaveMonConnecting.Size = new System.Drawing.Size(800, 60);
            resources.ApplyResources(this.labelWaveMonConnecting, "labelWaveMonConnecting");
            this.labelWaveMonConnecting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelWaveMonConnecting.Name = "labelWaveMonConnecting";
            // 
            // imageList1
            // 
            this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // timerMessageBox
            // 
            this.timerMessageBox.Interval = 300;
            this.timerMessageBox.Tick += new System.EventHandler(this.timerMessageBox_Tick);
            // 
            // toolTipClipboardCopied
            // 
            // 
            // WavemonReaderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 720);
            this.Controls.Add(this.panelParameters);
            this.Controls.Add(this.splitContainerMeasurements);
            this.Controls.Add(this.panelOffline);
            this.Controls.Add(this.toolStripGlobalMenu);
            this.Controls.Add(this.statusStripManager);
            this.Name = "WavemonReaderForm";
            resources.ApplyResources(this, "$this");
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            this.panelOffline.ResumeLayout(false);
            this.panelOffline.PerformLayout();
            this.groupBoxMaintenance.ResumeLayout(false);
            this.groupBoxMaintenance.PerformLayout();
            this.groupBoxLimitsLf.ResumeLayout(false);
            this.groupBoxLimitsLf.PerformLayout();
            this.groupBoxLimitsBroadband.ResumeLayout(false);
            this.groupBoxLimitsBroadband.PerformLayout();
            this.groupBoxParametersWaveMonWarning1.ResumeLayout(false);
            this.groupBoxParametersWaveMonWarning1.PerformLayout();
            this.groupBoxParametersWaveMonWarning0.ResumeLayout(false);
            this.groupBoxParametersWaveMonWarning0.PerformLayout();
            this.groupBoxParametersWaveMonAverage.ResumeLayout(false);
            this.groupBoxParametersWaveMonAverage.PerformLayout();
            this.groupBoxParametersWaveMonLog.ResumeLayout(false);
            this.groupBoxParametersWaveMonLog.PerformLayout();
            this.groupBoxParametersWaveMonDate.ResumeLayout(false);
            this.groupBoxParametersWaveMonDate.PerformLayout();
            this.groupBoxParametersWaveMon.ResumeLayout(false);
            this.groupBoxParametersWaveMon.PerformLayout();
            this.groupBoxSysInfo.ResumeLayout(false);
            this.groupBoxSysInfo.PerformLayout();
            this.groupBoxParametersData.ResumeLayout(false);
            this.groupBoxParametersData.PerformLayout();
            this.groupBoxParametersSystem.ResumeLayout(false);
            this.groupBoxParametersSystem.PerformLayout();
            this.panelParameters.ResumeLayout(false);
            this.panelCheckBoxFieldsLF.ResumeLayout(false);
            this.panelCheckBoxFieldsLF.PerformLayout();
            this.panelCheckBoxFields.ResumeLayout(false);
            this.panelCheckBoxFields.PerformLayout();
            this.toolStripMeasurementAction.ResumeLayout(false);
            this.toolStripMeasurementAction.PerformLayout();
            this.panelMeasurement.ResumeLayout(false);
            this.panelMeasurement.PerformLayout();
            this.splitContainerMeasurements.Panel1.ResumeLayout(false);
            this.splitContainerMeasurements.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMeasurements)).EndInit();
            this.splitContainerMeasurements.ResumeLayout(false);
            this.toolStripGlobalMenu.ResumeLayout(false);
            this.toolStripGlobalMenu.PerformLayout();
            this.statusStripManager.ResumeLayout(false);
            this.statusStripManager.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartMeasurement)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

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
    }
}

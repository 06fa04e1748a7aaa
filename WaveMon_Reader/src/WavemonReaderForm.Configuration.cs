/*
 * Drives the parameters view of the reader window and the parts of the main view that depend on
 * the attached device. Device events for GPS, snooze, system info, time and communications arrive
 * in handlers that pass GUI_ methods to GuiUtils.CallMethodThatUpdatesControlUI. Those methods
 * read the current state of _wavemon when they run rather than values carried by the event.
 * GUI_chartInitCommun rebuilds the measurement chart's series from the probes the device reports
 * and binds them to the selected item's record table. The parameters panel and the measurement
 * split container swap places on the Parameters and Back labels, and Back is ignored while a
 * firmware update runs.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Diagnostics;
using Utils;
using UnitsNet;
using System.Threading;
using System.Globalization;
using static Corporate.Bravevik;
using Wavemon;
using System.Media;
using System.Windows.Forms.DataVisualization.Charting;
using WavemonCommands;
using SerialDev;
using SerialDeviceDisk;


using StringUtils = Utils.StringUtils;
using DataUtils = Utils.DataUtils;


namespace WaveMon_Reader
{
    public partial class WavemonReaderForm : Form
    {
        /// <summary>
        /// Reads the culture name from the language combo box, which must have a selected value. It
        /// makes that culture the UI culture of the calling thread and stores it in the user
        /// settings. Controls already built keep their old texts, so a restart is offered to apply
        /// the language everywhere.
        /// </summary>
        private void saveSettings()
        {
            string culture = comboBoxParametersLanguage.SelectedValue.ToString();
            // currentCulture is kept in a field so SetCommStateDependantControls can apply it
            // again to whichever thread later repaints the status bar.
            currentCulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentUICulture = currentCulture;
            Properties.Settings.Default.languageCulture = culture;

            // On Yes the settings are saved before Application.Restart, so the new process finds
            // the chosen culture. On No languageCulture is still saved by the Save call below.
            if (MessageBox.Show(Properties.Resources.Do_you_want_to_restart_software_to_apply_language_change, Properties.Resources.Information, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                Properties.Settings.Default.Save();
                Application.Restart();
            }
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Hands the switch to the parameters view to GuiUtils.CallMethodThatUpdatesControlUI, with
        /// the split container as the control the update concerns.
        /// </summary>
        void toolStripLabelParameters_Click(object sender, EventArgs e)
        {
            GuiUtils.CallMethodThatUpdatesControlUI(splitContainerMeasurements, GUI_ShowParametersPanel);
        }

        /// <summary>
        /// The parameters panel takes the split container's place by filling the client area, and
        /// the Back label appears so that toolStripLabelBack_Click can undo the swap.
        /// </summary>
        private void GUI_ShowParametersPanel()
        {
            splitContainerMeasurements.Hide();

            panelParameters.Dock = DockStyle.Fill;
            panelParameters.Visible = true;
            toolStripLabelBack.Visible = true;
        }

        /// <summary>
        /// Rebuilds chartMeasurement: clears its series, puts both axes back on automatic scaling,
        /// enables drag-to-zoom, adds series for each probe type found and finally binds the chart
        /// to the selected item's data. It runs only while _chartToBeInitialized is true, so a
        /// caller must set the flag before each rebuild it wants.
        /// </summary>
        private void GUI_chartInitCommun()
        {     
            if ( _chartToBeInitialized == false )
            { 
                return;
            }
            // The flag is cleared before any work, so if a later step throws, the next call
            // returns at once instead of retrying.
            _chartToBeInitialized = false;

            chartMeasurement.Series.Clear();            
            // X labels show the date and the time on two lines, using the same _dateFormat and
            // _timeFormat patterns as the device date text box.
            chartMeasurement.ChartAreas[0].AxisX.LabelStyle.Format = _dateFormat + Environment.NewLine + _timeFormat;
            // NaN for interval, minimum and maximum lets the chart take range and step from the
            // bound data, clearing any fixed range set earlier.
            chartMeasurement.ChartAreas[0].AxisX.Interval = Double.NaN;
            chartMeasurement.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            chartMeasurement.ChartAreas[0].AxisX.Minimum = Double.NaN;
            chartMeasurement.ChartAreas[0].AxisX.Maximum = Double.NaN;
            chartMeasurement.ChartAreas[0].AxisY.LabelStyle.Format = "N";
            chartMeasurement.ChartAreas[0].AxisY.IsLogarithmic = false;
            // With SuppressExceptions the chart skips non-critical drawing errors, such as a
            // logarithmic Y axis meeting zero or negative values, instead of throwing.
            chartMeasurement.SuppressExceptions = true;
            // The saved setting decides the scale, and the same setting ticks
            // checkBoxChartLogaritmic further down, so axis and check box start in agreement.
            chartMeasurement.ChartAreas[0].AxisY.IsLogarithmic = Properties.Settings.Default.ChartLogarithmicScale;
            chartMeasurement.ChartAreas[0].AxisY.Minimum = Double.NaN;
            chartMeasurement.ChartAreas[0].AxisY.Maximum = Double.NaN;

            //chart cursor and user zoom
            chartMeasurement.ChartAreas[0].CursorX.IsUserEnabled = false;
            // Cursors cannot be moved by the user, but a mouse drag selects a range, and because
            // the axis is Zoomable that selection zooms the view.
            chartMeasurement.ChartAreas[0].CursorX.IsUserSelectionEnabled = true;
            chartMeasurement.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            chartMeasurement.ChartAreas[0].CursorY.IsUserEnabled = false;
            chartMeasurement.ChartAreas[0].CursorY.IsUserSelectionEnabled = true;
            chartMeasurement.ChartAreas[0].AxisY.ScaleView.Zoomable = true;

            //chart cursor color
            chartMeasurement.ChartAreas[0].CursorX.LineColor = Color.Red;
            chartMeasurement.ChartAreas[0].CursorX.LineWidth = 2;
            chartMeasurement.ChartAreas[0].CursorX.LineDashStyle = ChartDashStyle.Solid;
            // Interval 0 lets the cursor lines sit at any position instead of snapping to a step.
            chartMeasurement.ChartAreas[0].CursorX.Interval = 0;
            chartMeasurement.ChartAreas[0].CursorY.LineColor = Color.Red;
            chartMeasurement.ChartAreas[0].CursorY.LineWidth = 1;
            chartMeasurement.ChartAreas[0].CursorY.LineDashStyle = ChartDashStyle.Dot;
            chartMeasurement.ChartAreas[0].CursorY.Interval = 0;

            try //this avoid crash when disconected and tryng to zoom on data doesnt exist
            {
                //zoom reset
                chartMeasurement.ChartAreas[0].AxisY.ScaleView.ZoomReset(99999);
                chartMeasurement.ChartAreas[0].AxisY.ScrollBar.ButtonStyle = ScrollBarButtonStyles.SmallScroll;
                // As on the Y axis, 99999 is a count of zoom levels to undo, large enough to
                // return to the full, unzoomed view.
                chartMeasurement.ChartAreas[0].AxisX.ScaleView.ZoomReset(99999);
                chartMeasurement.ChartAreas[0].AxisX.ScrollBar.ButtonStyle = ScrollBarButtonStyles.SmallScroll;
            }
            catch (Exception ex)
            {
                // The failure is reported and setup carries on, so series and bindings are still
                // built when the zoom reset cannot be done.
                ExceptionUtils.ReportProblem(ex);
            }

            GuiUtils.SetControlCheckedState(checkBoxChartLogaritmic, Properties.Settings.Default.ChartLogarithmicScale);
            // Every probe-specific panel and check box starts hidden; the loop below shows only
            // those whose probe type is found, so controls from earlier probes stay hidden.
            panelCheckBoxFields.Visible = false;
            panelCheckBoxFieldsLF.Visible = false;
            checkBoxChartSeriesHField.Visible = false;
            checkBoxChartSeriesHFieldAvg.Visible = false;

            // Probe slots are indexed from 0 to max_num_probes - 1. Slots for which GetProbe
            // returns false are skipped, and probe types not named in the switch add no series.
            for (int idx = 0; idx < _wavemon.measurement_devices.max_num_probes; idx++)
            {
                Wavemon.Probe selected_probe;
                if (_wavemon.measurement_devices.GetProbe(idx, out selected_probe))
                {
                    // Each case names its series, binds X to the Date column and Y to a Value or
                    // Avg column of records_graphic_data, then applies the saved on/off setting to
                    // the series and its check box. For example, an ELECTRIC_8 probe gives E on
                    // Value1 and E_avg on Avg1, while a MAGNETIC_8 probe gives H on Value2 and
                    // H_avg on Avg2.
                    switch (selected_probe.definition.p_type)
                    {
                        case ProbeSpecs.Probes.ProbeType.ELECTRIC_8:
                        case ProbeSpecs.Probes.ProbeType.ELECTRIC_60:

                            // ELECTRIC_8 and ELECTRIC_60 share this case, so the chart draws both
                            // under the same E and E_avg series names and colours.
                            GuiUtils.chartAddSerie(chartMeasurement, "E", Properties.Resources.E_field, ChartValueType.DateTime);
                            chartMeasurement.Series["E"].Color = Color.DodgerBlue;
                            GuiUtils.chartAddSerie(chartMeasurement, "E_avg", Properties.Resources.E_field_avg, ChartValueType.DateTime);
                            chartMeasurement.Series["E_avg"].Color = Color.LightBlue;

                            chartMeasurement.Series["E"].XValueMember = "Date";
                            chartMeasurement.Series["E"].YValueMembers = "Value1";
                            chartMeasurement.Series["E_avg"].XValueMember = "Date";
                            chartMeasurement.Series["E_avg"].YValueMembers = "Avg1";                            

                            GuiUtils.SetControlVisibility(panelCheckBoxFields, true);

                            GuiUtils.SerieEnable(chartMeasurement, "E", Properties.Settings.Default.chartEFieldActivated);
                            GuiUtils.SerieEnable(chartMeasurement, "E_avg", Properties.Settings.Default.chartEFieldAvgActivated);

                            GuiUtils.SetControlCheckedState(checkBoxChartSeriesEField, Properties.Settings.Default.chartEFieldActivated);
                            GuiUtils.SetControlCheckedState(checkBoxChartSeriesEFieldAvg, Properties.Settings.Default.chartEFieldAvgActivated);
                        break;

                        // H reads the second value and average columns, so a record holding both
                        // electric and magnetic values plots E and H side by side.
                        case ProbeSpecs.Probes.ProbeType.MAGNETIC_8:

                            GuiUtils.chartAddSerie(chartMeasurement, "H", Properties.Resources.H_field, ChartValueType.DateTime);
                            chartMeasurement.Series["H"].Color = Color.Green;
                            GuiUtils.chartAddSerie(chartMeasurement, "H_avg", Properties.Resources.H_field_avg, ChartValueType.DateTime);
                            chartMeasurement.Series["H_avg"].Color = Color.LightGreen;

                            chartMeasurement.Series["H"].XValueMember = "Date";
                            chartMeasurement.Series["H"].YValueMembers = "Value2";
                            chartMeasurement.Series["H_avg"].XValueMember = "Date";
                            chartMeasurement.Series["H_avg"].YValueMembers = "Avg2";                            

                            GuiUtils.SetControlVisibility(checkBoxChartSeriesHField, true);
                            GuiUtils.SetControlVisibility(checkBoxChartSeriesHFieldAvg, true);

                            GuiUtils.SerieEnable(chartMeasurement, "H", Properties.Settings.Default.chartHFieldActivated);
                            GuiUtils.SerieEnable(chartMeasurement, "H_avg", Properties.Settings.Default.chartHFieldAvgActivated);

                            GuiUtils.SetControlCheckedState(checkBoxChartSeriesHField, Properties.Settings.Default.chartHFieldActivated);
                            GuiUtils.SetControlCheckedState(checkBoxChartSeriesHFieldAvg, Properties.Settings.Default.chartHFieldAvgActivated);
                        break;



                        // DC and AC share panelCheckBoxFieldsLF. DC reads Value1 and AC reads
                        // Value2, the same column split that E and H use.
                        case ProbeSpecs.Probes.ProbeType.MAGNETIC_DC:
                            GuiUtils.SetControlVisibility(panelCheckBoxFieldsLF, false);

                            GuiUtils.chartAddSerie(chartMeasurement, "DC", Properties.Resources.DC_field, ChartValueType.DateTime);
                            chartMeasurement.Series["DC"].Color = Color.Green;
                            chartMeasurement.Series["DC"].XValueMember = "Date";
                            chartMeasurement.Series["DC"].YValueMembers = "Value1";

                            GuiUtils.SetControlVisibility(panelCheckBoxFieldsLF, true);

                            GuiUtils.SerieEnable(chartMeasurement, "DC", Properties.Settings.Default.chartDCFieldActivated);
                            GuiUtils.SetControlCheckedState(checkBoxChartSeriesDCField, Properties.Settings.Default.chartDCFieldActivated);
                            break;

                        // AC takes the blue used for E and DC the green used for H, so each column
                        // keeps one colour across probe families.
                        case ProbeSpecs.Probes.ProbeType.MAGNETIC_400kHz:
                            GuiUtils.SetControlVisibility(panelCheckBoxFieldsLF, false);

                            GuiUtils.chartAddSerie(chartMeasurement, "AC", Properties.Resources.AC_field, ChartValueType.DateTime);
                            chartMeasurement.Series["AC"].Color = Color.DodgerBlue;
                            chartMeasurement.Series["AC"].XValueMember = "Date";
                            chartMeasurement.Series["AC"].YValueMembers = "Value2";

                            GuiUtils.SetControlVisibility(panelCheckBoxFieldsLF, true);

                            GuiUtils.SerieEnable(chartMeasurement, "AC", Properties.Settings.Default.chartACFieldActivated);
                            GuiUtils.SetControlCheckedState(checkBoxChartSeriesACField, Properties.Settings.Default.chartACFieldActivated);
                        break;
                    }
                }
            }

            {
                // The percent title is set after the loop, whatever probe types were found.
                chartMeasurement.ChartAreas[0].AxisY.Title = "%";
                chartMeasurement.ChartAreas[0].AxisY.TitleForeColor = Colors.CYLAVAN_ORANGE;
            }

            buttonResetZoom.Visible = false;
            // The data source is set last, after every series has its X and Y member names, so the
            // chart reads the Date, Value and Avg columns of _selected_item's
            // records_graphic_data. _selected_item must already hold parsed data here.
            chartMeasurement.DataSource = _selected_item.parsed_data.records_graphic_data;
        }

        /// <summary>
        /// While a firmware update runs, Back does nothing and the parameters panel stays in front.
        /// Otherwise it restores the measurement view and gives keyboard focus to the measurement
        /// list.
        /// </summary>
        private void toolStripLabelBack_Click(object sender, EventArgs e)
        {
            if (_wavemon.firmware_updater.is_updating == false)
            {
                splitContainerMeasurements.Show();
                panelParameters.Dock = DockStyle.Fill;
                panelParameters.Visible = false;
                toolStripLabelBack.Visible = false;
                treeViewMeasurementList.Focus();
            }
        }

        private void toolStripLabel1_MouseEnter(object sender, EventArgs e)
        {
            // The hand cursor appears only while the parameters panel is hidden.
            if (!panelParameters.Visible)
            {
                toolStripLabelParameters.GetCurrentParent().Cursor = Cursors.Hand;
            }
        }

        private void toolStripLabel1_MouseLeave(object sender, EventArgs e)
        {
            toolStripLabelParameters.GetCurrentParent().Cursor = Cursors.Default;
        }

        private void buttonParameterCopyClipboard_MouseEnter(object sender, EventArgs e)
        {
            buttonParameterCopyClipboard.Cursor = Cursors.Hand;
        }

        private void buttonParameterCopyClipboard_MouseLeave(object sender, EventArgs e)
        {
            buttonParameterCopyClipboard.Cursor = Cursors.Default;
        }

        private void toolStripLabelBack_MouseEnter(object sender, EventArgs e)
        {
            // During a firmware update the cursor is left unchanged, matching
            // toolStripLabelBack_Click, which also does nothing then.
            if (_wavemon.firmware_updater.is_updating)
            { 
                return;
            }

            toolStripLabelBack.GetCurrentParent().Cursor = Cursors.Hand;
        }

        private void toolStripLabelBack_MouseLeave(object sender, EventArgs e)
        {
            if (_wavemon.firmware_updater.is_updating)
            {
                return;
            }

            toolStripLabelBack.GetCurrentParent().Cursor = Cursors.Default;
        }

        /// <summary>
        /// Builds a plain-text summary and puts it on the clipboard: connection flags, serial port,
        /// the device's log and average settings, the device clock, the information box text and
        /// the hardware version. The settings come from each text box's Tag, and a setting whose
        /// Tag is null is left out of the summary.
        /// </summary>
        private void buttonParameterCopyClipboard_Click(object sender, EventArgs e)
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("Date: " + DateTime.Now.ToString() + Environment.NewLine);
            strBuilder.Append("WaveMon attached: " + _wavemon.is_attached +  Environment.NewLine);
            strBuilder.Append("WaveMon connected: " + _wavemon.is_connected+ Environment.NewLine);
            strBuilder.Append("WaveMon port: " + _wavemon.comms.serial_port.PortName.ToString() + Environment.NewLine);
            if ( textBoxParametersLogInterval.Tag!=null)
            { 
                strBuilder.Append("WaveMon log interval: " + textBoxParametersLogInterval.Tag.ToString() + Environment.NewLine);
            }
            if (textBoxParametersLogInterval2.Tag != null)
            {
                strBuilder.Append("WaveMon log interval fast: " + textBoxParametersLogInterval2.Tag.ToString() + Environment.NewLine);
            }
            if (textBoxParametersThresholdIntervallFast.Tag!=null)
            { 
                strBuilder.Append("WaveMon threshold log interval fast: " + textBoxParametersThresholdIntervallFast.Tag.ToString() + Environment.NewLine);
            }
            if (textBoxParametersAverage.Tag != null)
            {
                strBuilder.Append("WaveMon avg interval: " + textBoxParametersAverage.Tag.ToString() + Environment.NewLine);
            }
            strBuilder.Append("WaveMon date: " + _wavemon.time.current_device_time.ToString() + Environment.NewLine);
            strBuilder.Append(richTextBoxWaveMonInformation.Text);
            strBuilder.Append(String.Format("{0} {1}", Properties.Resources.Hardware_version_colon, _wavemon.sys_info.hw_version));

            Clipboard.SetText(strBuilder.ToString());

            // The tooltip text confirms the copy, and timerMessageBox is started with a 1500 ms
            // interval, after which its tick handler runs.
            toolTipClipboardCopied.SetToolTip(buttonParameterCopyClipboard, Properties.Resources.Done);

            timerMessageBox.Interval = 1500;
            timerMessageBox.Enabled = true;
        }

        private void gps_info_OnDataUpdated(object obj)
        {
            // The repaint is passed to GuiUtils with the form as target instead of touching
            // controls from the event's thread.
            GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_UpdateGPSInfoControls);
        }

        private void GUI_UpdateGPSInfoControls()
        {  
            // Only TriStateBool.True ticks the box; False and Unknown both leave it clear.
            checkBoxGPSEnabled.Checked = (_wavemon.settings.gps_enabled.is_on == DataUtils.TriStateBool.True);

            // The handler is detached while Checked is set from the device, so this refresh does
            // not set _GPSHasToBeSaved. Only a change made with the handler attached, such as a
            // user's click, marks GPS for saving. The GPS On box is shown only while GPS is
            // enabled.
            checkBoxGPSOn.CheckedChanged -= checkBoxGPSOn_CheckedChanged;
            checkBoxGPSOn.Visible = checkBoxGPSEnabled.Checked;
            checkBoxGPSOn.Checked = (_wavemon.settings.gps_on.is_on == DataUtils.TriStateBool.True);
            checkBoxGPSOn.CheckedChanged += checkBoxGPSOn_CheckedChanged;
        }

        /*
        * Event function to know that configuration needs to be updated
        */
        private void checkBoxGPSOn_CheckedChanged(object sender, EventArgs e)
        {
            // Only records that the setting changed; nothing is sent to the device here.
            _GPSHasToBeSaved = true;
        }

        private void snooze_info_OnDataUpdated(object obj)
        {
            GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_UpdateSnoozeControls);
        }

        private void PaintDoubleTap()
        {
            // The box is shown and enabled only when the device reports double tap as available;
            // False and Unknown both hide and disable it.
            GuiUtils.SetControlVisibility(checkBoxDoubleTap, (_wavemon.settings.double_tap.is_available == DataUtils.TriStateBool.True));
            GuiUtils.SetControlEnabledState(checkBoxDoubleTap, (_wavemon.settings.double_tap.is_available == DataUtils.TriStateBool.True));

            // While is_on is Unknown the box keeps its current state. Otherwise it follows the
            // device, and Tag stores the same value next to Checked.
            if (_wavemon.settings.double_tap.is_on != DataUtils.TriStateBool.Unknown)
            {
                GuiUtils.SetControlCheckedState(checkBoxDoubleTap, (_wavemon.settings.double_tap.is_on == DataUtils.TriStateBool.True));
                checkBoxDoubleTap.Tag = checkBoxDoubleTap.Checked;
            }
        }

        private void PaintGpsControls()
        {
            // GPS format and height unit controls are enabled only when gps_enabled is True;
            // Unknown disables them just as False does.
            bool state = (_wavemon.settings.gps_enabled.is_on == DataUtils.TriStateBool.True);

            GuiUtils.SetControlEnabledState(labelParametersGpsFormat, state);
            GuiUtils.SetControlEnabledState(comboBoxParametersGpsFormat, state);

            GuiUtils.SetControlEnabledState(labelParametersHeightFormat, state);
            GuiUtils.SetControlEnabledState(comboBoxParametersHeightUnit, state);
        }

        private void GUI_UpdateSnoozeControls()
        {
            // The handler is detached so that setting Checked from the device does not run
            // checkBoxSnoozeAlarm_CheckedChanged. When snooze is not available, the box is
            // disabled and keeps its previous Checked state.
            checkBoxSnoozeAlarm.CheckedChanged -= checkBoxSnoozeAlarm_CheckedChanged;
            checkBoxSnoozeAlarm.Enabled = (_wavemon.settings.snooze.is_available == DataUtils.TriStateBool.True);
            if (checkBoxSnoozeAlarm.Enabled)
            { 
                checkBoxSnoozeAlarm.Checked = (_wavemon.settings.snooze.is_on == DataUtils.TriStateBool.True);
            }
            checkBoxSnoozeAlarm.CheckedChanged += checkBoxSnoozeAlarm_CheckedChanged;
        }

        private void PaintSysInfoDependantInfo()
        {

            // Nothing is painted until sys_info.data_is_valid is true. Then the demo-mode controls
            // and the information box are each refreshed through their own control.
            if (_wavemon.sys_info.data_is_valid == true)
            {
                GuiUtils.CallMethodThatUpdatesControlUI(checkBoxDemo, GUI_UpdateDemoModeControls);
                GuiUtils.CallMethodThatUpdatesControlUI(richTextBoxWaveMonInformation, GUI_UpdateWaveMonInformation);
            }
        }
        
        private void OnSystemInfoDataUpdated(object sender)
        {
            // Painting comes first. Registration and the update check run only when the system
            // info is valid.
            PaintSysInfoDependantInfo();
           
            if (_wavemon.sys_info.data_is_valid == true)
            {
                registerUnit();
                // The offer's message box is shown from the window's thread: from this event's
                // thread it ran a second message loop, which under Mono froze the window.
                GuiUtils.CallMethodThatUpdatesControlUI(this, checkUpdateNeeded);
            }
        }        
                
        /// <summary>
        /// Fills the information box with reader version, model, serial, firmware and bootloader,
        /// then shows or hides product-specific controls. Average and alarm-basis controls belong
        /// to the Broadband product. groupBoxLimitsBroadband also needs firmware at least
        /// FW_VERSION_LIMITS, and groupBoxLimitsLf appears only for the LF product.
        /// </summary>
        private void GUI_UpdateWaveMonInformation()
        {
            StringBuilder strBuilder = new System.Text.StringBuilder();
            strBuilder.AppendLine(String.Format("WaveMon Reader:  {0}", Application.ProductVersion));
            strBuilder.AppendLine(string.Empty);
            strBuilder.AppendLine(_wavemon.sys_info.model.description);
            strBuilder.AppendLine(string.Format("{0} {1}", Properties.Resources.Serial_colon, _wavemon.sys_info.device_serial));
            strBuilder.AppendLine(string.Format("{0} {1}", Properties.Resources.Firmware_version_colon, _wavemon.sys_info.fw_version));
            strBuilder.AppendLine(string.Format("{0} {1}", Properties.Resources.Bootloader_version_colon, _wavemon.sys_info.bootloader_version));

            richTextBoxWaveMonInformation.Text = strBuilder.ToString();
            // SelectAll comes before SelectionAlignment so every line is centred, not just the
            // paragraph at the caret.
            richTextBoxWaveMonInformation.SelectAll();
            richTextBoxWaveMonInformation.SelectionAlignment = HorizontalAlignment.Center;

            {
                bool is_broadband = (_wavemon.sys_info.model.product_specs.product_id == WavemonSpecs.WavemonProductSpecs.Product.Broadband);
                groupBoxParametersWaveMonAverage.Visible = is_broadband;
                radioButtonAlarm0Avg.Visible = is_broadband;
                radioButtonAlarm0Instant.Visible = is_broadband;
                radioButtonAlarm1Avg.Visible = is_broadband;
                radioButtonAlarm1Instant.Visible = is_broadband;
                labelBasedOnAlarm0.Visible = is_broadband;
                labelBasedOnAlarm1.Visible = is_broadband;
            }

            {
                // The comparison is >=, so firmware exactly equal to FW_VERSION_LIMITS already
                // shows the broadband limits group.
                bool show = (_wavemon.sys_info.model.product_specs.product_id == WavemonSpecs.WavemonProductSpecs.Product.Broadband) &&
                            (_wavemon.sys_info.fw_version >= _wavemon.sys_info.model.product_specs.FW_VERSION_LIMITS);
                groupBoxLimitsBroadband.Visible = show;
            }

            {
                bool is_lfm = (_wavemon.sys_info.model.product_specs.product_id == WavemonSpecs.WavemonProductSpecs.Product.LF);
                groupBoxLimitsLf.Visible = is_lfm;
            }
        }




        /// <summary>
        ///     Delete the joined data (Logs, sample data, logged data, etc)
        /// </summary>
        public void DiscardLogs()
        {
            // Nodes.Clear is passed as the method to run, with the measurement list as the control
            // the update concerns, so every node is removed.
            GuiUtils.CallMethodThatUpdatesControlUI(treeViewMeasurementList, treeViewMeasurementList.Nodes.Clear);
        }

        private void OnTimeDataUpdated(object sender)
        {
            // The device time is formatted with en-US culture, whatever language the user chose,
            // using the same date and time patterns as the chart's X axis.
            GuiUtils.SetText(textBoxParametersDate, _wavemon.time.current_device_time.ToString(_dateFormat + " " + _timeFormat, new CultureInfo("en-US")));
        }

        private void OnDiskDataUpdated(object sender)
        {
            if (_wavemon.disk.info_is_valid == true )
            {
            }
        }

        private void OnCommEventDetected()
        {
            // Run on the window's thread, one event after another: each reads the state it paints
            // when it runs, so a late event cannot leave the wait cursor of an earlier state on.
            GuiUtils.CallMethodThatUpdatesControlUI(this, SetCommStateDependantControls);
            // Once the device is no longer connected, the measurement panel is hidden and the
            // measurement list is emptied, so no data from the lost device stays on screen.
            if (_wavemon.is_connected == false)
            {
                GuiUtils.HideControl(panelMeasurement);
                DiscardLogs();
            }
        }

        /// <summary>
        /// Configure GUI visibility due to the current communications state
        /// </summary>
        private void SetCommStateDependantControls()
        {
            // Each repaint sets the chosen UI culture on the thread running it, so localized texts
            // in the status bar and offline panel come from that language rather than the thread's
            // default.
            Thread.CurrentThread.CurrentUICulture = currentCulture;
            PaintStatusBar();
            GUI_SetPanelOffline();
        }

        private void comms_OnDataReceived(object sender, DataExchangedEventArgs e)
        {
            // The busy label is shown when data is sent and hidden when data is received, so it
            // stays visible while a reply is pending.
            GuiUtils.HideControl(toolStripStatusLabelCommsBusy);
        }

        private void comms_OnDataSent(object sender, DataExchangedEventArgs e)
        {
            GuiUtils.ShowControl(toolStripStatusLabelCommsBusy);
        }

        /// <summary>
        /// Show offline panel (Waiting for connection)
        /// </summary>
        private void GUI_SetPanelOffline()
        {
            // Offline means not connected, and the offline panel and the global menu are never
            // shown at the same time.
            bool panelOfflineVisible = _wavemon.is_connected == false;

            GuiUtils.SetControlVisibility(toolStripGlobalMenu, !panelOfflineVisible);

            GuiUtils.SetControlVisibility(panelOffline, panelOfflineVisible);

            DebugUtils.Trace("PanelOffline visibility: " + panelOffline.Visible);

            // is_attached separates a device that is present but still connecting from no device
            // at all, and that picks the message shown.
            if (_wavemon.is_attached)
            {
                GuiUtils.SetText(labelWaveMonConnecting, Properties.Resources.Connecting_dot_Please_wait);
            }
            else
            { 
                GuiUtils.SetText(labelWaveMonConnecting, Properties.Resources.Please_dot_Connect_the_WaveMon_with_usb);
            }

            /* Changes the cursor to show busy visual */
            Application.UseWaitCursor = (_wavemon.is_attached && _wavemon.is_connected == false);
        }  
    }
}

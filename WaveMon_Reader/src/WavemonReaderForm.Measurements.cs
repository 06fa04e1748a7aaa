/*
 * Backs the measurement and parameters views of the reader form. A click on a session node in the
 * tree starts that session's upload, and its progress and completion events redraw the chart. The
 * chart is redrawn with partial data while the upload runs, and fully once the device and PC
 * copies are found to be synchronized. Application.UseWaitCursor doubles as a busy flag: it is set
 * when an upload starts and cleared when it finishes, and while it is set, tree clicks and
 * selection changes are turned back. The save handler writes only the settings whose controls
 * differ from their loaded snapshot, then reports overall success or failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using ProbeSpecs;

using SerialDev;

using SerialDeviceDisk;

using SerialDeviceProbe;

using UnitsNet;

using Utils;

using Wavemon;

using WavemonCommands;

using WavemonControls;

using WaveMon_Reader.Properties;




namespace WaveMon_Reader
{
    public partial class WavemonReaderForm : System.Windows.Forms.Form
    {

        /// <summary>
        /// Takes the status label's lock with a zero-wait TryEnter, so a second caller skips the
        /// check instead of blocking. In that case the label is still written, with empty text and
        /// its current back colour used as fore colour.
        /// </summary>
        private void PaintStatusBar()
        {
            Color backColor = toolStripStatusLabelConnectionStatus.BackColor;
            string text = string.Empty;
            bool lockWasTaken = false;
            try
            {
                if (Monitor.TryEnter(toolStripStatusLabelConnectionStatus))
                {
                    lockWasTaken = true;
                    backColor = Corporate.Bravevik.Colors.CONNECTED;
                    text = string.Empty;
                    // Counts as connected only when the device object exists, its port is
                    // available and it reports a connection; any other state shows the localized
                    // not-connected text.
                    if (_wavemon != null && _wavemon.comms.port_is_available && _wavemon.is_connected)
                    {
                        text += "Wavemon @ " + _wavemon.comms.serial_port.PortName;
                        DebugUtils.Trace("Wavemon connected!");
                    }
                    else
                    {
                        backColor = Corporate.Bravevik.Colors.DISCONNECTED;
                        text = Properties.Resources.Not_connected;
                        DebugUtils.Trace("Wavemon disconnected!");
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionUtils.ReportProblem(ex);
            }
            finally
            {
                // Exit is called only when TryEnter succeeded, because Monitor.Exit on a lock this
                // thread does not own throws SynchronizationLockException.
                if (lockWasTaken)
                {
                    Monitor.Exit(toolStripStatusLabelConnectionStatus);
                }
            }
            // The label updates run after the lock is released. The same colour is applied to the
            // connection label and the comms-busy label, so the two always match.
            GuiUtils.SetToolStripText(this.toolStripStatusLabelConnectionStatus, text);
            GuiUtils.SetControlForecolor(this.toolStripStatusLabelConnectionStatus, backColor);
            GuiUtils.SetControlForecolor(this.toolStripStatusLabelCommsBusy, backColor);
            return;
        }
        
        /// <summary>
        /// Only level 1 and deeper nodes are sessions, as built by TreeViewAddNode under their date
        /// node. While UseWaitCursor is set, an upload is still running, and the click only
        /// restores the previous selection.
        /// </summary>
        private void treeViewMeasurementList_MouseClick(object sender, MouseEventArgs e)
        {
            TreeNode selectedNode = treeViewMeasurementList.GetNodeAt(e.X, e.Y);

            if (selectedNode != null && selectedNode.Level >= 1)
            {
                // If currently opening a file, then just ignore.
                if (Application.UseWaitCursor)
                {
                    treeViewMeasurementList.SelectedNode = _selected_node;
                    return;
                }

                Application.UseWaitCursor = true;
                // DoEvents lets the wait cursor and the hidden panel paint before the upload work
                // begins.
                Application.DoEvents();

                GuiUtils.HideControl(this.panelMeasurement);

                _selected_node = selectedNode;
                // The node's Tag is the LogSessionUploader that TreeViewAddNode stored on it.
                _selected_item = ((LogSessionUploader)(selectedNode.Tag));

                // Clearing the chart also sets _chartToBeInitialized, so the next chart update
                // re-runs the chart setup. The status label is reset to "0", which the progress
                // handler then treats as the current percentage.
                GuiUtils.CallMethodThatUpdatesControlUI(chartMeasurement, GUI_ClearAllChartInfo);
                GuiUtils.SetToolStripText(this.toolStripStatusLabelConnectionStatus, "0");
                // Both handlers are attached on each click and detached in
                // OnSessionLogUploadFinished. Completion of the upload is therefore what releases
                // the subscription and the busy flag.
                _selected_item.ProgressChanged += OnSessionLogProgress;
                _selected_item.DiskOpComplete += OnSessionLogUploadFinished;

                _selected_item.Upload();
            }

            return;
        }
        
        /// <summary>
        /// Unbinds and clears the chart and resets the limit label to "-". The flag it sets is
        /// consumed by GUI_UpdateChartData.
        /// </summary>
        private void GUI_ClearAllChartInfo()
        {
            chartMeasurement.DataSource = null;
            GuiUtils.ClearChart(chartMeasurement);
            labelMeasurementLimit.Text = "-";
            _chartToBeInitialized = true;
            return;
        }
        
        /// <summary>
        /// Date nodes are keyed by the formatted date string. After a format change, the old keys
        /// no longer match, so the tree is emptied and rebuilt from every session.
        /// </summary>
        private void comboBoxParametersDateFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.dateFormat = comboBoxParametersDateFormat.Text;
            Properties.Settings.Default.Save();
            _dateFormat = Properties.Settings.Default.dateFormat;

            // Update list
            if (treeViewMeasurementList.Nodes.Count > 0)
            {
                treeViewMeasurementList.Nodes.Clear();
                GUI_UpdateSessionList();
            }

            return;
        }
        /// <summary>
        /// Persists the chosen GPS format and mirrors it into _gps_format. The tree is not rebuilt,
        /// because its keys do not depend on this setting.
        /// </summary>
        private void comboBoxParametersGpsFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.GpsFormat = comboBoxParametersGpsFormat.Text;
            Properties.Settings.Default.Save();
            _gps_format = Properties.Settings.Default.GpsFormat;
            DebugUtils.Trace("Data parameters - Gps format set to " + _gps_format);

            return;
        }
        /// <summary>
        /// Persists the text of comboBoxParametersHeightUnit as the altitude unit and mirrors it
        /// into _height_unit.
        /// </summary>
        private void comboBoxParametersAltitudeUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.AltitudeUnits = comboBoxParametersHeightUnit.Text;
            Properties.Settings.Default.Save();
            _height_unit = Properties.Settings.Default.AltitudeUnits;
            DebugUtils.Trace("Data parameters - Height unit set to " + _height_unit);

            return;
        }
        /// <summary>
        /// Builds a two-level tree. Date nodes are keyed by the date in _dateFormat (current
        /// culture); session nodes are keyed by the time in _timeFormat with en-US culture. For
        /// example, with "hh:mm:ss tt", a session at 14:05:09 becomes "02:05:09 PM" under its date.
        /// Existing keys are reused, so repeated calls add only new sessions. A second session with
        /// the same formatted time on the same date is not added.
        /// </summary>
        private void TreeViewAddNode(TreeView tree, LogSessionUploader session)
        {
            DateTime session_DateTime;

            session_DateTime = session.parsed_data.GetDateTime();

            var session_date = session_DateTime.ToString(_dateFormat);
            var session_time = session_DateTime.ToString(_timeFormat, new CultureInfo("en-US"));

            if (!tree.Nodes.ContainsKey(session_date))
            {
                tree.Nodes.Add(session_date, session_date);
            }
            var session_date_node = tree.Nodes[session_date];
            session_date_node.ForeColor = _foreColor;

            if (!session_date_node.Nodes.ContainsKey(session_time))
            {
                session_date_node.Nodes.Add(session_time, session_time, 0, 0);
                session_date_node.Nodes[session_time].Tag = session;
                session_date_node.Nodes[session_time].ForeColor = _foreColor;
            }

            session_date_node.ExpandAll();
            // Nodes[0] exists here, because a date node was just found or added.
            tree.Nodes[0].EnsureVisible();
            return;
        }
        /// <summary>
        /// Blocks the calling thread until the Waiter for the given time completes. Every caller in
        /// this form runs inside upload event handlers.
        /// </summary>
        private void wait(int time)
        {
            Waiter waiter = new Waiter(time);
            waiter.WaitUntilCompletionBlocking();
        }
        /// <summary>
        /// Paired with EndUpdate in MouseUp: tree repainting is suspended from button press to
        /// release.
        /// </summary>
        private void treeViewMeasurementList_MouseDown(object sender, MouseEventArgs e)
        {
            treeViewMeasurementList.BeginUpdate();
            return;
        }
        private void treeViewMeasurementList_MouseUp(object sender, MouseEventArgs e)
        {
            treeViewMeasurementList.EndUpdate();
            return;
        }
        /// <summary>
        /// Shows the hand cursor only over session nodes, which are the same nodes that clicks and
        /// selection accept.
        /// </summary>
        private void treeViewMeasurementList_MouseMove(object sender, MouseEventArgs e)
        {
            TreeNode selectedNode = treeViewMeasurementList.GetNodeAt(e.X, e.Y);

            if (selectedNode != null && selectedNode.Level >= 1)
            {
                treeViewMeasurementList.Cursor = Cursors.Hand;
            }
            else
            {
                treeViewMeasurementList.Cursor = Cursors.Default;
            }

            return;
        }
        /// <summary>
        /// Cancels selection of level 0 date nodes, so only session nodes can become selected.
        /// </summary>
        private void treeViewMeasurementList_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.Level < 1)
            {
                e.Cancel = true;
            }

            return;
        }
        /// <summary>
        /// While an upload runs, puts the selection back on _selected_node, so the highlighted node
        /// matches the session being loaded.
        /// </summary>
        private void treeViewMeasurementList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (Application.UseWaitCursor)
            {
                treeViewMeasurementList.SelectedNode = _selected_node;
            }

            return;
        }

        /// <summary>
        /// Marshals the tree rebuild onto the tree's UI thread. The event argument is not used.
        /// </summary>
        private void log_OnDataUpdated(object obj)
        {
            GuiUtils.CallMethodThatUpdatesControlUI(this.treeViewMeasurementList, GUI_UpdateSessionList);
            return;
        }
        /// <summary>
        /// Sets the UI culture before reading the localized no-data text. Each session goes through
        /// TreeViewAddNode, which skips keys already present. The no-data box is visible only when
        /// the tree has no date nodes.
        /// </summary>
        private void GUI_UpdateSessionList()
        {
            Thread.CurrentThread.CurrentUICulture = currentCulture;
            foreach(LogSessionUploader session in _wavemon.log.sessions)
            {
                TreeViewAddNode(this.treeViewMeasurementList, session);
            }
            GuiUtils.SetText(this.richTextBoxNoData, Properties.Resources.No_measurement_available);
            GuiUtils.SetControlVisibility(this.richTextBoxNoData, this.treeViewMeasurementList.Nodes.Count == 0);
            return;
        }
        /// <summary>
        /// Ignores progress when no session has been selected.
        /// </summary>
        private void OnSessionLogProgress(object sender, ProgressChangedEventArgs e)
        {
            if (_selected_item == null)
            {
                return;
            }

            int result;
            // When the label's string parses as an integer, only a larger percentage replaces it,
            // so shown progress does not move backwards (for example, 40 is kept when 35 arrives).
            // Otherwise the percentage is written directly.
            if (int.TryParse(this.toolStripStatusLabelConnectionStatus.ToString(), out result))
            {
                if (result < e.ProgressPercentage)
                {
                    GuiUtils.SetToolStripText(this.toolStripStatusLabelConnectionStatus, e.ProgressPercentage.ToString());
                }
            }
            else
            {
                GuiUtils.SetToolStripText(this.toolStripStatusLabelConnectionStatus, e.ProgressPercentage.ToString());
            }

            // While the session is not fully uploaded, each progress event shows the panel and
            // redraws the chart with the records parsed so far. For sessions over 500 records, the
            // handler then blocks in wait(1000) before returning.
            if (_selected_item.is_uploaded == false)
            {
                GuiUtils.ShowControl(this.panelMeasurement);
                chartMeasurement.ResumeLayout();
                GuiUtils.CallMethodThatUpdatesControlUI(this.chartMeasurement, GUI_UpdateChartData);
                if (_selected_item.parsed_data.records.Count > 500)
                {
                    // Needed so it doesn't start to freeze the thread
                    wait(1000);
                }
            }

            return;
        }
        /// <summary>
        /// Detaches both upload handlers first, so events raised later by this uploader no longer
        /// reach the form.
        /// </summary>
        private void OnSessionLogUploadFinished(object sender, SerialDiskOpCompleteEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = currentCulture;

            DebugUtils.Trace(string.Format("OnSessionLogUploadFinished: {0}", Path.GetFileName(e.file_comparer.pc.path)));

            try
            {
                _selected_item.ProgressChanged -= OnSessionLogProgress;
                _selected_item.DiskOpComplete -= OnSessionLogUploadFinished;

                // An unknown sync state gets one blocking check, with 5000 passed as its limit.
                // Only a definite True result leads to the final chart redraw; False, or still
                // Unknown, leaves the panel as the progress handler left it.
                if (e.file_comparer.are_synchronized == DataUtils.TriStateBool.Unknown)
                {
                    // Do a blocking check
                    e.file_comparer.SyncCheckBlocking(5000); // Sync check should be fast
                }

                if (e.file_comparer.are_synchronized == DataUtils.TriStateBool.True)
                {
                    GuiUtils.ShowControl(panelMeasurement);
                    wait(200);
                    chartMeasurement.ResumeLayout();
                    GuiUtils.SetToolStripText(this.toolStripStatusLabelConnectionStatus, Resources.Download_finished);
                    // Clears the chart and sets it up again before binding, so the final full data
                    // replaces any partial series.
                    GuiUtils.CallMethodThatUpdatesControlUI(this.chartMeasurement, GUI_ChartClearAndUpdate);
                }
            }
            catch (Exception err)
            {
                ExceptionUtils.ReportProblem(err);
            }

            // Runs after the try/catch, so the busy flag is cleared even when the sync check or
            // the redraw throws, and tree clicks work again.
            Application.UseWaitCursor = false;

            return;
        }

        /// <summary>
        /// Forces a full redraw: clearing sets _chartToBeInitialized, so GUI_UpdateChartData
        /// repeats the chart setup before binding.
        /// </summary>
        private void GUI_ChartClearAndUpdate()
        {
            GUI_ClearAllChartInfo();
            GUI_UpdateChartData();
            return;
        }
        /// <summary>
        /// TryEnter with a 1 ms timeout means a call that finds another update holding the chart is
        /// dropped, not queued. A later progress or completion event redraws instead.
        /// </summary>
        private void GUI_UpdateChartData()
        {
            bool lockWasTaken = false;
            try
            {
                if (Monitor.TryEnter(this.chartMeasurement, 1))
                {
                    lockWasTaken = true;
                    Application.DoEvents();

                    // Setup runs only after a clear has requested it, not on every partial-data
                    // refresh.
                    if (_chartToBeInitialized)
                    {
                        GUI_chartInitCommun();
                    }

                    // Binding happens only while the parsed data's graphic lock is held, and the
                    // lock is released right after DataBind. If the lock is unavailable, this
                    // refresh skips binding but still updates the limit label.
                    if (_selected_item.parsed_data.GraphicDataLock())
                    {
                        chartMeasurement.DataBind();
                        _selected_item.parsed_data.GraphicDataRelease();
                    }

                    // Lists each limit name once, in first-seen order. For example, header limits
                    // [A, B, A] produce the names of A and B, one per line.
                    List<ProbeSpecs.Limit.Id> l_ids = new List<ProbeSpecs.Limit.Id>();
                    List<string> l_info = new List<string>();
                    foreach(ProbeSpecs.Limit.Id limit_id in _selected_item.parsed_data.header.limits)
                    {
                        if (!l_ids.Contains(limit_id))
                        {
                            l_ids.Add(limit_id);
                            l_info.Add(ProbeSpecs.Limit.getName(limit_id));
                        }
                    }
                    labelMeasurementLimit.Text = StringUtils.StringifyList<string>(l_info, Environment.NewLine);
                }
            }
            catch (Exception err)
            {
                ExceptionUtils.ReportProblem(err);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(this.chartMeasurement);
                }
            }

            return;
        }
        
        /// <summary>
        /// Resets the view on both axes. The button hides itself only when neither axis still
        /// reports a zoom, and focus goes back to the tree.
        /// </summary>
        private void buttonResetZoom_Click(object sender, EventArgs e)
        {
            this.chartMeasurement.ChartAreas[0].AxisX.ScaleView.ZoomReset();
            this.chartMeasurement.ChartAreas[0].AxisY.ScaleView.ZoomReset();
            if (!this.chartMeasurement.ChartAreas[0].AxisX.ScaleView.IsZoomed && !this.chartMeasurement.ChartAreas[0].AxisY.ScaleView.IsZoomed)
            {
                ((Button)sender).Visible = false;
            }
            treeViewMeasurementList.Focus();
        }
        /// <summary>
        /// After a mouse release, which can end a selection zoom, the reset button is shown when
        /// either axis is zoomed.
        /// </summary>
        private void chartMeasurement_MouseUp(object sender, MouseEventArgs e)
        {
            buttonResetZoom.Visible = this.chartMeasurement.ChartAreas[0].AxisX.ScaleView.IsZoomed || this.chartMeasurement.ChartAreas[0].AxisY.ScaleView.IsZoomed;
            return;
        }
        /// <summary>
        /// MouseMove can fire without the pointer moving, so an unchanged position returns before
        /// the tooltip is cleared, avoiding flicker.
        /// </summary>
        private void chartMeasurement_MouseMove(object sender, MouseEventArgs e)
        {
            Point mousePoint = new Point(e.X, e.Y);

            // Only update when mouse movement after the last
            if (_chartMousePosition.HasValue && (mousePoint == _chartMousePosition.Value))
            {
                return;
            }

            _chartTooltip.RemoveAll();
            _chartMousePosition = mousePoint;

            // The hit test is limited to data points. A tooltip appears only when the pointer is
            // within 3 pixels of the point's drawn position on both axes. For example, a point
            // drawn at (100,50) with the mouse at (102,48) shows its tooltip at (107,33).
            HitTestResult[] result = this.chartMeasurement.HitTest(mousePoint.X, mousePoint.Y, false, new ChartElementType[]
            {
                ChartElementType.DataPoint
            });

            foreach (HitTestResult r in result)
            {
                if (r.ChartElementType == ChartElementType.DataPoint)
                {
                    DataPoint dp = r.Object as DataPoint;

                    if (dp != null)
                    {
                        var pxl_pos_X = r.ChartArea.AxisX.ValueToPixelPosition(dp.XValue);
                        var pxl_pos_Y = r.ChartArea.AxisY.ValueToPixelPosition(dp.YValues[0]);

                        if (Math.Abs(mousePoint.X - pxl_pos_X) < 3.0 && Math.Abs(mousePoint.Y - pxl_pos_Y) < 3.0)
                        {
                            // X values are OLE Automation dates, so FromOADate turns them back
                            // into a date and time. These are shown with the same date and time
                            // formats as the tree.
                            String tooltip_text = Properties.Resources.Date_colon + " " + DateTime.FromOADate(dp.XValue).ToString(_dateFormat + " " + _timeFormat, new CultureInfo("en-US")) + Environment.NewLine +
                                Properties.Resources.Value_colon + " " + dp.YValues[0].ToString();
                            _chartTooltip.Show(tooltip_text, chartMeasurement, mousePoint.X + 5, mousePoint.Y - 15);
                        }
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Deletes the file on the device first; the session list and tree change only when that
        /// blocking delete succeeds.
        /// </summary>
        private void toolStripLabelEraseMeasurement_Click(object sender, EventArgs e)
        {
            DialogResult res = MessageBox.Show(this, Properties.Resources.Are_you_sure_interrogation, Properties.Resources.Delete_this_measurement, MessageBoxButtons.OKCancel);
            if (res == DialogResult.OK)
            {
                if ( _wavemon.disk.DeleteFileBlocking(_selected_item.file_remote_path) )
                {
                    TreeNode parent_node = this.treeViewMeasurementList.SelectedNode.Parent;
                    _wavemon.log.sessions.Remove(_selected_item);
                    // When this was the last session under its date, the date node is removed too,
                    // so no empty date group remains.
                    if (parent_node.Nodes.Count > 1)
                    {
                        this.treeViewMeasurementList.SelectedNode.Remove();
                    }
                    else
                    {
                        this.treeViewMeasurementList.SelectedNode.Remove();
                        this.treeViewMeasurementList.Nodes.Remove(parent_node);
                    }

                    // Clears the selection and hides the panel, because the chart still shows the
                    // deleted session.
                    this.treeViewMeasurementList.SelectedNode = null;
                    GuiUtils.HideControl(panelMeasurement);
                }
            }
            return;
        }
        private void treeViewMeasurementList_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            e.Node.ExpandAll();
            return;
        }
        /// <summary>
        /// The hand cursor is set on the strip only when no upload is running, so it does not
        /// replace the wait cursor.
        /// </summary>
        private void toolStrip_MouseEnter(object sender, EventArgs e)
        {
            if (!Application.UseWaitCursor)
            {
                ((ToolStripLabel)sender).GetCurrentParent().Cursor = Cursors.Hand;
            }
            return;
        }
        private void toolStrip_MouseLeave(object sender, EventArgs e)
        {
            if (!Application.UseWaitCursor)
            {
                ((ToolStripLabel)sender).GetCurrentParent().Cursor = Cursors.Default;
            }
            return;
        }
        /// <summary>
        /// Each settings group compares the control's current value with the snapshot in its Tag
        /// (set by GUI_UpdateTextBoxWithTag when loaded) or with its pending flag, and writes only
        /// changed groups. need_to_save records that some group was attempted; any failed write
        /// clears everything_was_saved. Probe 1 is written only when its type is defined.
        /// </summary>
        private void buttonParametersSave_Click(object sender, EventArgs e)
        {
            this.buttonParametersSave.Cursor = Cursors.WaitCursor;
            Probe probe;
            bool need_to_save = false;
            bool everything_was_saved = true;

            // To not to change the thresholds and the Alarm references before they are written
            _wavemon.measurement_devices.OnProbesInfoUpdated -= new Action(measurement_devices_OnProbesInfoUpdated);
            this.buttonParametersSave.Text = Properties.Resources.Saving_parameters;
            // Each step appends a dot to the button text and calls DoEvents, so the UI repaints
            // between the blocking device writes.
            Application.DoEvents();

            // A non-integer averaging text skips the writes but still marks the save as attempted.
            if (this.textBoxParametersAverage.Tag != null && this.textBoxParametersAverage.Tag.ToString() != this.textBoxParametersAverage.Text)
            {
                need_to_save = true;
                int avgTime;
                if (int.TryParse(this.textBoxParametersAverage.Text, out avgTime))
                {
                    if (_wavemon.measurement_devices.GetProbe(0, out probe))
                    {
                        if ( (probe.conf_avg.SetBlocking(ProbeSpecs.Probes.AvgType.INTERVAL, avgTime)) == false ) everything_was_saved = false;
                        this.buttonParametersSave.Text += ".";
                        Application.DoEvents();
                    }
                    if (_wavemon.measurement_devices.GetProbe(1, out probe))
                    {
                        if (probe.definition.p_type != ProbeSpecs.Probes.ProbeType.NOT_DEFINED)
                        {
                            if ( (probe.conf_avg.SetBlocking(ProbeSpecs.Probes.AvgType.INTERVAL, avgTime)) == false ) everything_was_saved = false;
                            this.buttonParametersSave.Text += ".";
                            Application.DoEvents();
                        }
                    }
                }
            }
            if ( (this.textBoxParametersLogInterval.Tag != null && this.textBoxParametersLogInterval.Tag.ToString() != this.textBoxParametersLogInterval.Text) ||
                 (this.textBoxParametersThresholdIntervallFast.Tag != null && this.textBoxParametersThresholdIntervallFast.Tag.ToString() != this.textBoxParametersThresholdIntervallFast.Text) ||
                 (this.textBoxParametersLogInterval2.Tag != null && this.textBoxParametersLogInterval2.Tag.ToString() != this.textBoxParametersLogInterval2.Text) )
            {
                need_to_save = true;
                // Entry 0 gets threshold 0 with the base interval, and entry 1 gets the fast
                // threshold with the second interval. Later entries are left as they are, and the
                // whole log configuration is written by one SetBlocking.
                List<LogInterval> log_intervals = _wavemon.log.conf.Log_intervals;
                for (int i = 0; i < log_intervals.Count; i++)
                {
                    LogInterval new_log_interval = log_intervals[i];
                    if (i == 0)
                    {
                        new_log_interval.Threshold = 0;
                        new_log_interval.Secs = this.textBoxParametersLogInterval.value;
                    }
                    else if (i == 1)
                    {
                        new_log_interval.Threshold = Convert.ToSingle(this.textBoxParametersThresholdIntervallFast.value);
                        new_log_interval.Secs = this.textBoxParametersLogInterval2.value;
                    }
                }
                if (_wavemon.log.conf.SetBlocking() == false) everything_was_saved = false;
                this.buttonParametersSave.Text += ".";
            }
            // Both thresholds must parse as floats. The same two-value list [alarm 0, alarm 1] is
            // sent to each probe.
            if (this.textBoxParametersThreshold0.Tag != null && this.textBoxParametersThreshold0.Tag.ToString() != this.textBoxParametersThreshold0.Text ||
                this.textBoxParametersThreshold1.Tag != null && this.textBoxParametersThreshold1.Tag.ToString() != this.textBoxParametersThreshold1.Text)
            {
                need_to_save = true;
                float th_alarm0, th_alarm1;
                List<float> thresholdsFloatList = new List<float>();
                if ( (float.TryParse(this.textBoxParametersThreshold0.Text, out th_alarm0)) &&
                     (float.TryParse(this.textBoxParametersThreshold1.Text, out th_alarm1)) )
                {
                    thresholdsFloatList.Add(th_alarm0);
                    thresholdsFloatList.Add(th_alarm1);
                    if (_wavemon.measurement_devices.GetProbe(0, out probe))
                    {
                        if ( (probe.conf_alarms.SetBlocking(thresholdsFloatList)) == false ) everything_was_saved = false;
                        this.buttonParametersSave.Text += ".";
                        Application.DoEvents();
                    }
                    if (_wavemon.measurement_devices.GetProbe(1, out probe))
                    {
                        if (probe.definition.p_type != ProbeSpecs.Probes.ProbeType.NOT_DEFINED)
                        {
                            if ( (probe.conf_alarms.SetBlocking(thresholdsFloatList)) == false ) everything_was_saved = false;
                            this.buttonParametersSave.Text += ".";
                            Application.DoEvents();
                        }
                    }
                }
            }
            // Both alarms add one reference code, alarm 0 first. For example, alarm 0 Instant and
            // alarm 1 average give ["I","A"]. The pending flag is cleared whether or not the
            // writes succeed.
            List<string> current_references_list = new List<string>(2);
            if (_AlarmsThresholdInstantAvgHasToBeSaved && GetCurrentAlarmReferences(0, current_references_list) && GetCurrentAlarmReferences(1, current_references_list))
            {
                need_to_save = true;
                if(_wavemon.measurement_devices.GetProbe(0, out probe))
                {
                    if ( (probe.conf_references.SetBlocking(current_references_list)) == false ) everything_was_saved = false;
                }
                if(_wavemon.measurement_devices.GetProbe(1, out probe))
                {
                    if (probe.definition.p_type != ProbeSpecs.Probes.ProbeType.NOT_DEFINED)
                    {
                        if ( (probe.conf_references.SetBlocking(current_references_list)) == false ) everything_was_saved = false;
                    }
                }
                this.buttonParametersSave.Text += ".";
                Application.DoEvents();
                _AlarmsThresholdInstantAvgHasToBeSaved = false;
            }
            // Re-attaches the probe info handler and calls it once, so the controls refresh from
            // the probe data after the writes.
            _wavemon.measurement_devices.OnProbesInfoUpdated += new Action(measurement_devices_OnProbesInfoUpdated);
            measurement_devices_OnProbesInfoUpdated();

            List<string> current_signals_list = new List<string>(2);
            // The signals update handler is detached while writing. Its pending flag is cleared
            // only on success, so a failed write is tried again on the next save. For example,
            // buzzer only on alarm 0 and nothing on alarm 1 gives ["B","X"].
            _wavemon.settings.signals.OnDataUpdated -= signals_OnDataUpdated;
            if (_AlarmsThresholdVibrationSoundHasToBeSaved && GetCurrentAlarmSignals(0, current_signals_list) && GetCurrentAlarmSignals(1, current_signals_list))
            {
                need_to_save = true;
                if (_wavemon.settings.signals.SetBlocking(current_signals_list))
                {
                    _AlarmsThresholdVibrationSoundHasToBeSaved = false;
                }
                else
                {
                    everything_was_saved = false;
                }
                this.buttonParametersSave.Text += ".";
                Application.DoEvents();
            }
            _wavemon.settings.signals.OnDataUpdated += signals_OnDataUpdated;

            bool avgLED_isOn;
            // The checkbox's Tag holds the loaded bool, and a write happens only when the checked
            // state differs from it.
            if (this.checkBoxshowAvgLED.Tag != null && (bool)this.checkBoxshowAvgLED.Tag != this.checkBoxshowAvgLED.Checked)
            {
                if (GetCurrentAvgOnLeds(out avgLED_isOn))
                {
                    need_to_save = true;
                    if ( (_wavemon.settings.avg_on_leds.SetBlocking(avgLED_isOn)) == false ) everything_was_saved = false;
                    this.buttonParametersSave.Text += ".";
                    Application.DoEvents();
                }
            }
            if (_SnoozeHasToBeSaved)
            {
                need_to_save = true;
                if ( (_wavemon.settings.snooze.SetBlocking(this.checkBoxSnoozeAlarm.Checked)) == false) everything_was_saved = false;
                this.buttonParametersSave.Text += ".";
                Application.DoEvents();
                _SnoozeHasToBeSaved = false;
            }

            // Double tap is written when the device state is Unknown or differs from the checkbox.
            // The non-blocking call's result still counts toward everything_was_saved.
            bool doubleTapIsOn = _wavemon.settings.double_tap.is_on == DataUtils.TriStateBool.True;
            bool doubleTapIsOff = _wavemon.settings.double_tap.is_on == DataUtils.TriStateBool.False;
            if ( (_wavemon.settings.double_tap.is_on == DataUtils.TriStateBool.Unknown ) ||
                 (doubleTapIsOn == true && this.checkBoxDoubleTap.Checked == false) ||
                 (doubleTapIsOff == true && this.checkBoxDoubleTap.Checked == true) )
            {
                need_to_save = true;
                if ( (_wavemon.settings.double_tap.SetNonBlocking(this.checkBoxDoubleTap.Checked)) == false ) everything_was_saved = false;
            }
            // The GPS write is non-blocking and its result is not checked. The pending flag is
            // cleared right away.
            if (_GPSHasToBeSaved)
            {
                need_to_save = true;
                _wavemon.settings.gps_on.SetNonBlocking(this.checkBoxGPSOn.Checked);
                this.buttonParametersSave.Text += ".";
                Application.DoEvents();
                _GPSHasToBeSaved = false;
            }

            this.buttonParametersSave.Cursor = Cursors.Default;
            Application.UseWaitCursor = false;
            this.buttonParametersSave.Text = Resources.Save_Changes;
            Application.DoEvents();

            // No message appears when nothing was attempted. Otherwise, one failed write makes the
            // whole save report as not saved.
            if (need_to_save && everything_was_saved)
            {
                MessageBox.Show(Properties.Resources.Parameters_saved);
            }
            else
            {
                if (need_to_save)
                MessageBox.Show(Properties.Resources.Parameters_not_saved);
            }
            return;
        }
        /// <summary>
        /// Mirrors the avg-LED checkbox into enabled and returns true for both states, so the
        /// caller's check passes whenever it is called.
        /// </summary>
        private bool GetCurrentAvgOnLeds(out bool enabled)
        {
            bool info_ok = false;
            enabled = false;
            if (this.checkBoxshowAvgLED.Checked)
            {
                enabled = true;
                info_ok = true;

            }
            else
            {
                enabled = false;
                info_ok = true;
            }
            return info_ok;
        }
        /// <summary>
        /// Builds one code per alarm: "B" for buzzer, then "V" for vibration, or "X" when neither
        /// is checked (both checked gives "BV"). For an alarm index other than 0 or 1, nothing is
        /// added and false is returned, so the signals write is skipped.
        /// </summary>
        private bool GetCurrentAlarmSignals(int alarm, List<string> current_signals_list)
        {
            bool info_ok = false;
            CheckBox buzzer_ckBox = null;
            CheckBox vibration_ckBox = null;
            String signal_res = "";
            if (alarm == 0)
            {
                buzzer_ckBox = this.checkBoxAlarm0Buzzer;
                vibration_ckBox = this.checkBoxAlarm0Vibration;
            }
            else if (alarm == 1)
            {
                buzzer_ckBox = this.checkBoxAlarm1Buzzer;
                vibration_ckBox = this.checkBoxAlarm1Vibration;
            }
            if (buzzer_ckBox != null && vibration_ckBox != null)
            {
                if (buzzer_ckBox.Checked)
                {
                    signal_res += "B";
                }
                if (vibration_ckBox.Checked)
                {
                    signal_res += "V";
                }
                if (string.IsNullOrEmpty(signal_res))
                {
                    signal_res += "X";
                }
                current_signals_list.Add(signal_res);
                info_ok = true;
            }
            return info_ok;
        }

        /// <summary>
        /// Adds "I" when the alarm's Instant radio button is checked, otherwise "A". For an alarm
        /// index other than 0 or 1, an empty string is added, and true is still returned.
        /// </summary>
        bool GetCurrentAlarmReferences(int alarm, List<string> current_references_list)
        {
            string reference_String = "";
            if (alarm == 0)
            {
                if (this.radioButtonAlarm0Instant.Checked)
                {
                    reference_String += "I";
                }
                else
                {
                    reference_String += "A";
                }
            }
            else if (alarm == 1)
            {
                if (this.radioButtonAlarm1Instant.Checked)
                {
                    reference_String += "I";
                }
                else
                {
                    reference_String += "A";
                }
            }
            current_references_list.Add(reference_String);

            return true;
        }
        /// <summary>
        /// After setting the text, stores the box's resulting Text as its Tag. That Tag is the
        /// baseline buttonParametersSave_Click compares against to find edits.
        /// </summary>
        private void GUI_UpdateTextBoxWithTag(TextBox textbox, String value)
        {
            GuiUtils.SetText(textbox, value);
            textbox.Tag = textbox.Text;
            return;
        }
        
        /// <summary>
        /// Clears the date box and sets the device clock to the PC's local time.
        /// </summary>
        private void linkLabelSyncDateWithPC_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GuiUtils.SetText(textBoxParametersDate, String.Empty);
            _wavemon.time.RtcDateTimeSet(DateTime.Now);
            return;
        }

        /// <summary>
        /// "24h" selects "HH:mm:ss"; any other text selects "hh:mm:ss tt". For example, 14:05:09
        /// shows as "02:05:09 PM" with the en-US culture used for times. Time nodes are keyed by
        /// this string, so the tree is rebuilt.
        /// </summary>
        private void comboBoxParametersTimeFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxParametersTimeFormat.Text == "24h")
            {
                _timeFormat = "HH:mm:ss";
            }
            else
            {
                _timeFormat = "hh:mm:ss tt";
            }
            Properties.Settings.Default.timeFormat = _timeFormat;
            Properties.Settings.Default.Save();

            // Update list
            if (treeViewMeasurementList.Nodes.Count > 0)
            {
                treeViewMeasurementList.Nodes.Clear();
                GUI_UpdateSessionList();
            }
            return;
        }
        /// <summary>
        /// Calls saveSettings only when the selected culture differs from the stored one, so
        /// reselecting the current language does nothing.
        /// </summary>
        private void comboBoxParametersLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.languageCulture != ((LanguageSelection)comboBoxParametersLanguage.SelectedItem).CultureID)
            {
                saveSettings();
            }
            return;
        }
    }
}

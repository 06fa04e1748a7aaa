/*
 * Drives the reader's main window against a broadband device fixture. Form handlers are called by
 * name through ui.Run, controls are fetched with ui.Get, and ui.WaitUI polls until a condition
 * holds. The fixture and its window are shared by the whole class, and the constructor calls
 * ui.Reset before every test. Tests that remove logs call Restore to put the four sample sessions
 * back, and tests that change stored choices set them back afterwards. Confirmation replies are
 * preset through ui.answer, and shown messages are checked with ui.TakeMessages.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Firmware;
using Wavemon;
using Xunit;

/// <summary>
/// The jobs of the Reader's window (PLAN §4, 1-19), driven through the form's own handlers and
/// controls, with the broadband stand-in behind it.
/// </summary>
[Collection(DeviceStandIn.COLLECTION)]
public class ReaderFormTests : IClassFixture<ReaderBroadband>
{
    /// <summary>
    /// One fixture serves the whole class, so a test sees whatever device state earlier tests left
    /// behind.
    /// </summary>
    private readonly ReaderBroadband _dev;
    /// <summary>
    /// Shortcut to the fixture's window driver.
    /// </summary>
    private ReaderWindow ui { get { return _dev.ui; } }

    public ReaderFormTests(ReaderBroadband dev)
    {
        _dev = dev;
        // xUnit builds a new instance for each test, so this reset runs before every one.
        ui.Reset();
    }

    /// <summary>Puts the sample logs back on the device after a test that removed some, and lists them again.</summary>
    private void Restore()
    {
        _dev.RestoreDisk();
        // Clearing the tree first means the wait below sees the rebuilt list, not the old nodes.
        ui.UI(() => { ui.Get<TreeView>("treeViewMeasurementList").Nodes.Clear(); return 0; });
        // Four is the number of sample sessions.
        _dev.ListSessions(4);
        Assert.True(ui.WaitUI(() => ui.Sessions().Length == 4), "sessions not listed again");
    }

    private void ShowParameters()
    {
        // The panel appears only after the handler has run, so the test waits for it instead of
        // checking at once.
        ui.Run("toolStripLabelParameters_Click", ui.Get<ToolStripLabel>("toolStripLabelParameters"));
        Assert.True(ui.WaitUI(() => ui.Get<Panel>("panelParameters").Visible));
    }

    [Fact]
    public void ConnectsShowsThePortAndReconnectsAfterARestart()
    {
        // Read again on every call, because the label changes as the link drops and comes back.
        Func<string> status = () => ui.UI(() => ui.Get<ToolStripStatusLabel>("toolStripStatusLabelConnectionStatus").Text);
        // Starts only once the device is connected.
        Assert.True(ui.WaitUI(() => !ui.Get<Panel>("panelOffline").Visible));
        // The stand-in drops its link for a moment when reset, as a rebooting device does.
        _dev.wavemon.settings.Reset();
        Assert.True(ui.WaitUI(() => ui.Get<Panel>("panelOffline").Visible), "offline panel not shown");
        // Reconnecting is given 30 s.
        Assert.True(ui.WaitUI(() => !ui.Get<Panel>("panelOffline").Visible, 30000), "not reconnected");
        // Once back online, the status names the port the device is on.
        Assert.True(ui.WaitUI(() => status() == "Wavemon @ " + _dev.wavemon.comms.serial_port.PortName), status());
        // The wait cursor is the window's busy mark: a session click is ignored while it shows.
        Assert.True(ui.WaitUI(() => !Application.UseWaitCursor), "still busy after reconnecting");
    }

    [Fact]
    public void ListsSessionsByDateThenTime()
    {
        // Each date node becomes "date:times", with its session nodes' texts joined by commas.
        var dates = ui.UI(() => ui.Get<TreeView>("treeViewMeasurementList").Nodes.Cast<TreeNode>().Select(n => n.Text + ":" + string.Join(",", n.Nodes.Cast<TreeNode>().Select(c => c.Text))).ToArray());
        // Dates run newest first, and sessions within one date do too, so 15:45:00 comes before
        // 10:20:30.
        Assert.Equal(new[] { "02/06/2024:14:15:00", "15/05/2024:09:30:00", "14/05/2024:15:45:00,10:20:30" }, dates);
        // Each session node carries its LogSessionUploader in Tag.
        Assert.IsType<LogSessionUploader>(ui.Sessions()[0].Tag);
    }

    [Fact]
    public void DownloadsEachLogVersionAndChartsIt()
    {
        var chart = ui.Get<Chart>("chartMeasurement");
        // Every session must open with the same four series, each with points.
        foreach (TreeNode node in ui.Sessions())
        {
            ui.Open(node);
            Assert.Equal(new[] { "E", "E_avg", "H", "H_avg" }, ui.UI(() => chart.Series.Select(s => s.Name).ToArray()));
            Assert.True(ui.UI(() => chart.Series.All(s => s.Points.Count > 0)), "a series has no point: " + node.Text);
            Assert.True(ui.UI(() => ui.Get<Panel>("panelMeasurement").Visible));
        }
        // The limits the session was logged with are named under the chart.
        ui.Open(ui.Sessions()[0]);
        Assert.Contains("FCC", ui.UI(() => ui.Get<Label>("labelMeasurementLimit").Text));
    }

    [Fact]
    public void ChartSeriesBoxesLogScaleZoomAndTooltip()
    {
        ui.Open(ui.Sessions()[0]);
        var chart = ui.Get<Chart>("chartMeasurement");
        // Setting Checked runs the box's handler, which turns the H series off or on.
        ui.UI(() => ui.Get<CheckBox>("checkBoxChartSeriesHField").Checked = false);
        Assert.False(ui.UI(() => chart.Series["H"].Enabled));
        ui.UI(() => ui.Get<CheckBox>("checkBoxChartSeriesHField").Checked = true);
        Assert.True(ui.UI(() => chart.Series["H"].Enabled));

        // The log-scale box switches the Y axis between logarithmic and linear.
        ui.UI(() => ui.Get<CheckBox>("checkBoxChartLogaritmic").Checked = true);
        Assert.True(ui.UI(() => chart.ChartAreas[0].AxisY.IsLogarithmic));
        ui.UI(() => ui.Get<CheckBox>("checkBoxChartLogaritmic").Checked = false);
        Assert.False(ui.UI(() => chart.ChartAreas[0].AxisY.IsLogarithmic));

        // A drag-select zoom leaves the axis zoomed; the mouse-up shows "Reset zoom", which undoes it.
        var button = ui.Get<Button>("buttonResetZoom");
        ui.UI(() => { var a = chart.ChartAreas[0].AxisX; chart.Series[0].Points.Count.ToString(); a.ScaleView.Zoom(chart.Series[0].Points[0].XValue, chart.Series[0].Points[2].XValue); return 0; });
        // The handler is called directly with a left-button release, as at the end of a drag.
        ui.Run("chartMeasurement_MouseUp", chart, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        Assert.True(ui.UI(() => button.Visible));
        // Reset zoom clears the zoom and hides the button again.
        ui.Run("buttonResetZoom_Click", button);
        Assert.False(ui.UI(() => button.Visible || chart.ChartAreas[0].AxisX.ScaleView.IsZoomed));

        // Moving onto a point shows its date and value.
        ui.UI(() => { chart.Refresh(); return 0; });
        // Finds the pixel position of the second point of series E from its X and Y values.
        Point at = ui.UI(() =>
        {
            DataPoint p = chart.Series["E"].Points[1];
            return new Point((int)chart.ChartAreas[0].AxisX.ValueToPixelPosition(p.XValue), (int)chart.ChartAreas[0].AxisY.ValueToPixelPosition(p.YValues[0]));
        });
        // A move to that position brings up the tooltip.
        ui.Run("chartMeasurement_MouseMove", chart, new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 0));
        string tip = ui.UI(() =>
        {
            ToolTip t = ui.Get<ToolTip>("_chartTooltip");
            // The shown text is read by reflection from the ToolTip's non-public tooltip_window
            // field.
            var window = (Control)typeof(ToolTip).GetField("tooltip_window", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(t);
            return window.Text;
        });
        Assert.Contains("02/06/2024 14:16:00", tip);
    }

    [Fact]
    public void DownloadsAllSessions()
    {
        // The sessions that no earlier test opened come down from the device now.
        var sessions = _dev.wavemon.log.sessions.ToList();
        // Local copies of sessions not marked as uploaded are deleted, so they must all come down
        // again.
        foreach (var s in sessions) if (!s.is_uploaded && File.Exists(s.file_local_path)) File.Delete(s.file_local_path);
        ui.Run("toolStripLabelDownloadAllMeasurements_Click", ui.Get<ToolStripLabel>("toolStripLabelDownloadAllMeasurements"));
        // The PC copies are compared with the device's files: a copy's watcher can drop is_uploaded back to unknown.
        Func<LogSessionUploader, string> device_copy = s => Path.Combine(_dev.disk, s.file_remote_path.Substring(3).Replace('\\', Path.DirectorySeparatorChar));
        // Waits up to 30 s for every copy to exist and to match its device file byte for byte.
        Assert.True(DeviceStandIn.WaitFor(() => sessions.All(s => File.Exists(s.file_local_path) && File.ReadAllBytes(s.file_local_path).SequenceEqual(File.ReadAllBytes(device_copy(s)))), 30000), "not all downloaded");
    }

    [Fact]
    public void ExportsTheSelectedSessionAsCsv()
    {
        ui.Open(ui.Sessions()[0]);
        string csv = Path.Combine(_dev.folder, "export.csv");
        // The export writes to save_path, which is set here.
        ui.save_path = csv;
        ui.Run("toolStripLabelExportCSV_Click", ui.Get<ToolStripLabel>("toolStripLabelExportCSV"));
        Assert.True(File.Exists(csv), "no CSV written");
        string[] lines = File.ReadAllLines(csv);
        Assert.True(lines.Length > 6, "CSV too short");
        // Each data row starts with the date and time, followed by a semicolon.
        Assert.Contains(lines, l => l.StartsWith("02/06/2024 14:15:00;"));
        // No message was shown, so the export raised no error.
        Assert.Empty(ui.TakeMessages());
    }

    [Fact]
    public void CopiesTheChartImageToTheClipboard()
    {
        ui.Open(ui.Sessions()[0]);
        // Clearing the clipboard first means ContainsImage proves that the copy happened.
        ui.UI(() => { Clipboard.Clear(); return 0; });
        ui.Run("toolStripLabelCopytoClipBoard_Click", ui.Get<ToolStripLabel>("toolStripLabelCopytoClipBoard"));
        Assert.True(ui.UI(() => Clipboard.ContainsImage()));
        // The label's tooltip reports success.
        Assert.Equal("Done", ui.UI(() => ui.Get<ToolStripLabel>("toolStripLabelCopytoClipBoard").ToolTipText));
    }

    [Fact]
    public void DeletesTheSelectedSession()
    {
        // 15:45:00 shares its date with 10:20:30; a date-format change rebuilds the tree from the device's list.
        Func<string[]> times = () => ui.Sessions().Select(n => n.Text).ToArray();
        // Index 2 is the 15:45:00 session, the third in tree order.
        ui.Open(ui.Sessions()[2]);
        // Preset reply that confirms the "Are you sure" prompt.
        ui.answer = DialogResult.OK;
        ui.Run("toolStripLabelEraseMeasurement_Click", ui.Get<ToolStripLabel>("toolStripLabelEraseMeasurement"));
        // The log file is gone from the device's disk folder.
        Assert.False(File.Exists(Path.Combine(_dev.disk, "LOG", "2024", "05", "14", "154500.LOG")));
        Assert.Contains(ui.TakeMessages(), m => m.Contains("Are you sure"));
        // The other three sessions remain, in the same order.
        Assert.Equal(new[] { "14:15:00", "09:30:00", "10:20:30" }, times());
        Select("comboBoxParametersDateFormat", "yyyy/MM/dd");
        Select("comboBoxParametersDateFormat", "dd/MM/yyyy");
        // The deleted session must not come back after the rebuild.
        Assert.Equal(new[] { "14:15:00", "09:30:00", "10:20:30" }, times());
        // Puts the deleted log back for later tests.
        Restore();
    }

    [Fact]
    public void ErasesAllMeasurements()
    {
        ShowParameters();
        ui.answer = DialogResult.OK;
        ui.Run("buttonParametersEraseAllMeasurement_Click_1", ui.Get<Button>("buttonParametersEraseAllMeasurement"));
        Assert.Contains(ui.TakeMessages(), m => m.Contains("Measurements erased"));
        // No .LOG file is left anywhere under LOG.
        Assert.Empty(Directory.GetFiles(Path.Combine(_dev.disk, "LOG"), "*.LOG", SearchOption.AllDirectories));
        Assert.Empty(_dev.ListSessions(0));
        // An empty list shows its notice in place of the tree.
        Assert.True(ui.WaitUI(() => ui.Get<RichTextBox>("richTextBoxNoData").Text == "No measurement available"), "no empty-list notice");
        Restore();
    }

    [Fact]
    public void SavesDeviceSettingsAfterTheirChecks()
    {
        ShowParameters();
        var log = ui.Get<GuiControls.IntTextBox>("textBoxParametersLogInterval");
        var tap = ui.Get<CheckBox>("checkBoxDoubleTap");
        // A log interval under the minimum is put back to it, with a message.
        ui.UI(() => log.Text = "5");
        // The check lives in the Validated handler, so that handler is called directly after the
        // text is set.
        ui.Run("textBoxParametersLogInterval_Validated", log);
        // 5 is raised to the 10 s minimum.
        Assert.Equal("10", ui.UI(() => log.Text));
        Assert.Contains(ui.TakeMessages(), m => m.Contains("Minimum log interval is 10 seconds"));

        // Flipping the box means the save sends a changed value, whatever state the box started
        // in.
        ui.UI(() => { log.Text = "120"; tap.Checked = !tap.Checked; return 0; });
        bool tap_on = ui.UI(() => tap.Checked);
        ui.Run("buttonParametersSave_Click", ui.Get<Button>("buttonParametersSave"));
        Assert.Contains(ui.TakeMessages(), m => m.Contains("Parameters saved"));
        // The interval is read back from the device's configuration only after GetBlocking
        // succeeds.
        Assert.True(_dev.wavemon.log.conf.GetBlocking());
        Assert.Equal(120, _dev.wavemon.log.conf.Log_intervals[0].Secs);
        // The double-tap state is polled for up to 5 s until it matches the box.
        Assert.True(DeviceStandIn.WaitFor(() => _dev.wavemon.settings.double_tap.GetBlocking() && _dev.wavemon.settings.double_tap.is_on == (tap_on ? Utils.DataUtils.TriStateBool.True : Utils.DataUtils.TriStateBool.False), 5000));
    }

    [Fact]
    public void ParametersPageShowsAndCopiesDeviceInformation()
    {
        ShowParameters();
        string info = ui.UI(() => ui.Get<RichTextBox>("richTextBoxWaveMonInformation").Text);
        // The device's serial appears in the information text.
        Assert.Contains("23WMB00042", info);
        Assert.Contains(_dev.wavemon.sys_info.fw_version.ToString(), info);
        ui.Run("buttonParameterCopyClipboard_Click", ui.Get<Button>("buttonParameterCopyClipboard"));
        Assert.Contains("23WMB00042", ui.UI(() => Clipboard.GetText()));
        // The software version label shows the application's product version.
        Assert.Equal(Application.ProductVersion, ui.UI(() => ui.Get<Label>("labelSoftwareVersion").Text));
        ui.Run("toolStripLabelBack_Click", ui.Get<ToolStripLabel>("toolStripLabelBack"));
        // Back hides the parameters panel.
        Assert.False(ui.UI(() => ui.Get<Panel>("panelParameters").Visible));
    }

    [Fact]
    public void SetsTheDeviceClockFromThePc()
    {
        ShowParameters();
        // The device clock is first set far from now, so the sync can be seen.
        Assert.True(_dev.wavemon.time.RtcDateTimeSet(new DateTime(2020, 1, 2, 3, 4, 5)));
        ui.Run("linkLabelSyncDateWithPC_LinkClicked", ui.Get<LinkLabel>("linkLabelSyncDateWithPC"), new LinkLabelLinkClickedEventArgs(null));
        // The date box shows today in the default dd/MM/yyyy format.
        Assert.True(ui.WaitUI(() => ui.Get<TextBox>("textBoxParametersDate").Text.Contains(DateTime.Now.ToString("dd/MM/yyyy"))), "clock not shown");
        // The device clock ends up within 30 s of the PC's.
        Assert.True(Math.Abs((_dev.wavemon.time.current_device_time - DateTime.Now).TotalSeconds) < 30);
    }

    private void Select(string combo, string item)
    {
        // Setting SelectedIndex runs the combo's change handler, as a user's choice would; an item
        // not in the list gives -1, which clears the selection.
        ui.UI(() => { var c = ui.Get<ComboBox>(combo); c.SelectedIndex = c.Items.IndexOf(item); return 0; });
    }

    /// <summary>
    /// Reads a stored setting of the window by name.
    /// </summary>
    private static object Setting(string name) { return ReaderWindow.settings[name]; }

    [Fact]
    public void DateTimeAltitudeAndGpsChoicesRewriteTheTree()
    {
        // Text of the first date node plus its first time.
        Func<string> first = () => ui.UI(() => ui.Get<TreeView>("treeViewMeasurementList").Nodes[0].Text + " " + ui.Get<TreeView>("treeViewMeasurementList").Nodes[0].Nodes[0].Text);
        try
        {
            Select("comboBoxParametersDateFormat", "yyyy/MM/dd");
            Select("comboBoxParametersTimeFormat", "12h");
            // Year first and a 12-hour clock with AM/PM: 14:15:00 shows as 02:15:00 PM.
            Assert.Equal("2024/06/02 02:15:00 PM", first());
            // The 12h choice is stored as its format string.
            Assert.Equal("hh:mm:ss tt", Setting("timeFormat"));
            Select("comboBoxParametersHeightUnit", "ft");
            Select("comboBoxParametersGpsFormat", "DD_MM_SS_s");
            Assert.Equal("ft", Setting("AltitudeUnits"));
            Assert.Equal("DD_MM_SS_s", Setting("GpsFormat"));
        }
        finally
        {
            // The defaults are restored even if an assert fails, so later tests see the usual
            // tree.
            Select("comboBoxParametersDateFormat", "dd/MM/yyyy");
            Select("comboBoxParametersTimeFormat", "24h");
            Select("comboBoxParametersHeightUnit", "m");
            Select("comboBoxParametersGpsFormat", "DD_dddddd");
        }
        // The restored formats give day-first dates and 24-hour times again.
        Assert.Equal("02/06/2024 14:15:00", first());
    }

    [Fact]
    public void LanguageChoiceIsStoredAndOffersARestart()
    {
        var combo = ui.Get<ComboBox>("comboBoxParametersLanguage");
        // Items are objects with a CultureID property, read here by reflection.
        Assert.Equal(new[] { "en-US", "fr", "es", "zh" }, ui.UI(() => combo.Items.Cast<object>().Select(i => (string)i.GetType().GetProperty("CultureID").GetValue(i)).ToArray()));
        ui.UI(() => combo.SelectedValue = "fr");
        // Choosing fr stores the culture and shows a single message.
        Assert.Equal("fr", Setting("languageCulture"));
        Assert.Single(ui.TakeMessages());
        ui.UI(() => combo.SelectedValue = "en-US");
        // Choosing en-US stores en-US again.
        Assert.Equal("en-US", Setting("languageCulture"));
    }

    [Fact]
    public void BlackOrWhiteInterface()
    {
        var box = ui.Get<CheckBox>("checkBoxBlackInterface");
        var menu = ui.Get<ToolStrip>("toolStripGlobalMenu");
        ui.UI(() => box.Checked = false);
        // With the box unchecked the menu takes the light gray and UI_Black is stored as false.
        Assert.Equal(Corporate.Bravevik.Colors.CYLAVAN_GRIS, ui.UI(() => menu.BackColor));
        Assert.Equal(false, Setting("UI_Black"));
        ui.UI(() => box.Checked = true);
        // With the box checked the menu turns black and UI_Black is stored as true.
        Assert.Equal(Color.Black, ui.UI(() => menu.BackColor));
        Assert.Equal(true, Setting("UI_Black"));
    }

    [Fact]
    public void ChoosesTheBroadbandExposureLimit()
    {
        ShowParameters();
        var combo = ui.Get<ComboBox>("comboBoxLimitBroadbandAc");
        // The broadband AC limit box counts as ready once it has both its items and its group is
        // visible.
        Assert.True(ui.WaitUI(() => combo.Items.Count == 2 && ui.Get<GroupBox>("groupBoxLimitsBroadband").Visible), "no broadband limits");
        // The chosen limit is applied to both probes, which the loop below checks.
        Select("comboBoxLimitBroadbandAc", "FCC OCCUPATIONAL");
        Probe probe;
        for (int i = 0; i < 2; i++)
        {
            Assert.True(_dev.wavemon.measurement_devices.GetProbe(i, out probe));
            Assert.Equal(ProbeSpecs.Limit.Id.FCC_OCCUPATIONAL, probe.current_limit);
        }
        // Sets the general-public limit back for later tests.
        Select("comboBoxLimitBroadbandAc", "FCC GENERAL PUBLIC");
    }

    [Fact]
    public void OffersTheShippedFirmwareForThisProductOnly()
    {
        // The content folder sits beside the test assembly; CodeBase is a URI, and LocalPath turns
        // it into a file path.
        string content = Path.Combine(Path.GetDirectoryName(new Uri(typeof(ReaderFormTests).Assembly.CodeBase).LocalPath), "content");
        // The device runs the shipped version: nothing is offered until a newer one is known.
        ui.Call(ui.form, "checkUpdateNeeded");
        Assert.Empty(ui.TakeMessages());
        // Storing a newer shipped minor, 31, makes the check offer an update; it is set back to 30
        // straight after.
        ReaderWindow.settings["lastFirmware_RF_Minor"] = 31;
        ui.Call(ui.form, "checkUpdateNeeded");
        ReaderWindow.settings["lastFirmware_RF_Minor"] = 30;
        Assert.Contains(ui.TakeMessages(), m => m.Contains("New firmware available"));
        // The LF image is refused by the product check; the broadband one is sent and installed.
        ui.Call(ui.form, "startUpdate", Path.Combine(content, "WaveMonLF.BIN"));
        // The refusal message names another device.
        Assert.Contains(ui.TakeMessages(), m => m.Contains("another device"));
        ui.hold = "Please disconnect the USB";
        // No message is taken right after this call.
        ui.Call(ui.form, "startUpdate", Path.Combine(content, "WaveMonBroadband.BIN"));
        Assert.Empty(ui.TakeMessages());
        // The image arrives on the device's disk under SYSTEM/UPDATES.
        Assert.True(DeviceStandIn.WaitFor(() => File.Exists(Path.Combine(_dev.disk, "SYSTEM", "UPDATES", "WM00_00.BIN")), 10000), "image not sent");
        // Waits for the update to end with the device running 1.30.
        ui.AwaitUpdateEnd(_dev, new VersionNumber(1, 30));
    }

    [Fact]
    public void MaintenanceGroupTogglesWithCtrlAltD()
    {
        ShowParameters();
        var group = ui.Get<GroupBox>("groupBoxMaintenance");
        Assert.False(ui.UI(() => group.Visible));
        Action press = () =>
        {
            // Presses Ctrl, then Alt, then D, with the modifier flags building up, then releases
            // the keys in reverse order.
            foreach (Keys k in new[] { Keys.ControlKey | Keys.Control, Keys.Menu | Keys.Control | Keys.Alt, Keys.D | Keys.Control | Keys.Alt })
                ui.Call(ui.form, "OnKeyDown", new KeyEventArgs(k));
            foreach (Keys k in new[] { Keys.D, Keys.Menu, Keys.ControlKey })
                ui.Call(ui.form, "OnKeyUp", new KeyEventArgs(k));
        };
        press();
        Assert.True(ui.UI(() => group.Visible));
        // The shortcut toggles the group, so a second press hides it again.
        press();
        Assert.False(ui.UI(() => group.Visible));
    }

    [Fact]
    public void RegistrationFormShowsTheDevicePage()
    {
        string link = ui.UI(() =>
        {
            // The form is created, shown and disposed on the UI thread; the serial must appear in
            // one of its controls' text.
            using (var f = new WaveMon_Reader.Registration("23WMB00042", "en"))
            {
                f.Show();
                return string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text));
            }
        });
        Assert.Contains("23WMB00042", link);
    }

    [Fact]
    public void SavesAveragingThresholdsAndReferencesTogether()
    {
        ShowParameters();
        var avg = ui.Get<GuiControls.IntTextBox>("textBoxParametersAverage");
        var threshold = ui.Get<GuiControls.IntTextBox>("textBoxParametersThreshold0");
        var average_based = ui.Get<RadioButton>("radioButtonAlarm0Avg");
        // Non-null Tags show that the device values were loaded; the alarm starts out not based on
        // the average.
        Assert.True(ui.WaitUI(() => avg.Tag != null && threshold.Tag != null && !average_based.Checked), "device values not shown");
        ui.UI(() => { avg.Text = "300"; threshold.Text = "60"; average_based.Checked = true; return 0; });
        ui.Run("buttonParametersSave_Click", ui.Get<Button>("buttonParametersSave"));
        Assert.Contains(ui.TakeMessages(), m => m.Contains("Parameters saved"));
        // The fields still show the saved values after the save.
        Assert.Equal("300 60 True", ui.UI(() => avg.Text + " " + threshold.Text + " " + average_based.Checked));
        for (int i = 0; i < 2; i++)
        {
            Probe probe;
            Assert.True(_dev.wavemon.measurement_devices.GetProbe(i, out probe));
            Assert.True(probe.conf_avg.GetBlocking() && probe.conf_alarms.GetBlocking() && probe.conf_references.GetBlocking());
            // Each probe stores 300 s averaging, a first threshold of 60 and reference A for the
            // average-based choice.
            Assert.Equal("300 60 A", probe.conf_avg.interval_s + " " + probe.conf_alarms.values[0] + " " + probe.conf_references.values[0]);
        }
    }

    [Fact]
    public void DemoModeBoxShowsAndSetsTheDeviceState()
    {
        var box = ui.Get<CheckBox>("checkBoxDemo");
        var demo = _dev.wavemon.settings.mode_demo;
        // The box is enabled and clear once the device reports demo mode off.
        Assert.True(ui.WaitUI(() => box.Enabled && !box.Checked), "demo mode not shown");
        ui.UI(() => box.Checked = true);
        // Checking the box must turn demo mode on at the device within 5 s.
        Assert.True(DeviceStandIn.WaitFor(() => demo.GetBlocking() && demo.is_on == Utils.DataUtils.TriStateBool.True, 5000), "demo mode not set");
        Assert.True(demo.SetBlocking(false));
        // Turning demo mode off on the device side must show in the box.
        Assert.True(ui.WaitUI(() => !box.Checked), "the device's state not shown");
    }
}

/*
 * Tests the Reader's window against an LF device through one ReaderLf fixture that all three tests
 * share, so the window, the device and its disk carry over from test to test. The collection keeps
 * these tests from running beside others that start a device, and the constructor's Reset brings
 * the window back to the session list before each test. UpdateWithFile drives a complete update
 * through the sysinfo control; the firmware test uses it after cancelling, to leave the device on
 * a known version.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Firmware;
using Wavemon;
using Xunit;

/// <summary>The Reader's window with the LF stand-in: DC/AC charts, LF limits, firmware from a file.</summary>
[Collection(DeviceStandIn.COLLECTION)]
public class ReaderLfTests : IClassFixture<ReaderLf>
{
    private readonly ReaderLf _dev;
    private ReaderWindow ui { get { return _dev.ui; } }

    /// <summary>
    /// xUnit makes a new instance for each test with the same fixture, so this Reset runs before
    /// every test.
    /// </summary>
    public ReaderLfTests(ReaderLf dev)
    {
        _dev = dev;
        ui.Reset();
    }

    /// <summary>
    /// Updates the firmware as the sysinfo control's "set file" link does, with an image of the
    /// given version and size, and waits for the device to come back with it.
    /// </summary>
    private static void UpdateWithFile(ReaderWindow ui, DeviceStandIn dev, string product, uint major, uint minor, int size_kb)
    {
        // For version 1.31 the file is WM_0131.BIN and its header text carries 1.31; the header is
        // padded with spaces to set the image's size.
        string path = WavemonDeviceTests.WritePic24(Path.Combine(dev.folder, string.Format("WM_{0:00}{1:00}.BIN", major, minor)),
            string.Format("__BRAVEVIK'S__ {0} {1}.{2:00} 2024-01-15 10:00:00 GMT", product, major, minor) + new string(' ', size_kb * 512));
        var control = ui.Get<UserControl>("wavemonSysInfoControl_reader1");
        ui.save_path = path;
        // The watcher keeps a message box holding this text open, so AwaitUpdateEnd can check the
        // window while the device reboots.
        ui.hold = "Please disconnect the USB";
        ui.Call(control, "linkLabelAppSetFile_LinkClicked", control, new LinkLabelLinkClickedEventArgs(null));
        // Returns once the device reports the new version and the end message has been answered.
        ui.AwaitUpdateEnd(dev, new VersionNumber(major, minor));
    }

    [Fact]
    public void DownloadsLfSessionsAsDcAndAcCharts()
    {
        var chart = ui.Get<Chart>("chartMeasurement");
        foreach (TreeNode node in ui.Sessions())
        {
            ui.Open(node);
            // Each LF session gives exactly a DC then an AC series, each with points; the node's
            // text names the failing session.
            Assert.Equal(new[] { "DC", "AC" }, ui.UI(() => chart.Series.Select(s => s.Name).ToArray()));
            Assert.True(ui.UI(() => chart.Series.All(s => s.Points.Count > 0)), "a series has no point: " + node.Text);
            Assert.True(ui.UI(() => ui.Get<Panel>("panelCheckBoxFieldsLF").Visible));
        }
    }

    [Fact]
    public void ChoosesLfLimitsAndTheAimdUserProfile()
    {
        ui.Run("toolStripLabelParameters_Click", ui.Get<ToolStripLabel>("toolStripLabelParameters"));
        var dc = ui.Get<ComboBox>("comboBoxLimitLfDc");
        var ac = ui.Get<ComboBox>("comboBoxLimitLfAc");
        // The lists fill from the device, so the test waits for more than two items, which the
        // index 2 used below needs.
        Assert.True(ui.WaitUI(() => dc.Items.Count > 2 && ac.Items.Count > 2 && ui.Get<GroupBox>("groupBoxLimitsLf").Visible), "no LF limits");
        Probe dc_probe, ac_probe;
        // Probe 0 carries the DC limit and probe 1 the AC limit.
        Assert.True(_dev.wavemon.measurement_devices.GetProbe(0, out dc_probe));
        Assert.True(_dev.wavemon.measurement_devices.GetProbe(1, out ac_probe));
        ui.UI(() => dc.SelectedIndex = 1);
        // Choosing a list item sets that probe's limit to the limit of the same name.
        Assert.Equal(ProbeSpecs.Limit.getByName(ui.UI(() => (string)dc.SelectedItem)), dc_probe.current_limit);
        // Ticking the box moves DC to its first item and AC to its third.
        ui.UI(() => ui.Get<CheckBox>("checkBoxLimitLfAIMDuser").Checked = true);
        Assert.Equal(ProbeSpecs.Limit.getByName(ui.UI(() => (string)dc.Items[0])), dc_probe.current_limit);
        Assert.Equal(ProbeSpecs.Limit.getByName(ui.UI(() => (string)ac.Items[2])), ac_probe.current_limit);
        // The window then repaints the limits the device confirmed. This model has no Aim limits, so the repaint unticks the box, and that opens the lists again.
        Assert.True(ui.WaitUI(() => !ui.Get<CheckBox>("checkBoxLimitLfAIMDuser").Checked && dc.Enabled && ac.Enabled), "limits not open again");
        ui.Run("toolStripLabelBack_Click", ui.Get<ToolStripLabel>("toolStripLabelBack"));
    }

    [Fact]
    public void UpdatesFirmwareFromAChosenFileWithProgressAndCancel()
    {
        var control = ui.Get<UserControl>("wavemonSysInfoControl_reader1");
        // The label is private to the control, so it is read by reflection.
        var progress = (Label)control.GetType().GetField("labelFirmDownloadProgress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(control);
        // A large image is cancelled while it goes down.
        string big = WavemonDeviceTests.WritePic24(Path.Combine(_dev.folder, "WM_0127.BIN"), "__BRAVEVIK'S__ WAVEMON-LF 1.27 2024-01-15 10:00:00 GMT" + new string(' ', 200 * 1024));
        // The failure message lists the states that block an update.
        Assert.True(DeviceStandIn.WaitFor(() => _dev.wavemon.firmware_updater.can_update, 10000), "no update possible: updating " + _dev.wavemon.firmware_updater.is_updating + ", connected " + _dev.wavemon.comms.is_connected + ", transfer " + _dev.wavemon.disk.file_transfer_in_progress + ", bootloader " + _dev.wavemon.sys_info.bootloader_version_is_valid);
        ui.save_path = big;
        ui.Call(control, "linkLabelAppSetFile_LinkClicked", control, new LinkLabelLinkClickedEventArgs(null));
        // Any percentage other than 0% shows that the image is going down.
        Assert.True(ui.WaitUI(() => progress.Text != "0%" && progress.Text.EndsWith("%")), "no progress: " + string.Join(" | ", ui.TakeMessages()));
        Assert.Equal("Progress", ui.UI(() => ((Label)control.GetType().GetField("labelFirmDownProgress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(control)).Text));
        ui.Call(control, "buttonFactoryCancelUpdate_Click", control, EventArgs.Empty);
        // Cancelling is confirmed by a message containing "interrupted", after which the updater
        // must have stopped.
        Assert.True(DeviceStandIn.WaitFor(() => ui.TakeMessages().Any(m => m.Contains("interrupted")), 20000), "not cancelled");
        Assert.False(_dev.wavemon.firmware_updater.is_updating);
        // Newer than the shipped 1.30, so no update is offered when it comes back.
        UpdateWithFile(ui, _dev, "WAVEMON-LF", 1, 31, 2);
    }
}

// Test of the controls example (examples/ControlsExample): its window opens with every control
// the program does not place created and bound to a device, and its buttons open the forms; on the
// LF stand-in the sysinfo control names the microcontroller and the console sends what is typed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class ExampleTests
{
    /// <summary>
    /// Walks the control tree depth first, yielding each control before its children, so tests can
    /// reach controls nested in panels and tab pages; ExampleDeviceTests uses it too.
    /// </summary>
    internal static IEnumerable<Control> All(Control parent)
    {
        foreach (Control c in parent.Controls)
        {
            yield return c;
            foreach (Control d in All(c))
                yield return d;
        }
    }

    [Fact]
    public void WindowOpensWithEveryControl()
    {
        // No stand-in: the controls are bound to a device that is not connected.
        Environment.SetEnvironmentVariable(USBClassLibrary.UsbClass.PORTS_SETTING, null);
        // The device object is created without a connection; its comms are disabled in the finally
        // block so no port stays held after the test.
        var wavemon = Wavemon.WavemonDevice.UseRealDevice();
        // The checks run on the UI thread inside the Shown handler, so a failure is caught there
        // and rethrown on the test thread with its original stack.
        Exception failure = null;
        // Set when the form closes; the test thread waits on it instead of pumping messages
        // itself.
        var closed = new ManualResetEventSlim();
        UiThread.Invoke(() =>
        {
            var form = new ControlsExample.ControlsExampleForm(wavemon);
            // Shown fires after the window first appears, when the controls created at load are
            // all in place.
            form.Shown += (s, e) =>
            {
                try
                {
                    List<Type> types = All(form).Select(c => c.GetType()).ToList();
                    foreach (Type t in new[] { typeof(WavemonControls.WavemonSysInfoControl), typeof(WavemonControls.WavemonSystemSettingsControl),
                        typeof(WavemonControls.WavemonUsbVidPidControl), typeof(ProbeSpecs.ProbeGainViewControl), typeof(ProbeSpecs.ProbeSampleGraph) })
                        Assert.Contains(t, types);
                    // Seven on/off setting controls derive from the shared base; counting
                    // subclasses catches any single one that is missing.
                    Assert.Equal(7, types.Count(t => t.IsSubclassOf(typeof(WavemonControls.WavemonSettingsOnOffControl))));
                    // Three filter controls of the same type are expected.
                    Assert.Equal(3, types.Count(t => t == typeof(WavemonControls.wavemonFpgaBiQuadFilterControl)));

                    Button[] buttons = All(form).OfType<Button>().ToArray();
                    // Each click must open its own form; Single also fails if a click opened two.
                    buttons.First(b => b.Text == "DDS sweep").PerformClick();
                    buttons.First(b => b.Text == "Adjustment reports").PerformClick();
                    Assert.Single(Application.OpenForms.OfType<WavemonControls.FormWavemonFpgaDdsSweep>());
                    Assert.Single(Application.OpenForms.OfType<Production.FormAdjustmentReports>());
                    Assert.Contains(buttons, b => b.Text == "Restricted access");
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                // The extra forms and the main one are closed whether or not the checks passed, so
                // the wait below can finish; ToArray copies the list first because closing a form
                // changes OpenForms.
                foreach (Form f in Application.OpenForms.OfType<WavemonControls.FormWavemonFpgaDdsSweep>().Cast<Form>()
                    .Concat(Application.OpenForms.OfType<Production.FormAdjustmentReports>()).ToArray())
                    f.Close();
                form.Close();
            };
            // Closing the main form releases the waiting test thread.
            form.FormClosed += (s, e) => closed.Set();
            form.Show();
            return 0;
        });
        try
        {
            // The one-minute bound keeps a hung UI from stalling the whole run.
            Assert.True(closed.Wait(60000), "the window did not close");
        }
        finally
        {
            wavemon.comms.Disable();
        }
        // Rethrowing only after cleanup reports the failed assertion from the UI thread.
        if (failure != null)
            ExceptionDispatchInfo.Capture(failure).Throw();
    }
}

/// <summary>
/// Sharing the device collection keeps these tests from running in parallel with other tests that
/// use the device.
/// </summary>
[Collection(DeviceStandIn.COLLECTION)]
public class ExampleDeviceTests : IClassFixture<LfStandIn>
{
    private readonly LfStandIn _dev;

    public ExampleDeviceTests(LfStandIn dev) { _dev = dev; }

    /// <summary>
    /// Calls a protected On... method of Control by reflection, so the control raises its event as
    /// it would for user input, without sending window messages.
    /// </summary>
    static void Raise(Control c, string on_event, EventArgs e)
    {
        typeof(Control).GetMethod(on_event, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { e });
    }

    [Fact]
    public void ConsoleSendsTypedCommandAndSysInfoNamesMicrocontroller()
    {
        var wavemon = _dev.wavemon;
        // The window is there before the device connects, as in the example's Main.
        wavemon.comms.Disable();
        // Waits up to 10 s for the disconnect, so the form really starts out offline.
        Assert.True(DeviceStandIn.WaitFor(() => !wavemon.is_connected, 10000), "still connected");
        var form = UiThread.Invoke(() => { var f = new ControlsExample.ControlsExampleForm(wavemon); f.Show(); return f; });
        // Reconnecting after the form exists means the form sees the connection happen.
        wavemon.comms.Enable();
        try
        {
            TextBox uc = UiThread.Invoke(() => ExampleTests.All(form).OfType<TextBox>().First(t => t.Name == "textBoxUcModel"));
            // The system-info control fills this box once the device answers; connecting and
            // replying get up to 30 s.
            Assert.True(DeviceStandIn.WaitFor(() => UiThread.Invoke(() => uc.Text) == "PIC24FJ256GB406", 30000), "uC: " + uc.Text);

            TabPage console = UiThread.Invoke(() => ExampleTests.All(form).OfType<TabPage>().First(p => p.Text == "Console"));
            RichTextBox log = UiThread.Invoke(() => console.Controls.OfType<RichTextBox>().Single());
            // The connection sent SYS_INFO_GET already; Clear empties the log of it.
            UiThread.Invoke(() => { Raise(console.Controls.OfType<LinkLabel>().First(l => l.Text == "Clear"), "OnClick", EventArgs.Empty); return 0; });
            Assert.DoesNotContain("SYS_INFO_GET", UiThread.Invoke(() => log.Text));
            UiThread.Invoke(() =>
            {
                TextBox command = console.Controls.OfType<TextBox>().First();
                command.Text = "SYS_INFO_GET";
                // Return in the command box sends the typed text.
                Raise(command, "OnKeyDown", new KeyEventArgs(Keys.Return));
                return 0;
            });
            // The command and the device's reply (only SYS_INFO_GET is answered with the product and serial).
            Assert.True(DeviceStandIn.WaitFor(() => UiThread.Invoke(() => log.Text.Contains("SYS_INFO_GET") && log.Text.Contains("WAVEMON-LF 23LF")), 10000), "log: " + log.Text);
        }
        finally
        {
            UiThread.Invoke(() => { form.Close(); return 0; });
        }
    }
}

// Test of the controls example (examples/ControlsExample): its window opens with every control
// the program does not place created and bound to a device, and its buttons open the forms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class ExampleTests
{
    static IEnumerable<Control> All(Control parent)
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
        var wavemon = Wavemon.WavemonDevice.UseRealDevice();
        Exception failure = null;
        var closed = new ManualResetEventSlim();
        UiThread.Invoke(() =>
        {
            var form = new ControlsExample.ControlsExampleForm(wavemon);
            form.Shown += (s, e) =>
            {
                try
                {
                    List<Type> types = All(form).Select(c => c.GetType()).ToList();
                    foreach (Type t in new[] { typeof(WavemonControls.WavemonSysInfoControl), typeof(WavemonControls.WavemonSystemSettingsControl),
                        typeof(WavemonControls.WavemonUsbVidPidControl), typeof(ProbeSpecs.ProbeGainViewControl), typeof(ProbeSpecs.ProbeSampleGraph) })
                        Assert.Contains(t, types);
                    Assert.Equal(7, types.Count(t => t.IsSubclassOf(typeof(WavemonControls.WavemonSettingsOnOffControl))));
                    Assert.Equal(3, types.Count(t => t == typeof(WavemonControls.wavemonFpgaBiQuadFilterControl)));

                    Button[] buttons = All(form).OfType<Button>().ToArray();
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
                foreach (Form f in Application.OpenForms.OfType<WavemonControls.FormWavemonFpgaDdsSweep>().Cast<Form>()
                    .Concat(Application.OpenForms.OfType<Production.FormAdjustmentReports>()).ToArray())
                    f.Close();
                form.Close();
            };
            form.FormClosed += (s, e) => closed.Set();
            form.Show();
            return 0;
        });
        try
        {
            Assert.True(closed.Wait(60000), "the window did not close");
        }
        finally
        {
            wavemon.comms.Disable();
        }
        if (failure != null)
            ExceptionDispatchInfo.Capture(failure).Throw();
    }
}

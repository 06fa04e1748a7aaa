// Example host for the controls and forms that WaveMon_Reader does not place (the other controls of
// WavemonControls, the probe views of ProbeSpecs, the adjustment reports of Production, the
// restricted-access form of Corporate, the console of SerialDev). It does
// the host's part only: it connects the device the way the program does (UseRealDevice) and binds
// each control to it; the actions on the device are the controls' own buttons and handlers. Start it
// with the device stand-in as the README says.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Corporate;
using Production;
using SerialDev;
using ProbeSpecs;
using Utils;
using Wavemon;
using WavemonControls;

namespace ControlsExample
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ControlsExampleForm(WavemonDevice.UseRealDevice()));
            // The device's own threads are foreground threads.
            Environment.Exit(0);
        }
    }

    public class ControlsExampleForm : Form
    {
        WavemonDevice _wavemon;
        WavemonSettingsOnOffControl[] _on_off;
        wavemonFpgaBiQuadFilterControl[] _biquads = new wavemonFpgaBiQuadFilterControl[3];
        NumericUpDown _biquad_axis = new NumericUpDown { Minimum = 0, Maximum = 2, Width = 40 };
        ProbeGainViewControl _probe_gain = new ProbeGainViewControl();
        ProbeSampleGraph _probe_graph = new ProbeSampleGraph { Dock = DockStyle.Fill };

        public ControlsExampleForm(WavemonDevice wavemon)
        {
            _wavemon = wavemon;
            Text = "WaveMon controls example";
            Size = new Size(1100, 800);
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            Controls.Add(tabs);

            // System: versions and firmware update, serial/model/probes/clock, USB identity.
            AddPage(tabs, "System", new WavemonSysInfoControl(_wavemon), new WavemonSystemSettingsControl(_wavemon), UsbVidPid());

            // Settings: each switch is bound to its feature; Save writes the switched ones.
            var calib = new WavemonSettingsOnOffControlModeCalib(); calib.SetDevice(_wavemon);
            var demo = new WavemonSettingsOnOffControlModeDemo(); demo.SetDevice(_wavemon);
            var gps_enabled = new WavemonSettingsOnOffControlGps_Enabled(); gps_enabled.SetDevice(_wavemon);
            var gps_on = new WavemonSettingsOnOffControlGps_On(); gps_on.SetDevice(_wavemon);
            var snooze = new WavemonSettingsOnOffControlSnooze(); snooze.SetDevice(_wavemon);
            var double_tap = new WavemonSettingsOnOffControlDoubleTap(); double_tap.SetDevice(_wavemon);
            var avg_on_leds = new WavemonSettingsOnOffControlAvgOnLeds(); avg_on_leds.SetDevice(_wavemon);
            _on_off = new WavemonSettingsOnOffControl[] { calib, demo, gps_enabled, gps_on, snooze, double_tap, avg_on_leds };
            FlowLayoutPanel settings = AddPage(tabs, "Settings", _on_off);
            settings.Controls.Add(NewButton("Save settings", (s, e) => { foreach (var c in _on_off) c.SaveConfig(); }));

            // FPGA filters: the three biquad sections, read from the device; Update writes one.
            FpgaBiquad[] sections = { _wavemon.fpga.filters.biquad_1, _wavemon.fpga.filters.biquad_2, _wavemon.fpga.filters.biquad_3 };
            for (int i = 0; i < sections.Length; i++)
            {
                FpgaBiquad section = sections[i];
                wavemonFpgaBiQuadFilterControl control = new wavemonFpgaBiQuadFilterControl { FilterId = section.id };
                control.UpdateClick += (s, e) => RunInBackground(() => section.WriteBlocking((ushort)_biquad_axis.Value, control.FilterInfo.coefficients));
                section.OnNewValue += () => GuiUtils.CallMethodThatUpdatesControlUI(control, () => { control.coefficients = section.coefficients; });
                _biquads[i] = control;
            }
            FlowLayoutPanel filters = AddPage(tabs, "FPGA filters", new Label { Text = "Axis", AutoSize = true }, _biquad_axis);
            filters.Controls.AddRange(_biquads);
            _wavemon.comms.OnConnected += () => RunInBackground(() => _wavemon.fpga.filters.UpdateBlocking());

            // Probe 1: gain and samples, polled from the device.
            TabPage probe = new TabPage("Probe");
            _probe_gain.Dock = DockStyle.Top;
            probe.Controls.Add(_probe_graph);
            probe.Controls.Add(_probe_gain);
            tabs.TabPages.Add(probe);
            new Thread(PollProbe) { IsBackground = true }.Start();

            // Console: commands typed to the device, and the log of all that is sent and received.
            TabPage console = new TabPage("Console");
            tabs.TabPages.Add(console);
            new CommsViewer(console, _wavemon);

            // The forms open on their own.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(NewButton("DDS sweep", (s, e) => new FormWavemonFpgaDdsSweep(_wavemon).Show()));
            buttons.Controls.Add(NewButton("Adjustment reports", (s, e) => new FormAdjustmentReports().Show()));
            buttons.Controls.Add(NewButton("Restricted access", (s, e) => OpenRestricted()));
            Controls.Add(buttons);
        }

        WavemonUsbVidPidControl UsbVidPid()
        {
            // Not auto-sized: under Mono its docked group box gives it no size.
            WavemonUsbVidPidControl control = new WavemonUsbVidPidControl { AutoSize = false };
            control.SetDevice(_wavemon);
            return control;
        }

        /// <summary>
        /// A form guarded as the restricted-access form guards a program: on its Load the form
        /// checks the corporate network, else asks the password; refused, it ends the application.
        /// </summary>
        void OpenRestricted()
        {
            Form guarded = new Form { Text = "Restricted area" };
            BravevikRestrictedAccessPasswordForm password = new BravevikRestrictedAccessPasswordForm(guarded);
            // Mono leaves a form that was shown, hidden and then shown modal disabled; enabled again here.
            password.VisibleChanged += (s, e) => { if (password.Modal) password.Enabled = true; };
            guarded.Show();
        }

        void PollProbe()
        {
            while (true)
            {
                Probe probe;
                if (_wavemon.is_connected && _wavemon.measurement_devices.GetProbe(0, out probe))
                {
                    // Samples are read for the probe types GetSampleBlocking maps; it throws for others.
                    string title = "Probe 1: " + probe.serial;
                    try
                    {
                        ProbeSampleSet samples;
                        if (probe.GetSampleBlocking(out samples))
                        {
                            foreach (ProbeSample sample in samples.data)
                                _probe_graph.AddSample(sample);
                        }
                    }
                    catch (Exception e)
                    {
                        title += " - " + e.Message;
                    }
                    _probe_graph.SetTitle(title);
                    _probe_gain.SetValues(probe.gain);
                }
                Thread.Sleep(1000);
            }
        }

        static FlowLayoutPanel AddPage(TabControl tabs, string title, params Control[] controls)
        {
            TabPage page = new TabPage(title);
            FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            flow.Controls.AddRange(controls);
            page.Controls.Add(flow);
            tabs.TabPages.Add(page);
            return flow;
        }

        static Button NewButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        static void RunInBackground(Action action)
        {
            new Thread(() => action()) { IsBackground = true }.Start();
        }
    }
}

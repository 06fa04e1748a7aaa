// Test helper: runs the Reader's window (WavemonReaderForm) on the tests' UI thread, joined to
// a WavemonDevice.UseRealDevice() that talks to the device stand-in, as Program.Main joins them.
// A watcher answers the message boxes the jobs show (recording their text) and fills in the
// save dialog. The form's handlers and controls are reached by name.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Wavemon;
using WaveMon_Reader;
using Xunit;

public class ReaderWindow
{
    const BindingFlags ANY = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
    public WavemonReaderForm form;
    public volatile DialogResult answer = DialogResult.Cancel;
    public volatile string save_path;
    /// <summary>A message box whose text holds this stays open until it is set back to null.</summary>
    public volatile string hold;
    private readonly List<string> _messages = new List<string>();
    private volatile bool _closing;
    private readonly WavemonDevice _wavemon;

    /// <summary>The program's user settings (WaveMon_Reader.Properties.Settings.Default).</summary>
    public static System.Configuration.ApplicationSettingsBase settings
    {
        get { return (System.Configuration.ApplicationSettingsBase)typeof(WavemonReaderForm).Assembly.GetType("WaveMon_Reader.Properties.Settings").GetProperty("Default").GetValue(null); }
    }

    public ReaderWindow(WavemonDevice wavemon, string language = "")
    {
        _wavemon = wavemon;
        // The window starts from the settings' defaults (black, dd/MM/yyyy), in English unless a language is given.
        foreach (System.Configuration.SettingsProperty p in settings.Properties)
            settings[p.Name] = System.ComponentModel.TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString((string)p.DefaultValue);
        settings["UpgradeRequired"] = false;
        settings["languageCulture"] = language;
        settings.Save();
        // The window is there before the device connects, as in Program.Main.
        wavemon.comms.Disable();
        Assert.True(DeviceStandIn.WaitFor(() => !wavemon.is_connected, 10000), "still connected");
        // Mono's file dialogs start in the desktop folder and refuse every name while it is missing.
        System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop, Environment.SpecialFolderOption.DoNotVerify));
        new Thread(AnswerDialogs) { IsBackground = true }.Start();
        form = UiThread.Invoke(() => { var f = new WavemonReaderForm(wavemon); f.Show(); return f; });
        wavemon.comms.Enable();
    }

    /// <summary>Back on the session list with its four sessions, message boxes cancelled, none recorded.</summary>
    public void Reset()
    {
        answer = DialogResult.Cancel;
        Run("toolStripLabelBack_Click", Get<ToolStripLabel>("toolStripLabelBack"));
        Assert.True(WaitUI(() => Sessions().Length == 4), "sessions not listed");
        TakeMessages();
    }

    /// <summary>
    /// The device's events stop first; the message boxes they raised on the shared UI thread are
    /// answered before the watcher ends, so none is left for the next window.
    /// </summary>
    public void Close()
    {
        _wavemon.comms.Disable();
        answer = DialogResult.Cancel;
        try
        {
            // A window does not close while one of its message boxes is open, so it is closed again
            // until it is gone: one left open would go on setting the shared wait cursor from its
            // device's events.
            DeviceStandIn.WaitFor(() => UI(() => { form.Close(); return form.IsDisposed && !Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name.Contains("MessageBox")); }), 10000);
        }
        catch (Exception) { }
        _closing = true;
    }

    /// <summary>Runs f on the UI thread; a window that stops answering fails the test instead of hanging it.</summary>
    public T UI<T>(Func<T> f) { return UiThread.Invoke(f); }

    public T Get<T>(string field) { return (T)typeof(WavemonReaderForm).GetField(field, ANY).GetValue(form); }

    /// <summary>Runs a handler of the form on the UI thread, as its control would.</summary>
    public void Run(string handler, object sender, EventArgs e = null)
    {
        Call(form, handler, sender, e ?? EventArgs.Empty);
    }

    /// <summary>Runs a method of the form or of one of its controls on the UI thread.</summary>
    public object Call(object target, string method, params object[] args)
    {
        return UI(() => target.GetType().GetMethod(method, ANY).Invoke(target, args));
    }

    public bool WaitUI(Func<bool> condition, int timeout_ms = 20000)
    {
        return DeviceStandIn.WaitFor(() => UI(condition), timeout_ms);
    }

    /// <summary>
    /// Leaves the update's end message open while the device reboots and comes back with the
    /// version, checks that the window still answers (its session list is back), then answers it.
    /// </summary>
    public void AwaitUpdateEnd(DeviceStandIn dev, Firmware.VersionNumber version)
    {
        Assert.True(DeviceStandIn.WaitFor(() => TakeMessages().Any(m => m.Contains(hold)), 60000), "update not finished");
        Assert.True(DeviceStandIn.WaitFor(() => !dev.wavemon.is_connected, 10000), "no reboot");
        Assert.True(DeviceStandIn.WaitFor(() => dev.wavemon.is_connected && dev.wavemon.sys_info.data_is_valid, 30000), "no reconnection");
        Assert.Equal(version, dev.wavemon.sys_info.fw_version);
        Assert.True(WaitUI(() => Sessions().Length == 4), "sessions not listed while the message is open");
        hold = null;
        Assert.True(WaitUI(() => !Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name.Contains("MessageBox"))), "message not answered");
    }

    /// <summary>The texts of the message boxes shown since the last call.</summary>
    public List<string> TakeMessages()
    {
        lock (_messages) { var m = new List<string>(_messages); _messages.Clear(); return m; }
    }

    public TreeNode[] Sessions()
    {
        return UI(() => Get<TreeView>("treeViewMeasurementList").Nodes.Cast<TreeNode>().SelectMany(d => d.Nodes.Cast<TreeNode>()).ToArray());
    }

    /// <summary>Clicks a session of the tree and waits for its download to finish.</summary>
    public void Open(TreeNode node)
    {
        var tree = Get<TreeView>("treeViewMeasurementList");
        UI(() =>
        {
            tree.SelectedNode = node;
            Run("treeViewMeasurementList_MouseClick", tree, new MouseEventArgs(MouseButtons.Left, 1, node.Bounds.X + 2, node.Bounds.Y + 2, 0));
            return 0;
        });
        Assert.True(WaitUI(() => !Application.UseWaitCursor && Get<Panel>("panelMeasurement").Visible), UI(() => "no download: wait cursor " + Application.UseWaitCursor
            + ", status " + Get<ToolStripStatusLabel>("toolStripStatusLabelConnectionStatus").Text + ", clicked " + tree.GetNodeAt(node.Bounds.X + 2, node.Bounds.Y + 2)?.FullPath));
    }

    /// <summary>
    /// Answers without waiting for the answer to be taken: a dialog's button can open a message
    /// box of its own (the save dialog's questions), which this thread must still be free to answer.
    /// </summary>
    private void AnswerDialogs()
    {
        var answered = new HashSet<Form>();
        var recorded = new HashSet<Form>();
        while (!_closing)
        {
            Thread.Sleep(100);
            try
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (f.GetType().Name.Contains("MessageBox") && f.Visible && !answered.Contains(f))
                    {
                        // Mono's message box keeps its text in a private field.
                        string text = string.Join(" ", f.GetType().GetFields(ANY).Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f)));
                        if (recorded.Add(f)) lock (_messages) _messages.Add(f.Text + ": " + text);
                        string held = hold;
                        if (held != null && text.Contains(held)) continue;
                        DialogResult a = answer;
                        f.BeginInvoke((Action)(() => { try { f.DialogResult = a; } catch (Exception) { } }));
                        answered.Add(f);
                    }
                    else if (f.GetType().Name == "DialogForm" && f.Visible && save_path != null)
                    {
                        string path = save_path;
                        save_path = null;
                        f.BeginInvoke((Action)(() =>
                        {
                            // A failure here would end the UI thread's loop; the path is kept for another try.
                            try
                            {
                                All(f).OfType<ComboBox>().First(c => c.Visible && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                                All(f).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Open").PerformClick();
                            }
                            catch (Exception)
                            {
                                save_path = path;
                            }
                        }));
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("dialog watcher: " + e.Message);
            }
        }
    }

    private static IEnumerable<Control> All(Control c)
    {
        return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
    }
}

/// <summary>
/// The one thread that runs the test windows, as the program's main thread does: under Mono, two
/// threads running message loops take each other's X events and hang.
/// </summary>
public static class UiThread
{
    private static Control _host;
    private static readonly ManualResetEventSlim _ready = new ManualResetEventSlim();

    /// <summary>
    /// Started as the tests load, before any control is made: Mono posts the completions of
    /// BackgroundWorkers (a transfer's end, a session listing's end) to the thread that made the
    /// process's first control, as the program's main thread is. The tests wait for it, since a
    /// test that makes a control on its own thread before then would take that place.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Start()
    {
        var ui = new Thread(() => { OpenDisplay(); _host = new Control(); _host.Handle.ToString(); _ready.Set(); Application.Run(); }) { IsBackground = true };
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        _ready.Wait(20000);
    }

    /// <summary>
    /// Mono's X11 driver at times fails to open the display on a loaded machine, and the type
    /// initializer that first makes it keeps that failure for the whole run; it is made here
    /// first, with a few tries.
    /// </summary>
    private static void OpenDisplay()
    {
        var driver = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
        for (int tries = 1; ; tries++)
        {
            try { driver.Invoke(null, null); return; }
            catch (TargetInvocationException e) when (tries < 5) { Console.Error.WriteLine("display not opened, try " + tries + ": " + e.InnerException.Message); Thread.Sleep(500); }
        }
    }

    public static T Invoke<T>(Func<T> f)
    {
        Assert.True(_ready.Wait(20000), "no UI thread");
        if (!_host.InvokeRequired) return f();
        IAsyncResult r = _host.BeginInvoke(f);
        Assert.True(r.AsyncWaitHandle.WaitOne(60000), "the window does not answer");
        return (T)_host.EndInvoke(r);
    }
}

/// <summary>The Reader's window on a stand-in that runs the firmware version the program ships, so no update is offered on connecting.</summary>
public abstract class ReaderStandIn : DeviceStandIn, IDisposable
{
    public readonly ReaderWindow ui;
    protected ReaderStandIn(string product) : base(product, "--fw 1.30") { ui = new ReaderWindow(wavemon); }
    public new void Dispose() { ui.Close(); base.Dispose(); }
}

public class ReaderBroadband : ReaderStandIn { public ReaderBroadband() : base("broadband") { } }
public class ReaderLf : ReaderStandIn { public ReaderLf() : base("lf") { } }

namespace System.Runtime.CompilerServices
{
    /// <summary>The compiler's module initializer mark, which .NET Framework does not define.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

// Test helper: starts the device stand-in (stubs/DeviceStandIn) with mono on a pseudo-terminal
// link in a temp folder, serving a copy of its sample disk, points the USB stand-in's
// WAVEMON_USB_PORTS setting at the link and connects WavemonDevice.UseRealDevice() to it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Wavemon;
using Xunit;

[CollectionDefinition(DeviceStandIn.COLLECTION)]
public class DeviceStandInCollection { }

public abstract class DeviceStandIn : IDisposable
{
    // One stand-in at a time: the USB setting is one environment variable for the whole process.
    public const string COLLECTION = "Device stand-in";

    public readonly string folder, disk, sample_disk;
    public readonly WavemonDevice wavemon;
    private readonly Process _process;

    protected DeviceStandIn(string product, string options = "")
    {
        string bin = Path.GetDirectoryName(new Uri(typeof(DeviceStandIn).Assembly.CodeBase).LocalPath);
        folder = Path.Combine(Path.GetTempPath(), "wm_standin_" + Guid.NewGuid().ToString("N"));
        disk = Path.Combine(folder, "disk");
        sample_disk = Path.Combine(bin, "disk-" + product);
        CopyFolder(sample_disk, disk);
        string link = Path.Combine(folder, "tty");
        _process = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --product {1} --link \"{2}\" --disk \"{3}\" {4}",
            Path.Combine(bin, "DeviceStandIn.exe"), product, link, disk, options)) { UseShellExecute = false });
        Assert.True(WaitFor(() => File.Exists(link), 20000), "the stand-in made no link");
        Environment.SetEnvironmentVariable(USBClassLibrary.UsbClass.PORTS_SETTING, "04D8:F03C=" + link);
        wavemon = WavemonDevice.UseRealDevice();
        Assert.True(WaitFor(() => wavemon.sys_info.data_is_valid, 30000), "no connection to the stand-in");
    }

    public void Dispose()
    {
        wavemon.comms.Disable();
        try { _process.Kill(); _process.WaitForExit(5000); } catch (Exception) { }
        try { Directory.Delete(folder, true); } catch (Exception) { }
    }

    public static bool WaitFor(Func<bool> condition, int timeout_ms)
    {
        var watch = Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.ElapsedMilliseconds > timeout_ms) return false;
            Thread.Sleep(50);
        }
        return true;
    }

    /// <summary>Puts the sample logs back on the device disk.</summary>
    public void RestoreDisk()
    {
        CopyFolder(sample_disk, disk);
    }

    /// <summary>
    /// Lists the sessions as the program does once connected, until a complete listing holds the
    /// expected count (a listing started before the call may still be running).
    /// </summary>
    public List<LogSessionUploader> ListSessions(int expected)
    {
        Assert.True(WaitFor(() => wavemon.sys_info.data_is_valid, 30000), "not connected");
        var done = new ManualResetEventSlim();
        Action<ProgressChangedEventArgs> on_progress = e => { if (e.ProgressPercentage == 100) done.Set(); };
        wavemon.log.ListLogProgressReported += on_progress;
        try
        {
            var watch = Stopwatch.StartNew();
            do
            {
                done.Reset();
                wavemon.log.LoadSessionList();
                if (done.Wait(5000) && wavemon.log.sessions.Count == expected) break;
            } while (watch.ElapsedMilliseconds < 20000);
            return new List<LogSessionUploader>(wavemon.log.sessions);
        }
        finally
        {
            wavemon.log.ListLogProgressReported -= on_progress;
        }
    }

    private static void CopyFolder(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
        foreach (string d in Directory.GetDirectories(from)) CopyFolder(d, Path.Combine(to, Path.GetFileName(d)));
    }
}

public class BroadbandStandIn : DeviceStandIn { public BroadbandStandIn() : base("broadband") { } }
public class LfStandIn : DeviceStandIn { public LfStandIn() : base("lf") { } }
public class LfHighSpeedProbeStandIn : DeviceStandIn { public LfHighSpeedProbeStandIn() : base("lf", "--probes 6,12") { } }

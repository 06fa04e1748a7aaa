// Serial stack (SerialDev, SerialDeviceDisk, stubs RJCP.SerialPortStream / USBClassLibrary): a transaction through
// SerialDevice/CommsImplementation over a pseudo-terminal that the USB stand-in finds by its
// setting, with the device unplugged and plugged back; the calibration listener (WavemonCalib) on such a
// pseudo-terminal standing for the optical bridge; and a disk transfer against the device stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using CommProtocol;
using RJCP.IO.Ports;
using SerialDev;
using SerialDeviceDisk;
using USBClassLibrary;
using WavemonCommands;
using Xunit;

[Collection(DeviceStandIn.COLLECTION)]
public class SerialStackTests
{
    /// <summary>The test plays the device on the master side of a pseudo-terminal.</summary>
    class Pty : IDisposable
    {
        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc")] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int close(int fd);
        [DllImport("libc")] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern int symlink(string target, string link);

        readonly int _master, _slave;
        public readonly string path;

        public Pty()
        {
            _master = posix_openpt(0x2 | 0x100 | 0x800);
            Assert.True(_master >= 0 && grantpt(_master) == 0 && unlockpt(_master) == 0);
            string slave_name = Marshal.PtrToStringAnsi(ptsname(_master));
            // Held open so the master never reads EIO while the port is closed.
            _slave = open(slave_name, 0x2 | 0x100);
            // A link of our own: terminal numbers are reused by other processes at once.
            path = Path.Combine(Path.GetTempPath(), "wm_pty_" + Guid.NewGuid().ToString("N"));
            Assert.Equal(0, symlink(slave_name, path));
        }

        public string ReadLine(int timeout_ms)
        {
            var line = new List<byte>();
            var buf = new byte[1];
            var end = DateTime.Now.AddMilliseconds(timeout_ms);
            while (DateTime.Now < end && !Encoding.ASCII.GetString(line.ToArray()).EndsWith("\r\n"))
            {
                if ((long)read(_master, buf, (IntPtr)1) == 1) line.Add(buf[0]);
                else Thread.Sleep(5);
            }
            return Encoding.ASCII.GetString(line.ToArray()).TrimEnd('\r', '\n');
        }

        public void Write(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            write(_master, bytes, (IntPtr)bytes.Length);
        }

        public void Dispose()
        {
            File.Delete(path);
            close(_slave);
            close(_master);
        }
    }

    class PlainDevice : SerialDevice
    {
        public PlainDevice()
            : base("WavemonCommands", new List<UsbDescriptionVCP> { new UsbDescriptionVCP(0x04D8, 0xF03C, new[] { 9600 }, 0, "") }, 2000, 500) { }
        protected override bool AnswersPing(SerialPortStream port, int timeout_ms) { return false; }
    }

    static void Plug(Pty pty)
    {
        Environment.SetEnvironmentVariable(UsbClass.PORTS_SETTING, "04D8:F03C=" + pty.path);
    }

    static void Echo(SerialDevice device, Pty pty, string text)
    {
        TransactionResult result = TransactionResult.UndefinedError;
        Reply reply = null;
        var transfer = new Thread(() =>
        {
            Reply r;
            result = device.comms.MakeTransfer(new CommandEcho(text), 2000, DeviceTransactionTimeout.TimeoutType.FromCmdSent, device.ParseResponse, out r);
            reply = r;
        });
        transfer.Start();
        Assert.Equal("ECHO " + text, pty.ReadLine(2000));
        pty.Write(text + "\r\n");
        transfer.Join();
        Assert.Equal(TransactionResult.Ok, result);
        Assert.Equal(text, Assert.IsType<ReplyEcho>(reply).result_str);
    }

    [Fact]
    public void CalibrationListenerReturnsTheBridgesLastFrame()
    {
        using (var pty = new Pty())
        {
            Environment.SetEnvironmentVariable(UsbClass.PORTS_SETTING, "0403:7BC8=" + pty.path);
            var listener = new WavemonCalib.WavemonCalibrationListener();
            try
            {
                Wavemon.WavemonCalibrationData frame = null;
                pty.Write("Ref_mV:1000.00;1/WP03/DC\tmVEx:-0.024708\tFEx:22.1025\tmVEy:-0.085665\tFEy:14.5032\tmVEz:-0.048942\tFEz:7.7209\r\n");
                Assert.True(DeviceStandIn.WaitFor(() => listener.GetCalibrationData(out frame), 5000), "no frame");
                Assert.Equal(1000f, frame.reference_voltage_mV);
                var probe = Assert.Single(frame.adjustment_data.samples);
                Assert.Equal(3, (int)probe.Key);
                Assert.Equal(22.1025, probe.Value.data[0].field.x, 4);
                // With no total field in the record, the total is the axes' root-sum-square.
                Assert.Equal(27.540, probe.Value.data[0].field.total, 3);
                // A malformed line gives nothing.
                pty.Write("Ref_mV:1000.00;1/WP03/DC\tmVEx:none\r\n");
                Assert.False(DeviceStandIn.WaitFor(() => listener.GetCalibrationData(out frame), 1500));
            }
            finally
            {
                listener.comms.Disable();
            }
        }
    }

    [Fact]
    public void TransactionOverPtyFoundByUsbSettingSurvivesReplug()
    {
        var pty = new Pty();
        PlainDevice device = null;
        try
        {
            Plug(pty);
            device = new PlainDevice();
            Assert.True(device.is_attached);
            Echo(device, pty, "7");

            // Unplugged: the port goes away and the detach is reported.
            bool detached = false, attached = false;
            device.comms.OnDetached += () => detached = true;
            device.comms.OnAttached += () => attached = true;
            pty.Dispose();
            Assert.True(DeviceStandIn.WaitFor(() => detached && !device.is_attached, 5000));

            // Plugged back (another terminal): found again and usable.
            pty = new Pty();
            Plug(pty);
            Assert.True(DeviceStandIn.WaitFor(() => attached && device.is_attached, 5000));
            Echo(device, pty, "plugged");
        }
        finally
        {
            if (device != null) device.comms.Disable();
            pty.Dispose();
            Environment.SetEnvironmentVariable(UsbClass.PORTS_SETTING, null);
        }
    }
}

[Collection(DeviceStandIn.COLLECTION)]
public class SerialDiskTransferTests : IClassFixture<BroadbandStandIn>
{
    readonly BroadbandStandIn _standin;
    public SerialDiskTransferTests(BroadbandStandIn standin) { _standin = standin; }

    [Fact]
    public void GetFileOfSeveralChunksReplacesAStalePcCopy()
    {
        // 10001 bytes: several FILE_READ_BIN chunks and a CRC over zero padding.
        byte[] data = new byte[10001];
        new Random(5).NextBytes(data);
        File.WriteAllBytes(Path.Combine(_standin.disk, "CHUNKS.BIN"), data);
        // A PC copy of the same size but other content must fail the CRC check and be replaced.
        string local = Path.Combine(_standin.folder, "pc", "CHUNKS.BIN");
        Directory.CreateDirectory(Path.GetDirectoryName(local));
        File.WriteAllBytes(local, new byte[data.Length]);

        var done = new ManualResetEventSlim();
        SerialDiskOpCompleteEventArgs result = null;
        _standin.wavemon.disk.GetFile(local, @"A:\CHUNKS.BIN", (s, e) => { result = e; done.Set(); });

        Assert.True(done.Wait(30000), "no completion");
        Assert.True(result.transfer_ok);
        Assert.Equal(data, File.ReadAllBytes(local));
    }

    [Fact]
    public void ListingInFlightAcrossRebootFailsAndNextListingWorks()
    {
        // The device reboots 300 ms after answering RESET: the count asked meanwhile is never
        // answered, and the replies on the port found again belong to other commands.
        Assert.True(_standin.wavemon.settings.Reset());
        FileSystem.DiskFolderContent content = null;
        Assert.False(_standin.wavemon.disk.FolderGetContentBlocking(@"A:\LOG\2024\05\14\", out content));
        Assert.True(DeviceStandIn.WaitFor(() => _standin.wavemon.disk.FolderGetContentBlocking(@"A:\LOG\2024\05\14\", out content), 20000));
        Assert.Equal(2, content.files.Count);
    }
}

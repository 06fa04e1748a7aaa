// Stand-in for the USB enumeration library the code calls (namespace USBClassLibrary), which no
// registry serves. Only the members the code calls. On Linux it finds USB serial ports by VID/PID
// (and product string) from sysfs, polls for them to appear and vanish, and also lists the ports
// named by the environment variable WAVEMON_USB_PORTS ("VID:PID=path" pairs, hex ids, separated by
// ';'), so a device stand-in on a pseudo-terminal is found like a plugged device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using RJCP.IO.Ports;

namespace USBClassLibrary
{
    public class UsbDescriptionVCP
    {
        public uint vid { get; private set; }
        public uint pid { get; private set; }
        public int[] baudrates { get; private set; }
        public uint port_com_order { get; private set; }
        public string ftdi_description { get; private set; }

        public UsbDescriptionVCP(uint vid, uint pid, int[] baudrates, uint port_com_order, string ftdi_description)
        {
            this.vid = vid;
            this.pid = pid;
            this.baudrates = baudrates;
            this.port_com_order = port_com_order;
            this.ftdi_description = ftdi_description ?? string.Empty;
        }
    }

    public class CommChannelStateChangedEventArgs : EventArgs
    {
        public bool is_connected { get; private set; }

        public CommChannelStateChangedEventArgs(bool is_connected)
        {
            this.is_connected = is_connected;
        }
    }

    /// <summary>One serial port of an attached USB device.</summary>
    public class UsbVirtualComPort
    {
        public string name { get; private set; }
        public SerialPortStream port { get; private set; }
        public event Action<UsbVirtualComPort> NoLongerAvailable;

        internal string identity;

        internal UsbVirtualComPort(string name, string identity, int baudrate)
        {
            this.name = name;
            this.identity = identity;
            port = new SerialPortStream(name, baudrate, 8, Parity.None, StopBits.One, Handshake.None);
        }

        internal void RaiseNoLongerAvailable()
        {
            Action<UsbVirtualComPort> handler = NoLongerAvailable;
            if (handler != null)
            {
                try { handler(this); }
                catch (Exception) { }
            }
        }
    }

    /// <summary>
    /// The enumerator: scans sysfs and the setting every 500 ms and hands the serial ports found to
    /// the channels made on it.
    /// </summary>
    public class UsbClass
    {
        public const string PORTS_SETTING = "WAVEMON_USB_PORTS";
        private const int SCAN_PERIOD_MS = 500;

        internal class FoundPort
        {
            public uint vid, pid;
            public string product;      // null when not known (ports named by the setting)
            public int interface_number;
            public string name;         // device path
            public string identity;     // what the path resolves to; a change means another device
        }

        private readonly List<UsbCommChannel> _channels = new List<UsbCommChannel>();
        private Timer _timer;
        private int _scanning = 0;

        internal void Register(UsbCommChannel channel)
        {
            lock (_channels)
            {
                _channels.Add(channel);
                if (_timer == null)
                { _timer = new Timer(_ => ScanAndUpdate(), null, SCAN_PERIOD_MS, SCAN_PERIOD_MS); }
            }
            channel.Update(Scan());
        }

        private void ScanAndUpdate()
        {
            if (Interlocked.Exchange(ref _scanning, 1) == 1) { return; }
            try
            {
                List<FoundPort> found = Scan();
                UsbCommChannel[] channels;
                lock (_channels) { channels = _channels.ToArray(); }
                foreach (UsbCommChannel channel in channels)
                { channel.Update(found); }
            }
            catch (Exception) { }
            finally { _scanning = 0; }
        }

        internal static List<FoundPort> Scan()
        {
            List<FoundPort> found = new List<FoundPort>();
            ScanSysfs(found);
            ScanSetting(found);
            return found;
        }

        private static void ScanSysfs(List<FoundPort> found)
        {
            const string TTY_CLASS = "/sys/class/tty";
            if (!Directory.Exists(TTY_CLASS)) { return; }
            foreach (string tty in Directory.GetDirectories(TTY_CLASS))
            {
                string dir = RealPath(Path.Combine(tty, "device"));
                int interface_number = 0;
                bool has_interface = false;
                // Walk up from the tty's device to the USB device holding the ids.
                while (dir != null && dir.StartsWith("/sys/devices/") && !File.Exists(Path.Combine(dir, "idVendor")))
                {
                    string if_file = Path.Combine(dir, "bInterfaceNumber");
                    if (!has_interface && File.Exists(if_file))
                    { has_interface = int.TryParse(ReadText(if_file), NumberStyles.HexNumber, null, out interface_number); }
                    dir = Path.GetDirectoryName(dir);
                }
                if (dir == null || !dir.StartsWith("/sys/devices/")) { continue; }
                uint vid, pid;
                if (uint.TryParse(ReadText(Path.Combine(dir, "idVendor")), NumberStyles.HexNumber, null, out vid)
                 && uint.TryParse(ReadText(Path.Combine(dir, "idProduct")), NumberStyles.HexNumber, null, out pid))
                {
                    string name = "/dev/" + Path.GetFileName(tty);
                    found.Add(new FoundPort
                    {
                        vid = vid, pid = pid,
                        product = ReadText(Path.Combine(dir, "product")) ?? string.Empty,
                        interface_number = interface_number,
                        name = name,
                        identity = RealPath(Path.Combine(tty, "device")),
                    });
                }
            }
        }

        private static void ScanSetting(List<FoundPort> found)
        {
            string setting = Environment.GetEnvironmentVariable(PORTS_SETTING);
            if (string.IsNullOrEmpty(setting)) { return; }
            int order = 0;
            foreach (string entry in setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = entry.IndexOf('=');
                string[] ids = eq > 0 ? entry.Substring(0, eq).Trim().Split(':') : new string[0];
                uint vid, pid;
                if (ids.Length != 2
                 || !uint.TryParse(ids[0], NumberStyles.HexNumber, null, out vid)
                 || !uint.TryParse(ids[1], NumberStyles.HexNumber, null, out pid))
                { continue; }
                string path = entry.Substring(eq + 1).Trim();
                // A path that does not exist (or a link to nothing) is a device not plugged in.
                string identity = RealPath(path);
                if (identity != null && File.Exists(identity))
                {
                    found.Add(new FoundPort { vid = vid, pid = pid, product = null, interface_number = order++, name = path, identity = identity });
                }
            }
        }

        private static string ReadText(string file)
        {
            try { return File.Exists(file) ? File.ReadAllText(file).Trim() : null; }
            catch (Exception) { return null; }
        }

        [DllImport("libc")] private static extern IntPtr realpath(string path, IntPtr resolved);
        [DllImport("libc")] private static extern void free(IntPtr ptr);

        internal static string RealPath(string path)
        {
            IntPtr p = realpath(path, IntPtr.Zero);
            if (p == IntPtr.Zero) { return null; }
            string ret = Marshal.PtrToStringAnsi(p);
            free(p);
            return ret;
        }
    }

    /// <summary>
    /// The serial ports of the USB device(s) with one VID/PID (and product string, when one is
    /// given), kept up to date by the UsbClass it was made on.
    /// </summary>
    public class UsbCommChannel
    {
        private List<UsbVirtualComPort> _ports = new List<UsbVirtualComPort>();
        private readonly object _update_lock = new object();

        public UsbDescriptionVCP usb_description { get; private set; }
        public event Action Attached;

        public bool is_attached { get { return _ports.Count > 0; } }

        /// <summary>A snapshot: the list is replaced, never changed, when ports come and go.</summary>
        public IList<UsbVirtualComPort> virtual_serial_ports { get { return _ports; } }

        public UsbCommChannel(UsbClass usb, uint vid, uint pid, int[] baudrates, string ftdi_description)
        {
            usb_description = new UsbDescriptionVCP(vid, pid, baudrates, 0, ftdi_description);
            usb.Register(this);
        }

        internal void Update(List<UsbClass.FoundPort> found)
        {
            List<UsbVirtualComPort> gone, added;
            lock (_update_lock)
            {
                List<UsbClass.FoundPort> mine = found
                    .Where(f => f.vid == usb_description.vid && f.pid == usb_description.pid
                             && (f.product == null || usb_description.ftdi_description.Length == 0 || f.product == usb_description.ftdi_description))
                    .OrderBy(f => f.interface_number).ThenBy(f => f.name, StringComparer.Ordinal)
                    .ToList();
                List<UsbVirtualComPort> old_ports = _ports;
                List<UsbVirtualComPort> new_ports = new List<UsbVirtualComPort>();
                added = new List<UsbVirtualComPort>();
                foreach (UsbClass.FoundPort f in mine)
                {
                    UsbVirtualComPort p = old_ports.FirstOrDefault(o => o.name == f.name && o.identity == f.identity);
                    if (p == null)
                    {
                        p = new UsbVirtualComPort(f.name, f.identity, usb_description.baudrates[0]);
                        added.Add(p);
                    }
                    new_ports.Add(p);
                }
                gone = old_ports.Where(o => !new_ports.Contains(o)).ToList();
                _ports = new_ports;
            }
            foreach (UsbVirtualComPort p in gone)
            {
                try { p.port.Close(); }
                catch (Exception) { }
                p.RaiseNoLongerAvailable();
            }
            Action handler = Attached;
            if (added.Count > 0 && handler != null)
            {
                try { handler(); }
                catch (Exception) { }
            }
        }
    }

    /// <summary>Watches whether a USB device with one VID/PID is plugged in (any USB device, from sysfs).</summary>
    public class UsbWatcherByVidPidSingleDevice
    {
        private readonly uint _vid, _pid;
        private readonly Timer _timer;
        private bool _is_connected;

        public event Action OnAttached;
        public event Action OnDettached;

        public bool is_connected { get { return _is_connected; } }

        public UsbWatcherByVidPidSingleDevice(uint vid, uint pid)
        {
            _vid = vid;
            _pid = pid;
            _is_connected = IsPresent();
            _timer = new Timer(_ => Check(), null, 1000, 1000);
        }

        private void Check()
        {
            bool now = IsPresent();
            if (now == _is_connected) { return; }
            _is_connected = now;
            Action handler = now ? OnAttached : OnDettached;
            if (handler != null)
            {
                try { handler(); }
                catch (Exception) { }
            }
        }

        private bool IsPresent()
        {
            const string USB_DEVICES = "/sys/bus/usb/devices";
            if (!Directory.Exists(USB_DEVICES)) { return false; }
            foreach (string dir in Directory.GetDirectories(USB_DEVICES))
            {
                uint vid, pid;
                string v = Path.Combine(dir, "idVendor"), p = Path.Combine(dir, "idProduct");
                if (File.Exists(v) && File.Exists(p)
                 && uint.TryParse(File.ReadAllText(v).Trim(), NumberStyles.HexNumber, null, out vid)
                 && uint.TryParse(File.ReadAllText(p).Trim(), NumberStyles.HexNumber, null, out pid)
                 && vid == _vid && pid == _pid)
                { return true; }
            }
            return false;
        }
    }
}

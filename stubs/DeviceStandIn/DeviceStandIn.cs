// Stand-in for the WaveMon measuring device (a broadband or an LF unit), used where no real device
// is attached. It is not the device's firmware: it creates a pseudo-terminal, links the terminal's
// slave side at a path it prints (--link), and answers the device's text protocol on it: one command
// line "CMD p1 p2 ...\r\n" in, exactly one reply line "...\r\n" out, no echo, "ERROR ..." for what it
// refuses. The commands and replies are those of WavemonCommands (and the CAL_DATA_GET of WavemonCalibratorCommands).
// State (system info, clock, EEPROM variables, settings, probes, GPS, FPGA registers) is kept in
// memory, so what the program writes it later reads back. The device disk A:\ is a folder: by
// default a fresh copy of the sample disk of the chosen product (disk-broadband or disk-lf).
// A RESET drops the link for a moment (a reboot); after a firmware file was written and the EEPROM
// update variables set, the device comes back running that image, with the version its mark names.
//
// Start: mono DeviceStandIn.exe [--product broadband|lf] [--link /tmp/wavemon0] [--disk DIR]
//                               [--serial 23WMB00042] [--fw 1.25] [--probes 7,12] [-v]
// --probes fits other probes than the product's two, by type number (ProbeSpecs.Probes.ProbeType).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace DeviceStandIn
{
    /// <summary>libc calls for the pseudo-terminal (System.IO.Ports cannot drive one under Mono).</summary>
    static class Native
    {
        public const int O_RDWR = 2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800, EAGAIN = 11;
        public const short POLLIN = 1;

        [StructLayout(LayoutKind.Sequential)]
        public struct PollFd { public int fd; public short events; public short revents; }

        [DllImport("libc", SetLastError = true)] public static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] public static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] public static extern int unlockpt(int fd);
        [DllImport("libc", SetLastError = true)] public static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] public static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] public static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] public static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] public static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] public static extern int poll([In, Out] PollFd[] fds, uint nfds, int timeout_ms);
        [DllImport("libc", SetLastError = true)] public static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc", SetLastError = true)] public static extern int tcsetattr(int fd, int actions, byte[] termios);
        [DllImport("libc")] public static extern void cfmakeraw(byte[] termios);
        [DllImport("libc", SetLastError = true)] public static extern int symlink(string target, string link_path);
        [DllImport("libc", SetLastError = true)] public static extern int unlink(string path);
    }

    /// <summary>A reply "ERROR ..." for a command the device refuses.</summary>
    class Refused : Exception { public Refused(string msg) : base(msg) { } }

    class Probe
    {
        public int index;
        public string serial, date = "2023-03-01", adjustment = "1;1;1", ref_0 = "I", ref_1 = "A";
        public string avg_type = "tumbling", field, data_type = "FREQ";
        public uint version, probe_class;
        public int[] adc;
        public int avg_interval_s = 360, gain = 0, num_gains = 4, gain_mode = 1, limit;
        public float alarm_0 = 50, alarm_1 = 100;
        public List<int> limits;
        public double level, dc_level;    // what the probe "measures"
    }

    class Device
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly uint[] CrcTable = Enumerable.Range(0, 256).Select(i =>
        {
            uint c = (uint)i;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
            return c;
        }).ToArray();

        public bool reboot_requested;
        public readonly string root;
        readonly bool lf;
        string product, serial, hw_version = "1.0";
        uint fw_major, fw_minor, btl_major = 1, btl_minor = 2;
        readonly DateTime fw_date = new DateTime(2023, 6, 1, 12, 0, 0);
        TimeSpan clock_offset = TimeSpan.Zero;
        readonly System.Diagnostics.Stopwatch uptime = System.Diagnostics.Stopwatch.StartNew();
        readonly Dictionary<string, uint> eeprom = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<uint, uint> fpga = new Dictionary<uint, uint>();
        bool gps_on = true, avg_on_leds = true, double_tap = false, snooze = false;
        string powerline = "50", log_intervals = "0.000000_60,50.000000_10", signals_0 = "B", signals_1 = "BV";
        readonly List<Probe> probes = new List<Probe>();
        readonly Dictionary<string, Func<string[], string>> commands;

        public Device(bool lf_, string serial_, uint fw_major_, uint fw_minor_, string disk_root, int[] probe_types = null)
        {
            lf = lf_;
            product = lf ? "WAVEMON-LF" : "WAVEMON";
            serial = serial_;
            fw_major = fw_major_;
            fw_minor = fw_minor_;
            root = disk_root;
            foreach (var v in new[] { "VAR_GPS_ON", "GPS_init" }) eeprom[v] = 1;
            eeprom["APP_version_major"] = fw_major;
            eeprom["APP_version_minor"] = fw_minor;
            eeprom["BTL_version_major"] = btl_major;
            eeprom["BTL_version_minor"] = btl_minor;
            fpga[0] = 0x5746;                  // ID
            fpga[1] = lf ? 0x0102u : 0u;       // REVISION: high byte major, low byte minor
            // Probe serials as the program writes them: 2 serial digits + "WP" + type (ProbeSpecs.Probes.ProbeType:
            // ELECTRIC_8 1, MAGNETIC_8 2, MAGNETIC_DC 3, MAGNETIC_400kHz 4) + 4 serial digits.
            string yy = serial.Substring(0, 2), nnnn = serial.Length >= 10 ? serial.Substring(6, 4) : "0000";
            if (lf)
            {
                // Limit ids (ProbeSpecs.Limit.Id): the EU 2013/35 ones (9-11) and LF Thorax, Limbs, Head (26-28).
                var lf_limits = new List<int> { 9, 10, 11, 26, 27, 28 };
                probes.Add(new Probe { serial = yy + "WP03" + nnnn, field = "H", adc = new[] { 0, 1, 2 }, limits = lf_limits, limit = 26, level = 0.45, dc_level = 48.0 });
                probes.Add(new Probe { serial = yy + "WP04" + nnnn, field = "H", adc = new[] { 3, 4, 5 }, limits = lf_limits, limit = 26, level = 0.12, dc_level = 0 });
            }
            else
            {
                // Model letter B: FCC sensor class 1, limits FCC general public and occupational (13, 14).
                probes.Add(new Probe { serial = yy + "WP01" + nnnn, field = "E", adc = new[] { 4, 0, 5 }, probe_class = 1, limits = new List<int> { 13, 14 }, limit = 13, level = 1.25, dc_level = 0 });
                probes.Add(new Probe { serial = yy + "WP02" + nnnn, field = "H", adc = new[] { 1, 2, 3 }, probe_class = 1, limits = new List<int> { 13, 14 }, limit = 13, level = 0.0034, dc_level = 0 });
            }
            if (probe_types != null)
            {
                // --probes: other probes fitted in the slots, by type number; E field for the electric types
                // (ELECTRIC_8 1, ELECTRIC_60 5, HIGH_SPEED_E_FIELD 6, PB_FL_S3D_9k 8, PB_FL_S3DL_27k 9, PB_FL_P3D_27k 10), else H.
                var limits = probes[0].limits;
                probes.Clear();
                foreach (int t in probe_types)
                {
                    bool e = new[] { 1, 5, 6, 8, 9, 10 }.Contains(t);
                    probes.Add(new Probe { serial = $"{yy}WP{t:00}{nnnn}", field = e ? "E" : "H", adc = Enumerable.Range(3 * probes.Count, 3).ToArray(), limits = limits, limit = limits[0],
                        level = e ? 1.25 : 0.45, dc_level = t == 3 || t == 12 ? 48.0 : 0 });
                }
            }
            for (int i = 0; i < probes.Count; i++) probes[i].index = i;
            commands = BuildCommands();
        }

        public string Describe() { return $"{product} {serial} fw {fw_major}.{fw_minor:00}"; }

        /// <summary>Answers one command line with one reply line (without the CRLF).</summary>
        public string Handle(string line)
        {
            string[] tokens = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length == 0) return "ERROR empty command";
            Func<string[], string> handler;
            if (!commands.TryGetValue(tokens[0], out handler)) return "ERROR unknown command " + tokens[0];
            try
            {
                string reply = handler(tokens.Skip(1).ToArray());
                return string.IsNullOrEmpty(reply) ? "ERROR empty reply" : reply;
            }
            catch (Refused e) { return "ERROR " + e.Message; }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is FormatException)
            {
                return "ERROR " + e.Message.Replace("\r", " ").Replace("\n", " ");
            }
        }

        #region Parameter helpers
        static void Need(string[] p, int n) { if (p.Length < n) throw new Refused($"expected {n} parameters"); }
        static int Int(string s) { int v; if (!int.TryParse(s, NumberStyles.Integer, Inv, out v)) throw new Refused("not an integer: " + s); return v; }
        static uint UInt(string s) { uint v; if (!uint.TryParse(s, NumberStyles.Integer, Inv, out v)) throw new Refused("not an unsigned integer: " + s); return v; }
        static float Flt(string s) { float v; if (!float.TryParse(s, NumberStyles.Float, Inv, out v)) throw new Refused("not a number: " + s); return v; }
        static string F(double d) { return d.ToString("0.######", Inv); }
        static string B(bool b) { return b ? "1" : "0"; }
        static bool OnOff(string[] p)
        {
            Need(p, 1);
            if (p[0] == "1" || p[0].Equals("true", StringComparison.OrdinalIgnoreCase)) return true;
            if (p[0] == "0" || p[0].Equals("false", StringComparison.OrdinalIgnoreCase)) return false;
            throw new Refused("expected 1 or 0");
        }
        Probe P(string[] p)
        {
            Need(p, 1);
            int i = Int(p[0]);
            if (i < 0 || i >= probes.Count) throw new Refused("no probe " + p[0]);
            return probes[i];
        }
        uint Ee(string name) { uint v; return eeprom.TryGetValue(name, out v) ? v : 0; }
        string EeLine(string name) { return $"{name} 0x{Ee(name):X2}"; }
        #endregion

        #region Disk
        /// <summary>Maps "A:\DIR\FILE" (backslashes; slashes are taken too) into the disk folder, matching
        /// names without regard to case as the device's FAT disk does.</summary>
        string Local(string device_path)
        {
            string p = device_path.Replace('/', '\\');
            if (!p.StartsWith("A:", StringComparison.OrdinalIgnoreCase)) throw new Refused("path not on A: " + device_path);
            string cur = root;
            foreach (string part in p.Substring(2).Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (part == "." || part == "..") throw new Refused("bad path " + device_path);
                string next = Path.Combine(cur, part);
                if (!File.Exists(next) && !Directory.Exists(next) && Directory.Exists(cur))
                    next = Directory.EnumerateFileSystemEntries(cur).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase)) ?? next;
                cur = next;
            }
            return cur;
        }

        string Folder(string device_path)
        {
            string dir = Local(device_path);
            if (!Directory.Exists(dir)) throw new Refused("no folder " + device_path);
            return dir;
        }

        static List<string> Entries(string dir)
        {
            return Directory.GetDirectories(dir).Select(d => Path.GetFileName(d) + ",D")
                .Concat(Directory.GetFiles(dir).Select(f => Path.GetFileName(f) + ",F"))
                .Where(e => !e.StartsWith(".")).OrderBy(e => e, StringComparer.Ordinal).ToList();
        }

        static void DeleteContents(string dir)
        {
            foreach (string f in Directory.GetFiles(dir)) File.Delete(f);
            foreach (string d in Directory.GetDirectories(dir)) Directory.Delete(d, true);
        }

        /// <summary>CRC-32 (IEEE) of the file zero-padded to a multiple of 4 bytes, as the program computes it.</summary>
        static uint FileCrc(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            Array.Resize(ref data, (data.Length + 3) / 4 * 4);
            return Crc32(data);
        }

        static uint Crc32(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data) c = CrcTable[(c ^ b) & 0xFF] ^ (c >> 8);
            return ~c;
        }

        long DiskUsed() { return new DirectoryInfo(root).GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length); }
        #endregion

        /// <summary>The reboot after RESET: the firmware image that the EEPROM update variables name is installed.</summary>
        public void Reboot()
        {
            reboot_requested = false;
            if (Ee("SYS_UPDATE_REQ") == 1)
            {
                // Each version is two ASCII digits, tens first.
                long major = (Ee("SYS_MAJOR_H") - '0') * 10L + (Ee("SYS_MAJOR_L") - '0');
                long minor = (Ee("SYS_MINOR_H") - '0') * 10L + (Ee("SYS_MINOR_L") - '0');
                string image = Local($"A:\\SYSTEM\\UPDATES\\WM{major:00}_{minor:00}.BIN");
                if (major >= 0 && major < 100 && minor >= 0 && minor < 100 && File.Exists(image))
                {
                    // The installed program reports the version its image was built as, where the image names one.
                    // (A PIC24 image holds two program bytes in each four.)
                    byte[] program = File.ReadAllBytes(image).Where((b, i) => i % 4 < 2).ToArray();
                    Match built = Regex.Match(System.Text.Encoding.ASCII.GetString(program), @"__BRAVEVIK'S__ \S+ ([0-9]+)\.([0-9]+)");
                    if (built.Success) { major = long.Parse(built.Groups[1].Value); minor = long.Parse(built.Groups[2].Value); }
                    fw_major = (uint)major;
                    fw_minor = (uint)minor;
                    eeprom["APP_version_major"] = fw_major;
                    eeprom["APP_version_minor"] = fw_minor;
                }
                eeprom["SYS_UPDATE_REQ"] = 0;
            }
            // The FPGA loads the newest bitstream A:\FPGA\FPGAMMmm.BIN, if there is one.
            string fpga_dir = Local("A:\\FPGA");
            if (Directory.Exists(fpga_dir))
            {
                string newest = Directory.GetFiles(fpga_dir).Select(Path.GetFileName)
                    .Where(n => Regex.IsMatch(n, @"^FPGA[0-9]{4}\.BIN$", RegexOptions.IgnoreCase)).OrderBy(n => n, StringComparer.OrdinalIgnoreCase).LastOrDefault();
                if (newest != null) fpga[1] = uint.Parse(newest.Substring(4, 2)) << 8 | uint.Parse(newest.Substring(6, 2));
            }
        }

        string SampleLine(Probe pr)
        {
            double t = uptime.Elapsed.TotalSeconds;
            Func<double, string> group = v => string.Join(";", new[] { v, v * 0.58, v * 0.52, v * 0.63, v * 11.0, v * 9.9, v * 12.0, 0.01, 0.012, 0.011 }.Select(F));
            double rms = pr.level * (1 + 0.1 * Math.Sin(t / 5 + pr.index));
            return $"rms/{F(pr.level)};{group(rms)} peak/{group(rms * 1.41)} dc/{group(pr.dc_level)} stamp_ms/{(long)uptime.Elapsed.TotalMilliseconds}";
        }

        Dictionary<string, Func<string[], string>> BuildCommands()
        {
            var c = new Dictionary<string, Func<string[], string>>(StringComparer.OrdinalIgnoreCase);

            // System
            c["ECHO"] = p => { Need(p, 1); return string.Join(" ", p); };
            c["SYS_INFO_GET"] = p => $"{product} {serial} {hw_version} {fw_major}.{fw_minor:00} {fw_date:yyyy-MM-dd HH:mm:ss} {btl_major}.{btl_minor:00}";
            c["DEVICE_SERIAL_SET"] = p =>
            {
                Need(p, 1);
                if (!Regex.IsMatch(p[0], lf ? "^[0-9]{2}LF[A-Z][0-9]{5}$" : "^[0-9]{2}WM[A-Z][0-9]{5}$")) throw new Refused("bad serial " + p[0]);
                return serial = p[0];
            };
            c["GETSYSTIME"] = p => "GET: " + (DateTime.Now + clock_offset).ToString("yyyy-MM-dd HH:mm:ss", Inv);
            c["SETSYSTIME"] = p =>
            {
                Need(p, 2);
                DateTime t;
                if (!DateTime.TryParseExact(p[0] + " " + p[1], "yyyy-MM-dd HH:mm:ss", Inv, DateTimeStyles.None, out t)) throw new Refused("bad date");
                clock_offset = t - DateTime.Now;
                return "SET: " + t.ToString("yyyy-MM-dd HH:mm:ss", Inv);
            };
            c["TIMESTAMP_MS_GET"] = p => ((int)uptime.ElapsedMilliseconds).ToString(Inv);
            c["WAIT_US"] = p =>
            {
                Need(p, 2);
                long us = (long)Int(p[0]) * Math.Max(1, Int(p[1]));
                var sw = System.Diagnostics.Stopwatch.StartNew();
                Thread.Sleep((int)Math.Min(1000, us / 1000));
                return ((long)(sw.Elapsed.TotalMilliseconds * 1000)).ToString(Inv);
            };
            c["GETCRC"] = p => { Need(p, 1); return Crc32(Encoding.ASCII.GetBytes(string.Join(" ", p))).ToString("X8"); };
            c["UC_MODEL"] = p => "PIC24FJ256GB406_ID PIC24F B5";
            c["GETSYSFLAGS"] = p =>
            {
                Need(p, 1);
                string n = p[0].ToUpperInvariant();
                bool v;
                switch (n)
                {
                    case "SF_DEMO_MODE": v = Ee("VAR_DEMO_MODE_ENABLED") == 1; break;
                    case "CALIB": v = Ee("VAR_CALIBRATION_MODE") == 1; break;
                    case "SF_SNOOZE_ENABLED": v = snooze; break;
                    case "FPGA_OK": case "FLAG_SLIP": v = lf; break;
                    default:
                        v = new[] { "USB_INIT", "FS_INIT", "GPS_INIT", "CHARGE_INIT", "BATTERY_OK", "FLAG_SYS_INIT_COMPLETE", "ACCELEROMETER_OK", "BAROMETER_OK" }.Contains(n);
                        break;
                }
                return p[0] + (v ? " true" : " false");
            };
            c["RESET"] = p => { reboot_requested = true; return "1"; };
            c["EEPROM_VAR_GET"] = p =>
            {
                Need(p, 1);
                if (!Regex.IsMatch(p[0], "^[A-Za-z_][A-Za-z0-9_]*$")) throw new Refused("bad variable " + p[0]);
                return EeLine(p[0]);
            };
            c["EEPROM_VAR_SET"] = p =>
            {
                Need(p, 2);
                if (!Regex.IsMatch(p[0], "^[A-Za-z_][A-Za-z0-9_]*$")) throw new Refused("bad variable " + p[0]);
                eeprom[p[0]] = UInt(p[1]);
                return EeLine(p[0]);
            };

            // Peripherals
            c["BEEP"] = p => { Need(p, 4); return "1"; };
            c["VIBRATE"] = p => { Need(p, 5); return "1"; };
            c["SET_LED"] = p => { Need(p, 5); return "1"; };
            c["ACCELEROMETER_IS_ALIVE"] = p => "1";
            c["BAROMETER_IS_ALIVE"] = p => "1";
            c["BAROMETER_GET_ALTITUDE_IN_METERS"] = p => F(12.0 + Math.Sin(uptime.Elapsed.TotalSeconds / 30));
            // Battery voltage and temperature are fixed replies here, where a device reports
            // values it measures, so the program always sees the same battery state.
            c["BAT_VOLTAGE_GET"] = p => "3950";
            c["BAT_TEMPERATURE_GET"] = p => "24";
            // GPS_DATA_GET and GPS_SATS_GET give one fixed position and a fixed satellite count
            // whenever both the GPS_ON setting and the VAR_GPS_ON EEPROM variable are on, rather
            // than a fix from a receiver.
            c["GPS_DATA_GET"] = p => gps_on && Ee("VAR_GPS_ON") == 1 ? "1 41.385100 2.173400" : "0 0.000000 0.000000";
            c["GPS_SATS_GET"] = p => gps_on && Ee("VAR_GPS_ON") == 1 ? "7" : "0";
            c["FPGA_READ"] = p => { Need(p, 1); uint a = UInt(p[0]), v; fpga.TryGetValue(a, out v); return $"{a} {v}"; };
            c["FPGA_WRITE"] = p => { Need(p, 2); uint a = UInt(p[0]); fpga[a] = UInt(p[1]); return $"{a} {fpga[a]}"; };

            // On/off settings and other settings
            c["GPS_ON_GET"] = p => B(gps_on);
            c["GPS_ON_SET"] = p => B(gps_on = OnOff(p));
            c["AVG_ON_LEDS_GET"] = p => B(avg_on_leds);
            c["AVG_ON_LEDS_SET"] = p => B(avg_on_leds = OnOff(p));
            c["DOUBLE_TAP_ON_GET"] = p => B(double_tap);
            c["DOUBLE_TAP_ON_SET"] = p => B(double_tap = OnOff(p));
            c["SNOOZE_ENABLED_GET"] = p => B(snooze);
            c["SNOOZE_ENABLED_SET"] = p => B(snooze = OnOff(p));
            c["POWERLINE_GET"] = p => powerline;
            c["POWERLINE_SET"] = p => { Need(p, 1); return powerline = p[0]; };
            c["LOG_INTERVALS_GET"] = p => log_intervals;
            c["LOG_INTERVALS_SET"] = p =>
            {
                Need(p, 1);
                foreach (string interval in p[0].Split(','))
                {
                    string[] parts = interval.Split('_');
                    if (parts.Length != 2) throw new Refused("bad interval " + interval);
                    Flt(parts[0]);
                    Int(parts[1]);
                }
                return log_intervals = p[0];
            };
            c["SIGNALS_GET"] = p => signals_0 + " " + signals_1;
            c["SIGNALS_SET"] = p => { Need(p, 2); signals_0 = p[0]; signals_1 = p[1]; return signals_0 + " " + signals_1; };

            // Probes
            c["PROBE_GET_MAX_NUM"] = p => probes.Count.ToString(Inv);
            // PROBES_INIT does nothing to the probes and always answers "1"; the probe list is
            // built once, in the constructor.
            c["PROBES_INIT"] = p => "1";
            c["PROBES_SAMPLING_TIME_GET"] = p => "48 50";
            c["PROBE_ADC_TIME_GET"] = p => { P(p); return "95 100"; };
            c["ADC_GET_SAMPLE"] = p => { Need(p, 1); return (2048 + 7 * Int(p[0]) + (int)(5 * Math.Sin(uptime.Elapsed.TotalSeconds))).ToString(Inv); };
            c["PROBE_SAMPLE_GET"] = p => SampleLine(P(p));
            c["PROBE_INFO_GET"] = p => { var pr = P(p); return $"{pr.serial} {pr.date} {pr.version} {pr.probe_class}"; };
            c["PROBE_SERIAL_SET"] = p => { var pr = P(p); Need(p, 2); return pr.serial = p[1]; };
            c["PROBE_DATE_SET"] = p =>
            {
                var pr = P(p);
                Need(p, 2);
                DateTime d;
                if (!DateTime.TryParse(p[1], Inv, DateTimeStyles.None, out d)) throw new Refused("bad date " + p[1]);
                pr.date = p[1];
                return "1";
            };
            c["PROBE_VERSION_SET"] = p => { var pr = P(p); Need(p, 2); pr.version = UInt(p[1]); return "1"; };
            c["PROBE_CLASS_SET"] = p => { var pr = P(p); Need(p, 2); pr.probe_class = UInt(p[1]); return "1"; };
            c["PROBE_ADJUSTMENT_GET"] = p => P(p).adjustment;
            c["PROBE_ADJUSTMENT_SET"] = p =>
            {
                var pr = P(p);
                string adjustment = p.Length > 1 ? p[1] : ";";    // an empty list arrives as no parameter
                foreach (string f in adjustment.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) Flt(f);
                pr.adjustment = adjustment;
                return "1";
            };
            c["PROBE_OFFSET_GET"] = p =>
            {
                var pr = P(p);
                return string.Join(" ", Enumerable.Range(0, pr.num_gains).Select(g =>
                    $"{g};{F(0.0012 / (g + 1))};{F(-0.0008 / (g + 1))};{F(0.0005 / (g + 1))};0.00002;0.00002;0.00003"));
            };
            // PROBE_OFFSET_AUTOZERO only checks the probe index and answers "1"; it stores
            // nothing, so PROBE_OFFSET_GET keeps giving the same computed offsets afterwards.
            c["PROBE_OFFSET_AUTOZERO"] = p => { P(p); return "1"; };
            // PROBE_ZERO_INPUT only checks that the second parameter is an on/off value; nothing
            // is switched and nothing is stored.
            c["PROBE_ZERO_INPUT"] = p => { P(p); Need(p, 2); OnOff(new[] { p[1] }); return "1"; };
            c["PROBE_ADC_CFG_GET"] = p => string.Join(" ", P(p).adc);
            c["PROBE_ADC_CFG_SET"] = p => { var pr = P(p); Need(p, 4); pr.adc = new[] { Int(p[1]), Int(p[2]), Int(p[3]) }; return string.Join(" ", pr.adc); };
            c["PROBE_AVG_CFG_GET"] = p => { var pr = P(p); return $"{pr.avg_type} {pr.avg_interval_s}"; };
            c["PROBE_AVG_CFG_SET"] = p =>
            {
                var pr = P(p);
                Need(p, 3);
                switch (p[1].ToLowerInvariant())
                {
                    case "arithmetic": pr.avg_type = "arithmetic"; break;
                    case "interval": case "tumbling": pr.avg_type = "tumbling"; break;
                    case "sliding": pr.avg_type = "sliding"; break;
                    case "oversampling": pr.avg_type = "oversampling"; break;
                    default: throw new Refused("bad average type " + p[1]);
                }
                int s = Int(p[2]);
                if (s <= 0) throw new Refused("bad interval " + p[2]);
                pr.avg_interval_s = s;
                return $"{pr.avg_type} {pr.avg_interval_s}";
            };
            c["PROBE_GAIN_GET"] = p => { var pr = P(p); return $"{pr.gain} {pr.num_gains} {pr.gain_mode}"; };
            c["PROBE_GAIN_SET"] = p =>
            {
                var pr = P(p);
                Need(p, 3);
                int mode = Int(p[1]), gain = Int(p[2]);
                if (gain < 0 || gain >= pr.num_gains) throw new Refused("bad gain " + p[2]);
                pr.gain_mode = mode;
                pr.gain = gain;
                return $"{pr.gain} {pr.num_gains} {pr.gain_mode}";
            };
            c["PROBE_ALARM_GET"] = p => { var pr = P(p); return $"{F(pr.alarm_0)} {F(pr.alarm_1)}"; };
            c["PROBE_ALARM_SET"] = p =>
            {
                var pr = P(p);
                Need(p, 3);
                pr.alarm_0 = Flt(p[1]);
                pr.alarm_1 = Flt(p[2]);
                return $"{F(pr.alarm_0)} {F(pr.alarm_1)}";
            };
            c["PROBE_REFERENCES_GET"] = p => { var pr = P(p); return $"{pr.ref_0} {pr.ref_1}"; };
            c["PROBE_REFERENCES_SET"] = p => { var pr = P(p); Need(p, 3); pr.ref_0 = p[1]; pr.ref_1 = p[2]; return $"{pr.ref_0} {pr.ref_1}"; };
            c["PROBE_LIMIT_GET"] = p => { var pr = P(p); return $"{pr.index} {pr.limit}"; };
            c["PROBE_LIMIT_SET"] = p =>
            {
                var pr = P(p);
                Need(p, 2);
                int limit = Int(p[1]);
                if (limit < 0) throw new Refused("bad limit " + p[1]);
                pr.limit = limit;
                return $"{pr.index} {pr.limit}";
            };
            c["PROBE_LIMIT_AVAILABLE_GET"] = p => { var pr = P(p); return $"{pr.index} {string.Join(";", pr.limits)}"; };
            c["PROBE_DATATYPE_SET"] = p =>
            {
                var pr = P(p);
                Need(p, 2);
                switch (p[1])
                {
                    case "DATA_FREQ": pr.data_type = "FREQ"; break;
                    case "DATA_FREQ_LOG": pr.data_type = "FREQLOG"; break;
                    case "DATA_TIME": pr.data_type = "TIME"; break;
                    default: throw new Refused("bad data type " + p[1]);
                }
                return pr.data_type;
            };
            c["PROBE_FIELD_SET"] = p =>
            {
                var pr = P(p);
                Need(p, 2);
                if (p[1] != "FIELD_E" && p[1] != "FIELD_H") throw new Refused("bad field " + p[1]);
                return pr.field = p[1].Substring(6);
            };

            // Disk
            c["FILE_TRANS_BUFF_SIZE"] = p => "4096 4096";
            c["DISK_INFO"] = p =>
            {
                const int total = 1000000000;
                return $"1 {Math.Max(0, total - DiskUsed())} {total}";
            };
            // FORMAT_SD empties the disk folder rather than formatting a card, so DISK_INFO
            // afterwards reports the fixed total size less whatever is still in the folder.
            c["FORMAT_SD"] = p => { DeleteContents(root); return "1"; };
            c["FILE_COUNT_FOLDER_CONTENTS"] = p => { Need(p, 1); return Entries(Folder(p[0])).Count.ToString(Inv); };
            c["FILE_GET_FOLDER_CONTENTS"] = p =>
            {
                Need(p, 3);
                int max = Int(p[1]), offset = Int(p[2]);
                var page = Entries(Folder(p[0])).Skip(Math.Max(0, offset)).Take(Math.Max(0, max)).ToList();
                return page.Count > 0 ? string.Join(";", page) : ";";
            };
            c["FILE_SIZE"] = p => { Need(p, 1); string f = Local(p[0]); return File.Exists(f) ? new FileInfo(f).Length.ToString(Inv) : "0"; };
            c["FILE_CRC"] = p =>
            {
                Need(p, 1);
                string f = Local(p[0]);
                if (!File.Exists(f)) throw new Refused("no file " + p[0]);
                return FileCrc(f).ToString("X8");
            };
            c["FILE_DEL"] = p =>
            {
                Need(p, 1);
                string f = Local(p[0]);
                if (File.Exists(f)) File.Delete(f);
                else if (Directory.Exists(f))
                {
                    if (Directory.EnumerateFileSystemEntries(f).Any()) throw new Refused("folder not empty " + p[0]);
                    Directory.Delete(f);
                }
                return "1";
            };
            c["DIRECTORY_REMOVE_CONTENTS"] = p => { Need(p, 1); DeleteContents(Folder(p[0])); return "1"; };
            c["FILE_READ_BIN"] = p =>
            {
                Need(p, 3);
                string f = Local(p[0]);
                if (!File.Exists(f)) throw new Refused("no file " + p[0]);
                long offset = Int(p[1]);
                int max = Int(p[2]);
                using (var fs = File.OpenRead(f))
                {
                    if (offset < 0 || offset >= fs.Length || max <= 0) throw new Refused("offset out of file");
                    var data = new byte[(int)Math.Min(max, fs.Length - offset)];
                    fs.Seek(offset, SeekOrigin.Begin);
                    int n = fs.Read(data, 0, data.Length);
                    return $"{p[0]} {offset} {n} {Convert.ToBase64String(data, 0, n)}";
                }
            };
            c["FILE_WRITE_BIN"] = p =>
            {
                Need(p, 3);
                string f = Local(p[0]);
                long offset = Int(p[1]);
                int count = Int(p[2]);
                byte[] data = p.Length > 3 ? Convert.FromBase64String(p[3]) : new byte[0];
                if (data.Length != count) throw new Refused("byte count does not match the data");
                if (Directory.Exists(f)) throw new Refused("is a folder " + p[0]);
                Directory.CreateDirectory(Path.GetDirectoryName(f));
                using (var fs = new FileStream(f, offset == 0 ? FileMode.Create : FileMode.OpenOrCreate, FileAccess.Write))
                {
                    if (offset < 0 || offset > fs.Length) throw new Refused("offset out of file");
                    fs.Seek(offset, SeekOrigin.Begin);
                    fs.Write(data, 0, data.Length);
                }
                return $"{p[0]} {offset} {data.Length}";
            };

            // EEPROM-backed modes (CommandModeCalib/Demo, CommandGpsEnabled) use EEPROM_VAR_GET/SET above.
            // The calibrator's command (WavemonCalibratorCommands), answered so the calibration listener can be tried too.
            c["CAL_DATA_GET"] = p => "WP19F/W15/LF/OCT13/2013\tRef_mV:1000.00;" +
                "1/WP03/DC\tmVEx:-0.024708\tFEx:22.1025\tmVEy:-0.085665\tFEy:14.5032\tmVEz:-0.048942\tFEz:7.7209\tFEt:27.6003;" +
                "1/WP03/PEAK\tmVHx:-0.001872\tFHx:0.1172\tmVHy:-0.004721\tFHy:0.2814\tmVHz:-0.027346\tFHz:0.6884\tFHt:0.7529";
            return c;
        }
    }

    class Program
    {
        static string link_path = "/tmp/wavemon0";
        static int master = -1, slave = -1;
        static bool verbose;

        static int Main(string[] args)
        {
            string product = "broadband", disk = null, serial = null, fw = "1.25";
            int[] probe_types = null;
            for (int i = 0; i < args.Length; i++)
            {
                string next = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--link": link_path = next; i++; break;
                    case "--product": product = next; i++; break;
                    case "--disk": disk = next; i++; break;
                    case "--serial": serial = next; i++; break;
                    case "--fw": fw = next; i++; break;
                    case "--probes": probe_types = next?.Split(',').Select(t => int.TryParse(t, out int n) && n >= 0 && n < 100 ? n : -1).ToArray(); i++; break;
                    case "-v": verbose = true; break;
                    default:
                        Console.Error.WriteLine("usage: mono DeviceStandIn.exe [--product broadband|lf] [--link PATH] [--disk DIR] [--serial S] [--fw M.m] [--probes T,T] [-v]");
                        return 2;
                }
            }
            bool lf = product == "lf";
            if (!lf && product != "broadband" || link_path == null || !Regex.IsMatch(fw ?? "", @"^\d+\.\d+$") || probe_types != null && (probe_types.Length == 0 || probe_types.Contains(-1)))
            {
                Console.Error.WriteLine("bad --product, --link, --fw or --probes");
                return 2;
            }
            if (disk == null)
            {
                // A fresh copy of the sample disk, so what the program deletes or writes stays out of the tree.
                string sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "disk-" + product);
                // Copies left by stand-ins that were killed are removed first.
                foreach (string old in Directory.GetDirectories(Path.GetTempPath(), "DeviceStandIn-*"))
                    if (!Directory.Exists("/proc/" + Path.GetFileName(old).Substring("DeviceStandIn-".Length))) Directory.Delete(old, true);
                disk = Path.Combine(Path.GetTempPath(), "DeviceStandIn-" + System.Diagnostics.Process.GetCurrentProcess().Id);
                CopyFolder(sample, disk);
            }
            if (!Directory.Exists(disk))
            {
                Console.Error.WriteLine("no disk folder " + disk);
                return 2;
            }
            string[] v = fw.Split('.');
            var device = new Device(lf, serial ?? (lf ? "23LFA00001" : "23WMB00042"), uint.Parse(v[0]), uint.Parse(v[1]), Path.GetFullPath(disk), probe_types);
            Console.CancelKeyPress += (s, e) => Native.unlink(link_path);
            Console.WriteLine("DeviceStandIn: " + device.Describe());
            Console.WriteLine("disk A:\\ = " + device.root);
            OpenPty();
            Serve(device);
            return 0;
        }

        static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
            foreach (string d in Directory.GetDirectories(from)) CopyFolder(d, Path.Combine(to, Path.GetFileName(d)));
        }

        static void OpenPty()
        {
            master = Native.posix_openpt(Native.O_RDWR | Native.O_NOCTTY | Native.O_NONBLOCK);
            if (master < 0 || Native.grantpt(master) != 0 || Native.unlockpt(master) != 0)
                throw new IOException("cannot create a pseudo-terminal, errno " + Marshal.GetLastWin32Error());
            string slave_name = Marshal.PtrToStringAnsi(Native.ptsname(master));
            // Kept open so the master side never reads EIO while no program has the terminal open.
            slave = Native.open(slave_name, Native.O_RDWR | Native.O_NOCTTY);
            var termios = new byte[256];
            if (slave < 0 || Native.tcgetattr(slave, termios) != 0) throw new IOException("cannot open " + slave_name);
            Native.cfmakeraw(termios);
            Native.tcsetattr(slave, 0, termios);
            Native.unlink(link_path);
            if (Native.symlink(slave_name, link_path) != 0) throw new IOException("cannot link " + link_path + ", errno " + Marshal.GetLastWin32Error());
            Console.WriteLine("link " + link_path + " -> " + slave_name);
        }

        static void ClosePty()
        {
            Native.unlink(link_path);
            Native.close(slave);
            Native.close(master);
            Console.WriteLine("link " + link_path + " dropped");
        }

        static void Serve(Device device)
        {
            var buffer = new byte[65536];
            var line = new List<byte>();
            var fds = new Native.PollFd[1];
            while (true)
            {
                fds[0] = new Native.PollFd { fd = master, events = Native.POLLIN };
                if (Native.poll(fds, 1, 200) <= 0) continue;
                long n = (long)Native.read(master, buffer, (IntPtr)buffer.Length);
                if (n <= 0)
                {
                    Thread.Sleep(20);
                    continue;
                }
                for (int i = 0; i < n; i++)
                {
                    if (buffer[i] != '\r' && buffer[i] != '\n')
                    {
                        line.Add(buffer[i]);
                        continue;
                    }
                    if (line.Count == 0) continue;
                    string command = Encoding.UTF8.GetString(line.ToArray());
                    line.Clear();
                    string reply = device.Handle(command);
                    if (verbose) Console.WriteLine("> " + Cut(command) + "\n< " + Cut(reply));
                    Send(reply + "\r\n");
                    if (device.reboot_requested)
                    {
                        // Let the reply reach the program, then reboot: the link is gone for a moment.
                        Thread.Sleep(300);
                        ClosePty();
                        device.Reboot();
                        Thread.Sleep(3000);
                        OpenPty();
                        Console.WriteLine("DeviceStandIn: " + device.Describe());
                        break;
                    }
                }
            }
        }

        static string Cut(string s) { return s.Length > 120 ? s.Substring(0, 120) + "..." : s; }

        static void Send(string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            int sent = 0, stalls = 0;
            while (sent < data.Length && stalls < 200)
            {
                byte[] rest = sent == 0 ? data : data.Skip(sent).ToArray();
                long n = (long)Native.write(master, rest, (IntPtr)rest.Length);
                if (n > 0) { sent += (int)n; stalls = 0; }
                else { stalls++; Thread.Sleep(10); }    // nobody reading: give up after 2 s
            }
        }
    }
}

/*
 * Static helpers that query the Windows host and the program's own files. Two methods parse the
 * Portable Executable header of a file directly: one reads the target machine type, and the other
 * reads the linker timestamp that SecondAssemblyIsNewer compares. Others query WMI for USB hubs,
 * Plug and Play device names and USB disk drives, or read the registry, environment variables, the
 * tick counter and process memory. Failures in the device-name and memory queries go to
 * ExceptionUtils.ReportProblem instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Microsoft.Win32;
using System.IO;
using System.Management;
using System.Reflection;

namespace Utils
{
    public class OsUtils
    {
        /// <summary>
        /// Values of the Machine field in the COFF file header, the 16-bit word right after the PE
        /// signature; the ushort base lets a word read from the file be cast directly.
        /// </summary>
        public enum MachineType : ushort
        {
            IMAGE_FILE_MACHINE_UNKNOWN = 0x0,
            IMAGE_FILE_MACHINE_AM33 = 0x1d3,
            IMAGE_FILE_MACHINE_AMD64 = 0x8664,
            IMAGE_FILE_MACHINE_ARM = 0x1c0,
            IMAGE_FILE_MACHINE_EBC = 0xebc,
            IMAGE_FILE_MACHINE_I386 = 0x14c,
            IMAGE_FILE_MACHINE_IA64 = 0x200,
            IMAGE_FILE_MACHINE_M32R = 0x9041,
            IMAGE_FILE_MACHINE_MIPS16 = 0x266,
            IMAGE_FILE_MACHINE_MIPSFPU = 0x366,
            IMAGE_FILE_MACHINE_MIPSFPU16 = 0x466,
            IMAGE_FILE_MACHINE_POWERPC = 0x1f0,
            IMAGE_FILE_MACHINE_POWERPCFP = 0x1f1,
            IMAGE_FILE_MACHINE_R4000 = 0x166,
            IMAGE_FILE_MACHINE_SH3 = 0x1a2,
            IMAGE_FILE_MACHINE_SH3DSP = 0x1a3,
            IMAGE_FILE_MACHINE_SH4 = 0x1a6,
            IMAGE_FILE_MACHINE_SH5 = 0x1a8,
            IMAGE_FILE_MACHINE_THUMB = 0x1c2,
            IMAGE_FILE_MACHINE_WCEMIPSV2 = 0x169
        }

        /// <summary>
        /// Returns true only when the PE signature is found. On an empty or missing path, or a
        /// wrong signature, machine_type stays IMAGE_FILE_MACHINE_UNKNOWN.
        /// </summary>
        public static bool GetDllMachineType(string dllPath, out MachineType machine_type)
        {
            FileStream fs;
            BinaryReader br;
            bool success = false;

            machine_type = MachineType.IMAGE_FILE_MACHINE_UNKNOWN;

            if (!string.IsNullOrEmpty(dllPath) && File.Exists(dllPath))
            {
                fs = new FileStream(dllPath, FileMode.Open, FileAccess.Read);
                br = new BinaryReader(fs);
                // Offset 0x3c of the DOS header holds the 32-bit file offset of the PE signature.
                fs.Seek(0x3c, SeekOrigin.Begin);
                Int32 peOffset = br.ReadInt32();
                fs.Seek(peOffset, SeekOrigin.Begin);
                UInt32 peHead = br.ReadUInt32();

                if (peHead == 17744) // "PE\0\0"
                {
                    // The Machine field directly follows the signature; values not listed in the
                    // enum are kept as raw numbers by the cast.
                    machine_type = (MachineType)br.ReadUInt16();
                    success = true;
                }

                br.Close();
                fs.Close();
            }

            return success;
        }

        /// <summary>
        /// Only IA64 and AMD64 count as 64-bit; every other value, including ARM and UNKNOWN, gives
        /// false.
        /// </summary>
        public static bool MachineIs64Bit(MachineType machine_type)
        {
            bool is_64_bit = false;

            if (machine_type == MachineType.IMAGE_FILE_MACHINE_IA64 ||
                machine_type == MachineType.IMAGE_FILE_MACHINE_AMD64)
            {
                is_64_bit = true;
            }

            return is_64_bit;
        }

        public static string GetUserFolder()
        {
            // On Unix and macOS the HOME variable is used; elsewhere HOMEDRIVE and HOMEPATH are
            // joined into one path.
            if (Environment.OSVersion.Platform == PlatformID.Unix ||
                Environment.OSVersion.Platform == PlatformID.MacOSX)
            {
                return Environment.GetEnvironmentVariable("HOME");
            }
            else
            {
                return Environment.ExpandEnvironmentVariables("%HOMEDRIVE%%HOMEPATH%");
            }
        }

        /// <summary>
        /// Prints the DisplayName of each entry under the machine-wide Uninstall registry key to
        /// the console; an entry without that value prints an empty line.
        /// </summary>
        public static void GetInstalledApps()
        {
            const string uninstall_key_path = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(uninstall_key_path))
            {
                foreach (string sub_key_name in rk.GetSubKeyNames())
                {
                    using (RegistryKey sub_key = rk.OpenSubKey(sub_key_name))
                    {
                        Console.WriteLine(sub_key.GetValue("DisplayName"));
                    }
                }
            }
        }

        public static List<USBDeviceInfo> GetUSBDevices()
        {
            List<USBDeviceInfo> list = new List<USBDeviceInfo>();
            ManagementObjectCollection collection;

            // Only the collection is fetched inside the using block; it is enumerated and disposed
            // after the searcher is disposed.
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"Select * From Win32_USBHub"))
                collection = searcher.Get();

            foreach (var device in collection)
            {
                // Passes DeviceID, PNPDeviceID and Description, in that order, to USBDeviceInfo.
                list.Add(new USBDeviceInfo(
                (string)device.GetPropertyValue("DeviceID"),
                (string)device.GetPropertyValue("PNPDeviceID"),
                (string)device.GetPropertyValue("Description")
                ));
            }

            collection.Dispose();

            return list;
        }

        public static bool UsbDeviceFound(uint vid, uint pid)
        {
            bool found = false;
            var devices = GetUSBDevices();
            // IDs are written as four uppercase hex digits, so vid 0x46D becomes VID_046D. Both
            // substrings must appear in the same DeviceID, and the test is case-sensitive.
            string device_string_1 = "VID_" + vid.ToString("X4");
            string device_string_2 = "PID_" + pid.ToString("X4");

            for (int i = 0; !found && i < devices.Count; i++)
            {
                found = devices[i].DeviceID.Contains(device_string_1) && 
                        devices[i].DeviceID.Contains(device_string_2);
            }
            
            return found;
        }

        public static List<string> GetSystemDevices()
        {
            List<string> device_names = new List<string>();
            
            // Any failure while querying is reported, and the names gathered so far are returned,
            // so callers get an empty or partial list instead of an exception.
            try
            {
                ManagementObjectSearcher query = new ManagementObjectSearcher("Select Name from Win32_PnPEntity");

                if (query != null)
                {
                    foreach (ManagementObject q in query.Get())
                    {
                        object name_value = q.GetPropertyValue("Name");
                        if (name_value != null)
                        {
                            string device_name = name_value.ToString();
                            device_names.Add(device_name);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionUtils.ReportProblem(e);
            }

            return device_names;
        }

        public static bool DeviceIsConnected(string device_name)
        {
            List<string> devices = GetSystemDevices();
            bool connected = false;

            for (int i = 0; !connected && i < devices.Count; i++)
            {
                // The whole name must match, ignoring case; partial names do not count.
                if (string.Compare(device_name, devices[i], true) == 0)
                {
                    connected = true;
                }
            }
            return connected;
        }

        /// <summary>
        /// Reads the first 2048 bytes of the assembly's file and finds the PE header through the
        /// pointer at offset 60. The 32-bit seconds-since-1970 timestamp sits 8 bytes past the PE
        /// signature, after the signature, Machine and section count. The UTC result is converted
        /// to target, or to the local zone when target is null.
        /// </summary>
        public static DateTime GetLinkerTime(Assembly assembly, TimeZoneInfo target = null)
        {
            var filePath = assembly.Location;
            const int c_PeHeaderOffset = 60;
            const int c_LinkerTimestampOffset = 8;

            var buffer = new byte[2048];

            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                stream.Read(buffer, 0, buffer.Length);

            var i = BitConverter.ToInt32(buffer, c_PeHeaderOffset);
            var secondsSince1970 = BitConverter.ToInt32(buffer, i + c_LinkerTimestampOffset);
            var dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            dt = dt.AddSeconds(secondsSince1970);

            TimeZoneInfo local = target ?? TimeZoneInfo.Local;

            return TimeZoneInfo.ConvertTimeFromUtc(dt, local);
        }

        public static bool SecondAssemblyIsNewer(Assembly old_assembly, Assembly new_assembly)
        {
            DateTime new_linker_time = GetLinkerTime(new_assembly);
            DateTime old_linker_time = GetLinkerTime(old_assembly);

            // Only a strictly later time counts; equal timestamps give false. Both times are in
            // the local zone.
            return (new_linker_time - old_linker_time).TotalMilliseconds > 0;
        }

        public static string GetAssemblyDirectory()
        {
            // CodeBase is a file URI whose Path part is escaped, so unescaping turns sequences
            // like %20 back into spaces before the directory is taken.
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            string path = Uri.UnescapeDataString(uri.Path);
            return Path.GetDirectoryName(path);
        }

        public static IEnumerable<DriveInfo> GetUsbDrives()
        {
            // Walks WMI from USB disk drives to their partitions to their logical disks, adding a
            // trailing backslash to each disk name, as in E:\, to match DriveInfo root names.
            var usbDrivesLetters = from drive in new ManagementObjectSearcher("select * from Win32_DiskDrive WHERE InterfaceType='USB'").Get().Cast<ManagementObject>()
                                   from o in drive.GetRelated("Win32_DiskPartition").Cast<ManagementObject>()
                                   from i in o.GetRelated("Win32_LogicalDisk").Cast<ManagementObject>()
                                   select string.Format("{0}\\", i["Name"]);

            // Keeps only Removable drives whose root is in that set. Both queries are deferred, so
            // WMI is queried when the result is enumerated.
            return from drive in DriveInfo.GetDrives()
                   where drive.DriveType == DriveType.Removable && usbDrivesLetters.Contains(drive.RootDirectory.Name)
                   select drive;
        }

        /// <summary>
        /// Elapsed milliseconds from a past Environment.TickCount reading to now, allowing for the
        /// counter wrapping from int.MaxValue to int.MinValue.
        /// </summary>
        public static long SysTickCountGetElapsed(int past)
        {
            //"Rollover" of Environment.TickCount is also known by the NT kernel developers.
            //Read http://www.microsoft.com/mspress/books/sampchap/5047a.aspx

            return SysTickCountGetDifference(Environment.TickCount, past);
        }

        public static long SysTickCountGetDifference(int future, int past)
        {
            //To use with Environment.TickCount, if/when you need it. 

            long difference = long.MaxValue;

            //future = -2,147,483,648
            //past = 2,147,483,647

            //  |2,147,483,647| + |-2,147,483,648|

            if (future < 0 && past > 0)
            {
                // A negative future with a positive past is taken as a wrap: the distance from
                // past up to int.MaxValue plus the distance from int.MinValue to future. Example:
                // past 2147483640 and future -2147483640 give 7 + 8 = 15.
                difference = int.MaxValue - past + Math.Abs((long)int.MinValue - future);
            }
            else
            {
                difference = future - past;
            }


            return difference;
        }

        /// <summary>
        /// Reads the process's private memory size in bytes; if that throws, the problem is
        /// reported and bytes is set to 0.
        /// </summary>
        public static bool GetRamUsedByThisApplication(out long bytes)
        {
            bool success = false;

            try
            {
                Process process = Process.GetCurrentProcess();
                bytes = process.PrivateMemorySize64;
                success = true;
            }
            catch (Exception ex)
            {
                ExceptionUtils.ReportProblem(ex);
                bytes = 0;
                success = true;
            }
            
            return success;
        }
    }
}

/*
 * Gives a serial device a disk object that keeps a folder on the PC in step with a path on the
 * device. The constructor checks and creates the local folder, then builds the disk from this
 * device, a watcher on that folder, the device root path, the commands assembly and two checksum
 * callbacks that subclasses supply. Replies are parsed by a parser chosen from the generic reply
 * type T.
 */
using System;
using System.Reflection;

using CommProtocol;
using SerialDev;
using FileSystem;

namespace SerialDeviceDisk
{
    public abstract class SerialDeviceWithDisk<T> : SerialDevice where T : Reply
    {
        private SerialDisk _disk;
        private string _commands_assembly;

        public SerialDisk disk
        {
            get { return _disk; }
        }
            
        protected SerialDeviceWithDisk(string pc_mirror_path, 
                                       string device_root_path, 
                                       string port_name, 
                                       string fs_commands_assembly, 
                                       int baudrate = 115200,
                                       int check_period_connected_msec = 1500,
                                       int check_period_disconnected_msec = 250)
            : base(fs_commands_assembly, port_name, baudrate, check_period_connected_msec, check_period_disconnected_msec)
        {
            // Rejects null, empty or whitespace-only paths before the file system is touched.
            if(string.IsNullOrEmpty(pc_mirror_path) || string.IsNullOrWhiteSpace(pc_mirror_path))
            {
                throw new ArgumentException("Invalid path for local folder, it cannot be empty.");
            }
            if(!System.IO.Directory.Exists(pc_mirror_path))
            {
                System.IO.Directory.CreateDirectory(pc_mirror_path);
            }
            // Checked again after the create attempt so that, if the folder is still missing, the
            // error names the chosen path.
            if(!System.IO.Directory.Exists(pc_mirror_path))
            {
                throw new Exception("Failed to create local folder. Invalid path? Antivirus? Chosen path: " + pc_mirror_path);
            }
            
            _commands_assembly = fs_commands_assembly;
            
            // The two abstract methods are handed over as callbacks, so the disk reaches the
            // subclass's checksum logic through them.
            _disk = new SerialDisk(this,
                                   new WatchedFolder(pc_mirror_path),
                                   1000, 1000,
                                   device_root_path,
                                   _commands_assembly,
                                   GetPcChecksum,
                                   GetDeviceChecksumCalcTimeMs);
        }

        // returns the checksum value for the given file as it should be in the device
        protected abstract bool GetPcChecksum(string file_path, out byte[] checksum);
        // returns the approximate time it takes for the device to calculate the checksum for a given file size
        protected abstract bool GetDeviceChecksumCalcTimeMs(long num_bytes, out int msec);

        /// <summary>
        /// Only ReplyRaw and ReplyWA01 are handled, and any other T throws. The commands assembly
        /// is loaded by name on every call and passed to the chosen parser.
        /// </summary>
        public override bool ParseResponse(Command cmd, byte[] data, out Reply answer)
        {
            if (typeof(T).Equals(typeof(ReplyRaw)))
            {
                return ReplyRaw.Parse(Assembly.Load(_commands_assembly), cmd, data, out answer);
            }
            else if(typeof(T).Equals(typeof(ReplyWA01)))
            {
                return ReplyWA01.Parse(Assembly.Load(_commands_assembly), cmd, data, out answer);
            }
            throw new Exception("Unknown syntax");
        }
    }
}

using System;
using FileSystem;
using SerialDev;
using Utils;

namespace SerialDeviceDisk {

	/// <summary>
	/// This specialized serial device class aims to make integration easier
	/// with SerialDisk class. 
	/// </summary>
	public abstract class SerialDeviceWithDisk : SerialDevice {

		private SerialDisk _disk;




		public SerialDisk disk {
			get {
				return _disk;
			}
		}


		/// <summary>
		/// Initialize the object instance, and detects the serial port name when auto detection is enabled.
		/// </summary>
		/// <param name="pc_mirror_path">Path to the local mirror folder in the PC.</param>
		/// <param name="device_root_path">Device ile system path for the root folder.</param>
		/// <param name="port_name">Virtual COM port name, set to "Auto-detect" if unknown.</param>
		/// <param name="fs_commands_assembly">Full assembly name of the API class for disk communication.</param>
		/// <param name="baudrate">Serial port baudrate to use during communication.</param>
		/// <param name="check_period_connected_msec">Period between device alive checks when the device is connected</param>
		/// <param name="check_period_disconnected_msec">Period between device alive checks when the device is disconnected.</param>
		protected SerialDeviceWithDisk (
			string pc_mirror_path,
			string device_root_path,
			string port_name,
			string fs_commands_assembly,
			int baudrate = 115200,
			int check_period_connected_msec = 1500,
			int check_period_disconnected_msec = 250
		) : base (
			fs_commands_assembly,
			port_name,
			baudrate,
			check_period_connected_msec,
			check_period_disconnected_msec
		) {


			// Init variables related to local (pc) data management
			if (String.IsNullOrEmpty (pc_mirror_path) ||
			    String.IsNullOrWhiteSpace (pc_mirror_path)) {
				throw new ArgumentException ("Invalid path for local folder, it cannot be empty.");
			}

			// If directory does not exist, try to create it
			if (!System.IO.Directory.Exists (pc_mirror_path)) {
				// CreateDirectory can throw on a bad path or missing permissions, in which case
				// the second check is never reached.
				System.IO.Directory.CreateDirectory (pc_mirror_path);
			}

			// If it still does not exist, there could be an error either in the given path or in
			// an error related to this program's permissions
			if (!System.IO.Directory.Exists (pc_mirror_path)) {
				throw new Exception ("Failed to create local folder. Invalid path? Antivirus? Chosen path: " + pc_mirror_path);
			}

			// The disk receives the abstract checksum callbacks, so derived classes must not
			// depend on their own constructors having run when those callbacks are first called.
			_disk = new SerialDisk (
				// Serial device object
				this,
				// PC mirror folder
				new WatchedFolder(pc_mirror_path, false, ""),
				// PC timeout values in miliseconds (could be unified?)
				1000,
				1000,
				// Path for the root folder in the device file system
				device_root_path,
				// Full Name of the API Class
				fs_commands_assembly,
				//Callback to get checksum of a file in PC
				GetPcChecksum,
				// Obtain a file's checksum from device size
				GetDeviceChecksumCalcTimeMs
			);


		}


		/// <summary>
		/// Gets the file checksum for a given path interpreting it as a PC full file path.
		/// </summary>
		/// <returns><c>true</c>, file found and checksum calculated, <c>false</c> otherwise.</returns>
		/// <param name="file_path">File path (PC format).</param>
		/// <param name="checksum">Resulting checksum, if any.</param>
		protected abstract bool GetPcChecksum (string file_path, out byte[] checksum);

		/// <summary>
		/// Gets the device checksum calc time for a number of bytes (stub if the device firmware is not
		/// intended to be updated from the PC).
		/// </summary>
		/// <returns><c>true</c>, if the calculation time could be obtained, <c>false</c> otherwise.</returns>
		/// <param name="num_bytes">Given file length, in bytes.</param>
		/// <param name="msec">Calculation time in miliseconds.</param>
		protected abstract bool GetDeviceChecksumCalcTimeMs(long num_bytes, out int msec);
	}
}

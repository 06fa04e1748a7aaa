using Utils;

namespace SerialDeviceDisk
{
	/// <summary>
	/// This class is meant to contain most of the relevant data
	/// related to a file (path, size and checksum) to make access
	/// to the file easier in some cases.
	/// The goal is that all interactions with the PC and the device happen
	/// transparently (i.e., regardless of where the file is) here.
	/// All specific contents in PC or device file systems should be located
	/// in the derived classes, or in methods of the file to be filled in in
	/// the derived classes.
	/// </summary>
	public abstract class SerialDiskFileInfo {

		protected SerialDisk _disk;
		protected string _path;
		/// <summary>
		/// Three-state: unknown until a size query has answered, then yes or no.
		/// </summary>
		protected Utils.DataUtils.TriStateBool _exists;
		/// <summary>
		/// -1 means unknown or missing; any value &gt;= 0 is only trusted together with exists ==
		/// yes.
		/// </summary>
		protected long _size_bytes;
		/// <summary>
		/// An empty array, never null after construction, marks the checksum as not yet known.
		/// </summary>
		protected byte [] _checksum;



		/// <summary>
		/// Gets the full file path.
		/// </summary>
		public string path {
			get { return _path; }
		}


		/// <summary>
		/// Gets file existence.
		/// </summary>
		public Utils.DataUtils.TriStateBool exists {
			get { 
				return _exists;
			}
		}

		/// <summary>
		/// Gets the size of the file in bytes.
		/// </summary>
		public virtual long size_bytes {
			get { 
				return _size_bytes;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the file exists and its size is currently valid.
		/// </summary>
		public bool size_is_valid {
			get { 
				// A zero-byte file that exists still counts as a valid size.
				return (exists == DataUtils.TriStateBool.True && _size_bytes >= 0);
			}
		}

		/// <summary>
		/// Gets the file checksum (empty if the criteria is not me)
		/// </summary>
		public virtual byte [] checksum {
			get { 
				return _checksum;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the file checksum is currently valid.
		/// </summary>
		public bool checksum_is_valid {
			get { 
				// Relies on _checksum never being null; ForgetData sets it to an empty array for
				// that reason.
				return (exists == DataUtils.TriStateBool.True && _checksum.Length != 0);
			}
		}




		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="SerialDeviceDisk.SerialDiskFileInfo"/> class.
		/// The most important difference between PC and device file information derived classes
		/// is how they retrieve file size and checksum.
		/// </summary>
		/// <param name="disk">Disk object that is meant to access the file.</param>
		/// <param name="path">Full path to the file (in PC format).</param>
		public SerialDiskFileInfo(SerialDisk disk, string path) {
			_disk = disk;
			_path = path;
			// Starts in the unknown state so derived classes fetch size and checksum on first use.
			ForgetData ();
		}



		/// <summary>
		/// Queries the file size to write the file existence state (exists).
		/// </summary>
		/// <returns>Whether file is correctly queried and the reply checked.</returns>
		/// <param name="timeout_msec">Timeout after which the command response transaction aborts.</param>
		public bool CheckExistence(int timeout_msec = 5000) {
			// Resetting first means a query that fails without touching _exists reports false
			// rather than an earlier cached answer.
			_exists = DataUtils.TriStateBool.Unknown;
			RetrieveSize (timeout_msec); // Checking file size is enough to determine existence
			return _exists != DataUtils.TriStateBool.Unknown;
		}

		/// <summary>
		/// Retrieves the file size from the logical disk. It must be implemented in the derived clases, each deriving the
		/// task to a specialized object.
		/// </summary>
		/// <returns><c>true</c>, if size was retrieved, <c>false</c> otherwise.</returns>
		/// <param name="timeout_msec">Timeout after which the command response transaction aborts.</param>
		public abstract bool RetrieveSize(int timeout_msec = 5000);

		/// <summary>
		/// Retrieves the firmware checksum. It must be implemented in the derived clases, each deriving the
		/// task to a specialized object.
		/// </summary>
		/// <returns><c>true</c>, if firmware checksum was retrieved, <c>false</c> otherwise.</returns>
		public abstract bool RetrieveChecksum();

		/// <summary>
		/// Resets local variables to their initial state.
		/// These variables are usually related to file data that is subject to change.
		/// </summary>
		internal void ForgetData () {
			_exists = DataUtils.TriStateBool.Unknown;
			_size_bytes = -1;
			// Empty rather than null so checksum_is_valid can read Length without a null check.
			_checksum = new byte[0];
		}
	}
}

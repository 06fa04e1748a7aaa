using SerialDev;
using CommProtocol;
using Utils;

namespace SerialDeviceDisk {
	/// <summary>
	/// This class is mostly similar to the base class except it 
	/// includes an implementation to deal with remote file access (i.e., device-side API calls)
	/// It is used in device-side file information objects.
	/// </summary>
	public class SerialDiskFileInfoDevice : SerialDiskFileInfo {

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="SerialDeviceDisk.SerialDiskFileInfoDevice"/> class.
		/// </summary>
		/// <param name="disk">Disk object that is meant to access the file.</param>
		/// <param name="path">Full path to the file.</param>
		public SerialDiskFileInfoDevice(SerialDisk disk, string path) : base (disk, path) {
		}


		/// <summary>
		/// Performs a query to the device to retrieve file size.
		/// Timeout transactions are handled by this already
		/// </summary>
		/// <param name="timeout_msec">Query timeout in miliseconds.</param>
		/// <returns><c>true</c>, if file response has been received and parsed.</returns>
		public override bool RetrieveSize(int timeout_msec = 5000) {
			Reply reply_obj = null;
			Command command_obj;
			bool ok = false;

			// 1 - Generate command requesting size of given file
			DeviceTransactionTimeout timeout = new DeviceTransactionTimeout(timeout_msec, DeviceTransactionTimeout.TimeoutType.FromOperationStart);
			// The command must be built before anything is sent; a failure here leaves the
			// existing state untouched.
			if (!_disk.api.GetCmdFileSize (_path, out command_obj)) {
				DebugUtils.Trace ("SerialDiskFileInfoDevice::RetrieveSize - Failed to generate command class");
			} 
			// 2 - Send command and verify integrity of the received reply
			else if (_disk.comms.MakeTransferIfConnected (command_obj, timeout, _disk.ParseResponse, out reply_obj) != TransactionResult.Ok) {
				DebugUtils.Trace ("SerialDiskFileInfoDevice::RetrieveSize - Failed to make transfer");
			}
			// 3 - Determine whether the returned object is and error or the expected reply 
			// and update object state
			else {
				if (reply_obj.reply_type != Reply.ReplyType.Ok) {
					DebugUtils.Trace ("SerialDiskFileInfoDevice::RetrieveSize - Got error response");
				} else {
					ISerialDiskApiFileSizeReply reply_file_info = reply_obj as ISerialDiskApiFileSizeReply;
					if (reply_file_info != null) {
						ok = ProcessTransaction (reply_file_info);
					} else {
						DebugUtils.Trace ("SerialDiskFileInfoDevice::RetrieveSize - Got unexpected reply");
					}
				}

				// If a reply was received but it could not be processed, file does not exist.
				if (!ok) {
					// Only an actual reply that is an error or of an unexpected type marks the
					// file as missing.
					_size_bytes = -1;
					_exists = DataUtils.TriStateBool.False;
				}
			}

			return ok;
		}


		/// <summary>
		/// Retrieves file checksum and writes for future access.
		/// </summary>
		/// <returns><c>true</c>, if file checksum was retrieved, <c>false</c> otherwise.</returns>
		public override bool RetrieveChecksum() {
			Command command_obj;
			bool ok = false;

			// Make sure we have an updated file checksum
			// Also, file size *must be* known to know the max size
			// checksum calculation could last.
			if (_size_bytes <= 0) {
				RetrieveSize ();
			}

			int checksum_calculation_msec;
			// Zero-byte or missing files never get a device checksum; the ok flag stays false and
			// the checksum is cleared.
			if (_size_bytes > 0 && _disk.GetChecksumCalculationTimeMsec(_size_bytes, out checksum_calculation_msec) 
				&& _disk.api.GetCmdChecksum (_path, out command_obj)) 
			{
				// 2  - Generate command and timeout object
				DeviceTransactionTimeout timeout = new DeviceTransactionTimeout(checksum_calculation_msec, DeviceTransactionTimeout.TimeoutType.FromOperationStart);

				// 3 - Send command and verify integrity of the received reply
				Reply reply_checksum = null;
				if (_disk.comms.MakeTransferIfConnected(command_obj, timeout, _disk.ParseResponse, out reply_checksum) == TransactionResult.Ok) {
					if (reply_checksum.reply_type == Reply.ReplyType.Ok) {
						// A reply that is not an ISerialDiskApiFileChecksumReply leaves ok false.
						if (reply_checksum is ISerialDiskApiFileChecksumReply)
							ok = ProcessTransaction (reply_checksum as ISerialDiskApiFileChecksumReply);
					}
				}
			}

			// 6 - Process reply
			if (!ok) {
				_checksum = new byte [0];
			}

			return ok;
		}


		/// <summary>
		/// Processes the reply received from the device when queried for file size
		/// </summary>
		/// <returns><c>True</c> if data received is valid.</returns>
		protected bool ProcessTransaction(ISerialDiskApiFileSizeReply reply_file_info) {
			
			// Simply get the file size and copy it to local variables, overwriting all previous info.
			_size_bytes = reply_file_info.file_size;

			// Unlike the PC side, a device-reported size of 0 is treated as a missing file.
			if (_size_bytes > 0)
				_exists = DataUtils.TriStateBool.True;
			else
				_exists = DataUtils.TriStateBool.False;
			
			return true;
		}

		/// <summary>
		/// Processes the reply from device when queried for file checksum
		/// </summary>
		/// <returns><c>true</c>, if transactions were processed, <c>false</c> otherwise.</returns>
		/// <param name="reply_checksum">Reply checksum.</param>
		protected bool ProcessTransaction(ISerialDiskApiFileChecksumReply reply_checksum) {
			
			// Simply get the file and copy the checksum to local variables
			_checksum = reply_checksum.checksum;
			// A checksum reply implies the file exists, whatever state was stored before.
			_exists = DataUtils.TriStateBool.True;


			return true;
		}
	}
}

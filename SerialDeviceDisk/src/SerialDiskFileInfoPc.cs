using System;
using Utils;
using System.IO;
using FileSystem;

namespace SerialDeviceDisk {

	/// <summary>
	/// This class is mostly similar to the base class except it 
	/// includes an implementation to deal with file retrieval (GET)
	/// It is used in PC-side file information objects.
	/// </summary>
	public class SerialDiskFileInfoPc : SerialDiskFileInfo {

		WatchedFile _file_watch;
		WatchedFolder _folder_watch;


		/// <summary>
		/// Every read re-checks the file on disk unless the size is already valid, so the value can
		/// change between two reads once ForgetData has run.
		/// </summary>
		public override long size_bytes {
			get { 
				RetrieveSize ();
				return _size_bytes;
			}
		}

		/// <summary>
		/// Triggers a PC-side checksum calculation on first read; stays empty when the file does
		/// not exist or the disk callback fails.
		/// </summary>
		public override byte [] checksum {
			get { 
				RetrieveChecksum ();
				return _checksum;
			}
		}
			

		/// <summary>
		/// Initializes a new instance of the <see cref="SerialDeviceDisk.SerialDiskFileInfoPc"/> class.
		/// </summary>
		/// <param name="disk">Disk object that is meant to access the file.</param>
		/// <param name="path">Full path to the file (in PC format).</param>
		public SerialDiskFileInfoPc(SerialDisk disk, string path) : base (disk, path) {
			
			// Existence must be known before choosing between a file watcher and a folder watcher
			// below.
			RetrieveSize ();

			// Establish subscription to file/folder state changes (API functions)
			if (exists == DataUtils.TriStateBool.True) {
				_file_watch = new WatchedFile (path);
				_file_watch.OnContentChanged += _file_watch_OnContentChanged;
			} else {
				// Ceate a folder watcher instead and detect when the file
				// is created
				_folder_watch = new WatchedFolder (Path.GetDirectoryName(path), false, "");
				_folder_watch.OnLocalFolderContentChanged += _folder_watch_OnLocalFolderContentChanged;
			}

		}
			

		/// <summary>
		/// Never fails: a missing file is a valid answer, reported as exists = no with size -1. The
		/// timeout is ignored on the PC side.
		/// </summary>
		public override bool RetrieveSize(int timeout_msec = 5000) {
			if (!size_is_valid) {
				FileInfo fi = new FileInfo (_path);
				if (fi.Exists) {
					_exists = DataUtils.TriStateBool.True;
					_size_bytes = fi.Length;
				} else {
					_exists = DataUtils.TriStateBool.False;
					_size_bytes = -1;
				}
			}
			return true;
		}

		public override bool RetrieveChecksum() {
			bool ok = false;
			// A missing file leaves the size invalid, so no checksum is requested and the method
			// returns false.
			if (!size_is_valid) {
				// Retrieve file size (file checksum command not possible without this item)
				RetrieveSize ();
			}
			if (size_is_valid && !checksum_is_valid) {
				// Returns false when the checksum is already valid, even though the cached value
				// is usable.
				ok = _disk.GetChecksumPc (_path, out _checksum);
			}
			return ok;
		}

		/// <summary>
		/// Event handler that is called whenever a file system event in the parent 
		/// folder of the control file happens. It checks whether the event implies
		/// that the control file was just created.
		/// </summary>
		private void _folder_watch_OnLocalFolderContentChanged (WatchedFolderContentChangedEventArgs obj) {
			

			// Any event in the parent folder lands here, so the check on the exact path decides
			// whether this file was the one created.
			if (File.Exists (_path)) {
				// File created
				_exists = DataUtils.TriStateBool.True;
				_file_watch = new WatchedFile (path);
				_file_watch.OnContentChanged += _file_watch_OnContentChanged;
			}

			// Once a file watcher exists the folder watcher is no longer needed; unsubscribing
			// keeps later folder events from creating more file watchers.
			if (_file_watch != null) {
				_folder_watch.OnLocalFolderContentChanged -= _folder_watch_OnLocalFolderContentChanged;
			}


		}

		/// <summary>
		/// Event handler called when the pc mirror of the  control file is created
		/// or modified (deleting or moving it doesn't apply)
		/// </summary>
		void _file_watch_OnContentChanged() {
			// File isn't guaranteed to exist, but it can be, by
			// definition, since it was created

			ForgetData ();
			// Cached size and checksum are dropped so the next read recomputes them, while
			// existence is forced to yes because a content change implies the file is there.
			_exists = DataUtils.TriStateBool.True;
		}
			
		/// <summary>
		/// Writes a chunk of a file to disk. The file is opened each time
		/// the function is called.
		/// </summary>
		/// <param name="file_retr_response">Transaction of file data request and reply.</param>
		/// <returns><c>true</c> if success, <c>false</c> otherwise.</returns>
		internal bool ProcessTransaction(ISerialDiskApiFileReadReply file_retr_response) {
			
			// Each call opens and closes the file, so chunks may arrive in any order; OpenOrCreate
			// keeps bytes already written by earlier chunks.
			BinaryWriter binary_writer;
			bool write_ok = false;
			try {
				// Just for context, make sure the directory exists.
				// Notice that the caller could try to write to the root directory, in which case it won't exist,
				// an exception will be thrown, and the caller will try to write to a subdrectory,
				// that could be created by this system call. That why we need a try/catch statement
				// here.
				System.IO.Directory.CreateDirectory(Path.GetDirectoryName(_path));

				// Use the PC native FileStream class to do the actual writing
				binary_writer = new BinaryWriter(new FileStream(_path, FileMode.OpenOrCreate));

				// Writer can only take int32 not int64 so we jump int32 times and then 
				// int64 % int32 times
				long remainder = file_retr_response.offset;

				// Seek takes an int offset, so offsets beyond Int32.MaxValue are reached in steps.
				// For an offset of 5,000,000,000: two jumps of 2,147,483,647 and then a final jump
				// of 705,032,706.
				while (remainder > Int32.MaxValue) {
					binary_writer.Seek (Int32.MaxValue, SeekOrigin.Current);
					remainder -= Int32.MaxValue;
				}

				// The writer starts at position 0, so seeking from Current here is the same as
				// seeking from the start of the file.
				binary_writer.Seek((int)remainder, SeekOrigin.Current);
				binary_writer.Write(file_retr_response.data_bytes);
				binary_writer.Close();

				// We have to do this here if we want to leave file_info in a known state at least 
				// for a while on the driver side. This issue will arise if we just downloaded the firmare file
				// and we're about to launch the FW update.
				ForgetData ();
				// Size and checksum are cleared because the file just changed, but it is known to
				// exist now that a chunk was written.
				_exists = DataUtils.TriStateBool.True;

				write_ok = true;
			} catch (System.Exception ex) {
				// We've seen that creation of the sharing violation exception occurred when this object was being created
				// but the process has been taking place anyway
				ExceptionUtils.ReportProblem (ex);
				// Failures are reported instead of thrown so the caller only sees false; the
				// writer may stay open if Write throws.
				write_ok = false;
			}

			return write_ok;
		}

	}
}

using SerialDev;
using System;
using System.IO;
using System.Text.RegularExpressions;

using Utils;

namespace SerialDeviceDisk
{

	/// <summary>
	/// Base class used to manage updating the device firmware 
	/// </summary>
	public abstract class SerialDeviceFirmwareUpdater
	{
		public event Action<string> UpdateStarted;
		public event Action<System.ComponentModel.ProgressChangedEventArgs> FileDownloadProgress;
		public event Action<bool> FileDownloadCompleted;
		public event Action<bool> UpdateFinished;



		public enum FirmFileValidation{
			FileOk,
			FileNotFound,
			InvalidFileFormat,
			ValidFormatInvalidProduct,
			UndefinedError,
			ValidationOverriden,
			ValidationNotPerformed
		}




		protected SerialDevice _device;
		protected SerialDisk _disk;

		protected bool _is_updating;

		private string _device_update_folder;
		private string _device_default_package_name;
		private string _file_pattern_in_pc;
		private string _file_pattern_in_device;





		/// <summary>
		/// Updating is refused while another update runs, the link is down, or the disk is busy
		/// with a transfer.
		/// </summary>
		public virtual bool can_update {
			get { 
				return  (!_is_updating &&
					_device.comms.is_connected &&
					!_disk.file_transfer_in_progress);
			}
		}

		public bool is_updating {
			get {
				return _is_updating;
			}
		}



		protected string remote_update_path {
			get { 
				return _disk.device_root.TrimEnd (_disk.remote_path_separator[0]) + _disk.remote_path_separator + _device_update_folder;
			}
		}






		public SerialDeviceFirmwareUpdater (
			SerialDevice device, SerialDisk disk,
			string device_update_folder, string device_default_file_name, 
			string device_pattern, string pc_pattern)
		{
			_device = device;
			_disk = disk;
			_device_update_folder = device_update_folder;
			_device_default_package_name = device_default_file_name;
			_file_pattern_in_pc = pc_pattern;
			_file_pattern_in_device = device_pattern;
		}
			

		/// <summary>
		/// The finalizer runs on the finalizer thread, so cancelling here can raise events from
		/// that thread.
		/// </summary>
		~SerialDeviceFirmwareUpdater () {
			if (_is_updating) {
				UpdateCancel ();
			}
		}

		/// <summary>
		/// The base check only tests that the file exists; derived classes can return the format
		/// and product results.
		/// </summary>
		public virtual FirmFileValidation NewFirmwareFileIsValid(string new_firmware_file_path) {
			FirmFileValidation rc = FirmFileValidation.UndefinedError;
			if (File.Exists (new_firmware_file_path)) {
				rc = FirmFileValidation.FileOk;
			} else {
				rc = FirmFileValidation.FileNotFound;
			}
			return rc;
		}

		/// <summary>
		/// Checks new firmware file and starts the firmware update if successful.
		/// </summary>
		/// <returns><c>true</c> when firmware update starts<c>false</c> otherwise.</returns>
		public virtual bool UpdateStart(string new_firmware_file_path, bool override_file_validation, out FirmFileValidation file_validation) {

			string new_firmware_file_name = String.Empty;

			bool update_started = false;
			file_validation = FirmFileValidation.ValidationNotPerformed;

			// If the box is not ready to go update, complain and quit
			if (!can_update) {
				DebugUtils.Trace ("Firmware Updater ERROR - Some condition in the device prevents software from starting de update (is bootloader present?)");
			}
			// First of all we need to check whether the new firmware file exists and has the right format
			else {
				file_validation = NewFirmwareFileIsValid (new_firmware_file_path);

				PrintFileValidationTraces (file_validation);

				// Only a product mismatch can be overridden; a missing file or a bad format still
				// stops the update.
				if (override_file_validation && 
					file_validation == FirmFileValidation.ValidFormatInvalidProduct) {
					file_validation = FirmFileValidation.ValidationOverriden;	
					DebugUtils.Trace ("Firmware Updater - WARNING: new file validation was overriden by user, the device may result unusable");
				}

				if (file_validation == FirmFileValidation.FileOk || 
					file_validation == FirmFileValidation.ValidationOverriden) {
					

					// Check file name is OK, match with pattern
					new_firmware_file_name = Path.GetFileName (new_firmware_file_path);
					// A PC file name that does not match the PC pattern is replaced with the
					// default package name, which must still match the device pattern below.
					if (!Regex.IsMatch (new_firmware_file_name, _file_pattern_in_pc, RegexOptions.None)) {
						new_firmware_file_name = _device_default_package_name;
					}


					if (!Regex.IsMatch (new_firmware_file_name, _file_pattern_in_device, RegexOptions.None)) {
						DebugUtils.Trace ("Firmware Updater ERROR - file name does not match pattern for the device: " + new_firmware_file_name);
					} else {
						
						// Give derived class a chance to prepare for the update
						// If this fails, we'll skip rest of the process
						if (!PrepareUpdate (new_firmware_file_name))
						{
							DebugUtils.Trace ("Firmware Updater ERROR - derived class reported error when preparing update before downloading file to device");
						} else {
							
							// Marks the updater busy before the transfer starts, so can_update
							// turns false right away.
							RaiseUpdateStarted (new_firmware_file_name);


							// Start the file download, since it's the one that takes
							// longer, and we can follow up its progress

							_disk.PutFile (new_firmware_file_path, remote_update_path + _disk.remote_path_separator + new_firmware_file_name, FirmwareUpdaterOnFileDownloadComplete, OnFileDownloadProgressReported);
							DebugUtils.Trace("Firmware Updater: started downloading " + new_firmware_file_name);

							update_started = true;
						}
					}
				}
			}

			return update_started;
		}


		public void UpdateCancel() {
			if (_is_updating) {
				// When a transfer is running, cancelling it is expected to come back through the
				// completion callback, which then finishes the update as failed.
				if (_disk.file_transfer_in_progress) {
					_disk.CancelCurrentFileTransfers ();
				} else {
					// Stop updating indication
					RaiseUpdateFinished(false);
				}
				DebugUtils.Trace ("Firmware Updater: cancelled");
			}
		}

		protected void PrintFileValidationTraces(FirmFileValidation file_validation) {
			switch (file_validation) {

			case FirmFileValidation.FileNotFound:
				DebugUtils.Trace ("Firmware Updater ERROR - new firmware file not found");
				break;

			case FirmFileValidation.FileOk:
				DebugUtils.Trace ("Firmware Updater - new firmware file OK");
				break;

			case FirmFileValidation.InvalidFileFormat:
				DebugUtils.Trace ("Firmware Updater ERROR - invalid file format");
				break;

			case FirmFileValidation.UndefinedError:
				DebugUtils.Trace ("Firmware Updater ERROR - undefined error while validating file");
				break;

			case FirmFileValidation.ValidationNotPerformed:
				DebugUtils.Trace ("Firmware Updater ERROR - validation not performed");
				break;

			case FirmFileValidation.ValidationOverriden:
				DebugUtils.Trace ("Firmware Updater - firmware file is incorrect but this assessment was overriden by the user");
				break;

			case FirmFileValidation.ValidFormatInvalidProduct:
				DebugUtils.Trace ("Firmware Updater ERROR - file format OK but Bravevik's product mark is incorrect");
				break;

			default:
				break;	
			}
		}

		/// <summary>
		/// Prepares the firmware update just before downloading the file to the device.
		/// It can be overriden by derived classes to, for instance, make sure needed folder
		/// exists, or nothing but the bootloader is present, etc.
		/// </summary>
		/// <param name="new_firmware_file_name">New firmware file name.</param>
		protected virtual bool PrepareUpdate(string new_firmware_file_name) {
			return true;
		} 

		/// <summary>
		/// Performs the update steps that follow a successful firmware file download.
		/// Implemented in derived classes.
		/// </summary>
		protected abstract void OnFileDownloadCompleteHandleUpdate(object sender, SerialDiskOpCompleteEventArgs args);



		/// <summary>
		/// Event handler to manage termination of firmware file downloads.
		/// </summary>
		private void FirmwareUpdaterOnFileDownloadComplete(object sender, SerialDiskOpCompleteEventArgs args) {
			// A transfer that reports success still fails unless the PC and device copies are
			// confirmed synchronized.
			if (args.transfer_ok && args.file_comparer.are_synchronized == DataUtils.TriStateBool.True) {
				
				RaiseFileDownloadCompleted (true);

				// Call update behavior implemented in derived class
				OnFileDownloadCompleteHandleUpdate(sender, args);

			} else {
				RaiseFileDownloadCompleted (false);
			}
		}

		/// <summary>
		/// Gets called when the file download progress notification event comes from the disk object.
		/// It handles the event and correctly formats progress notification
		/// to the parent update process
		/// </summary>
		protected void OnFileDownloadProgressReported (object sender, System.ComponentModel.ProgressChangedEventArgs args) {
			RaiseFileDownloadProgress (args.ProgressPercentage);
		}


		/// <summary>
		/// Performs a number of routines related to notification to this class' owner.
		/// </summary>
		protected void RaiseFileDownloadCompleted(bool is_successful) {
			// Emit a completion percentage equal to 100 at least once regardless
			// of the special cases
			if (is_successful) {
				RaiseFileDownloadProgress (100);
				DebugUtils.Trace ("Firmware Updater: file downloaded to the device");
			} else {
				DebugUtils.Trace ("Firmware Updater ERROR: failed to download file to the device");
			}
			FileDownloadCompleted.SafeInvoke (is_successful);
			if (!is_successful) {
				// A failed download ends the whole update; on success the derived class decides
				// when the update finishes.
				RaiseUpdateFinished (false);
			}
		}

		protected void RaiseFileDownloadProgress(int percentage) {
			FileDownloadProgress.SafeInvoke (new System.ComponentModel.ProgressChangedEventArgs (percentage, this));
		}
			


		protected void RaiseUpdateStarted(string file_name) {
			// Set before the events are raised so handlers already see is_updating as true.
			_is_updating = true;
			UpdateStarted.SafeInvoke(file_name);
			RaiseFileDownloadProgress (0);
		}

		protected void RaiseUpdateFinished(bool is_successful) {
			// Cleared before the event so handlers may start a new update at once.
			_is_updating = false;
			UpdateFinished.SafeInvoke (is_successful);
			if (is_successful) {
				DebugUtils.Trace ("Firmware Updater - update finished OK");
			} else {
				DebugUtils.Trace ("Firmware Updater - update finished with ERROR(s)");
			}
		}



	}
}

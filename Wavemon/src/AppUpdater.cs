/*
 * Copies a firmware binary from the PC into the device's update folder and arms the bootloader to
 * install it. UpdateStart checks that the device can update, validates the file with
 * NewFirmwareFileIsValid, maps the PC file name to a device file name, and hands the copy to the
 * serial disk. That copy finishes asynchronously in OnFileDownloadCompleteHandleUpdate. It reads
 * the version back out of the device file name, writes those digits and an update request to
 * EEPROM through SetEepromFlagsForUpdate, and then resets the device. Each run that reaches the
 * copy ends with one RaiseUpdateFinished call, whether it worked or not.
 */
using SerialDev;
using SerialDeviceDisk;
using System.IO;
using System.Text.RegularExpressions;
using Utils;
using WavemonSpecs;

namespace Wavemon
{
	/// <summary>
	/// Adds device-specific checks on top of the base updater: a bootloader version check,
	/// product-mark validation of the binary, and the file-name-to-version mapping.
	/// </summary>
	public class AppUpdater : SerialDeviceFirmwareUpdater
	{
		public const string DEVICE_UPDATE_FOLDER = @"SYSTEM\UPDATES";
		/// <summary>
		/// Fallback device file name, used when the PC file name does not follow the PC pattern; it
		/// also matches the device pattern.
		/// </summary>
		public const string DEFAULT_FIRMWARE_PACKAGE_IN_DEVICE = @"WM00_00.BIN";	//	4 CHARACTERS
		private const string FIRMWARE_FILE_PATTERN_IN_PC = @"WM_[0-9]{4}.BIN";
		/// <summary>
		/// Device names carry the version as two 2-digit fields, which are later read back at fixed
		/// offsets 2 and 5.
		/// </summary>
		private const string FIRMWARE_FILE_PATTERN_IN_DEVICE = @"WM[0-9]{2}_[0-9]{2}.BIN";

		//************************************************************************
		//			DEVICE and PLATFORM SPECIFICS
		//************************************************************************
		protected WavemonDevice wavemon
		{
			get { return _device as WavemonDevice; }
		}

		//************************************************************************
		//			PUBLIC PROPERTIES
		//************************************************************************
		public override bool can_update
		{
			get
			{
				// Requires both the base conditions and a valid bootloader version reported in the
				// device's system info.
				return ((true == base.can_update) && (wavemon.sys_info.bootloader_version_is_valid));
			}
		}

		//************************************************************************
		//			CONSTRUCTOR
		//************************************************************************
		public AppUpdater(WavemonDevice device) : base(device, device.disk, DEVICE_UPDATE_FOLDER, DEFAULT_FIRMWARE_PACKAGE_IN_DEVICE, FIRMWARE_FILE_PATTERN_IN_DEVICE, FIRMWARE_FILE_PATTERN_IN_PC)
		{
		}

		/// <summary>
		/// Reads the file as two binary layouts. Unreadable as both gives InvalidFileFormat.
		/// Readable but without the product mark, or with a mark that names a different product
		/// than the connected device, gives ValidFormatInvalidProduct. Otherwise the result is
		/// FileOk.
		/// </summary>
		public override FirmFileValidation NewFirmwareFileIsValid(string new_firmware_file_path_pc)
		{
			FirmFileValidation is_valid = FirmFileValidation.FileNotFound;
			if (!File.Exists(new_firmware_file_path_pc))
			{
				is_valid = FirmFileValidation.FileNotFound;
			}
			else
			{
				Firmware.ExecutableBinPic24Cylavan exeb_pic24_wvc = new Firmware.ExecutableBinPic24Cylavan(new_firmware_file_path_pc);
				Firmware.ExecutableBinPic24 exeb_pic24 = new Firmware.ExecutableBinPic24(new_firmware_file_path_pc);

				// Both parsers failing means the file has neither the marked layout nor a
				// well-formed plain layout; the checks below only run when at least one succeeded.
				if (!exeb_pic24_wvc.bin_info_parsed && !exeb_pic24.IsWellFormatted())
				{
					is_valid = FirmFileValidation.InvalidFileFormat;
				}
				else if (!exeb_pic24_wvc.bin_info_parsed)
				{
					DebugUtils.Trace(string.Format("FirmwareUpdater ERROR - Binary {0} does not contain the mandatory product mark for this device ({1})", new_firmware_file_path_pc, wavemon.sys_info.model.product_specs.product_id.ToString()));
					is_valid = FirmFileValidation.ValidFormatInvalidProduct;
				}
				else if (exeb_pic24_wvc.bin_info_parsed && (WavemonProductSpecs.GetProductByName(exeb_pic24_wvc.product_str) != wavemon.sys_info.model.product_specs.product_id))
				{
					DebugUtils.Trace(string.Format("FirmwareUpdater ERROR - Binary {0} contains a product mark ({1}) incorrect for this device ({2}) ", new_firmware_file_path_pc, exeb_pic24_wvc.product_str, wavemon.sys_info.model.product_specs.product_id.ToString()));
					is_valid = FirmFileValidation.ValidFormatInvalidProduct;
				}
				else
				{
					is_valid = FirmFileValidation.FileOk;
				}
			}
			return is_valid;
		}

		/// <summary>
		/// Returns true only when the copy to the device was started. file_validation reports the
		/// validation outcome, or stays InvalidFileFormat when the file was never validated.
		/// </summary>
		public override bool UpdateStart(string new_firmware_file_path_pc, bool override_file_validation, out FirmFileValidation file_validation)
		{
			string file_name_in_device = string.Empty;
			bool update_started = false;
			file_validation = FirmFileValidation.InvalidFileFormat;

			if (false == can_update)
			{
				DebugUtils.Trace("FirmwareUpdater ERROR - Some condition in the device prevents software from starting de update (is bootloader present?)");
			}
			else if (!File.Exists(new_firmware_file_path_pc))
			{
				DebugUtils.Trace("FirmwareUpdater ERROR - tried to start an update with a non existing file: " + new_firmware_file_path_pc);
			}
			else
			{
				file_validation = NewFirmwareFileIsValid(new_firmware_file_path_pc);
				PrintFileValidationTraces(file_validation);
				// The override only lifts a product mismatch; a file with a bad format is never
				// sent.
				if ((true == override_file_validation) && (FirmFileValidation.ValidFormatInvalidProduct == file_validation))
				{
					file_validation = FirmFileValidation.ValidationOverriden;
					DebugUtils.Trace("FirmwareUpdater - WARNING: new file validation was overriden by user, the device may result unusable");
				}

				if ((FirmFileValidation.FileOk == file_validation) || (FirmFileValidation.ValidationOverriden == file_validation))
				{
					file_name_in_device = Path.GetFileName(new_firmware_file_path_pc);
					// A PC name such as WM_0312.BIN becomes WM03_12.BIN: characters 3–4 and 5–6
					// give the two version fields. Any other name falls back to the default device
					// name.
					if (!Regex.IsMatch(file_name_in_device, FIRMWARE_FILE_PATTERN_IN_PC))
					{
						file_name_in_device = DEFAULT_FIRMWARE_PACKAGE_IN_DEVICE;
					}
					else
					{
						//	choping unnecesary part 
						file_name_in_device = "WM" + file_name_in_device.Substring(3, 2) + "_" + file_name_in_device.Substring(5, 2) + ".BIN";
					}

					// Both branches above produce names of the device form, so this check guards
					// the later fixed-offset parsing.
					if (!Regex.IsMatch(file_name_in_device, FIRMWARE_FILE_PATTERN_IN_DEVICE))
					{
						DebugUtils.Trace("App Updater ERROR - file name does not match pattern for the device: " + file_name_in_device);
					}
					else if (!PrepareUpdate(file_name_in_device))
					{
						DebugUtils.Trace("App Updater ERROR - derived class reported error when preparing update before downloading file to device");
					}
					else
					{
						// Listeners are told the update started before the asynchronous PutFile
						// begins. PutFile reports back through the completion handler below.
						RaiseUpdateStarted(file_name_in_device);
						_disk.PutFile(new_firmware_file_path_pc, _disk.device_root + DEVICE_UPDATE_FOLDER + _disk.remote_path_separator + file_name_in_device,
							OnFileDownloadCompleteHandleUpdate, OnFileDownloadProgressReported);
						DebugUtils.Trace("App Updater - started downloading " + file_name_in_device);

						update_started = true;
					}
				}
			}
			return update_started;
		}

		/// <summary>
		/// Runs when the disk copy ends. The update only counts when the transfer succeeded and the
		/// device copy is confirmed synchronized with the PC file.
		/// </summary>
		protected override void OnFileDownloadCompleteHandleUpdate(object sender, SerialDiskOpCompleteEventArgs args)
		{
			bool update_success = false;
			if ((args.transfer_ok) && (DataUtils.TriStateBool.True == args.file_comparer.are_synchronized))
			{
				DebugUtils.Trace("Firmware update: download complete.");

				// The device path uses the disk's separator, which Path does not know on every platform.
				string device_path = args.file_comparer.device.path;
				// Takes the text after the last remote separator, so a path ending in WM03_12.BIN
				// yields WM03_12.BIN.
				string file_name_in_device = device_path.Substring(device_path.LastIndexOf(_disk.remote_path_separator) + 1);

				if (Regex.IsMatch(file_name_in_device, FIRMWARE_FILE_PATTERN_IN_DEVICE))
				{
					// For WM03_12.BIN these are "03" and "12", which parse to major 3 and minor
					// 12.
					string major_version_str = file_name_in_device.Substring(2, 2);
					string minor_version_str = file_name_in_device.Substring(5, 2);

					uint major_version, minor_version;
					if (uint.TryParse(major_version_str, out major_version) && uint.TryParse(minor_version_str, out minor_version))
					{
						if (SetEepromFlagsForUpdate(major_version, minor_version))
						{
							DebugUtils.Trace("Firmware update: flags set. Reseting device. The bootloader should take care of the update.");
							// The reset comes only after all EEPROM flags were written, so on
							// restart the bootloader finds the request and the version.
							wavemon.settings.Reset();
							update_success = true;
						}
					}
				}
			}
			// Always raised, with false on any failed step, so listeners get exactly one finish
			// per completed copy.
			RaiseUpdateFinished(update_success);
		}

		/// <summary>
		/// Writes each version as two ASCII digit characters, high digit then low digit. The update
		/// request flag is set only after all four digits were written.
		/// </summary>
		private bool SetEepromFlagsForUpdate(uint major_version, uint minor_version)
		{
			//	Update is prepared by setting:
			//	-	update_req flag 
			//	-	app_version_major
			//	-	app_version_minor
			uint dig_0;
			uint dig_1;
			bool major_set_ok = false;
			bool minor_set_ok = false;
			bool update_req_set_ok = false;

			// Two decimal digits per field, so versions above 99 cannot be represented and are
			// rejected before anything is written.
			if ((major_version > 99) || (minor_version > 99))
			{
				return false;
			}

			// Adding 48 turns a digit into its ASCII character code; major 3 gives high 48 ('0')
			// and low 51 ('3').
			dig_0 = (major_version % 10) + 48;
			dig_1 = (major_version / 10) + 48;
			// The && short-circuits: if the high digit write fails, the low digit is not written.
			major_set_ok = wavemon.settings.SetEepromVarBlocking(WavemonEeprom.Variables.SYS_MAJOR_H, dig_1) &&
				wavemon.settings.SetEepromVarBlocking(WavemonEeprom.Variables.SYS_MAJOR_L, dig_0);

			dig_0 = (minor_version % 10) + 48;
			dig_1 = (minor_version / 10) + 48;
			minor_set_ok = wavemon.settings.SetEepromVarBlocking(WavemonEeprom.Variables.SYS_MINOR_H, dig_1) &&
				wavemon.settings.SetEepromVarBlocking(WavemonEeprom.Variables.SYS_MINOR_L, dig_0);

			if (major_set_ok && minor_set_ok)
			{
				update_req_set_ok = wavemon.settings.SetEepromVarBlocking(WavemonEeprom.Variables.SYS_UPDATE_REQ, 1);
			}

			return major_set_ok && minor_set_ok && update_req_set_ok;
		}
	}
}

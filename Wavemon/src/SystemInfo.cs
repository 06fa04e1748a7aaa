using CommProtocol;
using Firmware;
using System;
using System.Text.RegularExpressions;
using Utils;
using SerialDev;
using WavemonSpecs;
using WavemonCommands;
using WavemonModels;

namespace Wavemon
{
	/// <summary>
	/// Device identity as last read from the unit: firmware, bootloader, model, serial and hardware
	/// version. It is cleared on disconnect and re-read on connect and after the serial is set.
	/// </summary>
	public class SystemInfo : DeviceLogicalComponent
	{
		private VersionNumber _fw_version = new VersionNumber(0, 0, 0);
		private VersionNumber _bootloader_version = new VersionNumber(0, 0, 0);
		private DateTime _fw_compilation_date;
		private string _device_serial;
		private string _product_name;
		private string _hw_version;
		private bool _info_is_valid;


		#region Private access fields
		private WavemonDevice _wavemon;
		private Microcontroller _microcontroller;
		private WavemonModel _model;
		#endregion

		#region Public access fields
		public VersionNumber fw_version { get { return _fw_version; } }
		/// <summary>
		/// Only major and minor are checked, so version 0.0 (the value after DiscardAllData) reads
		/// as invalid.
		/// </summary>
		public bool fw_version_is_valid { get { return fw_version.major != 0 || fw_version.minor != 0; } }
		public VersionNumber bootloader_version { get { return _bootloader_version; } }
		/// <summary>
		/// Both here and in fw_version_is_valid, a 0.0 version is treated as "not read yet" rather
		/// than as a real version.
		/// </summary>
		public bool bootloader_version_is_valid { get { return bootloader_version.major > 0 || bootloader_version.minor != 0; } }
		public DateTime fw_compilation_date { get { return _fw_compilation_date; } }
		public string product_name { get { return _product_name; } }
		public string hw_version { get { return _hw_version; } }
		public string device_serial { get { return _device_serial; } }
		/// <summary>
		/// DontKnow while no valid data is held. Otherwise True only when the serial matches the
		/// model's pattern (case-insensitive) and is exactly 10 characters long.
		/// </summary>
		public DataUtils.TriStateBool device_serial_is_valid
		{ 
			get
			{
				var device_serial_state = DataUtils.TriStateBool.Unknown;

				if (data_is_valid == true)
				{
					// The length check is separate because the pattern alone may match a substring
					// of a longer or shorter serial.
					if (Regex.Match(device_serial, model.product_specs.serial_pattern, RegexOptions.IgnoreCase).Success &&
						device_serial.Length == 10)
					{
						device_serial_state = DataUtils.TriStateBool.True;
					}
					else
					{
						device_serial_state = DataUtils.TriStateBool.False;
					}
				}

				return device_serial_state;
			}
		}

		public bool data_is_valid { get { return _wavemon.comms.is_connected && _info_is_valid; } }
		public WavemonModel model { get { return _model; } }
		public Microcontroller microcontroller { get { return _microcontroller; } }
		#endregion

		#region Constructor
		internal SystemInfo(WavemonDevice device) : base(device)
		{
			_wavemon = device;

			// Fields must hold the zero/unknown defaults before the first reply arrives, because
			// the getters read them straight away.
			this.DiscardAllData();
			this.UpdateSystemInfo();
			// The microcontroller is created after the first request is only queued. The reply
			// handler calls _microcontroller.GetUcInfo, so this relies on no reply arriving before
			// this line.
			_microcontroller = new Microcontroller(device);
			_microcontroller.OnDataUpdated += new Action<object>(_microcontroller_OnDataUpdated);

			_wavemon.comms.OnConnected += new Action(comms_OnConnected);
			_wavemon.comms.OnDisconnected += new Action(comms_OnDisconnected);
		}

		~SystemInfo() // Destructor
		{
			_wavemon.comms.OnConnected -= new Action(comms_OnConnected);
			_wavemon.comms.OnDisconnected -= new Action(comms_OnDisconnected);
		}
		#endregion

		#region Public sync/async methods
		/// <summary>
		/// Update all info stored in WAVEMON_SystemInfo class
		/// </summary>
		/// <param name="on_complete_user_delegate">(Optional) delegate to call after the operations is complete</param>
		public void UpdateSystemInfo(EventHandler<DeviceTransactionEventArgs> on_complete_user_delegate = null)
		{
			// Non-blocking: the fields change only in update_info_OnTransactionComplete, so
			// callers should wait for the delegate or DataUpdated.
			var command = new DeviceTransaction(
				device: _wavemon,
				command: new CommandSysInfoGet());

			// The user delegate is added first, so it runs before the fields are updated and must
			// not rely on the new values.
			if (on_complete_user_delegate != null) command.OnOperationComplete += on_complete_user_delegate;
			command.OnOperationComplete += update_info_OnTransactionComplete;
			command.RunNonBlocking();
		}

		/// <summary>
		/// Changes device serial code
		/// </summary>
		/// <param name="serial">The serial code of the device</param>
		/// <param name="on_complete_user_delegate">Optional delegate to call after the operation is complete</param>
		public void SetSerial(string serial, EventHandler<DeviceTransactionEventArgs> on_complete_user_delegate = null)
		{
			var command = new DeviceTransaction(
				device: _wavemon,
				command: new CommandDeviceSerialSet(serial)
			);

			if (on_complete_user_delegate != null) command.OnOperationComplete += on_complete_user_delegate;
			// The device is re-read after the set so device_serial shows what the unit actually
			// stored. This happens even if the set failed.
			command.OnOperationComplete += setSerial_OnOperationComplete;
			command.RunNonBlocking();
		}
		#endregion

		#region Public blocking methods
		/// <summary>
		/// Returns false on a failed transaction or when the reply lacks the flag. flag_value is
		/// then false.
		/// </summary>
		public bool GetSysFlagBlocking(WavemonSystem.Flag flag, out bool flag_value, int timeout_ms = 2000)
		{
			var transaction = new DeviceTransaction(_wavemon, new CommandSysFlagsGet(flag), timeout_ms);
			ReplySysFlagsGet result; bool success;

			flag_value = false;

			success = transaction.RunBlocking(out result) == TransactionResult.Ok;
			if (success == true)
				success = result.results.TryGetValue(flag, out flag_value);

			return success;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// When the wavemon is not connected, all the info that was received are discarded
		/// </summary>
		private bool DiscardAllData()
		{
			_fw_version = new VersionNumber(0, 0, 0);
			_bootloader_version = new VersionNumber(0, 0, 0);
			_model = new WavemonModelUnknown(WavemonProductSpecs.Product.Invalid);
			_fw_compilation_date = DateTime.MinValue;
			_device_serial = String.Empty;
			_product_name = String.Empty;
			_hw_version = String.Empty;
			_info_is_valid = false;

			return true;
		}

		#region Event handlers
		/// <summary>
		/// On failure while still connected the request is resent with no limit, so a unit that
		/// keeps refusing causes an endless retry loop.
		/// </summary>
		private void update_info_OnTransactionComplete(object sender, DeviceTransactionEventArgs event_args)
		{
			if (event_args.is_success == true &&
				event_args.answer.GetTypedReply(out ReplySysInfoGet info))
			{
				var new_product_name = info.name;
				var new_fw_version = new VersionNumber(info.firmware_version_major, info.firmware_version_minor);
				var new_fw_compilation_date = info.fw_compilation_date;
				var new_bootloader_version = new VersionNumber(info.bootloader_version_major, info.bootloader_version_minor);
				var new_device_serial = info.serial;
				var new_hw_version = info.hw_version;

				// Check if data has really changed, only raise event if something changed
				if (_fw_version != new_fw_version ||
					_fw_compilation_date != new_fw_compilation_date ||
					_bootloader_version != new_bootloader_version ||
					_device_serial != new_device_serial ||
					_hw_version != new_hw_version ||
					_product_name != new_product_name)
				{
					_product_name = new_product_name;
					_fw_version = new_fw_version;
					_fw_compilation_date = new_fw_compilation_date;
					_bootloader_version = new_bootloader_version;
					_device_serial = new_device_serial;
					_hw_version = new_hw_version;

					// If device model has changed reset device model
					WavemonModel.GetFromDeviceInfo(_product_name, _device_serial, out WavemonModel new_model);
					_model = new_model;

					_info_is_valid = true;

					// Since this updates one ore more data, fire the DataUpdated event to update the UI
					this.RaiseDataUpdatedEvent();
					// The microcontroller info is only re-read when the system info changed. Its
					// own update raises DataUpdated through _microcontroller_OnDataUpdated.
					_microcontroller.GetUcInfo();
				}
			}
			else
			{
				if (_wavemon.is_connected == true)
				{
					// Try again
					this.UpdateSystemInfo();
				}
				else // Expired command probably because Wavemon was disconnected in the middle of the command
				{
					if (this.DiscardAllData() == true)
					{
						// Since this updates one ore more data, fire the DataUpdated event to update the UI
						this.RaiseDataUpdatedEvent();
					}
				}
			}
		}
		private void setSerial_OnOperationComplete(object sender, DeviceTransactionEventArgs e)
		{
			this.UpdateSystemInfo();
		}

		private void comms_OnConnected()
		{
			this.UpdateSystemInfo();
		}

		private void comms_OnDisconnected()
		{
			if (this.DiscardAllData() == true)
			{
				// Since this updates one ore more data, fire the DataUpdated event to update the UI
				this.RaiseDataUpdatedEvent();
			}
		}
		#endregion

		#region Minor methods
		/// <summary>
		/// Returns false and a false result when the transaction failed, the reply had the wrong
		/// type or the flag is missing.
		/// </summary>
		private bool SysFlagGetParse(DeviceTransactionEventArgs transaction_result, WavemonSystem.Flag flag, out bool result)
		{
			bool success = false;
			result = false;
			
			if (transaction_result.is_success &&
				transaction_result.answer.GetTypedReply(out ReplySysFlagsGet read))
			{
				success = read.results.TryGetValue(flag, out result);
			}

			return success;
		}
		#endregion

		private void _microcontroller_OnDataUpdated(object obj)
		{
			// Since this updates one ore more data, fire the DataUpdated event to update the UI
			this.RaiseDataUpdatedEvent();
		}
		#endregion
	}
}

/*
 * Holds the device's setting objects and runs blocking EEPROM variable reads and writes and a
 * reset command on it. Each blocking call sends one command through RunOperationBlocking with a
 * 5000 ms timeout and turns the transaction result into a bool. ResetFirmwareInfoInEeprom chains
 * many of these writes, then starts a system info refresh so the cached info reflects the new
 * values.
 */
using CommProtocol;
using SerialDev;
using Utils;
using WavemonCommands;
using WavemonSpecs;

namespace Wavemon
{
	public class WavemonSettings : DeviceLogicalComponent
	{
		private WavemonDevice _wavemon;
		private WavemonDevice wavemon { get { return _device as WavemonDevice; } }

		#region Public access fields
		public SettingsSignals signals { get { return _signals; } }
		public SettingsAvgOnLeds avg_on_leds { get { return _avg_on_leds; } }
		public SettingsSnooze snooze { get { return _snooze; } }
		public SettingsPowerline powerline { get { return _powerline; } }
		public SettingsDoubleTap double_tap { get { return _double_tap; } }
		public SettingsGpsOn gps_on { get { return _gps_on; } }
		public SettingsGpsEnabled gps_enabled { get { return _gps_enabled; } }
		public SettingsModeDemo mode_demo { get { return _mode_demo; } }
		public SettingsModeCalibration mode_calib { get { return _mode_calib; } }
		#endregion

		#region Private access fields
		private const string CALIBRATION_MODE_ENABLED = "Y";
		private const string CALIBRATION_MODE_DISABLED = "N";
		private SettingsSignals _signals;
		private SettingsAvgOnLeds _avg_on_leds;
		private SettingsSnooze _snooze;
		private SettingsPowerline _powerline;
		private SettingsDoubleTap _double_tap;
		private SettingsGpsOn _gps_on;
		private SettingsGpsEnabled _gps_enabled;
		private SettingsModeDemo _mode_demo;
		private SettingsModeCalibration _mode_calib;
		#endregion

		#region Constructor
		public WavemonSettings(WavemonDevice device) : base(device)
		{
			_wavemon = device;

			// The GPS-enabled setting is built first because the GPS-on setting takes it as a
			// constructor argument.
			_gps_enabled = new SettingsGpsEnabled(device);
			_gps_on = new SettingsGpsOn(device, _gps_enabled);
			_signals = new SettingsSignals(device);
			_avg_on_leds = new SettingsAvgOnLeds(device);
			_snooze = new SettingsSnooze(device);
			_powerline = new SettingsPowerline(device);
			_double_tap = new SettingsDoubleTap(device);

			_mode_calib = new SettingsModeCalibration(device);
			_mode_demo = new SettingsModeDemo(device);
		}
		#endregion

		#region Public blocking methods
		/// <summary>
		/// The variable is sent by its enum name. Success needs both an Ok transaction and the
		/// device echoing the same value; for example, writing 255 and reading back 0 in the reply
		/// returns false.
		/// </summary>
		public bool SetEepromVarBlocking(WavemonEeprom.Variables param, uint param_value)
		{
			bool success = false;
			var param_name = param.ToString();
			var command = new CommandEepromVarSet(param_name, param_value);

			if (this.RunOperationBlocking(command, out ReplyEepromVarSet result, null, 5000) == TransactionResult.Ok)
			{
				success = (param_value == result.var_value);
			}

			return success;
		}

		public bool GetEepromVarBlocking(WavemonEeprom.Variables var, out uint param_value)
		{
			bool success = false;
			// On failure param_value stays 0. Since 0 can also be a real stored value, callers
			// must check the returned bool.
			param_value = 0;

			var command = new CommandEepromVarGet(var);

			if (this.RunOperationBlocking(command, out ReplyEepromVarGet result, null, 5000) == TransactionResult.Ok)
			{
				param_value = result.var_value;
				success = true;
			}

			return success;
		}

		public bool Reset()
		{
			var command = new CommandReset();

			// The reply is discarded, so success only means the reset command's transaction
			// completed Ok.
			bool success = (this.RunOperationBlocking(command, out ReplyReset result, null, 5000) == TransactionResult.Ok);

			return success;
		}

		public bool ResetFirmwareInfoInEeprom()
		{
			// Success starts true, and each &= turns it false once any write fails. Because &=
			// does not short-circuit, every later write still runs after a failure.
			bool success = true;

			success &= this.MeasureAppMarkSet(0x00FF);
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.APP_version_major, (uint)0x00FF);
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.APP_version_minor, (uint)0x00FF);
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.APP_compilation_year, (uint)0x00FF);
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.APP_compilation_month, (uint)0x00FF);
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.APP_compilation_day, (uint)0x00FF);
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.APP_compilation_hour, (uint)0x00FF);
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.BTL_version_major, (uint)0x00FF);
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.BTL_version_minor, (uint)0x00FF);
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.BTL_compilation_year, (uint)0x00FF);
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.BTL_compilation_month, (uint)0x00FF);
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.BTL_compilation_day, (uint)0x00FF);
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.BTL_compilation_hour, (uint)0x00FF);
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.DEVICE_number, (uint)0x00FF);
			// GPS_init gets 1, and the retries and alarm values get 0, unlike the 0x00FF written
			// to the earlier variables.
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.GPS_init, (uint)0x000001);
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.GPS_init_retries, (uint)0x000000);
			success &= this.SetEepromVarBlocking(WavemonEeprom.Variables.MC_ALARM_value, (uint)0x00000000);

			// This refresh is non-blocking, so its outcome does not affect the returned success.
			this.wavemon.sys_info.UpdateSystemInfo();

			return success;
		}

		private bool MeasureAppMarkSet(uint value)
		{
			bool success = false;

			// The write goes through wavemon.settings, the device's own settings object, rather
			// than directly through this instance. The method returns that write's result.
			if (this.wavemon.settings.SetEepromVarBlocking(WavemonEeprom.Variables.APP_digital_signature, value))
				success = true;

			return success;
		}
		#endregion
	}
}

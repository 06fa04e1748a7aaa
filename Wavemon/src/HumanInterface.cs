/*
 * Sends beep, vibration and LED commands to a Wavemon device by wrapping each request in a command
 * object and passing it to the base component's non-blocking runner. Each method returns at once,
 * and its result only reports whether the link was connected after the command was handed off.
 */
namespace Wavemon
{
	public class HumanInterface : SerialDev.DeviceLogicalComponent
	{
		private const int BEEP_DEFAULT_FREQ_HZ = 440;
		private const int BEEP_DEFAULT_LEN_MS = 500;
		private const int VIBRATION_DEFAULT_FREQ_HZ = 100;
		private const int VIBRATION_DEFAULT_LEN_MS = 250;
		private const int VIBRATION_DEFAULT_NUM_PULSES = 3;
		private const int VIBRATION_DEFAULT_TIME_BTW_PULSES = 250;
		private const int VIBRATION_DEFAULT_DUTY_CYCLE = 75;
		/// <summary>
		/// Kept as the concrete device type so each method can read the connection state after
		/// queuing its command.
		/// </summary>
		private WavemonDevice _wavemon;

		internal HumanInterface(WavemonDevice device)
			: base(device)
		{
			_wavemon = device;
		}

		~HumanInterface()
		{
		}

		// this is a non-blocking function
		public bool Beep(int freq_hz = BEEP_DEFAULT_FREQ_HZ, int length_ms = BEEP_DEFAULT_LEN_MS,
						 int num_tones = 1, int time_btw_tones_ms = 1)
		{
			base.RunOperationNonBlocking(new WavemonCommands.CommandBeep(freq_hz, length_ms, num_tones, time_btw_tones_ms), null, 10000);
			// This is read after the hand-off, so true means the link was up at that moment, not
			// that the device played the beep or even received it.
			return _wavemon.comms.is_connected;
		}

		public bool Vibrate(int freq_hz = VIBRATION_DEFAULT_FREQ_HZ,
				int length_ms = VIBRATION_DEFAULT_LEN_MS,
				int num_pulses = VIBRATION_DEFAULT_NUM_PULSES,
				int time_btw_pulses_ms = VIBRATION_DEFAULT_TIME_BTW_PULSES,
				int duty_cycle = VIBRATION_DEFAULT_DUTY_CYCLE)
		{
			base.RunOperationNonBlocking(new WavemonCommands.CommandVibrate(freq_hz, length_ms, num_pulses, time_btw_pulses_ms, duty_cycle), null, 10000);
			return _wavemon.comms.is_connected;
		}

		public bool LedTurnOn(uint led_num, uint r, uint g, uint b, uint ms)
		{
			base.RunOperationNonBlocking(new WavemonCommands.CommandLedSet(led_num, r, g, b, ms), null, 10000);
			return _wavemon.comms.is_connected;
		}
	}
}

using System;
using System.Timers;
using CommProtocol;
using SerialDev;
using WavemonCommands;

namespace Wavemon
{
	/// <summary>
	/// Tracks the offset between the PC clock and the unit's RTC, so device time can be shown every
	/// second without polling the unit.
	/// </summary>
	public class Time : DeviceLogicalComponent
	{
		private WavemonDevice _wavemon;
		private TimeSpan _pc_to_device_difference;
		private System.Timers.Timer _update_rtc_timer;

		public DateTime current_device_time
		{
			// Derived from the PC clock. Example: the PC reads 12:00:10 and the offset is
			// 00:00:04, so the device time is 12:00:06.
			get { return (DateTime.Now - _pc_to_device_difference); }
		}

		internal Time(WavemonDevice device) : base(device)
		{
			_wavemon = device;
			_pc_to_device_difference = new TimeSpan(0);
			_update_rtc_timer = new System.Timers.Timer(1000);
			_update_rtc_timer.Elapsed += _update_rtc_timer_Elapsed;
			// Ticks only raise DataUpdated so the UI redraws current_device_time. It runs only
			// after a successful RTC read.
			_update_rtc_timer.AutoReset = true;
			_update_rtc_timer.Enabled = false;

			this.UpdateRemoteRTCData();
			_wavemon.comms.OnConnected += new Action(comms_OnConnected);
			_wavemon.comms.OnDisconnected += new Action(comms_OnDisconnected);
		}

		/// <summary>
		/// Blocking operation: Gets date and time from microcontroller RTC
		/// </summary>
		/// <param name="date_time_out">Store result of read of RTC</param>
		/// <returns>true if successful, false otherwise</returns>
		public bool RtcDateTimeGet(out DateTime date_time_out)
		{
			bool success = false;

			string[] formats = { "yyyy-MM-dd HH:mm:ss" };
			var command = new DeviceTransaction(
				device: _wavemon,
				command: new CommandDateTimeGet(),
				timeout_ms: 1000,
				timeout_type: DeviceTransactionTimeout.TimeoutType.FromCmdSent);

			if (command.RunBlocking(out ReplyDateTimeGet date_time) == TransactionResult.Ok)
			{
				date_time_out = date_time.date_time;
				success = true;
			}
			else
			{
				date_time_out = DateTime.MinValue;
			}

			return success;
		}

		/// <summary>
		/// Blocking operation: Sets RTC values
		/// </summary>
		/// <param name="new_date_time">Time to set in RTC</param>
		/// <returns>true if successful, false otherwise</returns>
		public bool RtcDateTimeSet(DateTime new_date_time)
		{
			bool success = false;

			var command = new DeviceTransaction(
				device: _wavemon,
				command: new CommandDateTimeSet(new_date_time),
				timeout_ms: 1000,
				timeout_type: DeviceTransactionTimeout.TimeoutType.FromCmdSent);

			if (command.RunBlocking(out ReplyDateTimeSet _) == TransactionResult.Ok &&
				RtcDateTimeGet(out var recovered_date_time))
			{
				// A 3 second tolerance covers the time spent on the set and read-back round trip.
				// A larger gap counts as a failed set.
				if (Math.Abs((recovered_date_time - new_date_time).TotalSeconds) < 3)
				{
					success = true;
				}
				// The offset is refreshed even when the check fails, so the displayed time follows
				// the value the unit really holds.
				this.UpdateRemoteRTCData(); // to refresh the last time it was set
			}

			return success;
		}

		/// <summary>
		/// Gets the number of milliseconds since the device started
		/// </summary>
		public bool GetTimestampMs(out int timestamp_ms_out)
		{
			bool success = false;

			string[] formats = { "yyyy-MM-dd HH:mm:ss" };
			var command = new DeviceTransaction(
				device: _wavemon,
				command: new CommandTimestampMsGet(),
				timeout_ms: 1000,
				timeout_type: DeviceTransactionTimeout.TimeoutType.FromCmdSent);

			if (command.RunBlocking(out ReplyTimestampMsGet timestamp) == TransactionResult.Ok)
			{
				timestamp_ms_out = timestamp.timestamp_ms;
				success = true;
			}
			else
			{
				timestamp_ms_out = Int32.MinValue;
			}

			return success;
		}

		/// <summary>
		/// Blocking operation: Wait for a fixed amount of useconds and returns the actual time it took
		/// </summary>
		public bool WaitUs(int us, int repetitions, out int us_waited_out)
		{
			bool success = false;

			string[] formats = { "yyyy-MM-dd HH:mm:ss" };
			// Example: 500 us times 4000 repetitions is 2000 ms of device work, plus a 1000 ms
			// margin gives a 3000 ms timeout.
			float estimated_ms = (us * repetitions) / 1000f;
			var command = new DeviceTransaction(
				device: _wavemon,
				command: new CommandWaitUs(us, repetitions),
				timeout_ms: (int)Math.Ceiling(estimated_ms + 1000),
				timeout_type: DeviceTransactionTimeout.TimeoutType.FromCmdSent);

			if (command.RunBlocking(out ReplyWaitUs wait_reply) == TransactionResult.Ok)
			{
				us_waited_out = wait_reply.elapsed_us;
				success = true;
			}
			else
			{
				us_waited_out = Int32.MinValue;
			}

			return success;
		}

		/// <summary>
		/// It runs the 'Get RTC data' command after the transaction is complete it updates the
		/// '_pc_to_device_difference' variable that holds the difference between the PC and the device time
		/// </summary>
		public void UpdateRemoteRTCData(EventHandler<DeviceTransactionEventArgs> on_complete_user_delegate = null)
		{
			var command = new DeviceTransaction(
				device: _wavemon,
				command: new CommandDateTimeGet());

			if (on_complete_user_delegate != null) command.OnOperationComplete += on_complete_user_delegate;
			command.OnOperationComplete += update_RTC_OnOperationComplete;
			command.RunNonBlocking();
		}

		private void update_RTC_OnOperationComplete(object sender, DeviceTransactionEventArgs e)
		{
			if (e.is_success &&
				e.answer.GetTypedReply(out ReplyDateTimeGet date_time))
			{
				// The reply's transit delay is counted as clock difference, so the device time
				// shown is off by that delay.
				_pc_to_device_difference = DateTime.Now - date_time.date_time;
				_update_rtc_timer.Enabled = true;

				this.RaiseDataUpdatedEvent();
			}
			else
			{
				if (_wavemon.is_connected == true)
				{
					// resend command
					this.UpdateRemoteRTCData();
				}
				else // Expired command probably because communication was disconnected in the middle of the command
				{
					// A zero offset makes current_device_time fall back to the PC clock.
					_pc_to_device_difference = new TimeSpan(0);
					_update_rtc_timer.Enabled = false;
					this.RaiseDataUpdatedEvent();
				}
			}
		}

		private void _update_rtc_timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			this.RaiseDataUpdatedEvent();
		}

		private void comms_OnDisconnected()
		{
			// The offset is kept here. It is recalculated after the next connect.
			_update_rtc_timer.Enabled = false;
		}

		private void comms_OnConnected()
		{
			this.UpdateRemoteRTCData();
		}
	}
}

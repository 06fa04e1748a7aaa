/*
 * Keeps the last battery voltage and temperature read from the device, with Int32.MinValue marking
 * either one as unknown. Each refresh runs on a new thread, which sends two blocking queries in
 * turn and raises the data-updated event only if either stored value changed. Refreshes come from
 * StartMonitoring, from the 10-second repeating timer that StartMonitoring enables, and from each
 * connect event. A disconnect wipes both values and notifies listeners.
 */
using SerialDev;
using System;
using System.Timers;
using Utils;
using WavemonCommands;

namespace Wavemon
{
    public class Batteries : DeviceLogicalComponent
    {
        // types
        private const int UPDATE_BAT_INFO_PERIOD_MS = 10000;
        /// <summary>
        /// Sentinel stored when a value was never read, when its query failed, or while the link is
        /// down.
        /// </summary>
        private const int INVALID_VALUE = Int32.MinValue;

        // device
        private WavemonDevice _wavemon;

        // data
        private int _bat_voltage = Batteries.INVALID_VALUE;
        public int voltage_mV { get { return _bat_voltage; } }
        public bool voltage_is_valid { get { return voltage_mV != Batteries.INVALID_VALUE; } }

        private int _bat_temperature = Batteries.INVALID_VALUE;
        public int temperature_C { get { return _bat_temperature; } }
        public bool temperature_is_valid { get { return temperature_C != Batteries.INVALID_VALUE; } }

        // timers
        private Timer _update_bat_info = new Timer(UPDATE_BAT_INFO_PERIOD_MS);

        internal Batteries(WavemonDevice device) : base(device)
        {
            _wavemon = device;
            // Only hooks the handler up; a System.Timers.Timer starts disabled, so no polling
            // happens until StartMonitoring.
            SetupTimer(_update_bat_info, OnUpdateBatInfoTimerTimeout);
            DiscardAllData();

            _wavemon.comms.OnConnected += comms_OnConnected; ;
            _wavemon.comms.OnDisconnected += comms_OnDisconnected;
        }

        ~Batteries()
        {
            _wavemon.comms.OnConnected -= comms_OnConnected;
            _wavemon.comms.OnDisconnected -= comms_OnDisconnected;
            StopMonitoring();
        }

        public void DiscardAllData()
        {
            _bat_voltage = INVALID_VALUE;
            _bat_temperature = INVALID_VALUE;
        }

        public void StartMonitoring()
        {
            DiscardAllData();
            // The first reading is requested at once instead of waiting for the first 10-second
            // tick.
            UpdateBatInfo();
            _update_bat_info.Enabled = true;
        }

        public void StopMonitoring()
        {
            // Values are cleared here without raising the data-updated event.
            DiscardAllData();
            _update_bat_info.Enabled = false;
        }

        public void UpdateBatInfo()
        {
            System.Threading.Thread thread;

            thread = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                UpdateDataBlocking();
            }));
            // A foreground thread, so the process stays alive until a pending read finishes. Each
            // call starts a new thread, so reads from timer ticks and connect events can overlap.
            thread.IsBackground = false;
            thread.Start();
        }

        private void UpdateDataBlocking()
        {
            ReplyBatGetVoltage reply_mV;
            ReplyBatGetTemperature reply_C;
            DeviceTransaction transaction;
            int new_mV = Batteries.INVALID_VALUE;
            int new_C = Batteries.INVALID_VALUE;

            transaction = new DeviceTransaction(_wavemon, new CommandBatGetVoltage());

            // While disconnected no query is sent and both new values stay invalid, which still
            // counts as a change if valid data was stored.
            if (_wavemon.comms.is_connected)
            {
                if (transaction.RunBlocking<ReplyBatGetVoltage>(out reply_mV) == TransactionResult.Ok)
                {
                    new_mV = reply_mV.mV;
                }

                transaction = new DeviceTransaction(_wavemon, new CommandBatGetTemperature());
                if (transaction.RunBlocking<ReplyBatGetTemperature>(out reply_C) == TransactionResult.Ok)
                {
                    new_C = reply_C.temperature_C;
                }
            }

            // Example: with 3700 mV and 25 C stored, a failed voltage query leaves new_mV at
            // Int32.MinValue, which differs from 3700, so both fields are overwritten and one
            // event fires. Identical readings raise nothing.
            if (new_mV != _bat_voltage || new_C != _bat_temperature)
            {
                _bat_voltage = new_mV;
                _bat_temperature = new_C;
                this.RaiseDataUpdatedEvent();
            }

        }

        void SetupTimer(Timer timer, ElapsedEventHandler handler)
        {
            timer.Elapsed += handler;
        }

        /// <summary>
        /// Reads once on each connect even when monitoring is stopped; the timer is not enabled
        /// here.
        /// </summary>
        private void comms_OnConnected()
        {
            UpdateBatInfo();
        }

        private void comms_OnDisconnected()
        {
            DiscardAllData();
            this.RaiseDataUpdatedEvent();
        }

        /// <summary>
        /// Timer callback function
        /// </summary>
        private void OnUpdateBatInfoTimerTimeout(object source, ElapsedEventArgs e)
        {
            UpdateBatInfo();
        }
    }
}

using System;
using System.Threading;
using System.Timers;

namespace SerialDev
{
    /// <summary>
    /// Used to block and wait for the _device to restart and _comms to be on again.
    /// It is used, for example, after commanding a reset and is meant to be used
    /// in a single thread only.
    /// </summary>
    public class SerialDeviceRestartWaiter
    {
        private SerialDevice _device;
        private AutoResetEvent _comms_off;
        private AutoResetEvent _comms_on;
        private bool _timeout_hit;

        public SerialDeviceRestartWaiter(SerialDevice device)
        {
            _device = device;
        }

        // returns: true -> _device restarted; false -> timeout or error
        public bool WaitBlocking(int timeout_msec)
        {
            // Create timeout
            System.Timers.Timer timeout_tmr = new System.Timers.Timer(timeout_msec);
            timeout_tmr.Elapsed += OnTimeoutTimerTick;
            timeout_tmr.AutoReset = false;

            _timeout_hit = false;

            // If the link is already down the off event starts signalled, so the first wait
            // returns at once.
            using (AutoResetEvent comms_off = _comms_off = new AutoResetEvent(!_device.comms.is_connected)) // start off if not already disconnected
            using (AutoResetEvent comms_on = _comms_on = new AutoResetEvent(false))
            {
                _device.comms.OnDisconnected += comms_OnDisconnected;
                _device.comms.OnConnected += comms_OnConnected;

                timeout_tmr.Enabled = true;

                // The timer sets both events, so neither wait can outlast the timeout.
                _comms_off.WaitOne();
                _comms_on.Reset(); // may have been set by the timeout

                if (!_timeout_hit) {
                    _comms_on.WaitOne();
                }

                timeout_tmr.Enabled = false;

                _device.comms.OnDisconnected -= comms_OnDisconnected;
                _device.comms.OnConnected -= comms_OnConnected;
            }

            _comms_off = null;
            _comms_on = null;

            return !_timeout_hit;
        }

        private void comms_OnDisconnected()
        {
            if (_comms_off != null) {
                _comms_off.Set();
            }
        }

        private void comms_OnConnected()
        {
            if (_comms_on != null) {
                _comms_on.Set();
            }
        }

        private void OnTimeoutTimerTick(Object source, ElapsedEventArgs e)
        {
            _timeout_hit = true;
            if (_comms_off != null) {
                _comms_off.Set();
            }
            if (_comms_on != null) {
                _comms_on.Set();
            }
        }
    }
}

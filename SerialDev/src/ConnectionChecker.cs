/*
 * Tracks whether a device is reachable by periodically calling the supplied ping function on its
 * serial port. A one-shot timer is rearmed after each check, with the connected or disconnected
 * period depending on the state just found. Any data received from the device counts as proof of
 * life and pushes the next check back. Connection changes are reported through
 * OnConnectionStateChanged. The serial port object and the timer object both serve as locks, and
 * the port lock is shared with code outside this class.
 */
using System;
using System.Threading;
using System.Timers;
using RJCP.IO.Ports;
using USBClassLibrary;
using Utils;
using System.Diagnostics;

namespace SerialDev
{
    public class ConnectionChecker
    {
        private bool _enabled = true;
        private CommsImplementation _device;
        private bool _is_connected = false;
        /// <summary>
        /// AutoReset is false, so the timer fires once per arming, and every path that should keep
        /// checking must re-enable it.
        /// </summary>
        private System.Timers.Timer _timeout_check_connection = null;
        private int _check_period_if_connected_ms;
        private int _check_period_if_disconnected_ms;
        private Func<SerialPortStream, int, bool> _AnswersPing;
        /// <summary>
        /// Restarted whenever device data arrives. The timer tick compares its elapsed time with
        /// the interval to decide whether a ping is needed.
        /// </summary>
        private Stopwatch _time_since_last_reply = null;

        internal event EventHandler<CommChannelStateChangedEventArgs> OnConnectionStateChanged;

        internal bool is_connected
        {
            get { return _is_connected; }
        }

        /// <summary>
        /// The timer starts disabled, and _enabled starts true. So nothing runs periodically until
        /// the first CheckIfConnected call arms the timer.
        /// </summary>
        internal ConnectionChecker(CommsImplementation device, int check_period_connected_msec, int check_period_disconnected_msec, Func<SerialPortStream, int, bool> AnswersPing )
        {
            _device = device;
            _AnswersPing = AnswersPing;

            _time_since_last_reply = new Stopwatch();
            _time_since_last_reply.Start();
            _check_period_if_connected_ms = check_period_connected_msec;
            _check_period_if_disconnected_ms = check_period_disconnected_msec;
            _timeout_check_connection = new System.Timers.Timer(_check_period_if_connected_ms);
            _timeout_check_connection.Elapsed += new System.Timers.ElapsedEventHandler(OnTimeoutTimerTick);
            _timeout_check_connection.AutoReset = false;
            _timeout_check_connection.Enabled = false;

            device.OnDataReceived += new EventHandler<DataExchangedEventArgs>(_comms_OnDataReceived);
        }

        ~ConnectionChecker()
        {
            Disable();
        }

        internal bool Enable()
        {
            if( !_enabled )
            {
                // Enable always ends with _enabled true, so it returns true.
                _enabled = true;
                // Trick means that we force a resend of the connection state at turn-on, so we can make sure any 
                // event subscribers are in touch with our current status
                CheckIfConnected(1000); 
            }
            return _enabled;
        }

        internal bool Disable()
        {
            if( _enabled )
            {
                _enabled = false;
                // ForceDisconnect runs after _enabled is cleared, so it leaves the timer disabled.
                ForceDisconnect();
            }
            return !_enabled;
        }

        internal void ForceDisconnect()
        {
            bool oldconnected = this.is_connected;
            _is_connected = false;
            // The event fires only on a connected-to-disconnected change, so calling this while
            // already disconnected raises nothing.
            if (oldconnected) { OnConnectionStateChanged.SafeInvoke(this, new CommChannelStateChangedEventArgs(_is_connected)); }
            lock(_timeout_check_connection)
            {
                _timeout_check_connection.Interval = is_connected ? _check_period_if_connected_ms : _check_period_if_disconnected_ms;
                _timeout_check_connection.Enabled = _enabled;
            }
        }

        /// <summary>
        /// The wait for the port lock and the ping are both given timeout.msecs_left_int from one
        /// Waiter created with timeout_ms. Whatever the outcome, the timer is rearmed at the end.
        /// </summary>
        public void CheckIfConnected(int timeout_ms = 1000)
        {
            bool port_locked = false;
            Waiter timeout = new Waiter(timeout_ms);
            bool was_connected = false;
            bool current_state = false;
            try
            {
                if (!_device.port_is_available || _device.serial_port == null)
                {
                    was_connected = is_connected;
                    current_state = false;
                    _is_connected = false;
                }
                else if (Monitor.TryEnter(_device.serial_port, timeout.msecs_left_int))
                {
                    was_connected = is_connected;
                    port_locked = true;
                    current_state = false;
                    if (!_device.serial_port.PhysicalIsOpen)
                    {
                        _device.serial_port.Open();
                    }
                    if (_device.serial_port.PhysicalIsOpen)
                    {
                        // The data handler is detached for the duration of the ping, so any
                        // OnDataReceived raised by the ping exchange does not restart the liveness
                        // timer.
                        _device.OnDataReceived -= new EventHandler<DataExchangedEventArgs>(_comms_OnDataReceived);
                        _is_connected = _AnswersPing(_device.serial_port, timeout.msecs_left_int);
                        current_state = _is_connected;
                        _device.OnDataReceived += new EventHandler<DataExchangedEventArgs>(_comms_OnDataReceived);
                    }
                }
            }
            catch (Exception e)
            {
                current_state = false;
                _is_connected = false;
                ExceptionUtils.ReportProblem(e);
            }
            finally
            {
                if (port_locked && _device.serial_port != null)
                { Monitor.Exit(_device.serial_port); }
            }

            // Listeners hear only real changes. Repeated successful or failed pings raise nothing.
            if( was_connected != current_state )
            {
                try
                {
                    // The trace is wrapped in an empty catch, so a failure while logging cannot
                    // stop the state event from being raised.
                    string com_port = (_device.serial_port != null ? _device.serial_port.PortName : "No COM port");
                    DebugUtils.Trace("ConnectionChecker @ " + com_port + (_is_connected ? " handshake OK" : " handshake failed"));
                }
                catch
                {
                }
                OnConnectionStateChanged.SafeInvoke(this, new CommChannelStateChangedEventArgs(_is_connected));
            }

            Monitor.Enter(_timeout_check_connection);
            _timeout_check_connection.Interval = is_connected ? _check_period_if_connected_ms : _check_period_if_disconnected_ms;
            _timeout_check_connection.Enabled = _enabled;
            Monitor.Exit(_timeout_check_connection);
        }
            
        /// <summary>
        /// Incoming data restarts both the timer and the stopwatch, so a device that is talking is
        /// not pinged. If the timer lock is busy, this update is skipped.
        /// </summary>
        private void _comms_OnDataReceived(object sender, DataExchangedEventArgs e)
        {
            if (_timeout_check_connection != null && _timeout_check_connection.Enabled )
            {
                if (Monitor.TryEnter(_timeout_check_connection))
                {
                    _timeout_check_connection.Stop();
                    _timeout_check_connection.Interval = is_connected ? _check_period_if_connected_ms : _check_period_if_disconnected_ms;
                    _timeout_check_connection.Start();
                    _time_since_last_reply.Restart();
                    Monitor.Exit(_timeout_check_connection);
                }
            }
        }

        /// <summary>
        /// Pings only if no data arrived within the current interval. Example: with a 2000 ms
        /// interval and data 500 ms ago, 500 &lt; 2000, so the timer is just rearmed. At 2500 ms it
        /// calls CheckIfConnected.
        /// </summary>
        private void OnTimeoutTimerTick(Object source, ElapsedEventArgs e)
        {
            if( _enabled )
            {
                Monitor.TryEnter(_timeout_check_connection);
                if (_time_since_last_reply.ElapsedMilliseconds < _timeout_check_connection.Interval)
                { 
                    _timeout_check_connection.Interval = is_connected ? _check_period_if_connected_ms : _check_period_if_disconnected_ms;
                    _timeout_check_connection.Enabled = _enabled;
                }
                else
                {
                    CheckIfConnected();
                }
                Monitor.Exit(_timeout_check_connection);
            }
        }
    }
}

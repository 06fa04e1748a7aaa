/*
 * Runs command-and-reply exchanges over a serial port that a subclass supplies, and leaves
 * tracking of the connection state to a ConnectionChecker that it creates and listens to. A
 * transfer takes the monitor lock on the port object, opens the port if needed, and empties the
 * shared receive buffer. It then writes the command and polls PortReadPendingBytes every 20 ms,
 * appending to that buffer until a parser or a terminator accepts the bytes or the timeout runs
 * out. Every transfer resets and fills the same single buffer and fill pointer, so they all do
 * that while holding the lock on the port. When a transfer throws, the port is closed and
 * reopened, and if that fails the checker is forced into the disconnected state. Enable and
 * Disable switch all of this on and off, and subclasses report attach and detach through the
 * protected raise methods.
 */
using System;
using System.Threading;
using RJCP.IO.Ports;
using CommProtocol;
using Utils;
using System.Diagnostics;
namespace SerialDev
{
    //comms implementation that doesn't handle error recovery - it's handled by ConnectionChecker class
    public abstract class CommsImplementation
    {
        #region Consts

        /// <summary>
        /// 512 KiB, which is 524,288 bytes. Once the buffer is full, PortReadPendingBytes asks for
        /// zero bytes, so later input stays in the driver until the next ClearReadBuffer.
        /// </summary>
        private const int READ_BUFF_SIZE = 1024 * 512;
        protected ConnectionChecker _connection_checker;
        private byte[] _read_buff;
        /// <summary>
        /// Count of valid bytes at the start of _read_buff and the index where the next read lands.
        /// ClearReadBuffer resets it to 0.
        /// </summary>
        private int _read_ptr;

        #endregion

        #region Delegates
        /// <summary>
        /// Gets the whole buffer rather than just its filled part; bytes past the fill point are
        /// zero because ClearReadBuffer zeroes the array before each transfer. It returns true once
        /// the data holds a complete reply for original_command.
        /// </summary>
        public delegate bool ReplyParser(Command original_command, byte[] data, out Reply reply);


        #endregion

        #region Events
        public event EventHandler<DataExchangedEventArgs> OnDataReceived;
        public event EventHandler<DataExchangedEventArgs> OnDataSent;
        public event Action OnConnected;
        public event Action OnDisconnected;
        public event Action OnAttached;
        public event Action OnDetached;
        #endregion


        #region Prop
        /// <summary>
        /// Reports the checker's view of the connection, not whether the port is open.
        /// </summary>
        public bool is_connected { get { return _connection_checker.is_connected; } }

        /// <summary>
        /// The returned object is also the lock that serialises all transfers and reads, so every
        /// caller must lock the same instance.
        /// </summary>
        public abstract SerialPortStream serial_port { get; }
        public abstract bool port_is_available { get; }
        public abstract bool is_attached { get; }

        protected bool _enabled = true;
        #endregion
        #region Init
        /// <summary>
        /// The internal constructor means only types in this assembly can derive. The check periods
        /// and the ping function go straight to the checker, and the checker's state changes are
        /// forwarded as OnConnected and OnDisconnected.
        /// </summary>
        internal CommsImplementation(int check_period_connected_msec, int check_period_disconnected_msec, Func<SerialPortStream, int, bool> AnswersPing)
        {
            _read_buff = new byte[READ_BUFF_SIZE];
            _read_ptr = 0; ClearReadBuffer();

            _connection_checker = new ConnectionChecker(this, check_period_connected_msec, check_period_disconnected_msec, AnswersPing);
            _connection_checker.OnConnectionStateChanged += _connection_checker_OnConnectionStateChanged;
        }

        /// <summary>
        /// When the object is finalized, this stops the checker and closes the port through
        /// Disable.
        /// </summary>
        ~CommsImplementation()
        {
            Disable();
        }
        #endregion
        #region Public Methods
        public TransactionResult MakeTransferIfConnected(Command cmd, int timeout_msec, DeviceTransactionTimeout.TimeoutType timeout_type,
                                                      ReplyParser ParseResponse,
                                                      out Reply reply)
        {
            // Builds the timeout here; for FromOperationStart the clock then includes the wait for
            // the port lock.
            return MakeTransferIfConnected(cmd, new DeviceTransactionTimeout(timeout_msec, timeout_type), ParseResponse, out reply);
        }

        public TransactionResult MakeTransferIfConnected(Command cmd, DeviceTransactionTimeout timeout,
                                                       ReplyParser ParseResponse,
                                                       out Reply reply)
        {
            reply = null;

            // Fails fast with DeviceNotConnected and never touches the port while the checker
            // reports a disconnection.
            if (is_connected)
                return MakeTransfer(cmd, timeout, ParseResponse, out reply);
            else
                return TransactionResult.DeviceNotConnected;
        }

        public TransactionResult MakeTransfer(Command cmd, int timeout_msec, DeviceTransactionTimeout.TimeoutType timeout_type,
                                              ReplyParser ParseResponse,
                                              out Reply reply)
        {
            return MakeTransfer(cmd, new DeviceTransactionTimeout(timeout_msec, timeout_type), ParseResponse, out reply);
        }

        public TransactionResult MakeTransfer(Command cmd, DeviceTransactionTimeout timeout,
                                              ReplyParser ParseResponse,
                                              out Reply reply)
        {
            // Tracks whether the monitor is held, so the finally block releases only a lock this
            // call actually took.
            bool gotLock = false;
            var result = TransactionResult.UndefinedError;
            reply = null;
            byte[] data;
            // Checks run in this order: disabled, port unavailable, then command encoding failed.
            // Each of them returns without taking the lock.
            if (_enabled == false)
            {
                result = TransactionResult.DeviceNotConnected;
            }
            else
                if (port_is_available == false)
                {
                    result = TransactionResult.DeviceNotConnected;
                }
                else

                    if (cmd.GetBytes(out data) == false)
                    {
                        result = TransactionResult.FailedToCreateCommand;
                    }
                    else
                    {

                        try
                        {
                            //first - handle logic around waiting for a port
                            if (timeout.type == DeviceTransactionTimeout.TimeoutType.FromCmdSent)
                            {
                                // With FromCmdSent the lock is awaited in 500 ms slices for as
                                // long as the port exists, comms are enabled and the device is
                                // attached. The timeout counter is not consulted here, so a busy
                                // port delays the command instead of failing it.
                                while (serial_port != null && _enabled && is_attached && gotLock == false)
                                    gotLock = Monitor.TryEnter(serial_port, 500);

                                if (!gotLock)
                                    DebugUtils.Trace("Comms - Didn't get exclusive access to port. Probably disconnected. Transaction rejected: " + cmd.ToString().Replace("\r", "").Replace("\n", ""));
                            }
                            else
                                if (timeout.type == DeviceTransactionTimeout.TimeoutType.FromOperationStart)
                                {
                                    // With FromOperationStart there is one bounded wait, so time
                                    // spent waiting for the lock counts against the timeout. With
                                    // any other type gotLock stays false and the call ends as
                                    // ChannelBusy.
                                    gotLock = Monitor.TryEnter(serial_port, timeout.counter.msecs_left_int);
                                }

                            // This also covers the FromCmdSent loop giving up because the device
                            // detached or comms were disabled.
                            if (!gotLock)
                            {
                                result = TransactionResult.ChannelBusy;
                            }
                            else if (!_enabled)
                            {
                                // Disable may have run while this call was waiting for the lock.
                                DebugUtils.Trace("Comms - Disconnecting from device - Transaction rejected: " + cmd.ToString().Replace("\r", "").Replace("\n", ""));
                                result = TransactionResult.DeviceNotConnected;

                            }
                            else
                            {
                                //now with a port lock, enter crucial part
                                timeout.ChannelAccessed();

                                // The port is opened only after the lock is held, and the stale
                                // bytes are then cleared from both the local buffer and the
                                // driver's input. Otherwise leftovers from an earlier exchange
                                // would be parsed as this command's reply.
                                OpenPort();
                                ClearReadBuffer();
                                serial_port.DiscardInBuffer();

                                //set write timeout for port
                                serial_port.WriteTimeout = Math.Max(10, timeout.counter.msecs_left_int);
                                serial_port.Write(data, 0, data.Length);
                                serial_port.Flush();
                                OnDataSent.SafeInvoke(this, new DataExchangedEventArgs(data, timeout.counter.msecs_left_int));


                                DebugUtils.Trace("Comms - Cmd sent: " + cmd.ToString().Replace("\r", "").Replace("\n", ""));

                                if (ReadParsedReply(cmd, ParseResponse, timeout, out reply) == true)
                                {
                                    result = TransactionResult.Ok;
                                    // The log shows at most the first 100 characters of the reply,
                                    // with a marker appended when it was cut.
                                    string reply_to_string = reply.ToString();
                                    DebugUtils.Trace("Comms - Reply received: " +
                                                                reply.ToString().
                                                                    Substring(0, Math.Min(100, reply_to_string.Length)).
                                                                    Replace("\r", "").
                                                                    Replace("\n", "") + (reply_to_string.Length > 100 ? "[…]" : string.Empty));
                                }
                                else
                                {
                                    result = TransactionResult.NoResponse;
                                    DebugUtils.Trace("Comms - No reply received.");
                                }

                            }
                        }
                        catch
                        {
                            // Any exception from opening, writing or reading ends as PortError
                            // after the port has been closed and reopened. The finally block below
                            // still releases the lock.
                            ResetPort(serial_port);
                            result = TransactionResult.PortError;
                        }
                        finally
                        {
                            //finally, clean up
                            if (gotLock)
                                ReleaseSerialPortLock(serial_port);
                        }
                    }

            return result;
        }


        private void OpenPort()
        {
            // Opens the port only while enabled and only if it is not physically open. The 100 ms
            // defaults are set before Open, and MakeTransfer later replaces the write timeout.
            if (_enabled == true && serial_port.PhysicalIsOpen == false)
            {
                serial_port.WriteTimeout = 100;
                serial_port.ReadTimeout = 100;
                serial_port.Open();
            }
        }

        /// <summary>
        /// Safe to call repeatedly: the checker is restarted only on the change from disabled to
        /// enabled. Returns true.
        /// </summary>
        public bool Enable()
        {
            if (_enabled == false)
            {
                _enabled = true;
                _connection_checker.Enable();
            }
            return _enabled;
        }

        public bool Disable()
        {
            if (_enabled == true)
            {
                // The flag is cleared before the port is reset, so the lock wait in MakeTransfer
                // and the read loop in ReadParsedReply stop on their next check. The OpenPort call
                // inside ResetPort then does nothing, so the port is left closed.
                _enabled = false;
                _connection_checker.Disable();

                ResetPort(serial_port);
            }
            return !_enabled;
        }

        /// <summary>
        /// Unlike MakeTransfer, this needs the port to be open already and does not consult the
        /// enabled flag. The Waiter starts at once, so waiting for the lock uses up part of
        /// timeout_msec.
        /// </summary>
        public TransactionResult SendBytes(byte[] data, byte[] reply_terminator, int timeout_msec, out byte[] reply)
        {
            bool gotLock = false;

            Waiter timeout = new Waiter(timeout_msec);

            var result = TransactionResult.UndefinedError;
            reply = null;

            if (!port_is_available || !serial_port.IsOpen)
                result = TransactionResult.DeviceNotConnected;
            else
                try
                {
                    gotLock = Monitor.TryEnter(serial_port, timeout.msecs_left_int);

                    if (!gotLock)
                    {
                        result = TransactionResult.ChannelBusy;
                    }
                    else
                    {
                        //clear read buffer
                        ClearReadBuffer();
                        serial_port.DiscardInBuffer();
                        //write bytes
                        serial_port.Write(data, 0, data.Length);
                        OnDataSent.SafeInvoke(this, new DataExchangedEventArgs(data, timeout_msec));

                        // On success the reply is every byte received since the buffer was
                        // cleared, up to the last read that contained the terminator, including
                        // any bytes after the terminator in that same read.
                        if (ReadReplyBytes(reply_terminator, timeout, out reply) == true)
                        {
                            result = TransactionResult.Ok;
                        }
                        else
                        {
                            result = TransactionResult.NoResponse;
                        }
                    }
                }
                catch (Exception e)
                {
                    e.ReportProblem();
                    ResetPort(serial_port);

                    result = TransactionResult.PortError;
                }
                finally
                {
                    //finally, clean up
                    if (gotLock)
                        ReleaseSerialPortLock(serial_port);
                }

            return result;
        }

        /// <summary>
        /// Appends whatever the driver already holds, without waiting for more. The monitor is
        /// reentrant, so transfers that hold the lock can call this. new_bytes is a copy of just
        /// the appended slice, or an empty array.
        /// </summary>
        public void PortReadPendingBytes(out byte[] new_bytes, int timeout_ms = 1000)
        {
            bool gotLock = false;

            int bytes_to_read = 0, bytes_read = 0;
            int prev_read_ptr = _read_ptr;
            new_bytes = new byte[] { };
            try
            {
                if (serial_port != null && serial_port.IsOpen)
                    if (Monitor.TryEnter(serial_port, timeout_ms))
                    {
                        //read when we know the port is free to use and only when a data read is required
                        //obtain lock before read synchonisation operation

                        //read only if there's available space in the buffer
                        gotLock = true;

                        // The request is capped by the free space. For example, 100 pending bytes
                        // with 40 bytes free reads 40. Read may return fewer bytes than requested,
                        // and the pointer advances only by the count actually read.
                        bytes_to_read = Math.Min(serial_port.BytesToRead, _read_buff.Length - _read_ptr);
                        bytes_read = serial_port.Read(_read_buff, _read_ptr, bytes_to_read);
                        _read_ptr += bytes_read;
                    }

                // If the lock was not taken, the pointer has not moved and new_bytes stays empty.
                if (prev_read_ptr != _read_ptr)
                    new_bytes = _read_buff.SubArray(prev_read_ptr, _read_ptr - prev_read_ptr);
            }
            catch (Exception e)
            {
                // Errors are reported and swallowed, so callers see them only as no new data.
                e.ReportProblem();
            }
            finally
            {
                if (gotLock)
                    ReleaseSerialPortLock(serial_port);

            }
        }
        #endregion
        #region Protected Methods
        protected void RaiseDataReceivedEvent(DataExchangedEventArgs e, object sender)
        {
            OnDataReceived.SafeInvoke(sender, e);
        }

        protected void RaiseDataSentEvent(DataExchangedEventArgs e, object sender)
        {
            OnDataSent.SafeInvoke(sender, e);
        }
        #endregion

        #region Abstract comms functions

        protected void RaiseAttachedEvent()
        {
            OnAttached.SafeInvoke();
        }

        protected void RaiseDetachedEvent()
        {
            //by definition, if a device is detached, it usually means it was disconnected

            _connection_checker.ForceDisconnect();

            OnDetached.SafeInvoke();
        }

        #endregion

        #region Private Methods

        private bool ClearReadBuffer()
        {
            // Zeroes the whole array, not just the used part, because parsers and the terminator
            // search scan the full buffer. Callers hold the port lock when they use it.
            _read_ptr = 0;
            Array.Clear(_read_buff, 0, _read_buff.Length);
            return true;
        }

        /// <summary>
        /// Polls until the terminator sequence appears anywhere in the buffer or the Waiter
        /// expires. It searches only after a poll has added bytes, and sleeps 20 ms between polls.
        /// </summary>
        private bool ReadReplyBytes(byte[] terminator, Waiter timeout, out byte[] data)
        {
            bool got_bytes = false;
            int local_read_ptr, prev_read_ptr = 0;

            data = null;

            if (port_is_available && serial_port.IsOpen)
                try
                {
                    byte[] new_data;
                    while (!got_bytes && !timeout.hit)
                    {
                        //copies the results to a new array!
                        PortReadPendingBytes(out new_data, timeout.msecs_left_int);

                        local_read_ptr = _read_ptr;
                        if (prev_read_ptr != local_read_ptr)
                        {
                            if (_read_buff.GetSequencePos(terminator) >= 0)
                            {
                                data = _read_buff.SubArray(0, local_read_ptr);
                                got_bytes = true;
                            }
                            prev_read_ptr = local_read_ptr;
                        }
                        if (!got_bytes)
                            timeout.WaitForMs(20);
                    }

                    // Raised once per exchange with everything received, whether or not a full
                    // reply arrived.
                    if (_read_ptr > 0)
                    {
                        new_data = _read_buff.SubArray(0, _read_ptr);
                        RaiseDataReceivedEvent(new DataExchangedEventArgs(new_data, 0), this);
                    }
                }
                catch (Exception e)
                {
                    e.ReportProblem();
                }

            return got_bytes;
        }

        /// <summary>
        /// Same polling scheme as ReadReplyBytes, but here the caller's parser decides when the
        /// reply is complete. It also uses the DeviceTransactionTimeout's counter and stops when
        /// comms are disabled.
        /// </summary>
        private bool ReadParsedReply(Command original_cmd, ReplyParser ParseReply, DeviceTransactionTimeout timeout, out Reply reply)
        {
            bool got_bytes = false;
            int local_read_ptr, prev_read_ptr = 0;

            reply = null;

            if (port_is_available && serial_port.IsOpen)
                try
                {
                    byte[] new_data;
                    SerialPortStream port = serial_port;
                    // The loop also ends as soon as comms are disabled, so Disable cuts a pending
                    // read short, and once the port the command was sent on goes away, so a reply
                    // on a port found again later is never taken for this command's.
                    while (_enabled && !got_bytes && !timeout.counter.hit && serial_port == port)
                    {
                        //copies the results to a new array!
                        PortReadPendingBytes(out new_data, timeout.counter.msecs_left_int);

                        local_read_ptr = _read_ptr;
                        if (prev_read_ptr != local_read_ptr)
                        {
                            // The parser runs only after a poll has added bytes. When it returns
                            // false, the loop keeps reading into the same buffer, so the next call
                            // sees the earlier bytes again together with the new ones.
                            if (ParseReply(original_cmd, _read_buff, out reply) == true)
                            {
                                got_bytes = true;
                            }

                            prev_read_ptr = local_read_ptr;
                        }
                        if (!got_bytes)
                            timeout.counter.WaitForMs(20);
                    }

                    if (_read_ptr > 0)
                    {
                        new_data = _read_buff.SubArray(0, _read_ptr);
                        RaiseDataReceivedEvent(new DataExchangedEventArgs(new_data, 0), this);
                    }
                }
                catch (Exception e)
                {
                    e.ReportProblem();
                }

            return got_bytes;
        }

        private void _connection_checker_OnConnectionStateChanged(object sender, USBClassLibrary.CommChannelStateChangedEventArgs e)
        {
            // Turns the checker's state change into the matching OnConnected or OnDisconnected
            // event.
            if (e.is_connected == true)
                OnConnected.SafeInvoke();
            else
                OnDisconnected.SafeInvoke();
        }

        private void ReleaseSerialPortLock(SerialPortStream serial_port)
        {
            //release
            try
            {
                // Monitor.Exit throws if this thread does not hold the lock on that object. Here
                // that is caught and reported instead of escaping the finally block of a transfer.
                if (serial_port != null)
                    Monitor.Exit(serial_port);
            }
            catch (Exception e)
            {
                e.ReportProblem();
            }
        }

        /// <summary>
        /// Closes the port and reopens it through OpenPort, which reopens only while enabled. A
        /// null port or any exception forces the checker to disconnect.
        /// </summary>
        private void ResetPort(SerialPortStream serial_port)
        {
            bool errorOccurred = false;
            try
            {
                //try to reset port
                if (serial_port != null)
                {
                    serial_port.Close();
                    OpenPort();
                }
                else
                    errorOccurred = true;
            }
            catch (Exception e)
            {
                errorOccurred = true;
                e.ReportProblem();
            }

            if (errorOccurred == true)
            {
                _connection_checker.ForceDisconnect();
            }
        }

        #endregion
    }
}

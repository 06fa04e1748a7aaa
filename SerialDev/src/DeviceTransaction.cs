/*
 * Runs one Command/Reply exchange with a SerialDevice, either on the caller's thread or on a new
 * thread. A blocking run sends the command through the device's comms, checks the reply, and may
 * retry once when the reply type does not match. OnOperationComplete is raised once with the final
 * answer, which may be null.
 */
using System;
using System.Threading;

using RJCP.IO.Ports;
using Utils;
using CommProtocol;

namespace SerialDev
{
    public class DeviceTransaction
    {
        public event System.EventHandler<DeviceTransactionEventArgs> OnOperationComplete;
        protected Reply _answer = null;
        protected Command _cmd;
        protected SerialDevice _device;
        protected Thread _thread = null;
        protected DeviceTransactionTimeout _timeout;
        public DeviceTransaction(SerialDevice device, Command command, Int32 timeout_ms)
            : this(device, command, timeout_ms, DeviceTransactionTimeout.TimeoutType.FromCmdSent)
        {
        }

        /// <summary>
        /// Without a timeout argument, the default is 2000 ms counted from when the command is
        /// sent.
        /// </summary>
        public DeviceTransaction(SerialDevice device, Command command)
            : this(device, command, 2000, DeviceTransactionTimeout.TimeoutType.FromCmdSent)
        {
        }

        public DeviceTransaction(SerialDevice device, Command command, Int32 timeout_ms, DeviceTransactionTimeout.TimeoutType timeout_type )
            : this(device, command, new DeviceTransactionTimeout(timeout_ms, timeout_type))
        {
        }

        public DeviceTransaction(SerialDevice device, Command command, DeviceTransactionTimeout timeout)
        {
            _answer = null;
            _cmd = command;
            _device = device;
            _timeout = timeout;
        }

        ~DeviceTransaction()
        {
            try
            {
                if (_thread != null && _thread.IsAlive)
                { _thread.Abort(); }
            }
            catch (Exception ee)
            {
                ExceptionUtils.ReportProblem(ee);
            }
        }

        /// <summary>
        /// When not connected, completion is reported immediately on the caller's thread with a
        /// null answer. Otherwise a foreground thread runs the exchange, so it can keep the process
        /// alive until it finishes.
        /// </summary>
        public void RunNonBlocking()
        {
            _answer = null;

            if (_device.comms.is_connected)
            {
                _thread = new Thread(() =>
                {
                    this.DoOperationInThread();
                }
                );
                _thread.IsBackground = false;
                _thread.Start();
            }
            else
            {
                OnOperationComplete.SafeInvoke(this, new DeviceTransactionEventArgs(_cmd, _answer)); 
            }
        }

        public TransactionResult RunBlocking<T>(out T typed_reply) where T: Reply
        {
            TransactionResult ret = RunBlockingOnce<T>(out typed_reply);

            // If there's no match, we may have caught previous device garbage in the replies, so try once more
            if ( ret == TransactionResult.MismatchedResponse )
            {
                // A FromCmdSent timeout always allows the retry. A FromOperationStart timeout
                // allows it only if its counter has not already been hit.
                if (   _timeout.type == DeviceTransactionTimeout.TimeoutType.FromCmdSent
                    || (_timeout.type == DeviceTransactionTimeout.TimeoutType.FromOperationStart && !_timeout.counter.hit )
                   )
                {
                    ret = RunBlockingOnce<T>(out typed_reply);
                }
            }
            // Raised once, after the last attempt, with the answer from that attempt.
            OnOperationComplete.SafeInvoke(this, new DeviceTransactionEventArgs(_cmd, _answer));    
            return ret;
        }

        private TransactionResult RunBlockingOnce<T>(out T typed_reply) where T: Reply
        {
            TransactionResult ret = TransactionResult.UndefinedError;
            typed_reply = default(T);
            // Only an Ok transfer is examined further. Any other result is returned unchanged, and
            // typed_reply stays default.
            ret = _device.comms.MakeTransferIfConnected(_cmd, _timeout, _device.ParseResponse, out _answer);
            if (ret == TransactionResult.Ok)
            {
                if (_answer.reply_type == Reply.ReplyType.Error)
                {
                    ret = TransactionResult.ErrorReponseFromDevice;
                }
                else if (!_answer.GetTypedReply<T>(out typed_reply))
                {
                    ret = TransactionResult.MismatchedResponse;
                }
                else
                {
                    ret = TransactionResult.Ok;
                }
            }
            return ret;
        }

        /// <summary>
        /// Asks for the base Reply type, so any non-error reply counts as a match. The outcome is
        /// delivered through OnOperationComplete.
        /// </summary>
        private void DoOperationInThread()
        {
            Reply answer;
            RunBlocking<Reply>(out answer);
        }
    }
}

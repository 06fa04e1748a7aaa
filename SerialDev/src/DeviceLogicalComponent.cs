using System;

using CommProtocol;

namespace SerialDev
{
    /// <summary>
    /// Gives device components a way to send a Command to their shared SerialDevice, either in the
    /// background or blocking until a typed reply arrives. Both paths build a DeviceTransaction
    /// through PrepareOperation, which attaches an optional completion handler.
    /// </summary>
    public class DeviceLogicalComponent : DataUpdater
    {
        protected SerialDevice _device;
        public DeviceLogicalComponent( SerialDevice device )
        {
            _device = device;
        }

        public bool is_connected
        {
            get{ return _device.comms.is_connected; }
        }

        /// <summary>
        /// The background path defaults to a 10000 ms timeout, and the blocking path defaults to
        /// 5000 ms. The result is delivered only through OnCompleteDelegate.
        /// </summary>
        protected void RunOperationNonBlocking(Command cmd, System.EventHandler<DeviceTransactionEventArgs> OnCompleteDelegate = null, Int32 timeout_msec = 10000 )
        {
            DeviceTransaction transaction = PrepareOperation(cmd, OnCompleteDelegate, timeout_msec);
            transaction.RunNonBlocking();
        }

        /// <summary>
        /// Returns the transaction's result. typed_reply is set only when the reply parses as T.
        /// </summary>
        protected TransactionResult RunOperationBlocking<T>(Command cmd, out T typed_reply, System.EventHandler<DeviceTransactionEventArgs> OnCompleteDelegate = null, Int32 timeout_msec = 5000 ) where T: Reply
        {
            DeviceTransaction transaction = PrepareOperation(cmd, OnCompleteDelegate, timeout_msec);
            return transaction.RunBlocking<T>(out typed_reply);
        }

        private DeviceTransaction PrepareOperation(Command cmd, System.EventHandler<DeviceTransactionEventArgs> OnCompleteDelegate = null, Int32 timeout_ms = 5000)
        {
            DeviceTransaction transaction = new DeviceTransaction(_device, cmd, timeout_ms);
            if( transaction != null && OnCompleteDelegate != null )
            {
                // The handler is subscribed before the transaction runs, so it sees the single
                // completion event.
                transaction.OnOperationComplete += OnCompleteDelegate.Invoke;
            }
            return transaction;
        }
    }
}

/*
 * Caches whether the accelerometer answered a liveness query as a tri-state value. CheckIsAlive
 * sends one blocking command and stores the outcome, and a disconnect clears it so callers must
 * check again.
 */
using SerialDev;
using Utils;
using WavemonCommands;

namespace Wavemon
{
    /// <summary>
    /// Same liveness tracking as the barometer, with a shorter 1000 ms timeout; reset to NotChecked
    /// on disconnect.
    /// </summary>
    public class Accelerometer : DeviceLogicalComponent
    {
        // device
        private WavemonDevice _wavemon;

        private DataUtils.TriStateBool _is_alive = DataUtils.TriStateBool.Unknown;
        public DataUtils.TriStateBool is_alive { get { return _is_alive; } }

        internal Accelerometer(WavemonDevice device) : base(device)
        {
            _wavemon = device;

            _wavemon.comms.OnDisconnected += comms_OnDisconnected;
        }

        public DataUtils.TriStateBool CheckIsAlive()
        {
            DeviceTransaction transaction;
            ReplyAccelerometerIsAlive reply;

            // The 1000 ms limit counts from the start of the operation, so the call blocks for at
            // most about one second.
            transaction = new DeviceTransaction(_wavemon, new CommandAccelerometerIsAlive(), 1000, DeviceTransactionTimeout.TimeoutType.FromOperationStart);
            // We need a normal, blocking transaction...
            if (transaction.RunBlocking(out reply) != TransactionResult.Ok)
                _is_alive = DataUtils.TriStateBool.Unknown;
            else
            {
                // Only a completed reply can set False; a failed transaction leaves Unknown, so
                // "not alive" means the device itself reported the sensor as not OK.
                if (reply.result_ok)
                    _is_alive = DataUtils.TriStateBool.True;
                else
                    _is_alive = DataUtils.TriStateBool.False;
            }

            return _is_alive;
        }

        // internal

        private void comms_OnDisconnected()
        {
            // Runs on the comms disconnect event.
            _is_alive = DataUtils.TriStateBool.Unknown;
        }
    }
}

/*
 * Wraps the device's barometer behind a cached three-state liveness flag that gates altitude
 * requests. The first altitude request after construction or after a disconnect sends a liveness
 * query, and the altitude command goes out only if that query answers True. A disconnect event
 * resets the flag to Unknown, so the check repeats on the next request. Both queries block the
 * calling thread.
 */
using SerialDev;
using System;
using Utils;
using WavemonCommands;

namespace Wavemon
{
    public class Barometer : DeviceLogicalComponent
    {
        // device
        private WavemonDevice _wavemon;

        /// <summary>
        /// Unknown means the device has not been asked yet or the last liveness transaction failed;
        /// True and False mirror the reply's result_ok.
        /// </summary>
        private DataUtils.TriStateBool _is_alive = DataUtils.TriStateBool.Unknown;
        public DataUtils.TriStateBool is_alive { get { return _is_alive; } }

        internal Barometer(WavemonDevice device): base(device)
        {
            _wavemon = device;

            _wavemon.comms.OnDisconnected += comms_OnDisconnected;
        }

        public Boolean GetAltitude(out float altitude_m)
        {
            DeviceTransaction transaction;
            ReplyBarometerGetAltitudeInMeters reply;
            Boolean ok = false;

            altitude_m = 0;

            // Only Unknown triggers a recheck, so a False answer stays until a disconnect. With
            // False or a failed check the method returns false and altitude_m stays 0.
            if (_is_alive == DataUtils.TriStateBool.Unknown)
                CheckIsAlive();

            if (_is_alive == DataUtils.TriStateBool.True)
            {
                transaction = new DeviceTransaction(_wavemon, new CommandBarometerGetAltitudeInMeters(), 2000, DeviceTransactionTimeout.TimeoutType.FromOperationStart);
                // Blocking for now...
                if (transaction.RunBlocking(out reply) == TransactionResult.Ok)
                {
                    altitude_m = reply.altitude;
                    ok = true;
                }
            }

            return ok;
        }

        public DataUtils.TriStateBool CheckIsAlive()
        {
            DeviceTransaction transaction;
            ReplyBarometerIsAlive reply;

            // A failed transaction leaves the flag Unknown rather than False, so the next
            // GetAltitude call tries the check again.
            transaction = new DeviceTransaction(_wavemon, new CommandBarometerIsAlive(), 2000, DeviceTransactionTimeout.TimeoutType.FromOperationStart);
            // We need a normal, blocking transaction...
            if (transaction.RunBlocking(out reply) != TransactionResult.Ok)
                _is_alive = DataUtils.TriStateBool.Unknown;
            else
            {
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
            _is_alive = DataUtils.TriStateBool.Unknown;
        }
    }
}

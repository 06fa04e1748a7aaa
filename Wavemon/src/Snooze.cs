/*
 * Caches whether snooze is on as a tri-state, exposed only when firmware support is known.
 * Availability compares sys_info's valid firmware version with the model's FW_VERSION_SNOOZE.
 * ParseReply and SetBlocking both derive the state from a reply's result_ok, and ClearData sets it
 * back to Unknown.
 */
using CommProtocol;
using Utils;
using WavemonCommands;
using SerialDev;

namespace Wavemon
{
    public class Snooze : ConfigurableFeature<CommandSnoozeGet, ReplySnoozeGet>
    {
        public override DataUtils.TriStateBool is_available
        {
            get
            {
                DataUtils.TriStateBool ret = DataUtils.TriStateBool.False;
                if (!_wavemon.sys_info.fw_version_is_valid)
                {
                    ret = DataUtils.TriStateBool.Unknown;
                }
                else if (_wavemon.sys_info.fw_version >=
                            _wavemon.sys_info.model.product_specs.FW_VERSION_SNOOZE)
                {
                    ret = DataUtils.TriStateBool.True;
                }
                return ret;
            }
        }

        /// <summary>
        /// Yields Unknown whenever is_available is not True. This covers both an invalid firmware
        /// version and firmware too old for snooze.
        /// </summary>
        public DataUtils.TriStateBool is_on
        {
            get
            {
                DataUtils.TriStateBool ret = DataUtils.TriStateBool.Unknown;
                if (is_available == DataUtils.TriStateBool.True)
                {
                    ret = _is_on;
                }
                return ret;
            }
        }

        /// <summary>
        /// Meaningful only while is_available is True. It holds the enum's default value until a
        /// reply or ClearData sets it.
        /// </summary>
        protected DataUtils.TriStateBool _is_on;

        internal Snooze(WavemonDevice device)
            : base(device)
        {
        }

        public bool SetBlocking(bool enabled)
        {
            ReplySnoozeSet reply;
            // On Ok the cache follows result_ok and RaiseDataUpdatedEvent is called. Any other
            // result returns false and leaves _is_on untouched.
            if (RunOperationBlocking<ReplySnoozeSet>(new CommandSnoozeSet(enabled),
                    out reply) == TransactionResult.Ok)
            {
                _is_on = reply.result_ok ? DataUtils.TriStateBool.True : DataUtils.TriStateBool.False;
                RaiseDataUpdatedEvent();
                return true;
            }
            return false;
        }

        override protected void ClearData()
        {
            _is_on = DataUtils.TriStateBool.Unknown;
        }

        override protected bool ParseReply(ReplySnoozeGet reply)
        {
            _is_on = reply.result_ok ? DataUtils.TriStateBool.True : DataUtils.TriStateBool.False;
            return true;
        }
    }
}

/*
 * Caches whether LED averaging is on, as a tri-state in _is_on, and gates it on the firmware
 * version in sys_info. ParseReply fills the cache from a Get reply. SetBlocking sends a Set
 * command and refreshes the cache from that reply. ClearData returns the cache to Unknown.
 */
using CommProtocol;
using Utils;
using WavemonCommands;
using SerialDev;

namespace Wavemon
{
    public class AvgOnLeds : ConfigurableFeature<CommandAvgOnLedsGet, ReplyAvgOnLedsGet>
    {
        /// <summary>
        /// Unknown while the firmware version is not yet valid. Otherwise True only at or above the
        /// model's FW_VERSION_AVG_ON_LEDS, so a valid but older version gives False.
        /// </summary>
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
                            _wavemon.sys_info.model.product_specs.FW_VERSION_AVG_ON_LEDS)
                {
                    ret = DataUtils.TriStateBool.True;
                }
                return ret;
            }
        }

        /// <summary>
        /// Reports Unknown unless the feature is available, so a cached value is never shown for
        /// firmware that lacks it.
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

        protected DataUtils.TriStateBool _is_on;

        internal AvgOnLeds(WavemonDevice device)
            : base(device)
        {
        }

        public bool SetBlocking(bool enabled)
        {
            ReplyAvgOnLedsSet reply;
            if (RunOperationBlocking<ReplyAvgOnLedsSet>(new CommandAvgOnLedsSet(enabled),
                    out reply) == TransactionResult.Ok)
            {
                // The stored state follows the reply's result_ok, not the requested value. A
                // failed transaction leaves the cache unchanged and raises no event.
                _is_on = reply.result_ok ? DataUtils.TriStateBool.True : DataUtils.TriStateBool.False;
                RaiseDataUpdatedEvent();
                return true;
            }
            return false;
        }

        override protected bool ParseReply(ReplyAvgOnLedsGet reply)
        {
            _is_on = reply.result_ok ? DataUtils.TriStateBool.True : DataUtils.TriStateBool.False;
            return true;
        }

        override protected void ClearData()
        {
            _is_on = DataUtils.TriStateBool.Unknown;
        }
    }
}

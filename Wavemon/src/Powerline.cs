/*
 * Holds the device's powerline setting as a string, gated on the firmware version reaching the
 * model's FW_VERSION_POWERLINE. ParseReply caches the value from a Get reply. SetBlocking sends a
 * Set and caches the value echoed back. ClearData resets it to empty.
 */
using CommProtocol;
using WavemonCommands;
using Utils;
using SerialDev;

namespace Wavemon
{
    public class Powerline : ConfigurableFeature<CommandPowerlineGet, ReplyPowerlineGet>
    {
        public string powerline
        {
            get { return _powerline; }
        }
        
        /// <summary>
        /// Unknown until the firmware version is valid, then True or False by comparing it with the
        /// model's minimum.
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
                            _wavemon.sys_info.model.product_specs.FW_VERSION_POWERLINE)
                {
                    ret = DataUtils.TriStateBool.True;
                }
                return ret;
            }
        }

        private string _powerline = string.Empty;

        public Powerline(WavemonDevice device)
            : base(device)
        {
        }

        public bool SetBlocking(string new_powerline)
        {
            ReplyPowerlineSet reply;
            // A null argument returns false without sending anything. The cached value comes from
            // the reply, not the argument, and stays unchanged when the transaction fails.
            if ((new_powerline != null) &&
                (RunOperationBlocking<
                        ReplyPowerlineSet>(new CommandPowerlineSet(new_powerline), out reply) ==
                                                    TransactionResult.Ok))
            {
                _powerline = reply.powerline;
                RaiseDataUpdatedEvent();
                return true;
            }
            return false;
        }

        override protected bool ParseReply(ReplyPowerlineGet reply)
        {
            _powerline = reply.powerline;
            return true;
        }

        override protected void ClearData()
        {
            _powerline = string.Empty;
        }
    }
}

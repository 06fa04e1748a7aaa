/*
 * Keeps the device's pair of signal settings as a two-entry string list, available once the
 * firmware version reaches the model's FW_VERSION_SIGNALS. ParseReply and SetBlocking both rebuild
 * the list from a reply's signals_0 and signals_1. ClearData leaves it empty.
 */
using CommProtocol;
using WavemonCommands;
using SerialDev;
using Utils;
using System.Collections.Generic;

namespace Wavemon
{
    public class Signals : ConfigurableFeature<CommandSignalsGet, ReplySignalsGet>
    {
        /// <summary>
        /// Returns the live list. Updates replace it with a new instance, so a reference obtained
        /// earlier keeps the old entries.
        /// </summary>
        public List<string> values
        {
            get { return _values; }
        }

        public override DataUtils.TriStateBool is_available
        {
            get
            {
                // Unknown while the firmware version is invalid. False when the version is valid
                // but below the model's minimum.
                DataUtils.TriStateBool ret = DataUtils.TriStateBool.False;
                if (!_wavemon.sys_info.fw_version_is_valid)
                {
                    ret = DataUtils.TriStateBool.Unknown;
                }
                else if (_wavemon.sys_info.fw_version >=
                            _wavemon.sys_info.model.product_specs.FW_VERSION_SIGNALS)
                {
                    ret = DataUtils.TriStateBool.True;
                }
                return ret;
            }
        }

        private List<string> _values = new List<string>();
        
        public Signals(WavemonDevice device)
            : base(device)
        {
        }

        public bool SetBlocking(List<string> new_signals)
        {
            ReplySignalsSet reply;
            // Only a list of exactly two entries is sent, as signals_0 and signals_1. Any other
            // count returns false and issues no command.
            if ((new_signals.Count == 2) &&
                (RunOperationBlocking<
                        ReplySignalsSet>(new CommandSignalsSet(new_signals[0], new_signals[1]),
                        out reply) == TransactionResult.Ok))
            {
                _values = new List<string>();
                _values.Add(reply.signals_0);
                _values.Add(reply.signals_1);
                RaiseDataUpdatedEvent();
                return true;
            }
            return false;
        }

        override protected bool ParseReply(ReplySignalsGet reply)
        {
            _values = new List<string>();
            _values.Add(reply.signals_0);
            _values.Add(reply.signals_1);
            return true;
        }

        override protected void ClearData()
        {
            _values = new List<string>();
        }
    }
}

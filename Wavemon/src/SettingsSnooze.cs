/*
 * Exposes the device's snooze on/off setting through the generic ConfigurableFeatureOnOff base,
 * typed with the snooze get and set commands and replies, and reports its availability from the
 * firmware version.
 */
using Utils;
using WavemonCommands;

namespace Wavemon
{
    public class SettingsSnooze : ConfigurableFeatureOnOff<CommandSnoozeGet, ReplySnoozeGet, CommandSnoozeSet, ReplySnoozeSet>
    {
        public override DataUtils.TriStateBool is_available
        {
            get
            {
                DataUtils.TriStateBool available = DataUtils.TriStateBool.False;
                // The result is Unknown until a valid firmware version is known. It is then True
                // when that version reaches the model's FW_VERSION_SNOOZE, and False otherwise.
                if ( !_wavemon.sys_info.fw_version_is_valid )
                {
                    available = DataUtils.TriStateBool.Unknown;
                }
                else if ( _wavemon.sys_info.fw_version >= _wavemon.sys_info.model.product_specs.FW_VERSION_SNOOZE )
                {
                    available = DataUtils.TriStateBool.True;
                }

                return available;
            }
        }

        internal SettingsSnooze( WavemonDevice device ) : base( device )
        {
        }
    }
}

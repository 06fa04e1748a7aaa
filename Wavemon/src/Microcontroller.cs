/*
 * Holds the microcontroller model, family and revision that the device reports. A query is sent
 * only while connected with a valid firmware version newer than the model's threshold. It runs as
 * a non-blocking transaction whose completion handler stores the answer. The data-updated event
 * fires when a successful answer changes the stored values, or when valid data is discarded after
 * a failed query or on disconnect.
 */
using SerialDev;
using System;

namespace Wavemon
{
    public class Microcontroller : DeviceLogicalComponent
    {
        // device
        private WavemonDevice _wavemon;

        // states
        private Model _model = Model.Invalid;
        /// <summary>
        /// The "?" placeholders are what family and revision show while no valid data is held.
        /// </summary>
        private String _family = "?";
        private String _revision = "?";
        private Boolean _data_is_valid = false;

        // output - accessors
        public Model model { get { return _model; } }
        public String family { get { return _family; } }
        public String revision { get { return _revision; } }
        public Boolean data_is_valid { get { return _data_is_valid; } }

        // types
        public enum Model
        {
            PIC24FJ256GB406,
            PIC24FJ256GA406,
            PIC24FJ256GB412,
            Invalid,
        }

        // creation
        internal Microcontroller(WavemonDevice device):base(device)
        {
            _wavemon = device;

            _wavemon.comms.OnDisconnected += comms_OnDisconnected;
        }

        internal void GetUcInfo()
        {
            // The query is skipped when disconnected, when system info is missing, when the
            // firmware version is unknown, or when the firmware is not strictly newer than
            // FW_VERSION_ACCELEROMETER_FLAG; nothing is cleared in those cases.
            if (_wavemon.sys_info != null && _wavemon.comms.is_connected && _wavemon.sys_info.fw_version_is_valid)
                if (_wavemon.sys_info.fw_version > _wavemon.sys_info.model.product_specs.FW_VERSION_ACCELEROMETER_FLAG)
                {
                    // The timeout counts from the start of the operation, and the result arrives
                    // in update_info_OnTransactionComplete rather than here.
                    DeviceTransaction device_transaction = new DeviceTransaction(_wavemon, new WavemonCommands.CommandUcModel(), 1000, DeviceTransactionTimeout.TimeoutType.FromOperationStart);
                    device_transaction.OnOperationComplete += update_info_OnTransactionComplete;
                    device_transaction.RunNonBlocking();
                }
        }

        // events
        private void comms_OnDisconnected()
        {
            DiscardAllData();
        }

        // internal
        private void DiscardAllData()
        {
            // Guarded by _data_is_valid, so repeated discards, such as a disconnect after a failed
            // query, raise only one event.
            if (_data_is_valid)
            {
                _data_is_valid = false;
                _model = Model.Invalid;
                _family = "?";
                _revision = "?";
                this.RaiseDataUpdatedEvent();
            }
        }

        private void update_info_OnTransactionComplete(object sender, DeviceTransactionEventArgs event_args)
        {
            WavemonCommands.ReplyUcModel reply;
            Model new_model;
            String new_family, new_revision;

            if (event_args.is_success && event_args.answer.GetTypedReply<WavemonCommands.ReplyUcModel>(out reply))
            {
                new_model = GetModelFromString(reply.uc_model_str);
                new_family = reply.uc_family_str;
                new_revision = reply.uc_revision_str;

                // A reply identical to the stored values changes nothing and raises no event.
                if (_family != new_family || _revision != new_revision || _model != new_model)
                {
                    _family = new_family;
                    _revision = new_revision;
                    _model = new_model;
                    _data_is_valid = true;
                    this.RaiseDataUpdatedEvent();
                }
            }
            else // operation failed - data is stale
            {
                DiscardAllData();
            }
        }

        private Model GetModelFromString(String str)
        {
            Model new_model = Model.Invalid;

            // Exact, case-sensitive match on the reply's model string; any other string maps to
            // Invalid, while data_is_valid can still become true with family and revision stored.
            if (String.Compare(str, "PIC24FJ256GB406_ID") == 0)
                new_model = Model.PIC24FJ256GB406;
            else if (String.Compare(str, "PIC24FJ256GA406_ID") == 0)
                new_model = Model.PIC24FJ256GA406;
            else if (String.Compare(str, "PIC24FJ256GB412_ID") == 0)
                new_model = Model.PIC24FJ256GB412;

            return new_model;
        }

    }
}

/*
 * Models on/off device settings that are read and written through command and reply types supplied
 * as generic arguments. The generic base sends its get command, passes the reply to a subclass
 * parser and marks the feature as checked. It re-reads on every system-info update, clears
 * everything on disconnect, and raises the data-updated event after each read attempt and each
 * clear. The on/off layer adds a three-state value and a setter that runs only after a successful
 * read and then reads the value again. Each concrete setting decides its availability from
 * connection state, firmware version or, for GPS on, another setting's value.
 */
using System;
using System.Linq;
using SerialDev;
using WavemonCommands;
using Utils;

namespace Wavemon
{
    /// <summary>
    /// T and U are the get command and reply, V and W the set command and reply. V must accept a
    /// Boolean parameter, and of the set transaction only its result is used, not W's content.
    /// </summary>
    public abstract class ConfigurableFeatureOnOff <T,U,V,W> : ConfigurableFeature<T,U>, IConfigurableFeatureOnOff
        where T : CommandWavemon, new()
        where U : ReplyWithOneBoolParameter
        where V : CommandWavemon, IWavemonCommandBool, new()
        where W : ReplyWithOneBoolParameter
    {
        protected DataUtils.TriStateBool _is_on;
        /// <summary>
        /// Reports Unknown whenever the feature is not available, which hides any stale cached
        /// value.
        /// </summary>
        public DataUtils.TriStateBool is_on
        {
            get
            {
                DataUtils.TriStateBool is_on = DataUtils.TriStateBool.Unknown;

                if (is_available == DataUtils.TriStateBool.True)
                    is_on = _is_on;

                return is_on;
            }
        }

        // events - inherited

        // creation
        internal ConfigurableFeatureOnOff(WavemonDevice device) : base(device)
        {
        }

        // API
        public Boolean SetBlocking(Boolean enabled)
        {
            W reply;
            V command;
            Boolean ok = false;

            // has_been_checked needs a successful GetBlocking since the last connect, so writes
            // are refused until the current state has been read once.
            if (_wavemon != null && _wavemon.is_connected && is_available == DataUtils.TriStateBool.True && has_been_checked)
            {
                command = new V();
                command.SetParam(enabled);
                if (RunOperationBlocking(command, out reply) == TransactionResult.Ok)
                {
                    // Reads again so _is_on holds what the device reports after the write, not the
                    // requested value; GetBlocking raises its own data-updated event before the
                    // one below.
                    GetBlocking();
                    this.RaiseDataUpdatedEvent();
                    ok = true;
                }
            }

            return ok;
        }

        // more API
        public Boolean SetNonBlocking(Boolean enabled)
        {
            System.Threading.Thread thread;

            // Returns true as soon as the thread starts; the outcome of the write shows only
            // through data-updated events and is_on.
            thread = new System.Threading.Thread(new System.Threading.ThreadStart(() => { SetBlocking(enabled); }));
            thread.IsBackground = false;
            thread.Start();

            return true;
        }

        // abstracts - inherited

        // overrides - inherited
        protected override void ClearData()
        {
            _is_on = DataUtils.TriStateBool.Unknown;
        }      

        protected override Boolean ParseReply(U reply)
        {
            // The get reply's result_ok is taken as the on/off state, so this parse never reports
            // failure.
            _is_on = reply.result_ok ? DataUtils.TriStateBool.True : DataUtils.TriStateBool.False;
            return true;
        }

        // interface
        event Action<Object> IConfigurableFeatureOnOff.OnDataUpdated
        {
            // The explicit interface event forwards subscribers to the base class event, so both
            // paths share one subscriber list.
            add { base.OnDataUpdated += value; }
            remove { base.OnDataUpdated -= value; }
        }
    }
    
    public class SettingsModeCalibration : ConfigurableFeatureOnOff<CommandModeCalibGet,ReplyModeCalibGet,CommandModeCalibSet,ReplyModeCalibSet>
    {
        /// <summary>
        /// Calibration mode is True whenever the device is connected with a valid firmware version,
        /// otherwise Unknown; it is never False.
        /// </summary>
        public override DataUtils.TriStateBool is_available
        {
            get
            {
                DataUtils.TriStateBool is_available = DataUtils.TriStateBool.Unknown;

                if (sys_info_available)
                {
                    is_available = DataUtils.TriStateBool.True;
                }

                return is_available;
            }
        }

        public SettingsModeCalibration(WavemonDevice device) : base(device)
        {
        }
    }

    public class SettingsModeDemo : ConfigurableFeatureOnOff<CommandModeDemoGet,ReplyModeDemoGet,CommandModeDemoSet,ReplyModeDemoSet>
    {
        public override DataUtils.TriStateBool is_available
        {
            get
            {
                DataUtils.TriStateBool is_available = DataUtils.TriStateBool.Unknown;

                if (sys_info_available)
                {
                    // Example with made-up numbers: if the demo threshold were 120, firmware 119
                    // gives False and 120 gives True. Without system info the result is Unknown.
                    if (_wavemon.sys_info.fw_version >= _wavemon.sys_info.model.product_specs.FW_VERSION_FOR_DEMO_MODE)
                        is_available = DataUtils.TriStateBool.True;
                    else
                        is_available = DataUtils.TriStateBool.False;
                }

                return is_available;
            }
        }

        public SettingsModeDemo(WavemonDevice device) : base(device)
        {
        }
    }

    public class SettingsGpsEnabled : ConfigurableFeatureOnOff<CommandGpsEnabledGet,ReplyGpsEnabledGet,CommandGpsEnabledSet,ReplyGpsEnabledSet>
    {
        public override DataUtils.TriStateBool is_available
        {
            get
            {
                DataUtils.TriStateBool is_available = DataUtils.TriStateBool.Unknown;

                if (sys_info_available)
                {
                    is_available = DataUtils.TriStateBool.True;
                }

                return is_available;
            }
        }

        public SettingsGpsEnabled(WavemonDevice device) : base(device)
        {
        }
    }

    public class SettingsGpsOn : ConfigurableFeatureOnOff<CommandGpsOnGet,ReplyGpsOnGet,CommandGpsOnSet,ReplyGpsOnSet>
    {
        public override DataUtils.TriStateBool is_available
        {
            get
            {
                DataUtils.TriStateBool is_available = DataUtils.TriStateBool.False;

                // Availability follows the GPS-enabled setting and is True only while that setting
                // reads True. Any missing link in the chain gives Unknown, and because
                // gps_enabled.is_on is itself masked, an unavailable GPS-enabled setting also
                // gives Unknown.
                if (!sys_info_available || _wavemon.settings == null || _wavemon.settings.gps_enabled == null || _wavemon.settings.gps_enabled.is_on == DataUtils.TriStateBool.Unknown)
                    is_available = DataUtils.TriStateBool.Unknown;
                else
                    is_available = _wavemon.settings.gps_enabled.is_on;

                return is_available;
            }
        }

        internal SettingsGpsOn(WavemonDevice device, SettingsGpsEnabled gps_enabled) : base(device)
        {
            // Ties this setting to GPS-enabled changes, so a change in availability is acted on
            // without waiting for a system-info update.
            gps_enabled.OnDataUpdated += gps_enabled_OnDataUpdated;
        }

        private void gps_enabled_OnDataUpdated(Object obj)
        {
            // When the setting becomes available with no cached value, a background read starts.
            // When it stops being available, a cached value is dropped and one event is raised, so
            // later updates raise nothing more.
            if (is_available == DataUtils.TriStateBool.True)
            {
                if (is_on == DataUtils.TriStateBool.Unknown)
                    GetNonBlocking();
            }
            else
            {
                if (_is_on != DataUtils.TriStateBool.Unknown)
                {
                    _is_on = DataUtils.TriStateBool.Unknown;
                    this.RaiseDataUpdatedEvent();
                }
            }
        }
    }

    public class SettingsDoubleTap : ConfigurableFeatureOnOff<CommandDoubleTapOnGet,ReplyDoubleTapOnGet,CommandDoubleTapOnSet,ReplyDoubleTapOnSet>
    {
        public override DataUtils.TriStateBool is_available
        {
            get
            {
                DataUtils.TriStateBool is_available = DataUtils.TriStateBool.False;

                // Only the firmware version's validity is checked here, not the connection, and a
                // version below the threshold gives False. GetBlocking still refuses to read while
                // disconnected.
                if (!_wavemon.sys_info.fw_version_is_valid)
                    is_available = DataUtils.TriStateBool.Unknown;
                else if (_wavemon.sys_info.fw_version >= _wavemon.sys_info.model.product_specs.FW_VERSION_DOUBLE_TAP)
                    is_available = DataUtils.TriStateBool.True;

                return is_available;
            }
        }

        internal SettingsDoubleTap(WavemonDevice device) : base(device)
        {
        }
    }

    public class SettingsAvgOnLeds : ConfigurableFeatureOnOff<CommandAvgOnLedsGet,ReplyAvgOnLedsGet,CommandAvgOnLedsSet,ReplyAvgOnLedsSet>
    {
        public override DataUtils.TriStateBool is_available
        {
            get
            {
                DataUtils.TriStateBool is_available = DataUtils.TriStateBool.False;

                // Same rule as double tap, with its own firmware threshold.
                if (!_wavemon.sys_info.fw_version_is_valid)
                    is_available = DataUtils.TriStateBool.Unknown;
                else if (_wavemon.sys_info.fw_version >= _wavemon.sys_info.model.product_specs.FW_VERSION_AVG_ON_LEDS)
                    is_available = DataUtils.TriStateBool.True;

                return is_available;
            }
        }

        internal SettingsAvgOnLeds(WavemonDevice device) : base(device)
        {
        }
    }

    /// <summary>
    /// T is the get command, built with new() for each read; U is the reply type handed to
    /// ParseReply.
    /// </summary>
    public abstract class ConfigurableFeature<T,U> : DeviceLogicalComponent
        where T : CommandWavemon, new()
        where U : ReplyWavemon
    {
        protected WavemonDevice _wavemon;

        // states
        public Boolean _has_been_checked = false;

        // abstracts
        /// <summary>
        /// Right accessor
        /// </summary>
        public abstract DataUtils.TriStateBool is_available { get; }
        /// <summary>
        /// Feature-specific
        /// </summary>
        protected abstract Boolean ParseReply(U reply);
        protected abstract void ClearData();

        // data accessors
        protected Boolean sys_info_available { get { return _wavemon != null && _wavemon.is_connected && _wavemon.sys_info.fw_version_is_valid; } }
        public Boolean has_been_checked { get { return _has_been_checked; } }


        internal ConfigurableFeature(WavemonDevice device) : base(device)
        {
            // _wavemon must be set before ClearData and is_available run, because subclass
            // overrides read it, and both calls happen before any subclass constructor body runs.
            _wavemon = device;
            ClearData();

            _wavemon.sys_info.OnDataUpdated += sys_info_OnDataUpdated;
            _wavemon.comms.OnDisconnected += comms_OnDisConnected;

            // A first read starts only if availability is already True here; otherwise the
            // system-info update handler starts it later.
            if (is_available == DataUtils.TriStateBool.True)
                GetNonBlocking();
        }

        public Boolean GetBlocking()
        {
            Boolean ok = false;
            DeviceTransaction transaction;
            U reply;

            if (sys_info_available)
            {
                if (is_available == DataUtils.TriStateBool.True)
                {
                    transaction = new DeviceTransaction(_wavemon, new T());

                    if (transaction.RunBlocking(out reply) == TransactionResult.Ok)
                    {
                        // _has_been_checked is set only after a reply has been parsed, and it is
                        // cleared only on disconnect.
                        if (ParseReply(reply))
                        {
                            _has_been_checked = true;
                            ok = true;
                        }
                    }
                }
            }

            // Raised even when nothing was read, so listeners also hear about failed or skipped
            // reads.
            this.RaiseDataUpdatedEvent();
            return ok;
        }

        public void GetNonBlocking()
        {
            System.Threading.Thread thread;

            thread = new System.Threading.Thread(new System.Threading.ThreadStart(() => { GetBlocking(); }));
            // Starts a foreground thread on each call, so several full blocking reads can run at
            // once.
            thread.Start();
        }

        // internal

        private void sys_info_OnDataUpdated(Object obj)
        {
            // Get new data from device
            GetNonBlocking();
        }

        /// <summary>
        /// Clearing and notifying on disconnect makes is_on read Unknown and forces a fresh read
        /// before SetBlocking is accepted again.
        /// </summary>
        private void comms_OnDisConnected()
        {
            _has_been_checked = false;
            ClearData();
            this.RaiseDataUpdatedEvent();
        }
    }
}

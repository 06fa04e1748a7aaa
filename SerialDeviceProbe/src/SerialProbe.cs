using CommProtocol;
using ProbeSpecs;
using SerialDev;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Utils;

namespace SerialDeviceProbe
{
    public class SerialProbe: SerialDev.DeviceLogicalComponent, IDisposable
    {
        protected SerialProbeApi _api;
        protected ProbeSpecs.ProbeDefinition _probe_definition;
        protected string _date = string.Empty;
        protected string _serial = string.Empty;
        protected ProbeSpecs.ProbeCorrectionFactors _correction;
        protected bool _info_is_valid;
        protected ProbeSpecs.ProbeOffset _offset;
        protected int _probe_num;
        protected ProbeSpecs.ProbeAdjustment _adjustments;
        bool _subscribed_to_updates;
        private bool _load_info_on_startup = true;
        LockLimitedQueue _load_info_queue = new LockLimitedQueue(2);

        protected internal SerialDev.SerialDevice device { get { return _device; } }
        public int probe_num
        { get { return _probe_num; } }

        public virtual bool is_correction_enabled { get { return true; } }

        /// <summary>
        /// The setter raises no event; callers raise the update event themselves after changing the
        /// serial.
        /// </summary>
        public string serial { get { return _serial; } protected set { if (_serial != value) { _serial = value; } } }

        public bool serial_is_valid { get { return ProbeSpecs.Probes.serialIsValid(serial); } }

        public string date { get { return _date; } }

        public ProbeSpecs.ProbeDefinition definition { get { return _probe_definition; } }

        public ProbeSpecs.ProbeOffset offset
        { get { return _offset; } }

        public ProbeSpecs.ProbeAdjustment adjustment { get { return _adjustments; } }

        public bool info_is_valid
        { get { return _info_is_valid; } }

        public ProbeSpecs.ProbeCorrectionFactors correction
        { get { return _correction; } }

        #region API
        /// <summary>
        /// ADC channel of the X Field [base 0]
        /// </summary>
        public virtual int adc_channel_x
        {
            get {  return -1; }
        }

        /// <summary>
        /// ADC channel of the Y Field (if available for that probe) [base 0]
        /// </summary>
        /// <remarks>
        /// Should return -1 if the property is not suitable for this probe
        /// </remarks>
        public virtual int adc_channel_y
        {
            get {  return -1; }
        }

        /// <summary>
        /// ADC channel of the Z Field (if available for that probe) [base 0]
        /// </summary>
        /// <remarks>
        /// Should return -1 if the property is not suitable for this probe
        /// </remarks>
        public virtual int adc_channel_z
        {
            get {  return -1; }
        }

        /// <summary>
        /// List of types of gais (i.e. low gain or high gain) that are applicable to this probe
        /// </summary>
        /// <remarks>
        /// Should return null if the property is not suitable for this probe
        /// </remarks>
        public virtual List<ProbeSpecs.Probes.GainMode> accepted_gain_modes
        {
            get {  return new List<ProbeSpecs.Probes.GainMode>(); }
        }

        /// <summary>
        /// The current gains, with one filed per type of gain (low gain and high gain)
        /// </summary>
        /// <remarks>
        /// Should return null if the property is not suitable for this probe
        /// </remarks>
        public virtual ProbeSpecs.ProbeGain gain
        {
            get {  return new ProbeSpecs.ProbeGain(); }
        }

        /// <summary>
        /// Get a list of limit ids corresponding to the sensor's functional limits
        /// </summary>
        /// <remarks>
        /// Used to fill the list in the Limits estimation plot
        /// </remarks>
        public virtual List<ProbeSpecs.Limit.Id> limits
        {
            get {  return new List<ProbeSpecs.Limit.Id>(); }
        }
        #endregion

        public SerialProbe(SerialDevice device, int probe_num, string cmd_assembly_name, bool load_info_on_startup = true)
            : base(device)
        {
            _device = device;
            _probe_num = probe_num;

            _load_info_on_startup = load_info_on_startup;

            _api = new SerialProbeApi(cmd_assembly_name);

            // These placeholders match DiscardAllProbeData, so a newly created probe and a
            // disconnected one look the same.
            _adjustments = new ProbeAdjustment(new List<float>());
            _probe_definition = new ProbeSpecs.ProbeDefinition(ProbeSpecs.Probes.ProbeType.NOT_DEFINED, 0, 0);
            _offset = new ProbeOffset();
            _correction = new ProbeCorrectionFactors(-1, -1, new List<ProbeCorrectionFactorAtFrequency>());

            // The initial load runs before the comms handlers are attached; later reconnects
            // reload only when this flag is true.
            if (_load_info_on_startup) { UpdateProbeInfoNonBlocking(); }

            _device.comms.OnConnected += comms_OnConnected;
            _device.comms.OnDisconnected += comms_OnDisconnected;
            _subscribed_to_updates = true;

        }

        /// <summary>
        /// While the handlers are attached, the device's events reference this object, so the
        /// finalizer cannot run before the device itself is unreachable.
        /// </summary>
        ~SerialProbe()
        { Dispose(); }

        public void Dispose()
        {
            // The flag makes a second call a no-op, so Dispose and the finalizer can both run
            // without detaching twice.
            if (_subscribed_to_updates)
            {
                _subscribed_to_updates = false;
                _device.comms.OnConnected -= comms_OnConnected;
                _device.comms.OnDisconnected -= comms_OnDisconnected;
            }
        }

        #region Protected and virtual members
        protected virtual bool LoadProbeSpecificInfo(out bool new_probe_specific_info_found)
        {
            new_probe_specific_info_found = false;
            return true;
        }

        protected virtual bool DiscardSpecificProbeData()
        { return true; }

        protected void configurations_OnDataUpdated(object obj)
        { RaiseDataUpdatedEvent(); }

        #endregion private and protected

        #region Update methods, both blocking versions and non blocking periodic
        /// <summary>
        /// Updates all parameters that can be read from the probe. This includes
        /// the probe info (such as serial, type, version, etc), calibration adjustment, 
        /// offset and correction factors
        /// </summary>
        public void UpdateProbeInfoBlocking()
        { LoadAllProbeInfo(); }

        /// <summary>
        /// Updates all parameters that can be read from the probe. This includes
        /// the probe info (such as serial, type, version, etc), calibration adjustment, 
        /// offset and correction factors.
        /// The fdll will run in a worker thread, and will notify when the info has been
        /// loaded
        /// </summary>
        public void UpdateProbeInfoNonBlocking()
        {
            // A foreground thread keeps the process alive until the load ends; that can be the
            // info timeout of 10 s plus 5 s each for the adjustment and correction reads.
            Thread thread_to_load = new Thread(() => { LoadAllProbeInfo(); }) { IsBackground = false };
            thread_to_load.Start();
        }

        /// <summary>
        /// Get the calibration adjustment factors stored on the probe
        /// </summary>
        /// <param name="new_adjustment_data_found">Flag to indicate if the adjustment data read from
        /// the probe differs from the previously available calibration data</param>
        /// <returns>True if successfull, false if an error ocurred</returns>
        public bool GetAdjustmentDataBlocking(out bool new_adjustment_data_found)
        {
            bool success = false;

            new_adjustment_data_found = false;

            Command cmd;
            Reply reply;
            ISerialProbeApiAdjustmentGetReply adj_get_reply;            
            if (_api.GetCmdAdjustmentGet(_probe_num, out cmd) &&
                RunOperationBlocking(cmd, out reply, null, 5000) == TransactionResult.Ok)
            {
                adj_get_reply = reply as ISerialProbeApiAdjustmentGetReply;
                if (adj_get_reply != null && adj_get_reply.adjustment != null)
                {
                    // Assigned only on a difference, so an unchanged read does not report new
                    // data.
                    if (!_adjustments.Equals(adj_get_reply.adjustment))
                    {
                        _adjustments = adj_get_reply.adjustment;
                        new_adjustment_data_found = true;
                    }
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Writes and confirm that the calibration adjustment factors were successfully written in the
        /// probe's flash memory
        /// </summary>
        /// <param name="adjustment">New adjustment factors that will be stored in the probe</param>
        /// <returns>True if sucessfull, false if write or confirmation failed</returns>
        public bool WriteAdjustmentDataBlocking(ProbeAdjustment adjustment)
        {
            bool success = false;

            Reply reply;
            Command cmd;
            if (_api.GetCmdAdjustmentSet(_probe_num, adjustment, out cmd) &&
                RunOperationBlocking(cmd, out reply, null, 30000) == TransactionResult.Ok)
            {
                //This is redundant, checks if what was written is actually what is stored in
                // the probe
                bool new_adj_found;
                // Success only needs the read-back to succeed; it replaces _adjustments but is not
                // compared with the value just written.
                if (GetAdjustmentDataBlocking(out new_adj_found))
                { success = true; }
            }

            return success;
        }

        /// <summary>
        /// Get the correction factors stored in the probe
        /// </summary>
        /// <param name="new_correction_data_found">For to indicate whether the correction factors
        /// read from the probe are different from the data previously in memory</param>
        /// <returns>True if succesfull, false if an error occured</returns>
        public bool GetProbeCorrectionFactorsBlocking(out bool new_correction_data_found)
        {
            bool success = false;
            Command cmd;
            ISerialProbeApiCorrectionFactorsGetReply reply;
            Reply dbg_reply;
            // The same -1/-1 empty value stands for no correction data throughout this class.
            ProbeCorrectionFactors invalid_cf = new ProbeCorrectionFactors(-1, -1, new List<ProbeCorrectionFactorAtFrequency>());

            new_correction_data_found = false;

            if (_api.GetCmdProbeCorrectionFactorsGet(_probe_num, out cmd))
            {
                TransactionResult res = RunOperationBlocking(cmd, out dbg_reply, null, 5000);
                if (res == TransactionResult.Ok)
                {
                    reply = dbg_reply as ISerialProbeApiCorrectionFactorsGetReply;
                    if (reply != null)
                    {
                        ProbeCorrectionFactors new_correction_data = reply.correction_factors_get;
                        // Data that is null or not valid counts as a failed read, and the factors
                        // already in memory are kept.
                        if (new_correction_data != null && new_correction_data.is_valid )
                        {
                            // Assigned only on a difference, so an unchanged read does not report
                            // new data.
                            if (!_correction.Equals(new_correction_data))
                            {
                                _correction = new_correction_data;
                                new_correction_data_found = true;
                            }
                            success = true;
                        }
                    }
                }
                else if (TransactionResult.ErrorReponseFromDevice == res)
                {
                    if(_correction != invalid_cf)
                    {
                        _correction = invalid_cf;
                        new_correction_data_found = true;
                        success = true;
                    }

                }
            }
            return  success;
        }

        /// <summary>
        /// Writes and confirms corretcion factors parameters on the probe's flash memory
        /// </summary>
        /// <param name="pcf">Correction factors to be written</param>
        /// <returns>True if suceesfull, false otherwise</returns>
        public bool WriteProbeCorrectionFactorsBlocking(ProbeCorrectionFactors pcf)
        {
            bool success = false;

            Command cmd;
            Reply reply;
            if (_api.GetCmdProbeCorrectionFactorsSet(_probe_num, pcf, out cmd))
            {
                if (RunOperationBlocking(cmd, out reply, null, 30000) != TransactionResult.Ok)
                {DebugUtils.Trace("SerialProbe - WriteProbeCorrectionFactorsBlocking - Failed to write.");}
                else
                {
                    bool new_data;
                    // Success needs the read-back to succeed; the returned new-data flag is not
                    // used.
                    if (!GetProbeCorrectionFactorsBlocking(out new_data))
                    {DebugUtils.Trace("SerialProbe - WriteProbeCorrectionFactorsBlocking - Failed to read after writting");}
                    else
                    {success = true; /*Read new data... it should be the same*/ }
                }
            }
            return success;
        }

        /// <summary>
        /// Gets the probe's zero offset reference readings in a worker thread (and calls a delegate upon completion)
        /// </summary>
        /// <param name="on_complete_user_delegate"></param>
        public void GetOffsetNonBlocking(EventHandler<DeviceTransactionEventArgs> on_complete_user_delegate)
        {
            // The bool result of GetOffsetBlocking is dropped here, so the caller learns the
            // outcome only through the delegate.
            Thread get_offset_thread =
                    new Thread(() =>
                    { GetOffsetBlocking(on_complete_user_delegate); })
                    { IsBackground = false };
            get_offset_thread.Start();
        }

        /// <summary>
        /// Gets the probe's zero offset reference readings in a blocking mode.
        /// </summary>
        /// <param name="on_complete_user_delegate">delegate to be notified upon completion, other than
        /// the more specific root delegate</param>
        /// <returns></returns>
        public bool GetOffsetBlocking(EventHandler<DeviceTransactionEventArgs> on_complete_user_delegate = null)
        {
            bool success = false;
            Command cmd;
            if (_api.GetCmdOffsetGet(_probe_num, out cmd))
            {
                Reply reply;
                if (RunOperationBlocking(cmd, out reply, on_complete_user_delegate, 15000) == TransactionResult.Ok)
                {
                    ISerialProbeApiOffsetGetReply offset_reply = reply as ISerialProbeApiOffsetGetReply;

                    if (offset_reply != null)
                    {
                        _offset = offset_reply.offsets;
                        RaiseDataUpdatedEvent();
                        success = true;
                    }
                    else
                    { _offset = new ProbeOffset(); }
                }
            }
            else { DebugUtils.Trace("SerialProbe - Failed to obtain offset cmd"); }
            return success;
        }

        #endregion

        #region Parameter setting
        public bool WriteSerialBlocking(string new_serial)
        {
            bool success = false;
            Reply reply;
            Command cmd;
            // The length check runs first, so an empty serial is never sent; a null serial throws
            // here.
            if (new_serial.Length > 0 && _api.GetCmdSerialSet(_probe_num, new_serial, out cmd) &&
                RunOperationBlocking( cmd, out reply, null, 5000) == TransactionResult.Ok)
            {
                // Success means the transaction completed, even when the reply is not a serial-set
                // reply.
                success = true; //successfull communication
                ISerialProbeApiSerialSetReply serial_reply = reply as ISerialProbeApiSerialSetReply;
                if (serial_reply != null)
                {
                    // The event is raised only when the serial the probe returns differs from the
                    // one in memory.
                    if (serial != serial_reply.serial)
                    {
                        serial = serial_reply.serial;
                        RaiseDataUpdatedEvent();
                        DebugUtils.Trace("Probe - New serial written: " + serial.ToString());
                    }
                }
                else { DebugUtils.Trace("Probe - Write serial ERROR"); }
            }
            return success;
        }

        /// <summary>
        /// COnvert a string into a date object
        /// </summary>
        /// <param name="date_str">Date string, generally formated as yyyy-mm-dd, 
        /// but up to the specific implementing class</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool WriteDateBlocking(string date_str)
        {
            bool success = false;

            DateTime new_date;
            Reply reply;
            Command cmd;

            // The date text is parsed locally before any transaction, so a string DateTime cannot
            // parse is never sent to the probe.
            if (_api.GetCmdDateSet(_probe_num, date_str, out cmd) &&
                DateTime.TryParse(date_str, out new_date) &&
                RunOperationBlocking(cmd, out reply, null, 10000) == TransactionResult.Ok)
            {
                UpdateProbeInfoBlocking(); //we need to check that it was succesfully updated
                // The stored date is always zero-padded yyyy-MM-dd text, so a date string that
                // parses but is written differently never matches, for example a one-digit month
                // or day.
                success = this.date.Equals(date_str);
            }
            return success;
        }

        /// <summary>
        /// Attempts to write the probe's class and triggers 
        /// an update afterwards to confirm if it was successfull
        /// </summary>
        /// <param name="new_class">New probe class to write</param>
        public void WriteClassBlocking(ProbeClass new_class)
        {
            Reply dummy;
            Command cmd;
            if (_api.GetCmdClassSet(_probe_num, new_class.value_uint, out cmd) &&
                RunOperationBlocking(cmd, out dummy, null, 10000) == TransactionResult.Ok)
            {
                UpdateProbeInfoBlocking(); //we need to check if the new value was stores in the probe
                // Raised even when the reload found nothing new, so listeners are notified after
                // every successful write.
                RaiseDataUpdatedEvent();
            }
        }

        /// <summary>
        /// Attempts to write a new probe version on the probe's memory
        /// </summary>
        /// <param name="new_version">New probe version to write</param>
        public void WriteVersionBlocking(ProbeVersion new_version)
        {
            Reply dummy;
            Command cmd;
            if (_api.GetCmdVersionSet(_probe_num, new_version.value_uint, out cmd) &&
                RunOperationBlocking(cmd, out dummy, null, 10000) == TransactionResult.Ok)
            {
                UpdateProbeInfoBlocking(); //we need to check that the new property was stored in the probe
                // Raised even when the reload found nothing new, so listeners are notified after
                // every successful write.
                RaiseDataUpdatedEvent();
            }
        }
        #endregion Parameter setting

        public bool CompleteCalibDataCalculations(ProbeCalibData calib_data, ProbeGain gain)
        {
            bool success = false;
            // Returns false when the definition has no specs type or that type has no public
            // static CompleteCalibrationData, inherited statics included.
            if (_probe_definition.specs_type != null)
            {
                // Get the method info
                MethodInfo mi =
                    _probe_definition.specs_type.GetMethod("CompleteCalibrationData",
                                 BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
                if (mi != null)
                {
                    // Call the static method
                    mi.Invoke(null, new object[]{calib_data, gain, _adjustments.elements});
                    success = true;
                }

            }
            return success;
        }

        #region Customizable device-specific methods
        /// <summary>
        /// Attempts to write the specified ADC channels of each Field in the sensor
        /// </summary>
        /// <param name="adc_x">ADC X sid channel</param>
        /// <param name="adc_y">ADC Y side channel (if applicable)</param>
        /// <param name="adc_z">ADC Z side channel (if applicable)</param>
        /// <returns>True if commands were written successfully, false otherwise</returns>
        /// <remarks>
        /// This baseclass implementation returns false by default
        /// </remarks>
        public virtual bool WriteAdcChannelsBlocking(int adc_x, int adc_y, int adc_z)
        { return false; }

        /// <summary>
        /// Set the probe so that the zero offset is calculated and stored in it
        /// internally
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// This baseclass implementation returns false by default
        /// </remarks>
        public virtual bool AutoZeroOffset()
        { return false; }

        /// <summary>
        /// Configures the probe's internal ADC to be short circuited. (e.g. all the offset path). This
        /// is useful for adc test, as well as offset testing)
        /// </summary>
        /// <returns>True if the probe was configured successfully, false otherwise</returns>
        /// <remarks>
        /// This baseclass implementation returns false by default
        /// </remarks>
        public virtual bool SetInputShortCircuit()
        { return false; }

        /// <summary>
        /// This method should configure the probe for the normal sensing operational mode
        /// </summary>
        public virtual bool SetInputSensor()
        { return false; }

        /// <summary>
        /// Set the probe gain for a specified gain mode using the specified gain value or defined gain code
        /// for the probe
        /// </summary>
        /// <param name="mode">Which gain will be set (generally probes have low gain, high gain</param>
        /// <param name="gain_value">The value for which to set the gain</param>
        /// <remarks>This baseclass implementation does nothing. If left unimplemted, there is no garantee
        /// that the sensor will be set to the right gain</remarks>
        public virtual void SetGain(ProbeSpecs.Probes.GainMode mode, int gain_value =0)
        { }
        #endregion Customizable device-specific methods

        #region Comms Callbacks
        private void comms_OnConnected()
        {
            // A connect event reloads only while the link still reports connected, and only if
            // loading on startup was requested.
            if (is_connected && _load_info_on_startup)
            { UpdateProbeInfoNonBlocking(); }
        }

        private void comms_OnDisconnected()
        {
            // The data is cleared before the events are raised, so handlers already see the
            // emptied state.
            DiscardAllProbeData();
            RaiseDataUpdatedEvent();
            RaiseDisconnectedEvent();
        }
        #endregion Comms Callbacks

        #region Probe info and calibration handling methods
        private void LoadAllProbeInfo()
        {
            bool new_basic_info_found, new_adjustment_data_found, 
                new_correction_data_found, new_probe_specific_info_found;

            new_basic_info_found = new_adjustment_data_found = false;
            new_correction_data_found = new_probe_specific_info_found = false;

            Command cmd;

            // The connection and command checks come first, so the queue is entered only when a
            // transaction will really run; every entry is paired with the Exit below.
            if (is_connected && _api.GetCmdProbeInfoGet(_probe_num, out cmd) && 
                _load_info_queue.TryEnter())
            {
                Reply reply;
                DeviceTransaction info_trans = new DeviceTransaction(_device, cmd, 10000);
                // The link is checked again right before the transaction, so a link that dropped
                // after the first check clears the data instead of sending.
                if (!is_connected || info_trans.RunBlocking(out reply) != TransactionResult.Ok)
                {
                    DebugUtils.Trace("Probe Info: failed to retrieve data");
                    DiscardAllProbeData();
                }
                else
                {
                    ISerialProbeApiInfoGetReply probe_info_reply = reply as ISerialProbeApiInfoGetReply;
                    if (probe_info_reply != null)
                    {
                        // Probe info is parsed first so the definition is current before the other
                        // reads; a failed later read keeps its previous value and reports no new
                        // data.
                        ParseReplyProbeInfo(probe_info_reply, out new_basic_info_found);
                        GetAdjustmentDataBlocking(out new_adjustment_data_found);
                        GetProbeCorrectionFactorsBlocking(out new_correction_data_found);
                        LoadProbeSpecificInfo(out new_probe_specific_info_found);

                        // A single update event is raised for all parts, and only when at least
                        // one part actually changed.
                        if (new_basic_info_found || new_adjustment_data_found ||
                            new_correction_data_found || new_probe_specific_info_found)
                        { RaiseDataUpdatedEvent(); }
                    }
                }
                // Exit is reached on both the failure and the success branch, so the queue slot is
                // always released after a successful TryEnter.
                _load_info_queue.Exit();
            }
        }

        private bool DiscardAllProbeData()
        {
            _info_is_valid = false;
            _adjustments = new ProbeAdjustment(new List<float>());
            _probe_definition = new ProbeSpecs.ProbeDefinition(ProbeSpecs.Probes.ProbeType.NOT_DEFINED, 0, 0);
            _date = string.Empty;
            _serial = string.Empty;
            _offset = new ProbeOffset();
            _correction = new ProbeCorrectionFactors(-1, -1, new List<ProbeCorrectionFactorAtFrequency>());
            // Subclass data is cleared last, after the base fields have been reset.
            DiscardSpecificProbeData();
            return true;
        }

        private bool ParseReplyProbeInfo(ISerialProbeApiInfoGetReply new_data, out bool new_values_found)
        {
            bool success = false;
            new_values_found = false;
            if (new_data == null) { DebugUtils.Trace("Failed to parse new probe info"); }
            else
            {
                success = true;
                uint new_class = new_data.probe_class;
                // Formatted as text so it compares directly with _date and with the string given
                // to WriteDateBlocking.
                string new_date = new_data.date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                string new_serial = new_data.serial;
                uint new_version = new_data.version;

                // The probe type is derived from the serial, so a serial change can also change
                // the type and rebuild the whole definition.
                if (serial != new_serial ||
                    _probe_definition.p_type != ProbeSpecs.Probes.getTypeFromSerial(new_serial) ||
                    _probe_definition.p_version.value_uint != new_version ||
                    _probe_definition.p_class.value_uint != new_class ||
                    _date != new_date)
                {
                    new_values_found = true;
                    //use the specific implementation of the pròbe definition (specs types) to create an informed parsing.
                    _probe_definition = new ProbeSpecs.ProbeDefinition(ProbeSpecs.Probes.getTypeFromSerial(new_serial), new_version, new_class);
                    _date = new_date;
                    serial = new_serial;
                    // The info is marked valid only when a value differs; after
                    // DiscardAllProbeData the cleared fields make any real reply count as
                    // different.
                    _info_is_valid = true;
                }
            }
            return success;
        }
        #endregion Probe info and calibration handling methods
    }
}

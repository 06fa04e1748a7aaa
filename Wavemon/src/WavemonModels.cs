/*
 * Models one probe on a Wavemon device, plus a small record that pairs a reference voltage with
 * adjustment data. Probe keeps a local cache of the probe's ADC channels, gain, available limits
 * and current limit. Each query or write sends a WavemonCommands command over the device, compares
 * the reply with the cache and overwrites the cached fields only when something differs; that
 * difference is either reported through an out flag or turned into a data-updated event. Blocking
 * methods wait on the transaction and return a bool, while non-blocking ones attach completion
 * handlers that parse the reply later. The probe owns three configuration objects whose update
 * events are routed to configurations_OnDataUpdated from construction until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Wavemon
{
    /// <summary>
    /// Adds Wavemon-specific commands and a cached view of probe state on top of the serial probe
    /// base; most state changes go through the Parse helpers below so change detection stays in one
    /// place.
    /// </summary>
    public class Probe : SerialDeviceProbe.SerialProbe, IDisposable
    {
        protected const int PROBE_POLL_INTERVAL_SECS = 121;
        public const int PROBE_GAIN_IS_AUTO = -1;
        /// <summary>
        /// Gain level that ParseGainData stores when no gain reply is available, always together
        /// with a level count of 0 and mode NOT_SET.
        /// </summary>
        public const int PROBE_GAIN_UNKNOWN = -2;

        /// <summary>
        /// Cached ADC channels; written only by ParseWriteAdcOpResult and ParseReplyProbeAdcInfo,
        /// which overwrite all three together when any one differs.
        /// </summary>
        protected int _adc_channel_x;
        protected int _adc_channel_y;
        protected int _adc_channel_z;
        protected ProbeSpecs.ProbeGain _gain;
        protected List<ProbeSpecs.Probes.GainMode> _accepted_gain_modes;
        /// <summary>
        /// Replaced as a whole rather than mutated; ProbeLimitsAvailableGetBlocking stores the
        /// reply's list itself and compares with SequenceEqual, so a change in order alone counts
        /// as new data.
        /// </summary>
        protected List<ProbeSpecs.Limit.Id> _limits;
        private ProbeConfAlarms _alarms;
        private ProbeConfAverage _average_conf;
        private ProbeConfReferences _references;
        /// <summary>
        /// Starts as NOT_SET and is refreshed from the device's reply, never from the requested
        /// value; GetSampleBlocking reads it to choose the units for magnetic-field samples.
        /// </summary>
        protected ProbeSpecs.Limit.Id _current_limit;
        /// <summary>
        /// Set once the configuration handlers are attached, and cleared on the first Dispose so
        /// later calls do not unsubscribe or dispose the configuration objects again.
        /// </summary>
        private bool _subscribed_to_updates;

        /// <summary>
        /// Fixed at false for this probe class, whatever the device state.
        /// </summary>
        public override bool is_correction_enabled { get => false; }

        public ProbeConfAlarms conf_alarms { get => _alarms; }

        public ProbeConfAverage conf_avg { get => _average_conf; }

        public ProbeConfReferences conf_references { get => _references; }

        public override int adc_channel_x { get => _adc_channel_x; }
        public override int adc_channel_y { get => _adc_channel_y; }
        public override int adc_channel_z { get => _adc_channel_z; }
        public override ProbeSpecs.ProbeGain gain { get => _gain; }
        /// <summary>
        /// Looked up again from the probe definition on every read; nothing is cached.
        /// </summary>
        public string default_calib_string { get => ProbeSpecs.Probes.getProbeDefaultAdjustmentString(definition); }
        public override List<ProbeSpecs.Limit.Id> limits { get => _limits; }
        public ProbeSpecs.Limit.Id current_limit { get => _current_limit; }

        /// <summary>
        /// Builds an empty cache (default gain, NOT_SET limit, empty limit and gain-mode lists) and
        /// the three configuration objects bound to the same probe number and device. Nothing is
        /// read from the device here; the cache fills when LoadProbeSpecificInfo runs.
        /// </summary>
        internal Probe(WavemonDevice wavemon, int probe_num, string cmd_assembly_name) : base(wavemon, probe_num, cmd_assembly_name, true)
        {
            _gain = new ProbeSpecs.ProbeGain();
            _current_limit = ProbeSpecs.Limit.Id.NOT_SET;
            _alarms = new ProbeConfAlarms(probe_num, wavemon);
            _average_conf = new ProbeConfAverage(probe_num, wavemon);
            _references = new ProbeConfReferences(probe_num, wavemon);

            _limits = new List<ProbeSpecs.Limit.Id>();

            _accepted_gain_modes = new List<ProbeSpecs.Probes.GainMode>();

            // The same handler serves all three configuration objects, so an update in any of them
            // reaches the probe; these subscriptions are removed in Dispose.
            _average_conf.OnDataUpdated += configurations_OnDataUpdated;
            _alarms.OnDataUpdated += configurations_OnDataUpdated;
            _references.OnDataUpdated += configurations_OnDataUpdated;

            _subscribed_to_updates = true;
        }

        ~Probe()
        {

        }

        /// <summary>
        /// Declared new rather than override, so a call made through a base-class reference runs
        /// only the base Dispose and skips the unsubscription and configuration disposal below.
        /// </summary>
        public new void Dispose()
        {
            if (_subscribed_to_updates)
            {
                _subscribed_to_updates = false;

                // Handlers are detached before each configuration object is disposed, in the same
                // order they were attached.
                _average_conf.OnDataUpdated -= configurations_OnDataUpdated;
                _alarms.OnDataUpdated -= configurations_OnDataUpdated;
                _references.OnDataUpdated -= configurations_OnDataUpdated;

                _average_conf.Dispose();
                _alarms.Dispose();
                _references.Dispose();
            }

            // Runs on every call, including repeated ones, whatever the subscription flag says.
            base.Dispose();
        }

        /// <summary>
        /// Sends the three channel numbers with a 10000 ms timeout and returns true only when the
        /// transaction is Ok and ParseWriteAdcOpResult receives a reply. The cache takes the
        /// channels echoed in the reply, not the arguments, and the change flag is discarded, so no
        /// data-updated event is raised here.
        /// </summary>
        public override bool WriteAdcChannelsBlocking(int adc_x, int adc_y, int adc_z)
        {
            bool retval = false;
            WavemonCommands.ReplyProbeAdcSet reply_adc;
            SerialDev.TransactionResult tr = RunOperationBlocking<WavemonCommands.ReplyProbeAdcSet>(new WavemonCommands.CommandProbeAdcSet(_probe_num, adc_x, adc_y, adc_z),
                                                                                                    out reply_adc,
                                                                                                    null,
                                                                                                    10000);
            if (tr == SerialDev.TransactionResult.Ok)
            {
                retval = ParseWriteAdcOpResult(reply_adc, out _);
            }
            return retval;
        }

        /// <summary>
        /// Non-blocking form of the ADC write, with a 10000 ms timeout. The caller's delegate is
        /// subscribed before the internal handler, which updates the cache and raises the event
        /// when the echoed channels differ.
        /// </summary>
        public void WriteAdcChannels(int adc_x, int adc_y, int adc_z, EventHandler<SerialDev.DeviceTransactionEventArgs> on_complete_user_delegate = null)
        {
            SerialDev.DeviceTransaction op =
                new SerialDev.DeviceTransaction(device, new WavemonCommands.CommandProbeAdcSet(_probe_num, adc_x, adc_y, adc_z), 10000);
            if (on_complete_user_delegate != null)
            {
                op.OnOperationComplete += on_complete_user_delegate;
            }
            op.OnOperationComplete += op_OnWriteAdcOperationComplete;
            op.RunNonBlocking();
        }

        /// <summary>
        /// Sends a command only when the requested mode differs from the cached mode, or when the
        /// mode is the enum value 0 and the level differs from the cached level. For example,
        /// requesting the cached non-zero mode again sends nothing, and the caller's delegate is
        /// never called.
        /// </summary>
        public void SetGain(ProbeSpecs.Probes.GainMode mode, int gain_value = 0, EventHandler<SerialDev.DeviceTransactionEventArgs> on_complete_user_delegate = null)
        {
            if (mode != _gain.mode || (mode == 0 && gain_value != gain.level))
            {
                SerialDev.DeviceTransaction op = new SerialDev.DeviceTransaction(device,
                                                                                new WavemonCommands.CommandProbeGainSet(_probe_num, mode, gain_value));
                if (on_complete_user_delegate != null)
                {
                    op.OnOperationComplete += on_complete_user_delegate;
                }
                op.OnOperationComplete += op_OnSetGainOpComplete;
                op.RunNonBlocking();
            }
        }

        /// <summary>
        /// Waits up to 5000 ms. On an Ok result it stores the limit reported in the reply and
        /// raises the data-updated event only if that limit differs from the cached one. It returns
        /// true on any Ok result, even when the reported limit differs from the one requested.
        /// </summary>
        public bool SetLimitBlocking(ProbeSpecs.Limit.Id limit, EventHandler<SerialDev.DeviceTransactionEventArgs> on_complete_user_delegate = null, int timeout_msec = 2000)
        {
            bool retval = false;

            WavemonCommands.ReplyProbeLimitSet reply_limit;
            SerialDev.TransactionResult tr = RunOperationBlocking<WavemonCommands.ReplyProbeLimitSet>(
                                                                                                new WavemonCommands.CommandProbeLimitSet(_probe_num, limit),
                                                                                                out reply_limit,
                                                                                                on_complete_user_delegate,
                                                                                                5000);
            if (tr == SerialDev.TransactionResult.Ok)
            {
                if (_current_limit != reply_limit.limit)
                {
                    _current_limit = reply_limit.limit;
                    RaiseDataUpdatedEvent();
                }

                retval = true;
            }
            return retval;
        }

        /// <summary>
        /// Same cache update as SetLimitBlocking but raises no event; it reports a change through
        /// the out flag so LoadProbeSpecificInfo can combine it with the other refresh results.
        /// </summary>
        private bool GetLimitBlocking(out bool new_limit_configured_found)
        {
            bool retval = false;
            new_limit_configured_found = false;

            WavemonCommands.ReplyProbeLimitGet reply_limit;

            SerialDev.TransactionResult tr = this.RunOperationBlocking<WavemonCommands.ReplyProbeLimitGet>
                                (new WavemonCommands.CommandProbeLimitGet(_probe_num),
                                out reply_limit,
                                null,
                                5000);
            if (tr == SerialDev.TransactionResult.Ok)
            {
                if (_current_limit != reply_limit.limit)
                {
                    _current_limit = reply_limit.limit;
                    new_limit_configured_found = true;
                }
                retval = true;
            }
            return retval;
        }

        /// <summary>
        /// Fire-and-forget with a 10000 ms timeout and only the caller's delegate attached, so the
        /// cached probe state is left as it is.
        /// </summary>
        public void SetField(Physics.EmData.Field field, EventHandler<SerialDev.DeviceTransactionEventArgs> on_complete_user_delegate = null, int timeout_msec = 2000)
        {
            this.RunOperationNonBlocking(
                                        new WavemonCommands.CommandProbeFieldSet(_probe_num, field),
                                        on_complete_user_delegate,
                                        10000);
        }

        /// <summary>
        /// Same pattern as SetField: 10000 ms timeout, no internal completion handler and no cache
        /// update.
        /// </summary>
        public void SetDataType(ProbeSpecs.Probes.DataType type, EventHandler<SerialDev.DeviceTransactionEventArgs> on_complete_user_delegate = null, int timeout_msec = 2000)
        {
            this.RunOperationNonBlocking(
                                        new WavemonCommands.CommandProbeDataTypeSet(_probe_num, type),
                                        on_complete_user_delegate,
                                        10000);
        }

        /// <summary>
        /// Waits up to 5000 ms, but neither the transaction result nor the reply is examined or
        /// returned, so callers get no indication of success.
        /// </summary>
        public void SetDataTypeBlocking(ProbeSpecs.Probes.DataType type,
                                        EventHandler<SerialDev.DeviceTransactionEventArgs> on_complete_user_delegate = null,
                                        int timeout_msec = 2000)
        {
            WavemonCommands.ReplyProbeDataTypeSet reply;

            this.RunOperationBlocking(
                                        new WavemonCommands.CommandProbeDataTypeSet(_probe_num, type),
                                        out reply,
                                        on_complete_user_delegate,
                                        5000);
        }
        

        /// <summary>
        /// Returns true only when at least one sample was added. A disconnected device or a failed
        /// transaction yields an empty set and false. A missing measurement group or an unknown
        /// probe type throws, except for the DC probe, which only traces and returns false.
        /// </summary>
        public bool GetSampleBlocking(out ProbeSpecs.ProbeSampleSet samples)
        {
            samples = new ProbeSpecs.ProbeSampleSet();
            if (device.is_connected)
            {
                WavemonCommands.ReplyProbeSampleGet samples_reply;
                if (this.DoGenericBlockingTransaction(
                                        new WavemonCommands.CommandProbeSampleGet(_probe_num),
                                        out samples_reply))
                {
                    Physics.FieldValue fv;
                    // The probe type from the definition decides which group of reply fields is
                    // read (rms, peak or dc), the field class, the units and the detector type.
                    switch (definition.p_type)
                    {
                        case ProbeSpecs.Probes.ProbeType.PB_FL_S3D_9k:
                        case ProbeSpecs.Probes.ProbeType.PB_FL_S3DL_27k:
                            if(!samples_reply.rms_available)
                            {
                                throw new Exception("Unexpected data received from probe " + definition.p_type.ToString());
                            }

                            // The rms_power value is passed through directly here, while the peak,
                            // DC and two-sample cases below pass the square root of their power
                            // value.
                            fv = new Physics.FieldValueE(samples_reply.rms_power,
                                                        samples_reply.rms_x,
                                                        samples_reply.rms_y,
                                                        samples_reply.rms_z,
                                                        Physics.FieldValueE.Units_E.V_m,
                                                        Physics.EmData.DetectorType.Rms,
                                                        Physics.EmData.Filtering.Variable);
                            samples.Add(new ProbeSpecs.ProbeSample(fv, samples_reply.rms_signal, samples_reply.rms_noise));
                            samples.SetTimestamp((long)samples_reply.stamp_ms);
                        break;

                        case ProbeSpecs.Probes.ProbeType.PB_FL_H3D_3k:
                            if (!samples_reply.rms_available)
                            {
                                throw new Exception("Unexpected data received from probe " + definition.p_type.ToString());
                            }

                            fv = new Physics.FieldValueH(samples_reply.rms_power,
                                                        samples_reply.rms_x,
                                                        samples_reply.rms_y,
                                                        samples_reply.rms_z,
                                                        (Physics.FieldValueH.Units_H)16,
                                                        Physics.EmData.DetectorType.Rms,
                                                        Physics.EmData.Filtering.Variable);
                            samples.Add(new ProbeSpecs.ProbeSample(fv, samples_reply.rms_signal, samples_reply.rms_noise));
                            samples.SetTimestamp((long)samples_reply.stamp_ms);
                        break;

                        case ProbeSpecs.Probes.ProbeType.PB_FL_P3D_27k:
                            if (!samples_reply.peak_available)
                            {
                                throw new Exception("Unexpected data received from probe " + definition.p_type.ToString());
                            }

                            // The power value is square-rooted first; for example, a p_power of 25
                            // is passed as 5 alongside the three axis values in V/m.
                            fv = new Physics.FieldValueE(Math.Sqrt(samples_reply.p_power),
                                                        samples_reply.p_x,
                                                        samples_reply.p_y,
                                                        samples_reply.p_z,
                                                        Physics.FieldValueE.Units_E.V_m,
                                                        Physics.EmData.DetectorType.Peak,
                                                        Physics.EmData.Filtering.Variable);
                            samples.Add(new ProbeSpecs.ProbeSample(fv, samples_reply.p_signal, samples_reply.p_noise));
                            samples.SetTimestamp((long)samples_reply.stamp_ms);
                        break;

                        case ProbeSpecs.Probes.ProbeType.PB_FL_DC_27k:
                            // For this type, missing DC data is traced rather than thrown, so the
                            // method ends with an empty set and returns false.
                            if (!samples_reply.dc_available)
                            {
                                Utils.DebugUtils.Trace("Probe - ERROR! Unexpected data received from probe " + definition.p_type.ToString());
                            }
                            else
                            {
                                // Units depend on the cached limit: TRMS_10V selects A_m_H and any
                                // other value, including NOT_SET, selects nT. Filtering is fixed
                                // at the 10 Hz cutoff, unlike the other cases.
                                fv = new Physics.FieldValueH(Math.Sqrt(samples_reply.dc_power),
                                                            samples_reply.dc_x,
                                                            samples_reply.dc_y,
                                                            samples_reply.dc_z,
                                                            (current_limit == ProbeSpecs.Limit.Id.TRMS_10V)? Physics.FieldValueH.Units_H.A_m_H : Physics.FieldValueH.Units_H.nT,
                                                            Physics.EmData.DetectorType.Dc,
                                                            Physics.EmData.Filtering.CUTOFF_FREQ_10Hz);
                                samples.Add(new ProbeSpecs.ProbeSample(fv, samples_reply.dc_signal, samples_reply.dc_noise));
                                samples.SetTimestamp((long)samples_reply.stamp_ms);
                            }
                        break;

                        case ProbeSpecs.Probes.ProbeType.HIGH_SPEED_E_FIELD:
                        case ProbeSpecs.Probes.ProbeType.PB_FL_TF2_300k:
                            {
                                // Both the RMS and the peak groups must be present; the set then
                                // gets two samples, RMS first and peak second, sharing one
                                // timestamp.
                                if (!samples_reply.rms_available || !samples_reply.peak_available)
                                {
                                    throw new Exception("Unexpected data received from probe " + definition.p_type.ToString());
                                }

                                fv = new Physics.FieldValueH(Math.Sqrt(samples_reply.rms_power),
                                                            samples_reply.rms_x,
                                                            samples_reply.rms_y,
                                                            samples_reply.rms_z,
                                                            (current_limit == ProbeSpecs.Limit.Id.TRMS_10V) ? Physics.FieldValueH.Units_H.A_m_H : Physics.FieldValueH.Units_H.nT,
                                                            Physics.EmData.DetectorType.Rms,
                                                            Physics.EmData.Filtering.Variable);
                                samples.Add(new ProbeSpecs.ProbeSample(fv, samples_reply.rms_signal, samples_reply.rms_noise));

                                // Reuses fv for the peak sample; the RMS sample was already added,
                                // so overwriting the local does not affect it.
                                fv = new Physics.FieldValueH(Math.Sqrt(samples_reply.p_power),
                                                                    samples_reply.p_x,
                                                                    samples_reply.p_y,
                                                                    samples_reply.p_z,
                                                                    (current_limit == ProbeSpecs.Limit.Id.TRMS_10V) ? Physics.FieldValueH.Units_H.A_m_H : Physics.FieldValueH.Units_H.nT,
                                                                    Physics.EmData.DetectorType.Peak,
                                                                    Physics.EmData.Filtering.Variable);
                                samples.Add(new ProbeSpecs.ProbeSample(fv, samples_reply.p_signal, samples_reply.p_noise));
                                samples.SetTimestamp((long)samples_reply.stamp_ms);
                            }
                        break;

                        default:
                        throw new Exception("Unexpected probe");
                    }
                }
            }

            // The count decides the result, so the throw-free failure paths above all lead to
            // false.
            return samples.data.Count>0;
        }

        /// <summary>
        /// On an Ok result it refreshes the adjustment data and raises the data-updated event
        /// whether or not that refresh found new data or succeeded. It returns true based only on
        /// the autozero transaction.
        /// </summary>
        public override bool AutoZeroOffset()
        {
            bool status = false;
            WavemonCommands.ReplyProbeOffsetAutozeroRecalculate reply_calib;
            SerialDev.TransactionResult tr = RunOperationBlocking<WavemonCommands.ReplyProbeOffsetAutozeroRecalculate>(
                                                                                                new WavemonCommands.CommandProbeOffsetAutozeroRecalculate(_probe_num),
                                                                                                out reply_calib,
                                                                                                null,
                                                                                                5000);
            if (tr == SerialDev.TransactionResult.Ok)
            {
                bool new_calib_data;
                GetAdjustmentDataBlocking(out new_calib_data);
                RaiseDataUpdatedEvent();

                status = true;
            }

            return status;
        }

        public override bool SetInputSensor()
        {
            return SetInput(WavemonCommands.CommandProbeInputSet.InputMode.Sensor);
        }

        public override bool SetInputShortCircuit()
        {
            return SetInput(WavemonCommands.CommandProbeInputSet.InputMode.Shortcircuited);
        }

        /// <summary>
        /// Returns true for any Ok transaction; the reply contents are not checked and no cached
        /// state or event changes.
        /// </summary>
        public bool SetInput(WavemonCommands.CommandProbeInputSet.InputMode input)
        {
            bool status = false;
            WavemonCommands.ReplyProbeInputSet reply_calib;
            SerialDev.TransactionResult tr = RunOperationBlocking<WavemonCommands.ReplyProbeInputSet>(
                                                                                                new WavemonCommands.CommandProbeInputSet(_probe_num, input),
                                                                                                out reply_calib,
                                                                                                null,
                                                                                                5000);
            if (tr == SerialDev.TransactionResult.Ok)
            {
                status = true;
            }

            return status;
        }

        /// <summary>
        /// Refreshes the available limits, ADC channels, gain and current limit in that order. Each
        /// query runs even if an earlier one failed, and the out flag is true when any of the four
        /// found a change. The method itself always returns true, so a failure shows only in the
        /// cached values.
        /// </summary>
        protected override bool LoadProbeSpecificInfo(out bool new_probe_specific_info_found)
        {
            bool new_data;
            ProbeLimitsAvailableGetBlocking(out new_data);
            bool new_adc_data;
            GetAdcDataBlocking(out new_adc_data);
            bool new_gain_data;
            GetGainDataBlocking(out new_gain_data);
            bool new_limit_data;
            GetLimitBlocking(out new_limit_data);

            new_probe_specific_info_found = new_data | new_adc_data | new_gain_data | new_limit_data;

            return true;
        }

        /// <summary>
        /// Resets the limits and gain to their empty defaults; the cached ADC channels and current
        /// limit are kept.
        /// </summary>
        protected override bool DiscardSpecificProbeData()
        {
            _limits = new List<ProbeSpecs.Limit.Id>();
            _gain = new ProbeSpecs.ProbeGain();

            return true;
        }

        /// <summary>
        /// Waits up to 5000 ms with no completion delegate and reduces the result to Ok or not.
        /// </summary>
        private bool DoGenericBlockingTransaction<T>(CommProtocol.Command cmd, out T reply) where T : WavemonCommands.ReplyWavemon
        {
            SerialDev.TransactionResult tr = RunOperationBlocking<T>(cmd, out reply, OnCompleteDelegate:null, 5000);
            return (tr == SerialDev.TransactionResult.Ok);
        }

        /// <summary>
        /// Uses a 5000 ms timeout; the cache is touched only on an Ok result, through
        /// ParseReplyProbeAdcInfo.
        /// </summary>
        private bool GetAdcDataBlocking(out bool new_data_found)
        {
            WavemonCommands.ReplyProbeAdcGet reply_adc;
            bool retval = false;
            new_data_found = false;
            SerialDev.TransactionResult tr = RunOperationBlocking<WavemonCommands.ReplyProbeAdcGet>(
                                                                                                new WavemonCommands.CommandProbeAdcGet(_probe_num),
                                                                                                out reply_adc,
                                                                                                null, 5000);
            if (tr == SerialDev.TransactionResult.Ok)
            {
                retval = ParseReplyProbeAdcInfo(reply_adc, out new_data_found);
            }

            return retval;
        }

        /// <summary>
        /// A null reply returns false and leaves the cache as it is. Otherwise the three echoed
        /// channels replace the cached ones when any differs, e.g. cached (1,2,3) and reply (1,2,4)
        /// overwrite all three and set the flag.
        /// </summary>
        private bool ParseWriteAdcOpResult(WavemonCommands.ReplyProbeAdcSet reply, out bool new_values_found)
        {
            bool status = false;
            new_values_found = false;
            if (reply != null)
            {
                status = true;
                if (_adc_channel_x != reply.x || _adc_channel_y != reply.y || _adc_channel_z != reply.z)
                {
                    _adc_channel_x = reply.x;
                    _adc_channel_y = reply.y;
                    _adc_channel_z = reply.z;

                    new_values_found = true;
                }
            }

            return status;
        }

        /// <summary>
        /// Same comparison as ParseWriteAdcOpResult, applied to the reply of the channel query.
        /// </summary>
        private bool ParseReplyProbeAdcInfo(WavemonCommands.ReplyProbeAdcGet reply_adc, out bool new_values_found)
        {
            bool status = false;
            new_values_found = false;

            if (reply_adc != null)
            {
                status = true;
                if (_adc_channel_x != reply_adc.x || _adc_channel_y != reply_adc.y || _adc_channel_z != reply_adc.z)
                {
                    _adc_channel_x = reply_adc.x;
                    _adc_channel_y = reply_adc.y;
                    _adc_channel_z = reply_adc.z;

                    new_values_found = true;
                }

            }

            return status;
        }

        /// <summary>
        /// The pattern match fails when the answer is missing or of another type, which takes the
        /// error branch. Both traces print the cached channels, so the error message shows the
        /// previous values rather than the requested ones.
        /// </summary>
        private void op_OnWriteAdcOperationComplete(object sender, SerialDev.DeviceTransactionEventArgs event_args)
        {
            if (event_args.answer is WavemonCommands.ReplyProbeAdcSet reply_adc && ParseWriteAdcOpResult(reply_adc, out bool new_write_adc_data))
            {
                if (new_write_adc_data) RaiseDataUpdatedEvent();
                Utils.DebugUtils.Trace(string.Format("Probe {0} - ADC Channels {1}, {2}, {3} set OK", _probe_num, _adc_channel_x, _adc_channel_y, _adc_channel_z));
            }
            else
            {
                Utils.DebugUtils.Trace(string.Format("Probe {0} - ERROR settings ADC Channels {1}, {2}, {3}", _probe_num, _adc_channel_x, _adc_channel_y, _adc_channel_z));
            }
        }

        /// <summary>
        /// Builds the transaction directly with a 1000 ms timeout instead of the 5000 ms used by
        /// the other queries. The cache is parsed only on an Ok result.
        /// </summary>
        private bool GetGainDataBlocking(out bool new_gain_data_found)
        {
            SerialDev.DeviceTransaction op_get_gain =
                new SerialDev.DeviceTransaction(device,
                                                new WavemonCommands.CommandProbeGainGet(_probe_num),
                                                1000);
            WavemonCommands.ReplyProbeGainGet reply_gain;
            bool retval = false;
            new_gain_data_found = false;
            SerialDev.TransactionResult tr = op_get_gain.RunBlocking<WavemonCommands.ReplyProbeGainGet>(out reply_gain);
            if (tr == SerialDev.TransactionResult.Ok)
            {
                retval = ParseGainData(reply_gain, out new_gain_data_found);
            }

            return retval;
        }

        /// <summary>
        /// The answer is cast with as; when it is not a ReplyProbeGainGet, ParseGainData receives
        /// null and stores the unknown gain state, raising the event if the cache held something
        /// else.
        /// </summary>
        private void op_OnSetGainOpComplete(object sender, SerialDev.DeviceTransactionEventArgs event_args)
        {
            ParseGainData(event_args.answer as WavemonCommands.ReplyProbeGainGet, out bool new_gain_data);
            if (new_gain_data)
            {
                RaiseDataUpdatedEvent();
            }
        }

        /// <summary>
        /// The return value says whether a reply was present, while the out flag says whether the
        /// cache changed; the two are independent. For example, a null reply when a real gain was
        /// cached returns false, but sets the flag after storing PROBE_GAIN_UNKNOWN, count 0 and
        /// NOT_SET.
        /// </summary>
        private bool ParseGainData(WavemonCommands.ReplyProbeGainGet reply_gain, out bool new_gain_data_found)
        {
            int level;
            int level_count;
            ProbeSpecs.Probes.GainMode mode;
            bool status = false;
            new_gain_data_found = false;
            if (reply_gain != null)
            {
                status = true;
                level = reply_gain.gain;
                level_count = reply_gain.num_gains;
                mode = reply_gain.gain_mode;
            }
            else
            {
                level = PROBE_GAIN_UNKNOWN;
                level_count = 0;
                mode = ProbeSpecs.Probes.GainMode.NOT_SET;
            }

            if (_gain.level != level || _gain.level_count != level_count || _gain.mode != mode)
            {
                // A new ProbeGain object replaces the old one instead of being modified, so
                // references already obtained from the gain property keep the earlier values.
                _gain = new ProbeSpecs.ProbeGain(level, level_count, mode);
                new_gain_data_found = true;
            }

            return status;
        }

        private bool ProbeLimitsAvailableGetBlocking(out bool new_limits_found)
        {
            bool retval = false;
            new_limits_found = false;
            WavemonCommands.ReplyProbeLimitAvailableGet reply_prob_limits;
            List<ProbeSpecs.Limit.Id> limits;
            SerialDev.TransactionResult tr = RunOperationBlocking<WavemonCommands.ReplyProbeLimitAvailableGet>(
                                                                                                new WavemonCommands.CommandProbeLimitAvailableGet(_probe_num),
                                                                                                out reply_prob_limits,
                                                                                                null,
                                                                                                5000);
            // On a failed transaction the limits count as an empty list, so a failed query clears
            // a non-empty cache and reports that as new data.
            if (tr == SerialDev.TransactionResult.Ok)
            {
                limits = reply_prob_limits.limits;
                retval = true;
            }
            else
            {
                limits = new List<ProbeSpecs.Limit.Id>();
            }

            if (!limits.SequenceEqual(_limits))
            {
                _limits = limits;
                new_limits_found = true;
            }

            return retval;
        }

        /// <summary>
        /// Uses a gain query with a 5000 ms timeout purely as a presence check; the reply contents
        /// are ignored and only an Ok result counts.
        /// </summary>
        internal bool IsInitializedInDevice()
        {
            WavemonCommands.ReplyProbeGainGet reply_gain;

            SerialDev.TransactionResult tr = RunOperationBlocking<WavemonCommands.ReplyProbeGainGet>(
                                                                                        new WavemonCommands.CommandProbeGainGet(_probe_num),
                                                                                        out reply_gain,
                                                                                        OnCompleteDelegate:null,
                                                                                        5000);

            return tr == SerialDev.TransactionResult.Ok;
        }
    }

    /// <summary>
    /// Holds a reference voltage in millivolts together with device adjustment data; both
    /// properties stay settable after construction.
    /// </summary>
    public class WavemonCalibrationData
    {
        public float reference_voltage_mV { get; set; }
        public ProbeSpecs.DeviceCalibrationData adjustment_data { get; set; }
        public WavemonCalibrationData(float ref_mV_, ProbeSpecs.DeviceCalibrationData adjustment_data_)
        {
            this.reference_voltage_mV = ref_mV_;
            this.adjustment_data = adjustment_data_;
        }

        /// <summary>
        /// Prints the reference with six decimals in the current culture, then four spaces, then
        /// the adjustment data's own text; for example, 1.5 gives "Ref:1.500000mV    " followed by
        /// that text. adjustment_data must be non-null here.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("Ref:{0}mV    ", this.reference_voltage_mV.ToString("0.000000")));
            sb.Append(this.adjustment_data.ToString());
            return sb.ToString();
        }
    }

}

/*
 * Controls the device's FPGA through the serial command protocol. FPGA builds one FpgaRegister per
 * Address value and passes itself to the synthesizer, averaging and filter helpers, which look up
 * their registers by address. FpgaRegister sends blocking or callback-based read and write
 * commands and caches the last value with a loaded flag that a disconnect clears. FpgaDigitalSynth
 * converts frequencies to 32-bit phase words held in register pairs and writes mode and phases as
 * one batch. Each sys_info update starts a background thread that works out whether an FPGA is
 * required, programmed, passes a scratchpad round trip and which revision it reports.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using CommProtocol;
using Firmware;
using SerialDev;
using Utils;
using WavemonCommands;
using WavemonSpecs;
using static Wavemon.FpgaRegister;

namespace Wavemon
{
    /// <summary>
    /// Frequency synthesizer built on the DDS_MODE register and three MSB/LSB register pairs
    /// holding start, stop and step phase words. Values come from the registers' cached state, so
    /// the frequency and enabled properties only reflect the hardware after a read or write has
    /// loaded them.
    /// </summary>
    public class FpgaDigitalSynth
    {
        public const double F_MIN_HZ = 0.009;
        public const double F_MAX_HZ = 2e6;
        public const double F_STEP_HZ = 0.009;

        public const ushort DDS_ENABLED = 1;
        public const ushort DDS_DISABLED = 0;

        /// <summary>
        /// Used together with PHASE_FULL_SCALE (2^32) and the factor 3 in the conversions: one
        /// hertz corresponds to 3 * 2^32 / 12288000 = 1048.576 phase counts.
        /// </summary>
        private const double DDS_CLOCK_HZ = 12288000.0;
        private const double PHASE_FULL_SCALE = 4294967296.0;

        private FpgaRegister _dds_mode;

        private FpgaDualRegister _phase_start;
        private FpgaDualRegister _phase_stop;
        private FpgaDualRegister _phase_step;

        private FPGA _fpga;

        public event Action OnNewValue;

        /// <summary>
        /// Computed from the cached merged phase on every get; an unloaded pair yields whatever
        /// merged_value holds rather than an error.
        /// </summary>
        public double f_start_hz { get {GetFreqFromPhase(_phase_start.merged_value, out double freq_hz); return freq_hz ; } }
        public double f_stop_hz { get { GetFreqFromPhase(_phase_stop.merged_value, out double freq_hz); return freq_hz; } }
        public double f_step_hz { get { GetFreqFromPhase(_phase_step.merged_value, out double freq_hz); return freq_hz; } }
        public DataUtils.TriStateBool dds_enabled
        {
            get
            {
                // Unknown is returned while DDS_MODE has not been loaded, and also for any loaded
                // value other than DDS_ENABLED or DDS_DISABLED.
                DataUtils.TriStateBool enabled = DataUtils.TriStateBool.Unknown;
                if (_dds_mode.loaded)
                {
                    if (_dds_mode.value == DDS_ENABLED)
                    {
                        enabled = DataUtils.TriStateBool.True;
                    }
                    else if (_dds_mode.value == DDS_DISABLED)
                    {
                        enabled = DataUtils.TriStateBool.False;
                    }
                }
                return enabled;
            }
        }

        /// <summary>
        /// True only when the mode register and all three phase pairs hold loaded values.
        /// </summary>
        private bool registers_loaded { get { return (_dds_mode.loaded && _phase_start.loaded && _phase_stop.loaded && _phase_step.loaded); } }

        internal FpgaDigitalSynth(FPGA fpga_)
        {
            _fpga = fpga_;

            // The || chain stops at the first lookup that fails, so a missing register throws
            // before any of the pairs are built.
            if (!fpga_.GetRegisterByAddress(FpgaRegister.Address.DDS_MODE, out _dds_mode)
             || !fpga_.GetRegisterByAddress(FpgaRegister.Address.DDS_PHASE_START_LSB, out FpgaRegister _phase_start_lsb)
             || !fpga_.GetRegisterByAddress(FpgaRegister.Address.DDS_PHASE_START_MSB, out FpgaRegister _phase_start_msb)
             || !fpga_.GetRegisterByAddress(FpgaRegister.Address.DDS_PHASE_STOP_LSB, out FpgaRegister _phase_stop_lsb)
             || !fpga_.GetRegisterByAddress(FpgaRegister.Address.DDS_PHASE_STOP_MSB, out FpgaRegister _phase_stop_msb)
             || !fpga_.GetRegisterByAddress(FpgaRegister.Address.DDS_PHASE_STEP_LSB, out FpgaRegister _phase_step_lsb)
             || !fpga_.GetRegisterByAddress(FpgaRegister.Address.DDS_PHASE_STEP_MSB, out FpgaRegister _phase_step_msb))
            {
                throw new Exception("Could not find the required registers to control the synthesizer");
            }
            // FpgaDualRegister takes the MSB register first and the LSB second.
            _phase_start = new FpgaDualRegister(_phase_start_msb, _phase_start_lsb);
            _phase_step = new FpgaDualRegister(_phase_step_msb, _phase_step_lsb);
            _phase_stop = new FpgaDualRegister(_phase_stop_msb, _phase_stop_lsb);

            // Registers the forwarding handler that re-raises changes on any of the four registers
            // as this object's OnNewValue.
            SubscribeToRegisterChanges();
        }
        ~FpgaDigitalSynth() { }

        public bool Enable(double new_freq_hz)
        {
            // Enabling is the same as programming a single tone; a frequency of zero or below is
            // rejected and nothing is written.
            return SetSingleTone(new_freq_hz);
        }

        public bool Disable()
        {
            // The mode is read first so an already-disabled synthesizer does not get a redundant
            // write.
            if (!_dds_mode.loaded)
            {
                _dds_mode.ReadBlocking();
            }

            // The write also happens when the state is Unknown, for example after a failed read.
            if (dds_enabled != DataUtils.TriStateBool.False)
            {
                _dds_mode.WriteBlocking(DDS_DISABLED);
            }

            // Success is judged from the cached mode after the write, not from the write's own
            // return value.
            return (dds_enabled == DataUtils.TriStateBool.False);
        }

        /// <summary>
        /// Returns whether the read of DDS_MODE succeeded; the result is then available through
        /// dds_enabled.
        /// </summary>
        public bool LoadEnabledStatus()
        {
            return _dds_mode.ReadBlocking();
        }

        public bool SetSingleTone(double new_freq_hz)
        {
            bool success = false;

            if (GetPhaseFromFreq(new_freq_hz, out uint phase))
            {
                // A single tone is expressed as a sweep whose start and stop are the same phase
                // and whose step is zero.
                success = ConfigureDDS(true, phase, phase, 0);
            }

            return success;
        }

        private bool GetFreqFromPhase(uint phase, out double freq_hz)
        {
            // Inverse of GetPhaseFromFreq: phase 1049 gives 1049 * 12288000 / (3 * 2^32) ≈ 1.0004
            // Hz. It always returns true.
            freq_hz = phase * DDS_CLOCK_HZ / (3 * PHASE_FULL_SCALE);
            return true;
        }

        private bool GetPhaseFromFreq(double freq_hz, out uint phase)
        {
            bool success = false;
            phase = 0;
            if (freq_hz > 0)
            {
                // Rounds up, so the programmed frequency is never below the request: 1 Hz gives
                // 1048.576, which becomes phase 1049. The 32-bit phase covers frequencies up to
                // about 4.096 MHz before the cast wraps.
                phase = (uint)Math.Ceiling(3 * (freq_hz * PHASE_FULL_SCALE / DDS_CLOCK_HZ));
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Reads only registers that are not yet loaded and reports whether all four are now
        /// loaded.
        /// </summary>
        private bool ReadRegistersIfMissing()
        {
            if (!_dds_mode.loaded)
            {
                _dds_mode.ReadBlocking();
            }
            if (!_phase_start.loaded)
            {
                _phase_start.ReadBlocking();
            }
            if (!_phase_stop.loaded)
            {
                _phase_stop.ReadBlocking();
            }

            if (!_phase_step.loaded)
            {
                _phase_step.ReadBlocking();
            }

            return registers_loaded;
        }

        private void _phase_OnNewValue()
        {
            OnNewValue.SafeInvoke();
        }

        /// <summary>
        /// Change notifications are detached during the four writes so that listeners see a single
        /// OnNewValue at the end instead of one per register.
        /// </summary>
        private bool ConfigureDDS(bool enabled, uint phase_start, uint phase_end, uint phase_step)
        {
            UnsubscribeFromRegisterChanges();
            bool success = true;
            // The &= operator does not short-circuit, so all four writes are attempted even after
            // one fails; the mode is written before the phase words.
            success &= _dds_mode.WriteBlocking(enabled ? DDS_ENABLED : DDS_DISABLED);
            success &= _phase_start.WriteBlocking(phase_start);
            success &= _phase_stop.WriteBlocking(phase_end);
            success &= _phase_step.WriteBlocking(phase_step);

            SubscribeToRegisterChanges();
            // Raised even when a write failed, so listeners re-read the cached values after every
            // configuration attempt.
            OnNewValue.SafeInvoke();

            return success;
        }

        /// <summary>
        /// Must be balanced with UnsubscribeFromRegisterChanges; subscribing twice would make each
        /// register change raise OnNewValue twice.
        /// </summary>
        private void SubscribeToRegisterChanges()
        {
            _phase_start.OnNewValue += _phase_OnNewValue;
            _phase_step.OnNewValue += _phase_OnNewValue;
            _phase_stop.OnNewValue += _phase_OnNewValue;
            _dds_mode.OnNewValue += _phase_OnNewValue;
        }

        private void UnsubscribeFromRegisterChanges()
        {
            _phase_start.OnNewValue -= _phase_OnNewValue;
            _phase_step.OnNewValue -= _phase_OnNewValue;
            _phase_stop.OnNewValue -= _phase_OnNewValue;
            _dds_mode.OnNewValue -= _phase_OnNewValue;
        }
    }

    /// <summary>
    /// Logical component for the FPGA of a Wavemon device. It owns the register list and the helper
    /// objects built on it, and publishes the required, programmed, scratchpad and version status
    /// derived in a background thread.
    /// </summary>
    public class FPGA : SerialDev.DeviceLogicalComponent
    {
        public const int SAMPLING_RATE_HZ = 1024000;

        private WavemonDevice _wavemon;

        /// <summary>
        /// Tri-state fields stay at their default until the first status thread finishes and are
        /// replaced only when something changes.
        /// </summary>
        private DataUtils.TriStateBool _required;
        private DataUtils.TriStateBool _programmed;
        private DataUtils.TriStateBool _scratch_ok;
        private VersionNumber _version = new VersionNumber();

        private List<FpgaRegister> _registers;

        private FpgaDigitalSynth _digital_synth;
        private FpgaAveraging _averaging;
        private FpgaFilters _filters;
        private FpgaUpdater _updater;

        public DataUtils.TriStateBool required { get { return _required; } }
        public DataUtils.TriStateBool programmed { get { return _programmed; } }
        public DataUtils.TriStateBool scratch_ok { get { return _scratch_ok; } }
        public VersionNumber version { get { return _version; } }

        public List<FpgaRegister> registers { get { return _registers; } }
        public FpgaDigitalSynth digital_synth { get { return _digital_synth; } }
        public FpgaAveraging averaging { get { return _averaging; } }
        public FpgaFilters filters { get { return _filters; } }

        public SerialDeviceDisk.SerialDeviceFirmwareUpdater updater { get { return _updater; } }

        internal FPGA(WavemonDevice device) : base(device)
        {
            _wavemon = device;
            // Every system information update triggers a new status refresh thread.
            _wavemon.sys_info.OnDataUpdated += sys_info_OnDataUpdated;

            // The registers must exist before the helpers are built, because each helper looks up
            // its registers by address and the synthesizer throws if one is missing.
            CreateRegisters();

            _digital_synth = new FpgaDigitalSynth(this);
            _averaging = new FpgaAveraging(this);
            _filters = new FpgaFilters(this);
            _updater = new FpgaUpdater(device);

            UpdateVersionData();
        }
        ~FPGA() { }

        /// <summary>
        /// Writes a random value in 1..0xFFFE (the upper bound of Random.Next is exclusive) to
        /// SCRATCHPAD, reads it back and passes only if the write, the read and the comparison all
        /// succeed.
        /// </summary>
        public bool ScratchpadTestPasses()
        {
            bool success = false;
            ushort value;
            Random r = new Random();
            if (GetRegisterByAddress(FpgaRegister.Address.SCRATCHPAD, out FpgaRegister scratchpad))
            {
                value = (ushort)r.Next(1, 0xFFFF);
                if (scratchpad.WriteBlocking(value))
                {
                    if (scratchpad.ReadBlocking())
                    {
                        if (scratchpad.value == value)
                        {
                            success = true;
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Starts a non-blocking read for every register; values arrive later through each
        /// register's completion callback.
        /// </summary>
        public void UpdateAllRegisters()
        {
            for (int i = 0; i < _registers.Count; i++)
            {
                _registers[i].Read();
            }
        }

        /// <summary>
        /// Linear search that returns the first register with the given address; register is null
        /// when none matches.
        /// </summary>
        public bool GetRegisterByAddress(FpgaRegister.Address address, out FpgaRegister register)
        {
            bool found = false;
            register = null;
            for (int i = 0; !found && (i < _registers.Count); i++)
            {
                if (_registers[i].address == address)
                {
                    register = _registers[i];
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// The name is matched against the Address enum names without regard to case, then resolved
        /// through the register list.
        /// </summary>
        public bool GetRegisterByName(string name, out FpgaRegister register)
        {
            FpgaRegister.Address address;
            bool found = false;
            register = null;
            if (FpgaRegister.getByName(name, out address))
            {
                found = GetRegisterByAddress(address, out register);
            }
            return found;
        }

        /// <summary>
        /// Both init controls are set to 1 and then both cleared to 0, so the FIR and IIR init
        /// signals are raised together before either is released. All four writes are attempted
        /// even if one fails.
        /// </summary>
        public bool DataReset()
        {
            bool success = false;

            if (GetRegisterByAddress(FpgaRegister.Address.FIR_INIT_CTRL, out FpgaRegister fpga_fir_init) &&
                GetRegisterByAddress(FpgaRegister.Address.IIR_INIT_CTRL, out FpgaRegister fpga_iir_init)) {
                success = true;
                success &= fpga_fir_init.WriteBlocking(1);
                success &= fpga_iir_init.WriteBlocking(1);
                success &= fpga_fir_init.WriteBlocking(0);
                success &= fpga_iir_init.WriteBlocking(0);
            }

            return success;
        }

        private void CreateRegisters()
        {
            _registers = new List<FpgaRegister>();
            // One register per enum member, in enum order, so the list index equals the numeric
            // address.
            foreach (FpgaRegister.Address a in Enum.GetValues(typeof(FpgaRegister.Address)))
            {
                _registers.Add(new FpgaRegister(_wavemon, a));
            }
        }

        private void UpdateVersionData()
        {
            // Each call starts a separate thread, so several refreshes can run at once; the lock
            // in UpdateDataThread makes them take turns with the device.
            Thread t = new Thread(UpdateDataThread);
            t.Start();
        }

        private void UpdateDataThread()
        {
            DataUtils.TriStateBool required = DataUtils.TriStateBool.Unknown;
            DataUtils.TriStateBool programmed = DataUtils.TriStateBool.Unknown;
            DataUtils.TriStateBool scratchpad_ok = DataUtils.TriStateBool.Unknown;
            VersionNumber version = new VersionNumber();

            lock (this)
            {
                // Without a connection or valid system information nothing can be decided, so
                // every status is Unknown.
                if (_wavemon.comms.is_connected == false || _wavemon.sys_info.data_is_valid == false)
                {
                    required = DataUtils.TriStateBool.Unknown;
                    programmed = DataUtils.TriStateBool.Unknown;
                    scratchpad_ok = DataUtils.TriStateBool.Unknown;
                    version = new VersionNumber();
                }
                else if (string.Compare(_wavemon.sys_info.product_name, WavemonProductSpecsLF.PRODUCT_NAME) != 0)
                {
                    required = DataUtils.TriStateBool.False;
                    programmed = DataUtils.TriStateBool.False;
                    scratchpad_ok = DataUtils.TriStateBool.False;
                    version = new VersionNumber();
                }
                else
                {
                    required = DataUtils.TriStateBool.True;

                    // A failed or timed-out flag query leaves the programmed state Unknown instead
                    // of guessing.
                    if (false == _wavemon.sys_info.GetSysFlagBlocking(WavemonSystem.Flag.FPGA_OK, out bool flag_value, 4000))
                    {
                        programmed = DataUtils.TriStateBool.Unknown;
                    }
                    else
                    {
                        if (flag_value)
                        {
                            programmed = DataUtils.TriStateBool.True;
                        }
                        else
                        {
                            programmed = DataUtils.TriStateBool.False;
                        }
                    }

                    if (ScratchpadTestPasses())
                    {
                        scratchpad_ok = DataUtils.TriStateBool.True;
                    }
                    else
                    {
                        scratchpad_ok = DataUtils.TriStateBool.False;
                    }

                    // The revision is read only after a passing scratchpad test, since register
                    // access is then known to work.
                    if (scratchpad_ok == DataUtils.TriStateBool.True && GetRegisterByAddress(Address.REVISION, out FpgaRegister revision_reg) &&
                        revision_reg.ReadBlocking())
                    {
                        // The high byte is the first version field and the low byte the second: a
                        // register value of 0x0203 gives 2 and 3.
                        version = new VersionNumber((uint)(revision_reg.value >> 8) & 0xFF, (uint)revision_reg.value & 0xFF);
                    }
                    else
                    {
                        version = new VersionNumber();
                    }
                }
            }

            // Fields are replaced and the event raised only when at least one status differs, so
            // repeated refreshes with the same result stay silent.
            if (required != _required || programmed != _programmed || scratchpad_ok != _scratch_ok ||
                version != _version)
            {
                _required = required;
                _programmed = programmed;
                _scratch_ok = scratchpad_ok;
                _version = version;
                RaiseDataUpdatedEvent();
            }
        }

        private void sys_info_OnDataUpdated(object obj)
        {
            UpdateVersionData();
        }
    }

#pragma warning disable 1591
    public class FpgaRegister : SerialDev.DeviceLogicalComponent
    {
        
        /// <summary>
        /// Members are numbered from 0 in declaration order and that number is sent as the register
        /// address, so inserting or reordering members changes the address of every later register.
        /// </summary>
        public enum Address : int
        {
            ID = 0,
            REVISION,
            SCRATCHPAD,

            ADC_READ_PEAK_X,
            ADC_READ_PEAK_Y,
            ADC_READ_PEAK_Z,

            FIR_INIT_CTRL,
            IIR_INIT_CTRL,

            SOSCoefficientAxis,

            SOS1_B0_MSB_COEF, SOS1_B0_LSB_COEF,
            SOS1_B1_MSB_COEF, SOS1_B1_LSB_COEF,
            SOS1_B2_MSB_COEF, SOS1_B2_LSB_COEF,
            SOS1_A1_MSB_COEF, SOS1_A1_LSB_COEF,
            SOS1_A2_MSB_COEF, SOS1_A2_LSB_COEF,

            SOS2_B0_MSB_COEF, SOS2_B0_LSB_COEF,
            SOS2_B1_MSB_COEF, SOS2_B1_LSB_COEF,
            SOS2_B2_MSB_COEF, SOS2_B2_LSB_COEF,
            SOS2_A1_MSB_COEF, SOS2_A1_LSB_COEF,
            SOS2_A2_MSB_COEF, SOS2_A2_LSB_COEF,

            SOS3_B0_MSB_COEF, SOS3_B0_LSB_COEF,
            SOS3_B1_MSB_COEF, SOS3_B1_LSB_COEF,
            SOS3_B2_MSB_COEF, SOS3_B2_LSB_COEF,
            SOS3_A1_MSB_COEF, SOS3_A1_LSB_COEF,
            SOS3_A2_MSB_COEF, SOS3_A2_LSB_COEF,

            GAIN_X, GAIN_Y, GAIN_Z,

            MEAN_VAL_MSB, MEAN_VAL_LSB,
            MEAN_READ_X_MSB, MEAN_READ_X_LSB,
            MEAN_READ_Y_MSB, MEAN_READ_Y_LSB,
            MEAN_READ_Z_MSB, MEAN_READ_Z_LSB,
            MEAN_STATUS,

            PK_DET_X_MSB, PK_DET_X_LSB,
            PK_DET_Y_MSB, PK_DET_Y_LSB,
            PK_DET_Z_MSB, PK_DET_Z_LSB,
            PK_STATUS,

            DDS_MODE,
            DDS_PHASE_START_MSB,
            DDS_PHASE_START_LSB,
            DDS_PHASE_STOP_MSB,
            DDS_PHASE_STOP_LSB,
            DDS_PHASE_STEP_MSB,
            DDS_PHASE_STEP_LSB
        }

        /// <summary>
        /// Raised from SetValue whenever a read or write reply for this register is stored.
        /// </summary>
        public event Action OnNewValue;

        public Address address { get; protected set; }
        public ushort value { get; protected set; }
        
        /// <summary>
        /// False until a value has been stored and again after a disconnect.
        /// </summary>
        public bool loaded { get; protected set; }
        public DateTime updated { get; protected set; }

        internal FpgaRegister(WavemonDevice device, Address address_) : base(device)
        {
            this.address = address_;
            CleanValue();
            // Subscribed so that a dropped connection marks the cached value as no longer loaded.
            _device.comms.OnDisconnected += comms_OnDisconnected;
        }

        internal FpgaRegister(WavemonDevice device, Address address_, ushort value_) : base(device)
        {
            this.address = address_;
            _device.comms.OnDisconnected += comms_OnDisconnected;
            // A register created with a value counts as loaded straight away and raises its
            // events.
            SetValue(value_);
        }

        ~FpgaRegister() { }

        public static bool getName(Address address, out string name_out)
        {
            // Converts the enum member to its declared name; it always returns true.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Address));
            name_out = converter.ConvertToString(address);
            return true;
        }

        public static bool getByName(string name, out Address address_out)
        {
            string read_name;
            bool found = false;
            // ADC_READ_PEAK_X is only a placeholder result; callers must check the return value.
            address_out = Address.ADC_READ_PEAK_X;
            foreach(Address a in Enum.GetValues(typeof(Address))) 
            {
                if (getName(a, out read_name))
                {
                    // The final true makes the comparison ignore case, so "dds_mode" finds
                    // DDS_MODE.
                    if (string.Compare(read_name, name, true) == 0)
                    {
                        address_out = a;
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }

        
        public void Read()
        {
            // Fire-and-forget: the reply is handled in OnReadComplete, and a failed or mismatched
            // reply leaves the cached value unchanged.
            RunOperationNonBlocking(new CommandFpgaRead((uint)this.address), OnReadComplete, 10000);
        }

        public void Write(ushort value)
        {
            RunOperationNonBlocking(new CommandFpgaWrite((uint)this.address, value), OnWriteComplete, 10000);
        }

        public bool ReadBlocking()
        {
            bool success = false;
            ReplyFpgaRead reply;
            if (RunOperationBlocking(new CommandFpgaRead((uint)this.address), out reply) == TransactionResult.Ok)
            {
                // The value is stored here before SetValue checks the reply's address; loaded,
                // updated and the events follow only when the address matches.
                this.value = (ushort)(reply.value);
                SetValue(reply);
                success = true;
            }
            
            return success;
        }

        public bool WriteBlocking(ushort value)
        {
            bool success = false;
            ReplyFpgaWrite reply;
            if (RunOperationBlocking(new CommandFpgaWrite((uint)this.address, value), out reply) == TransactionResult.Ok)
            {
                // Success requires the reply to echo both this register's address and the written
                // value.
                if (reply.address == (uint)this.address && reply.value == value)
                {
                    success = true;
                    SetValue(reply);
                }
            }
            return success;
        }

        /// <summary>
        /// Single place where a value becomes loaded; it timestamps it and raises both DataUpdated
        /// and OnNewValue.
        /// </summary>
        protected void SetValue(ushort new_value)
        {
            value = new_value;
            updated = DateTime.Now;
            loaded = true;
            RaiseDataUpdatedEvent();
            this.OnNewValue.SafeInvoke();
        }

        internal void SetValue(ReplyFpgaRead reply)
        {
            // Replies for other addresses are ignored so that one register's cache is never
            // overwritten with another register's value.
            if (reply.address == (uint)address)
            {
                SetValue((ushort)reply.value);
            }
        }
        internal void SetValue(ReplyFpgaWrite reply)
        {
            if (reply.address == (uint)address)
            {
                SetValue((ushort)reply.value);
            }
        }

        private void OnReadComplete(object sender, DeviceTransactionEventArgs args)
        {
            if (args.is_success)
            {
                if (args.answer.GetTypedReply(out ReplyFpgaRead reply))
                {
                    this.SetValue(reply);
                }
            }
        }

        private void OnWriteComplete(object sender, DeviceTransactionEventArgs args)
        {
            if (args.is_success)
            {
                if (args.answer.GetTypedReply(out ReplyFpgaWrite reply))
                {
                    SetValue(reply);
                }
            }
        }

        private void comms_OnDisconnected()
        {
            CleanValue();
        }

        /// <summary>
        /// Resets without raising any event, so listeners learn of the change only through their
        /// own disconnect handling.
        /// </summary>
        private void CleanValue()
        {
            this.value = 0;
            loaded = false;
            updated = DateTime.Now;
        }

    }
#pragma warning restore 1591
}

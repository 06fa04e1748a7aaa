/*
 * Holds one calibration sample: the base ProbeSample's field, voltages and noise, plus supply rail
 * voltages, raw probe and ADC voltages, an adjusted voltage set, the gain in use, a system tick
 * and a list of temperatures. Every property setter stores its value and then calls
 * RaiseDataUpdatedEvent, so each assignment notifies once. SetTimestamp and AddTemperature change
 * state without that call. Until they are set, voltages are zero in mV and the gain holds level
 * −1, level count 1 and mode Invalid.
 */
using System;
using System.Collections.Generic;

using Physics;

namespace ProbeSpecs {
    public class ProbeCalibData : ProbeSample
    {
        private Voltage _power_plus = new Voltage(0, Voltage.Unit.mV);
        private Voltage _power_minus = new Voltage(0, Voltage.Unit.mV);
        private ProbeVoltages _voltages_probe = new ProbeVoltages(0, 0, 0, Voltage.Unit.mV);
        private ProbeVoltages _voltages_adc = new ProbeVoltages(0, 0, 0, Voltage.Unit.mV);
        private ProbeVoltages _voltages_with_offset_correction = new ProbeVoltages(0, 0, 0, Voltage.Unit.mV);
        private ProbeGain _gain = new ProbeGain(-1, 1, Probes.GainMode.Invalid);
        private List<Temperature> _temperatures = new List<Temperature>();

        private Int64 _sys_tick;

        public Voltage power_plus { get { return _power_plus; } set { _power_plus = value; RaiseDataUpdatedEvent(); } }
        public Voltage power_minus { get { return _power_minus; } set { _power_minus = value; RaiseDataUpdatedEvent(); } }
        /// <summary>
        /// The property name differs from its backing field: voltages_probe_x_gain reads and writes
        /// _voltages_with_offset_correction.
        /// </summary>
        public ProbeVoltages voltages_probe_x_gain { get { return _voltages_with_offset_correction; } set { _voltages_with_offset_correction = value; RaiseDataUpdatedEvent(); } }
        public ProbeVoltages voltages_adc { get { return _voltages_adc; } set { _voltages_adc = value; RaiseDataUpdatedEvent(); } }
        public ProbeVoltages voltages_probe { get { return _voltages_probe; } set { _voltages_probe = value; RaiseDataUpdatedEvent(); } }
        public ProbeGain gain_info { get { return _gain; } set { _gain = value; RaiseDataUpdatedEvent(); } }
        public Int64 sys_tick { get { return _sys_tick; } }
        /// <summary>
        /// Returns the live list, so items added through this property also skip the update event.
        /// </summary>
        public List<Temperature> temperatures { get { return _temperatures; } }

        public ProbeCalibData(FieldValue field_, ProbeVoltages voltages_, ProbeVoltages noise_):
            base(field_, voltages_, noise_) { }

        public ProbeCalibData(FieldValue field_, ProbeVoltages voltages_):
            base(field_, voltages_){}
        
        public ProbeCalibData(FieldValue field_):
            base(field_) { }

        public ProbeCalibData():
            base() { }

        /// <summary>
        /// Copies only the base field, field voltages and noise, so the calibration members start
        /// at their defaults even when sample is itself a ProbeCalibData.
        /// </summary>
        public ProbeCalibData(ProbeSample sample):
            base(sample.field, sample.voltages_field, sample.noise) {}

        public void SetTimestamp(Int64 sys_tick_) { _sys_tick = sys_tick_; }

        public void AddTemperature(Temperature temperature) { _temperatures.Add(temperature); }
    }
}

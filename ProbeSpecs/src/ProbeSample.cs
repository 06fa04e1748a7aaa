/*
 * Holds one probe reading. Its setters raise OnDataUpdated after storing the new value, but the
 * constructors set the fields directly and raise nothing.
 */
using System;
using Physics;

namespace ProbeSpecs
{
    /// <summary>
    /// One probe reading: the field and, where known, the axis voltages of the signal and of
    /// the noise. Any part may be null.
    /// </summary>
    public class ProbeSample
    {
        private FieldValue _field;
        private ProbeVoltages _voltages_field;
        private ProbeVoltages _noise;

        public event Action OnDataUpdated;

        /// <summary>
        /// Each setter stores the value before it notifies, so handlers read the new value.
        /// Assigning an equal value still raises the event.
        /// </summary>
        public FieldValue field { get { return _field; } set { _field = value; RaiseDataUpdatedEvent(); } }
        public ProbeVoltages voltages_field { get { return _voltages_field; } set { _voltages_field = value; RaiseDataUpdatedEvent(); } }
        public ProbeVoltages noise { get { return _noise; } set { _noise = value; RaiseDataUpdatedEvent(); } }

        public ProbeSample() { }

        public ProbeSample(FieldValue field_)
        {
            _field = field_;
        }

        public ProbeSample(FieldValue field_, ProbeVoltages voltages_) : this(field_)
        {
            _voltages_field = voltages_;
        }

        public ProbeSample(FieldValue field_, ProbeVoltages signal_, ProbeVoltages noise_) : this(field_, signal_)
        {
            _noise = noise_;
        }

        protected void RaiseDataUpdatedEvent()
        {
            // The local copy keeps a handler removed between the null check and the call from
            // causing a null invocation.
            Action handler = OnDataUpdated;
            if (handler != null)
                handler();
        }
    }
}

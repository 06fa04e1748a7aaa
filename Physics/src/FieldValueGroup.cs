/*
 * Holds FieldValue samples such that no two share the same combination of detector, field and
 * filtering. The two-sample constructor and Add both check this through
 * SampleWithSameSettingsFound. The constructor throws on a clash, while Add returns false and
 * leaves the group unchanged. GetIfUnique then looks a sample up by detector alone.
 */
using System;
using System.Collections.Generic;
using EmData = Physics.EmData;

namespace Physics
{
    public class FieldValueGroup
    {
        /// <summary>
        /// Keeps samples in insertion order; nothing in this class removes them.
        /// </summary>
        private List<FieldValue> _samples;

        public FieldValueGroup()
        {
            this._samples = new List<FieldValue>();
        }
        public FieldValueGroup(FieldValue sample) : this()
        {
            this._samples.Add(sample);
        }
        public FieldValueGroup(FieldValue sample_a, FieldValue sample_b) : this(sample_a)
        {
            // sample_a is already in the list through the chained constructor, so a clash with it
            // throws before sample_b is stored.
            if (this.SampleWithSameSettingsFound(sample_b))
                throw new System.ArgumentException("Tried to add two field values with the same configuration");
            this._samples.Add(sample_b);
        }

        /// <summary>
        /// Scanning stops at the second match, and the call succeeds only when exactly one sample
        /// has this detector. Two samples with the same detector but different field or filtering
        /// therefore give false and null.
        /// </summary>
        public bool GetIfUnique(EmData.DetectorType amplitude_type, out FieldValue result)
        {
            bool success = false;
            result = null;

            int count = 0;
            for (int i=0; count < 2 && i<this._samples.Count; i++)
            {
                if (this._samples[i].detector == amplitude_type)
                {
                    result = this._samples[i];
                    count++;
                }
            }

            if (count == 1)
            {
                success = true;
            }
            else
            {
                result = null;
            }

            return success;
        }

        public bool Add(FieldValue sample)
        {
            bool success = false;

            if (!this.SampleWithSameSettingsFound(sample))
            {
                this._samples.Add(sample);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// A sample clashes only when all three settings are equal; a difference in any one of them
        /// allows it.
        /// </summary>
        private bool SampleWithSameSettingsFound(FieldValue new_sample)
        {
            bool sample_with_same_settings_found = false;

            for (int i = 0; !sample_with_same_settings_found && i < this._samples.Count; i++)
                sample_with_same_settings_found = this._samples[i].detector == new_sample.detector &&
                                                  this._samples[i].field == new_sample.field &&
                                                  this._samples[i].filtering == new_sample.filtering;

            return sample_with_same_settings_found;
        }
    }
}

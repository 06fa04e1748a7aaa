using System;
using System.Collections.Generic;
using Physics;

namespace ProbeSpecs
{
    /// <summary>
    /// The samples a probe gave in one reading (one per detector), with the probe's time stamp.
    /// </summary>
    public class ProbeSampleSet
    {
        private List<ProbeSample> _data = new List<ProbeSample>();

        public List<ProbeSample> data { get { return _data; } }
        public Int64 timestamp_ms { get; private set; }

        public void Add(ProbeSample sample)
        {
            _data.Add(sample);
        }

        public void SetTimestamp(Int64 timestamp_ms_)
        {
            timestamp_ms = timestamp_ms_;
        }

        /// <summary>
        /// True only when exactly one sample has that detector; result is null otherwise.
        /// </summary>
        public bool GetIfUnique(EmData.DetectorType detector, out ProbeSample result)
        {
            result = null;
            int count = 0;
            for (int i = 0; count < 2 && i < _data.Count; i++)
            {
                if (_data[i] != null && _data[i].field != null && _data[i].field.detector == detector)
                {
                    result = _data[i];
                    count++;
                }
            }
            if (count != 1)
                result = null;
            return count == 1;
        }
    }
}

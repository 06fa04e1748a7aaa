using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ProbeSpecs
{
    /// <summary>
    /// Adjustment factors stored in a probe, as text: invariant numbers each followed by ';'
    /// (no spaces, so the list goes on the wire as one token).
    /// </summary>
    public class ProbeAdjustment
    {
        private List<float> _elements;

        public List<float> elements { get { return _elements; } }

        public ProbeAdjustment(List<float> elements_)
        {
            _elements = elements_ ?? new List<float>();
        }

        /// <summary>
        /// Fails (adjustment null) on null text or on any piece that is not a number.
        /// </summary>
        public static bool Parse(string str, out ProbeAdjustment adjustment)
        {
            adjustment = null;
            if (str == null)
                return false;

            List<float> values = new List<float>();
            foreach (string piece in str.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                float value;
                if (!float.TryParse(piece.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    return false;
                values.Add(value);
            }
            adjustment = new ProbeAdjustment(values);
            return true;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (float f in _elements)
            {
                sb.Append(f.ToString("R", CultureInfo.InvariantCulture));
                sb.Append(';');
            }
            return sb.ToString();
        }

        public override bool Equals(object obj)
        {
            ProbeAdjustment other = obj as ProbeAdjustment;
            return other != null && _elements.SequenceEqual(other._elements);
        }

        public override int GetHashCode()
        {
            int hash = _elements.Count;
            foreach (float f in _elements)
                hash = hash * 31 + f.GetHashCode();
            return hash;
        }
    }
}

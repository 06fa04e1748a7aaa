/*
 * Holds a probe's correction factors as value objects. Equality goes down from the set (id,
 * version and the factor list in order) to each (frequency, factor) pair.
 */
using System.Collections.Generic;
using System.Linq;

namespace ProbeSpecs
{
    /// <summary>
    /// A correction factor at one frequency.
    /// </summary>
    public class ProbeCorrectionFactorAtFrequency
    {
        public double frequency_hz { get; private set; }
        public double factor { get; private set; }

        public ProbeCorrectionFactorAtFrequency(double frequency_hz_, double factor_)
        {
            frequency_hz = frequency_hz_;
            factor = factor_;
        }

        public override bool Equals(object obj)
        {
            ProbeCorrectionFactorAtFrequency other = obj as ProbeCorrectionFactorAtFrequency;
            // Doubles are compared exactly, so factors that differ by any rounding are unequal.
            return other != null && other.frequency_hz == frequency_hz && other.factor == factor;
        }

        public override int GetHashCode()
        {
            // Built from the same two values Equals compares, so equal pairs hash alike.
            return frequency_hz.GetHashCode() * 31 + factor.GetHashCode();
        }
    }

    /// <summary>
    /// Frequency correction factors stored in a probe. Negative id or version (-1, -1 with an
    /// empty list) means "no correction data".
    /// </summary>
    public class ProbeCorrectionFactors
    {
        private List<ProbeCorrectionFactorAtFrequency> _factors;

        public int id { get; private set; }
        public int version { get; private set; }
        public List<ProbeCorrectionFactorAtFrequency> factors { get { return _factors; } }
        /// <summary>
        /// A set with both id and version zero is valid; only a negative value marks the data as
        /// absent.
        /// </summary>
        public bool is_valid { get { return id >= 0 && version >= 0; } }

        public ProbeCorrectionFactors(int id_, int version_, List<ProbeCorrectionFactorAtFrequency> factors_)
        {
            id = id_;
            version = version_;
            _factors = factors_ ?? new List<ProbeCorrectionFactorAtFrequency>();
        }

        public static bool operator ==(ProbeCorrectionFactors c1, ProbeCorrectionFactors c2)
        {
            // Reference checks avoid recursing into this operator when comparing with null.
            if (object.ReferenceEquals(c1, null) && object.ReferenceEquals(c2, null)) return true;
            else if (object.ReferenceEquals(c1, null) || object.ReferenceEquals(c2, null)) return false;

            // SequenceEqual uses each pair's Equals, so order matters: the same factors listed in
            // another order make the sets unequal.
            return c1.id == c2.id && c1.version == c2.version && c1._factors.SequenceEqual(c2._factors);
        }

        public static bool operator !=(ProbeCorrectionFactors c1, ProbeCorrectionFactors c2)
        {
            return !(c1 == c2);
        }

        public override bool Equals(object obj)
        {
            // A null or a different type turns into a null right-hand side, which gives false.
            return this == (obj as ProbeCorrectionFactors);
        }

        public override int GetHashCode()
        {
            // Uses only the list count, not its contents, so sets that == calls equal always hash
            // alike.
            return (id * 31 + version) * 31 + _factors.Count;
        }
    }
}

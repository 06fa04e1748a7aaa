using System.Collections.Generic;
using Utils;

namespace ProbeSpecs
{
    /// <summary>
    /// What a probe type covers: High = the high-frequency (broadband E) probes, Low = the
    /// low-frequency magnetic probe that goes with them.
    /// </summary>
    public class ProbeFeatures
    {
        public enum Features
        {
            High,
            Low
        }

        private static readonly Dictionary<Features, Probes.ProbeType[]> TYPES_BY_FEATURE = new Dictionary<Features, Probes.ProbeType[]>()
        {
            { Features.High, new Probes.ProbeType[] { Probes.ProbeType.ELECTRIC_8, Probes.ProbeType.ELECTRIC_60 } },
            { Features.Low, new Probes.ProbeType[] { Probes.ProbeType.MAGNETIC_8 } },
        };

        private Probes.ProbeType _p_type;

        public ProbeFeatures(Probes.ProbeType p_type_)
        {
            _p_type = p_type_;
        }

        /// <summary>
        /// Unknown while the probe type is not defined.
        /// </summary>
        public DataUtils.TriStateBool HasFeature(Features feature)
        {
            if (_p_type == Probes.ProbeType.NOT_DEFINED)
                return DataUtils.TriStateBool.Unknown;
            return System.Array.IndexOf(TYPES_BY_FEATURE[feature], _p_type) >= 0 ? DataUtils.TriStateBool.True : DataUtils.TriStateBool.False;
        }
    }
}

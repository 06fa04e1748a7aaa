/*
 * Describes a probe by type, version and class. It resolves by reflection the class holding that
 * version's specs and builds the probe's feature set from its type. Equality and hashing rest on
 * type, version and class only.
 */
using System;

namespace ProbeSpecs
{
    /// <summary>
    /// What a probe is: its type (the "WPnn" of its serial), version and class. specs_type is
    /// the class "WPnn_vV" of this assembly that holds that probe version's specs, or null.
    /// </summary>
    public class ProbeDefinition
    {
        private Probes.ProbeType _p_type;
        private ProbeVersion _p_version;
        private ProbeClass _p_class;
        private Type _specs_type;
        private ProbeFeatures _features;

        public Probes.ProbeType p_type { get { return _p_type; } }
        public uint p_type_uint { get { return (uint)_p_type; } }
        public ProbeVersion p_version { get { return _p_version; } }
        public ProbeClass p_class { get { return _p_class; } }
        public Type specs_type { get { return _specs_type; } }
        public ProbeFeatures features { get { return _features; } }

        public ProbeDefinition(Probes.ProbeType p_type_, uint version_, uint class_)
        {
            _p_type = p_type_;
            _p_version = new ProbeVersion(version_);
            _p_class = new ProbeClass(class_);
            // For type 5 and version 2 the name is "<namespace>.WP05_v2". Assembly.GetType returns
            // null when no such class exists in this assembly.
            _specs_type = typeof(ProbeDefinition).Assembly.GetType(
                string.Format("{0}.WP{1:00}_v{2}", typeof(ProbeDefinition).Namespace, (int)p_type_, version_));
            _features = new ProbeFeatures(p_type_);
        }

        public static bool operator ==(ProbeDefinition d1, ProbeDefinition d2)
        {
            if (object.ReferenceEquals(d1, null) && object.ReferenceEquals(d2, null)) return true;
            else if (object.ReferenceEquals(d1, null) || object.ReferenceEquals(d2, null)) return false;

            // specs_type and features are not compared, because the constructor derives them from
            // type and version.
            return d1.p_type == d2.p_type && d1.p_version == d2.p_version && d1.p_class == d2.p_class;
        }

        public static bool operator !=(ProbeDefinition d1, ProbeDefinition d2)
        {
            return !(d1 == d2);
        }

        public override bool Equals(object obj)
        {
            return this == (obj as ProbeDefinition);
        }

        public override int GetHashCode()
        {
            // Uses the same three members as ==, so equal definitions hash alike.
            return ((int)p_type * 37 + p_version.GetHashCode()) * 37 + p_class.GetHashCode();
        }

        public override string ToString()
        {
            // A type of 5, version 2 and class 1 prints "WP05 v2 class 1".
            return string.Format("WP{0:00} v{1} class {2}", (int)p_type, p_version.value_uint, p_class.value_uint);
        }
    }
}

using System;
using System.Collections.Generic;

namespace Report.Spec.Key
{
    // A report key - a general definition for "what is the report about".
    // Defined as a base type and not an enumeration for better extensibility and
    // because of problems of sharing the same resource (key enumeration) from a .dll
    // with outern facilities (DB overlay?)
    public class ReportKey
    {
        public Enum Key { get; }

        /// <summary>
        /// Key may be null. ToString and GetHashCode are then unsafe to rely on.
        /// </summary>
        public ReportKey(Enum key)
        {
            Key = key;
        }

        /// <summary>
        /// The copy constructor is used through reflection in DefaultReport.Make, so it must stay
        /// public.
        /// </summary>
        public ReportKey(ReportKey other)
        {
            Key = other.Key;
        }

        public override bool Equals(object obj)
        {
            var key = obj as ReportKey;

            return key != null &&
                   EqualityComparer<Enum>.Default.Equals(Key, key.Key);
        }

        public override int GetHashCode()
        {
            // Equal keys give equal hashes because only Key takes part in both Equals and
            // GetHashCode.
            return 990326508 + EqualityComparer<Enum>.Default.GetHashCode(Key);
        }

        public override string ToString()
        {
            return Key.ToString();
        }

        // Implicit casting from an Enum to a ReportKey
        public static implicit operator ReportKey(Enum e)
        {
            return new ReportKey(e);
        }
    }
}

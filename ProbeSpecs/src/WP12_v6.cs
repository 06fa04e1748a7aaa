/*
 * Adds no members to WP12, and its constructor just calls the base.
 */
using System.Collections.Concurrent;

namespace ProbeSpecs
{
    public class WP12_v6 : WP12
    {
        public WP12_v6()
            : base()
        {}
    }
}

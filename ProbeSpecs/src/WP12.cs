namespace ProbeSpecs
{
    /// <summary>
    /// Base of the specs classes of probe type 12 (WP12_v6 ... WP12_v11, one per probe
    /// version), which ProbeDefinition.specs_type finds by name.
    /// </summary>
    public class WP12
    {
        public WP12() { }
    }
}

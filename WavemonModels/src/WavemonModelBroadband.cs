/*
 * Adds the two product-level bases. Broadband models pass the Broadband product to WavemonModel.
 * LF models pass LF and start with a DC magnetic probe followed by a 400 kHz magnetic probe, whose
 * class value comes from the subclass.
 */
namespace WavemonModels
{
    using WavemonSpecs;

    public abstract class WavemonModelBroadband : WavemonModel
    {
        public WavemonModelBroadband(WavemonModel.Id id, string description) : base(WavemonProductSpecs.Product.Broadband, id, description)
        { }
    }

    public abstract class WavemonModelLF : WavemonModel
    {
        public WavemonModelLF(WavemonModel.Id id, uint sensor_400k_class, string description) : base(WavemonProductSpecs.Product.LF, id, description)
        {
            probes.Add(new WavemonProbeConf(new ProbeSpecs.ProbeDefinition(ProbeSpecs.Probes.ProbeType.MAGNETIC_DC, 0, 0)));
            probes.Add(new WavemonProbeConf(new ProbeSpecs.ProbeDefinition(ProbeSpecs.Probes.ProbeType.MAGNETIC_400kHz, 0, sensor_400k_class)));
        }
    }
}

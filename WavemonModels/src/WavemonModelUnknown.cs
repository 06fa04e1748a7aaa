/*
 * Fallback model returned by GetFromDeviceInfo when no class matches, with Id Invalid, no probes
 * and no limits.
 */
namespace WavemonModels
{
    using WavemonSpecs;

    public class WavemonModelUnknown : WavemonModel
    {
        public WavemonModelUnknown(WavemonProductSpecs.Product product) : base(product, WavemonModel.Id.Invalid, "Unknown model")
        { }
    }
}

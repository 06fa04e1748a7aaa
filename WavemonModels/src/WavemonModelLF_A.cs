/*
 * LF model A builds on the hardware 1.1.1 base, which sets the 400 kHz probe class to 0. It offers
 * EU 2013/35 and ICNIRP-based limits plus LF_Thorax, LF_Limbs and LF_Head.
 */
namespace WavemonModels
{
    using ProbeSpecs;

    public class WavemonModelLF_A : WavemonModelLF_Hw_1_1_1
    {
        private const string DESCRIPTION = "WaveMon LF - H: DC, AC up to 400 kHz - Europe limits";
        public WavemonModelLF_A() : base(WavemonModel.Id.A, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.EU_2013_35_OCCUPATIONAL_CONTEXT_2a);
            availableLimits.Add(Limit.Id.EU_2013_35_ICNIRP_GENERAL_PUBLIC);
            availableLimits.Add(Limit.Id.EU_2013_35_ICNIRP_OCCUPATTIONAL);
            availableLimits.Add(Limit.Id.LF_Thorax);
            availableLimits.Add(Limit.Id.LF_Limbs);
            availableLimits.Add(Limit.Id.LF_Head);
        }
    }
}

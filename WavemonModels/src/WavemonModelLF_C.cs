/*
 * LF model C is built on the hardware 1.1.2 base, which differs from 1.1.1 only in passing 400 kHz
 * probe class 1 instead of 0. Model C lists the SPR_341 limits plus the same LF_Thorax, LF_Limbs
 * and LF_Head limits as A and B.
 */
namespace WavemonModels
{
    using ProbeSpecs;

    public class WavemonModelLF_C : WavemonModelLF_Hw_1_1_2
    {
        private const string DESCRIPTION = "WaveMon LF - H: DC, AC up to 400 kHz - IEEE limits";
        public WavemonModelLF_C() : base(WavemonModel.Id.C, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.SPR_341);
            availableLimits.Add(Limit.Id.SPR_341_standard);
            availableLimits.Add(Limit.Id.LF_Thorax);
            availableLimits.Add(Limit.Id.LF_Limbs);
            availableLimits.Add(Limit.Id.LF_Head);
        }
    }

    public class WavemonModelLF_Hw_1_1_2 : WavemonModelLF
    {
        private const uint SENSOR_400KHZ_HW_1_1_2_CLASS = 1;
        public WavemonModelLF_Hw_1_1_2(WavemonModel.Id id, string description) : base(id, SENSOR_400KHZ_HW_1_1_2_CLASS, description)
        { }
    }
}

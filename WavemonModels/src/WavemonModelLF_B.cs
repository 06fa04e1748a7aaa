/*
 * LF model B and the hardware 1.1.1 base it shares with model A. WavemonModelLF_Hw_1_1_1 fixes the
 * 400 kHz probe class at 0 and passes it to WavemonModelLF. Model B then lists ICNIRP 2010 and
 * 1998 limits plus LF_Thorax, LF_Limbs and LF_Head.
 */
namespace WavemonModels
{
    using ProbeSpecs;

    public class WavemonModelLF_B : WavemonModelLF_Hw_1_1_1
    {
        private const string DESCRIPTION = "WaveMon LF - H: DC, AC up to 400 kHz - ICNIRP limits";
        public WavemonModelLF_B() : base(WavemonModel.Id.B, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.ICNIRP_2010_GENERAL_PUBLIC);
            availableLimits.Add(Limit.Id.ICNIRP_2010_OCCUPATIONAL);
            availableLimits.Add(Limit.Id.ICNIRP_1998_OCCUPATIONAL);
            availableLimits.Add(Limit.Id.ICNIRP_1998_GENERAL_PUBLIC);
            availableLimits.Add(Limit.Id.LF_Thorax);
            availableLimits.Add(Limit.Id.LF_Limbs);
            availableLimits.Add(Limit.Id.LF_Head);
        }
    }

    public class WavemonModelLF_Hw_1_1_1 : WavemonModelLF
    {
        /// <summary>
        /// Becomes the class value of the 400 kHz magnetic probe definition; the DC probe always
        /// uses 0.
        /// </summary>
        private const uint SENSOR_400KHZ_HW_1_1_1_CLASS = 0;
        public WavemonModelLF_Hw_1_1_1(WavemonModel.Id id, string description) : base(id, SENSOR_400KHZ_HW_1_1_1_CLASS, description)
        { }
    }
}

/*
 * Defines the 8 GHz broadband models A to D. WavemonModel.Get picks them with no frequency suffix,
 * because IsBroadband8GHzSerial makes every 40 and 60 GHz check false for these letters. All four
 * share WavemonModelBroadband_8G's electric and magnetic probes at sensor version 0, and differ
 * only in letter, shape class, description and limits.
 */
namespace WavemonModels
{
    using ProbeSpecs;

    /// <summary>
    /// Model C uses the SC6 2015 shape class and offers both the occupational and the general
    /// public SC6 limits.
    /// </summary>
    public class WavemonModelBroadband_C : WavemonModelBroadband_8G
    {
        private const string DESCRIPTION = "WaveMon 10 MHz - 8 GHz SC6 2015";

        public WavemonModelBroadband_C() : base(WavemonModel.Id.C, Probes.BroadbandShapeClass.SC6Health2015, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.SC6_OCCUPATIONAL);
            availableLimits.Add(Limit.Id.SC6_GENERAL_PUBLIC);
        }
    }

    public class WavemonModelBroadband_D : WavemonModelBroadband_8G
    {
        private const string DESCRIPTION = "WaveMon 300 kHz - 8 GHz EU";

        public WavemonModelBroadband_D() : base(WavemonModel.Id.D, Probes.BroadbandShapeClass.EU_2013_35, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.EU_2013_35_GENERAL_PUBLIC_CONTEXT_1);
            availableLimits.Add(Limit.Id.EU_2013_35_OCCUPATIONAL_CONTEXT_2a);
        }
    }

    public class WavemonModelBroadband_B : WavemonModelBroadband_8G
    {
        private const string DESCRIPTION = "WaveMon 3 MHz - 8 GHz FCC";

        public WavemonModelBroadband_B() : base(WavemonModel.Id.B, Probes.BroadbandShapeClass.FCC, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.FCC_GENERAL_PUBLIC);
            availableLimits.Add(Limit.Id.FCC_OCCUPATIONAL);
        }
    }

    public class WavemonModelBroadband_A : WavemonModelBroadband_8G
    {
        private const string DESCRIPTION = "WaveMon 300 kHz - 8 GHz ICNIRP 1998";

        public WavemonModelBroadband_A() : base(WavemonModel.Id.A, Probes.BroadbandShapeClass.ICNIRP_1998, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.ICNIRP_1998_GENERAL_PUBLIC);
            availableLimits.Add(Limit.Id.ICNIRP_1998_OCCUPATIONAL);
        }
    }

    /// <summary>
    /// Base for models A to D. The sensor version is fixed at 0, and the shape class passed in is
    /// cast to uint for both probes.
    /// </summary>
    public abstract class WavemonModelBroadband_8G : WavemonModelBroadband
    {
        private const uint SENSOR_VERSION = 0;

        public WavemonModelBroadband_8G(WavemonModel.Id id, Probes.BroadbandShapeClass sensor_class, string description) : base(id, description)
        {
            // The electric probe is added first, of type ELECTRIC_8 on channels 4, 0, 5; the
            // magnetic probe follows on channels 1, 2, 3.
            probes.Add(new WavemonProbeConf(
                new ProbeDefinition(Probes.ProbeType.ELECTRIC_8, SENSOR_VERSION, (uint)sensor_class)
                , new WavemonAdcConf(4, 0, 5)
            ));
            probes.Add(new WavemonProbeConf(
                new ProbeDefinition(Probes.ProbeType.MAGNETIC_8, SENSOR_VERSION, (uint)sensor_class)
                , new WavemonAdcConf(1, 2, 3)
            ));
        }
    }
}

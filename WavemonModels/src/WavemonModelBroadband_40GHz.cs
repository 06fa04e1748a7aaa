/*
 * Defines the 40 GHz broadband models E through I. Each gets one electric probe from
 * WavemonModelBroadband_40G and adds its own limits. WavemonSerial.Is40GHzSerial reads each
 * LAST_UNIT as the highest serial of that letter that still counts as 40 GHz, and WavemonModel.Get
 * then picks these classes by their _40GHz name suffix.
 */
namespace WavemonModels
{
    using ProbeSpecs;

    public class WavemonModelBroadband_I_40GHz : WavemonModelBroadband_40G
    {
        public const string LAST_UNIT = "19WMI00003";
        private const string DESCRIPTION = "WaveMon 1 MHz - 40 GHz NATO";

        public WavemonModelBroadband_I_40GHz() : base(WavemonModel.Id.I, Probes.BroadbandShapeClass.NATO, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.NATO_PUBLIC);
        }
    }

    public abstract class WavemonModelBroadband_40G : WavemonModelBroadband
    {
        /// <summary>
        /// Fixed at 0 and passed as the version of the electric probe definition.
        /// </summary>
        private const uint SENSOR_VERSION = 0;

        public WavemonModelBroadband_40G(WavemonModel.Id id, Probes.BroadbandShapeClass sensor_class, string description) : base(id, description)
        {
            // The probe type is ELECTRIC_60 with version 0, the shape class cast to uint, and
            // channels x=4, y=0, z=5.
            probes.Add(new WavemonProbeConf(
                new ProbeDefinition(Probes.ProbeType.ELECTRIC_60, SENSOR_VERSION, (uint)sensor_class)
                , new WavemonAdcConf(4, 0, 5)
            ));
        }
    }

    public class WavemonModelBroadband_E_40GHz : WavemonModelBroadband_40G
    {
        /// <summary>
        /// Parses as year 2019, device 42; for example "19WME00010" compares as 42 &gt;= 10 and
        /// counts as 40 GHz.
        /// </summary>
        public const string LAST_UNIT = "19WME00042";
        private const string DESCRIPTION = "WaveMon 1 MHz - 40 GHz ICNIRP 1998";
        private const uint SENSOR_CLASS = 0;
        
        public WavemonModelBroadband_E_40GHz() : base(WavemonModel.Id.E, Probes.BroadbandShapeClass.ICNIRP_1998, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.ICNIRP_1998_GENERAL_PUBLIC);
            availableLimits.Add(Limit.Id.ICNIRP_1998_OCCUPATIONAL);
        }
    }

    public class WavemonModelBroadband_F_40GHz : WavemonModelBroadband_40G
    {
        public const string LAST_UNIT = "19WMF00043";
        private const string DESCRIPTION = "WaveMon 1 MHz - 40 GHz FCC";

        public WavemonModelBroadband_F_40GHz() : base(WavemonModel.Id.F, Probes.BroadbandShapeClass.FCC, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.FCC_GENERAL_PUBLIC);
            availableLimits.Add(Limit.Id.FCC_OCCUPATIONAL);
        }
    }

    public class WavemonModelBroadband_G_40GHz : WavemonModelBroadband_40G
    {
        public const string LAST_UNIT = "19WMG00006";
        private const string DESCRIPTION = "WaveMon 10 MHz - 40 GHz SC6 2015 Occupational";

        public WavemonModelBroadband_G_40GHz() : base(WavemonModel.Id.G, Probes.BroadbandShapeClass.SC6Health2015, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.SC6_OCCUPATIONAL);
        }
    }

    public class WavemonModelBroadband_H_40GHz : WavemonModelBroadband_40G
    {
        public const string LAST_UNIT = "19WMH00014";
        private const string DESCRIPTION = "WaveMon 1 MHz - 40 GHz EU";

        public WavemonModelBroadband_H_40GHz() : base(WavemonModel.Id.H, Probes.BroadbandShapeClass.EU_2013_35, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.EU_2013_35_GENERAL_PUBLIC_CONTEXT_1);
            availableLimits.Add(Limit.Id.EU_2013_35_OCCUPATIONAL_CONTEXT_2a);
        }
    }
}

using ProbeSpecs;
using ProbeSpecs.Probes;

namespace WavemonModels
{
    // ------------------------------------------------------------------
    //
    // Specific Wavemon Broadband models - 40 GHz and 60 GHz
    //

    /// <summary>
    /// This class describes the model specs of a <code>WavemonWBB</code> unit.
    /// </summary>
    public class WavemonModelBroadband_40GHz_J : WavemonModelBroadband_40G
    {
        /// <summary>
        /// Serial-style string kept as a public constant so it can be read without creating an
        /// instance.
        /// </summary>
        public const string LAST_UNIT = "19WMJ00001";

        private const string DESCRIPTION = "WaveMon 40 GHz ICNIRP 1998 Public";
        /// <summary>
        /// Highest class in the family. The J variants offer only the public ICNIRP limit.
        /// </summary>
        private const uint SENSOR_CLASS = 5;
        public WavemonModelBroadband_40GHz_J() :
            base(WavemonModel.Id.J, SENSOR_CLASS, DESCRIPTION)
        {
            this.availableLimits.Add(Limit.Id.ICNIRP1998_FULLBODY_PUBLIC);
        }
    }

    /// <summary>
    /// This class describes the model specs of a <code>WavemonWBB</code> unit.
    /// </summary>
    public class WavemonModelBroadband_40GHz_I : WavemonModelBroadband_40G
    {
        public const string LAST_UNIT = "19WMI00003";

        private const string DESCRIPTION = "WaveMon 1 MHz - 40 GHz NATO";
        private const uint SENSOR_CLASS = 4;
        public WavemonModelBroadband_40GHz_I():
            base(WavemonModel.Id.I, SENSOR_CLASS, DESCRIPTION)
        {
            this.availableLimits.Add(Limit.Id.NATO_STANAG_4679);
        }
    }

    /// <summary>
    /// This class describes the model specs of a <code>WavemonWBB</code> unit.
    /// </summary>
    public class WavemonModelBroadband_40GHz_H : WavemonModelBroadband_40G
    {
        public const string LAST_UNIT = "19WMH00014";

        private const string DESCRIPTION = "WaveMon 1 MHz - 40 GHz EU";
        private const uint SENSOR_CLASS = 3;
        public WavemonModelBroadband_40GHz_H() :
            base(WavemonModel.Id.H, SENSOR_CLASS, DESCRIPTION)
        {
            // The H variants pair a head-and-arm worker limit with the EU worker limit, in this
            // order in both families.
            this.availableLimits.Add(Limit.Id.ICNIRP1998_HEADARM_WORKERS);
            this.availableLimits.Add(Limit.Id.EU_DRAFT_2012_WORKERS);
        }
    }

    /// <summary>
    /// This class describes the model specs of a <code>WavemonWBB</code> unit.
    /// </summary>
    public class WavemonModelBroadband_40GHz_G : WavemonModelBroadband_40G
    {
        public const string LAST_UNIT = "19WMG00006";

        private const string DESCRIPTION = "WaveMon 10 MHz - 40 GHz SC6 2015 Occupational";
        private const uint SENSOR_CLASS = 2;
        public WavemonModelBroadband_40GHz_G() :
            base(WavemonModel.Id.G, SENSOR_CLASS, DESCRIPTION)
        {
            // This single occupational limit is the only one available on this model.
            this.availableLimits.Add(Limit.Id.SC6_LIMIT_EXPOSURE_OCCUPATIONAL);

        }
    }

    /// <summary>
    /// This class describes the model specs of a <code>WavemonWBB</code> unit.
    /// </summary>
    public class WavemonModelBroadband_40GHz_F : WavemonModelBroadband_40G
    {
        public const string LAST_UNIT = "19WMF00043";

        private const string DESCRIPTION = "WaveMon 1 MHz - 40 GHz FCC";
        private const uint SENSOR_CLASS = 1;
        public WavemonModelBroadband_40GHz_F() :
            base(WavemonModel.Id.F, SENSOR_CLASS, DESCRIPTION)
        {
            // Two limits on one model: keep this list in step with the 60 GHz F variant.
            this.availableLimits.Add(Limit.Id.FCC_47_1091_CONTROLLED);
            this.availableLimits.Add(Limit.Id.FCC_47_1091_UNCONTROLLED);
        }
    }

    /// <summary>
    /// This class describes the model specs of a <code>WavemonWBB</code> unit.
    /// </summary>
    public class WavemonModelBroadband_40GHz_E : WavemonModelBroadband_40G
    {
        public const string LAST_UNIT = "19WME00042";

        private const string DESCRIPTION = "WaveMon 1 MHz - 40 GHz ICNIRP 1998";
        /// <summary>
        /// Same class number as the 60 GHz E variant. The probe type comes from the 40 GHz base
        /// class.
        /// </summary>
        private const uint SENSOR_CLASS = 0;
        public WavemonModelBroadband_40GHz_E() :
            base(WavemonModel.Id.E, SENSOR_CLASS, DESCRIPTION)
        {
            // Limits are added in the order they should be offered. The list is a List-like
            // collection, so adding the same id twice would list it twice.
            this.availableLimits.Add(Limit.Id.ICNIRP1998_FULLBODY_GENERAL);
            this.availableLimits.Add(Limit.Id.ICNIRP1998_FULLBODY_PUBLIC);
        }
    }


    // Base class for 60 GHz Broadband models
    public abstract class WavemonModelBroadband_60G: WavemonModelBroadband
    {
        /// <summary>
        /// Base for the 60 GHz variants. Each subclass supplies its model id, sensor class and
        /// description, and then adds its own limits.
        /// </summary>
        public WavemonModelBroadband_60G(WavemonModel.Id id,
                                         uint sensor_class,
                                         string description) :
            base(id, description) 
        {
            // Every 60 GHz variant gets exactly one broadband probe, built here before the derived
            // constructor body runs, so the probe list is filled before any limit is added. The
            // sensor class passed by the variant goes into the probe definition, which makes it
            // the only probe setting that differs between the 60 GHz letters. The converter
            // settings are the same for every 60 GHz variant.
            this.probes.Add(new WavemonProbeConf(new ProbeDefinition(ProbeType.FE5821_Broadband,0, sensor_class),
                                                 new WavemonAdcConf(4, 0, 5)));
        }

    }

    /// <summary>
    /// This class describes the model specs of a <code>WavemonWBB</code> unit.
    /// </summary>
    public class WavemonModelBroadband_60GHz_J : WavemonModelBroadband_60G
    {
        /// <summary>
        /// The 60 GHz variants declare no LAST_UNIT, unlike their 40 GHz counterparts.
        /// </summary>
        private const string DESCRIPTION = "WaveMon 60 GHz ICNIRP 1998 Public";
        private const uint SENSOR_CLASS = 5;
        public WavemonModelBroadband_60GHz_J() :
            base(WavemonModel.Id.J, SENSOR_CLASS, DESCRIPTION)
        {
            this.availableLimits.Add(Limit.Id.ICNIRP1998_FULLBODY_PUBLIC);
        }
    }

    /// <summary>
    /// This class describes the model specs of a <code>WavemonWBB</code> unit.
    /// </summary>
    public class WavemonModelBroadband_60GHz_I : WavemonModelBroadband_60G
    {
        private const string DESCRIPTION = "WaveMon 60 GHz NATO";
        private const uint SENSOR_CLASS = 4;
        public WavemonModelBroadband_60GHz_I() :
            base(WavemonModel.Id.I, SENSOR_CLASS, DESCRIPTION)
        {
            this.availableLimits.Add(Limit.Id.NATO_STANAG_4679);
        }
    }

    /// <summary>
    /// This class describes the model specs of a <code>WavemonWBB</code> unit.
    /// </summary>
    public class WavemonModelBroadband_60GHz_H : WavemonModelBroadband_60G
    {
        private const string DESCRIPTION = "WaveMon 60 GHz 2013/35/EU";
        private const uint SENSOR_CLASS = 3;
        public WavemonModelBroadband_60GHz_H() :
            base(WavemonModel.Id.H, SENSOR_CLASS, DESCRIPTION)
        {
            // These two limits match the 40 GHz H variant, although the description text differs.
            this.availableLimits.Add(Limit.Id.ICNIRP1998_HEADARM_WORKERS);
            this.availableLimits.Add(Limit.Id.EU_DRAFT_2012_WORKERS);
        }
    }

    /// <summary>
    /// This class describes the model specs of a <code>WavemonWBB</code> unit.
    /// </summary>
    public class WavemonModelBroadband_60GHz_G : WavemonModelBroadband_60G
    {
        private const string DESCRIPTION = "WaveMon 60 GHz SC6 2015 Occupational";
        private const uint SENSOR_CLASS = 2;
        public WavemonModelBroadband_60GHz_G() :
            base(WavemonModel.Id.G, SENSOR_CLASS, DESCRIPTION)
        {
            this.availableLimits.Add(Limit.Id.SC6_LIMIT_EXPOSURE_OCCUPATIONAL);
        }
    }

    /// <summary>
    /// This class describes the model specs of a <code>WavemonWBB</code> unit.
    /// </summary>
    public class WavemonModelBroadband_60GHz_F : WavemonModelBroadband_60G
    {
        private const string DESCRIPTION = "WaveMon 60 GHz FCC";
        private const uint SENSOR_CLASS = 1;
        public WavemonModelBroadband_60GHz_F() :
            base(WavemonModel.Id.F, SENSOR_CLASS, DESCRIPTION)
        {
            // The controlled and uncontrolled FCC limits are both offered on one unit.
            this.availableLimits.Add(Limit.Id.FCC_47_1091_CONTROLLED);
            this.availableLimits.Add(Limit.Id.FCC_47_1091_UNCONTROLLED);
        }
    }

    /// <summary>
    /// This class describes the model specs of a <code>WavemonWBB</code> unit.
    /// </summary>
    public class WavemonModelBroadband_60GHz_E : WavemonModelBroadband_60G
    {
        private const string DESCRIPTION = "WaveMon 60 GHz ICNIRP 1998";
        /// <summary>
        /// Sensor classes run 0 to 5 for letters E to J, in both the 40 GHz and the 60 GHz
        /// families. A new letter should keep that pairing, so that the same letter means the same
        /// class at either frequency range.
        /// </summary>
        private const uint SENSOR_CLASS = 0;
        public WavemonModelBroadband_60GHz_E() :
            base(WavemonModel.Id.E, SENSOR_CLASS, DESCRIPTION)
        {
            // Both ICNIRP 1998 full-body limits are offered, so this variant lists two limits
            // where the J variant lists only the public one.
            this.availableLimits.Add(Limit.Id.ICNIRP1998_FULLBODY_GENERAL);
            this.availableLimits.Add(Limit.Id.ICNIRP1998_FULLBODY_PUBLIC);
        }
    }
}

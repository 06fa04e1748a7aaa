/*
 * Defines the 60 GHz broadband models in three sensor versions. The v2 models carry an electric
 * and a magnetic probe, while v0 and v1 carry only the electric probe. v0 and v1 classes take
 * their letter, shape class and limits from a per-letter abstract base, while v2 classes set these
 * directly; each passes its version number down into the ProbeDefinitions. The _v0, _v1 and _v2
 * suffixes must match the names WavemonModel.Get builds from WavemonSerial's version checks, or
 * reflection finds nothing and WavemonModelUnknown is returned.
 */
namespace WavemonModels
{
    using ProbeSpecs;
    using WavemonSpecs;

    public class WavemonModelBroadband_I_60GHz_v2 : WavemonModelBroadband_60G_electric_magnetic
    {
        private const string DESCRIPTION = "WaveMon 60 GHz NATO - E & H";
        private const uint SENSOR_VERSION = 2;
        /// <summary>
        /// Version 2 ends up in both the electric and the magnetic probe definition.
        /// </summary>
        public WavemonModelBroadband_I_60GHz_v2() : base(WavemonModel.Id.I, SENSOR_VERSION, Probes.BroadbandShapeClass.NATO, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.NATO_PUBLIC);
        }
    }

    public class WavemonModelBroadband_H_60GHz_v2 : WavemonModelBroadband_60G_electric_magnetic
    {
        private const string DESCRIPTION = "WaveMon 2013/35/EU - E & H";
        private const uint SENSOR_VERSION = 2;
        public WavemonModelBroadband_H_60GHz_v2() : base(WavemonModel.Id.H, SENSOR_VERSION, Probes.BroadbandShapeClass.EU_2013_35, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.EU_2013_35_GENERAL_PUBLIC_CONTEXT_1);
            availableLimits.Add(Limit.Id.EU_2013_35_OCCUPATIONAL_CONTEXT_2a);
        }
    }

    public class WavemonModelBroadband_G_60GHz_v2 : WavemonModelBroadband_60G_electric_magnetic
    {
        private const string DESCRIPTION = "WaveMon 60 GHz SC6 2015 - E & H";
        private const uint SENSOR_VERSION = 2;
        public WavemonModelBroadband_G_60GHz_v2() : base(WavemonModel.Id.G, SENSOR_VERSION, Probes.BroadbandShapeClass.SC6Health2015, DESCRIPTION)
        {
            // Unlike the 40 GHz model G, this also offers the general public SC6 limit.
            availableLimits.Add(Limit.Id.SC6_OCCUPATIONAL);
            availableLimits.Add(Limit.Id.SC6_GENERAL_PUBLIC);
        }
    }

    public class WavemonModelBroadband_F_60GHz_v2 : WavemonModelBroadband_60G_electric_magnetic
    {
        private const string DESCRIPTION = "WaveMon 60 GHz FCC- E & H";
        private const uint SENSOR_VERSION = 2;
        public WavemonModelBroadband_F_60GHz_v2() : base(WavemonModel.Id.F, SENSOR_VERSION, Probes.BroadbandShapeClass.FCC, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.FCC_GENERAL_PUBLIC);
            availableLimits.Add(Limit.Id.FCC_OCCUPATIONAL);
        }
    }

    public class WavemonModelBroadband_E_60GHz_v2 : WavemonModelBroadband_60G_electric_magnetic
    {
        private const string DESCRIPTION = "WaveMon 60GHz ICNIRP 1998 - E & H";
        private const uint SENSOR_VERSION = 2;
        public WavemonModelBroadband_E_60GHz_v2() : base(WavemonModel.Id.E, SENSOR_VERSION, Probes.BroadbandShapeClass.ICNIRP_1998, DESCRIPTION)
        {
            availableLimits.Add(Limit.Id.ICNIRP_1998_GENERAL_PUBLIC);
            availableLimits.Add(Limit.Id.ICNIRP_1998_OCCUPATIONAL);
        }
    }

    /// <summary>
    /// Common base for the v2 models: both probes share the same version and shape class, with the
    /// electric probe added first and the magnetic probe second.
    /// </summary>
    public abstract class WavemonModelBroadband_60G_electric_magnetic : WavemonModelBroadband
    {
        public WavemonModelBroadband_60G_electric_magnetic(WavemonModel.Id id, uint sensor_version, Probes.BroadbandShapeClass sensor_class, string description) : base(id, description)
        {
            // The electric probe uses channels x=5, y=0, z=4, which swaps x and z compared with
            // the electric-only and 8 GHz layouts (4, 0, 5).
            probes.Add(new WavemonProbeConf(
                new ProbeDefinition(Probes.ProbeType.ELECTRIC_60, sensor_version, (uint)sensor_class)
                , new WavemonAdcConf(5, 0, 4)
            ));
            // The magnetic probe is of type MAGNETIC_8 and uses channels 1, 2, 3, the same as in
            // the 8 GHz models.
            probes.Add(new WavemonProbeConf(
                new ProbeDefinition(Probes.ProbeType.MAGNETIC_8, sensor_version, (uint)sensor_class)
                , new WavemonAdcConf(1, 2, 3)
            ));
        }
    }

    /// <summary>
    /// The v1 classes differ from v0 only in version number and description text. They are chosen
    /// for serials after 2020 #999 and up to 2020 #4999 of their letter.
    /// </summary>
    public class WavemonModelBroadband_E_60GHz_v1 : WavemonModelBroadband_E_60GHz_electric_only
    {
        private const string DESCRIPTION = "WaveMon 60GHz ICNIRP 1998";
        private const uint SENSOR_VERSION = 1;
        public WavemonModelBroadband_E_60GHz_v1() : base(SENSOR_VERSION, DESCRIPTION)
        { }
    }

    public class WavemonModelBroadband_F_60GHz_v1 : WavemonModelBroadband_F_60GHz_electric_only
    {
        private const string DESCRIPTION = "WaveMon 100kHz-60 GHz FCC";
        private const uint SENSOR_VERSION = 1;
        public WavemonModelBroadband_F_60GHz_v1() : base(SENSOR_VERSION, DESCRIPTION)
        { }
    }

    public class WavemonModelBroadband_G_60GHz_v1 : WavemonModelBroadband_G_60GHz_electric_only
    {
        private const string DESCRIPTION = "WaveMon 5MHz-60 GHz SC6 2015";
        private const uint SENSOR_VERSION = 1;
        public WavemonModelBroadband_G_60GHz_v1() : base(SENSOR_VERSION, DESCRIPTION)
        { }
    }

    public class WavemonModelBroadband_H_60GHz_v1 : WavemonModelBroadband_H_60GHz_electric_only
    {
        private const string DESCRIPTION = "WaveMon 60 GHz 2013/35/EU";
        private const uint SENSOR_VERSION = 1;
        public WavemonModelBroadband_H_60GHz_v1() : base(SENSOR_VERSION, DESCRIPTION)
        { }
    }

    public class WavemonModelBroadband_I_60GHz_v1 : WavemonModelBroadband_I_60GHz_electric_only
    {
        private const string DESCRIPTION = "WaveMon 100kHz-60 GHz NATO";
        private const uint SENSOR_VERSION = 1;
        public WavemonModelBroadband_I_60GHz_v1() : base(SENSOR_VERSION, DESCRIPTION)
        { }
    }

    /// <summary>
    /// The v0 classes are chosen for serials not matched as 40 GHz and dated before 2020, or in
    /// 2020 with a device number up to 999.
    /// </summary>
    public class WavemonModelBroadband_E_60GHz_v0 : WavemonModelBroadband_E_60GHz_electric_only
    {
        private const string DESCRIPTION = "WaveMon 60GHz ICNIRP 1998";
        private const uint SENSOR_VERSION = 0;
        public WavemonModelBroadband_E_60GHz_v0() : base(SENSOR_VERSION, DESCRIPTION)
        { }
    }

    public class WavemonModelBroadband_F_60GHz_v0 : WavemonModelBroadband_F_60GHz_electric_only
    {
        private const string DESCRIPTION = "WaveMon 1MHz-60 GHz FCC";
        private const uint SENSOR_VERSION = 0;
        public WavemonModelBroadband_F_60GHz_v0() : base(SENSOR_VERSION, DESCRIPTION)
        { }
    }

    public class WavemonModelBroadband_G_60GHz_v0 : WavemonModelBroadband_G_60GHz_electric_only
    {
        private const string DESCRIPTION = "WaveMon 5MHz-60 GHz SC6 2015";
        private const uint SENSOR_VERSION = 0;
        public WavemonModelBroadband_G_60GHz_v0() : base(SENSOR_VERSION, DESCRIPTION)
        { }
    }

    public class WavemonModelBroadband_H_60GHz_v0 : WavemonModelBroadband_H_60GHz_electric_only
    {
        private const string DESCRIPTION = "WaveMon 60 GHz 2013/35/EU";
        private const uint SENSOR_VERSION = 0;
        public WavemonModelBroadband_H_60GHz_v0() : base(SENSOR_VERSION, DESCRIPTION)
        { }
    }

    public class WavemonModelBroadband_I_60GHz_v0 : WavemonModelBroadband_I_60GHz_electric_only
    {
        private const string DESCRIPTION = "WaveMon 1MHz-60 GHz NATO";
        private const uint SENSOR_VERSION = 0;
        public WavemonModelBroadband_I_60GHz_v0() : base(SENSOR_VERSION, DESCRIPTION)
        { }
    }

    /// <summary>
    /// The single electric probe here uses channels 4, 0, 5 and the version handed in by the v0 or
    /// v1 class.
    /// </summary>
    public abstract class WavemonModelBroadband_60G_electric_only : WavemonModelBroadband
    {
        public WavemonModelBroadband_60G_electric_only(WavemonModel.Id id, uint sensor_version, Probes.BroadbandShapeClass sensor_class, string description) : base(id, description)
        {
            probes.Add(new WavemonProbeConf(
                new ProbeDefinition(Probes.ProbeType.ELECTRIC_60, sensor_version, (uint)sensor_class)
                , new WavemonAdcConf(4, 0, 5)
            ));
        }
    }

    /// <summary>
    /// These per-letter bases fix the model letter, shape class and limits, so the v0 and v1
    /// classes of a letter differ only in version and description.
    /// </summary>
    public abstract class WavemonModelBroadband_E_60GHz_electric_only : WavemonModelBroadband_60G_electric_only
    {
        public WavemonModelBroadband_E_60GHz_electric_only(uint version, string description) : base(WavemonModel.Id.E, version, Probes.BroadbandShapeClass.ICNIRP_1998, description)
        {
            availableLimits.Add(Limit.Id.ICNIRP_1998_GENERAL_PUBLIC);
            availableLimits.Add(Limit.Id.ICNIRP_1998_OCCUPATIONAL);
        }
    }

    public abstract class WavemonModelBroadband_F_60GHz_electric_only : WavemonModelBroadband_60G_electric_only
    {
        public WavemonModelBroadband_F_60GHz_electric_only(uint version, string description) : base(WavemonModel.Id.F, version, Probes.BroadbandShapeClass.FCC, description)
        {
            availableLimits.Add(Limit.Id.FCC_GENERAL_PUBLIC);
            availableLimits.Add(Limit.Id.FCC_OCCUPATIONAL);
        }
    }

    public abstract class WavemonModelBroadband_G_60GHz_electric_only : WavemonModelBroadband_60G_electric_only
    {
        /// <summary>
        /// Model G gets both SC6 limits here, as in its v2 counterpart.
        /// </summary>
        public WavemonModelBroadband_G_60GHz_electric_only(uint version, string description) : base(WavemonModel.Id.G, version, Probes.BroadbandShapeClass.SC6Health2015, description)
        {
            availableLimits.Add(Limit.Id.SC6_OCCUPATIONAL);
            availableLimits.Add(Limit.Id.SC6_GENERAL_PUBLIC);
        }
    }

    public abstract class WavemonModelBroadband_H_60GHz_electric_only : WavemonModelBroadband_60G_electric_only
    {
        public WavemonModelBroadband_H_60GHz_electric_only(uint version, string description) : base(WavemonModel.Id.H, version, Probes.BroadbandShapeClass.EU_2013_35, description)
        {
            availableLimits.Add(Limit.Id.EU_2013_35_GENERAL_PUBLIC_CONTEXT_1);
            availableLimits.Add(Limit.Id.EU_2013_35_OCCUPATIONAL_CONTEXT_2a);
        }
    }

    public abstract class WavemonModelBroadband_I_60GHz_electric_only : WavemonModelBroadband_60G_electric_only
    {
        public WavemonModelBroadband_I_60GHz_electric_only(uint version, string description) : base(WavemonModel.Id.I, version, Probes.BroadbandShapeClass.NATO, description)
        {
            availableLimits.Add(Limit.Id.NATO_PUBLIC);
        }
    }
}

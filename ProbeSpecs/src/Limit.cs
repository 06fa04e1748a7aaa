using System;

namespace ProbeSpecs
{
    /// <summary>
    /// Exposure limit ids. The number goes to and comes from the device (PROBE_LIMIT_*); the
    /// name is the one a log's "*LIMIT;" line carries.
    /// </summary>
    public class Limit
    {
        public enum Id
        {
            NOT_SET = 0,
            ICNIRP_1998_GENERAL_PUBLIC,
            ICNIRP_1998_OCCUPATIONAL,
            ICNIRP_2010_GENERAL_PUBLIC,
            ICNIRP_2010_OCCUPATIONAL,
            ICNIRP1998_FULLBODY_PUBLIC,
            ICNIRP1998_FULLBODY_GENERAL,
            ICNIRP1998_HEADARM_WORKERS,
            EU_2013_35_GENERAL_PUBLIC_CONTEXT_1,
            EU_2013_35_OCCUPATIONAL_CONTEXT_2a,
            EU_2013_35_ICNIRP_GENERAL_PUBLIC,
            EU_2013_35_ICNIRP_OCCUPATTIONAL,
            EU_DRAFT_2012_WORKERS,
            FCC_GENERAL_PUBLIC,
            FCC_OCCUPATIONAL,
            FCC_47_1091_CONTROLLED,
            FCC_47_1091_UNCONTROLLED,
            SC6_GENERAL_PUBLIC,
            SC6_OCCUPATIONAL,
            SC6_LIMIT_EXPOSURE_OCCUPATIONAL,
            NATO_PUBLIC,
            NATO_STANAG_4679,
            CHINA_2014_PUBLIC,
            PSA,
            PSA_Keyless_entry,
            TRMS_10V,
            LF_Thorax,
            LF_Limbs,
            LF_Head,
            SPR_341,
            SPR_341_standard,
            Aim,
            AimPremium,
            AimPremium10,
            AimPremiumJunior
        }

        /// <summary>
        /// Display name: the id with spaces for underscores.
        /// </summary>
        public static string getName(Id id)
        {
            return id.ToString().Replace('_', ' ');
        }

        /// <summary>
        /// The id whose display name or id name matches, ignoring case; NOT_SET if none does.
        /// </summary>
        public static Id getByName(string name)
        {
            Id result = Id.NOT_SET;
            if (name != null)
            {
                foreach (Id id in Enum.GetValues(typeof(Id)))
                {
                    if (string.Compare(getName(id), name.Trim(), true) == 0 || string.Compare(id.ToString(), name.Trim(), true) == 0)
                    {
                        result = id;
                        break;
                    }
                }
            }
            return result;
        }
    }
}

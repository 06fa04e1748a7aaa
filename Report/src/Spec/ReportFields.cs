namespace Report.Spec
{
    // Every field of the report should be somehow specified.
    public enum ReportField
    {
        DATE,
        INST,
        AVG,
        MAX,
        /// <summary>
        /// The maximum taken over the time-averaged values.
        /// </summary>
        MAX_AVG, // Current avg value - but maximum calculated from the time average values.
        ALARM,
        UNITS,
        GPS_LAT,
        GPS_LONG,
        LIMIT_PERCENTAGE, // Value as a percentage of the active exposure limit - no unit conversion.
        HEIGHT, // GPS height - also known as AMSL - above mean sea level.
    }

    public enum UnitConstraint
    {
        /// <summary>
        /// Resolved at processing time to the units stored in the session for that detector and
        /// field.
        /// </summary>
        CURRENT_UNITS // The report Creator/user is choosing units of every value. Some values might not support any conversion (e.g. H/Hz), but some do (E/Hz)
    }
}

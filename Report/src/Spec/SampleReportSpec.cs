using Physics;
using static Physics.EmData;
using Report.Conversion;
using Report.Format;
using System;
using System.Collections.Generic;
using Report.Spec.Key;
using System.Linq;

namespace Report.Spec
{
    /// <summary>
    /// A spec for sample fields whose unit converter is chosen on each call from the units stored
    /// in the session.
    /// </summary>
    public class SampleReportSpec<T> : ReportSpec<T> where T : IFormattable
    {
        // Processed any key
        private System.Enum DestUnits { get; set; } // e.g. Units_H.HzA/m or Units_H.Current_Units

        public SampleReportSpec(ReportKey key, System.Enum destUnits, IFormatter formatter) : base(key, null, formatter)
        {
            DestUnits = destUnits;
        }

        /// <summary>
        /// Returns "?" when Key is not a SampleReportKey. Throws for keys it cannot handle, and
        /// DefaultReport then shows "?".
        /// </summary>
        public override string Process(IDictionary<ReportKey, object> dict)
        {
            // Default in case of errors.
            var retVal = ERROR_VALUE;

            T value;
            // Reading the value first means a key missing from dict throws before any field is
            // checked.
            GetData(dict, out value);

            var sampleKey = Key as SampleReportKey;

            if (sampleKey != null)
            {
                var key = Key.Key;

                if (key is ReportField)
                {
                    var enumKey = (ReportField)key;

                    // Do the conversion based on key.
                    switch (enumKey)
                    {
                        case ReportField.INST:
                        case ReportField.AVG:
                        case ReportField.MAX:
                        case ReportField.MAX_AVG:
                            {
                                // Both unit lookups throw if the session has no UNITS entry for
                                // this detector and field.
                                var to = GetPhysicsDestUnits(sampleKey, dict);
                                var from = GetPhysicsCurrentUnits(sampleKey, dict);

                                // The cast gives null unless T is double, because PhysicsConverter
                                // only implements IUnitConverter<double>.
                                UnitConverter = new PhysicsConverter(from, to) as IUnitConverter<T>;

                                // UnitConverter could be null even if the statement above gets executed - add a null check.
                                if (UnitConverter != null)
                                {
                                    retVal = Formatter.Format(UnitConverter.Convert(value));
                                }
                                else
                                {
                                    throw new ReportException("Invalid UnitConverter in spec processing.");
                                }
                            }
                            break;

                        case ReportField.ALARM:
                        case ReportField.LIMIT_PERCENTAGE:
                            {
                                retVal = Formatter.Format(value);
                            }
                            break;

                        case ReportField.UNITS:
                            {
                                // CURRENT_UNITS resolves to the units recorded in the session, not
                                // to the constraint name.
                                var units = GetPhysicsDestUnits(sampleKey, dict);
                                retVal = Formatter.Format(units);
                            }
                            break;

                        default:
                            throw new ReportException(string.Format("Wrong field {0} in spec processing.", Key.Key));
                    }
                }
                else
                {
                    throw new ReportException(string.Format("Wrong field {0} in spec processing.", Key.Key));
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns DestUnits unchanged, except for UnitConstraint.CURRENT_UNITS, which is replaced
        /// by the session units.
        /// </summary>
        private Enum GetPhysicsDestUnits(SampleReportKey key, IDictionary<ReportKey, object> dict)
        {
            var retVal = DestUnits;

            // Input unit convert to current unit
            if (DestUnits is UnitConstraint)
            {
                var constraint = (UnitConstraint)DestUnits;

                if (constraint == UnitConstraint.CURRENT_UNITS)
                {
                    retVal = GetPhysicsCurrentUnits(key, dict);
                }
            }

            return retVal;
        }

        private Enum GetPhysicsCurrentUnits(SampleReportKey key, IDictionary<ReportKey, object> dict)
        {
            Enum retVal = null;

            // The units for a reading are stored under the UNITS field with the same detector and
            // field.
            var searchKey = new SampleReportKey(ReportField.UNITS, key.Detector, key.Field);

            // This is a linear scan by Equals rather than a dictionary lookup; the first match
            // holding a non-null Enum wins.
            foreach (var keyVal in dict)
            {
                var keyObj = keyVal.Key as SampleReportKey;

                if (keyObj != null && keyObj.Equals(searchKey))
                {
                    var val = keyVal.Value as Enum;

                    if (val != null)
                    {
                        retVal = val;
                        break;
                    }
                }
            }

            // Throws instead of guessing so the cell shows "?".
            if (retVal == null)
            {
                // NOTE: The Spec should be "immune" to any problems related to DEM missing (e.g. AC off).
                // Hence, the answer: apply the convertion anyway, but use anything for the current units (not known).
                // Alternative approach would be:
                // > 2. Do default units convertion from destination to bare.
                // > 3. Return this bare in case of error.
                // But in this case, we would show values that are medium/poorly convertable (well it can't get more both-ways-convertable than H/Hz)
                // This would be misleading, but still better than showing nothing at all. In this case, we would also need to have a mapper that
                // maps DestUnits to its bare unit equivalent (which is not hard to do - just by looking at paths).

                throw new ReportException(string.Format("Units not found for key {0}. Searched for key {1}.", Key, searchKey));                
            }

            return retVal;
        }

    }
}

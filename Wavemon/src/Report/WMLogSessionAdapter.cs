using Physics;
using Report.Spec;
using Report.Spec.Key;
using System;
using System.Collections.Generic;

namespace Wavemon.Report
{
    /// <summary>
    /// The sample half of the adapter: turns one log sample into the report keys the CSV specs
    /// ask for (values, units, alarm and, for percent units, the limit percentage).
    /// </summary>
    public partial class WMLogSessionAdapter
    {
        /// <summary>
        /// The indexer is used rather than Add, since a record may repeat a key. Samples of a probe
        /// that was not detected (field Invalid) add nothing.
        /// </summary>
        private static void AdaptSample(IDictionary<ReportKey, object> d, LogRecordSample sample)
        {
            if (sample.field == EmData.Field.Invalid)
                return;

            EmData.DetectorType detector = ReportDetector(sample.detector_type);

            d[new SampleReportKey(ReportField.INST, detector, sample.field)] = sample.value_instant;
            d[new SampleReportKey(ReportField.MAX, detector, sample.field)] = sample.value_max_since_last;
            d[new SampleReportKey(ReportField.AVG, detector, sample.field)] = sample.value_avg;
            d[new SampleReportKey(ReportField.MAX_AVG, detector, sample.field)] = sample.value_avg_max_since_last_record;
            // The report converts units between members of FieldValueE.Units_E or FieldValueH.Units_H,
            // which share their numbers with FieldUnits.Units.
            d[new SampleReportKey(ReportField.UNITS, detector, sample.field)] = (sample.field == EmData.Field.E) ?
                (Enum)(FieldValueE.Units_E)(int)sample.unit : (Enum)(FieldValueH.Units_H)(int)sample.unit;
            d[new SampleReportKey(ReportField.ALARM, detector, sample.field)] = sample.alarm_level;
            if (!FieldUnits.IsAbsoluteUnit(sample.unit))
                d[new SampleReportKey(ReportField.LIMIT_PERCENTAGE, detector, sample.field)] = sample.value_instant;
        }

        /// <summary>
        /// The legacy chart detectors of v1-v3 logs (Both, Avg4s, Max, Region) are RMS readings in
        /// the report; v4 header detectors (Dc, Rms, Peak) are kept.
        /// </summary>
        private static EmData.DetectorType ReportDetector(EmData.DetectorType detector)
        {
            switch (detector)
            {
                case EmData.DetectorType.Both:
                case EmData.DetectorType.Avg4s:
                case EmData.DetectorType.Max:
                case EmData.DetectorType.Region:
                    return EmData.DetectorType.Rms;
                default:
                    return detector;
            }
        }
    }
}

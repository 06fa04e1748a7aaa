using Report.Spec.Key;
using System.Collections.Generic;

namespace Report
{
    // Generates a report and dumps it somewhere (file/database/std::out)
    public interface IReport
    {
        /// <summary>
        /// Returns false only when building or dumping the report fails; a failure in a single cell
        /// still returns true.
        /// </summary>
        bool Make(List<IDictionary<ReportKey, object>> records);
        void Dump(List<ProcessedRecord> records);
    }
}

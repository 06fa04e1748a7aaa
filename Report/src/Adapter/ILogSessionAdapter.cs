/*
 * Supplies the per-record ReportKey dictionaries that DefaultReport.Make consumes.
 */
using Report.Spec.Key;
using System.Collections.Generic;

namespace Report.Adapter
{
    public interface ILogSessionAdapter
    {
        List<IDictionary<ReportKey, object>> Adapt();
    }
}

using Report.Spec.Key;
using System.Collections.Generic;

namespace Report.Spec
{
    // Specifies how to make a report
    public interface IReportSpec
    {
        ReportKey Key { get; }

        // Should be compatible with List<KeyValuePair<ReportKey, object>>, but is here to circumvent
        // a problem with List neither being an array nor IDictionary
        string Process(IDictionary<ReportKey, object> dict);
    }
}

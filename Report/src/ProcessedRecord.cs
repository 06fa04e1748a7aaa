/*
 * One report row, pairing each column key with its formatted text in spec order.
 */
using Report.Spec.Key;
using System.Collections.Generic;

namespace Report
{
    public class ProcessedRecord : List<KeyValuePair<ReportKey, string>> { }
}

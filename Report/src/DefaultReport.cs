using Report.Spec;
using Report.Spec.Key;
using System;
using System.Collections.Generic;
using Utils;

namespace Report
{
    // An abstract base class
    public abstract class DefaultReport : IReport
    {
        // String shown in the report in case the value is invalid/not found.
        const string ERROR_STR = "?";

        // Accepts a list of dictionaries with report keys and their values (read from a log session).
        // Sorts them according to specs and calls the child created on Dump() function with sorted records list.
        public bool Make(List<IDictionary<ReportKey, object>> records)
        {
            var retVal = false;
            var reportRecords = new List<ProcessedRecord>();

            try
            {
                // This has a DISADVANTAGE of not notifying user about problems processing the log session. Probably not that critical, though.
                // An alternative approach would be to throw a ReportException on Spec.Process() and handle it here.
                // But, errors can be ignored, other sessions in a compilation can be handled properly that way.
                // For example, suppose the n-th session has the problem with GPS data. Making a report only with sessions 1 to (n-1),
                // with only one standard deviation error appearing is still better than not having a report at all.

                foreach (var record in records)
                {
                    // A new row for each session, holding one entry per spec in Specs order.
                    var reportRecord = new ProcessedRecord();

                    // Process a log session and copy all report specifications for that record.
                    foreach (var spec in Specs)
                    {
                        // Copy a key.
                        var key = (ReportKey)Activator.CreateInstance(spec.Key.GetType(), spec.Key);

                        // Create an error value.
                        var value = ERROR_STR;
                            
                        // Any failure in one spec leaves "?" in that cell only, so the other
                        // columns and sessions still appear.
                        try
                        {
                            // Make the report.
                            value = spec.Process(record);
                        }
                        catch (Exception)
                        {
                        }                        

                        // A cell is added for every spec, even a failed one, which keeps every row
                        // the same width as the header.
                        reportRecord.Add(new KeyValuePair<ReportKey, string>(key, value));
                    }

                    // Add to a dump only if there were at least 1 specification.
                    if (Specs.Count > 0)
                    {
                        // With no specs a row would be empty, so rows are skipped and Dump
                        // receives an empty list.
                        reportRecords.Add(reportRecord);
                    }
                }

                // Dump still runs when records is empty, and an exception in Dump is caught below,
                // so Make returns false.
                Dump(reportRecords);
                retVal = true;
            }
            catch (Exception e)
            {
                DebugUtils.Trace("CSVReport - Exception while making a report.");
                ExceptionUtils.ReportProblem(e);
            }

            return retVal;
        }

        public abstract void Dump(List<ProcessedRecord> records);

        // List of specifications to generate a report.
        private List<IReportSpec> Specs { get; set; }

        public DefaultReport(List<IReportSpec> specs)
        {
            // The spec list is required; an empty list is allowed and gives no rows.
            Specs = specs ?? throw new ArgumentNullException("specs");
        }
    }
}

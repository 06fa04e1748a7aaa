using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.Configuration.Attributes;
using Report.Spec;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using Utils;

namespace Report.CSV
{
    public class CSVReport : DefaultReport
    {
        // Builds a report based on log session data.
        // Writes to the StringWriter instance to have a nice header.
        // For each spec in Specs, writes a column name and value to the report.
        // Data columns are always present (there is a default "?" value).

        // Properties
        private const string DELIMITER = ";";

        private string ReportStr { get; set; }

        public CSVReport(List<IReportSpec> specs) : base(specs) { }

        // Creates a generic object (to circumvent the problem with a header being
        // created on the first object/record) and dumps it to the report.
        public override void Dump(List<ProcessedRecord> records)
        {
            // Build a custom type
            var objects = new List<object>();

            foreach (var record in records)
            {
                objects.Add(ConvertProcessedRecordToExpando(record));
            }

            using (var writer = new StringWriter())
            using (var csv = new CustomCSVWriter(writer, CultureInfo.InvariantCulture))
            {
                ConfigureCSV(csv);
                csv.WriteRecords(objects);

                ReportStr = writer.ToString();
            }
        }

        public override string ToString()
        {
            return ReportStr;
        }

        /// <summary>
        /// Quoting is turned off, so a value that contains ";" would split into extra columns.
        /// </summary>
        private static void ConfigureCSV(CsvWriter csv)
        {
            // Custom CSV writer confiugration.
            csv.Configuration.ShouldQuote = (field, context) => { return false; };

            // The separator has to be in any culture (read: USA) because Excel...
            csv.Configuration.Delimiter = DELIMITER;
        }

        private ExpandoObject ConvertProcessedRecordToExpando(ProcessedRecord record)
        {
            // Build a custom type
            IDictionary<string, object> expando = new ExpandoObject();

            foreach (var column in record)
            {
                // Add a custom GUID to have unique columns in CSV library
                // Column name in the report is stripped of the GUID in the CSVWriter class
                expando.Add(string.Format("{0}_GUID_{1:n}", column.Key, System.Guid.NewGuid()), column.Value);
            }

            return expando as ExpandoObject;
        }
    }

    /// <summary>
    /// This class replicates functionality from the default CsvWriter
    /// Its only purpose is to remove the GUID marker from column names
    /// </summary>
    public class CustomCSVWriter : CsvWriter
    {
        public CustomCSVWriter(TextWriter writer, CultureInfo cultureInfo) : base(writer, cultureInfo) { }

        /// <summary>
        /// While the header is not yet written, every field must contain "_GUID_"; otherwise
        /// LastIndexOf returns -1 and Substring throws.
        /// </summary>
        public override void WriteField(string field)
        {
            // The GUID is appended so that the column names are unique
            // The GUID can be stripped out since it should be the last part of the column name
            if (!this.Context.HasHeaderBeenWritten)
            {
                // LastIndexOf is used so that a "_GUID_" inside the key text itself is kept.
                var index = field.LastIndexOf("_GUID_");
                field = field.Substring(0, index);
                base.WriteField(field);
            }
            else
            {
                base.WriteField(field);
            }
        }
    }
}

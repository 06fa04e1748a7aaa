/*
 * Turns a device log file into a user CSV report. GenerateCsv waits for read access to the device
 * file and parses it into a LogSession. WMLogSessionAdapter then flattens each record into a
 * key/value dictionary. GetUserReportSpecification picks the columns from the product type and the
 * header's GPS flag. The output file gets a header, partly copied from the device log's header,
 * then "*", then the CSV body. GenerateCsv returns false if the file cannot be opened, the CSV
 * cannot be made, or writing throws.
 */
using Utils;
using ProbeSpecs;
using Report.Adapter;
using Report.CSV;
using Report.Conversion;
using Report.Format;
using Report.Spec;
using Report.Spec.Key;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using Wavemon.Settings;
using WavemonSpecs;
using UnitsNet.Units;
using EmData = Physics.EmData;
using System.Globalization;
using UnitsNet;
using GeoLoc;

namespace Wavemon.Report
{
    public partial class WMLogSessionAdapter : ILogSessionAdapter
    {
        /// <summary>
        /// Session whose records Adapt reads; it is set once in the constructor and not changed
        /// here.
        /// </summary>
        private readonly LogSession logSession;

        public WMLogSessionAdapter(LogSession logSession)
        {
            this.logSession = logSession;
        }

        /// <summary>
        /// Builds one dictionary per record, in record order. Each starts with DATE, then
        /// AdaptSample adds the sample entries, then GPS and height entries are added when flagged.
        /// Entries go in through Add, so a key repeated within one record throws ArgumentException.
        /// </summary>
        public List<IDictionary<ReportKey, object>> Adapt()
        {
            var report_samples = new List<IDictionary<ReportKey, object>>();

            foreach (var record in logSession.records)
            {
                var d = new Dictionary<ReportKey, object>
                {
                    { ReportField.DATE, record.date }
                };

                foreach (var sample in record.samples)
                {
                    AdaptSample(d, sample);
                }
                if (record.has_gps_data)
                {
                    AdaptGPS(d, record);
                }
                // Height is checked on its own flag, separately from has_gps_data, so a record can
                // carry HEIGHT without latitude and longitude.
                if (record.gps.has_height)
                {
                    AdaptHeight(record, d);
                }

                report_samples.Add(d);
            }

            return report_samples;
        }

        private static void AdaptHeight(LogRecord record, IDictionary<ReportKey, object> d)
        {
            d.Add(ReportField.HEIGHT, record.gps.height_m);
        }
        private static void AdaptGPS(IDictionary<ReportKey, object> d, LogRecord record)
        {
            d.Add(ReportField.GPS_LAT, record.gps.latitude);
            d.Add(ReportField.GPS_LONG, record.gps.longitude);
        }
    }

    public class UserReport
    {
        public static bool GenerateCsv(WavemonProductSpecs.Product product, string device_report_path, string user_report_path, string user_date_format, string user_time_format, LengthUnit user_length_unit, string user_coordinate_format)
        {
            bool success = false;

            // Waits up to 5 seconds for the file to become readable; on timeout nothing is written
            // and false is returned.
            if (!FileSystem.FileUtils.WaitUntilFileCanBeOpened(device_report_path, FileAccess.Read, FileShare.Read, new TimeSpan(0, 0, 5)))
            {
                DebugUtils.Trace("GenerateCsv - Failed to get access to report file " + device_report_path);
            }
            else
            {
                LogSession device_log = new LogSession();
                // Reading and parsing sit outside the try below, so an exception here leaves
                // GenerateCsv instead of turning into a false result.
                StreamReader reader = new StreamReader(device_report_path, Encoding.ASCII);
                device_log.AddAndParseString(reader.ReadToEnd());
                reader.Close();

                List<IDictionary<ReportKey, object>> report_samples = new WMLogSessionAdapter(device_log).Adapt();
                // The same parsed session is passed both as device_log and as session.
                CSVReport csv_report = new CSVReport(GetUserReportSpecification(product, device_log, user_date_format, user_time_format, user_length_unit, user_coordinate_format, device_log));
                // Make fills the report from the samples against the specs; if it fails, no output
                // file is created.
                if (csv_report.Make(report_samples))
                {
                    try
                    {
                        // The false argument overwrites any existing file at user_report_path.
                        StreamWriter writer = new StreamWriter(user_report_path, false);
                        UserLogHeaderWrite(writer, device_log, user_length_unit, user_coordinate_format);
                        // Every header line ends with a newline, so this "*" prefixes the first
                        // line of the CSV body.
                        writer.Write("*");
                        writer.Write(csv_report.ToString());
                        writer.Close();
                        success = true;
                    }
                    catch (Exception e)
                    {
                        DebugUtils.Trace("GenerateCsv - failed to write report with user configuration");
                        ExceptionUtils.ReportProblem(e);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Column order is the date, then the product-specific columns, then the GPS columns when
        /// enabled. A product that is neither Broadband nor LF gets only the date and, optionally,
        /// the GPS columns.
        /// </summary>
        private static List<IReportSpec> GetUserReportSpecification(WavemonProductSpecs.Product product, LogSession device_log, string user_date_format, string user_time_format, LengthUnit user_length_unit, string user_coordinate_format, LogSession session)
        {
            List<IReportSpec> report_specs = new List<IReportSpec>();

            // Joins the user formats with a space, e.g. "dd/MM/yyyy" and "HH:mm:ss" give
            // "dd/MM/yyyy HH:mm:ss".
            IReportSpec date_spec = new ReportSpec<DateTime>(ReportField.DATE, null, new DefaultFormatter(string.Format("{0} {1}", user_date_format, user_time_format), null));
            report_specs.Add(date_spec);

            IFormatter E_formatter = new Physics_E_UnitsFormatter(null, null);
            IFormatter H_formatter = new Physics_H_UnitsFormatter(null, null);
            // Two decimals with the invariant culture, so 1.5 is written as "1.50" whatever the
            // machine's locale.
            IFormatter double_formatter = new DefaultFormatter("F2", CultureInfo.InvariantCulture);

            if (product == WavemonProductSpecs.Product.Broadband)
            {
                AddUserReportSpecificationWavemonRF(report_specs, device_log, E_formatter, H_formatter, double_formatter);
            }
            else if (product == WavemonProductSpecs.Product.LF)
            {
                AddUserReportSpecificationWavemonLF(report_specs, E_formatter, H_formatter, double_formatter);
            }

            // Columns follow the header's gps_enabled flag, not each record's has_gps_data, so
            // every row has these columns once the header enables GPS.
            if (session.header.record_description.gps_enabled)
            {
                IReportSpec latitude_spec = new ReportSpec<Latitude>(ReportField.GPS_LAT, null, new DefaultFormatter(user_coordinate_format, new GPSFormatProvider()));
                IReportSpec longitude_spec = new ReportSpec<Longitude>(ReportField.GPS_LONG, null, new DefaultFormatter(user_coordinate_format, new GPSFormatProvider()));
                // Height is stored in meters and converted to user_length_unit before being
                // formatted with two decimals.
                IReportSpec height_spec = new ReportSpec<double>(ReportField.HEIGHT, new UnitsNetConverter<Length>(LengthUnit.Meter, user_length_unit), new DefaultFormatter("F2", null));
                report_specs.Add(latitude_spec);
                report_specs.Add(longitude_spec);
                report_specs.Add(height_spec);
            }
            return report_specs;
        }

        /// <summary>
        /// Collects the distinct valid fields from the first record that yields any, in first-seen
        /// order. The outer loop stops once fields is non-empty. For example, if record 0 has only
        /// Invalid samples and record 1 has E then H, fields becomes [E, H] and record 2 is never
        /// scanned. If no record has a valid field, no sample columns are added.
        /// </summary>
        private static void AddUserReportSpecificationWavemonRF(List<IReportSpec> report_specs, LogSession device_log, IFormatter E_formatter, IFormatter H_formatter, IFormatter double_formatter)
        {
            List<EmData.Field> fields = new List<EmData.Field>();
            for (int record_idx = 0; (fields.Count == 0) && (record_idx < device_log.records.Count); record_idx++)
            {
                for (int sample_idx = 0; sample_idx < device_log.records[record_idx].samples.Count; sample_idx++)
                {
                    EmData.Field sample_field = device_log.records[record_idx].samples[sample_idx].field;
                    if ((sample_field != EmData.Field.Invalid) && !fields.Contains(sample_field))
                    {
                        fields.Add(sample_field);
                    }
                }
            }

            // Each field gets five Rms columns: INST, MAX, AVG, UNITS and ALARM. UNITS uses the E
            // formatter for E and the H formatter for every other field.
            foreach (EmData.Field field in fields)
            {
                report_specs.Add(new SampleReportSpec<double>(new SampleReportKey(ReportField.INST, EmData.DetectorType.Rms, field), UnitConstraint.CURRENT_UNITS, double_formatter));
                report_specs.Add(new SampleReportSpec<double>(new SampleReportKey(ReportField.MAX, EmData.DetectorType.Rms, field), UnitConstraint.CURRENT_UNITS, double_formatter));
                report_specs.Add(new SampleReportSpec<double>(new SampleReportKey(ReportField.AVG, EmData.DetectorType.Rms, field), UnitConstraint.CURRENT_UNITS, double_formatter));
                report_specs.Add(new SampleReportSpec<Enum>(new SampleReportKey(ReportField.UNITS, EmData.DetectorType.Rms, field), UnitConstraint.CURRENT_UNITS, (field == EmData.Field.E) ? E_formatter : H_formatter));
                report_specs.Add(new SampleReportSpec<int>(new SampleReportKey(ReportField.ALARM, EmData.DetectorType.Rms, field), null, new DefaultFormatter(null, null)));
            }
        }

        /// <summary>
        /// The LF columns always use the H field and come in three detector groups: Peak (INST,
        /// LIMIT_PERCENTAGE, UNITS, ALARM), Rms (INST, LIMIT_PERCENTAGE) and WEIGHTED_PEAK
        /// (LIMIT_PERCENTAGE, UNITS, ALARM), nine columns in this order.
        /// </summary>
        private static void AddUserReportSpecificationWavemonLF(List<IReportSpec> report_specs, IFormatter E_formatter, IFormatter H_formatter, IFormatter double_formatter)
        {
            EmData.Field field = EmData.Field.H;

            report_specs.Add(new SampleReportSpec<double>(new SampleReportKey(ReportField.INST, EmData.DetectorType.Peak, field), UnitConstraint.CURRENT_UNITS, double_formatter));
            report_specs.Add(new SampleReportSpec<double>(new SampleReportKey(ReportField.LIMIT_PERCENTAGE, EmData.DetectorType.Peak, field), UnitConstraint.CURRENT_UNITS, double_formatter));
            report_specs.Add(new SampleReportSpec<Enum>(new SampleReportKey(ReportField.UNITS, EmData.DetectorType.Peak, field), UnitConstraint.CURRENT_UNITS, H_formatter));
            report_specs.Add(new SampleReportSpec<int>(new SampleReportKey(ReportField.ALARM, EmData.DetectorType.Peak, field), null, new DefaultFormatter(null, null)));

            report_specs.Add(new SampleReportSpec<double>(new SampleReportKey(ReportField.INST, EmData.DetectorType.Rms, field), UnitConstraint.CURRENT_UNITS, double_formatter));
            report_specs.Add(new SampleReportSpec<double>(new SampleReportKey(ReportField.LIMIT_PERCENTAGE, EmData.DetectorType.Rms, field), UnitConstraint.CURRENT_UNITS, double_formatter));

            report_specs.Add(new SampleReportSpec<double>(new SampleReportKey(ReportField.LIMIT_PERCENTAGE, EmData.DetectorType.WEIGHTED_PEAK, field), UnitConstraint.CURRENT_UNITS, double_formatter));
            report_specs.Add(new SampleReportSpec<Enum>(new SampleReportKey(ReportField.UNITS, EmData.DetectorType.WEIGHTED_PEAK, field), UnitConstraint.CURRENT_UNITS, H_formatter));
            report_specs.Add(new SampleReportSpec<int>(new SampleReportKey(ReportField.ALARM, EmData.DetectorType.WEIGHTED_PEAK, field), null, new DefaultFormatter(null, null)));
        }

        /// <summary>
        /// Writes the version line, then up to five lines copied from the device header, then the
        /// height unit. The coordinate format line is written only when GPS is enabled.
        /// </summary>
        private static void UserLogHeaderWrite(StreamWriter stream, LogSession session, LengthUnit user_length_unit, string user_coordinate_format)
        {
            stream.Write("*WM_REPORT_VERSION;1;");
            stream.Write(Environment.NewLine);
            CopyPasteLineStartingWith("\\*MODEL;", stream, session);
            CopyPasteLineStartingWith("\\*SERIAL;", stream, session);
            CopyPasteLineStartingWith("\\*LIMIT;", stream, session);
            CopyPasteLineStartingWith("\\*ALARM_LEVEL;", stream, session);
            CopyPasteLineStartingWith("\\*RMS_AVG;", stream, session);
            // The enum's ToString gives its name, e.g. "*HEIGHT_UNIT;Meter;".
            stream.Write(string.Format("*HEIGHT_UNIT;{0};{1}", user_length_unit.ToString(), Environment.NewLine));
            if (session.header.record_description.gps_enabled)
            {
                stream.Write(string.Format("*COORDINATE_FORMAT;{0};{1}", user_coordinate_format, Environment.NewLine));
            }
        }

        /// <summary>
        /// line_start is inserted into the regex as is, which is why the asterisk arrives escaped.
        /// (?m) lets $ match at a line end, so .* takes the rest of that line. Only the first match
        /// is copied, with newline characters trimmed from both ends. If the header lacks the line,
        /// nothing is written.
        /// </summary>
        private static void CopyPasteLineStartingWith(string line_start, StreamWriter stream, LogSession session)
        {
            Match match = Regex.Match(session.header.full_text, "\\w*\\s*((?m)" + line_start + ".*$)");
            if (match.Success)
            {
                string line = match.Value.Trim(Environment.NewLine.ToCharArray());
                stream.Write(line);
                stream.Write(Environment.NewLine);
            }
        }
    }
}

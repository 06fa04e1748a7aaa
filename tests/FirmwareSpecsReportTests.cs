/*
 * Covers version numbers, limit and probe-type lookups, firmware image parsing, the network
 * firmware provider and CSV report output. Each test instance gets its own temp folder, created in
 * the constructor and deleted in Dispose with errors ignored. Firmware images are written into
 * that folder through WavemonDeviceTests.WritePic24. The provider test also points the static
 * FirmwarePackage.PACKAGES_FOLDER into the folder, so downloaded packages land there as well.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Firmware;
using Physics;
using Production;
using ProbeSpecs;
using Report;
using Report.Conversion;
using Report.CSV;
using Report.Format;
using Report.Spec;
using Report.Spec.Key;
using UnitsNet;
using UnitsNet.Units;
using Xunit;

namespace Tests
{
    public class FirmwareSpecsReportTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps concurrent test instances apart.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "fw_specs_tests_" + Guid.NewGuid().ToString("N"));

        public FirmwareSpecsReportTests() { Directory.CreateDirectory(_dir); }

        /// <summary>
        /// Cleanup errors are swallowed so that a locked file does not turn a passing test into a
        /// failure.
        /// </summary>
        public void Dispose() { try { Directory.Delete(_dir, true); } catch { } }

        /// <summary>
        /// byte3 is passed straight through; a nonzero value such as 0x12 gives an image that both
        /// PIC24 checks reject, as the firmware file test shows.
        /// </summary>
        private string WritePic24(string name, string text, byte byte3 = 0)
        {
            return WavemonDeviceTests.WritePic24(Path.Combine(_dir, name), text, byte3);
        }

        [Fact]
        public void VersionNumbersCompareByMajorMinorRevision()
        {
            // Parts compare as numbers, not text: minor 10 is above minor 9.
            Assert.True(new VersionNumber("1.10") > new VersionNumber("1.9"));
            // A three-digit minor field splits into two digits of minor and one of revision, so
            // "1.203" is 1, 20, 3.
            Assert.True(new VersionNumber("1.203") == new VersionNumber(1, 20, 3));
            // With a space as the fourth argument, the value still equals the one parsed from
            // "2.01.00".
            Assert.True(new VersionNumber(2, 1, 0, ' ') == new VersionNumber("2.01.00"));
            // The default value sorts below 0.0.1.
            Assert.True(new VersionNumber() < new VersionNumber(0, 0, 1));
            // Without a revision the version prints as two parts with a two-digit minor; with one,
            // the revision also gets two digits, as in "1.20.03".
            Assert.Equal("2.01", new VersionNumber(2, 1).ToString());
            Assert.Equal("1.20.03", new VersionNumber("1.203").ToString());
            var list = new List<VersionNumber> { new VersionNumber("1.02"), new VersionNumber("3.00"), new VersionNumber("1.10") };
            // Max works on a list because the type is comparable; it picks 3.00 over 1.10 and
            // 1.02.
            Assert.Equal("3.00", list.Max().ToString());
            // An empty part, a three-digit revision or a minor of 100 are all refused, so each
            // part is held to two digits.
            Assert.Throws<ArgumentException>(() => new VersionNumber("1..2"));
            Assert.Throws<ArgumentException>(() => new VersionNumber("1.2.100"));
            Assert.Throws<ArgumentOutOfRangeException>(() => new VersionNumber(1, 100));
        }

        [Fact]
        public void LimitNamesRoundTripAndProbeTypeComesFromSerial()
        {
            // Every id's name maps back to the same id.
            foreach (Limit.Id id in Enum.GetValues(typeof(Limit.Id)))
                Assert.Equal(id, Limit.getByName(Limit.getName(id)));
            // Name lookup ignores case.
            Assert.Equal(Limit.Id.ICNIRP_1998_GENERAL_PUBLIC, Limit.getByName("icnirp_1998_general_public"));
            // An unknown name gives NOT_SET rather than throwing.
            Assert.Equal(Limit.Id.NOT_SET, Limit.getByName("no such limit"));

            // The probe type comes from the letters after AB in the serial: WP gives magnetic DC
            // and XX gives no type.
            Assert.Equal(Probes.ProbeType.MAGNETIC_DC, Probes.getTypeFromSerial("ABWP031234"));
            Assert.Equal(Probes.ProbeType.NOT_DEFINED, Probes.getTypeFromSerial("ABXX031234"));
            // A serial cut to six characters is not valid.
            Assert.False(Probes.serialIsValid("ABWP03"));
            // Definitions compare by value: the type and both numbers must all match.
            Assert.True(new ProbeDefinition(Probes.ProbeType.ELECTRIC_60, 2, 1) == new ProbeDefinition(Probes.ProbeType.ELECTRIC_60, 2, 1));
            Assert.True(new ProbeDefinition(Probes.ProbeType.ELECTRIC_60, 2, 1) != new ProbeDefinition(Probes.ProbeType.ELECTRIC_60, 1, 1));
            // Type 12 with version 7 resolves to the WP12_v7 specification class; the cast shows
            // the type can also be given as a number.
            Assert.Equal(typeof(WP12_v7), new ProbeDefinition((Probes.ProbeType)12, 7, 0).specs_type);
        }

        [Fact]
        public void FirmwareFileCarriesProductMarkVersionAndDate()
        {
            // The image text carries the mark, the product, the version and a day-month-year date,
            // and all four are parsed.
            var ok = new ExecutableBinPic24Cylavan(WritePic24("ok.BIN", "__BRAVEVIK'S__ WAVEMON_LF 1.23 10 Jan 2020"));
            Assert.True(ok.bin_info_parsed);
            Assert.Equal("WAVEMON_LF", ok.product_str);
            Assert.True(ok.fw_version == new VersionNumber(1, 23));
            Assert.Equal(new DateTime(2020, 1, 10), ok.bin_date);

            var no_mark = new ExecutableBinPic24Cylavan(WritePic24("nomark.BIN", "SOME OTHER FIRMWARE 1.23 10 Jan 2020"));
            // Without the mark the marked-format check fails, but the plain PIC24 check still
            // accepts the same file, so only the subclass needs the mark.
            Assert.True(no_mark.IsWellFormatted() == false && no_mark.cylavan_tag_found == false);
            Assert.True(new ExecutableBinPic24(no_mark.path).IsWellFormatted());

            // Passing 0x12 as byte3 makes the image fail both the parse and the plain check.
            var not_pic24 = new ExecutableBinPic24Cylavan(WritePic24("bad.BIN", "__BRAVEVIK'S__ WAVEMON_LF 1.23 10 Jan 2020", 0x12));
            Assert.False(not_pic24.bin_info_parsed);
            Assert.False(new ExecutableBinPic24(not_pic24.path).IsWellFormatted());
        }

        [Fact]
        public void NetworkProviderListsZipVersionsAndRetrievesAnUnzippedPackage()
        {
            // A local folder serves as the network share.
            string share = Path.Combine(_dir, "share");
            Directory.CreateDirectory(share);
            string bin = WritePic24("app.BIN", "__BRAVEVIK'S__ WAVEMON_LF 1.10 10 Jan 2020");
            // Two archives carry versions in their names and notes.zip carries none; only the
            // versioned ones are listed.
            foreach (string name in new[] { "App_1.09.zip", "App_1.10.zip", "notes.zip" })
            {
                using (var zip = ZipFile.Open(Path.Combine(share, name), ZipArchiveMode.Create))
                {
                    zip.CreateEntryFromFile(bin, "WaveMonLF.BIN");
                    using (var w = new StreamWriter(zip.CreateEntry("Release_Note.txt").Open())) w.Write("notes");
                }
            }
            // Downloads go into the test folder instead of the default location.
            FirmwarePackage.PACKAGES_FOLDER = Path.Combine(_dir, "packages");

            var provider = new FirmwareProviderNetworkUnit(share);
            var listed = new ManualResetEvent(false);
            // The list is built in the background, and this event signals that it is ready.
            provider.OnFirmwareListUpdated += l => listed.Set();
            provider.RetrieveFwVersionList();
            Assert.True(listed.WaitOne(10000));
            // Versions are listed newest first, compared as versions, so 1.10 comes before 1.09.
            Assert.Equal(new[] { "1.10", "1.09" }, provider.versions_available.Select(v => v.ToString()).ToArray());

            FirmwarePackage package = null;
            var retrieved = new ManualResetEvent(false);
            // The method returns true once retrieval has started; the package arrives later in the
            // callback.
            Assert.True(provider.RetrieveNewestPackage(p => { package = p; retrieved.Set(); }));
            Assert.True(retrieved.WaitOne(20000));
            Assert.True(package.version == new VersionNumber(1, 10));
            // The archive is copied into PACKAGES_FOLDER under its own name.
            Assert.True(File.Exists(Path.Combine(FirmwarePackage.PACKAGES_FOLDER, "App_1.10.zip")));
            // A version that is neither cached nor listed gives no package, not the cached 1.10.
            FirmwarePackage unlisted = package;
            retrieved.Reset();
            provider.RetrievePackage(new VersionNumber(1, 20), p => { unlisted = p; retrieved.Set(); });
            Assert.True(retrieved.WaitOne(20000));
            Assert.Null(unlisted);

            ExecutableBinPic24 exe;
            string note;
            // Before Unzip the binary cannot be found; afterwards GetBinary finds the .BIN that
            // came from the archive.
            Assert.False(package.GetBinary(out exe));
            Assert.True(package.Unzip());
            Assert.True(package.GetBinary(out exe));
            Assert.True(new ExecutableBinPic24Cylavan(exe.path).bin_info_parsed);
            Assert.True(package.GetDoc_ReleaseNote(out note));
            // A default-constructed package has no release note.
            Assert.False(new FirmwarePackage().GetDoc_ReleaseNote(out note));
        }

        [Fact]
        public void CsvReportIsWrittenFromASpecList()
        {
            // Each spec names a column by key, with an optional converter or unit choice and a
            // formatter; the list order is the column order.
            var specs = new List<IReportSpec>
            {
                new ReportSpec<DateTime>(ReportField.DATE, null, new DefaultFormatter("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)),
                new SampleReportSpec<double>(new SampleReportKey(ReportField.INST, EmData.DetectorType.Rms, EmData.Field.E), UnitConstraint.CURRENT_UNITS, new DefaultFormatter("F2", CultureInfo.InvariantCulture)),
                new SampleReportSpec<double>(new SampleReportKey(ReportField.MAX, EmData.DetectorType.Rms, EmData.Field.E), FieldValueE.Units_E.kV_m, new DefaultFormatter("F4", CultureInfo.InvariantCulture)),
                new SampleReportSpec<Enum>(new SampleReportKey(ReportField.UNITS, EmData.DetectorType.Rms, EmData.Field.E), UnitConstraint.CURRENT_UNITS, new Physics_E_UnitsFormatter()),
                new SampleReportSpec<int>(new SampleReportKey(ReportField.ALARM, EmData.DetectorType.Rms, EmData.Field.E), null, new DefaultFormatter()),
                new ReportSpec<double>(ReportField.HEIGHT, new UnitsNetConverter<Length>(LengthUnit.Meter, LengthUnit.Centimeter), new DefaultFormatter("F0", CultureInfo.InvariantCulture)),
            };
            // Builds one record; ALARM is always 2, and HEIGHT is added only to the first record.
            Func<DateTime, double, double, IDictionary<ReportKey, object>> record = (date, inst, max) => new Dictionary<ReportKey, object>
            {
                { ReportField.DATE, date },
                { new SampleReportKey(ReportField.INST, EmData.DetectorType.Rms, EmData.Field.E), inst },
                { new SampleReportKey(ReportField.MAX, EmData.DetectorType.Rms, EmData.Field.E), max },
                { new SampleReportKey(ReportField.UNITS, EmData.DetectorType.Rms, EmData.Field.E), FieldValueE.Units_E.V_m },
                { new SampleReportKey(ReportField.ALARM, EmData.DetectorType.Rms, EmData.Field.E), 2 },
            };
            // The first record's max of 1500 V/m is converted to kV/m and printed as 1.5000 with
            // F4, while INST stays in its current units and prints as 1.23 with F2.
            var first = record(new DateTime(2021, 3, 4, 5, 6, 7), 1.234, 1500);
            // 12.5 m converts to 1250 cm and prints as 1250 with F0.
            first.Add(ReportField.HEIGHT, 12.5);
            var second = record(new DateTime(2021, 3, 4, 5, 7, 7), 2, 3);
            // Removing UNITS makes INST, MAX and UNITS all print as ?, so the sample values need a
            // units entry under the same key; the missing HEIGHT prints as ? too.
            second.Remove(new SampleReportKey(ReportField.UNITS, EmData.DetectorType.Rms, EmData.Field.E));

            var report = new CSVReport(specs);
            Assert.True(report.Make(new List<IDictionary<ReportKey, object>> { first, second }));
            // Splitting on both line endings and dropping empty entries removes the trailing blank
            // line.
            string[] lines = report.ToString().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Columns are separated by semicolons, and headers are built from the keys, for
            // example E_AC_RMS_MAX for the RMS maximum of field E.
            Assert.Equal(new[]
            {
                "DATE;E_AC_RMS_INST;E_AC_RMS_MAX;E_AC_UNITS;E_AC_ALARM;HEIGHT",
                "2021-03-04 05:06:07;1.23;1.5000;V_m;2;1250",
                "2021-03-04 05:07:07;?;?;?;2;?",
            }, lines);
        }
    }
}

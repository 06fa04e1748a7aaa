/*
 * Tests drive a connected WavemonDevice through the device's jobs: connection and system info,
 * listing, downloading and parsing log sessions, CSV reports, deletion, settings round trips,
 * firmware and FPGA updates, and a frequency sweep. Each class gets its device through an xUnit
 * class fixture, so every test in a class shares one connection and one device disk folder. Tests
 * that change that disk call RestoreDisk first. Download and WritePic24 are shared helpers:
 * Download waits for a session's completion event and then for the UI thread, and WritePic24
 * builds the firmware images for the update tests. Classes in the same collection run one test at
 * a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Firmware;
using ProbeSpecs;
using SerialDeviceDisk;
using UnitsNet.Units;
using Utils;
using Wavemon;
using Wavemon.Report;
using WavemonSpecs;
using Xunit;
using static SerialDeviceDisk.SerialDeviceFirmwareUpdater;

/// <summary>
/// The device's jobs through WavemonDevice.UseRealDevice(), connected to the broadband stand-in.
/// </summary>
[Collection(DeviceStandIn.COLLECTION)]
public class WavemonDeviceTests : IClassFixture<BroadbandStandIn>
{
    /// <summary>
    /// xUnit builds the fixture once per class and passes the same instance to every test's
    /// constructor, so state left by one test is seen by the next.
    /// </summary>
    private readonly BroadbandStandIn _dev;
    /// <summary>
    /// Read through the fixture on each access, so a test always uses the fixture's current device
    /// object.
    /// </summary>
    private WavemonDevice wavemon { get { return _dev.wavemon; } }

    public WavemonDeviceTests(BroadbandStandIn dev) { _dev = dev; }

    /// <summary>
    /// Starts a session's upload and blocks until its completion event, then returns that event's
    /// args.
    /// </summary>
    internal static SerialDiskOpCompleteEventArgs Download(LogSessionUploader session)
    {
        // Deleting the local copy first keeps the result from depending on a file left by an
        // earlier test.
        if (File.Exists(session.file_local_path)) File.Delete(session.file_local_path);
        SerialDiskOpCompleteEventArgs result = null;
        var done = new ManualResetEventSlim();
        // Subscribed before Upload, so a completion raised at once is not missed; result is stored
        // before the wait is released.
        session.DiskOpComplete += (s, e) => { result = e; done.Set(); };
        session.Upload();
        // A transfer that never ends fails the test after 30 s with this message instead of
        // hanging.
        Assert.True(done.Wait(30000), "download did not end");
        // The progress reports that carry the data are posted to the UI thread before the end; once
        // that thread answers, they are parsed.
        UiThread.Invoke(() => 0);
        return result;
    }

    /// <summary>A PIC24 image: text in bytes 0-1 of each 4-byte word, byte 3 always 0 (or byte3, for a file that is no PIC24 image).</summary>
    internal static string WritePic24(string path, string text, byte byte3 = 0)
    {
        var bytes = new List<byte>();
        byte[] t = Encoding.ASCII.GetBytes(text);
        // Each step emits one 4-byte word holding two text bytes, 0xAA and byte3. For text "AB", i
        // runs 0, 2, ..., 400: 201 words, 804 bytes, of which only the first word carries text. An
        // odd-length text gets 0 as the second byte of its last text word.
        for (int i = 0; i < t.Length + 400; i += 2)
            bytes.AddRange(new byte[] { i < t.Length ? t[i] : (byte)0, i + 1 < t.Length ? t[i + 1] : (byte)0, 0xAA, byte3 });
        // Overwrites any existing file; the path is returned so a call can sit inside the update
        // call.
        File.WriteAllBytes(path, bytes.ToArray());
        return path;
    }

    [Fact]
    public void ConnectsAndReadsSystemInfoAndModel()
    {
        Assert.True(wavemon.is_connected);
        Assert.Equal("23WMB00042", wavemon.sys_info.device_serial);
        // Checked with >= because a firmware update test in this class reboots the shared device
        // into version 1.30, and test order is not fixed.
        Assert.True(wavemon.sys_info.fw_version >= new VersionNumber(1, 25));
        Assert.Equal(WavemonProductSpecs.Product.Broadband, wavemon.sys_info.model.product_specs.product_id);
        Assert.Equal(WavemonModels.WavemonModel.Id.B, wavemon.sys_info.model.model_id);
        Assert.Equal(DataUtils.TriStateBool.True, wavemon.sys_info.device_serial_is_valid);
        // Only the LF product has an FPGA to update.
        Assert.False(wavemon.fpga.updater.can_update);
    }

    [Fact]
    public void ListsSessionsNewestFirstWithDateAndTimeFromPath()
    {
        // Restored first because other tests in this class delete sessions from the shared disk.
        _dev.RestoreDisk();
        var sessions = _dev.ListSessions(4);
        // Newest first follows the year, month and day folders, then the time-of-day file name.
        Assert.Equal(new[] { @"A:\LOG\2024\06\02\141500.LOG", @"A:\LOG\2024\05\15\093000.LOG", @"A:\LOG\2024\05\14\154500.LOG", @"A:\LOG\2024\05\14\102030.LOG" },
                     sessions.Select(s => s.file_remote_path).ToArray());
        // The time comes from the file name: 154500 gives 15:45:00, and the date from the folders
        // above it.
        Assert.Equal(new DateTime(2024, 5, 14, 15, 45, 0), sessions[2].parsed_data.GetDateTime());
    }

    [Fact]
    public void DownloadsAndParsesLogsV1ToV4IntoChartData()
    {
        _dev.RestoreDisk();
        var sessions = _dev.ListSessions(4);
        // Newest first: v4, v3, v2, v1; the first record's E and H values.
        var expected = new[] { new[] { 4, 1.60, 0.0042 }, new[] { 3, 12.5, 8.0 }, new[] { 2, 2.10, 0.0056 }, new[] { 1, 1.25, 0.0034 } };
        for (int i = 0; i < 4; i++)
        {
            var result = Download(sessions[i]);
            Assert.True(result.transfer_ok);
            // True here means the downloaded local copy matches the device's file.
            Assert.Equal(DataUtils.TriStateBool.True, result.file_comparer.are_synchronized);
            LogSession log = sessions[i].parsed_data;
            Assert.Equal((int)expected[i][0], log.header.log_version);
            Assert.True(log.records.Count >= 3);
            // One graphic point per parsed record.
            Assert.Equal(log.records.Count, log.records_graphic_data.Count);
            var first = (LogRecordGraphicData)log.records_graphic_data[0];
            Assert.Equal(expected[i][1], first.Value1, 6);
            Assert.Equal(expected[i][2], first.Value2, 6);
        }
        // The limit list is checked on the v4 log only.
        Assert.Equal(new[] { Limit.Id.FCC_GENERAL_PUBLIC }, sessions[0].parsed_data.header.limits.ToArray());
    }

    [Fact]
    public void WritesCsvReportInChosenFormats()
    {
        _dev.RestoreDisk();
        // Index 2 in the newest-first list.
        var session = _dev.ListSessions(4)[2];     // v2, with GPS
        Assert.True(Download(session).transfer_ok);
        string csv = Path.Combine(_dev.folder, "report.csv");
        // Date format, time format, height unit and coordinate format are all passed explicitly,
        // so the expected text below does not depend on the PC's culture.
        Assert.True(UserReport.GenerateCsv(WavemonProductSpecs.Product.Broadband, session.file_local_path, csv, "dd/MM/yyyy", "HH.mm", LengthUnit.Foot, "DD_MM_mmmm"));

        string[] lines = File.ReadAllLines(csv);
        Assert.Equal("*WM_REPORT_VERSION;1;", lines[0]);
        Assert.Contains("*SERIAL;23WMB00042;", lines);
        Assert.Contains("*HEIGHT_UNIT;Foot;", lines);
        Assert.Contains("*COORDINATE_FORMAT;DD_MM_mmmm;", lines);
        // Several header spellings are accepted; on failure the assertion message prints the whole
        // file.
        int header = Array.FindIndex(lines, l => l.StartsWith("*DATE") || l.StartsWith("*\"DATE") || l.StartsWith("*E_") || l.Contains("E_AC_RMS_INST"));
        Assert.True(header > 0, string.Join("\n", lines));
        Assert.Contains("E_AC_RMS_INST", lines[header]);
        string row = lines[header + 1];
        // The first data row opens with the record's date in dd/MM/yyyy and its time in HH.mm.
        Assert.StartsWith("14/05/2024 15.45", row);
        Assert.Contains("2.10", row);
        // 12.0 / 0.3048 = 39.3701, so the row shows 39.37.
        Assert.Contains("39.37", row);      // 12.0 m in feet
        Assert.DoesNotContain("?", row);
    }

    [Fact]
    public void DeletesOneSessionThenErasesAll()
    {
        _dev.RestoreDisk();
        var sessions = _dev.ListSessions(4);
        // Deletes the second newest session; the next line checks that its file is gone from the
        // device disk.
        Assert.True(wavemon.disk.DeleteFileBlocking(sessions[1].file_remote_path));
        Assert.False(File.Exists(Path.Combine(_dev.disk, "LOG", "2024", "05", "15", "093000.LOG")));
        Assert.Equal(3, _dev.ListSessions(3).Count);

        // Empties the LOG folder, after which listing finds no session at all.
        Assert.True(wavemon.disk.DeleteDirectoryContentsBlocking(@"A:\LOG\", 2000));
        Assert.Empty(_dev.ListSessions(0));
        // Restored so later tests in the class find all four sessions again.
        _dev.RestoreDisk();
    }

    [Fact]
    public void SetsAndReadsBackDeviceSettings()
    {
        var clock = new DateTime(2025, 1, 2, 3, 4, 5);
        Assert.True(wavemon.time.RtcDateTimeSet(clock));
        DateTime read_clock;
        Assert.True(wavemon.time.RtcDateTimeGet(out read_clock));
        // The device clock keeps running between set and get, so the read value may be up to 5 s
        // later but never earlier.
        Assert.InRange((read_clock - clock).TotalSeconds, 0, 5);
        // The clock is sent in the invariant format whatever the PC's calendar.
        var culture = Thread.CurrentThread.CurrentCulture;
        // th-TH uses the Thai Buddhist calendar, whose years are 543 higher, so a
        // culture-dependent format would send a different year.
        Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
        try { Assert.True(wavemon.time.RtcDateTimeSet(clock)); }
        finally { Thread.CurrentThread.CurrentCulture = culture; }

        wavemon.log.conf.Log_intervals = new List<LogInterval> { new LogInterval(0, 30), new LogInterval(25.5f, 5) };
        Assert.True(wavemon.log.conf.SetBlocking());
        // Cleared before reading back, so the values checked next can only have come from the
        // device.
        wavemon.log.conf.Log_intervals = new List<LogInterval>();
        Assert.True(wavemon.log.conf.GetBlocking());
        // Invariant formatting keeps 25.5 from becoming "25,5" under a comma culture.
        Assert.Equal(new[] { "0_30", "25.5_5" }, wavemon.log.conf.Log_intervals.Select(l => l.Threshold.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" + l.Secs).ToArray());

        Assert.True(wavemon.settings.signals.SetBlocking(new List<string> { "V", "B" }));
        Assert.True(wavemon.settings.signals.GetBlocking());
        Assert.Equal(new[] { "V", "B" }, wavemon.settings.signals.values);

        var s = wavemon.settings;
        // Each on/off feature is flipped and then read back through its own getter.
        Toggle(s.avg_on_leds, s.avg_on_leds.GetBlocking);
        Toggle(s.snooze, s.snooze.GetBlocking);
        Toggle(s.double_tap, s.double_tap.GetBlocking);
        Toggle(s.gps_on, s.gps_on.GetBlocking);

        Probe probe;
        Assert.True(wavemon.measurement_devices.GetProbe(0, out probe));
        Assert.True(probe.conf_avg.SetBlocking(Probes.AvgType.INTERVAL, 120));
        Assert.True(probe.conf_alarms.SetBlocking(new List<float> { 12.5f, 30 }));
        Assert.True(probe.conf_references.SetBlocking(new List<string> { "A", "I" }));
        // Read back only after all three sets, so each value survives the others being written.
        Assert.True(probe.conf_avg.GetBlocking() && probe.conf_alarms.GetBlocking() && probe.conf_references.GetBlocking());
        Assert.Equal(120, probe.conf_avg.interval_s);
        Assert.Equal(new[] { 12.5f, 30f }, probe.conf_alarms.values);
        Assert.Equal(new[] { "A", "I" }, probe.conf_references.values);

        Assert.True(probe.SetLimitBlocking(Limit.Id.FCC_OCCUPATIONAL));
        // current_limit is checked only after the probe info has been read again.
        probe.UpdateProbeInfoBlocking();
        Assert.Equal(Limit.Id.FCC_OCCUPATIONAL, probe.current_limit);
    }

    /// <summary>
    /// Sets the opposite of the current state: True becomes off, while False or unknown becomes on.
    /// With is_on False, on is true, and after the read-back is_on must be True.
    /// </summary>
    private static void Toggle(IConfigurableFeatureOnOff feature, Func<bool> read_back)
    {
        bool on = feature.is_on != DataUtils.TriStateBool.True;
        Assert.True(feature.SetBlocking(on));
        Assert.True(read_back());
        Assert.Equal(on ? DataUtils.TriStateBool.True : DataUtils.TriStateBool.False, feature.is_on);
    }

    [Fact]
    public void UpdatesFirmwareAndRefusesOtherProductsFile()
    {
        // Same image layout but the other product's name, so the format is accepted and the
        // product is not.
        string other = WritePic24(Path.Combine(_dev.folder, "WM_0131.BIN"), "__BRAVEVIK'S__ WAVEMON-LF 1.31 10 Jan 2024");
        string own = WritePic24(Path.Combine(_dev.folder, "WM_0130.BIN"), "__BRAVEVIK'S__ WAVEMON 1.30 10 Jan 2024");
        FirmFileValidation validation;
        // Without override, a file for another product is refused before any transfer starts.
        Assert.False(wavemon.firmware_updater.UpdateStart(other, false, out validation));
        Assert.Equal(FirmFileValidation.ValidFormatInvalidProduct, validation);

        bool? finished = null;
        // Subscribed before UpdateStart, so an update that ends quickly still sets finished.
        wavemon.firmware_updater.UpdateFinished += ok => finished = ok;
        Assert.True(wavemon.firmware_updater.UpdateStart(own, false, out validation));
        Assert.Equal(FirmFileValidation.FileOk, validation);
        Assert.True(DeviceStandIn.WaitFor(() => finished != null, 30000));
        Assert.True(finished.Value);
        // The image lands in the device's update folder under a name built from the version.
        Assert.True(File.Exists(Path.Combine(_dev.disk, "SYSTEM", "UPDATES", "WM01_30.BIN")));
        // The reset reboots the device, which comes back with the new version.
        Assert.True(DeviceStandIn.WaitFor(() => wavemon.sys_info.data_is_valid && wavemon.sys_info.fw_version == new VersionNumber(1, 30), 30000));
        _dev.ListSessions(4);
    }

    [Fact]
    public void FailedTransferAndErrorReplyEndWithFailure()
    {
        var missing = new LogSessionUploader(wavemon, @"A:\LOG\2020\01\01\000000.LOG");
        // A path missing on the device ends the download with transfer_ok false instead of
        // throwing.
        Assert.False(Download(missing).transfer_ok);
        // The device answers ERROR for a path that is not on its disk.
        Assert.False(wavemon.disk.DeleteFileBlocking(@"B:\NOFILE.LOG"));
        // Neither failure drops the connection.
        Assert.True(wavemon.is_connected);
    }
}

/// <summary>The LF device: its v4 log charts, and its FPGA is updated with FpgaUpdater.</summary>
[Collection(DeviceStandIn.COLLECTION)]
public class WavemonLfDeviceTests : IClassFixture<LfStandIn>
{
    private readonly LfStandIn _dev;
    private WavemonDevice wavemon { get { return _dev.wavemon; } }

    public WavemonLfDeviceTests(LfStandIn dev) { _dev = dev; }

    [Fact]
    public void ChartsV4LogOfLfDevice()
    {
        // The newest session on the LF disk is its v4 log.
        var session = _dev.ListSessions(4)[0];
        Assert.True(WavemonDeviceTests.Download(session).transfer_ok);
        Assert.Equal(4, session.parsed_data.header.log_version);
        var first = (LogRecordGraphicData)session.parsed_data.records_graphic_data[0];
        Assert.Equal(0.50, first.Value1, 6);    // DC
        Assert.Equal(1.20, first.Value2, 6);    // AC
        // Avg2 of the first record is checked as well as its two values.
        Assert.Equal(1.10, first.Avg2, 6);
    }

    [Fact]
    public void UpdatesFpgaAndFirmwareWithOverride()
    {
        Assert.Equal(WavemonProductSpecs.Product.LF, wavemon.sys_info.model.product_specs.product_id);
        // The bitstream folder must exist on the disk for the copy checked below.
        Directory.CreateDirectory(Path.Combine(_dev.disk, "FPGA"));    // the LF disk's bitstream folder
        string bitstream = Path.Combine(_dev.folder, "FPGA0203.BIN");
        File.WriteAllBytes(bitstream, Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray());
        bool? finished = null;
        wavemon.fpga.updater.UpdateFinished += ok => finished = ok;
        FirmFileValidation validation;
        Assert.True(wavemon.fpga.updater.UpdateStart(bitstream, false, out validation));
        Assert.True(DeviceStandIn.WaitFor(() => finished != null, 30000));
        Assert.True(finished.Value);
        // Byte-for-byte: the bitstream copied to the device must equal the PC file.
        Assert.Equal(File.ReadAllBytes(bitstream), File.ReadAllBytes(Path.Combine(_dev.disk, "FPGA", "FPGA0203.BIN")));
        // The reset reboots the device, which comes back running the new bitstream.
        Assert.True(DeviceStandIn.WaitFor(() => wavemon.fpga.version == new VersionNumber(2, 3), 30000));
        _dev.ListSessions(4);

        // A broadband firmware file goes to an LF device only when the user overrides the check.
        string broadband = WavemonDeviceTests.WritePic24(Path.Combine(_dev.folder, "WM_0140.BIN"), "__BRAVEVIK'S__ WAVEMON 1.40 10 Jan 2024");
        finished = null;
        wavemon.firmware_updater.UpdateFinished += ok => finished = ok;
        // The firmware update starts only once the updater reports it can update again after the
        // bitstream reboot.
        Assert.True(DeviceStandIn.WaitFor(() => wavemon.firmware_updater.can_update, 10000));
        // true overrides the product check, so the broadband image is accepted with
        // ValidationOverriden.
        Assert.True(wavemon.firmware_updater.UpdateStart(broadband, true, out validation));
        Assert.Equal(FirmFileValidation.ValidationOverriden, validation);
        Assert.True(DeviceStandIn.WaitFor(() => finished != null, 30000));
        Assert.True(finished.Value);
        // As with the bitstream, the device reboots after the end and comes back running the new version.
        Assert.True(DeviceStandIn.WaitFor(() => wavemon.sys_info.fw_version == new VersionNumber(1, 40), 30000), "not rebooted");
        _dev.ListSessions(4);
    }
}

/// <summary>The DDS sweep on the LF device with a high-speed E-field probe in its first slot (a DC probe in its second).</summary>
[Collection(DeviceStandIn.COLLECTION)]
public class FpgaSweepTests : IClassFixture<LfHighSpeedProbeStandIn>
{
    private readonly WavemonDevice wavemon;

    public FpgaSweepTests(LfHighSpeedProbeStandIn dev) { wavemon = dev.wavemon; }

    [Fact]
    public void SweepReportsRmsAndPeakOfEachTone()
    {
        Probe probe = null;
        // probe is assigned inside the lambda, so after the wait it holds the slot 0 probe found
        // on the last poll.
        Assert.True(DeviceStandIn.WaitFor(() => wavemon.fpga.scratch_ok == DataUtils.TriStateBool.True &&
            wavemon.measurement_devices.GetProbe(0, out probe) && probe.definition.p_type == Probes.ProbeType.HIGH_SPEED_E_FIELD, 30000));
        // A reading of this probe gives an RMS sample, then a peak one with the peak voltages.
        ProbeSampleSet set;
        Assert.True(probe.GetSampleBlocking(out set));
        // The peak sample's x voltage must exceed the RMS sample's.
        Assert.True(set.data[1].voltages_field.x > set.data[0].voltages_field.x);
        // The DC probe in the second slot gives its DC voltages (48 x 11 mV in the stand-in).
        Assert.True(DeviceStandIn.WaitFor(() => wavemon.measurement_devices.GetProbe(1, out probe) && probe.definition.p_type == Probes.ProbeType.PB_FL_DC_27k, 30000));
        Assert.True(probe.GetSampleBlocking(out set));
        // 48 x 11 = 528, compared to one decimal place.
        Assert.Equal(528, set.data[0].voltages_field.x.value, 1);
        // 10 Hz to 100 Hz in 2 points: 10 and 55 Hz, then the decade's end.
        var sweeper = new FpgaDigitalSynthSweeper(wavemon, 10, 100, 2);
        var points = new List<FpgaDigitalSynthSweeperPoint>();
        var finished = new ManualResetEventSlim();
        // Points are gathered in order of arrival, and finished is set by the end event.
        sweeper.OnNewValue += points.Add;
        sweeper.OnFinished += finished.Set;
        // Each event is raised on its own task, so the last point can come in after the end.
        Func<int, bool> reported = count => finished.Wait(30000) && DeviceStandIn.WaitFor(() => points.Count >= count, 5000);
        Assert.True(sweeper.Run());
        // Three points: the two asked for plus the decade's end.
        Assert.True(reported(3));
        // Rounding f_hz allows for small floating-point error in the computed frequencies.
        Assert.Equal(new[] { 10.0, 55.0, 100.0 }, points.Select(p => Math.Round(p.f_hz)));
        Assert.All(points, p => Assert.True(p.rms.total > 0 && p.peak.total > p.rms.total));

        // A range above 1 MHz is clamped to the 1 MHz top, not swept through the decade above it.
        points.Clear();
        finished.Reset();
        // 1.5 MHz to 2 MHz lies wholly above the 1 MHz top.
        sweeper = new FpgaDigitalSynthSweeper(wavemon, 1.5e6, 2e6, 2);
        sweeper.OnNewValue += points.Add;
        sweeper.OnFinished += finished.Set;
        Assert.True(sweeper.Run());
        Assert.True(reported(1));
        // Waits a further second so that a late extra point would still be caught.
        Assert.False(DeviceStandIn.WaitFor(() => points.Count > 1, 1000), "a point past the 1 MHz top");
        Assert.Equal(new[] { 1e6 }, points.Select(p => Math.Round(p.f_hz)));
    }
}

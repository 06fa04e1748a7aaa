/*
 * Checks that device reply lines become typed Reply objects and that the system-info reply picks a
 * device model. The Parse helper appends the CRLF a complete reply needs and runs ReplyRaw.Parse
 * against the commands assembly. It asserts both that parsing succeeded and that the reply has the
 * type paired with the command. The model theory passes each parsed name and serial to
 * GetFromDeviceInfo. The last test compares the exact lines that setting-write commands send.
 */
using System.Reflection;
using System.Text;
using CommProtocol;
using WavemonCommands;
using WavemonModels;
using WavemonSpecs;
using Xunit;

// Replies of the device protocol as the serial layer parses them (ReplyRaw.Parse with the
// WavemonCommands assembly), and the model picked from the system info.
public class CommandsModelsTests
{
    /// <summary>
    /// The assembly that holds every command and reply class; naming one command type is enough to
    /// reach it.
    /// </summary>
    static readonly Assembly cmds = typeof(CommandSysInfoGet).Assembly;

    /// <summary>
    /// Without the trailing CRLF the reply would count as incomplete, Parse would return false and
    /// the first assert would fail.
    /// </summary>
    static T Parse<T>(Command cmd, string line) where T : Reply
    {
        Reply reply;
        Assert.True(ReplyRaw.Parse(cmds, cmd, Encoding.UTF8.GetBytes(line + "\r\n"), out reply));
        return Assert.IsType<T>(reply);
    }

    [Theory]
    [InlineData("WAVEMON 23WMB00042 1.0 1.25 2023-01-01 12:00:00 1.02", "WavemonModelBroadband_B", WavemonProductSpecs.Product.Broadband)]
    [InlineData("WAVEMON 19WME00010 1.0 1.25 2023-01-01 12:00:00 1.02", "WavemonModelBroadband_E_40GHz", WavemonProductSpecs.Product.Broadband)]
    [InlineData("WAVEMON 23WME00010 1.0 1.25 2023-01-01 12:00:00 1.02", "WavemonModelBroadband_E_60GHz_v2", WavemonProductSpecs.Product.Broadband)]
    [InlineData("WAVEMON-LF 23LFA00001 1.0 1.25 2023-01-01 12:00:00 1.02", "WavemonModelLF_A", WavemonProductSpecs.Product.LF)]
    [InlineData("wavemon 23WMB00042 1.0 1.25 2023-01-01 12:00:00 1.02", "WavemonModelUnknown", WavemonProductSpecs.Product.Invalid)]
    public void SysInfoReplyChoosesModel(string line, string model_class, WavemonProductSpecs.Product product)
    {
        ReplySysInfoGet info = Parse<ReplySysInfoGet>(new CommandSysInfoGet(), line);
        // Every row carries the same version fields, so minor 25 holds whichever model is picked.
        Assert.Equal(25u, info.firmware_version_minor);

        WavemonModel model;
        // The two E rows differ only in the serial prefix, 19 versus 23, and choose different
        // models, so the serial takes part in the choice, not just the name.
        bool found = WavemonModel.GetFromDeviceInfo(info.name, info.serial, out model);
        // A lowercase product name matches no model: the lookup returns false but still hands back
        // an unknown model with an invalid product and no probes.
        Assert.Equal(model_class != "WavemonModelUnknown", found);
        Assert.Equal(model_class, model.GetType().Name);
        Assert.Equal(product, model.product_specs.product_id);
        Assert.Equal(found, model.probes.Count > 0);
    }

    [Fact]
    public void DiskAndEepromReplies()
    {
        // The list reply is a list of entries separated by semicolons, each written as name,type
        // with D for folder and F for file; "bad" has no type and is dropped.
        ReplyFileList list = Parse<ReplyFileList>(new CommandFileList(@"A:\LOG", 20, 0), "2024,D;LOG.TXT,F;bad");
        Assert.Equal(new[] { "2024" }, list.folders);
        Assert.Equal(new[] { "LOG.TXT" }, list.files);

        // The reply repeats the path, offset and length before the encoded data; the offset is
        // read from the reply.
        ReplyFileReadBinary read = Parse<ReplyFileReadBinary>(new CommandFileReadBinary(@"A:\LOG.TXT", 4, 64), @"A:\LOG.TXT 4 5 aGVsbG8=");
        Assert.Equal(4, read.offset);
        Assert.Equal("hello", read.data_as_string);

        // The checksum hex is kept both as a number and as its bytes, most significant first.
        ReplyFileChecksum crc = Parse<ReplyFileChecksum>(new CommandFileChecksum(@"A:\LOG.TXT"), "0x1A2B3C4D");
        Assert.Equal(0x1A2B3C4Du, crc.crc);
        Assert.Equal(new byte[] { 0x1A, 0x2B, 0x3C, 0x4D }, crc.checksum);

        // The value is hex, after a name and a TAB or spaces.
        Assert.Equal(0x1Au, Parse<ReplyEepromVarGet>(new CommandEepromVarGet(WavemonEeprom.Variables.GPS_init), "GPS_init\t0x1A").var_value);
        // result_ok follows the value 1 after the variable name.
        Assert.True(Parse<ReplyGpsEnabledGet>(new CommandGpsEnabledGet(), "VAR_GPS_ON 1").result_ok);

        // An ERROR line gives the generic error reply instead of the command's own reply type.
        ReplyRawError error = Parse<ReplyRawError>(new CommandFileSize(@"A:\NONE"), "ERROR no file");
        Assert.Equal(Reply.ReplyType.Error, error.reply_type);
    }

    [Fact]
    public void SettingWriteCommandText()
    {
        // A true setting is written as 1.
        Assert.Equal("EEPROM_VAR_SET VAR_GPS_ON 1\r\n", new CommandGpsEnabledSet(true).ToString());
        Assert.Equal("LOG_INTERVALS_SET 60,10\r\n", new CommandLogIntervalsSet("60,10").ToString());
        // The time is written on the 24-hour clock as yyyy-MM-dd HH:mm:ss.
        Assert.Equal("SETSYSTIME 2024-03-05 14:07:09\r\n", new CommandDateTimeSet(new System.DateTime(2024, 3, 5, 14, 7, 9)).ToString());
        // The date check overrides the base one: a value that is no date is not sent.
        Assert.Equal("SETSYSTIME\r\n", new CommandDateTimeSet(new[] { "tomorrow" }).ToString());
    }
}

/*
 * Tests the raw text protocol, its byte and string helpers, LockLimitedQueue and FileUtils without
 * a device. The command and reply classes above are found by reflection: each Parse call gets this
 * assembly, so a received id such as PING maps to CommandBaseTestPing and to its reply class. The
 * queue and file tests undo their state in finally blocks, so a failed assertion leaves no held
 * lock or temp folder.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using CommProtocol;
using FileSystem;
using Utils;
using Xunit;

// A command/reply pair in this assembly, for the raw protocol's lookup by CMD_ID and by class
// name. Reply.Parse validates the whole assembly: every Command here with a CMD_ID needs a Reply.
public class CommandBaseTestPing : CommandRaw
{
    public const string CMD_ID = "PING";
    public string text = string.Empty;
    public CommandBaseTestPing() : base(CMD_ID) { }
    /// <summary>
    /// The parsing test expects "a b" here from the line "PING a  b", so the parameters arrive with
    /// the run of spaces already reduced to one.
    /// </summary>
    public void ParseAndSetParams(byte[] data) { text = Encoding.Default.GetString(data); }
}
public class ReplyBaseTestPing : ReplyRaw
{
    public ReplyBaseTestPing(string text) : base("PING") { EncodeAndAddParam("msg", text); }
}
// Inherits PING's id without declaring its own.
public class CommandBaseTestPingChild : CommandBaseTestPing { }
public class ReplyBaseTestPingChild : ReplyRaw
{
    /// <summary>
    /// Adds no parameter; it only gives the child command a reply class to pair with.
    /// </summary>
    public ReplyBaseTestPingChild(string text) : base("PING") { }
}

public class BaseTests
{
    static readonly Assembly cmds = typeof(BaseTests).Assembly;

    [Fact]
    public void RawCommandFraming()
    {
        CommandRaw cmd = new CommandRaw("FILE_SIZE");
        Assert.Equal("FILE_SIZE\r\n", cmd.ToString());
        cmd.EncodeAndAddParam("path", @"A:\LOG\2024");
        cmd.EncodeAndAddParam("max", 20);
        // Names are compared without regard to case, so PATH clashes with path and is refused, and
        // "dup" never reaches the frame.
        Assert.False(cmd.EncodeAndAddParam("PATH", "dup"));
        // Parameters follow the id in the order they were added, separated by single spaces, with
        // the backslashes and the number written as plain text.
        Assert.Equal("FILE_SIZE A:\\LOG\\2024 20\r\n", cmd.ToString());
    }

    [Fact]
    public void RawReplyParsing()
    {
        Reply reply;
        string text;
        // The device echoes the command line first; the last line is the reply.
        Assert.True(ReplyRaw.Parse(cmds, new CommandBaseTestPing(), Encoding.UTF8.GetBytes("PING 0\r\n0\r\n"), out reply));
        Assert.IsType<ReplyBaseTestPing>(reply);
        Assert.Equal(Reply.ReplyType.Ok, reply.reply_type);
        Assert.True(reply.GetParam("msg", out text));
        Assert.Equal("0", text);

        // A line beginning with ERROR still parses, as an Error reply whose msg is the whole line.
        Assert.True(ReplyRaw.Parse(cmds, new CommandBaseTestPing(), Encoding.UTF8.GetBytes("ERROR unknown\r\n"), out reply));
        Assert.Equal(Reply.ReplyType.Error, reply.reply_type);
        Assert.True(reply.GetParam("msg", out text));
        Assert.Equal("ERROR unknown", text);

        // No line end yet: the reply is incomplete.
        Assert.False(ReplyRaw.Parse(cmds, new CommandBaseTestPing(), Encoding.UTF8.GetBytes("0"), out reply));
    }

    [Fact]
    public void RawCommandParsingMatchesDeclaredId()
    {
        Command cmd;
        // The leading empty line is skipped and the trailing "partial", which has no line end, is
        // left alone; the first complete line picks the class by its id.
        Assert.True(CommandRaw.Parse(cmds, Encoding.UTF8.GetBytes("\r\nPING a  b\r\npartial"), out cmd));
        Assert.Equal(typeof(CommandBaseTestPing), cmd.GetType());
        Assert.Equal("a b", ((CommandBaseTestPing)cmd).text);
        // No class declares PONG as its CMD_ID, so nothing is parsed.
        Assert.False(CommandRaw.Parse(cmds, Encoding.UTF8.GetBytes("PONG\r\n"), out cmd));
    }

    [Fact]
    public void ProtocolByteHelpers()
    {
        byte[] buff = Encoding.ASCII.GetBytes("ECHO 0\r\n0\r\n\0\0");
        byte[] crlf = Encoding.ASCII.GetBytes("\r\n");
        // The first CR LF starts at index 6, right after "ECHO 0"; cut to those six bytes, the
        // buffer holds none, hence -1.
        Assert.Equal(6, buff.GetSequencePos(crlf));
        Assert.Equal(-1, buff.SubArray(0, 6).GetSequencePos(crlf));
        // SubArray takes a start and a length, so bytes 8 to 10 are the second line; given only a
        // start, it takes the rest.
        Assert.Equal("0\r\n", Encoding.ASCII.GetString(buff.SubArray(8, 3)));
        Assert.Equal(new[] { "b", "c" }, new[] { "a", "b", "c" }.SubArray(1));

        byte[] crc;
        Assert.True(StringUtils.StringToByteArray("0x1A2B3C4D".Replace("0x", ""), out crc));
        Assert.True(Arrays.ByteArraysAreEqual(new byte[] { 0x1A, 0x2B, 0x3C, 0x4D }, crc));
        // An odd digit count and a non-hex digit both fail rather than give a partial array.
        Assert.False(StringUtils.StringToByteArray("1A2", out crc));
        Assert.False(StringUtils.StringToByteArray("1G", out crc));
        Assert.False(Arrays.ByteArraysAreEqual(new byte[] { 1 }, null));

        Assert.True(StringUtils.IsAsciiAndLineBreaksOnly("FILE_CRC\r\n"));
        Assert.False(StringUtils.IsAsciiAndLineBreaksOnly("caf\u00e9"));
        Assert.False(Arrays.IsAsciiArray(new byte[] { 0x41, 0xC3 }));
    }

    [Fact]
    public void LockLimitedQueueRefusesCallersPastItsLength()
    {
        // One holder and one waiter fill a queue of two; a third caller is refused at once.
        var queue = new LockLimitedQueue(2);
        Assert.True(queue.TryEnter());
        var waiter = System.Threading.Tasks.Task.Run(() => { bool ok = queue.TryEnter(); if (ok) queue.Exit(); return ok; });
        try
        {
            // The counter counts the holder and every waiter, so two means the waiter is queued
            // and the queue is full before the third caller tries.
            Assert.True(DeviceStandIn.WaitFor(() => queue.counter == 2, 5000), "no waiter");
            var third = System.Threading.Tasks.Task.Run(() => queue.TryEnter(0));
            Assert.True(third.Wait(2000), "the third caller waited");
            Assert.False(third.Result);
        }
        finally
        {
            // In finally so the waiter is released and its task ends even when an assertion above
            // fails.
            queue.Exit();
        }
        Assert.True(waiter.Wait(5000) && waiter.Result);
        Assert.Equal(0, queue.counter);
    }

    [Fact]
    public void FileUtilsFindsAndDeletes()
    {
        string dir = Path.Combine(Path.GetTempPath(), "base_tests_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            File.WriteAllText(Path.Combine(dir, "fw_1.2.3.zip"), "abc");
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "x");
            System.Collections.Generic.List<string> files;
            // The extension is matched without regard to case, and notes.txt is left out.
            Assert.True(FileUtils.GetFilesByExtension(dir, ".ZIP", out files));
            Assert.Equal(new[] { Path.Combine(dir, "fw_1.2.3.zip") }, files);
            // The size is in bytes, the three characters written; after the delete the same call
            // gives -1.
            Assert.Equal(3, FileUtils.FileSize(files[0]));
            Assert.True(FileUtils.FileDeleteSafe(files[0], TimeSpan.FromSeconds(1)));
            Assert.Equal(-1, FileUtils.FileSize(files[0]));
            Assert.False(FileUtils.GetFilesByExtension(Path.Combine(dir, "none"), ".ZIP", out files));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}

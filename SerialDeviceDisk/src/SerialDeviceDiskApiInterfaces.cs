/*
 * Declares the command and reply shapes for a serial disk API. Commands that need only a path
 * share one base, while list, read and write commands declare their own parameters. Replies expose
 * parsed fields. The putter casts a reply to the file-write reply to check a chunk.
 */
using System.Collections.Generic;

namespace SerialDeviceDisk
{
    /// <summary>
    /// Shared by the five command interfaces that take only a path; none of them adds members.
    /// </summary>
    public interface ISerialDiskApiCmdWithPath
    {
        bool SetParams(string path);
        bool GetPath(out string path);
    }
    public interface ISerialDiskApiFileSizeCmd : ISerialDiskApiCmdWithPath
    {
    }
    public interface ISerialDiskApiFileChecksumCmd : ISerialDiskApiCmdWithPath
    {
    }
    public interface ISerialDiskApiFileDeleteCmd : ISerialDiskApiCmdWithPath
    {
    }
    public interface ISerialDiskApiDiskFolderDeleteContentsCmd : ISerialDiskApiCmdWithPath
    {
    }
    public interface ISerialDiskApiFolderItemsCountCmd : ISerialDiskApiCmdWithPath
    {
    }
    /// <summary>
    /// The format, disk-info and buffer-size commands declare no members, so they carry no
    /// parameters here.
    /// </summary>
    public interface ISerialDiskApiDiskFormatCmd
    {
    }
    public interface ISerialDiskApiDiskInfoCmd
    {
    }
    public interface ISerialDiskApiBufferSizesCmd
    {
    }
    public interface ISerialDiskApiFileListCmd
    {
        bool SetParams(string path, int offset, int max_files);
    }

    public interface ISerialDiskApiFileReadCmd
    {
        bool SetParams(string file_path, long offset, int max_bytes);
    }

    public interface ISerialDiskApiFileWriteCmd
    {
        /// <summary>
        /// The putter calls this twice per chunk: once with a one-byte dummy to measure command
        /// overhead, then with the bytes it actually read.
        /// </summary>
        bool SetParams(string file_path, long offset, byte[] bytes);
    }


    public interface ISerialDiskApiReplyBool
    {
        bool result_ok { get; }
    }

    /// <summary>
    /// Delete and folder-clear replies reduce to the single result_ok flag.
    /// </summary>
    public interface ISerialDiskApiFileDeleteReply : ISerialDiskApiReplyBool
    {
    }
    public interface ISerialDiskApiDiskFolderDeleteContentsReply : ISerialDiskApiReplyBool
    {
    }

    public interface ISerialDiskApiBufferSizesReply
    {
        int max_bytes_per_read { get; }
        int max_bytes_per_write { get; }
    }
    public interface ISerialDiskApiDiskInfotReply
    {
        int total_bytes { get; }
        int free_bytes { get; }
        int used_bytes { get; }
        bool disk_found { get; }
    }
    public interface ISerialDiskApiFolderItemsCountReply
    {
        int num_items { get; }
    }
    public interface ISerialDiskApiFileListReply
    {
        List<string> folders { get; }
        List<string> files { get; }
    }
    /// <summary>
    /// offset is an int, so replies cannot describe positions beyond int.MaxValue.
    /// </summary>
    public interface ISerialDiskApiFileReadReply
    {
        byte[] data_bytes { get; }
        int offset { get; }
    }
    /// <summary>
    /// The putter checks offset and bytes_written against the request before moving on.
    /// </summary>
    public interface ISerialDiskApiFileWriteReply
    {
        /// <summary>
        /// When offset and bytes_written match the request, the putter moves its offset to their
        /// sum. For example, offset 375 with 375 bytes written makes the next write start at 750.
        /// </summary>
        int bytes_written { get; }
        int offset { get; }
    }
    public interface ISerialDiskApiFileSizeReply
    {
        int file_size { get; }
    }
    public interface ISerialDiskApiFileChecksumReply
    {
        byte[] checksum { get; }
    }

}

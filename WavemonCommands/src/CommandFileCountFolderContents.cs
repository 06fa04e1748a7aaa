/*
 * Builds the FILE_COUNT_FOLDER_CONTENTS request on top of the single-path file command.
 */
using CommProtocol;
using SerialDeviceDisk;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandFileCountFolderContents : CommandFileSimpleOperation, ISerialDiskApiFolderItemsCountCmd, ISerialDiskApiCmdWithPath
    {
        public const string CMD_ID = "FILE_COUNT_FOLDER_CONTENTS";

        /// <summary>
        /// SetParameter skips an empty value, so this form carries no path until SetParams or
        /// ParseAndSetParams supplies one.
        /// </summary>
        public CommandFileCountFolderContents() : base(CMD_ID, string.Empty) { }
        public CommandFileCountFolderContents(string file_path) : base(CMD_ID, file_path) { }
    }
}

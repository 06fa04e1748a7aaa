/*
 * Holds the FILE_COUNT_FOLDER_CONTENTS reply and exposes the base's integer result as num_items
 * through the disk folder-count reply interface.
 */
using SerialDeviceDisk;
using WavemonSpecs;

namespace WavemonCommands
{
    public class ReplyFileCountFolderContents : ReplyWithOneIntParameter, ISerialDiskApiFolderItemsCountReply
    {
        private const string TAG = "NUM_ITEMS";

        public int num_items { get { return result_int; } }

        public ReplyFileCountFolderContents(string text) : base("FILE_COUNT_FOLDER_CONTENTS", TAG, text) { }
    }
}

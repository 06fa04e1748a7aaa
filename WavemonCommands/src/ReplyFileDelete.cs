/*
 * Passes a FILE_DEL reply to ReplyWithOneBoolParameter, stored under the tag deleted.
 */
using CommProtocol;
using SerialDeviceDisk;


namespace WavemonCommands
{
    public class ReplyFileDelete : ReplyWithOneBoolParameter, ISerialDiskApiFileDeleteReply
    {
        const string TAG = "deleted";

        public ReplyFileDelete(string text) : base("FILE_DEL", TAG, text) { }
    }
}

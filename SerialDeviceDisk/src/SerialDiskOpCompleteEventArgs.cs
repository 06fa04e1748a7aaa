/*
 * Reports the end of a disk operation. transfer_ok is true only when a comparer exists and shows
 * the copies synchronized, and the elapsed time defaults to -1 when not given.
 */
using System;
using Utils;

namespace SerialDeviceDisk
{
    public class SerialDiskOpCompleteEventArgs : EventArgs
    {
        public SerialDiskFileComparer file_comparer;
        public bool transfer_ok;
        public double total_time_seconds;

        public SerialDiskOpCompleteEventArgs(SerialDiskFileComparer file_comparer_, double total_seconds_ = -1)
        {
            this.file_comparer = file_comparer_;
            this.transfer_ok = (file_comparer_ != null && file_comparer_.are_synchronized == DataUtils.TriStateBool.True);
            this.total_time_seconds = total_seconds_;
        }
    }

}

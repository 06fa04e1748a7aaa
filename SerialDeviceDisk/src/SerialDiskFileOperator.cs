/*
 * Base for the disk file operations: it keeps the SerialDisk used for commands and exposes
 * completion and progress events, which subclasses raise through the two overridable methods.
 */
using System;
using System.ComponentModel;
using SerialDev;
using Utils;

namespace SerialDeviceDisk
{
    public class SerialDiskFileOperator : DataUpdater
    {
        public event EventHandler<SerialDiskOpCompleteEventArgs> DiskOpComplete;
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        #region protected consts
        /// <summary>
        /// This is the failure budget for the transfer loops. Because successes decrement the
        /// count, it bounds net failures rather than total failures.
        /// </summary>
        protected const int FILE_RETR_MAX_ERRORS = 5;
        #endregion

        #region protected vars
        protected SerialDisk _disk;
        #endregion

        #region constructors
        public SerialDiskFileOperator(SerialDisk disk)
        {
            this._disk = disk;
        }
        #endregion

        #region protected overridables
        protected virtual void RaiseOperationCompletedEvent(SerialDiskOpCompleteEventArgs args)
        {
            DiskOpComplete.SafeInvoke(this, args);
        }

        protected virtual void RaiseProgressChangedEvent(ProgressChangedEventArgs args)
        {
            ProgressChanged.SafeInvoke(this, args);
        }

        #endregion
    }
}

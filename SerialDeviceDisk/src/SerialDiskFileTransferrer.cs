/*
 * Provides the shared machinery for uploads and downloads. It owns a BackgroundWorker whose DoWork
 * runs the subclass's TransferFileInBckWorkerTask, and StartTransfer hands that method the two
 * paths in a dictionary. Worker progress is forwarded as this object's ProgressChanged event, and
 * subclasses call the helpers here to validate paths, look for copies that are already
 * synchronized, and raise the completion event at the end of each run. One instance runs only one
 * transfer at a time, because StartTransfer refuses while the worker is busy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using FileSystem;
using Utils;

namespace SerialDeviceDisk
{
    public abstract class SerialDiskFileTransferrer : SerialDiskFileOperator
    {

        #region protected consts
        /// <summary>
        /// These keys link the dictionary built in StartTransfer with the lookups in GetParameters.
        /// </summary>
        protected const string REMOTE_PATH_STR = "remote_path";
        protected const string LOCAL_FILE_PATH_STR = "local_path";
        #endregion

        #region protected vars
        private BackgroundWorker _bck_worker;
        /// <summary>
        /// The download reads this once per transfer, while the upload reads it again for every
        /// chunk, so SetMaxBytesPerPackage affects a running upload from its next chunk onward.
        /// </summary>
        protected int _device_transfer_buffer_size;
        #endregion

        #region properties
        public bool is_busy
        {
            get
            {
                return this._bck_worker != null && this._bck_worker.IsBusy;
            }
        }
        #endregion

        #region constructor
        public SerialDiskFileTransferrer(SerialDisk disk, int device_tranfer_buffer_size_bytes)
            : base(disk)
        {
            this._bck_worker = new BackgroundWorker();
            this._bck_worker.WorkerSupportsCancellation = true;
            // BackgroundWorker raises ProgressChanged on the synchronization context captured by
            // RunWorkerAsync, so forwarded progress reaches subscribers there rather than on the
            // worker thread.
            this._bck_worker.ProgressChanged += new ProgressChangedEventHandler(_bck_worker_ProgressChanged);
            this._bck_worker.WorkerReportsProgress = true;
            // Binding the abstract method means each subclass's own transfer loop runs on the
            // worker thread.
            this._bck_worker.DoWork += new DoWorkEventHandler(TransferFileInBckWorkerTask);
            this._device_transfer_buffer_size = device_tranfer_buffer_size_bytes;
        }
        #endregion

        #region public

        public bool SetMaxBytesPerPackage(int max_bytes_per_package)
        {
            bool result = false;

            // Zero and negative sizes are rejected, and the current size is kept.
            if (max_bytes_per_package > 0)
            {
                this._device_transfer_buffer_size = max_bytes_per_package;
                result = true;
                DebugUtils.Trace("SerialDisk - One file transfer buffer size set to {0}", FileInfoFormatString.GetReadableDiskSpace(this._device_transfer_buffer_size));
            }

            return result;
        }

        protected bool StartTransfer(String pc_file_path, String device_file_path)
        {
            bool result = false;

            // The method returns false without queuing anything while a transfer is running or
            // when either path is null or empty.
            if (!this.is_busy && !String.IsNullOrEmpty(pc_file_path) && !String.IsNullOrEmpty(device_file_path))
            {
                Dictionary<string, object> input_parameters = new Dictionary<string, object>();
                input_parameters.Add(SerialDiskFileTransferrer.LOCAL_FILE_PATH_STR, pc_file_path);
                input_parameters.Add(SerialDiskFileTransferrer.REMOTE_PATH_STR, device_file_path);

                this._bck_worker.RunWorkerAsync(input_parameters);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// This only requests cancellation; the transfer loops stop at their next
        /// CancellationPending check.
        /// </summary>
        internal void Cancel()
        {
            if (_bck_worker != null && 
                _bck_worker.IsBusy)
            {                    
                 _bck_worker.CancelAsync();
            }
        }
        #endregion

        #region events
        void _bck_worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.RaiseProgressChangedEvent(e);
        }

        protected void RaiseTransferCompleteEvents(SerialDiskFileComparer comparer, TimeSpan duration)
        {
            SerialDiskOpCompleteEventArgs e = new SerialDiskOpCompleteEventArgs(comparer, duration.TotalSeconds);

            if (this._bck_worker.WorkerReportsProgress)
            {
                // WorkerReportsProgress is set in the constructor, so 100 percent is always
                // reported before completion, even for a transfer that failed.
                this._bck_worker.ReportProgress(100);
            }

            if (comparer == null)
            { // task abort without actually doing anything
                DebugUtils.Trace("SerialDisk - File transfer FAILED after {0}", StringUtils.FormatTimeSpan(duration, 0));
            }
            else
            {
                // The speed uses the PC file's size for both directions. For example, 10000 bytes
                // in 4 seconds gives 2500 per second.
                long speed = (long)(1.0 * FileUtils.FileSize(comparer.pc.path) / duration.TotalSeconds);
                DebugUtils.Trace("SerialDisk - File {0} transferred in {1} @ ~{2}", Path.GetFileName(comparer.device.path), StringUtils.FormatTimeSpan(duration, 0), FileInfoFormatString.GetReadableSpeed(speed)); 

                if (comparer.are_synchronized != DataUtils.TriStateBool.True)
                {
                    DebugUtils.Trace("SerialDisk - ERROR! File {0} copies DO NOT MATCH after transfer", Path.GetFileName(comparer.device.path));
                }
            }

            this.RaiseOperationCompletedEvent(e);
        }
        #endregion

        #region protected

        protected bool GetParameters(Dictionary<string, object> arguments, out string local_file_path, out string remote_path)
        {
            object tmp = null;
            local_file_path = null;
            remote_path = null;

            // A missing key leaves its path null, so the method returns false instead of throwing.
            if (arguments.TryGetValue(LOCAL_FILE_PATH_STR, out tmp))
            {
                local_file_path = (string)tmp;
            }
            if (arguments.TryGetValue(REMOTE_PATH_STR, out tmp))
            {
                remote_path = (string)tmp;
            }

            return (!String.IsNullOrEmpty(local_file_path) && !String.IsNullOrEmpty(remote_path));
        }

        /// <summary>
        /// Search for matching files locally and in the device. If matches are found, there's no need to transfer
        /// again
        /// </summary>
        protected bool MatchingFilesFound(string local_file_path, string remote_path, out SerialDiskFileComparer file_comparer)
        {
            // The comparer is created even when the method returns false, so callers can read its
            // PC and device existence.
            bool files_exist = false;
            file_comparer = new SerialDiskFileComparer(this._disk, remote_path, local_file_path);
            // The files count as matching only when the sync check reports True; a result of False
            // or Unknown leads to a transfer.
            file_comparer.SyncCheckBlocking(5000);

            if (file_comparer.are_synchronized == DataUtils.TriStateBool.True)
            { // all files are created and synchronized 
                files_exist = true;
                DebugUtils.Trace("SerialDisk - Exact copies of {0} found in device and PC. Won't transfer again.", Path.GetFileName(remote_path));
            }

            return files_exist;
        }
        protected bool FileNameAreValid(string local_file_path, string remote_path)
        {
            bool ok = false;
            // The extension length includes the dot, so a limit of 4 allows three characters:
            // ".TXT" is 4.
            int extension_size = Path.GetExtension(remote_path).Length;
            // The name is taken after the last remote separator, or the whole path when there is
            // none, since LastIndexOf then gives -1. For "DATA/LOG1.TXT" this gives 8 - 4 = 4
            // characters.
            int name_size = remote_path.Substring(remote_path.LastIndexOf(_disk.remote_path_separator) + 1).Length - extension_size;

            if (String.IsNullOrEmpty(local_file_path) || String.IsNullOrEmpty(remote_path))
            { 
                DebugUtils.Trace("SerialDisk - Transfer ERROR. Empty file name.");
            }
            else if (extension_size > 4)
            {
                DebugUtils.Trace("SerialDisk - Transfer " + Path.GetFileName(remote_path) + " ERROR. Extension of the remote file has more than 3 characters.");
            }
            else if (name_size > 8)
            {
                DebugUtils.Trace("SerialDisk - Transfer " + Path.GetFileName(remote_path) + " ERROR. Name of the remote file has more than 8 characters.");
            }
            else
            {
                ok = true;
            }

            return ok;
        }
        #endregion

        #region protected orverride
        protected abstract void TransferFileInBckWorkerTask(object sender, DoWorkEventArgs e);
        #endregion

    }// class

}// ns

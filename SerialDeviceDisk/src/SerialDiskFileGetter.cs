/*
 * Downloads one file from the serial device to the PC on the background worker started by the base
 * class. The worker checks the parameters and the 8.3 remote name, then stops early if the
 * comparer reports both copies already synchronized. Otherwise it removes a differing local copy,
 * reads the device file's size and checksum, and requests fixed-size chunks by offset, handing
 * each accepted reply to the comparer's PC side through ProcessTransaction. It ends with a
 * blocking sync check, and the completion event is raised whether or not any data moved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using SerialDev;
using CommProtocol;
using static SerialDev.CommsImplementation;
using Utils;
using FileSystem;


namespace SerialDeviceDisk
{
    public class SerialDiskFileGetter : SerialDiskFileTransferrer
    {
        public SerialDiskFileGetter(SerialDisk disk, int device_in_buffer_size_bytes)
            : base(disk, device_in_buffer_size_bytes)
        {

        }

        /// <summary>
        /// Returns true only when the worker was started; the outcome of the download comes later
        /// through DiskOpComplete.
        /// </summary>
        public bool GetFile(string pc_file_path, string device_file_path)
        {
            return this.StartTransfer(pc_file_path, device_file_path);
        }

        protected override void TransferFileInBckWorkerTask(object sender, DoWorkEventArgs e)
        {
            SerialDiskFileComparer file_comparer = null;
            string local_file_path = null;
            string remote_path = null;
            int error_count = 0;
            long offset = 0;
            Reply reply = null;
            // The buffer size is read once here, so each request asks for 75% of it, rounded down:
            // a 512-byte buffer gives 384 bytes per chunk.
            int trans_bytes = (int)Math.Floor(_device_transfer_buffer_size * 75m/100m);
            BackgroundWorker task_worker = sender as BackgroundWorker;
            DateTime time = DateTime.Now;
            
            // When either of the first two checks fails, file_comparer stays null, and
            // RaiseTransferCompleteEvents reports a null comparer as a transfer that did nothing.
            if (!this.GetParameters(e.Argument as Dictionary<string, object>, out local_file_path, out remote_path))
            {
                DebugUtils.Trace("Serial Disk - GetFile ERROR: Invalid parameters");
            }
            else if (!this.FileNameAreValid(local_file_path, remote_path))
            {
                DebugUtils.Trace("Serial Disk - GetFile ERROR: {0} -> {1}: invalid file name.", Path.GetFileName(remote_path), Path.GetFileName(local_file_path));
            }
            else if (!this.MatchingFilesFound(local_file_path, remote_path, out file_comparer))
            {
                // Inside this branch MatchingFilesFound has always created the comparer, so its
                // device and PC sides can be read without a null check.
                if (file_comparer.device.exists != DataUtils.TriStateBool.True)
                {
                    DebugUtils.Trace("Serial Disk - GetFile ERROR {0}: file not found in the device.", Path.GetFileName(remote_path)); 
                }
                else
                {
                    if (file_comparer.pc.exists == DataUtils.TriStateBool.True)
                    {
                        // A local file that exists but does not match is removed before any chunk
                        // is fetched, with a four-second limit on the delete.
                        FileUtils.FileDeleteSafe(local_file_path, new TimeSpan(0, 0, 4));
                        DebugUtils.Trace("Serial Disk - GetFile {0}: found a file with the same name but different content in the PC destination folder, it was deleted.", Path.GetFileName(remote_path));
                    }
                    // The device size bounds the loop and scales the progress percentage. If
                    // either query fails, no chunk is requested, and the final sync check is
                    // skipped as well.
                    if (file_comparer.device.RetrieveSize(5000) && file_comparer.device.RetrieveChecksum())
                    {
                        // The loop stops on cancellation, disconnection, a confirmed sync, the
                        // error budget running out, or the offset reaching the device size.
                        while ((!task_worker.CancellationPending && this._disk.comms.is_connected) &&
                               (file_comparer.are_synchronized != DataUtils.TriStateBool.True && error_count < FILE_RETR_MAX_ERRORS && offset < file_comparer.device.size_bytes))
                        {// while not finished
                            bool transaction = false;
                            Command api_get = null;
                            // A fresh timeout is built for every chunk, so each request gets its
                            // own 2000 window counted from the start of that request.
                            DeviceTransactionTimeout timeout = new DeviceTransactionTimeout(2000,
                                                                                            DeviceTransactionTimeout.TimeoutType.FromOperationStart);
                            
                            if (this._disk.api.GetCmdFileRead(remote_path, offset, trans_bytes, out api_get))
                            { // Got the command, lets just keep on this train until work is done
                                if (this._disk.comms.MakeTransferIfConnected(api_get,  // request from device a transfer
                                                                             timeout,  // maximum wait
                                                                             new ReplyParser(this._disk.ParseResponse),   // parser which will return the reply in the same transaction
                                                                             out reply) == TransactionResult.Ok                         // store reply here
                                    && reply.reply_type == Reply.ReplyType.Ok
                                )
                                {
                                    // A reply that is not a file-read reply gives null here, and
                                    // is then counted as a failed chunk.
                                    ISerialDiskApiFileReadReply reply_for_read_api = reply as ISerialDiskApiFileReadReply;
                                    // The reply must start exactly at the requested offset.
                                    // Otherwise the chunk counts as a failure and the same offset
                                    // is asked for again on the next pass.
                                    if (reply_for_read_api != null &&
                                        offset == reply_for_read_api.offset &&   // continuity = can be put together assembling on top of existing one
                                        file_comparer.pc.ProcessTransaction(reply_for_read_api) 
                                    )
                                    {// put it together
                                        // The offset grows by the bytes actually returned, which
                                        // can be fewer than trans_bytes. For example, offset 384
                                        // plus a 216-byte final chunk gives 600.
                                        offset = reply_for_read_api.offset + reply_for_read_api.data_bytes.Length;
                                        // A success takes one error off the count rather than
                                        // clearing it. Five failures in a row end the loop, while
                                        // alternating failures and successes never build up.
                                        error_count = Math.Max(0, error_count - 1);
                                        transaction = true;

                                        SerialDiskTransferredDataUserState user_state = new SerialDiskTransferredDataUserState(reply_for_read_api.data_bytes);
                                        if (task_worker.WorkerReportsProgress)
                                        {
                                            // For example, an offset of 384 in a 1000-byte file
                                            // reports 38 percent, with this chunk's bytes as the
                                            // user state.
                                            task_worker.ReportProgress((int)(100.0 * offset / file_comparer.device.size_bytes), user_state);
                                        }
                                    }
                                }
                            }

                            if (!transaction)
                            {
                                error_count++;
                            }

                        } // while loop (transfers

                        // This check sets are_synchronized, which decides transfer_ok in the
                        // completion event arguments.
                        file_comparer.SyncCheckBlocking(5000);
                    }
                }
            }

            if (task_worker.CancellationPending)
            {
                // Setting e.Cancel marks the worker result as cancelled. The completion event
                // below is still raised.
                e.Cancel = true;
            }

            TimeSpan transfer_duration = DateTime.Now - time;
            this.RaiseTransferCompleteEvents(file_comparer, transfer_duration);
        }
    }
}

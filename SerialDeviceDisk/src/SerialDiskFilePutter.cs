/*
 * Uploads one PC file to the device on the base class's background worker. After the same
 * parameter, name and already-synchronized checks as the download, it deletes any device file at
 * the target path and then sends the local file chunk by chunk through TransferChunk. In
 * TransferChunk, each write command carries the bytes at the current offset, and the device's
 * reply must echo that offset and byte count. Once every byte is acknowledged, a blocking sync
 * check runs, and the remote copy is deleted unless the comparer confirms the two files match. The
 * completion event is raised on every path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using FileSystem;
using SerialDev;
using static SerialDev.CommsImplementation;
using Utils;
using CommProtocol;

namespace SerialDeviceDisk
{
    public class SerialDiskFilePutter : SerialDiskFileTransferrer
    {
        #region constructors
        public SerialDiskFilePutter(SerialDisk disk, int device_in_buffer_size_bytes)
            : base(disk, device_in_buffer_size_bytes)
        {

        }
        #endregion


        /// <summary>
        /// Returns true only when the worker was started; the result arrives through
        /// DiskOpComplete.
        /// </summary>
        public bool Put(string pc_file_path, string device_file_path)
        {
            return this.StartTransfer(pc_file_path, device_file_path);
        }

        #region protected overrides
        protected override void TransferFileInBckWorkerTask(object sender, DoWorkEventArgs e)
        {
            SerialDiskFileComparer file_comparer = null;
            int error_count = 0;
            BinaryReader bin_reader;
            FileStream input_stream;
            string local_file_path = null;
            // TransferChunk advances this by reference only after the device acknowledges a chunk,
            // so a failed chunk is retried from the same position.
            int offset = 0;
            DateTime time = DateTime.Now;
            string remote_path = null;
            
            BackgroundWorker task_worker = sender as BackgroundWorker;


            if (!this.GetParameters(e.Argument as Dictionary<string, object>, out local_file_path, out remote_path))
            {
                DebugUtils.Trace("SerialDiskFilePutter ERROR: Invalid parameters");
            }
            else if (!this.FileNameAreValid(local_file_path, remote_path))
            {
                DebugUtils.Trace("SerialDiskFilePutter ERROR: {0} -> {1}: invalid file name.", Path.GetFileName(local_file_path), Path.GetFileName(remote_path));
            }
            else if (!this.MatchingFilesFound(local_file_path, remote_path, out file_comparer))
            {
                // The comparer exists in this branch; an upload needs only the PC copy to exist.
                if (file_comparer.pc.exists != DataUtils.TriStateBool.True)
                {
                    DebugUtils.Trace("SerialDiskFilePutter ERROR {0}: file not found in PC.", Path.GetFileName(local_file_path));
                }
                else
                {
                    // Clearing the target first means the chunks written from offset 0 upward do
                    // not land on top of older device content.
                    this.DeleteRemoteFileIfExists(file_comparer);

                    int max_bytes_per_frame = GetMaxBytesPerFrame(local_file_path, 50);
                    long local_file_size = FileUtils.FileSize(local_file_path);

                    // The stream stays open for the whole loop, and TransferChunk seeks within it
                    // on every chunk.
                    input_stream = new FileStream(local_file_path, FileMode.Open, System.IO.FileAccess.Read);
                    bin_reader = new BinaryReader(input_stream);

                    // The loop ends on cancellation, when the whole file is acknowledged, or when
                    // net failures reach FILE_RETR_MAX_ERRORS.
                    while (!task_worker.CancellationPending &&
                           offset < local_file_size &&
                           error_count < FILE_RETR_MAX_ERRORS)
                    {// while not finished
                        byte[] transferred_bytes;
                        bool chunk_transfer_ok = this.TransferChunk(remote_path, bin_reader, ref offset, out transferred_bytes);

                        if (!chunk_transfer_ok)
                        {
                            error_count++;
                            DebugUtils.Trace("SerialDiskFilePutter - " + Path.GetFileName(remote_path) + " packet ERROR");
                        }
                        else
                        {
                            // A success lowers a nonzero error count by one and logs that the
                            // channel recovered.
                            if (error_count > 0) { error_count--; DebugUtils.Trace("SerialDiskFilePutter - " + Path.GetFileName(remote_path) + ". Channel recovered. Put file packet OK."); };

                            SerialDiskTransferredDataUserState user_state = new SerialDiskTransferredDataUserState(transferred_bytes);

                            if (task_worker.WorkerReportsProgress)
                            {
                                // For example, after 720 of 1000 bytes the worker reports 72
                                // percent.
                                task_worker.ReportProgress((int)(100.0 * offset / local_file_size), user_state);
                            }
                        }
                    } // while loop (transfers

                    bin_reader.Close();
                    input_stream.Close();

                    // Integrity is checked only when every byte was acknowledged. A cancelled or
                    // failed upload gets no check or cleanup here.
                    if (offset == local_file_size)
                    {// transfer finished, check integrity
                        // A failed check, an undetermined result and a confirmed mismatch all lead
                        // to the same non-blocking delete of the remote file.
                        if (!file_comparer.SyncCheckBlocking(5000))
                        {
                            DebugUtils.Trace("SerialDiskFilePutter - ERROR: Failed to verify integrity after downloading. Will delete remote file");
                            this._disk.DeleteFileNonBlocking(remote_path, null);
                        }
                        else if (file_comparer.are_synchronized == DataUtils.TriStateBool.Unknown)
                        {// download done, but comparer was not able to establish integrity
                            DebugUtils.Trace("SerialDiskFilePutter - ERROR: failed to establish file integrity after downloading. Will delete remote file");
                            this._disk.DeleteFileNonBlocking(remote_path, null);
                        }
                        else if (file_comparer.are_synchronized == DataUtils.TriStateBool.False)
                        { // file differs!!! delete it
                            DebugUtils.Trace("SerialDiskFilePutter - ERROR: Files do not match after downloading. Will delete remote file");
                            this._disk.DeleteFileNonBlocking(remote_path, null);
                        }
                    } // if finished = ok
                }
            }

            if (task_worker.CancellationPending)
            {
                e.Cancel = true;
            }

            TimeSpan transfer_duration = DateTime.Now - time;
            this.RaiseTransferCompleteEvents(file_comparer, transfer_duration);
        }// func
        #endregion

        #region protected
        /// <summary>
        /// Transfer a chunks of file content from pc to device
        /// </summary>
        protected bool TransferChunk(string remote_path, BinaryReader file_bin_reader, ref int offset, out byte[] transferred_bytes)
        {
            Reply reply = null;
            bool result = false;
            Command api_command;

            // Starting at int.MaxValue means that if the probe command below cannot be built,
            // nothing is read or sent, and the method returns false.
            int overhead_bytes = int.MaxValue;
            transferred_bytes = new byte[0];

            // The probe is a write command with a one-byte payload, built only to measure how much
            // of the device buffer the command itself takes up.
            if (this._disk.api.GetCmdFileWrite(remote_path, offset, new byte[1] {0x00}, out api_command))
            {
                overhead_bytes = api_command.ToString().Length; // subtract the overhead taken up by the command part
                // The number of digits in the buffer size, minus one, is added as room for the
                // byte count the device sends back.
                overhead_bytes += this._device_transfer_buffer_size.ToString().Length - 1;   // subtract the overhead of bytes that'll be used to return amount of things written

                // For example, a 512-byte buffer and a 30-character probe give 30 + (3 - 1) = 32
                // bytes of overhead, so 480 are usable.
                int usable_bytes = this._device_transfer_buffer_size - overhead_bytes;

                // Continuing the example, floor(480 * 0.75) = 360 bytes are read for this chunk.
                int transfer_bytes = (int)Math.Floor(usable_bytes * 75m/100m);    // keep a small margin

                if (usable_bytes <= 0)
                {
                    DebugUtils.Trace("SerialDiskFilePutter - ERROR: buffers too small to send any data to the device (considering overhead and device buffer sizes). Most likely software error.");
                }
                else
                {
                    byte[] transfer_data = new byte[transfer_bytes];
                    // Seeking to the offset on every call makes a retried chunk re-read exactly
                    // the same bytes.
                    file_bin_reader.BaseStream.Seek(offset, SeekOrigin.Begin);
                    int valid_bytes = file_bin_reader.Read(transfer_data, 0, transfer_bytes);
                    
                    // Near the end of the file Read returns fewer bytes. With 1000 bytes, offset
                    // 720 and 360 requested, 280 come back, and the array is trimmed so the
                    // command carries only real data.
                    if (valid_bytes != transfer_bytes)
                    {
                        Array.Resize(ref transfer_data, valid_bytes);
                    }

                    // The real command is built again with the actual data, since its size differs
                    // from the probe's.
                    if (this._disk.api.GetCmdFileWrite(remote_path, offset, transfer_data, out api_command))
                    {
                        DeviceTransactionTimeout timeout = new DeviceTransactionTimeout(2000,
                                                                                        DeviceTransactionTimeout.TimeoutType.FromOperationStart);

                        if (this._disk.comms.MakeTransferIfConnected(api_command,                                         // request from device a transfer
                                                                     timeout,                                             // maximum wait
                                                                     new ReplyParser(_disk.ParseResponse),   // parser which will return the reply in the same transaction
                                                                     out reply) == TransactionResult.Ok                           // store reply here
                                                                     && reply.reply_type == Reply.ReplyType.Ok
                                )
                        {
                            // Gives null for a reply of another kind, which is reported as an
                            // error below.
                            ISerialDiskApiFileWriteReply write_reply = reply as ISerialDiskApiFileWriteReply;

                            if (write_reply == null)
                            {
                                DebugUtils.Trace("SerialDiskFilePutter ERROR: unexpected reply type to file write command.");
                            }
                            else if (write_reply.bytes_written == valid_bytes && 
                                write_reply.offset == offset)
                            {
                                offset = write_reply.offset + write_reply.bytes_written;
                                result = true;
                            }
                            else
                            {
                                DebugUtils.Trace("SerialDiskFilePutter ERROR: Cmd/reply mismatch! Offset = {0}/{1} Count = {2}/{3}", offset, write_reply.offset, valid_bytes, write_reply.bytes_written);
                            }

                            // The data is handed back whenever an Ok reply arrived, even on a
                            // mismatch; the caller uses it only when the result is true.
                            transferred_bytes = transfer_data;
                        }
                    }
                }
            }

            // The result is true only when the device acknowledged this exact chunk.
            return result;
        }

        private int GetMaxBytesPerFrame(string local_file_path, int MIN_BYTES_PER_FRAME)
        {
            // The result is three quarters of the buffer minus 10, but never below the minimum. A
            // 512-byte buffer gives 374; a 40-byte buffer gives 20, so the minimum of 50 is
            // returned.
            return Math.Max(MIN_BYTES_PER_FRAME, (3 * this._device_transfer_buffer_size) / 4 - 10);
        }

        
        /// <summary>
        /// Deletes the remote file unless it is known not to exist
        /// </summary>
        private bool DeleteRemoteFileIfExists(SerialDiskFileComparer comparer)
        {
            // An existence of Unknown is resolved first, with a 5000 limit, so a file known to be
            // absent is not deleted for nothing.
            if (comparer.device.exists == DataUtils.TriStateBool.Unknown)
            {
                comparer.device.CheckExistence(5000);
            }

            // A delete is attempted when the file exists and also when its existence is still
            // unknown after the check.
            if (comparer.device.exists != DataUtils.TriStateBool.False)
            {
                this._disk.DeleteFileBlocking(comparer.device.path);

                // Existence is checked again after the blocking delete, so the result reflects the
                // device's state rather than the delete call.
                comparer.device.CheckExistence(5000);

                if (comparer.device.exists == DataUtils.TriStateBool.False)
                {
                    DebugUtils.Trace("SerialDiskFilePutter - " + Path.GetFileName(comparer.device.path) + ": found a file with the same name but different content in the device. It was deleted.");
                }
                else
                {
                    DebugUtils.Trace("SerialDiskFilePutter - " + Path.GetFileName(comparer.device.path) + ": Failed to delete a previosly existing file with the same name in the device.");
                }
            }

            // The method returns true only when the device confirms the file is absent.
            return (comparer.device.exists == DataUtils.TriStateBool.False); // true = doesn't exist after all
        }
        #endregion
    }
}

using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Utils;

namespace SerialDeviceDisk
{
  /// <summary>
  /// Transfers files from the device to the PC
  /// </summary>
  class SerialDiskFileGetter : SerialDiskFileTransferrer
  {
    /// <summary>
    /// Set by Cancel and read before each segment request, so cancelling takes effect at the next
    /// segment, not during one already sent.
    /// </summary>
    bool _cancel = false;

    /// <summary>
    /// Information about the file being transmitted
    /// </summary>
    internal SerialDiskFileTransfer _pending_transfer = null;

    /// <summary>
    /// Informs if an operation is in progress
    /// </summary>
    public override bool is_busy
    {
      get
      {
        // Busy only while a transfer exists and has not finished; a getter that never started is
        // not busy.
        return _pending_transfer != null && !_pending_transfer.finished;
      }
    }

    /// <param name="disk">Serial disk object where the file transfer is carried by</param>
    /// <param name="max_bytes_read"></param>
    public SerialDiskFileGetter(SerialDisk disk, Int32 max_bytes_read)
      : base(disk, max_bytes_read)
    {
    }

    /// <summary>
    /// Requests the contents of a file to be fetched from the device and stored to a PC file
    /// </summary>
    /// <param name="local_file">File in the PC that receives the contents</param>
    /// <param name="remote_path">File in the device that is read</param>
    public override void GetFile(string local_file, string remote_path)
    {
      // Only one transfer per getter at a time; a second request is refused and reported as a
      // failed operation.
      if (!is_busy)
      {
        _pending_transfer = new SerialDiskFileTransfer(remote_path, local_file);
        _cancel = false;

        //~Figure out file length
        RetrieveDevicePointerCheckpoints(remote_path);

        // Segment 0 is read from the first position in the list built from the file size.
        GetFileSegment(0);
      }
      else
      {
        _disk.comms._trace.Add(new Utils.Events.Arg<string>("SerialDiskFileGetter - Request to fetch file denied - Previous transfer not yet finished"));
        ReportOpComplete(false);
        return;
      }
    }

    /// <summary>
    /// Cancels file transfers
    /// </summary>
    public override void Cancel()
    {
      _cancel = true;
    }


    /// <summary>
    /// Determines how big the file and makes a list of offsets for each packet being transmitted
    /// </summary>
    /// <param name="remote_path">File in the device that is read</param>
    private void RetrieveDevicePointerCheckpoints(string remote_path)
    {
      this.OnProgressChanged(0);

      CommProtocol.Command cmd_file_size;
      if (_disk.api.GetCmdFileSize(remote_path, out cmd_file_size))
      {
        CommProtocol.Reply answer;
        // The file size sets the positions of the segments and the total byte count that marks the
        // end of the transfer.
        if (_disk.comms.RunOperationBlocking(cmd_file_size, out answer, this.operation_complete, 3000) == CommProtocol.TransactionResult.success)
        {
          ISerialDiskApiFileSizeReply answer2 = answer as ISerialDiskApiFileSizeReply;
          if (answer2.IsSizeValid())
          {
            // The size is narrowed to Int32, so this path only handles files whose size fits in
            // Int32.
            ReportFileSize(remote_path, (Int32)answer2.file_size_bytes);
          }
        }
      }
    }

    /// <summary>
    /// Sends the request to read a segment of the file
    /// </summary>
    /// <param name="segment_id"></param>
    private void GetFileSegment(Int32 segment_id)
    {
      if (_cancel)
      {
        ReportOpComplete(false);
        return;
      }

      //Build the command
      CommProtocol.Command cmd;
      // Each segment is read from its own stored position, at most _max_bytes_per_read bytes long.
      if (!_disk.api.GetCmdFileRead(_pending_transfer.device_file, (Int64)_pending_transfer._positions_in_device[segment_id], _max_bytes_per_read, out cmd))
      {
        ReportOpComplete(false);
        return;
      }

      // The timeout grows with the segment size, and the reply is handled on the callback that
      // requests the next segment.
      _disk.comms.RunOperationNonBlocking(cmd, Timeout_for_bytes(_max_bytes_per_read), GetFileSegment_DeviceResponded);
    }


    /// <summary>
    /// The device has responded with a buffer containing data. This method validates
    /// the response, adds the data to the file contents buffer, and if there is more
    /// data to be tranferred, requests the next segment to be transmitted.
    /// Otherwise, requests the file to be saved to the PC.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="event_args"></param>
    private void GetFileSegment_DeviceResponded(object sender, CommProtocol.TransactionEventArgs event_args)
    {
      try
      {
        //Check if the answer is consistent    
        if (!event_args.is_success)
          throw new Utils.InvalidOperationException("Command GetFileSegment_DeviceResponded: answer data is invalid");

        // Each segment is appended in order, so segments must be requested one at a time, each
        // after the previous reply.
        _pending_transfer.bytes.AddRange(((Serial_IAP.Protocol.ISerialFileRead)event_args.answer).data);
        ReportProgress(_pending_transfer.bytes.Count, _pending_transfer.bytes_to_transmit);

        // The file is written to the PC only when exactly the expected number of bytes has
        // arrived; until then the data stays in memory.
        if (_pending_transfer.bytes.Count == _pending_transfer.bytes_to_transmit)
        {
          //Finished transfer
          File.WriteAllBytes(_pending_transfer._pc_file, _pending_transfer.bytes.ToArray());

          this.OnProgressChanged(_pending_transfer.bytes_to_transmit, result: true);
          ReportOpComplete(true);
          return;
        }
        else if (_pending_transfer.bytes.Count > _pending_transfer.bytes_to_transmit)
        {
          //Something wrong
          this.OnProgressChanged(_pending_transfer.bytes.Count, result: false);
          ReportOpComplete(false);
          return;
        }

        GetFileSegment(_pending_transfer._bytes_read);
      }
      catch (Exception e)
      {
        // Exceptions here, including a failed reply, are reported and the transfer completes as
        // failed.
        Utils.ExceptionUtils.ReportProblem(e);
        ReportOpComplete(false);
      }
    }
  }
}

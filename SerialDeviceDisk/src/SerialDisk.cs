using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Utils;
using FileSystem;

namespace SerialDeviceDisk
{
  public class SerialDisk : SerialDev.DeviceLogicalComponent
  {
    #region Private fields

    /// <summary>
    /// Undefined until the disk info or a folder listing has been received, and reset to undefined
    /// on disconnect.
    /// </summary>
    private DataUtils.TriStateBool _has_disk;
    private Int64 _total_bytes;
    private Int64 _used_bytes;
    private Int64 _free_bytes;
    private bool _disk_stats_are_valid;
    private string _device_root_folder;
    private bool _remote_folder_info_is_valid;
    private DiskFolderContent _remote_folder_content;
    private WatchedFolder _local_folder;
    /// <summary>
    /// Active file transfers; every access is under a lock on this list because transfers complete
    /// on other threads.
    /// </summary>
    private List<SerialDiskFileTransferrer> _file_transfers = new List<SerialDiskFileTransferrer>();
    private Int32 _device_default_in_buffer_size;
    private Int32 _device_default_out_buffer_size;
    /// <summary>
    /// Current transfer buffer sizes, possibly reported by the device; the defaults are restored on
    /// disconnect.
    /// </summary>
    private Int32 _device_in_buffer_size;
    private Int32 _device_out_buffer_size;
    private SerialDiskApi _api;
    private string _cmd_assembly_name;
    private GetChecksumOfFileInPc _get_checksum_pc_file;
    private GetDeviceChecksumCalcTimeMs _get_checksum_timeout_device;
    /// <summary>
    /// Either "/" or "\", chosen from the separator found in the device root folder.
    /// </summary>
    private string _remote_path_separator;

    #endregion

    #region Delegates

    /// <summary>
    /// Calculates the checksum of a file in the PC
    /// </summary>
    public delegate bool GetChecksumOfFileInPc(string path, out byte[] checksum);

    /// <summary>
    /// Estimates the time needed by the device to calculate the checksum of a number of bytes
    /// </summary>
    public delegate bool GetDeviceChecksumCalcTimeMs(Int64 num_bytes, out Int32 msec);

    #endregion

    #region Public interface (methods, properties and events)

    #region Events

    public event Action<ProgressChangedEventArgs> OnFileTransferProgressReported;
    public event Action<bool> OnFileTransferStatusChanged;

    #endregion

    #region Properties

    /// <summary>
    /// Separator to be used in the device paths
    /// </summary>
    public string remote_path_separator { get { return _remote_path_separator; } }

    /// <summary>
    /// Content of the current folder in the device
    /// </summary>
    public DiskFolderContent remote_content { get { return _remote_folder_content; } }

    /// <summary>
    /// Disk is inserted in the device
    /// </summary>
    public DataUtils.TriStateBool has_sd_card { get { return _has_disk; } }

    /// <summary>
    /// Informs when the information about the disk (size, free space) and the current folder content have been retrieved, and are still updated.
    /// </summary>
    public bool info_is_valid { get { return _disk_stats_are_valid && _remote_folder_info_is_valid; } }

    /// <summary>
    /// Informs when the information about the disk (size, free space) have been retrieved, and are still updated.
    /// </summary>
    public bool disk_stats_are_valid { get { return _disk_stats_are_valid; } }

    /// <summary>
    /// Total size of the disk
    /// </summary>
    public Int64 total_bytes { get { return _total_bytes; } }

    /// <summary>
    /// Free disk space
    /// </summary>
    public Int64 free_bytes { get { return _free_bytes; } }

    /// <summary>
    /// Used disk space
    /// </summary>
    public Int64 used_bytes { get { return _used_bytes; } }

    /// <summary>
    /// Path to the local folder
    /// </summary>
    public string local_folder_path { get { return _local_folder.path; } }

    /// <summary>
    /// True while any registered transfer reports busy.
    /// </summary>
    public bool file_transfer_in_progress
    {
      get
      {
        //~Check if a file transfer is in progress
        bool busy = false;
        int i;

        lock (_file_transfers)
        {
          i = 0;
          while (!busy && (i < _file_transfers.Count))
            busy = _file_transfers[i++].is_busy;
        }

        return busy;
      }
    }

    /// <summary>
    /// Api to querying the disk. Raises the responsability of returning what the commands are away from this class.
    /// </summary>
    public SerialDiskApi api { get { return _api; } }

    /// <summary>
    /// Connection with device
    /// </summary>
    public SerialDev.CommsImplementation comms { get { return _device.comms; } }

    /// <summary>
    /// Path to the device commands accessing the disk root, e.g. "/"
    /// </summary>
    public string device_root { get { return _device_root_folder; } }


    #endregion

    #region Methods

    public SerialDisk(SerialDev.SerialDevice device, WatchedFolder sync_folder_in_pc, Int32 device_in_buffer_size_bytes, Int32 device_out_buffer_size_bytes, string device_root_folder, string cmd_assembly_name, GetChecksumOfFileInPc GetChecksumPcFile, GetDeviceChecksumCalcTimeMs GetDeviceChecksumCalculationTime)
      : base(device)
    {
      _cmd_assembly_name = cmd_assembly_name;
      _device_root_folder = device_root_folder;

      //Check if the device path contains the characters used for path separators in a consistent way: only one type of separator allowed
      bool contains_backslash = _device_root_folder.Contains(@"\");
      bool contains_slash = _device_root_folder.Contains("/");
      // The root folder must contain exactly one kind of separator; it decides which separator
      // device paths use.
      if ((contains_backslash && contains_slash) || ((!contains_backslash) && (!contains_slash)))
        throw new ArgumentException("device_root_folder must include one path separator, slash or backslash");

      if (contains_backslash)
        _remote_path_separator = @"\";
      else if (contains_slash)
        _remote_path_separator = @"/";
      else
        throw new ArgumentException("device_root_folder must include one path separator, slash or backslash");

      //Load API
      _get_checksum_pc_file = GetChecksumPcFile;
      _get_checksum_timeout_device = GetDeviceChecksumCalculationTime;
      // Loading the command assembly here means a bad assembly name fails at construction.
      _api = new SerialDiskApi(cmd_assembly_name);

      //Store device object
      _device = device;

      //Store buffer sizes
      _device_default_in_buffer_size = device_in_buffer_size_bytes;
      _device_in_buffer_size = device_in_buffer_size_bytes;

      _device_default_out_buffer_size = device_out_buffer_size_bytes;
      _device_out_buffer_size = device_out_buffer_size_bytes;

      //Setup internal folder object in the PC
      DiscardFolderData();

      //Setup internal disk objects
      DiscardDiskStatsData();

      // Must be set before any folder load that maps device paths to local paths.
      _local_folder = sync_folder_in_pc;

      _remote_folder_info_is_valid = false;
      _remote_folder_content = new DiskFolderContent(_device_root_folder, null, null);

      //Check the device connection
      if (_device.comms.is_connected)
      {
        //Initial read to update the info
        SetDeviceInOutBuffersSizes();
        FolderGetContentNonBlocking(_device_root_folder);
        LoadDiskStats();
      }

      //Install information updater
      _device.comms.OnConnected += new Action(comms_OnConnected);
      // After a reconnect the disk state is reloaded, and on disconnect the cached state is
      // discarded.
      _device.comms.OnDisconnected += new Action(comms_OnDisconnected);
    }

    /// <summary>
    /// The finalizer only traces a transfer still running; it does not cancel it.
    /// </summary>
    ~SerialDisk()
    {
      if (file_transfer_in_progress)
      {
        DebugUtils.Trace("Disk file transfer background worker STILL WORKING when SerialDisk object was destroyed");
      }

    }

    /// <summary>
    /// Whenever the API is needed to parse response to a command
    /// </summary>
    /// <param name="original_cmd"></param>
    /// <param name="data"></param>
    /// <param name="answer"></param>
    /// <returns></returns>
    public bool ParseResponse(CommProtocol.Command original_cmd, byte[] data, out CommProtocol.Reply answer)
    {
      return _device.ParseResponse(original_cmd, data, out answer);
    }

    /// <summary>
    /// Checks the checksum of a file in the PC
    /// </summary>
    /// <param name="path">Path to the file</param>
    /// <param name="checksum">Checksum is stored here</param>
    /// <returns></returns>
    public bool GetChecksumPc(string path, out byte[] checksum)
    {
      return _get_checksum_pc_file(path, out checksum);
    }

    public bool GetLocalPathFromRemote(string remote_path, out string local_path)
    {
      bool ok = false;
      local_path = string.Empty;
      if (!string.IsNullOrEmpty(remote_path))
      {
        // Only paths under the device root can be mapped; "/a/b.txt" with root "/" gives "a/b.txt"
        // joined to the local folder.
        if (remote_path.StartsWith(_device_root_folder))
        {
          string rel_path = remote_path.Substring(_device_root_folder.Length);
          local_path = System.IO.Path.Combine(this.local_folder_path, rel_path.Replace(_remote_path_separator, System.IO.Path.DirectorySeparatorChar.ToString()));
          ok = true;
        }
      }
      return ok;
    }

    /// <summary>
    /// Command to format the disk
    /// </summary>
    /// <param name="on_complete_user_delegate"></param>
    /// <returns></returns>
    public bool Format(EventHandler<SerialDev.DeviceTransactionEventArgs> on_complete_user_delegate)
    {
      bool ok = false;

      CommProtocol.Command cmd;
      if (_api.GetCmdDiskFormat(out cmd))
      {
        // Formatting gets a 10 s timeout.
        base.RunOperationNonBlocking(cmd, on_complete_user_delegate, 10000);
        ok = true;
      }

      return ok;
    }

    /// <summary>
    /// Command to issue a file delete operation, without blocking the user interface
    /// </summary>
    /// <param name="path"></param>
    /// <param name="on_complete_user_delegate"></param>
    /// <returns></returns>
    public bool DeleteFileNonBlocking(string path, EventHandler<SerialDev.DeviceTransactionEventArgs> on_complete_user_delegate = null)
    {
      bool ok = false;
      CommProtocol.Command cmd;

      if (_api.GetCmdFileDelete(path, out cmd))
      {
        SerialDev.DeviceTransaction op = new SerialDev.DeviceTransaction(_device, cmd);

        //Install user delegate
        if (on_complete_user_delegate != null)
          op.OnOperationComplete += on_complete_user_delegate;

        //Install internal delegate
        op.OnOperationComplete += op_DeleteFileComplete;

        op.RunNonBlocking();
        ok = true;
      }

      return ok;
    }

    /// <summary>
    /// Blocking version of DeleteFileNonBlocking method
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public bool DeleteFileBlocking(string path)
    {
      CommProtocol.Command cmd;
      CommProtocol.Reply answer;
      bool ok = false;


      if (_api.GetCmdFileDelete(path, out cmd))
      {

        if (base.RunOperationBlocking<CommProtocol.Reply>(cmd, out answer, null, 5000) == SerialDev.TransactionResult.Ok)
          ok = answer.reply_type == CommProtocol.Reply.ReplyType.Ok;
      }

      return ok;
    }

    /// <summary>
    /// Command to issue a folder delete operation, without blocking the user interface
    /// </summary>
    /// <param name="remote_path"></param>
    /// <param name="on_complete_user_delegate"></param>
    /// <returns></returns>
    public bool DeleteDirectoryContentsNonBlocking(string remote_path, EventHandler<SerialDev.DeviceTransactionEventArgs> on_complete_user_delegate = null)
    {
      CommProtocol.Command cmd;
      bool ok = false;

      if (_api.GetCmdFolderDeleteContents(remote_path, out cmd))
      {
        // Deleting a folder's contents gets a 60 s timeout, longer than a single file operation.
        SerialDev.DeviceTransaction op = new SerialDev.DeviceTransaction(_device, cmd, 60000);

        //Install user delegate
        if (on_complete_user_delegate != null)
          op.OnOperationComplete += on_complete_user_delegate;

        op.RunNonBlocking();
        ok = true;
      }

      return ok;
    }

    /// <summary>
    /// Blocking version of DeleteDirectoryContentsNonBlocking method
    /// </summary>
    /// <param name="remote_path"></param>
    /// <returns></returns>
    public bool DeleteDirectoryContentsBlocking(string remote_path, Int32 timeout = 60000)
    {
      CommProtocol.Command cmd;
      CommProtocol.Reply answer;
      bool ok = false;

      if (_api.GetCmdFolderDeleteContents(remote_path, out cmd))
      {
        if (base.RunOperationBlocking<CommProtocol.Reply>(cmd, out answer, null, timeout) == SerialDev.TransactionResult.Ok)
          ok = answer.reply_type == CommProtocol.Reply.ReplyType.Ok;
      }

      return ok;
    }

    /// <summary>
    /// Blocking method to update the size of the buffers used to transfer files
    /// </summary>
    /// <returns></returns>
    public bool SetDeviceInOutBuffersSizes(EventHandler<SerialDev.DeviceTransactionEventArgs> on_complete_user_delegate = null)
    {
      bool ok = false;

      //Build the command
      CommProtocol.Command cmd;
      if (_api.GetCmdBufferSizes(out cmd))
      {
        CommProtocol.Reply answer;

        //Execute it
        if (base.RunOperationBlocking<CommProtocol.Reply>(cmd, out answer, null, 5000) == SerialDev.TransactionResult.Ok)
        {
          //Explore data
          ISerialDiskApiBufferSizesReply buff = answer as ISerialDiskApiBufferSizesReply;

          if (buff != null)
          {
            // Device reads travel device to PC and feed GetFile; device writes travel PC to device
            // and feed PutFile.
            _device_out_buffer_size = buff.max_bytes_per_read;
            _device_in_buffer_size = buff.max_bytes_per_write;
            ok = true;

            DebugUtils.Trace("SerialDisk - Got buffer sizes from the device.");
          }
        }
        else
        {
          DebugUtils.Trace("SerialDisk - Failed to determine buffer sizes of the device.");
        }
      }

      DebugUtils.Trace("SerialDisk - Buffer sizes Dev->PC " + FileInfoFormatString.GetReadableDiskSpace(_device_out_buffer_size) + " PC->Dev " + FileInfoFormatString.GetReadableDiskSpace(_device_in_buffer_size));

      return ok;
    }

    /// <summary>
    /// Restores deafult buffer sizes used to transfer files to/from the device. 
    /// </summary>
    public void SetDefaultDeviceInOutBuffersSizes()
    {
      _device_in_buffer_size = _device_default_in_buffer_size;
      _device_out_buffer_size = _device_default_out_buffer_size;
    }

    public bool LoadDiskStats(EventHandler<SerialDev.DeviceTransactionEventArgs> on_complete_user_delegate = null)
    {
      CommProtocol.Command cmd;
      bool ok = false;

      if (_api.GetCmdDiskInfo(out cmd))
      {
        SerialDev.DeviceTransaction op = new SerialDev.DeviceTransaction(_device, cmd);

        //Install user delegate
        if (on_complete_user_delegate != null)
          op.OnOperationComplete += on_complete_user_delegate;

        //Install internal delegate
        op.OnOperationComplete += op_LoadDiskInfoComplete;

        op.RunNonBlocking();
        ok = true;
      }

      return ok;
    }

    /// <summary>
    /// Updates the info of the current folder
    /// </summary>
    public void RefreshCurFolderInfo()
    {
      FolderGetContentNonBlocking(_remote_folder_content.path);
    }

    /// <summary>
    /// Gets the contents of a folder
    /// </summary>
    /// <param name="path"></param>
    /// <param name="on_complete_user_delegate"></param>
    /// <returns></returns>
    public bool FolderGetContentNonBlocking(string path, EventHandler<SerialDev.DeviceTransactionEventArgs> on_complete_user_delegate = null)
    {
      // The delegate argument is not passed on; completion is signalled only through the
      // data-updated event raised by the thread.
      Thread thr = new Thread(new ThreadStart(() => ReloadFolderContentThread(path)));
      thr.Start();
      return true;
    }

    /// <summary>
    /// Determines the number of items in a folder <paramref name="remote_path"/>. 
    /// </summary>
    /// <param name="remote_path">Path in the device</param>
    /// <param name="items_count">Number of items in the folder is stored here</param>
    /// <returns></returns>
    public bool FolderContentCountBlocking(string remote_path, out Int32 items_count)
    {
      bool ok = false;
      items_count = 0;

      CommProtocol.Command cmd;
      if (_api.GetCmdFolderContentsCount(remote_path, out cmd))
      {
        //Create a device transaction
        SerialDev.DeviceTransaction op = new SerialDev.DeviceTransaction(_device, cmd, 10000);

        CommProtocol.Reply answer;
        if (op.RunBlocking(out answer) == SerialDev.TransactionResult.Ok)
        {
          //Explore answer
          ISerialDiskApiFolderItemsCountReply answer_fp = answer as ISerialDiskApiFolderItemsCountReply;
          if (answer_fp != null)
          {
            items_count = answer_fp.num_items;
            ok = true;
          }
          else
          {
            DebugUtils.Trace("SerialDisk - FolderContentCountBlocking - Got response of another transaction");
          }
        }
        else
        {          
          DebugUtils.Trace("SerialDisk - FolderContentCountBlocking - Transaction Failed");
        }
      }

      return ok;
    }

    /// <summary>
    /// Retrieves the files and folders contained in a folder <paramref name="remote_path"/>. 
    /// </summary>
    /// <param name="remote_path">Path in the device</param>
    /// <param name="folder_content">Content of the folder is stored here</param>
    /// <returns></returns>
    public bool FolderGetContentBlocking(string remote_path, out DiskFolderContent folder_content)
    {
      bool ok = true;
      int bunch_id = 0;
      List<string> files = new List<string>();
      List<string> folders = new List<string>();
      int num_elements_counted = 0;
      int expected_num_elements = 0;
      folder_content = null;

      // The count is fetched first so the listing loop knows when it has every item.
      ok = FolderContentCountBlocking(remote_path, out expected_num_elements);

      while ((num_elements_counted < expected_num_elements) && ok)
      {
        //Build command
        CommProtocol.Command cmd_files;
        // Items are requested 20 at a time: batch 0 starts at 0, batch 1 at 20, and so on.
        if (!_api.GetCmdFileList(remote_path, 20, bunch_id * 20, out cmd_files))
        {
          ok = false;
        }
        else
        {
          //Create a device transaction
          SerialDev.DeviceTransaction dt_folder = new SerialDev.DeviceTransaction(_device, cmd_files, 10000);

          CommProtocol.Reply answer;
          if (dt_folder.RunBlocking(out answer) == SerialDev.TransactionResult.Ok)
          {
            //Explore answer
            ISerialDiskApiFileListReply answer_fp = answer as ISerialDiskApiFileListReply;
            if (answer_fp == null)
            {
              ok = false;
            }
            else
            {
              foreach (string tmp_file in answer_fp.files)
                files.Add(tmp_file);

              foreach (string tmp_folder in answer_fp.folders)
                folders.Add(tmp_folder);

              // Progress is the running total of files and folders received; a batch that adds
              // none ends the listing with a failure.
              ok = (files.Count + folders.Count > num_elements_counted);
              num_elements_counted = files.Count + folders.Count;
              bunch_id++;
            }
          }
          else
          {
            ok = false;
          }
        }
      }

      // The listing succeeds only if the count matches exactly; an empty folder counts as a
      // success with no items.
      if (ok && (num_elements_counted == expected_num_elements))
      {
        _has_disk = DataUtils.TriStateBool.True;
        folder_content = new DiskFolderContent(remote_path, files, folders);
      }

      return ok && (num_elements_counted == expected_num_elements);
    }

    /// <summary>
    /// Sends a file to the device
    /// </summary>
    /// <param name="local_file">File in the PC to send</param>
    /// <param name="remote_path">File in the device that will receive the contents</param>
    /// <returns></returns>
    public void PutFile(string local_file, string remote_path, EventHandler<SerialDiskOpCompleteEventArgs> on_complete_callback = null, EventHandler<ProgressChangedEventArgs> progress_callback = null)
    {
      // Writes use the PC-to-device buffer size current at the time of the call.
      SerialDiskFilePutter file_transfer = new SerialDiskFilePutter(this, _device_in_buffer_size);

      // The internal handler is attached before the user callback, so the finished transfer is
      // removed from the list before the user is notified.
      file_transfer.DiskOpComplete += file_transfer_finished_DiskOpComplete;

      if (on_complete_callback != null)
        file_transfer.DiskOpComplete += on_complete_callback;

      if (progress_callback != null)
        file_transfer.ProgressChanged += progress_callback;

      // By default, progress_changed is always forwarded
      file_transfer.ProgressChanged += file_transfer_ProgressChanged;

      // The transfer is registered before it starts, so file_transfer_in_progress already sees it.
      lock (_file_transfers)
        _file_transfers.Add(file_transfer);

      file_transfer.Put(local_file, remote_path);

      EventHandlerExtensions.SafeInvoke(OnFileTransferStatusChanged, true);
    }

    /// <summary>
    /// Fetches a file from the device to the PC asynchronously
    /// </summary>
    /// <param name="local_file">File in the PC that receives the contents</param>
    /// <param name="remote_path">File in the device that is read</param>
    public void GetFile(string local_file, string remote_path, EventHandler<SerialDiskOpCompleteEventArgs> on_complete_callback = null, EventHandler<ProgressChangedEventArgs> progress_callback = null)
    {
      SerialDiskFileGetter file_transfer = new SerialDiskFileGetter(this, _device_out_buffer_size);

      file_transfer.DiskOpComplete += file_transfer_finished_DiskOpComplete;

      if (on_complete_callback != null)
        file_transfer.DiskOpComplete += on_complete_callback;

      if (progress_callback != null)
        file_transfer.ProgressChanged += progress_callback;

      // By default, progress_changed is always forwarded
      file_transfer.ProgressChanged += file_transfer_ProgressChanged;

      lock (_file_transfers)
        _file_transfers.Add(file_transfer);

      // Reads use the device-to-PC buffer size current at the time of the call.
      file_transfer.GetFile(local_file, remote_path);

      EventHandlerExtensions.SafeInvoke(OnFileTransferStatusChanged, true);
    }

    /// <summary>
    /// Stop transmission
    /// </summary>
    public void CancelCurrentFileTransfers()
    {
      lock (_file_transfers)
      {
        int i = 0;
        while (i < _file_transfers.Count)
          _file_transfers[i++].Cancel();
      }
    }

    /// <summary>
    /// Applies the user's defined heuristic to calculate the expected time to checkusm calculation in the device
    /// </summary>
    /// <param name="num_bytes"></param>
    /// <returns></returns>
    public bool GetChecksumCalculationTimeMsec(Int64 num_bytes, out Int32 msec)
    {
      return _get_checksum_timeout_device(num_bytes, out msec);
    }
    #endregion

    #endregion

    #region Private methods

    #region Event handlers

    private void file_transfer_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      EventHandlerExtensions.SafeInvoke(OnFileTransferProgressReported, e);
    }

    private void op_DeleteFileComplete(object sender, SerialDev.DeviceTransactionEventArgs event_args)
    {
      string path;

      ISerialDiskApiFileDeleteCmd cmd = event_args.command as ISerialDiskApiFileDeleteCmd;

      if (cmd != null)
      {
        if (cmd.GetPath(out path))
        {
          // Relative paths are placed under the root before comparing the parent folder with the
          // folder currently shown.
          if (!path.StartsWith(_device_root_folder))
            path = _device_root_folder.TrimEnd(_remote_path_separator[0]) + _remote_path_separator + path;

          string parent = path.Substring(0, path.LastIndexOf(_remote_path_separator));
          if (string.Compare(this._remote_folder_content.path.TrimEnd(_remote_path_separator[0]), parent) == 0)
          {
            //If the parent folder is current, update it
            FolderGetContentNonBlocking(this._remote_folder_content.path);
          }
        }
      }

      //Force an update on the disk size and free space
      LoadDiskStats();
    }

    private void op_LoadDiskInfoComplete(object sender, SerialDev.DeviceTransactionEventArgs event_args)
    {
      // Stats are cleared first, so a failed reply leaves them marked invalid instead of stale.
      DiscardDiskStatsData();

      if (event_args.is_success)
      {
        ISerialDiskApiDiskInfotReply answer_di = event_args.answer as ISerialDiskApiDiskInfotReply;
        if (answer_di != null)
        {
          _has_disk = answer_di.disk_found ? DataUtils.TriStateBool.True : DataUtils.TriStateBool.False;
          _free_bytes = answer_di.free_bytes;
          _total_bytes = answer_di.total_bytes;
          _used_bytes = answer_di.used_bytes;
          _disk_stats_are_valid = true;
        }
      }

      RaiseDataUpdatedEvent();
    }

    /// <summary>
    /// Update the information about the disk
    /// </summary>
    private void comms_OnConnected()
    {
      LoadDiskStats();

      // Called here as a blocking request from the connection event.
      SetDeviceInOutBuffersSizes();

      FolderGetContentNonBlocking(_device_root_folder);
    }

    /// <summary>
    /// Cached values are reset, not refreshed, since no device is reachable.
    /// </summary>
    private void comms_OnDisconnected()
    {
      //Revert to default buffer sizes back to the values defined in the constructor
      SetDefaultDeviceInOutBuffersSizes();

      //~As soon as the comms line requests disconnection, invalidate the disk
      DiscardDiskStatsData();

      //~As soon as the comms line requests disconnection, set the device root folder
      DiscardFolderData();
    }

    #endregion
    
    private bool DiscardDiskStatsData()
    {
      _disk_stats_are_valid = false;
      _has_disk = DataUtils.TriStateBool.Unknown;
      _total_bytes = 0;
      _free_bytes = 0;
      _used_bytes = 0;
      return true;
    }

    private bool DiscardFolderData()
    {
      _remote_folder_info_is_valid = false;
      _remote_folder_content = new DiskFolderContent(_device_root_folder, null, null);
      return true;
    }



    /// <summary>
    /// Removes every transfer that is no longer busy, not only the sender.
    /// </summary>
    private void file_transfer_finished_DiskOpComplete(object sender, SerialDiskOpCompleteEventArgs e)
    {
      lock (_file_transfers)
      {
        int i = 0;
        while (i < _file_transfers.Count)
        {
          if (_file_transfers[i].is_busy)
            i++;
          else
            _file_transfers.RemoveAt(i);
        }
      }

      EventHandlerExtensions.SafeInvoke(OnFileTransferStatusChanged, false);
    }

    



    /// <summary>
    /// Loads a new folder usign a background thread
    /// </summary>
    /// <param name="new_path"></param>
    private void ReloadFolderContentThread(string new_path)
    {
      DiskFolderContent buf;

      // On failure the previous folder content is kept, yet the data-updated event is still
      // raised.
      if (FolderGetContentBlocking(new_path, out buf))
      {
        _remote_folder_content = buf;
        _remote_folder_info_is_valid = true;
        _has_disk = DataUtils.TriStateBool.True;
      }

      RaiseDataUpdatedEvent();
    }

    #endregion
  }
}

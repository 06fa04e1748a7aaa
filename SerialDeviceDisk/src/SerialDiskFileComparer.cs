using System;
using System.IO;

namespace SerialDeviceDisk
{
  /// <summary>
  /// Compares one file on the device with one on the PC, first by existence, then by size, then by
  /// checksum, each as a tri-state result.
  /// </summary>
  public class SerialDiskFileComparer
  {
    protected SerialDisk _disk;
    SerialDiskFileInfoDevice _file_device;
    SerialDiskFileInfoPc _file_pc;

    /// <summary>
    /// Informs when the file in the device is not the same as the file in the PC
    /// </summary>
    public Utils.DataUtils.TriStateBool are_synchronized
    {
      get
      {
        // Size is checked first: a different size settles the answer as false without needing
        // either checksum.
        if (this.size_matches == Utils.DataUtils.TriStateBool.Unknown)
          return Utils.DataUtils.TriStateBool.Unknown;
        else if (this.size_matches == Utils.DataUtils.TriStateBool.False)
          return Utils.DataUtils.TriStateBool.False;

        return this.checksum_matches;
      }
    }

    /// <summary>
    /// Informs if the file with a given path has the same size in the device and in the PC
    /// </summary>
    /// <returns></returns>
    protected Utils.DataUtils.TriStateBool size_matches
    {
      get
      {
        // A file missing on either side counts as a definite mismatch, not as unknown.
        if (_file_pc.exists == Utils.DataUtils.TriStateBool.False || _file_device.exists == Utils.DataUtils.TriStateBool.False)
          return Utils.DataUtils.TriStateBool.False;

        // If either size has not been retrieved yet the result stays undefined instead of
        // guessing.
        if (!_file_pc.size_is_valid || !_file_device.size_is_valid)
          return Utils.DataUtils.TriStateBool.Unknown;

        if (_file_pc.size_bytes == _file_device.size_bytes)
          return Utils.DataUtils.TriStateBool.True;

        return Utils.DataUtils.TriStateBool.False;
      }
    }

    /// <summary>
    /// Informs if the file with a given path has the same checksum in the device and in the PC
    /// </summary>
    protected Utils.DataUtils.TriStateBool checksum_matches
    {
      get
      {
        // Same existence rule as size_matches, so the checksum result is also false when a file is
        // missing.
        if (_file_pc.exists == Utils.DataUtils.TriStateBool.False || _file_device.exists == Utils.DataUtils.TriStateBool.False)
          return Utils.DataUtils.TriStateBool.False;

        if (!_file_pc.checksum_is_valid || !_file_device.checksum_is_valid)
          return Utils.DataUtils.TriStateBool.Unknown;

        if (Utils.Arrays.ByteArraysAreEqual(_file_pc.checksum, _file_device.checksum))
          return Utils.DataUtils.TriStateBool.True;

        return Utils.DataUtils.TriStateBool.False;
      }
    }

    /// <summary>
    /// Information about the file in the device
    /// </summary>
    public SerialDiskFileInfoDevice device
    {
      get
      {
        return _file_device;
      }
    }

    /// <summary>
    /// Information about the file in the PC
    /// </summary>
    public SerialDiskFileInfoPc pc
    {
      get
      {
        return _file_pc;
      }
    }


    public SerialDiskFileComparer(SerialDisk disk, string remote_full_path, string local_full_path)
    {
      _disk = disk;
      _file_device = new SerialDiskFileInfoDevice(disk, remote_full_path);
      _file_pc = new SerialDiskFileInfoPc(disk, local_full_path);
    }

    /// <summary>
    /// Returns true once the match state is known: a file is missing, the sizes differ, or the
    /// device checksum was retrieved. Returns false on timeout, after 3 tries, or when the device
    /// checksum could not be obtained.
    /// </summary>
    public bool SyncCheckBlocking(Int32 timeout_ms = 5000)
    {
      int tries = 3;
      bool checksu_match_is_known = false;
      bool checksum_failed = false;
      Utils.Waiter wait_for_finish = new Utils.Waiter(timeout_ms);

      // Only device data is discarded, so the check always re-reads the device side while cached
      // PC data is kept.
      _file_device.ForgetData();
      while (!wait_for_finish.hit && !checksum_failed && !checksu_match_is_known && (tries > 0))
      {
        tries--;

        if (_file_device.exists == Utils.DataUtils.TriStateBool.Unknown)
          _file_device.CheckExistence(5000);

        if (_file_pc.exists == Utils.DataUtils.TriStateBool.Unknown)
          _file_pc.CheckExistence(5000);

        if (_file_device.exists == Utils.DataUtils.TriStateBool.False || _file_pc.exists == Utils.DataUtils.TriStateBool.False)
        {
          checksu_match_is_known = true;
        }
        else if (_file_device.exists == Utils.DataUtils.TriStateBool.True && _file_pc.exists == Utils.DataUtils.TriStateBool.True)
        {
          //Ok the file exists
          if (!_file_device.size_is_valid)
            _file_device.RetrieveSize(5000);

          if (!_file_pc.size_is_valid)
            _file_pc.RetrieveSize(5000);

          // With equal sizes the checksums still have to be compared, since equal sizes do not
          // prove equal contents.
          if (_file_device.size_bytes != _file_pc.size_bytes)
          {
            Utils.DebugUtils.Trace("SerialDisk - Sync check skypped - PC and device files have different sizes: " + Path.GetFileName(_file_device.path));
            checksu_match_is_known = true;
          }
          else
          {
            //and the size matches
            //~Calculate the checksums
            if (!wait_for_finish.hit)
            {
              DateTime start_time = DateTime.Now;
              if (_file_device.RetrieveChecksum())
              {
                TimeSpan checksum_calc_time = DateTime.Now - start_time;

                Utils.DebugUtils.Trace(
                    "SerialDisk - Retrieved checksum of " + Path.GetFileName(_file_device.path) + " in " + Utils.StringUtils.FormatTimeSpan(checksum_calc_time, 0) +
                    " @ " + FileSystem.FileInfoFormatString.GetReadableSpeed((long)(((double)_file_device.size_bytes) / checksum_calc_time.TotalSeconds)) +
                    " [PC copy: 0x" + BitConverter.ToString(_file_pc.checksum).Replace("-", "") + " / " + FileSystem.FileInfoFormatString.GetReadableDiskSpace(_file_pc.size_bytes) +
                    ", Device copy: 0x" + BitConverter.ToString(_file_device.checksum).Replace("-", "") + " / " + FileSystem.FileInfoFormatString.GetReadableDiskSpace(_file_device.size_bytes) + "]"
                  );
                checksu_match_is_known = true;
              }
              else
              {
                // A failed device checksum sets checksum_failed, which ends the loop with the match still
                // unknown, so the result is false.
                checksum_failed = true;
              }
            }
          }
        }
      }

      return checksu_match_is_known;
    }
  }
}

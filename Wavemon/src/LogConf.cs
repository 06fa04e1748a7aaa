using System;
using System.Threading;
using Utils;
using SerialDev;
using WavemonCommands;

namespace Wavemon
{
  /// <summary>
  /// Log-related configuration functionality on a connected Wavemon device.
  /// 
  /// Logically belongs to the logical component WavemonDevice
  /// </summary>
  public class LogConf : DeviceLogicalComponent
  {
    /// <summary>
    /// Replaced wholesale by callers; SetBlocking serializes whatever list is current, and
    /// GetBlocking clears and refills it in place.
    /// </summary>
    public System.Collections.Generic.List<LogInterval> Log_intervals { get { return _log_intervals; } set { _log_intervals = value; } }

    private System.Collections.Generic.List<LogInterval> _log_intervals = new System.Collections.Generic.List<LogInterval>();

    /// <summary>
    /// Class constructor. 
    /// </summary>
    /// <param name="wavemon">The device object of which this instance should be a member.</param>
    public LogConf(WavemonDevice wavemon) : base(wavemon)
    {
      // Subscribed before the connected check so a connection made after construction still
      // triggers a fetch.
      _device.comms.OnConnected += new Action(comms_OnConnected);
      _device.comms.OnDisconnected += new Action(comms_OnDisconnected);

      if (_device.comms.is_connected == true)
        GetNonBlocking();
    }

    /// <summary>
    /// Triggers retrieval of all log interval data in a separate thread.
    /// </summary>
    public void GetNonBlocking()
    {
      Thread GetThr = new Thread(NonBlockingGetThread);
      GetThr.Start();
    }

    /// <summary>
    /// Triggers retrieval of all log interval data in the current thread.
    /// </summary>
    /// <returns>True on successful query, false otherwise.</returns>
    public bool GetBlocking()
    {
      ReplyLogIntervalsGet all_intervals;
      bool success = false;

      TransactionResult transaction_result = RunOperationBlocking<ReplyLogIntervalsGet>(new CommandLogIntervalsGet(), out all_intervals);

      // Cleared before checking the result, so a failed query leaves the list empty rather than
      // stale.
      ClearData();

      if (transaction_result == TransactionResult.Ok)
      {
        // Reply is a comma-separated list; Split always yields at least one element, so even an
        // empty reply reaches Parse once.
        string[] interval_strs = all_intervals.log_intervals_s.Split(',');

        if (interval_strs.Length > 0)
        {
          // A Parse failure stops the loop, leaving the intervals parsed so far in the list while
          // success stays false.
          try
          {
            for (int i = 0; i < interval_strs.Length; ++i)
            {
              Log_intervals.Add(LogInterval.Parse(interval_strs[i]));
            }

            success = true;

            RaiseDataUpdatedEvent();    // Raise the event on OUR thread, not on GUI thread. Reasoning: slim chance that GUI might change
          }
          catch (Exception ex)
          {
            ExceptionUtils.ReportProblem(ex);
          }
        }
      }


      return success;
    }

    public void SetNonBlocking()
    {
      Thread SetThr = new Thread(NonBlockingSetThread);
      SetThr.Start();
    }

    public bool SetBlocking()
    {
      ReplyLogIntervalsSet reply;
      bool success = false;

      // Builds the same comma-separated form that GetBlocking splits, e.g. three intervals give
      // "a,b,c" with no trailing comma.
      string serialized_log_intervals = "";

      for (int i = 0; i < Log_intervals.Count; ++i)
      {
        if (i > 0)
          serialized_log_intervals += ",";

        serialized_log_intervals += Wavemon.LogInterval.Serialize(Log_intervals[i]);
      }

      // An empty list sends an empty string to the device.
      TransactionResult transaction_result = RunOperationBlocking<ReplyLogIntervalsSet>(new CommandLogIntervalsSet(serialized_log_intervals), out reply);

      if (transaction_result == TransactionResult.Ok)
      {
        RaiseDataUpdatedEvent();
        success = true;
      }

      return success;
    }

    /// <summary>
    /// Retrieves a set of log interval values, trying a few times, in a non-blocking way via a separate thread.
    /// </summary>
    private void NonBlockingGetThread()
    {
      // Stops on success, on disconnect, or after the retry budget; up to six GetBlocking calls
      // run, since the count is checked after each attempt.
      for (int tries_left = 5; GetBlocking() == false && _device.comms.is_connected == true && tries_left > 0; --tries_left) ;
    }


    private void NonBlockingSetThread()
    {
      // Same retry rule as the get loop, applied to sending the current list.
      for (int tries_left = 5; SetBlocking() == false && _device.comms.is_connected == true && tries_left > 0; --tries_left) ;
    }




    #region Event forwarders

    private void comms_OnDisconnected()
    {
      // Listeners are told of the cleared state so displays drop values from the lost connection.
      ClearData();
      RaiseDataUpdatedEvent();
    }

    /// <summary>
    /// Helper method to clear all data pertaining to logging intervals.
    /// </summary>
    private void ClearData()
    {
      _log_intervals.Clear();
    }

    private void comms_OnConnected()
    {
      GetNonBlocking();
    }
    #endregion
  }
}

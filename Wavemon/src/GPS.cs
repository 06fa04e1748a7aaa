/*
 * Caches the device's GPS position and satellite count, which a worker thread refreshes through
 * blocking device transactions. A refresh starts when the object is built on an already connected
 * link and on each connect. A disconnect marks the position invalid and raises the data-updated
 * event. Changes to the gps on or enabled settings only re-raise the event. Readers get a new
 * GpsData built from the cache under _position_lock.
 */
using System;
using System.Threading;
using GeoLoc;
using CommProtocol;
using SerialDev;
using WavemonCommands;
using Utils;

namespace Wavemon
{
  public class GPS : DeviceLogicalComponent
  {

    //======================   PUBLIC   ======================
    public SettingsGpsOn settings_gps_on            { get{ return _wavemon.settings.gps_on; } }
    public SettingsGpsEnabled settings_gps_enabled  { get{ return _wavemon.settings.gps_enabled; } }
    //======================   PRIVATE   ======================
    private WavemonDevice _wavemon;

    #region Position
    /// <summary>
    /// Shared between the refresh thread and GetCurrentlyAvailablePosition for _position and its
    /// valid flag.
    /// </summary>
    private object _position_lock = new object();
    private bool _position_is_valid;
    private GpsData _position;
    /// <summary>
    /// Set to -1 when the satellite query fails and left unchanged while GPS is not on.
    /// </summary>
    private int _num_sats;
    #endregion
    private Thread _update_info_thread;

    internal GPS( WavemonDevice device )
      :base(device)
    {
      _wavemon = device;
      _wavemon.comms.OnConnected += comms_OnConnected;
      _wavemon.comms.OnDisconnected += comms_OnDisConnected;
      settings_gps_enabled.OnDataUpdated += settings_gps_OnDataUpdated;
      settings_gps_on.OnDataUpdated += settings_gps_OnDataUpdated;

      // Starting position at 0,0, which readers never receive because _position_is_valid starts
      // false.
      _position = new GpsData( 0,0, Coordinate.InputFormat.DD_dddddd, float.MaxValue );

      // The link already exists, so refresh now instead of waiting for OnConnected.
      if( _wavemon.comms.is_connected )
        UpdateInfo();
    }

    /// <summary>
    /// Returns false with null when there is no valid fix, otherwise true with a new GpsData built
    /// from the cached one.
    /// </summary>
    public bool GetCurrentlyAvailablePosition( out GpsData gps_data )
    {
      gps_data = null;
      lock( _position_lock )
      {
        if (_position_is_valid)
        {
          gps_data = new GpsData( _position );
        }
      }
      return gps_data != null;
    }

    /// <summary>
    /// Always returns true, even though the count may be 0 before any query or -1 after a failed
    /// one.
    /// </summary>
    public bool GetCurrentNumSats( out int num_sats )
    {
      num_sats = _num_sats;
      return true;
    }



    /// <summary>
    /// Starts at most one refresh thread at a time, so a call made while one is still running does
    /// nothing.
    /// </summary>
    public void UpdateInfo( EventHandler<DeviceTransactionEventArgs> on_complete_user_delegate = null )
    {
      if (_update_info_thread == null || !_update_info_thread.IsAlive)
      {
        _update_info_thread = new Thread( update_gps_info_bck );
        _update_info_thread.IsBackground = false;
        _update_info_thread.Start();
      }
    }


    #region Private Utils
    private bool UpdateGpsPositionBlocking()
    {
      bool result = false;

      // When gps_on is False or Unknown, no command is sent and the position ends up invalid.
      if( _wavemon.settings.gps_on.is_on == DataUtils.TriStateBool.True)
      {
        ReplyGpsDataGet reply;

        if( new DeviceTransaction( _wavemon , new CommandGpsDataGet() ).RunBlocking<ReplyGpsDataGet>( out reply ) == TransactionResult.Ok )
        {
          lock( _position_lock )
          {
            // GetPosition writes straight into the cached position, so a failed parse may leave it
            // null or partial; the valid flag set here guards readers.
            if( reply.GetPosition( out _position ) )
              result = true;
            _position_is_valid = result && _position != null;
          }
        }
      }

      // Also set here for the paths that do not read a position.
      _position_is_valid = result && _position != null;

      return _position_is_valid;
    }


    /// <summary>
    /// Returns true only when the satellite reply is Ok.
    /// </summary>
    private bool UpdateGpsNumSatsBlocking()
    {
      bool result = false;

      if( _wavemon.settings.gps_on.is_on == DataUtils.TriStateBool.True)
      {
        ReplyGpsSatsGet reply;
        if (new DeviceTransaction(_wavemon, new CommandGpsSatsGet()).RunBlocking<ReplyGpsSatsGet>(out reply) == TransactionResult.Ok)
        {
          result = true;
          _num_sats = reply.Sats;
        }
        else
        {
          _num_sats = -1;
        }
      }
      return result;
    }


    /// <summary>
    /// Runs on the refresh thread, querying position and then satellites, and raises a single event
    /// whatever the outcome.
    /// </summary>
    private void update_gps_info_bck()
    {
      UpdateGpsPositionBlocking();
      UpdateGpsNumSatsBlocking();

      RaiseDataUpdatedEvent();
    }

    private void update_data_timer_Elapsed( object sender, System.Timers.ElapsedEventArgs e )
    {
      if( _wavemon.comms.is_connected )
      {
        UpdateInfo();
      }
    }

    private void comms_OnConnected()
    {
      UpdateInfo();
    }

    private void comms_OnDisConnected()
    {
      // Only the position is invalidated here, while the last satellite count stays.
      DiscardStatusData();
      RaiseDataUpdatedEvent();
    }

    private void DiscardStatusData()
    {
      _position_is_valid = false;
    }

    /// <summary>
    /// Settings changes only notify listeners and send no device query.
    /// </summary>
    private void settings_gps_OnDataUpdated( object obj )
    {
      RaiseDataUpdatedEvent();
    }
    #endregion
  }

}//namespace Wavemon

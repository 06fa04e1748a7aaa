/*
 * Holds the device's two signal strings as a list. It is read via ConfigurableFeature, where
 * ParseReply rebuilds the list from the reply's two fields and ClearData empties it, and it is
 * written with SetBlocking. Each update replaces the list object, so a list taken from values
 * earlier does not change on later reads.
 */
using System.Collections.Generic;
using SerialDev;
using CommProtocol;
using Utils;
using WavemonCommands;

namespace Wavemon
{
  public class SettingsSignals : ConfigurableFeature< CommandSignalsGet , ReplySignalsGet >
  {
    private List<string> _values = new List<string>();
    public List<string> values { get{ return _values; } }
    /// <summary>
    /// Starts as False and stays False on invalid firmware, below the model's signals version, or
    /// if reading the version info throws. It becomes True only at or above that version.
    /// </summary>
    public override DataUtils.TriStateBool is_available
    {
      get
      {
        DataUtils.TriStateBool result = DataUtils.TriStateBool.False;

        try
        {
          if (!_wavemon.sys_info.fw_version_is_valid)
          {
            result = DataUtils.TriStateBool.False;
          }
          else
          {
            if (_wavemon.sys_info.fw_version >= _wavemon.sys_info.model.product_specs.FW_VERSION_SIGNALS)
            {
              result = DataUtils.TriStateBool.True;
            }
          }
        }
        catch
        {
        }
        return result;
      }
    }

    public SettingsSignals( WavemonDevice device )
      : base( device )
    {
    }



    public bool SetBlocking( List<string> new_signals )
    {
      ReplySignalsSet reply;
      bool result = false;

      // Only a two-item list is sent, as items 0 and 1. Any other count returns false without
      // contacting the device.
      if( new_signals.Count == 2 )
      {
        if (RunOperationBlocking<ReplySignalsSet>(new CommandSignalsSet(new_signals[0], new_signals[1]), out reply, null, 5000) == TransactionResult.Ok)
        {
          _values = new List<string>();
          _values.Add(reply.signals_0);
          _values.Add(reply.signals_1);

          RaiseDataUpdatedEvent();
          result = true;
        }
      }
      return result;
    }


    protected override bool ParseReply( ReplySignalsGet reply )
    {
      _values = new List<string>();
      _values.Add(reply.signals_0);
      _values.Add(reply.signals_1);

      return true;
    }

    protected override void ClearData()
    {
      _values = new List<string>();
    }
  }


}//namespace Wavemon

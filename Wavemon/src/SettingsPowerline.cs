/*
 * Holds the device's powerline setting as a string. It is read through the ConfigurableFeature get
 * cycle, where ParseReply fills it and ClearData resets it to empty, and it is written with
 * SetBlocking.
 */
using SerialDev;
using CommProtocol;
using Utils;
using WavemonCommands;

namespace Wavemon
{
  public class SettingsPowerline : ConfigurableFeature< CommandPowerlineGet , ReplyPowerlineGet >
  {
    private string _powerline = string.Empty;
    public string powerline         { get{ return _powerline; } }
    /// <summary>
    /// Returns False when the firmware version is not valid and True at or above the model's
    /// powerline version. Otherwise it returns Unknown, so valid firmware below that version yields
    /// Unknown, not False.
    /// </summary>
    public override DataUtils.TriStateBool is_available
    {
      get
      {
        DataUtils.TriStateBool result = DataUtils.TriStateBool.Unknown;

        if (!_wavemon.sys_info.fw_version_is_valid)
        {
          result = DataUtils.TriStateBool.False;
        }
        else
        {
          if (_wavemon.sys_info.fw_version >= _wavemon.sys_info.model.product_specs.FW_VERSION_POWERLINE)
          {
            result = DataUtils.TriStateBool.True;
          }
        }

        return result;
      }
    }

    public SettingsPowerline( WavemonDevice device )
      : base( device )
    {
    }

    public bool SetBlocking( string new_powerline )
    {
      ReplyPowerlineSet reply;
      bool result = false;

      if( new_powerline != null )
      {
        // A null string sends nothing. The cache takes the reply's value rather than the argument,
        // and listeners are notified only on Ok.
        if( RunOperationBlocking< ReplyPowerlineSet >( new CommandPowerlineSet( new_powerline ) , out reply , null , 5000 ) == TransactionResult.Ok )
        {
          _powerline = reply.powerline;
          RaiseDataUpdatedEvent();
          result = true;
        }
      }
      return result;
    }

    protected override bool ParseReply( ReplyPowerlineGet reply )
    {
      _powerline = reply.powerline;
      return true;
    }

    protected override void ClearData()
    {
      _powerline = string.Empty;
    }
  }


}//namespace Wavemon

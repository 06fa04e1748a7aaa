using Utils;
using SerialDev;
using ProbeSpecs;
using WavemonCommands;

namespace Wavemon
{
  /// <summary>
  /// The logical component class that represents probe configuration data strictly related to averaging of samples.
  /// </summary>
  public class ProbeConfAverage : Wavemon.ProbeDataRetriever
  {
    public Probes.AvgType avg_type { get { return _avg_type; } }
    private Probes.AvgType _avg_type = Probes.AvgType.Unknown;
    public int interval_s { get { return _interval_s; } }
    /// <summary>
    /// -1 marks "not read yet" alongside AvgType.Unknown; ClearData restores both.
    /// </summary>
    private int _interval_s = -1;

    public ProbeConfAverage(int probe_num, WavemonDevice device) : base(probe_num, device) { }



    public override bool GetBlocking()
    {
      ReplyProbeAvgGet reply;
      bool success = false;

      TransactionResult transaction_result = RunOperationBlocking<ReplyProbeAvgGet>(new CommandProbeAvgGet(base.probe_num), out reply);
      if (transaction_result == TransactionResult.Ok)
      {
        _avg_type = reply.avg_type;
        _interval_s = reply.interval_s;
        success = true;
      }

      // Raised even on failure so listeners see that a read attempt finished.
      RaiseDataUpdatedEvent();  // This may mean 2 events being raised if I change my mind again.  This particular event is asynchronic, so I probably want it that way.
      return success;
    }

    public bool SetBlocking(Probes.AvgType new_avg_type, int new_interval_s)
    {
      ReplyProbeAvgSet reply;
      bool success = false;

      // Longer 10000 ms timeout for the set command; stored values come from the device reply, not
      // from the requested arguments.
      TransactionResult transaction_result = RunOperationBlocking<ReplyProbeAvgSet>(new CommandProbeAvgSet(base.probe_num, new_avg_type, new_interval_s), out reply, null, 10000);
      if (transaction_result == TransactionResult.Ok)
      {
        _avg_type = reply.avg_type;
        _interval_s = reply.interval_s;
        RaiseDataUpdatedEvent();
        success = true;
      }


      return success;
    }



    protected override void ClearData()
    {
      _avg_type = Probes.AvgType.Unknown;
      _interval_s = -1;
    }
  }
}

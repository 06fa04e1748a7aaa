/*
 * Keeps one Probe object for each probe slot of a connected device and answers questions about
 * those probes. On connection it asks the device how many slots it has and builds that many Probe
 * objects; on disconnection it disposes of them and sets the slot count to zero. Readers get
 * probes through GetProbe under a lock, and every other method walks slots 0 to max_num_probes-1
 * through the device's measurement_devices. Those methods reload probe configuration, collect
 * calibration samples, rewrite probe settings to match the model named by the serial, and compare
 * configured probes against the model. Data updates from any probe are passed on through
 * OnProbesInfoUpdated.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;
using Utils;
using SerialDev;
using ProbeSpecs;
using WavemonCommands;

namespace Wavemon
{
  /// <summary>
  /// Class contains methods relating to discovery of measurement devices.
  /// It seems logical to discover probe configuration before making a new Probe() instance.
  /// </summary>
  public class MeasurementDevices
  {
    /// <summary>
    /// Result categories for DefinedProbesMatchModelProbes; each String attribute holds the text
    /// shown for that status.
    /// </summary>
    public enum ProbeStatus
    {
      [Utils.UI.String("Mismatch: Probe is not the same type as the model prescribes.")] 
      ProbeMismatch,
      [Utils.UI.String("Present as configured: Probe type is as expected.")]
      ProbeOk,
      [Utils.UI.String("Missing: Probe is expected to be there, but is not detected.")] 
      ProbeMissing,
      [Utils.UI.String("Unexpected: Configured probe found where probe is not expected by the model description.")]
      ProbeUnexpected
    }

    /// <summary>
    /// Set by GetMaxNumProbes on connection and reset to 0 by DestroyProbes or a failed query, so
    /// loops bounded by it do nothing while disconnected.
    /// </summary>
    public int max_num_probes { get { return _max_num_probes; } }         // Maximum number of probes this device (serial number) can control
    private int _max_num_probes;

    /// <summary>
    /// Guards the _probes list, which connection events rebuild on a different thread from the
    /// callers of GetProbe.
    /// </summary>
    private object _probes_lock = new object();
    private List<Probe> _probes;    

    private WavemonDevice _wavemon;

    /// <summary>
    /// Held through Monitor.TryEnter, so a second SetProbesConfFromDeviceSerialBlocking call
    /// returns at once instead of waiting for the first.
    /// </summary>
    private object _probe_conf_changer_lock = new object();

    public event System.Action OnProbesInfoUpdated;               // whenever there is any updated probe info



    public MeasurementDevices(WavemonDevice wavemon)
    {
      lock (_probes_lock) { _probes = new List<Probe>(); }

      _wavemon = wavemon;

      _wavemon.comms.OnConnected += new Action(comms_OnConnected);
      _wavemon.comms.OnDisconnected += new Action(comms_OnDisconnected);

      if (_wavemon.comms.is_connected == true)
        CreateProbes();
    }




    public bool GetProbe(int probe_num, out Probe probe)
    {
      bool have_probe = false;

      probe = null;
      lock (_probes_lock)
      {
        // An index outside the current list gives false and a null probe, which is also the result
        // for every index after disconnection.
        if (probe_num >= 0 && probe_num < _probes.Count)
        {
          probe = _probes[probe_num];
          have_probe = true;
        }
      }
      return have_probe;
    }

    public bool HasConfiguredProbes()
    {
      int i;
      bool has_probes = false;

      // Stops at the first slot whose probe type is not NOT_DEFINED, and returns false when the
      // slot count is 0.
      for (i = 0; has_probes == false && i < _wavemon.measurement_devices.max_num_probes; ++i)
      {
        Probe probe;
        if (_wavemon.measurement_devices.GetProbe(i, out probe))
        {
          if (probe.definition.p_type != Probes.ProbeType.NOT_DEFINED)
            has_probes = true;
        }
      }

      return has_probes;
    }

    public bool ReloadProbesConf()
    {
      bool success = false;

      // Ask the device to discover its probes again.

      DeviceTransaction probe_init_transaction = new DeviceTransaction(_wavemon, new CommandProbesInit(), 20000);
      ReplyProbesInit probe_init_reply;
      // The result only reflects this device-side rediscovery, which gets a 20000 ms timeout. The
      // per-probe refreshes below do not affect it.
      if (probe_init_transaction.RunBlocking<ReplyProbesInit>(out probe_init_reply) == TransactionResult.Ok)
        success = true;

      // No matter if the transaction succeeded or not, update any possible probe info

      Probe probe;
      for (int i = 0; i < _wavemon.measurement_devices.max_num_probes; ++i)
      {
        if (_wavemon.measurement_devices.GetProbe(i, out probe))
          probe.UpdateProbeInfoBlocking();
      }
      return success;
    }

    public bool GetCalibrationData(out WavemonCalibrationData data)
    {
      bool success = false;
      Probe probe;
      // No room temperature is measured here, so the data always carries 0.
      float room_temperature = 0;

      data = new WavemonCalibrationData(room_temperature, new DeviceCalibrationData());

      for (int i = 0; i < _wavemon.measurement_devices.max_num_probes; ++i)
      {
        ProbeSampleSet samples;

        // Slots without a probe or without a sample are skipped, and success becomes true as soon
        // as one probe supplies samples.
        if (_wavemon.measurement_devices.GetProbe(i, out probe) && probe.GetSampleBlocking(out samples))
        {
          data.adjustment_data.AddSampleByProbe(probe.definition.p_type, samples);
          success = true;
        }
      }

      return success;
    }

    /// <summary>
    /// Updates all connected probe configurations, if they are not the same as what is expected by the given or current serial number.
    /// This method is blocking, since the updating of the serial number could affect GUI.
    /// Adjustment file is also updated to make a connected probe look like the serial number expects.
    /// </summary>
    /// 
    public void SetProbesConfFromDeviceSerialBlocking(string new_serial = "")
    {
      string serial = new_serial;

      if (String.IsNullOrEmpty(serial) == true)
        serial = _wavemon.sys_info.device_serial;

      if (_wavemon.comms.is_connected == true)
      {
        // If another call already holds the lock, this call does nothing at all.
        if (Monitor.TryEnter(_probe_conf_changer_lock) == true)
        {
          try
          {
          Probe probe;
          WavemonModels.WavemonModel model;
          bool retrigger = false;

          // Does nothing when no model matches the product name and serial.
          if (WavemonModels.WavemonModel.GetFromDeviceInfo(_wavemon.sys_info.product_name, serial, out model) == true)
          {
            // Needs a serial of at least 10 characters, or Substring throws and the finally block
            // releases the lock. For serial "AB12345678" these give "AB" and "5678".
            string SPCS_from_serial = serial.Substring(0, 2);
            string production_info_from_serial = serial.Substring(6, 4);

            int i;
            // Slots are matched to model probes by position. Each mismatching field is written to
            // the probe and sets retrigger, so the device rediscovers its probes once after all
            // writes.
            for (i = 0; i < model.probes.Count; ++i)
            {
              if (_wavemon.measurement_devices.GetProbe(i, out probe))
              {
                  if (probe.adc_channel_x != model.probes[i].adc.channel_x ||
                      probe.adc_channel_y != model.probes[i].adc.channel_y ||
                      probe.adc_channel_z != model.probes[i].adc.channel_z)
                  {
                    probe.WriteAdcChannelsBlocking(model.probes[i].adc.channel_x, model.probes[i].adc.channel_y, model.probes[i].adc.channel_z);

                    retrigger = true;
                  }

                  DateTime tryout_date;
                  // A date that does not parse, or that is not today, is replaced with today's
                  // date in invariant "yyyy-MM-dd" form.
                  if (!DateTime.TryParse(probe.date, out tryout_date) || tryout_date != DateTime.Today)
                  {
                    probe.WriteDateBlocking(DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                    retrigger = true;
                  }

                  if (probe.definition.p_version != model.probes[i].probe_definition.p_version)
                  {
                    probe.WriteVersionBlocking(model.probes[i].probe_definition.p_version);
                    retrigger = true;
                  }

                  if (probe.definition.p_class != model.probes[i].probe_definition.p_class)
                  {
                    probe.WriteClassBlocking(model.probes[i].probe_definition.p_class);
                    retrigger = true;
                  }

                 
                  // Example: serial "AB12345678" and model probe type 3 give "AB" + "WP" + "03" +
                  // "5678" = "ABWP035678".
                  string probe_serial = SPCS_from_serial + "WP" + ((int)model.probes[i].probe_definition.p_type).ToString("00") + production_info_from_serial;

                  if (probe.serial != probe_serial)
                  {
                    probe.WriteSerialBlocking(probe_serial);
                    retrigger = true;
                  }
              }
            }

            // Continues from the first slot past the model's probe count and stops at the first
            // index GetProbe rejects, which covers every remaining slot.
            for (; _wavemon.measurement_devices.GetProbe(i, out probe) == true; ++i)
            {
              // Some OTHER probe is present, not indicated by the serial number.
              // Just obliterate the serial number, because we cannot possibly know which probe version for sure.

              string probe_serial = "YYWPTTNNNN";

              if (!probe.serial.Equals(probe_serial))
              {
                probe.WriteSerialBlocking(probe_serial);
                retrigger = true;
              }
            }

            // ReloadProbesConf makes the device rediscover its probes and refreshes each probe's
            // info, so the cached fields show the values just written.
            if (retrigger == true)
              _wavemon.measurement_devices.ReloadProbesConf();

          }

          }
          finally
          {
            // The lock is released in a finally, so an exception from a write above does not
            // leave it held.
            Monitor.Exit(_probe_conf_changer_lock);
          }
        }
      }
    }

    /// <summary>
    /// Checks if a certain device model indicates that there actually exists probes other than those defined in the connected device.
    /// </summary>
    public bool DefinedProbesMatchModelProbes(out List<Tuple<ProbeStatus,string>> probe_status)
    {
      bool all_probes_ok = false;

      // First pack all the probe definitions that are currently configured in the device.

      var defined_probe_definitions = new List<ProbeDefinition>();
      var connected_model_probes = new List<ProbeDefinition>();
      // Iterates over the larger of the model's probe count and the device's slot count, so extra
      // probes on either side are reported.
      int max_num_probes = Math.Max(_wavemon.sys_info.model.probes.Count, _wavemon.measurement_devices.max_num_probes);

      for (int i = 0; i < max_num_probes; ++i)
      {
        if (_wavemon.sys_info.model.probes.Count > i)
          connected_model_probes.Add(_wavemon.sys_info.model.probes[i].probe_definition);

        Probe probe;
        // Undefined slots are skipped, so this list is packed. With model probes [m0, m1] and
        // defined slots 0 and 2, index 1 compares slot 2's definition with m1.
        if (_wavemon.measurement_devices.GetProbe(i, out probe) && probe.definition.p_type != Probes.ProbeType.NOT_DEFINED)
          defined_probe_definitions.Add(probe.definition);
      }


      probe_status = new List<Tuple<ProbeStatus,string>>();
      // Starts as true only for a valid model with at least one probe and with equal list lengths.
      // Any mismatch, missing or unexpected entry below then clears it.
      if (_wavemon.sys_info.model.model_id != WavemonModels.WavemonModel.Id.Invalid && connected_model_probes.Count > 0
        && defined_probe_definitions.Count == connected_model_probes.Count)
      {
        all_probes_ok = true;     // Basic assumption
      }

      for (int i = 0; i < max_num_probes; ++i)
      {
        if (defined_probe_definitions.Count > i && connected_model_probes.Count > i)   // Probe expected and defined
        {
          ProbeStatus ps;

          if (defined_probe_definitions[i] != connected_model_probes[i])
          {
            all_probes_ok = false;
            ps = ProbeStatus.ProbeMismatch;
          }
          else
            ps = ProbeStatus.ProbeOk;

          // The label is "WP" followed by the probe type number, taken from the model entry.
          probe_status.Add(new Tuple<ProbeStatus, string>(ps, "WP" + connected_model_probes[i].p_type_uint.ToString()) );
        }
        else if (connected_model_probes.Count > i)                                    // Probe expected, but NOT defined
        {
          probe_status.Add(new Tuple<ProbeStatus, string>(ProbeStatus.ProbeMissing, "WP" + connected_model_probes[i].p_type_uint.ToString()) );
          all_probes_ok = false;
        }
        else if (defined_probe_definitions.Count > i)                                  // Probe defined, but NOT expected
        {
          // Here the label comes from the defined probe, because the model has no entry at this
          // index.
          probe_status.Add(new Tuple<ProbeStatus, string>(ProbeStatus.ProbeUnexpected, "WP" + defined_probe_definitions[i].p_type_uint.ToString()) );
          all_probes_ok = false;
        }
      }



      return all_probes_ok;
    }

    #region Probe helper methods

    private void CreateProbes()
    {
      GetMaxNumProbes();
      lock (_probes_lock)
      {
        _probes = new List<Probe>();
        // Each Probe is given its slot index. When the max query fails, the count is 0 and the
        // list stays empty.
        while (_probes.Count < _max_num_probes)
        {
          Probe new_probe = new Probe(_wavemon, _probes.Count, "WavemonCommands");
          new_probe.OnDataUpdated += new_probe_OnDataUpdated;
          _probes.Add(new_probe);
        }
      }
    }

    void new_probe_OnDataUpdated(object obj)
    {
      // Passes any single probe's data update on as a general probe-info update.
      OnProbesInfoUpdated.SafeInvoke();
    }


    private void DestroyProbes()
    {
      // Zeroed first, so loops bounded by max_num_probes stop requesting probes while they are
      // being torn down.
      _max_num_probes = 0;
      lock (_probes_lock)
      {
        while (_probes.Count > 0)
        {
          // The handler is removed before Dispose, so a disposed probe no longer forwards updates.
          _probes[0].OnDataUpdated -= new_probe_OnDataUpdated;
          _probes[0].Dispose();
          _probes.RemoveAt(0);
        }
        _probes = new List<Probe>();
      }
    }

    #region Probe discovery helper methods

    private bool GetMaxNumProbes()
    {
      bool success = false;
      ReplyProbesGetMaxNum reply;

      // The query gets a 1000 ms timeout, and any failed result leaves the slot count at 0.
      DeviceTransaction max_num_probes_transaction = new DeviceTransaction(_wavemon, new CommandProbesGetMaxNum(), 1000);
      if (max_num_probes_transaction.RunBlocking<ReplyProbesGetMaxNum>(out reply) == TransactionResult.Ok)
      {
        _max_num_probes = reply.max_num_probes;
        success = true;
      }
      else
        _max_num_probes = 0;

      return success;
    }


    #endregion
    #endregion
    #region Event forwarders

    private void comms_OnDisconnected()
    {
      DestroyProbes();
    }

    private void comms_OnConnected()
    {
      CreateProbes();
    }
    #endregion
  }
}

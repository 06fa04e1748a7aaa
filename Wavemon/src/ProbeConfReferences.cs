/*
 * Reads and writes the pair of alarm reference strings of one probe through blocking device
 * transactions. Both operations replace the cached list with the two references echoed in the
 * device's reply.
 */
using System;
using System.Collections.Generic;

using Utils;
using CommProtocol;
using SerialDev;
using Physics;
using Dsp;
using WavemonCommands;
using WavemonSpecs;


namespace Wavemon
{
    public class ProbeConfReferences : ProbeDataRetriever, IDisposable
    {
        private List<string> _values;
        public List<string> values
        {
            get
            {
                return _values;
            }
        }

        public ProbeConfReferences(int probe_num, WavemonDevice device) : base(probe_num, device)
        {

        }

        /// <summary>
        /// DataUpdated is raised whether or not the read succeeded; on failure the previous list is
        /// kept.
        /// </summary>
        public override bool GetBlocking()
        {
            bool ok = false;
            TransactionResult result = base.RunOperationBlocking(new CommandProbeAlarmReferencesGet(probe_num),
                out ReplyProbeAlarmReferencesGet reply);
            if (result == TransactionResult.Ok)
            {
                _values = new List<string>();
                _values.Add(reply.reference_0);
                _values.Add(reply.reference_1);
                ok = true;
            }
            RaiseDataUpdatedEvent();
            return ok;
        }

        public bool SetBlocking(List<string> new_signals)
        {
            bool result = false;

            // Only a list of exactly two references is sent; any other count returns false without
            // contacting the device.
            if(new_signals.Count == 2)
            {
                TransactionResult sendRes = base.RunOperationBlocking(new CommandProbeAlarmReferencesSet(probe_num, new_signals[0], new_signals[1]),
                    out ReplyProbeAlarmReferencesSet reply);
                if(sendRes == TransactionResult.Ok)
                {
                    // The cache is filled from the reply, not from new_signals, so it holds what
                    // the device reports back.
                    _values = new List<string>();
                    _values.Add(reply.reference_0);
                    _values.Add(reply.reference_1);
                    RaiseDataUpdatedEvent();
                    result = true;
                }
            }
            return result;
        }

        protected override void ClearData()
        {
            // Leaves an empty list rather than null.
            _values = new List<string>();
        }
    }
}

/*
 * Builds the PROBE_ADJUSTMENT_SET request carrying a probe number and a ProbeAdjustment in text
 * form. Values come either typed through SetParams or from a raw space-separated buffer through
 * ParseAndSetParams.
 */
using System;
using SerialDeviceProbe;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeAdjustmentSet : CommandWavemon, ISerialProbeApiAdjustmentSetCmd
    {
        public const string CMD_ID = "PROBE_ADJUSTMENT_SET";


        public const string TAG_PROBE = "PROBE";

        public const string TAG_ADJUSTMENTS = "ADJUSTMENTS";

        public CommandProbeAdjustmentSet() : base(CMD_ID) { }

        public bool SetParams(int probe_num, ProbeSpecs.ProbeAdjustment adjustment)
        {
             SetParameter(TAG_PROBE, probe_num.ToString());
             // Semicolons at either end of the adjustment's text are trimmed; inner ones are kept.
             SetParameter(TAG_ADJUSTMENTS, adjustment.ToString().Trim(new char[] { ';' }));
             return true;
        }

        /// <summary>
        /// Needs two tokens: an int probe number, then adjustment text that ProbeAdjustment.Parse
        /// accepts. Only the second token reaches Parse, so the adjustment text cannot span a
        /// space.
        /// </summary>
        public bool ParseAndSetParams(byte[] parameters)
        {
            bool res = false;
            if (ParseParamsIfEnough(parameters, 2, out var param_str))
            {
                if (int.TryParse(param_str[0], out var probe_num))
                {
                    if (ProbeSpecs.ProbeAdjustment.Parse(param_str[1], out var adjustment))
                    {
                        res = SetParams(probe_num, adjustment);
                    }
                }
            }
            return res;
        }
    }
}

/*
 * Builds the PROBE_ZERO_INPUT request, which selects the input for one probe.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeInputSet : CommandWavemon
    {
        public const string CMD_ID = "PROBE_ZERO_INPUT";

        /// <summary>
        /// The mode is sent as its integer value, so Sensor goes out as 0 and Shortcircuited as 1;
        /// renumbering the members changes what is sent.
        /// </summary>
        public enum InputMode
        {
            Sensor = 0,
            Shortcircuited = 1
        }
        public CommandProbeInputSet(int probe_num, InputMode mode) : base(CMD_ID)
        {
            SetParameter("probe_num", probe_num.ToString());
            SetParameter("input", ((int)mode).ToString());
        }
    }
}

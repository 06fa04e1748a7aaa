/*
 * Builds the ADC_GET_SAMPLE request with one channel_num parameter, set from the probe number as
 * decimal text.
 */
using CommProtocol;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandAdcSampleGet : CommandWithOneParameter
    {
        public const string CMD_ID = "ADC_GET_SAMPLE";

        public CommandAdcSampleGet(int probe_num) : base(CMD_ID, "channel_num", probe_num.ToString()) { }
    }
}

/*
 * Builds the PROBE_DATATYPE_SET request with a probe number and the data type translated to a
 * protocol keyword.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandProbeDataTypeSet : CommandWavemon
    {
        public const string CMD_ID = "PROBE_DATATYPE_SET";

        public CommandProbeDataTypeSet(int probe_num, ProbeSpecs.Probes.DataType data_type) : base(CMD_ID)
        {
            string param_str = string.Empty;
            SetParameter("probe_num", probe_num.ToString());
            // Only three enum values map to keywords. Any other value leaves param_str empty, so
            // SetParameter skips data_type and only probe_num is sent.
            switch (data_type)
            {
                case ProbeSpecs.Probes.DataType.Frequency: 
                    param_str = "DATA_FREQ"; 
                    break;
                case ProbeSpecs.Probes.DataType.FrequencyLogarithmic: 
                    param_str = "DATA_FREQ_LOG"; 
                    break;
                case ProbeSpecs.Probes.DataType.Time: 
                    param_str = "DATA_TIME"; 
                    break;
            }
            SetParameter("data_type", param_str);           
        }
    }
}

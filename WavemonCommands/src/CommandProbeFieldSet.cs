/*
 * Builds the PROBE_FIELD_SET request with a probe number and the field sent as FIELD_E or FIELD_H.
 */
using CommProtocol;
using Physics;

namespace WavemonCommands
{
    public class CommandProbeFieldSet : CommandWavemon
    {
        public const string CMD_ID = "PROBE_FIELD_SET";

        public CommandProbeFieldSet(int probe_num, EmData.Field field) : base(CMD_ID)
        {          
           SetParameter("probe_num", probe_num.ToString());
           // A field value other than E or H adds no field parameter, leaving only probe_num.
           if(field == EmData.Field.E)
            {
                SetParameter("field", "FIELD_E");
            }
            else if (field == EmData.Field.H)
            {
                SetParameter("field", "FIELD_H");
            }           
        }
    }
}

/*
 * Builds the EEPROM_VAR_SET request naming an EEPROM variable under param and its unsigned value,
 * as decimal text, under value. The parameterless constructor adds neither.
 */
using SerialDeviceDisk;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandEepromVarSet : CommandWavemon
    {
        public const string CMD_ID = "EEPROM_VAR_SET";

        public const string TAG_VAR_NAME = "param";

        public const string TAG_VAR_VALUE = "value";

        public CommandEepromVarSet() : base(CMD_ID) { }
        public CommandEepromVarSet(string param_name, uint param_value) : base(CMD_ID)
        {
            SetParameter(TAG_VAR_NAME, param_name);
            SetParameter(TAG_VAR_VALUE, param_value.ToString());
        }
    }
}

/*
 * Builds the EEPROM_VAR_GET request with one variable parameter. The value is either the member
 * name of a WavemonEeprom.Variables value or the first element of a string array.
 */
using CommProtocol;
using SerialDeviceDisk;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandEepromVarGet : CommandWithOneParameter
    {
        public const string CMD_ID = "EEPROM_VAR_GET";

        protected const string PARAM_TAG_VAR_NAME = "variable";

        public CommandEepromVarGet(WavemonSpecs.WavemonEeprom.Variables variable) : base(CMD_ID, PARAM_TAG_VAR_NAME, variable.ToString()) { }
    
        public CommandEepromVarGet(string[] parameters) : base(CMD_ID, PARAM_TAG_VAR_NAME, parameters)
        {
        }
    }
}

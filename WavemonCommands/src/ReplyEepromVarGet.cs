/*
 * Binds the shared EEPROM variable reply parsing to the EEPROM_VAR_GET command id.
 */
namespace WavemonCommands
{
    public class ReplyEepromVarGet : ReplyEepromVar
    {
        public ReplyEepromVarGet(string text)
            :
            base("EEPROM_VAR_GET", text)
        {
        }
    }
}

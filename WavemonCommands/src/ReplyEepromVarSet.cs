/*
 * Binds the shared EEPROM variable reply parsing to the EEPROM_VAR_SET command id.
 */
namespace WavemonCommands
{
    public class ReplyEepromVarSet : ReplyEepromVar
        {
        public ReplyEepromVarSet(string text)
            :
            base("EEPROM_VAR_SET", text)
        {
        }
    }
}

/*
 * Builds the GETSYSFLAGS request naming one system flag. The flag is given either as a Flag value
 * or as the first element of a string array, which is looked up by name.
 */
using CommProtocol;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandSysFlagsGet : CommandWavemon
    {
        public const string CMD_ID = "GETSYSFLAGS";

        protected const string PARAM_TAG_FLAG_NAME = "flag";
        protected const int PARAM_POS_FLAG_NAME = 0;
        public CommandSysFlagsGet(WavemonSpecs.WavemonSystem.Flag flag) : base(CMD_ID)
        {
            SetParameters(flag);
        }
        public CommandSysFlagsGet(string[] parameters) : base(CMD_ID)
        {
            if (parameters != null && parameters.Length >= 1)
            {
                SetParameters(WavemonSpecs.WavemonSystem.SysFlagGetByName(parameters[0]));
            }
        }
        private bool SetParameters(WavemonSpecs.WavemonSystem.Flag flag)
        {
            // The flag's name is added through EncodeAndAddParam directly, so SetParameter's
            // empty-value check does not apply here.
            return EncodeAndAddParam(PARAM_TAG_FLAG_NAME, WavemonSpecs.WavemonSystem.SysFlagGetName(flag));
        }
    }
}

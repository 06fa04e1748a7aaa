/*
 * Builds the GETCRC request with one msg parameter. The value comes either from a plain string or
 * from the first element of a string array.
 */
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandCrcGet : CommandWithOneParameter
    {
        public const string CMD_ID = "GETCRC";

        protected const string PARAM_TAG_MSG = "msg";

        public CommandCrcGet(string msg) : base(CMD_ID, PARAM_TAG_MSG, msg) { 
            
        }
        public CommandCrcGet(string[] parameters) : base(CMD_ID, PARAM_TAG_MSG, parameters)
        {
        }
    }
}

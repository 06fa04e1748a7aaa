/*
 * Base for file commands whose only parameter is a path, stored under the tag path. The path can
 * be set at construction, set later, parsed from a raw byte buffer or read back with GetPath.
 */
using CommProtocol;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandFileSimpleOperation : CommandWithOneParameter
    {
        protected const string PARAM_TAG_PATH = "path";
        public CommandFileSimpleOperation(string cmd_id, string path) : base(cmd_id, PARAM_TAG_PATH, path)
        {
        }

        public CommandFileSimpleOperation(string cmd_id, string[] parameters) : base(cmd_id, PARAM_TAG_PATH, parameters)
        {
        }

        public bool SetParams(string path)
        {
           return SetParameter(PARAM_TAG_PATH, path);
        }

        /// <summary>
        /// Only the first space-separated token becomes the path. With no tokens it returns false
        /// and sets nothing.
        /// </summary>
        public bool ParseAndSetParams(byte[] parameters)
        {
            bool res = false;
            if (ParseParamsIfEnough(parameters, 1, out var param_str))
            {
               res = SetParams(param_str[0]);
            }
            return res;
        }

        public bool GetPath(out string path)
        {
            return GetParam(PARAM_TAG_PATH, out path);
        }
    }
}

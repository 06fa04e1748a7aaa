/*
 * Stores a whole GETSYSFLAGS answer as one string. Each read of results parses it line by line
 * into a fresh dictionary of flag states, looking up each flag by name through WavemonSystem.
 */
using System;
using System.Collections.Generic;
using CommProtocol;
using WavemonSpecs;

namespace WavemonCommands
{
    public class ReplySysFlagsGet : ReplyWavemon
    {
        protected const string PARAM_TAG_FLAG_NAME = "flag";

        public Dictionary<WavemonSystem.Flag, bool> results
        {
            get
            {
                string[] eol = new string[] { "\r\n", "\r", "\n" };
                char[] sep = new char[] { ' ', '\t' };
                Dictionary<WavemonSystem.Flag, bool> res = new Dictionary<WavemonSystem.Flag, bool>();
                string full_ans;
                if(GetParam(PARAM_TAG_FLAG_NAME, out full_ans))
                {
                    string[] tokens;
                    tokens = full_ans.Split(eol, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string line in tokens)
                    {
                        // sep.Length is 2, so the split stops at two tokens and keeps everything
                        // after the first blank in the second token. "X true extra" therefore
                        // fails the bool parse and the line is skipped.
                        string[] line_toks = line.Split(sep, sep.Length, StringSplitOptions.RemoveEmptyEntries);
                        bool state;
                        // bool.TryParse accepts only true or false in any letter case, so a line
                        // like "X on" is ignored.
                        if (line_toks.Length == 2 && bool.TryParse(line_toks[1].Trim(), out state))
                        {
                            WavemonSystem.Flag flag_id = WavemonSystem.SysFlagGetByName(line_toks[0].Trim());
                            // Dictionary.Add throws if two lines map to the same flag.
                            res.Add(flag_id, state);
                        }
                   }
                }
                return res;
            }
        }

        public ReplySysFlagsGet(string str_answer) : base("GETSYSFLAGS") 
        {
            EncodeAndAddParam(PARAM_TAG_FLAG_NAME, str_answer);
        }
    }
}

/*
 * Reads a command reply's single string parameter as a yes/no flag, building on the string-reply
 * base class.
 */
namespace WavemonCommands
{
    public class ReplyWithOneBoolParameter : ReplyWithOneStrParameter
        {
    public bool result_ok
    {
      get
            {
        bool _result_ok = false;
                // A case-insensitive match against five affirmative spellings, so "yes", "TRUE" or
                // "ok" give true and anything else, such as "0" or null, gives false.
                if ((string.Compare(result_str, "1", true) == 0) || (string.Compare(result_str, "true", true) == 0) || (string.Compare(result_str, "OK", true) == 0) || (string.Compare(result_str, "Yes", true) == 0) || (string.Compare(result_str, "Y", true) == 0))
                {
                    _result_ok = true;
                }
        return _result_ok;
      }
    }
        public ReplyWithOneBoolParameter(string cmd_id, string param_tag, string param_value) : base(cmd_id, param_tag, param_value)
        {
        }
    }
}

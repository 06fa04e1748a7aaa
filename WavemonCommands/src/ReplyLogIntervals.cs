/*
 * Gives the log-interval commands one reply shape: each subclass supplies the command id, and the
 * single "log_intervals_s" text is returned unparsed.
 */
namespace WavemonCommands
{
    public class ReplyLogIntervals : ReplyWithOneStrParameter
    {
        private const string _Arg_Log_Intervals_s = "log_intervals_s";

        public string log_intervals_s
        {
            get { return result_str; }
        }

        public ReplyLogIntervals(string id, string text)
            :
            base(id, _Arg_Log_Intervals_s, text)
        {
        }
    }
}

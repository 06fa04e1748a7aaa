/*
 * Reads the "max_num_probes" text of the PROBE_GET_MAX_NUM reply and converts it to an integer on
 * each read.
 */
namespace WavemonCommands
{
    public class ReplyProbesGetMaxNum : ReplyWithOneStrParameter
    {
        private const string TAG = "max_num_probes";

        public int max_num_probes
        {
            get
            {
                int r;
                // Text that is not a whole number, such as "eight" or an empty string, yields 0,
                // while "8" yields 8.
                if (!int.TryParse(result_str, out r))
                {
                    r = 0;
                }
                return r;
            }
        }

        public ReplyProbesGetMaxNum(string text)
            :
            base("PROBE_GET_MAX_NUM", TAG, text)
        {
        }
    }
}

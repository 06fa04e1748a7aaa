/*
 * Holds a SETSYSTIME reply as one string parameter under date_time_8601. It parses that text again
 * each time date_time is read, returning DateTime.MinValue when it cannot.
 */
using System;
using CommProtocol;
using System.Globalization;

namespace WavemonCommands
{
    public class ReplyDateTimeSet : ReplyWithOneStrParameter
    {
        protected const string PARAM_TAG_DATETIME = "date_time_8601";

        /// <summary>
        /// Date/time read from the reply
        /// </summary>
        public DateTime date_time
        {
            get
            {
                /* answer = "SET: YYYY-MM-DD hh:mm:ss"*/

                string[] tokens;
                DateTime my_date_time = DateTime.MinValue;

                // The parse runs only when SplitParametersIfEnough returns true and the first
                // token is SET:. Otherwise my_date_time stays MinValue. A successful TryParseExact
                // writes the parsed date and time into my_date_time.
                if (SplitParametersIfEnough(this.result_str, 3, out tokens)
                    && tokens[0].Equals("SET:") 
                    && !DateTime.TryParseExact($"{tokens[1]} {tokens[2]}", "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out my_date_time))
                {
                    my_date_time = DateTime.MinValue;
                }
                return my_date_time;
            }
        }

        /// <summary>
        /// Constructor with the reply text as input
        /// </summary>
        public ReplyDateTimeSet(string text) : base("SETSYSTIME", PARAM_TAG_DATETIME, text)
        { }
    }
}

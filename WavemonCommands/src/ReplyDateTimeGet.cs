/*
 * Holds a GETSYSTIME reply as one string parameter under date_time_8601. It parses that text again
 * each time date_time is read.
 */
using System;
using CommProtocol;
using System.Globalization;

namespace WavemonCommands
{
    public class ReplyDateTimeGet : ReplyWithOneStrParameter
    {
        protected const string PARAM_TAG_DATETIME = "date_time_8601";

        /// <summary>
        /// Date/time read from the reply
        /// </summary>
        public DateTime date_time
        {
            get
            {
                /* answer = "GET: YYYY-MM-DD hh:mm:ss"*/

                string[] tokens;
                DateTime my_date_time = DateTime.MinValue;

                char[] sep = new char[] { ' ' };
                tokens = this.result_str.Split(sep);
                // The parse runs only when the text has at least three space-separated tokens and
                // the first is GET:. Otherwise my_date_time keeps MinValue from its initialiser. A
                // successful TryParseExact writes the parsed value, so a reply shaped like "GET:
                // yyyy-MM-dd HH:mm:ss" returns that local date and time.
                if (tokens.Length >= 3 && tokens[0].Equals("GET:")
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
        public ReplyDateTimeGet(string text) : base("GETSYSTIME", PARAM_TAG_DATETIME, text)
        {}
    }
}

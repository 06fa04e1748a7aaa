/*
 * Ties the shared log-interval reply to the LOG_INTERVALS_GET command id.
 */
namespace WavemonCommands
{
    public class ReplyLogIntervalsGet : ReplyLogIntervals
    {
        public ReplyLogIntervalsGet(string text)
            :
            base("LOG_INTERVALS_GET", text)
        {
        }
    }
}

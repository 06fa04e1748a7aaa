/*
 * Ties the shared log-interval reply to the LOG_INTERVALS_SET command id.
 */
namespace WavemonCommands
{
    public class ReplyLogIntervalsSet : ReplyLogIntervals
    {
        public ReplyLogIntervalsSet(string text)
            :
            base("LOG_INTERVALS_SET", text)
        {
        }
    }
}

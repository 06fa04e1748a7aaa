/*
 * Wraps the ADC_GET_SAMPLE reply and reads its single "sample" value back as an integer through
 * adc_sample.
 */
namespace WavemonCommands
{
    public class ReplyAdcSampleGet : ReplyWithOneIntParameter
    {
        private const string TAG = "sample";

        public int adc_sample
        {
            get { return result_int; }
        }

        public ReplyAdcSampleGet(string text)
            :
            base("ADC_GET_SAMPLE", TAG, text)
        {
        }
    }
}

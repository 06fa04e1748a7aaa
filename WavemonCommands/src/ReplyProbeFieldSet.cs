/*
 * Reads the single "field" text of the PROBE_FIELD_SET reply in two ways: raw through
 * selected_field, and mapped to Physics.EmData.Field through field.
 */
namespace WavemonCommands
{
    public class ReplyProbeFieldSet : ReplyWithOneStrParameter
    {
        private const string TAG = "field";

        public string selected_field { get { return (result_str); } }

        public Physics.EmData.Field field
        {
            get
            {
                // Matching ignores case. "h" or "Field_H" give H, while "E", "FIELD_E" and any
                // unrecognised text all give E, so only selected_field can tell them apart.
                Physics.EmData.Field f = Physics.EmData.Field.E;
                if (string.Compare(result_str, "E", true) == 0 || string.Compare(result_str, "FIELD_E", true) == 0)
                { f = Physics.EmData.Field.E; }
                else if (string.Compare(result_str, "H", true) == 0 || string.Compare(result_str, "FIELD_H", true) == 0)
                { f = Physics.EmData.Field.H; }
                return f;
            }
        }

        public ReplyProbeFieldSet(string text)
            :
            base("PROBE_FIELD_SET", TAG, text)
        {
        }
    }
}

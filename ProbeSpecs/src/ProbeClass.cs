/*
 * Identifies a probe class as one of 36 ProbeNumbering ids, built from a number, a character or
 * text. ParseFromString sends one-character text through the character constructor, so "7" gives 7
 * and "A" or "a" gives 10. Longer text is read as a decimal number, so "12" gives n12, while "40",
 * "-1" or non-numeric text gives Invalid.
 */
using System;

namespace ProbeSpecs
{
    public class ProbeClass : ProbeNumbering
    {
        public ProbeClass(uint id_) : base(id_) { }

        public ProbeClass(int id_) : base(id_) { }

        public ProbeClass(char id_) : base(id_) { }

        public ProbeClass(ProbeNumbering.Id id_) : base(id_) { }

        public ProbeClass(ProbeClass original_) : base((ProbeNumbering)original_) { }

        public static ProbeClass ParseFromString(string class_str)
        {
            int id = 0;
            if (string.IsNullOrEmpty(class_str))
            {
                return new ProbeClass(ProbeNumbering.Id.Invalid);
            }
            else if (class_str.Length == 1)
            {
                return new ProbeClass(class_str[0]);
            }
            else if (Int32.TryParse(class_str, out id))
            {
                return new ProbeClass(id);
            }
            else
            {
                return new ProbeClass(ProbeNumbering.Id.Invalid);
            }
        }
    }
}

/*
 * Identifies a probe version as one of 36 ProbeNumbering ids. ParseFromString treats one-character
 * text as a digit or letter, so "9" gives 9 and "b" gives 11. Longer text is read as a decimal
 * number, so "25" gives n25, and anything out of range or non-numeric gives Invalid. Being a
 * separate type from ProbeClass, a version cannot be compared with a class.
 */
using System;

namespace ProbeSpecs
{
    public class ProbeVersion : ProbeNumbering
    {
        public ProbeVersion(uint id_) : base(id_) { }

        public ProbeVersion(int id_) : base(id_) { }

        public ProbeVersion(char id_) : base(id_) { }

        public ProbeVersion(ProbeNumbering.Id id_) : base(id_) { }

        public ProbeVersion(ProbeVersion original_) : base((ProbeNumbering)original_) { }

        public static ProbeVersion ParseFromString(string version_str)
        {
            int id = 0;

            if (string.IsNullOrEmpty(version_str))
            {
                return new ProbeVersion(ProbeNumbering.Id.Invalid);
            }
            else if (version_str.Length == 1)
            {
                return new ProbeVersion(version_str[0]);
            }
            else if (Int32.TryParse(version_str, out id))
            {
                return new ProbeVersion(id);
            }
            else
            {
                return new ProbeVersion(ProbeNumbering.Id.Invalid);
            }
        }
    }
}

/*
 * Holds one ProbeOffsetPerGain entry per gain and turns the list into a single space-separated
 * string and back. Parse splits on spaces and ignores empty pieces. It drops any piece that
 * ProbeOffsetPerGain.Parse rejects and returns true only when at least one entry survives. A round
 * trip therefore holds only as long as each entry's own Serialize output contains no space.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Physics;

namespace ProbeSpecs
{
    public class ProbeOffset
    {
        /// <summary>
        /// This public field and per_gain expose the same list, so changes made through either one
        /// are visible through the other.
        /// </summary>
        public List <ProbeOffsetPerGain> _offsets;

        public List<ProbeOffsetPerGain> per_gain { get { return _offsets; } }

        public ProbeOffset()
        {
            _offsets = new List<ProbeOffsetPerGain>();
        }

        public Boolean ConvertToUnit(Voltage.Unit new_unit)
        {
            foreach (ProbeOffsetPerGain offs in per_gain)
            {
                offs.ConvertToUnit(new_unit);
            }
            // Always returns true, whatever the entries' own conversions report.
            return true;
        }

        public string Serialize()
        {
            StringBuilder builder = new StringBuilder();

            foreach(ProbeOffsetPerGain pair in _offsets)
            {
                if (builder.Length > 0) { builder.Append(' '); }
                
                builder.Append(pair.Serialize());
            }

            return builder.ToString();
        }

        public static Boolean Parse(string str, out ProbeOffset offset)
        {
            char[] separator = { ' ' };
            // The out value is always a new ProbeOffset, which stays empty for null, empty or
            // unparsable input.
            offset = new ProbeOffset();
            string[] splitted = new string[] {};

            if (!string.IsNullOrEmpty(str)) {
                splitted = str.Split(separator, StringSplitOptions.RemoveEmptyEntries);

                foreach (string s in splitted)
                {
                    ProbeOffsetPerGain pair;
                    if (ProbeOffsetPerGain.Parse(s, out pair))
                    {
                        offset.per_gain.Add(pair);
                    }
                }
            }

            return (offset.per_gain.Count > 0);
        }
    }
}

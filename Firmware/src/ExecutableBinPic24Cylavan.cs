/*
 * Extends the PIC24 check by locating a fixed tag in the image and parsing the space-separated
 * text that follows it into a product string, a version number and a build date. The constructor
 * runs IsWellFormatted once, and the fields it fills are exposed through read-only properties.
 * ToString reports from those fields, so its output reflects the most recent call to
 * IsWellFormatted.
 */
using System;
using System.IO;
using System.Text;

namespace Firmware
{
    public class ExecutableBinPic24Cylavan : ExecutableBinPic24
    {
        private const string CYLAVAN_TAG = "__BRAVEVIK'S__";
        private bool _cylavan_tag_found;
        /// <summary>
        /// Stays -1 until FindString records the file offset of the tag.
        /// </summary>
        private int _cylavan_tag_offset = -1;
        private bool _bin_info_parsed;
        private string _product_str = string.Empty;
        /// <summary>
        /// These defaults are returned while no tag text has been parsed.
        /// </summary>
        private VersionNumber _fw_version = new VersionNumber(0, 0, 0, ' ');
        private DateTime _bin_date = DateTime.MinValue;

        public bool cylavan_tag_found
        {
            get { return _cylavan_tag_found; }
        }

        public int cylavan_tag_offset
        {
            get { return _cylavan_tag_offset; }
        }

        public bool bin_info_parsed
        {
            get { return _bin_info_parsed; }
        }

        public string product_str
        {
            get { return _product_str; }
        }

        public VersionNumber fw_version
        {
            get { return _fw_version; }
        }

        public DateTime bin_date
        {
            get { return _bin_date; }
        }

        public ExecutableBinPic24Cylavan(string file_path) : base(file_path)
        {
            IsWellFormatted();
        }

        public override bool IsWellFormatted()
        {
            bool well_formatted = false;
            // The flags are reset first so that stale flags from an earlier call do not survive a
            // failed check.
            _cylavan_tag_found = false;
            _bin_info_parsed = false;
            if (base.IsWellFormatted())
            {
                _cylavan_tag_found = FindString(CYLAVAN_TAG, out _cylavan_tag_offset);

                string additional_info;
                // Reading starts at the tag itself, so token 0 is the tag and the fields follow
                // it.
                if (_cylavan_tag_found && ReadAsAsciiString(_cylavan_tag_offset, 100, out additional_info))
                {
                    string[] added_info_splitted = additional_info.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    // At least six tokens are needed. Token 1 is the product, token 2 the version,
                    // and tokens 3 to 5 are rejoined with spaces as the date; e.g. tokens "P",
                    // "1.0", "a", "b", "c" after the tag give the date text "a b c".
                    if (added_info_splitted.Length >= 6)
                    {
                        _product_str = added_info_splitted[1];
                        _fw_version = new VersionNumber(added_info_splitted[2]);
                        // The result depends on the date alone. Product and version are already
                        // stored when the date fails to parse, but bin_info_parsed then stays
                        // false. TryParse uses the current culture.
                        well_formatted = DateTime.TryParse(
                            string.Format("{0} {1} {2}", added_info_splitted[3], added_info_splitted[4], added_info_splitted[5]),
                            out _bin_date);
                        _bin_info_parsed = well_formatted;
                    }
                }
            }
            return well_formatted;
        }

        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            ret.AppendLine(string.Format("File {0}", Path.GetFileName(path)));
            // File existence and the base PIC24 check are rechecked here, while the tag and info
            // lines come from the stored fields.
            if (!File.Exists(path))
            {
                ret.AppendLine("-Not found");
            }
            else if (!base.IsWellFormatted())
            {
                ret.AppendLine("Is not a correctly formatted PIC24 binary");
            }
            else
            {
                ret.AppendLine("Looks like a PIC24 binary");
                if(!_cylavan_tag_found)
                {
                    ret.AppendLine("Does not contain BRAVEVIK's tag");
                }
                else
                {
                    ret.AppendLine(string.Format("BRAVEVIK's tag found at position {0}", _cylavan_tag_offset));
                    if (!_bin_info_parsed)
                    {
                        ret.AppendLine("No extra info found");
                    }
                    else
                    {
                        ret.AppendLine(string.Format("Product str: {0}", _product_str));
                        ret.AppendLine(string.Format("Version:     {0}", _fw_version.ToString()));
                        ret.AppendLine(string.Format("Date:        {0}", _bin_date.ToString("yyyy-MM-dd")));
                    }
                }
            }
            return ret.ToString();
        }
    }
}

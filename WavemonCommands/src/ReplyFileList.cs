/*
 * Parses a FILE_GET_FOLDER_CONTENTS reply once, at construction, into separate folder and file
 * name lists. The getters return the list objects themselves, so callers share and can modify
 * them.
 */
using System.Collections.Generic;
using CommProtocol;
using SerialDeviceDisk;


namespace WavemonCommands
{
    public class ReplyFileList : ReplyWithOneStrParameter, ISerialDiskApiFileListReply
    {
        const string TAG = "list";

        const char SEPARATOR_ENTRIES = ';';

        const char SEPARATOR_NAME = ',';

        const string ENTRY_TYPE_FOLDER = "D";

        const string ENTRY_TYPE_FILE = "F";

        List<string> _folders;

        List<string> _files;

        public List<string> folders
        {
            get
            {
                return _folders;
            }
        }

        public List<string> files
        {
            get
            {
                return _files;
            }
        }

        public ReplyFileList(string text) : base("FILE_GET_FOLDER_CONTENTS", TAG, text) 
        {
            _files = new List<string>();
            // Both lists are created before parsing because the loop adds through the properties,
            // which return these fields.
            _folders = new List<string>();

            // Entries are split on ';' and each entry on ','. For example "a,D;b.txt,F;c" gives
            // folders [a] and files [b.txt], and "c" is dropped.
            if (!string.IsNullOrEmpty(result_str))
            {
                var entries = result_str.Split(SEPARATOR_ENTRIES);
                foreach (string entry in entries)
                {
                    string[] ety_items = entry.Split(SEPARATOR_NAME);
                    // An entry is skipped if it does not split into exactly two parts or its type
                    // is neither D nor F. This includes a name that itself contains a comma.
                    if(ety_items.Length == 2)
                    {
                        if(string.Compare(ety_items[1], ENTRY_TYPE_FOLDER) == 0)
                        {
                            folders.Add(ety_items[0]);
                        }
                        else if (string.Compare(ety_items[1], ENTRY_TYPE_FILE) == 0)
                        {
                            files.Add(ety_items[0]);
                        }
                    }
                }
            }
        }
    }
}

using System.Collections.Generic;

namespace FileSystem
{
    /// <summary>
    /// The files and subfolders of one folder, as a disk listing gives them. A null list is kept
    /// as an empty one.
    /// </summary>
    public class DiskFolderContent
    {
        public string path;
        public List<string> files;
        public List<string> subfolders;

        public DiskFolderContent(string path, List<string> files, List<string> subfolders)
        {
            this.path = path;
            this.files = files ?? new List<string>();
            this.subfolders = subfolders ?? new List<string>();
        }
    }
}

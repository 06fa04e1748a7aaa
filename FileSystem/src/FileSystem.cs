/*
 * Notifies callers when a single file or a folder on disk changes, using FileSystemWatcher.
 * WatchedFile watches its file directly while it exists. When the file is missing, WatchedFile
 * watches the parent folder through a WatchedFolder instead. When that folder's content changes
 * and the file is back, it drops the folder watch and returns to direct watching. WatchedFolder
 * creates its directory if needed, reports any created, changed, deleted or renamed entry as a
 * content change, and can be moved to another existing directory.
 */
using System;
using System.Linq;
using System.IO;
using Utils;

namespace FileSystem
{
    public class LocalFolderChangedEventArgs : EventArgs
    {
        public string path;
        public LocalFolderChangedEventArgs(string new_folder_path)
        {
            path = new_folder_path;
        }
    }

    public class WatchedFolderContentChangedEventArgs : EventArgs
    {
        public string path;
        public WatchedFolderContentChangedEventArgs(string new_folder_path)
        {
            path = new_folder_path;
        }
    }

    public class WatchedFile
    {
        public event Action OnContentChanged;
        public string path { get { return _path; } }
        protected string _path = string.Empty;

        /// <summary>
        /// WatchFile keeps at most one of these two set: the direct watcher while the file exists,
        /// the parent-folder watch while it does not.
        /// </summary>
        protected FileSystemWatcher _fs_watcher;
        protected WatchedFolder _folder_watch;

        public WatchedFile(string path)
        {
            // A path with no file-name part leaves the object inert: for a path ending in a
            // separator, GetFileName returns an empty string, so nothing is watched and path stays
            // empty.
            if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(System.IO.Path.GetFileName(path)))
            {
                _path = path;
                WatchFile();
            }
        }

        private void WatchFile()
        {
            if (File.Exists(_path))
            {
                if (_fs_watcher == null)
                {
                    _fs_watcher = new FileSystemWatcher();
                    _fs_watcher.Path = System.IO.Path.GetDirectoryName(path);
                    _fs_watcher.Filter = System.IO.Path.GetFileName(path);
                    // Unlike WatchedFolder, this also includes Size, so a growing file is
                    // reported.
                    _fs_watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Size | NotifyFilters.LastWrite;
                    _fs_watcher.EnableRaisingEvents = true;
                    _fs_watcher.Changed += file_watcher_event;
                    _fs_watcher.Deleted += file_watcher_event;
                    _fs_watcher.Created += file_watcher_event;
                    _fs_watcher.Renamed += file_watcher_event;
                }
            }
            else
            {
                if (_fs_watcher != null)
                {
                    _fs_watcher.EnableRaisingEvents = false;
                    _fs_watcher.Dispose();
                    _fs_watcher = null;
                }
                if (_folder_watch == null)
                {
                    // The WatchedFolder constructor creates a missing directory, so watching a
                    // file in an absent folder creates that folder.
                    _folder_watch = new WatchedFolder(System.IO.Path.GetDirectoryName(_path));
                    _folder_watch.OnLocalFolderContentChanged += _folder_watch_OnLocalFolderContentChanged;
                }
            }
        }

        private void _folder_watch_OnLocalFolderContentChanged(WatchedFolderContentChangedEventArgs event_args)
        {
            // FileSystemWatcher raises events on thread-pool threads, so locking on the instance
            // keeps this handler and file_watcher_event from switching watchers at the same time.
            lock (this)
            {
                if (File.Exists(_path))
                {
                    if (_folder_watch != null)
                    {
                        _folder_watch.OnLocalFolderContentChanged -= _folder_watch_OnLocalFolderContentChanged;
                        _folder_watch = null;
                    }
                    // The direct watcher must be rebuilt here because it was disposed when the
                    // file disappeared.
                    WatchFile();
                    // The event fires after the switch, so a file that reappears is reported as a
                    // change.
                    OnContentChanged.SafeInvoke();
                }
            }
        }

        private void file_watcher_event(object sender, FileSystemEventArgs e)
        {
            lock (this)
            {
                // A delete or a rename away leaves the file missing, so WatchFile disposes the
                // direct watcher and falls back to the folder watch. The event below still fires
                // for that delete.
                if (!File.Exists(_path))
                {
                    WatchFile();
                }
                OnContentChanged.SafeInvoke();
            }
        }
    }
    public class WatchedFolder
    {
        public event Action<LocalFolderChangedEventArgs> OnLocalFolderChanged;
        public event Action<WatchedFolderContentChangedEventArgs> OnLocalFolderContentChanged;

        public string path { get { return _path; } }

        protected FileSystemWatcher _fs_watcher;

        protected string _path;

        protected bool _include_subdirectories;
        protected string _filter;

        /// <summary>
        /// Watches only the top level of the folder and passes an empty filter.
        /// </summary>
        public WatchedFolder(string path)
            : this(path, false, "")
        {
        }

        public WatchedFolder(string path, bool include_subdirectories, string filter)
        {
            _include_subdirectories = include_subdirectories;
            _filter = filter;
            if (path == null)
            {
                throw new Exception("Invalid path");
            }
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            _path = path;

            InitSystemWatcher();
        }

        public bool SetNewPath(string path)
        {
            bool ret = false;
            // The change happens only when the path differs and already exists. Unlike the
            // constructor, this never creates the directory, and it returns false otherwise.
            if (string.Compare(_path, path) != 0
                && System.IO.Directory.Exists(path))
            {
                _fs_watcher.EnableRaisingEvents = false;
                _path = path;
                InitSystemWatcher();
                OnLocalFolderChanged.SafeInvoke(new LocalFolderChangedEventArgs(_path));
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// The snapshot lists only top-level files and directories, and it ignores the filter and
        /// subdirectory settings. A folder that has vanished gives empty lists instead of an
        /// exception.
        /// </summary>
        public DiskFolderContent GetContents()
        {
            string[] files;
            string[] directories;
            if (System.IO.Directory.Exists(_path))
            {
                files = System.IO.Directory.GetFiles(_path);
                directories = System.IO.Directory.GetDirectories(_path);
            }
            else
            {
                files = new string[0];
                directories = new string[0];
            }
            return new DiskFolderContent(_path, files.ToList(), directories.ToList());
        }

        private void InitSystemWatcher()
        {
            _fs_watcher = new System.IO.FileSystemWatcher();
            _fs_watcher.Path = _path;
            _fs_watcher.Filter = _filter;
            _fs_watcher.IncludeSubdirectories = _include_subdirectories;
            // Size is not watched here, so a size-only change may not be reported.
            _fs_watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite;
            _fs_watcher.EnableRaisingEvents = true;
            _fs_watcher.Changed += my_fs_watcher_Changed;
            _fs_watcher.Deleted += my_fs_watcher_Changed;
            _fs_watcher.Created += my_fs_watcher_Changed;
            _fs_watcher.Renamed += my_fs_watcher_Renamed;
        }

        /// <summary>
        /// Only the folder path is passed on, so subscribers must call GetContents to see what
        /// changed.
        /// </summary>
        void my_fs_watcher_Changed(object sender, FileSystemEventArgs e)
        {
            OnLocalFolderContentChanged.SafeInvoke(new WatchedFolderContentChangedEventArgs(_path));
        }

        void my_fs_watcher_Renamed(object sender, RenamedEventArgs e)
        {
            OnLocalFolderContentChanged.SafeInvoke(new WatchedFolderContentChangedEventArgs(_path));
        }
    }
}

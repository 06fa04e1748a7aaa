/*
 * Supplies firmware from a folder path that is checked for reachability once, in the constructor.
 * Packages are .ZIP files, and each version is read from a file name. A change in the watched
 * folder triggers a full list refresh through the base class. DoRetrievePackage copies the
 * matching zip into the local packages folder, skipping the copy when an existing file has the
 * same MD5 hash. Providers are equal when their folder paths match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Firmware;
using FileSystem;
using Utils;

namespace Production
{
    public class FirmwareProviderNetworkUnit : FirmwareProvider
    {
        /// <summary>
        /// Null when the path was empty or unreachable, or when setup threw; location is then
        /// empty.
        /// </summary>
        private WatchedFolder _folder;


        public override string location
        {
            // Returns an empty string without a folder. Two unavailable providers therefore
            // compare equal and hash alike.
            get {
                string ret = string.Empty;

                if (_folder != null)
                {
                    ret = _folder.path;
                }

                return ret;
            }
        }

        

        public FirmwareProviderNetworkUnit(string network_path_)
        {
            
            // An empty or unreachable path leaves fw_source_available false as set by the base,
            // with no folder watched and no exception thrown.
            try
            {
                if (!string.IsNullOrEmpty(network_path_)
                    && ((FileSystem.Folder.IsReachable(network_path_, 1000)))
                    )
                {
                    this.fw_source_available = true;
                    this._folder = new WatchedFolder(network_path_, false, "");
                    this._folder.OnLocalFolderContentChanged += new Action<WatchedFolderContentChangedEventArgs>(_folder_OnLocalFolderContentChanged);
                }
            }
            catch (System.Exception ex)
            {
                this.fw_source_available = false;
                ExceptionUtils.ReportProblem(ex);
            }
        }

        
        public override bool Equals(object obj)
        {
            FirmwareProviderNetworkUnit other = (obj as FirmwareProviderNetworkUnit);
            bool ret = false;

            if (other != null)
            {
                // The comparison is case-sensitive, so paths that differ only in letter case are
                // different providers, consistent with the string hash below.
                ret = string.Compare(location, other.location, false) == 0;
            }

            return ret;
        }


        public override int GetHashCode()
        {
            return location.GetHashCode();
        }


        protected override void DoRetrieveFirmwareListThread()
        {
            // Zips whose names yield no version are skipped. Two zips with the same version add
            // that version twice.
            _versions_available = new List<VersionNumber>();
            List<string> files;
            if (fw_source_available
                && FileSystem.FileUtils.GetFilesByExtension(_folder.path, ".ZIP", out files)
                )
            {
                VersionNumber ver;
                foreach (string zip in files)
                {
                    if (FirmwarePackage.GetVersionFromName(zip, out ver))
                    {
                        _versions_available.Add(ver);
                    }
                }
            }
        }


        void _folder_OnLocalFolderContentChanged(WatchedFolderContentChangedEventArgs obj)
        {
            // Any content change refreshes the whole list on a new thread through the base class.
            RetrieveFwVersionList();
        }


        /// <summary>
        /// Files are scanned in the order GetFilesByExtension returns them, and the first file
        /// whose name gives the requested version wins; later files with the same version are
        /// ignored.
        /// </summary>
        protected override bool DoRetrievePackage(PackageRetrievalArguments retrieval_info, out FirmwarePackage package)
        {
            package = null;
            List<string> files;
            bool found = false;
            bool ret = false;

            if (fw_source_available
                && FileSystem.FileUtils.GetFilesByExtension(_folder.path, ".ZIP", out files)
                )
            {
                string selected_file_path = string.Empty;
                VersionNumber ver;
                while (!found && files.Count > 0)
                {
                    selected_file_path = files[0];
                    files.RemoveAt(0);
                    if (FirmwarePackage.GetVersionFromName(selected_file_path, out ver)
                        && ver == retrieval_info.version
                        )
                    {
                        found = true;
                    }
                }


                // The wait lasts up to 60 seconds for the source to become readable; a file still
                // being written fails this, and ret stays false.
                if (found
                    && FileSystem.FileUtils.WaitUntilFileCanBeOpened(selected_file_path, FileAccess.Read, FileShare.Read, new TimeSpan(0, 0, 60))
                    )
                {
                    // The destination keeps the source's file name inside the requested folder.
                    string pkg_dest = Path.Combine(retrieval_info.destination_folder, Path.GetFileName(selected_file_path));

                    try
                    {
                        if (!Directory.Exists(retrieval_info.destination_folder))
                        {
                            Directory.CreateDirectory(retrieval_info.destination_folder);
                        }

                        string md5_dest, md5_origin;
                        bool copy_needed = true;
                        bool failed_to_remove_old = false; // failed to remove previous firmware for some reason
                        if (File.Exists(pkg_dest))
                        {
                            // The hashes are compared ignoring case. If either hash cannot be
                            // computed, the files count as different and the old copy is deleted.
                            if (FileSystem.FileUtils.GetMd5(pkg_dest, out md5_dest)
                                && FileSystem.FileUtils.GetMd5(selected_file_path, out md5_origin)
                                && (string.Compare(md5_dest, md5_origin, true) == 0)
                                )
                            {
                                // same package
                                copy_needed = false;
                            }
                            else
                            {
                                // remove old and force copy

                                failed_to_remove_old = !FileSystem.FileUtils.FileDeleteSafe(pkg_dest, new TimeSpan(0, 0, 60));
                            }
                        }


                        // When deleting fails, nothing is copied and ret stays false, so the stale
                        // file is not handed out as this version.
                        if (failed_to_remove_old)
                        {
                            DebugUtils.Trace("Failed to remove previous firmware package, " + pkg_dest);
                        }
                        else if (copy_needed)
                        {
                            // File.Copy without overwrite would throw on an existing destination,
                            // which is why a differing old copy is deleted above first.
                            File.Copy(selected_file_path, pkg_dest);
                        }

                        // The destination must be readable even when the copy was skipped; the
                        // package is built only then.
                        if (!failed_to_remove_old
                            && FileSystem.FileUtils.WaitUntilFileCanBeOpened(pkg_dest, FileAccess.Read, FileShare.Read, new TimeSpan(0, 0, 60))
                            )
                        {
                            package = new FirmwarePackage(pkg_dest);
                            ret = true;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        ExceptionUtils.ReportProblem(ex);
                    }
                }
            }

            return ret;
        }
    }
}

using System;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace Firmware
{
    /// <summary>
    /// A firmware release as a ZIP package: the binary plus its release note and validation
    /// report. The version comes from the ZIP file name (N.NN or N.NN.NN). The parameterless
    /// package is the empty one: version 0.00, no file, no documents.
    /// </summary>
    public class FirmwarePackage
    {
        /// <summary>
        /// Local folder where packages are copied before they are unzipped.
        /// </summary>
        public static string PACKAGES_FOLDER = Path.Combine(Path.GetTempPath(), "FirmwarePackages");

        private string _zip_path = string.Empty;
        private string _unzipped_folder = string.Empty;
        private VersionNumber _version = new VersionNumber(0, 0, 0, ' ');

        public VersionNumber version { get { return _version; } }

        public FirmwarePackage() { }

        public FirmwarePackage(string zip_path)
        {
            _zip_path = zip_path;
            VersionNumber ver;
            if (GetVersionFromName(zip_path, out ver))
                _version = ver;
        }

        /// <summary>
        /// Takes the last N.NN[.NN] in the file name, e.g. "App_v1.23.zip" gives 1.23.
        /// </summary>
        public static bool GetVersionFromName(string file_path, out VersionNumber version)
        {
            version = null;
            string name = Path.GetFileNameWithoutExtension(file_path ?? string.Empty);
            MatchCollection matches = Regex.Matches(name, @"\d+\.\d{2}(\.\d{2})?");
            for (int i = matches.Count - 1; version == null && i >= 0; i--)
            {
                try { version = new VersionNumber(matches[i].Value); }
                catch (Exception) { version = null; }
            }
            return version != null;
        }

        /// <summary>
        /// Extracts the ZIP into a folder beside it, named as the ZIP without extension.
        /// </summary>
        public bool Unzip()
        {
            bool success = false;
            if (!string.IsNullOrEmpty(_zip_path) && File.Exists(_zip_path))
            {
                string folder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(_zip_path)), Path.GetFileNameWithoutExtension(_zip_path));
                try
                {
                    if (Directory.Exists(folder))
                        Directory.Delete(folder, true);
                    ZipFile.ExtractToDirectory(_zip_path, folder);
                    _unzipped_folder = folder;
                    success = true;
                }
                catch (Exception ex)
                {
                    Utils.ExceptionUtils.ReportProblem(ex);
                }
            }
            return success;
        }

        public bool GetDoc_ReleaseNote(out string path)
        {
            return FindFile(@"release.?note", out path);
        }

        public bool GetDoc_Validation(out string path)
        {
            return FindFile(@"validation|report", out path);
        }

        public bool GetBinary(out ExecutableBinPic24 bin)
        {
            string path;
            bin = null;
            if (FindFile(@"\." + ExecutableBinUnknownPlatform.USUAL_EXTENSION + "$", out path))
                bin = new ExecutableBinPic24(path);
            return bin != null && bin.IsWellFormatted();
        }

        public bool GetBinary(out ExecutableBinUnknownPlatform bin)
        {
            string path;
            bin = null;
            if (FindFile(@"\." + ExecutableBinUnknownPlatform.USUAL_EXTENSION + "$", out path))
                bin = new ExecutableBinUnknownPlatform(path);
            return bin != null && bin.IsWellFormatted();
        }

        /// <summary>
        /// First file of the unzipped folder (subfolders included) whose name matches, ignoring
        /// case. Fails until Unzip has succeeded.
        /// </summary>
        private bool FindFile(string name_pattern, out string path)
        {
            path = string.Empty;
            if (!string.IsNullOrEmpty(_unzipped_folder) && Directory.Exists(_unzipped_folder))
            {
                string[] files = Directory.GetFiles(_unzipped_folder, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.OrdinalIgnoreCase);
                foreach (string f in files)
                {
                    if (Regex.IsMatch(Path.GetFileName(f), name_pattern, RegexOptions.IgnoreCase))
                    {
                        path = f;
                        break;
                    }
                }
            }
            return !string.IsNullOrEmpty(path);
        }
    }
}

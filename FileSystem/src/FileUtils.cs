/*
 * Static file helpers that report failure through a sentinel such as -1, null, false or an empty
 * out value, because each call into the file system sits inside a catch-all.
 * WaitUntilFileCanBeOpened builds on WaitAndOpenFile, which polls TryOpenFile every 50 ms until
 * its deadline, and FileDeleteSafe polls the same way. GetMd5 and GetSha512 both go through
 * GetHash.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace FileSystem
{
    public static class FileUtils
    {
        /// <summary>
        /// Size in bytes, or -1 when the file cannot be read.
        /// </summary>
        public static long FileSize(string path)
        {
            // -1 covers both a missing file and an exception, so callers cannot tell the two
            // apart.
            long size = -1;
            try
            {
                FileInfo info = new FileInfo(path);
                if (info.Exists)
                {
                    size = info.Length;
                }
            }
            catch { }
            return size;
        }

        /// <summary>
        /// The opened file, or null when it cannot be opened now.
        /// </summary>
        public static FileStream TryOpenFile(string path, FileAccess access, FileShare share)
        {
            FileStream file = null;
            try
            {
                file = new FileStream(path, FileMode.Open, access, share);
            }
            catch { }
            return file;
        }

        /// <summary>
        /// Opens the file, retrying until timeout; null when it never opened.
        /// </summary>
        public static FileStream WaitAndOpenFile(string path, FileAccess access, FileShare share, TimeSpan timeout)
        {
            // The first attempt happens before the clock is checked, so a zero or negative timeout
            // still tries once.
            DateTime end = DateTime.Now + timeout;
            FileStream file = TryOpenFile(path, access, share);
            while (file == null && DateTime.Now < end)
            {
                Thread.Sleep(50);
                file = TryOpenFile(path, access, share);
            }
            return file;
        }

        public static bool WaitUntilFileCanBeOpened(string path, FileAccess access, FileShare share, TimeSpan timeout)
        {
            FileStream file = WaitAndOpenFile(path, access, share, timeout);
            if (file != null)
            {
                // The stream is opened only as a test, so it is closed at once and no handle is
                // held.
                file.Dispose();
            }
            return file != null;
        }

        /// <summary>
        /// Full paths of the files in folder whose extension matches, ignoring case.
        /// </summary>
        public static bool GetFilesByExtension(string folder, string extension, out List<string> files)
        {
            bool ok = false;
            // The list is set before the try so the out value is never null; on failure it stays
            // empty and the method returns false.
            files = new List<string>();
            try
            {
                files = Directory.GetFiles(folder)
                    .Where(f => string.Compare(Path.GetExtension(f), extension, true) == 0).ToList();
                ok = true;
            }
            catch { }
            return ok;
        }

        /// <summary>
        /// Deletes the file, retrying until timeout. True when the file is gone.
        /// </summary>
        public static bool FileDeleteSafe(string path, TimeSpan timeout)
        {
            DateTime end = DateTime.Now + timeout;
            bool deleted = false;
            // A do loop guarantees one delete attempt even with no time left. A file that is
            // already missing counts as deleted and gives true.
            do
            {
                try
                {
                    File.Delete(path);
                }
                catch { }
                // Success is judged by File.Exists afterwards, not by Delete having thrown
                // nothing.
                deleted = !File.Exists(path);
                if (!deleted)
                {
                    Thread.Sleep(50);
                }
            } while (!deleted && DateTime.Now < end);
            return deleted;
        }

        public static bool PathIsReachable(string path)
        {
            bool reachable = false;
            try
            {
                reachable = File.Exists(path) || Directory.Exists(path);
            }
            catch { }
            return reachable;
        }

        public static bool GetMd5(string path, out string hex)
        {
            return GetHash(MD5.Create(), path, out hex);
        }

        public static bool GetSha512(string path, out string hex)
        {
            return GetHash(SHA512.Create(), path, out hex);
        }

        private static bool GetHash(HashAlgorithm algorithm, string path, out string hex)
        {
            bool ok = false;
            hex = string.Empty;
            try
            {
                // The algorithm passed in is disposed here, so GetMd5 and GetSha512 each create a
                // fresh one per call.
                using (algorithm)
                using (FileStream file = File.OpenRead(path))
                {
                    // Hex is uppercase with no separators, e.g. bytes 0A 1B give "0A1B": 32
                    // characters for MD5, 128 for SHA512.
                    hex = BitConverter.ToString(algorithm.ComputeHash(file)).Replace("-", "");
                    ok = true;
                }
            }
            catch { }
            return ok;
        }
    }
}

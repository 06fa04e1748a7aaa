using System;
using System.IO;
using System.Threading.Tasks;

namespace FileSystem
{
    public static class Folder
    {
        /// <summary>
        /// Whether the folder exists, answered within timeout_ms: a network share that does not
        /// answer in time counts as unreachable.
        /// </summary>
        public static bool IsReachable(string path, int timeout_ms)
        {
            bool reachable = false;
            try
            {
                // Its own thread, so a busy thread pool does not count against the timeout.
                Task<bool> check = Task.Factory.StartNew(() => Directory.Exists(path), TaskCreationOptions.LongRunning);
                reachable = check.Wait(timeout_ms) && check.Result;
            }
            catch { }
            return reachable;
        }
    }
}

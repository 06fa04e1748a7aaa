using System;
using Diag = System.Diagnostics;
//
namespace Utils
{
    /// <summary>
    /// Debug trace lines, each with a time stamp. Tracing never throws.
    /// </summary>
    public static class DebugUtils
    {
        public static void Trace(string msg)
        {
            try
            {
                Diag.Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + msg);
            }
            catch { }
        }
        //
        public static void Trace(string format, params object[] args)
        {
            string msg = format;
            try
            {
                msg = string.Format(format, args);
            }
            catch { }
            Trace(msg);
        }
    }
}

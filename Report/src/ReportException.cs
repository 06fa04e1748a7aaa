using System;

namespace Report
{
    /// <summary>
    /// Raised when a report value cannot be prepared; the report shows "?" in its place.
    /// </summary>
    public class ReportException : Exception
    {
        public ReportException(string message) : base(message) { }
    }
}

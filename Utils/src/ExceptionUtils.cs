/*
 * Turns an exception into a text trace and hands it to whatever handler is assigned to
 * OnProblemReported, through EventHandlerExtensions.SafeInvoke.
 */
using System;
using System.Text;
//
namespace Utils
{
	public static class ExceptionUtils
	{
        public static Action<string> OnProblemReported;
        //
        public static void ReportProblem(this Exception exc)
        {
            string exc_trace = GenerateExceptionTrace(exc);
            //
            EventHandlerExtensions.SafeInvoke(OnProblemReported, exc_trace);
        }
        //
        public static string GenerateExceptionTrace(Exception exc)
        {
            Exception current_exc = exc;
            // The trace holds only the outermost exception's stack trace, then every message down
            // the InnerException chain, appended with no separator.
            StringBuilder sb = new StringBuilder("Exception: " + Environment.NewLine + exc.StackTrace);
            //
            while (current_exc != null)
            {
                sb.Append(current_exc.Message);            
                current_exc = current_exc.InnerException;
            }
            //
            return(sb.ToString());
        }
	}
}

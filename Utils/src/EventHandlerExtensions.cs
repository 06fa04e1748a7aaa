using System;
using System.Threading.Tasks;


namespace Utils
{
    public static class EventHandlerExtensions
    {
        /// <summary>
        /// This has more overhead than simply "MyEvent(this, e)" but this version checks the event copy for null
        /// and runs the event in its own thread.
        /// 
        /// REF: https://msdn.microsoft.com/en-us/library/ms228970.aspx (can use sender for a this pointer).
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="evt"></param>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void SafeInvoke<T>(this EventHandler<T> evt, object sender, T e)
            where T : EventArgs
        {
            // The local copy keeps the null check and the call on the same delegate, so a later
            // unsubscribe cannot null it in between.
            EventHandler<T> event_copy = evt;
            if (event_copy != null)
            {
                // The handler runs on a thread-pool thread and this returns at once. Windows Forms
                // handlers must marshal to the UI thread, and nothing observes the task's
                // exceptions.
                Task t = new Task(() => event_copy(sender, e));
                t.Start();
            }
        }
        public static void SafeInvoke<T>(this Action<T> evt, T parameter)
        {
            Action<T> event_copy = evt;
            if(event_copy != null)
            {
                Task t = new Task(() => event_copy(parameter));
                t.Start();
            }
        }
        /// <summary>
        /// Same pattern for a handler without arguments.
        /// </summary>
        public static void SafeInvoke(this Action evt)
        {
            Action event_copy = evt;
            if (event_copy != null)
            {
                Task t = new Task(event_copy);
                t.Start();
            }
        }
    }
    }

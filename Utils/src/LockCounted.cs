using System;
using System.Linq;
using System.Threading;

namespace Utils
{
    /// <summary>
    /// Increments a counter when a routine has requested permission for some shared resource. I wanted to become
    /// somewhat familiar with the built-in .NET locks like
    /// read/write locks, ReaderWriterLockSlim, Monitor.TryEnter, etc.
    /// </summary>
    public class LockCounted
    {
        private readonly object _obj;
        private int _counter;

        /* To make sure multiple threads don't try to access the _counter at once, have
         * to use some sort of atomic access operation to increment/decrement it/read from it. */
        public int counter
        {
            get
            {
                // CompareExchange with 0 and 0 writes only when the value is already 0, so it
                // reads the current value atomically without changing it.
                return Interlocked.CompareExchange(ref _counter, 0, 0);
            }
        }

        /// <summary>
        /// Use a previously created object
        /// </summary>
        /// <param name="lock_object"></param>
        public LockCounted(object lock_object)
        {
            // Instances sharing one lock_object share mutual exclusion, but each keeps its own
            // counter.
            _obj = lock_object;
        }
        /// <summary>
        /// Make a new object to use
        /// </summary>
        public LockCounted()
        {
            _obj = new Object();
        }


        public virtual bool TryEnter()
        {
            // -1 is Timeout.Infinite, so this waits until the lock is free. The call is virtual,
            // so a subclass's TryEnter(int) runs here.
            return this.TryEnter(-1);
        }
        /// <summary>
        /// Increments an internal counter when this is called (but not when it fails).
        /// 
        /// Returns true with success (or false if the lock object cannot be acquired before the given timeout).
        /// 
        /// May be overridden to not increment internal counter if needed.
        /// 
        /// NOTE: The Exit() method must be called after this returns success!
        /// 
        /// </summary>
        public virtual bool TryEnter(int timeout_ms)
        {
            // int.MinValue marks that the increment in the finally block has not run.
            int tmp = int.MinValue;
            bool entered = false;

            // Thread.Abort cannot interrupt a finally block, so the increment and the store to tmp
            // happen together or not at all.
            try
            {
                /* Make sure both the incrememnting of _counter and the Monitor.TryEnter call
                 * happens atomically (all parts of the statement must run) to prevent deadlock. */
                try { }
                finally
                {
                    /* Increment counter so that other threads can see how many are waiting. */
                    tmp = Interlocked.Increment(ref _counter);
                }

                // The ref overload sets entered only when the lock was really taken, even if an
                // exception follows, so the finally below can tell.
                Monitor.TryEnter(_obj, timeout_ms, ref entered);
            }
            finally
            {
                /* If the thread failed to acquire the lock, be sure to decrement the counter of the waiting threads. */
                if ((tmp == int.MinValue) || !entered)
                {
                    Interlocked.Decrement(ref _counter);
                }
            }

            // On success the thread stays counted until Exit, so counter includes holders as well
            // as waiters. Monitor is re-entrant: a second TryEnter on the same thread counts again
            // and needs its own Exit.
            return entered;
        }

        /// <summary>
        /// Decrements the internal counter and releases the lock.
        /// </summary>
        public virtual void Exit()
        {
            /* Decrement _counter inside a finally block so that it cannot be interrupted. */
            try { }
            finally
            {
                /* Decrement counter to show that this thread is just about to relase the resource. */
                Interlocked.Decrement(ref _counter);
            }
            // Must run on the thread that entered; Monitor.Exit throws
            // SynchronizationLockException otherwise.
            Monitor.Exit(_obj);
        }
    }
}

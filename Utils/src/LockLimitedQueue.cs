using System;
using System.Threading;

namespace Utils
{
    /// <summary>
    /// Like a LockCounted object, but protects the queue to a certain maximum length.
    /// </summary>
    public class LockLimitedQueue : LockCounted
    {
        /// <summary>
        /// Caps _queued, which counts waiting and holding threads together; a cap of zero refuses
        /// every call.
        /// </summary>
        private uint _max_queue_len;
        /// <summary>
        /// Callers let in and not yet gone by Exit or a failed wait, counted under lock(this).
        /// </summary>
        private uint _queued = 0;
        public LockLimitedQueue(uint max_queue_len_, object lock_object)
            : base(lock_object)
        {
            _max_queue_len = max_queue_len_;
        }
        /// <summary>
        /// The base constructor then creates a private lock object.
        /// </summary>
        public LockLimitedQueue(uint max_queue_len_)
        {
            _max_queue_len = max_queue_len_;
        }

        public override bool TryEnter()
        {
            bool success = false;

            // No lock is held here: base.TryEnter() dispatches to this class's TryEnter(-1), which
            // checks the limit again and counts the caller under lock(this), then waits unbounded.
            if (_queued < _max_queue_len)
            {
                success = base.TryEnter();
            }
            else
            {
                DebugUtils.Trace(String.Format("LockLimitedQueue - queue full ({0} threads), access denied", _max_queue_len));
            }

            return success;
        }

        public override bool TryEnter(int timeout_ms)
        {
            bool success = false;
            bool admitted = false;

            /* Lock down the access counter so that nobody else can update it. */
            lock (this)
            {
                // Checking and incrementing _queued under lock(this) keeps two callers from both
                // passing the limit at the same count. The wait runs outside this lock, so a
                // caller past the limit is refused at once instead of waiting for the lock.
                if (_queued < _max_queue_len)
                {
                    _queued++;
                    admitted = true;
                }
                else
                {
                    DebugUtils.Trace(String.Format("LockLimitedQueue - queue full ({0} threads), access denied", _max_queue_len));
                }
            }

            if (admitted)
            {
                success = base.TryEnter(timeout_ms);
                if (!success)
                {
                    lock (this)
                    {
                        _queued--;
                    }
                    DebugUtils.Trace(String.Format("LockLimitedQueue - access denied by timeout"));
                }
            }

            return success;
        }

        public override void Exit()
        {
            lock (this)
            {
                _queued--;
            }
            base.Exit();
        }


    }
}

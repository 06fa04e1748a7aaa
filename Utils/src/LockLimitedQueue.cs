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
        /// Caps counter, which counts waiting and holding threads together; a cap of zero refuses
        /// every call.
        /// </summary>
        private uint _max_queue_len;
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

            /* Lock down the access counter so that nobody else can update it. */
            lock (this)
            {
                // Checking and incrementing counter under lock(this) keeps two callers from both
                // passing the limit at the same count.
                if (counter < _max_queue_len)
                {
                    // base.TryEnter() dispatches to this class's TryEnter(-1), so the limit is
                    // checked again under the same re-entrant lock, and the wait is unbounded.
                    success = base.TryEnter();
                }
                else
                {
                    DebugUtils.Trace(String.Format("LockLimitedQueue - queue full ({0} threads), access denied", _max_queue_len));
                }
            }

            return success;
        }

        public override bool TryEnter(int timeout_ms)
        {
            bool success = false;

            /* Lock down the access counter so that nobody else can update it. */
            lock (this)
            {
                if (counter < _max_queue_len)
                {

                    success = base.TryEnter(timeout_ms);
                    if (!success)
                    {
                        DebugUtils.Trace(String.Format("LockLimitedQueue - access denied by timeout"));
                    }
                }
                else
                {
                    DebugUtils.Trace(String.Format("LockLimitedQueue - queue full ({0} threads), access denied", _max_queue_len));
                }
            }

            return success;
        }


    }
}

/*
 * Blocks a caller until either Set is called or a one-shot timer of the configured length fires,
 * and tells which one woke it. Each WaitOne builds a fresh AutoResetEvent and System.Timers.Timer.
 * The timer's Elapsed handler flags the timeout and then signals the same event through
 * SetAutoResetEvent, just as Set does, so both paths wake the waiter the same way. Outside a wait
 * the event field is null, so Set then does nothing and returns false.
 */
using System;
using System.Threading;
using System.Timers;
//
namespace Utils
{
    public class AutoResetEventWithTimeout
    {
        //
        private AutoResetEvent _ring_ring = null;
        //
        private bool _timeout_hit;
        /// <summary>
        /// At least 1 ms, because the constructor clamps with Math.Max(1, timeout_msec); for
        /// example 0 or -5 both become 1.
        /// </summary>
        private int _timeout_msec;
        private System.Timers.Timer _timer;
        /// <summary>
        /// Only ever set to true, on the first successful signal, so is_set says that a signal
        /// happened at some point, not that one is pending.
        /// </summary>
        private bool _autoreset_is_set = false;
        //
        public bool is_set
        {
            get { return _autoreset_is_set; }
            
        }
        //
        public AutoResetEventWithTimeout(int timeout_msec)
        {
            // Just in case I got negative or something
			_timeout_msec = Math.Max(1, timeout_msec);
        }
        //
        ~AutoResetEventWithTimeout()
        {
            try
            {
                // Stops a timer left running if the object is collected during a wait; any
                // exception here is swallowed.
                if (_timer != null)
                {
                    _timer.Enabled = false;
                    _timer.Dispose();
                }
            }
            catch
            {
            }
        }
        //
        public bool WaitOne()
        {
            // Reset for each wait so a timeout from an earlier wait cannot make this one return
            // false.
            _timeout_hit = false;
            //
            using (var auto_reset_event = _ring_ring = new AutoResetEvent(false))
            {
                _timer = new System.Timers.Timer(_timeout_msec);
                _timer.Elapsed += OnTimeoutTimerTick;
                // With AutoReset false the timer fires at most once per wait.
                _timer.AutoReset = false;
                _timer.Enabled = true;                
                //
                _ring_ring.WaitOne();
                //
                _timer.Enabled = false;
                _timer.Dispose();
                _timer = null;
            }
            //
            _ring_ring.Dispose();
            _ring_ring = null;
            //
            return (!_timeout_hit);
        }
        //
        public bool Set()
        {
            return (SetAutoResetEvent());
        }
        //
        #region interaction
        //
        private bool SetAutoResetEvent()
        {
            bool res = false;
            //
            if (_ring_ring != null)
            {
                try
                {
                    // Reached from the caller's thread through Set or from a thread-pool thread
                    // through the timer callback; both signal the same event.
                    res = _ring_ring.Set();
                    _autoreset_is_set = true;
                }
                catch (Exception exc)
                {
                    // Failures go to ExceptionUtils.ReportProblem and come back as false instead
                    // of being thrown.
                    ExceptionUtils.ReportProblem(exc);
                    res = false;
                }
            }
            //
            return (res);
        }
        //
        #endregion interaction
        //
        #region Timer
        //
        private void OnTimeoutTimerTick(object source, ElapsedEventArgs e)
        {
            //
            _timeout_hit = true;            
            //
            SetAutoResetEvent();
        }
        //
        #endregion
    }
}

/*
 * Measures a millisecond budget with a stopwatch started at construction, and waits toward that
 * deadline in sleep slices, pumping Windows Forms events on an STA thread. The static helpers
 * create a fresh Waiter and poll a condition, waiting a short slice between polls until it holds
 * or the budget runs out. Reset restarts the clock and keeps the budget.
 */
using System;
using Diag = System.Diagnostics;
using Threading = System.Threading;

namespace Utils {
	public class Waiter {
		private long _max_wait_time_ms = 0;
		private Diag.Stopwatch _stop_watch;
		
		
		public static void BlockingWait(long msecs) {
			(new Waiter(msecs)).WaitUntilCompletionBlocking();
		}
		public double msecs_elapsed {
			get { return _stop_watch.Elapsed.TotalMilliseconds; }
		}
		public double msecs_left {
			get { return _max_wait_time_ms - msecs_elapsed; }
		}
		public int msecs_left_int {
			get {
				// The remaining time is capped before the cast so that a large budget cannot
				// overflow int. A negative remainder after overrun, such as -5, passes through
				// unchanged.
				return (int) Math.Min(int.MaxValue, msecs_left);
			}
		}
		public bool hit {
			get { return msecs_left <= 0; }
		}
		public long max_wait_time_ms {
			get { return _max_wait_time_ms; }
		}
		
		
		public Waiter(long msecs) {
			// A negative budget becomes 0, so hit is true at once.
			_max_wait_time_ms = Math.Max(0, msecs);
			_stop_watch = new Diag.Stopwatch();
			_stop_watch.Start();
		}
		
		public static bool WaitForConditionWithTimeout<T>(Func<T, bool> ConditionIsMet, T param, int timeout_ms) {
			bool condition = false;
			Waiter to = new Waiter(timeout_ms);
			
			// The loop checks the condition at least once, so an already-met condition returns
			// true even with a 0 ms timeout.
			do {
				condition = ConditionIsMet(param);
				if (!condition) {
					if (Threading.Thread.CurrentThread.GetApartmentState() == Threading.ApartmentState.STA) System.Windows.Forms.Application.DoEvents();
					to.WaitForMs(40);
				}
			} while (!condition && !to.hit);
			
			return condition;
		}

		public static bool WaitForConditionWithTimeout(Func<bool> ConditionIsMet, int timeout_ms) {
			bool condition = false;
			Waiter to = new Waiter(timeout_ms);
			
			do {
				condition = ConditionIsMet();
				if (!condition) {
					if (Threading.Thread.CurrentThread.GetApartmentState() == Threading.ApartmentState.STA) System.Windows.Forms.Application.DoEvents();
					to.WaitForMs(20);
				}
			} while (!condition && !to.hit);
			
			return condition;
		}
		
		public void Reset() {
			_stop_watch.Restart();
		}
		public void WaitUntilCompletionBlocking() {
			// The remainder is rounded up, so 12.3 ms left waits 13 ms. Past the deadline the
			// target lies behind the elapsed time, so the call returns at once.
			WaitForMs((long) Math.Ceiling(msecs_left));
		}
		public void WaitForMs(long ms) {
			// Events are pumped only on the UI (STA) thread: under Mono a worker thread that pumps
			// takes X events the UI thread waits for, and the window hangs.
			// Clamped to the remaining budget, so it never waits past the deadline. With a 100 ms
			// budget and 70 ms elapsed, WaitForMs(40) ends at 100 ms.
			double target_elapsed_ms = Math.Min(ms, msecs_left) + msecs_elapsed;
			
			while (msecs_elapsed < target_elapsed_ms) {
				if (Threading.Thread.CurrentThread.GetApartmentState() == Threading.ApartmentState.STA) System.Windows.Forms.Application.DoEvents();
				int sleep_msecs;
				// The remainder is recomputed on each pass because DoEvents and Sleep can
				// overshoot or undershoot. The ceiling turns a fractional 0.3 ms into a 1 ms sleep
				// rather than a spin.
				double sleep_msecs_d = target_elapsed_ms - msecs_elapsed;
				if (sleep_msecs_d > int.MaxValue) {
					sleep_msecs = int.MaxValue;
				}
				else {
					sleep_msecs = Math.Max(0, (int) Math.Ceiling(sleep_msecs_d));
				}
				if (sleep_msecs > 0) {
					Threading.Thread.Sleep(sleep_msecs);
				}
			}
		}
	}
}

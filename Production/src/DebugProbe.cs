/*
 * Base class for a debug probe that watches for a single USB device by vendor and product ID and
 * republishes its attach and detach notifications as events. Subclasses supply name, Prepare, Burn
 * and Stop, and report progress through the protected helpers: the two Raise methods signal
 * completion, and proc_DataReceived forwards process output lines as traces. Connection state is
 * read from the watcher rather than stored here.
 */
using System;
using System.Diagnostics;
using USBClassLibrary;
using Utils;
using Firmware;

namespace Production
{
    public abstract class DebugProbe
    {
        //Public interface
        #region "Public interface"

        public abstract string name { get; }
        public abstract bool Prepare();
        public abstract bool Burn( string firmware_file_path );
        public abstract bool Stop();

        //https://msdn.microsoft.com/en-us/library/w369ty8x.aspx
        public event Action OnAttached;
        public event Action OnDettached;
        public event Action OnPrepareFinished;
        public event Action<string> OnGotTraces;
        public event Action OnBurnFinished;

        #endregion

        //Constructor
        private UsbWatcherByVidPidSingleDevice _watcher;
        /// <summary>
        /// Each probe owns its own watcher, created from the given vendor and product IDs, and its
        /// handlers are subscribed here so attach and detach events are relayed from construction
        /// on.
        /// </summary>
        public DebugProbe( uint vid_, uint pid_ )
        {
            this._watcher                = new UsbWatcherByVidPidSingleDevice( vid_, pid_ );
            this._watcher.OnAttached    += _watcher_OnAttached;
            this._watcher.OnDettached   += _watcher_OnDettached;
        }

        //Destructor
        ~DebugProbe()
        {
            // The finalizer detaches the handlers that the constructor added to the watcher.
            this._watcher.OnAttached    -= _watcher_OnAttached;
            this._watcher.OnDettached   -= _watcher_OnDettached;
        }

        //Helper functions used by child class
        #region "Helper used by child"

        protected void proc_DataReceived(object sender, DataReceivedEventArgs e)
        {
            // When a process output stream closes, the last event carries null Data; that case is
            // skipped so only real lines reach OnGotTraces.
            if (e.Data != null)
            {
                OnGotTraces.SafeInvoke( e.Data );
            }
        }

        void _watcher_OnDettached()
        {
            DebugUtils.Trace( String.Format( "DebugProbe {0} - Dettached", this.name ) );
            OnDettached.SafeInvoke();

        }

        void _watcher_OnAttached()
        {
            DebugUtils.Trace( String.Format( "DebugProbe {0} - Attached", this.name ) );
            OnAttached.SafeInvoke();
        }

        /// <summary>
        /// A subclass calls this once its prepare work has ended.
        /// </summary>
        protected void RaiseDebugProbePrepareFinished()
        {
            DebugUtils.Trace(String.Format("DebugProbe {0} - Prepare thread finished", this.name));
            OnPrepareFinished.SafeInvoke();
        }

        protected void RaiseDebugProbeBurnFinished()
        {
            DebugUtils.Trace(String.Format("DebugProbe {0} - Burn thread finished", this.name));
            OnBurnFinished.SafeInvoke();
        }

        #endregion

        #region "Accessors"
        /// <summary>
        /// Queries the watcher on every read, so the value follows the device's current attach
        /// state.
        /// </summary>
        public bool is_connected
        {
            get { return this._watcher.is_connected; }
        }
        #endregion

    }
}

/*
 * Base class for objects that tell listeners about new data or a disconnect. Subclasses call the
 * protected raise methods, which pass the object itself as the event argument.
 */
using System;

namespace SerialDev
{
    public class DataUpdater
    {
        public DataUpdater()
        {
        }

        public event Action<Object> OnDataUpdated;
        public event Action<Object> OnDisconnected;

        protected virtual void RaiseDataUpdatedEvent()
        {
            Utils.EventHandlerExtensions.SafeInvoke(OnDataUpdated, this);
        }

        protected virtual void RaiseDisconnectedEvent()
        {
            Utils.EventHandlerExtensions.SafeInvoke(OnDisconnected, this);
        }
    }
}

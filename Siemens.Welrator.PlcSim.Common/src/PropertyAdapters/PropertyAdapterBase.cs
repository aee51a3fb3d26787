/*
 * Base for property adapters that should watch outside sources only while someone listens. A lock
 * guards the custom event accessors, which count handlers. The first add calls
 * SubscribeToExternalEvents, and the count falling to zero calls UnsubscribeFromExternalEvents.
 * FirePropertyChanged always passes this as the sender and ignores its own sender argument.
 */
using System;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.PlcSim.Common.PropertyAdapters
{
    public abstract class PropertyAdapterBase
    {
        private readonly object SubscriptionSync = new object();

        /// <summary>
        /// Starts with a no-op handler, so the delegate is never null and FirePropertyChanged needs
        /// no null check.
        /// </summary>
        private EventHandler<PropertyAdapterUpdateEventArgs> _PropertyChanged = (sender, args) => { };

        private int ListenerCount;

        protected abstract void SubscribeToExternalEvents();
        protected abstract void UnsubscribeFromExternalEvents();
        
        /// <summary>
        /// Occurs if something in the property adapter changes.
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            add
            {
                lock (SubscriptionSync)
                {
                    _PropertyChanged += value;
                    // The count is checked before it is incremented, so only the first listener
                    // triggers the subscription.
                    if (ListenerCount == 0)
                    {
                        SubscribeToExternalEvents();
                    }

                    ListenerCount++;
                }
            }
            remove
            {
                lock (SubscriptionSync)
                {
                    _PropertyChanged -= value;
                    ListenerCount--;
                    // For example, with two handlers, the first remove leaves the count at 1 and
                    // returns. The second remove drops it to 0 and unsubscribes.
                    if (ListenerCount >= 1)
                    {
                        return;
                    }

                    // Resets the count to zero, so the next add sees zero and subscribes again.
                    ListenerCount = 0;
                    UnsubscribeFromExternalEvents();
                }
            }
        }

        protected void FirePropertyChanged(object sender, PropertyAdapterUpdateEventArgs propertyAdapterUpdateEventArgs)
        {
            _PropertyChanged(this, propertyAdapterUpdateEventArgs);
        }
    }
}

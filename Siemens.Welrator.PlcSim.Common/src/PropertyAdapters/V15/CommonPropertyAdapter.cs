/*
 * Base for the V15 adapters. It starts watching outside changes only while PropertyChanged has
 * listeners, and it sends the raising of the event through a UiMessageConsolidator. Listeners are
 * counted from the delegate's invocation list, which always keeps a no-op placeholder in first
 * place. FirePropertyChanged only signals the consolidator. The consolidator received the action
 * that raises the event when it was created.
 */
using System;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.Common.Util;
using Unity;
using Unity.Resolution;

namespace Siemens.Welrator.PlcSim.Common.PropertyAdapters.V15
{
    public abstract class CommonPropertyAdapter
    {
        private readonly object SubscriptionSync = new object();
        private readonly UiMessageConsolidator Update;

        private EventHandler<PropertyAdapterUpdateEventArgs> _PropertyChanged = (sender, args) => { };

        protected CommonPropertyAdapter()
        {
            Action action = () => { _PropertyChanged(this, new PropertyAdapterUpdateEventArgs()); };
            // Unity matches a ParameterOverride by parameter name. The consolidator's constructor
            // parameter must be called "message" for this action to be injected.
            ParameterOverride messageOverride = new ParameterOverride("message", action);
            Update = Ioc.Container.Resolve<UiMessageConsolidator>(messageOverride);
        }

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
                    // Length 2 means the placeholder plus the first real handler, so the
                    // subscription starts only once.
                    if (_PropertyChanged.GetInvocationList().Length == 2)
                    {
                        SubscribeToExternalEvents();
                    }
                }
            }

            remove
            {
                lock (SubscriptionSync)
                {
                    // Only the placeholder is left, so there is nothing to remove. Returning early
                    // keeps UnsubscribeFromExternalEvents from running twice.
                    if (_PropertyChanged.GetInvocationList().Length == 1)
                    {
                        return;
                    }

                    _PropertyChanged -= value;
                    // Back to just the placeholder, so the last real listener is gone and the
                    // outside subscription is dropped.
                    if (_PropertyChanged.GetInvocationList().Length == 1)
                    {
                        UnsubscribeFromExternalEvents();
                    }
                }
            }
        }

        protected void FirePropertyChanged()
        {
            // The event is not raised directly here. The consolidator holds the action that raises
            // it.
            Update.Signal();
        }
    }
}

/*
 * Updates EventHandler fields passed by ref and reports whether the field's null state changed.
 * Adding reports the first listener, removing reports that the last one is gone, and clearing
 * reports whether any listener existed. Generic and non-generic overloads follow the same rules.
 */
using System;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public static class EventHelper
    {
        /// <summary>
        /// True only when the field was null and is non-null afterwards; adding a null listener to
        /// a null field returns false. Delegate.Combine registers a repeated listener again.
        /// </summary>
        public static bool AddListener(ref EventHandler handler, EventHandler listener)
        {
            EventHandler oldHandler = handler;

            handler = (EventHandler)Delegate.Combine(handler, listener);

            return oldHandler == null && handler != null;
        }

        public static bool AddListener<TEventArgs>(ref EventHandler<TEventArgs> handler, EventHandler<TEventArgs> listener) where TEventArgs : EventArgs
        {
            EventHandler<TEventArgs> oldHandler = handler;

            handler = (EventHandler<TEventArgs>)Delegate.Combine(handler, listener);

            return oldHandler == null && handler != null;
        }

        /// <summary>
        /// True only when this removal emptied the field. Removing an absent listener leaves the
        /// field unchanged and returns false; a listener registered twice needs two removals.
        /// </summary>
        public static bool RemoveListener(ref EventHandler handler, EventHandler listener)
        {
            EventHandler oldHandler = handler;

            handler = (EventHandler)Delegate.Remove(handler, listener);

            return oldHandler != null && handler == null;
        }

        public static bool RemoveListener<TEventArgs>(ref EventHandler<TEventArgs> handler, EventHandler<TEventArgs> listener) where TEventArgs : EventArgs
        {
            EventHandler<TEventArgs> oldHandler = handler;

            handler = (EventHandler<TEventArgs>)Delegate.Remove(handler, listener);

            return oldHandler != null && handler == null;
        }

        /// <summary>
        /// Clears the field and reports whether any listener was set.
        /// </summary>
        public static bool RemoveAllListeners(ref EventHandler handler)
        {
            EventHandler oldHandler = handler;

            handler = null;

            return oldHandler != null;
        }

        public static bool RemoveAllListeners<TEventArgs>(ref EventHandler<TEventArgs> handler) where TEventArgs : EventArgs
        {
            EventHandler<TEventArgs> oldHandler = handler;

            handler = null;

            return oldHandler != null;
        }

        public static bool HasListeners(EventHandler handler)
        {
            return handler != null;
        }

        public static bool HasListeners<TEventArgs>(EventHandler<TEventArgs> handler) where TEventArgs : EventArgs
        {
            return handler != null;
        }
    }
}

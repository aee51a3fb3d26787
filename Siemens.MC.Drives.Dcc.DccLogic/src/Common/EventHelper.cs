using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Utility class for register/unregister events.
    /// </summary>
    internal static class EventHelper
    {
        /// <summary> Registers a event handler. Works not thread safe! </summary>
        /// <param name="handler">
        /// Handler variable, which gets the new value (the new combined delegate) assigned.
        /// </param>
        /// <param name="listener">The new event handler</param>
        /// <returns>True, if the <paramref name="handler"/> is the first event handler.</returns>
        public static bool AddListener(ref EventHandler handler, EventHandler listener)
        {
            // The value is kept before combining so the result can tell whether this call added
            // the first subscriber.
            var originalHandler = handler;
            handler += listener;
            // A null listener leaves a null handler unchanged, so the result is false.
            return originalHandler == null && handler != null;
        }

        /// <summary> Registers a event handler. Works not thread safe! </summary>
        /// <param name="handler">
        /// Handler variable, which gets the new value (the new combined delegate) assigned.
        /// </param>
        /// <param name="listener">The new event handler</param>
        /// <returns>True, if the <paramref name="handler"/> is the first event handler.</returns>
        public static bool AddListener<TEventArgs>(ref EventHandler<TEventArgs> handler, EventHandler<TEventArgs> listener)
            where TEventArgs : EventArgs
        {
            // This follows the same rule as the non-generic overload.
            var originalHandler = handler;
            handler += listener;
            return originalHandler == null && handler != null;
        }

        /// <summary> Unregisters a event handler. Works not thread safe! </summary>
        /// <param name="handler">
        /// Handler variable, which gets the new value (the new combined delegate) assigned.
        /// </param>
        /// <param name="listener">The event handler to remove.</param>
        /// <returns>True, if the <paramref name="handler"/> contains no handler after the removal.</returns>
        public static bool RemoveListener(ref EventHandler handler, EventHandler listener)
        {
            // Removing a listener that is not subscribed leaves the handler unchanged.
            var originalHandler = handler;
            handler -= listener;
            // The result is true only when this call removed the last subscriber. A listener added
            // twice is removed one occurrence at a time, so it needs two calls.
            return originalHandler != null && handler == null;
        }

        /// <summary> Unregisters a event handler. Works not thread safe! </summary>
        /// <param name="handler">
        /// Handler variable, which gets the new value (the new combined delegate) assigned.
        /// </param>
        /// <param name="listener">The event handler to remove.</param>
        /// <returns>True, if the <paramref name="handler"/> contains no handler after the removal.</returns>
        public static bool RemoveListener<TEventArgs>(ref EventHandler<TEventArgs> handler, EventHandler<TEventArgs> listener)
            where TEventArgs : EventArgs
        {
            // This follows the same rule as the non-generic overload.
            var originalHandler = handler;
            handler -= listener;
            return originalHandler != null && handler == null;
        }

        /// <summary>
        /// Clears the event handler. Works not thread safe!
        /// </summary>
        /// <param name="handler">Event handler to clear</param>
        /// <returns>True, if the event handler was not null before.</returns>
        public static bool RemoveAllListeners(ref EventHandler handler)
        {
            // This returns whether there was anything to clear. The handler is null afterwards in
            // every case.
            var originalHandler = handler;
            handler = null;
            return originalHandler != null;
        }

        /// <summary>
        /// Clears the event handler. Works not thread safe!
        /// </summary>
        /// <param name="handler">Event handler to clear</param>
        /// <returns>True, if the event handler was not null before.</returns>
        public static bool RemoveAllListeners<TEventArgs>(ref EventHandler<TEventArgs> handler)
            where TEventArgs : EventArgs
        {
            var originalHandler = handler;
            handler = null;
            return originalHandler != null;
        }

        /// <summary>
        /// Checks if the event handler has any registered listeners.
        /// </summary>
        /// <param name="handler">Handler to check.</param>
        /// <returns>True, if the handler is not null and contains listeners.</returns>
        /// <remarks>Makes no sense on its own, only if you lock the <paramref name="handler"/>!</remarks>
        public static bool HasListeners(EventHandler handler)
        {
            // Combined delegates are never empty, so a non-null handler has at least one listener.
            // Without a lock, another thread can change the field right after this check.
            return handler != null;
        }

        /// <summary>
        /// Checks if the event handler has any registered listeners.
        /// </summary>
        /// <param name="handler">Handler to check.</param>
        /// <returns>True, if the handler is not null and contains listeners.</returns>
        /// <remarks>Makes no sense on its own, only if you lock the <paramref name="handler"/>!</remarks>
        public static bool HasListeners<TEventArgs>(EventHandler<TEventArgs> handler)
            where TEventArgs : EventArgs
        {
            // This follows the same rule as the non-generic overload.
            return handler != null;
        }
    }
}

using System;
using System.Diagnostics;

using Siemens.Automation.Basics;
using Siemens.Welrator.FunctionCharts.Logic.Common;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Kapselt die Steuerung bzw. inkrementelle Auslösung und Trace-Ausgabe der geänderten Events.
    /// </summary>
    internal struct TrackedEvent<T>
        where T : EventArgs
    {
        /// <summary>
        /// Struct holding the delegate. A copy has its own list, so listeners added through a copy
        /// are not seen by the original field.
        /// </summary>
        private EventHandler<T> m_Handler;

        /// <summary>
        /// Prüft, ob Ereignisbehandlung stattfindet.
        /// </summary>
        public bool HasListeners => m_Handler != null;

        /// <summary>
        /// Liefert die Liste der Reaktionen auf das Event.
        /// </summary>
        public EventHandler<T> GetListeners()
        {
            // Delegates are immutable, so the returned list does not change on later adds or
            // removes.
            return m_Handler;
        }

        /// <summary>
        /// Fügt der Ereignisbehandlung eine Reaktion hinzu.
        /// </summary>
        public bool AddListener(EventHandler<T> listener)
        {
            // Passed by ref, so the helper replaces the delegate stored in this instance.
            return EventHelper.AddListener(ref m_Handler, listener);
        }

        /// <summary>
        /// Entfernt der Ereignisbehandlung eine Reaktion.
        /// </summary>
        public bool RemoveListener(EventHandler<T> listener)
        {
            return EventHelper.RemoveListener(ref m_Handler, listener);
        }

        /// <summary>
        /// Entfernt alle Ereignisreaktionen.
        /// </summary>
        public bool RemoveAllListeners()
        {
            return EventHelper.RemoveAllListeners(ref m_Handler);
        }

        /// <summary>
        /// Informiert über <see cref="AddListener"/> und <see cref="RemoveListener"/>.
        /// </summary>
        [Conditional("DEBUG")]
        public void Track(string ownerName, IWorkingContext workingContext)
        {
        }
    }
}

// Defines the types MicroCollectionChangedEventArgs.

namespace Siemens.Automation.MicroFrame
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Event arguments for when micro collections change
    /// </summary>
    public class MicroCollectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The collection change hints
        /// </summary>
        private readonly ReadOnlyCollection<MicroCollectionChange> m_Hints;

        /// <summary>
        /// Initializes a new instance of the <see cref="MicroCollectionChangedEventArgs"/> class.
        /// </summary>
        public MicroCollectionChangedEventArgs()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MicroCollectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="hint">The collection change hint.</param>
        public MicroCollectionChangedEventArgs(MicroCollectionChange hint)
        {
            // A null hint leaves m_Hints null, so HasHints is false and Hints returns null rather
            // than an empty list.
            if (hint != null)
            {
                m_Hints = new ReadOnlyCollection<MicroCollectionChange>(new MicroCollectionChange[] { hint });
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MicroCollectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="hints">The collection change hints.</param>
        /// <remarks>
        /// Empty lists result in no hints.
        /// </remarks>
        public MicroCollectionChangedEventArgs(IList<MicroCollectionChange> hints)
        {
            if (hints != null && hints.Count > 0)
            {
                // ReadOnlyCollection wraps the caller's list without copying it, so later changes
                // to that list show through Hints.
                m_Hints = new ReadOnlyCollection<MicroCollectionChange>(hints);
            }
        }
   
        /// <summary>
        /// Gets a value indicating whether the collection has any hints.
        /// </summary>
        public bool HasHints => m_Hints != null;
      
        /// <summary>
        /// Null whenever HasHints is false, including for an empty input list, so callers test
        /// HasHints before reading.
        /// </summary>
        public IList<MicroCollectionChange> Hints => m_Hints;
    }
}

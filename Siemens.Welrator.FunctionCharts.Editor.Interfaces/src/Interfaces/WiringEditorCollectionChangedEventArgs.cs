/*
 * Event data for collection changes that may carry a list of per-object hints; HasHints is true
 * whenever a list was passed in, even an empty one.
 */
using System;
using System.Collections.Generic;


namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    public sealed class WiringEditorCollectionChangedEventArgs : EventArgs
    {
        private List<WiringEditorCollectionEventArgs> m_Hints;

        /// <summary>
        /// Leaves m_Hints null, so HasHints is false and Hints returns null.
        /// </summary>
        public WiringEditorCollectionChangedEventArgs()
        {
        }

        /// <summary>
        /// The list is stored, not copied, so later changes to it show through Hints.
        /// </summary>
        public WiringEditorCollectionChangedEventArgs(List<WiringEditorCollectionEventArgs> hints) 
        {
            this.m_Hints = hints;
        }

        public bool HasHints
        {
            get
            {
                return (this.m_Hints != null);
            }
        }

        public IList<WiringEditorCollectionEventArgs> Hints
        {
            get
            {
                return this.m_Hints;
            }
        }
    }
}

/*
 * Event data for one object added to or removed from a collection, holding the object and the
 * reason, both fixed at construction.
 */
using System;


namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// Add and Remove equal Added and Removed, so there are only two distinct values.
    /// </summary>
    public enum WiringEditorCollectionEventReason { Added, Removed, Add = Added, Remove = Removed }

    public sealed class WiringEditorCollectionEventArgs : EventArgs
    {
        private WiringEditorCollectionEventReason m_Reason;
        private IWiringEditorBase m_Object;

        public IWiringEditorBase Object
        {
            get { return this.m_Object; }
        }

        public WiringEditorCollectionEventReason Reason
        {
            get { return this.m_Reason; }
        }

        /// <summary>
        /// obj is stored as given, including null.
        /// </summary>
        public WiringEditorCollectionEventArgs(IWiringEditorBase obj, WiringEditorCollectionEventReason reason)
        {
            this.m_Reason = reason;            
            this.m_Object = obj;            
        }
    }
}

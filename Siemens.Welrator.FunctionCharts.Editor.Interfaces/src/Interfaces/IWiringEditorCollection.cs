using System;
using System.Collections.Generic;


namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// Contains all FC collection objects.
    /// </summary>
    public interface IWiringEditorCollection : IEnumerable<IWiringEditorBase>, IDisposable
    {
        /// <summary>
        /// Returns the estimated size of the FC collection object. 
        /// </summary>
        int EstimatedSize { get; }

        /// <summary>
        /// This event is raised if FC collection objects are added or removed.
        /// </summary>
        event EventHandler<WiringEditorCollectionChangedEventArgs> CollectionChangedEvent;
    }
}

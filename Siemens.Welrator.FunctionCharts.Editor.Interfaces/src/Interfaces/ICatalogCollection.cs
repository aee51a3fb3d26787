using System;
using System.Collections.Generic;


namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// Holds s hierarchical structure of catalog entries in a list.
    /// To browse through the tree the entries must be also accessed by the <see cref="ICatalogEntry.GetSubEntries"/>
    /// method.
    /// </summary>
    public interface ICatalogCollection : ICollection<ICatalogEntry>, IDisposable
    {
        /// <summary>
        /// Covers only the top-level entries. Nested entries are reached through GetSubEntries.
        /// </summary>
        event EventHandler<EventArgs> CollectionChangedEvent;
    }
}

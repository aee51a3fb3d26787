/*
 * Debugger proxy for micro collections that shows the elements as a flat array, copying them out
 * of the collection each time it is inspected; RootHidden lists them directly, with no
 * intermediate node.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Siemens.Automation.MicroFrame
{
    sealed class MicroCollectionDebugView
    {
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public IMicroObject[] Items
        {
            get
            {
                IMicroObject[] items = new IMicroObject[m_Collection.Count];

                m_Collection.CopyTo(items, 0);
                return items;
            }
        }

        private readonly IMicroObjectCollection m_Collection;

        public MicroCollectionDebugView(IMicroObjectCollection collection)
        {
            m_Collection = collection;
        }
    }
}

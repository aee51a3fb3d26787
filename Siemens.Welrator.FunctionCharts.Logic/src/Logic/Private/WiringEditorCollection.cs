/*
 * Presents one or more domain object collections as a single sequence of wiring editor objects.
 * Each collection is paired by index with a converter that maps a domain object to an editor
 * object, or to null to skip it. Enumeration walks the collections in array order and converts
 * lazily. Handlers on the underlying collections are attached or detached when EventHelper reports
 * so for a listener change, and their change events are turned into editor-level add or remove
 * hints through the same converters. Dispose disposes every wrapped collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class WiringEditorCollection : IWiringEditorCollection
    {
        #region Fields

        /// <summary>
        /// Parallel arrays: converter i serves collection i, so the converters array must be at
        /// least as long as the collections array.
        /// </summary>
        private IDomainObjectCollection[] m_Collections;
        private Converter<IDomainObject, IWiringEditorBase>[] m_Converters;

        private EventHandler<WiringEditorCollectionChangedEventArgs> m_CollectionChanged;

        #endregion

        #region Construction

        /// <summary>
        /// The arrays are kept as passed.
        /// </summary>
        public WiringEditorCollection(IDomainObjectCollection[] collections, Converter<IDomainObject, IWiringEditorBase>[] converters)
        {
            m_Collections = collections;
            m_Converters = converters;
        }

        public WiringEditorCollection(IDomainObjectCollection collection, Converter<IDomainObject, IWiringEditorBase> converter)
        {
            m_Collections = new[] { collection };
            m_Converters = new[] { converter };
        }

        /// <summary>
        /// Converter for collections whose objects are themselves editor objects; any other object
        /// gives null and is skipped.
        /// </summary>
        public static IWiringEditorBase DirectConverter(IDomainObject obj)
        {
            return obj as IWiringEditorBase;
        }

        #endregion

        #region IWiringEditorCollection members

        /// <summary>
        /// Sums the raw counts, so objects the converters drop still count. Example: collections of
        /// 3 and 5 objects give 8, even if only 6 convert.
        /// </summary>
        public int EstimatedSize
        {
            get
            {
                int s = 0;

                for (int i = 0; i < m_Collections.Length; ++i)
                {
                    s += m_Collections[i].Count;
                }

                return s;
            }
        }

        public event EventHandler<WiringEditorCollectionChangedEventArgs> CollectionChangedEvent
        {
            add
            {
                if (EventHelper.AddListener(ref m_CollectionChanged, value))
                {
                    for (int i = 0; i < m_Collections.Length; ++i)
                    {
                        m_Collections[i].CollectionChangedEvent += Collection_CollectionChangedEvent;
                    }
                }
            }
            remove
            {
                if (EventHelper.RemoveListener(ref m_CollectionChanged, value))
                {
                    for (int i = 0; i < m_Collections.Length; ++i)
                    {
                        m_Collections[i].CollectionChangedEvent -= Collection_CollectionChangedEvent;
                    }
                }
            }
        }

        #endregion

        #region IEnumerable<IWiringEditorBase> members

        /// <summary>
        /// An iterator, so conversion runs anew on each enumeration, and objects converted to null
        /// are not yielded.
        /// </summary>
        public IEnumerator<IWiringEditorBase> GetEnumerator()
        {
            for (int i = 0; i < m_Collections.Length; ++i)
            {
                Converter<IDomainObject, IWiringEditorBase> converter = m_Converters[i];

                foreach (IDomainObject obj in m_Collections[i])
                {
                    IWiringEditorBase editorObject = converter(obj);

                    if (editorObject != null)
                    {
                        yield return editorObject;
                    }
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IDisposable members

        public void Dispose()
        {
            for (int i = 0; i < m_Collections.Length; ++i)
            {
                m_Collections[i].Dispose();
            }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Hint reasons other than Add map to Remove. If no hint survives conversion, no event is
        /// raised. Without hints, or when the sender is not one of the wrapped collections, an
        /// event without hints is raised instead.
        /// </summary>
        private void Collection_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            if (m_CollectionChanged != null)
            {
                // -1 when the sender is not one of the wrapped collections or is not an
                // IDomainObjectCollection.
                int col = GetCollectionIndex(sender as IDomainObjectCollection);

                if (e.HasHints && col >= 0)
                {
                    Converter<IDomainObject, IWiringEditorBase> converter = m_Converters[col];
                    List<WiringEditorCollectionEventArgs> args =
                        new List<WiringEditorCollectionEventArgs>(e.Hints.Count);

                    foreach (DomainObjectCollectionEventArgs hint in e.Hints)
                    {
                        IWiringEditorBase editorObj = converter(hint.Object);

                        if (editorObj != null)
                        {
                            args.Add(new WiringEditorCollectionEventArgs(editorObj,
                                (hint.Reason == DomainObjectCollectionEventReason.Add) ?
                                    WiringEditorCollectionEventReason.Add :
                                    WiringEditorCollectionEventReason.Remove));
                        }
                    }

                    if (args.Count > 0)
                    {
                        m_CollectionChanged(this, new WiringEditorCollectionChangedEventArgs(args));
                    }
                }
                else
                {
                    m_CollectionChanged(this, new WiringEditorCollectionChangedEventArgs());
                }
            }
        }

        /// <summary>
        /// Compares references and returns the first matching index, or -1.
        /// </summary>
        private int GetCollectionIndex(IDomainObjectCollection collection)
        {
            for (int i = 0; i < m_Collections.Length; ++i)
            {
                if (m_Collections[i] == collection)
                {
                    return i;
                }
            }

            return -1;
        }

        #endregion
    }
}

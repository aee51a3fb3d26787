/*
 * Presents a list of elements of type T as a mutable IList of IMicroObject, with subclasses
 * converting between the stored element and the object handed out. Each change edits the list and
 * increments a version counter. Only when a handler is attached does it build change args and pass
 * them to the LivePool, which raises them at once or queues them while a recording is active.
 * Dispose drops the list; afterwards CheckState makes most members throw ObjectDisposedException,
 * and queued events are no longer raised. TransientSnapshotCollection stores IMicroObject
 * instances directly, so both of its conversions are identity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.MicroFrame
{
    #region SnapshotCollection

    /// <summary>
    /// Viewer für einen Schnappschuss einer Collection, die von MicroFrame zur Verfügung gestellt wird.
    /// </summary>
    /// <remarks>
    /// <para>
    /// In ObjectFrame Schemata werden für bestimmte Relationseinschränkungen
    /// (für Mengen mit Echtzeitindexieung oder Mengen mit virtuellen Elementen unter "Ganz normale Relation")
    /// mit "Connector"-Attribut bestimmte Klassen generiert (abgekürzt mit collclass im folgenden).
    /// </para>
    /// <para>
    /// Im Anwendungsknoten werden intern im Falle einer integrierten Relation ein <i>LinkCollection</i> und 
    /// entsprechend im Falle einer als Attribut abgelegten Relation ein <i>AttributeCollection</i> erzeugt.
    /// <see cref="LinkCollection"/> bzw. <see cref="AttributeCollection"/>
    /// </para>
    /// </remarks>
    [DebuggerTypeProxy( typeof( MicroCollectionDebugView ) )]
    internal abstract class SnapshotCollection
        <T> : IMicroObjectCollection, IList<IMicroObject>, IMicroCollectionEventSender
    {

        #region construction and termination

        /// <summary>
        /// The list is stored by reference and becomes the working storage of this view; a null
        /// list makes every checked member throw as if disposed.
        /// </summary>
        public SnapshotCollection( MicroContext context, List<T> elements )
        {
            m_Context = context;
            m_Elements = elements;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Nulling the list is the disposed marker for CheckState, and bumping the version makes
        /// any running enumerator throw on its next step instead of continuing over the old list.
        /// </summary>
        public void Dispose()
        {
            m_Elements = null;
            ++m_Version;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Reads the list without CheckState, so a disposed collection reports Count=0 instead of
        /// throwing.
        /// </summary>
        public override string ToString()
        {
            return string.Format( "SnapshotCollection(Count={0})",
                ( m_Elements != null ? m_Elements.Count : 0 ).ToString( CultureInfo.InvariantCulture ) );
        }

        #endregion 

        #region IMicroObjectCollection

        public IMicroContext Context
        {
            get { return m_Context; }
        }

        /// <summary>
        /// Subscribing needs a live collection, but unsubscribing skips the check, so handlers can
        /// still detach after Dispose. Whether any handler is attached decides if mutating members
        /// build event args at all.
        /// </summary>
        public event EventHandler<MicroCollectionChangedEventArgs> CollectionChangedEvent
        {
            add
            {
                CheckState();
                m_CollectionChanged += value;
            }
            remove
            {
                m_CollectionChanged -= value;
            }
        }

        #endregion

        #region IList<IMicroObject> Members

        public int IndexOf( IMicroObject item )
        {
            CheckState();
            T element = ObjectToElement( item );
            return m_Elements.IndexOf( element );
        }

        public void Insert( int index, IMicroObject item )
        {
            CheckState();
            Tools.CheckNonNull( item, "item" );
            T element = ObjectToElement( item );
            // Duplicates are ignored: if the converted element is already present, nothing
            // changes, the version stays and no event is built.
            if ( m_Elements.Contains( element ) )
            {
                return;
            }
            m_Elements.Insert( index, element );
            ++m_Version;
            // Reports old index -1 and the insert index, which MicroCollectionChange reads as
            // Added; inserting at 2 gives (-1, 2).
            if ( m_CollectionChanged != null )
            {
                m_Context.LivePool.RegisterPendingCollectionEvents( this,
                    new MicroCollectionChangedEventArgs( new MicroCollectionChange( item, -1, index ) ) );
            }
        }

        public void RemoveAt( int index )
        {
            CheckState();
            // Read before removal so the event can name it; (index, -1) maps to Removed. An
            // out-of-range index throws before anything changes.
            T element = m_Elements[ index ];
            m_Elements.RemoveAt( index );
            ++m_Version;
            if ( m_CollectionChanged != null )
            {
                m_Context.LivePool.RegisterPendingCollectionEvents( this,
                    new MicroCollectionChangedEventArgs( new MicroCollectionChange( ElementToObject( element ), index, -1 ) ) );
            }
        }

        public IMicroObject this[ int index ]
        {
            get
            {
                CheckState();
                return ElementToObject( m_Elements[ index ] );
            }
            set
            {
                CheckState();
                Tools.CheckNonNull( value, "value" );
                T element = ObjectToElement( value );
                // bestimme bisherigen Index des Elementes
                int index2 = m_Elements.IndexOf( element );
                // Placing an object that sits at another position throws, keeping elements unique;
                // writing it to its own index passes.
                if ( index2 >= 0 && index2 != index )
                {
                    throw new ArgumentException( string.Format( "The collection already contains object ID '{0}' at index '{1}'",
                        element.ToString(), index2 ) );
                }

                T element2 = m_Elements[ index ];
                m_Elements[ index ] = element;
                ++m_Version;
                // One event carries both changes, the replaced element removed and the new value
                // added at the same index; setting index 1 yields (1, -1) and (-1, 1).
                if ( m_CollectionChanged != null )
                {
                    m_Context.LivePool.RegisterPendingCollectionEvents( this, new MicroCollectionChangedEventArgs( new MicroCollectionChange[]{
                        new MicroCollectionChange( ElementToObject( element2 ), index, -1 ),
                        new MicroCollectionChange( value, -1, index ) } ) );
                }
            }
        }

        #endregion

        #region ICollection<IMicroObject> Members

        public void Add( IMicroObject item )
        {
            CheckState();
            // Goes through Insert at the current count, so adding an object already present is a
            // no-op.
            Insert( m_Elements.Count, item );
        }

        public void Clear()
        {
            CheckState();
            ( (ICollection<T>)m_Elements ).Clear();
            ++m_Version;
            if ( m_CollectionChanged != null )
            {
                // Raised with args built by the parameterless constructor instead of one change
                // per element.
                m_Context.LivePool.RegisterPendingCollectionEvents( this, new MicroCollectionChangedEventArgs() );
            }
        }

        public bool Contains( IMicroObject item )
        {
            CheckState();
            T element = ObjectToElement( item );
            return m_Elements.Contains( element );
        }

        public void CopyTo( IMicroObject[] array, int arrayIndex )
        {
            CheckState();
            Tools.CheckNonNull( array, "array" );
            // Requires room for all elements from arrayIndex on; with 3 elements and an array of
            // length 5, arrayIndex 2 fits (2 + 3 = 5) while 3 throws.
            if( arrayIndex < 0 || arrayIndex + m_Elements.Count > array.Length )
            {
                throw new ArgumentOutOfRangeException( "arrayIndex" );
            }
            for( int i = 0; i < m_Elements.Count; i++ )
            {
                array[ arrayIndex + i ] = ElementToObject( m_Elements[ i ] );
            }
        }

        public int Count
        {
            get
            {
                CheckState();
                return m_Elements.Count;
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove( IMicroObject item )
        {
            CheckState();
            Tools.CheckNonNull( item, "item" );
            T element = ObjectToElement( item );
            int oldIndex = m_Elements.IndexOf( element );
            // An absent element returns false with no change and no event.
            if ( oldIndex < 0 )
            {
                return false;
            }
            m_Elements.RemoveAt( oldIndex );
            ++m_Version;
            if ( m_CollectionChanged != null )
            {
                // Reports the caller's item with its former position; removing the object at index
                // 4 gives (4, -1).
                m_Context.LivePool.RegisterPendingCollectionEvents( this,
                    new MicroCollectionChangedEventArgs( new MicroCollectionChange( item, oldIndex, -1 ) ) );
            }
            return true;
        }

        #endregion

        #region IEnumerable<IMicroObject> Members

        /// <summary>
        /// Being an iterator, CheckState runs on the first MoveNext rather than on this call. The
        /// version captured then is compared after each yielded element, so a change through this
        /// collection or a Dispose made while the caller holds an element throws on the next step.
        /// </summary>
        public IEnumerator<IMicroObject> GetEnumerator()
        {
            CheckState();
            int oldVersion = m_Version;
            foreach ( T element in m_Elements )
            {
                yield return ElementToObject( element );
                if ( m_Version != oldVersion )
                {
                    throw new InvalidOperationException( "The collection has been modified during enumeration" );
                }
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IMicroCollectionEventSender

        public void InvokeCollectionChangedEvent( MicroCollectionChangedEventArgs e )
        {
            // Handlers are skipped once disposed, which covers events the LivePool queued earlier
            // and raises after the collection was disposed.
            if ( m_Elements != null )
            {
                m_CollectionChanged?.Invoke( this, e );
            }
        }

        #endregion

        #region protected methods

        protected abstract IMicroObject ElementToObject( T element );
        /// <summary>
        /// IndexOf, Contains, Remove, the indexer and the duplicate check all compare converted
        /// elements with the list's default equality, so the conversion decides when two objects
        /// count as the same entry.
        /// </summary>
        protected abstract T ObjectToElement( IMicroObject obj );

        #endregion 

        #region private methods

        /// <summary>
        /// Guards every member that dereferences the list, except ToString, event removal and
        /// InvokeCollectionChangedEvent, which handle the null list themselves.
        /// </summary>
        private void CheckState()
        {
            if ( m_Elements == null )
            {
                throw new ObjectDisposedException( "IMicroObjectCollection" );
            }
        }

        #endregion

        #region private fields

        private readonly MicroContext m_Context;
        /// <summary>
        /// Null after Dispose; never replaced otherwise.
        /// </summary>
        private List<T> m_Elements;
        /// <summary>
        /// Incremented on each actual mutation and on Dispose; only the enumerator reads it.
        /// </summary>
        private int m_Version;
        private EventHandler<MicroCollectionChangedEventArgs> m_CollectionChanged;

        #endregion
    }

    #endregion

    #region TransientSnapshotCollection

    /// <summary>
    /// Viewer für einen Schnappschuss einer Collection, die von MicroFrame zur Verfügung gestellt wird.
    /// 
    /// </summary>
    /// <remarks>
    /// <para>
    /// In ObjectFrame Schemata werden für bestimmte Relationseinschränkungen
    /// (für Mengen mit Echtzeitindexieung oder Mengen mit virtuellen Elementen unter "Ganz normale Relation")
    /// mit "Connector"-Attribut bestimmte Klassen generiert (abgekürzt mit collclass im folgenden).
    /// </para>
    /// <para>
    /// Im Anwendungsknoten werden intern im Falle einer integrierten Relation ein <i>LinkCollection</i> und 
    /// entsprechend im Falle einer als Attribut abgelegten Relation ein <i>AttributeCollection</i> erzeugt.
    /// <see cref="LinkCollection"/> bzw. <see cref="AttributeCollection"/>
    /// </para>
    /// </remarks>
    internal sealed class TransientSnapshotCollection : SnapshotCollection<IMicroObject>
    {
        // für alle Collections außer LinkCollection und AttributeCollection
        #region protected methods

        public TransientSnapshotCollection( MicroContext context, List<IMicroObject> elements )
            : base( context, elements )
        {
        }

        /// <summary>
        /// The element is the object itself, so lookups and duplicate checks use the equality of
        /// the IMicroObject instances.
        /// </summary>
        protected override IMicroObject ElementToObject( IMicroObject element )
        {
            return element;
        }

        protected override IMicroObject ObjectToElement( IMicroObject obj )
        {
            return obj;
        }

        #endregion 
    }

    #endregion

}

/*
 * Exposes one attribute set of a MicroObject as a collection of string keys and values. The whole
 * set is stored as one CoreMap in the host's attribute data, under an expando that
 * Encoder.GetAttributeSetExpando builds from the object's local ID and the set ID. A missing map
 * counts as an empty set. Writes of single values are delegated to the owning MicroObject. Clear
 * writes null for the map and records one change for the set inside a LivePool operation.
 */
using System.Collections;
using System.Collections.Generic;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Notification;

namespace Siemens.Automation.MicroFrame
{
    internal sealed class AttributeSet : IMicroAttributeSet
    {
        #region Public Members

        public AttributeSet (MicroObject obj, MicroAttributeSetId id) {
            m_Object = obj;
            m_Id = id;
        }

        public override string ToString()
        {
            return  string.Format( "MicroAttributeSet({0})", m_Object.Type.GetAttributeSet( m_Id ).Name );
        }

        public IMicroObject Object {
            get {
                return m_Object;
            }
        }

        /// <summary>
        /// Returns 0 when the host holds no map for this set, for example before any attribute is
        /// written or after Clear.
        /// </summary>
        public int GetCount()
        {
			string expando = Encoder.GetAttributeSetExpando( m_Object.LocalId, m_Id );
            var map = (CoreMap)m_Object.Host.ReadAttributeData( expando );
            return  map == null ? 0 : map.Count;
        }

        /// <summary>
        /// Copies the keys into a new array, so later changes to the map do not alter the result;
        /// with no map, an empty array is returned.
        /// </summary>
        public ICollection<string> GetNames()
        {
            string expando = Encoder.GetAttributeSetExpando( m_Object.LocalId, m_Id );
            var map = (CoreMap)m_Object.Host.ReadAttributeData( expando );
            if ( map == null )
                return new string [0];
            string [] names = new string [map.Count];
            map.Keys.CopyTo( names, 0 );
            return  names;
        }

        public object GetAttribute( string name )
        {
            return  m_Object.GetAttribute( m_Id, name );
        }

        public void SetAttribute( string name, object value )
        {
            m_Object.CheckDeleted();
            m_Object.SetAttribute( m_Id, name, value );
        }

        public void Clear()
        {
            m_Object.CheckDeleted();
            // Commit is the last step, so it is skipped if any earlier step throws; the using
            // block disposes the operation in either case.
            using ( LivePool.Operation pool = new LivePool.Operation( m_Object.Context.LivePool ) )
            {
                string expando = Encoder.GetAttributeSetExpando( m_Object.LocalId, m_Id ) ;
                m_Object.Host.WriteAttributeData( expando, null );
                ObjectChanges changes = m_Object.Context.LivePool.RegisterInterestingObjectChanges(
                    m_Object.Host, m_Object.LocalId, MicroChangeTypes.AttributeChanged );
                if ( changes != null )
                    changes.AddChange( m_Id, (string) null, (IAttributeChange) null );
                pool.Commit();
            }
        }

        #endregion

        #region IEnumerable<...>, IEnumerable

        /// <summary>
        /// As an iterator, this reads the map on the first MoveNext rather than when GetEnumerator
        /// is called, and a missing map yields no items.
        /// </summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
			string expando = Encoder.GetAttributeSetExpando( m_Object.LocalId, m_Id );
            var map = (CoreMap)m_Object.Host.ReadAttributeData( expando );
            if ( map != null )
            {
				foreach ( DictionaryEntry entry in map )
                    yield return new KeyValuePair<string, object>( (string) entry.Key, entry.Value );
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return  GetEnumerator();
        }

        #endregion

        readonly MicroObject m_Object;
        readonly MicroAttributeSetId m_Id;
    }
}

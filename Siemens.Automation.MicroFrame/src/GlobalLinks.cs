/*
 * Holds a host's links that may point into other hosts, each packed into one 64-bit value: the
 * host handle in the high 32 bits and the local object ID bits in the low 32. Read loads the
 * stored relation data and can drop links whose host no longer exists, remembering their handles.
 * BeginWrite then releases those host references, and ExecuteWrite stores the list back. Stored
 * data is null when empty, the bare long for one link, and a CoreArrayInt64 otherwise; Read
 * accepts all three forms.
 */
using System;

using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.MicroFrame
{
    internal sealed class GlobalLinks : Links
    {
        #region Public Members

        public GlobalLinks( string expando )
            : base( expando )
        {
        }

        public GlobalLinks( string expando, int capacity )
            : base( expando )
        {
            m_LinkData = new CoreArrayInt64( capacity );
        }

        public override int Count {
            get {
                return  m_LinkData != null ? m_LinkData.Count : 0;
            }
        }

        /// <summary>
        /// Resets the list of removed handles first, so BeginWrite only releases handles found by
        /// this Read.
        /// </summary>
        public override void Read( HostContext hostContext, bool removeDeadLinks )
        {
            m_RemovedHostRefs = null;
         // Reading data of a deleted CoreObject would throw, so return empty data.
            if ( hostContext.Host.CoreObject.IsDeleted ) {
                m_LinkData = null;
                return;
            }

            object data = hostContext.Host.ReadRelationData( m_Expando );
            m_LinkData = data as CoreArrayInt64;
            if ( data != null )
            {
             // If we could read the data but it was not a CoreArray, it must have been
             // a scalar. In this case we simply convert it to an array.
                if ( m_LinkData == null ) {
                    m_LinkData = new CoreArrayInt64( 1 );
                    m_LinkData.Add( (long) data );
                }
                if ( removeDeadLinks )
                {
                    // Iterates backwards so that RemoveAt does not shift entries not yet visited.
                    for ( int i = m_LinkData.Count - 1; i >= 0; --i )
                    {
                        Link link = DataToLink( m_LinkData[i] );
                        if ( ! hostContext.HostExists( link.HostHandle ) )
                        {
                            m_LinkData.RemoveAt( i );
                            Tools.AddToArray( ref m_RemovedHostRefs, link.HostHandle );
                        }
                    }
                }
            }
        }

        public override void BeginWrite( HostContext hostContext )
        {
            if ( m_RemovedHostRefs != null )
            {
                foreach ( int index in m_RemovedHostRefs )
                    hostContext.RemoveHostRef( index, false );
                m_RemovedHostRefs = null;
            }
        }

        public override void ExecuteWrite( HostContext hostContext )
        {
            object newData;
            if ( m_LinkData == null  ||  m_LinkData.Count == 0 )
                newData = null;
            else if ( m_LinkData.Count == 1 )
                newData = m_LinkData[0];
            else
                newData = m_LinkData;
            hostContext.Host.WriteRelationData( m_Expando, newData );
        }

        public override int IndexOf( Link link ) {
            return  m_LinkData != null ? m_LinkData.IndexOf( LinkToData( link ) ) : -1;
        }

        public override Link GetAt( int index ) {
            if ( m_LinkData == null )
                throw new ArgumentOutOfRangeException( "index" );
            return  DataToLink( m_LinkData[index] );
        }

        public override void Insert( int index, Link link )
        {
            // Storage is created on the first Insert, so inserting into a collection that was read
            // as empty works.
            if ( m_LinkData == null )
                m_LinkData = new CoreArrayInt64();
            m_LinkData.Insert( index, LinkToData( link ) );
        }

        public override void RemoveAt( int index )
        {
            if ( m_LinkData == null )
                throw new ArgumentOutOfRangeException( "index" );
            m_LinkData.RemoveAt( index );
        }

        /// <summary>
        /// Setting the data to null makes the next ExecuteWrite store null for this expando.
        /// </summary>
        public override void Clear() {
            m_LinkData = null;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Example: 0x0000000200000005 gives host handle 2 and ID bits 5.
        /// </summary>
        public static Link DataToLink( long data ) {
            return  new Link( (int) ( data >> 32 ), new LocalObjectId( (int) data ) );
        }

        public static long LinkToData( Link link ) {
            // The cast to uint stops a negative ID from sign-extending into the host-handle half;
            // handle 2 with ID bits 5 gives 0x0000000200000005.
            return  (long) ( ( (ulong) link.HostHandle << 32 ) | (uint) link.Id.Bits );
        }
        #endregion

        #region Implementation Fields

        CoreArrayInt64 m_LinkData;
        int [] m_RemovedHostRefs;

        #endregion
    }
}

/*
 * Holds a host's links that stay on that host, storing only each target's LocalObjectId bits as an
 * int. The host handle is implied to be local and is rebuilt as 0 when a link is read. Insert
 * rejects non-local links, and IndexOf reports them as absent. Stored data is null when empty, a
 * bare int for one link, and a CoreArrayInt32 otherwise. Read turns a scalar back into a
 * one-element array.
 */
using System;

using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.MicroFrame
{
    internal sealed class LocalLinks : Links
    {
        #region Public Members

        public LocalLinks( string expando )
            : base( expando )
        {
        }

        public LocalLinks( string expando, int capacity )
            : base( expando )
        {
            m_LinkData = new CoreArrayInt32( capacity );
        }

        public override int Count {
            get {
                return  m_LinkData != null ? m_LinkData.Count : 0;
            }
        }

        /// <summary>
        /// A deleted host gives an empty collection instead of the exception that reading its data
        /// would raise.
        /// </summary>
        public override void Read( HostContext hostContext, bool removeDeadLinks )
        {
        // Reading data of a deleted CoreObject would throw, so return empty data.
            if ( hostContext.Host.CoreObject.IsDeleted ) {
                m_LinkData = null;
                return;
            }

            object data = hostContext.Host.ReadRelationData( m_Expando );
            m_LinkData = data as CoreArrayInt32;
            if ( data != null  &&  m_LinkData == null )
            {
             // If we could read the data but it was not a CoreArray, it must have been
             // a scalar. In this case we simply convert it to an array.
                m_LinkData = new CoreArrayInt32( 1 );
                m_LinkData.Add( (int) data );
            }
        }

        /// <summary>
        /// Local links hold no references to other hosts, so there is nothing to release before
        /// writing.
        /// </summary>
        public override void BeginWrite( HostContext hostContext )
        {
        }

        public override void ExecuteWrite ( HostContext hostContext )
        {
            object newData;

            // Example: ID bits [7] are written as the int 7, [7, 9] as the array, and an empty or
            // cleared list as null.
            if ( m_LinkData == null || m_LinkData.Count == 0 )
                newData = null;
            else if ( m_LinkData.Count == 1 )
                newData = m_LinkData[0];
            else
                newData = m_LinkData;
            hostContext.Host.WriteRelationData( m_Expando, newData );
        }

        public override int IndexOf( Link link ) {
            // A non-local link can never be stored here, so it is reported as -1 without
            // searching.
            return  m_LinkData != null && link.IsLocal ?  m_LinkData.IndexOf( LinkToData( link ) ) : -1;
        }

        public override Link GetAt( int index ) {
            if ( m_LinkData == null )
                throw new ArgumentOutOfRangeException( "index" );
            return  DataToLink( m_LinkData[index] );
        }

        public override void Insert( int index, Link link )
        {
            if ( ! link.IsLocal )
                throw new MicroFrameException( "Cannot add non-local link to local link collection" );
            if ( m_LinkData == null )
                m_LinkData = new CoreArrayInt32();
            m_LinkData.Insert( index, LinkToData( link ) );
        }

        public override void RemoveAt( int index )
        {
            if ( m_LinkData == null )
                throw new ArgumentOutOfRangeException( "index" );
            m_LinkData.RemoveAt( index );
        }

        public override void Clear()
        {
            m_LinkData = null;
        }

        #endregion

        #region Implementation

        public static Link DataToLink( int data )
        {
            return  new Link( new LocalObjectId( data ) );
        }

        public static int LinkToData( Link link )
        {
            return  link.Id.Bits;
        }
        #endregion
  
        #region Implementation fields

        CoreArrayInt32 m_LinkData;

        #endregion
    }
}

using Siemens.Automation.Basics;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Base for a host's stored link list under one expando. Read loads the list, the insert and
    /// remove members edit it in memory, and Write stores it and reports the change.
    /// </summary>
    internal abstract class Links
    {
         #region Ctor and operations

        protected Links( string expando )
        {
            m_Expando = expando;
        }

        #endregion

        #region Public Members

        public string Expando {
            get {
                return  m_Expando;
            }
        }

        /// <summary>
        /// Writes the LinkCollection's host data and then updates its live object if present.
        /// </summary>
        /// <param name="hostContext">The host context.</param>
        public void Write( HostContext hostContext )
        {
         // Writing the data can only succeed if the host object exists. Do this by
         // calling a sequence of two overridable write methods.
            BeginWrite( hostContext );
            // ExecuteWrite runs after BeginWrite. For GlobalLinks, refs to dead hosts are released
            // before the list without them is stored.
            ExecuteWrite( hostContext );
            // The expando identifies which object and which relation this list belongs to.
            Encoder.ElementDescriptor ed = Encoder.DecodeExpando( m_Expando );
            // Element 0 is the object's own record (see GetRelationExpando), so the list's count
            // decides between created and deleted.
            if ( ed.ElementId ==  0 ) 
            {
             // Record object created / deleted. We cannot distinguish these two cases, so broadcast a 
             // combined change. RecordChange() will combine our reported MicroChangeTypes.ObjectCreated
             // and _Deleted and resolve the deltas. State will either become ObjectCreated or Deleted.
                ObjectChanges changes = hostContext.LivePool.RegisterInterestingObjectChanges(
                    hostContext.Host, 
                    ed.ObjectId, 
                    MicroChangeTypes.ObjectCreated | MicroChangeTypes.ObjectDeleted | MicroChangeTypes.ObjectChanged );
                if ( changes != null )
                    changes.ChangeState( Count > 0 ? MicroChangeTypes.ObjectCreated : MicroChangeTypes.ObjectDeleted );
            }
            else
            {
             // Record link change.
                ObjectChanges changes = hostContext.LivePool.RegisterInterestingObjectChanges(
                    hostContext.Host, ed.ObjectId, MicroChangeTypes.LinkChanged );
                if ( changes != null )
                    changes.AddChange( new MicroRelationId( ed.ElementId ) );
            }

         // Now update the live collection, if it exists. Notify each interested live object which
         // will send out notifications. After return, RecordChange() will notify interested clients.
            LiveHost lh = hostContext.LivePool.GetLiveHost( hostContext.Host.CoreObject );
            // There may be no live host or no live collection; the null-conditional calls then
            // skip the refresh.
            lh?.GetLinkCollectionMaster( m_Expando )?.Refresh( true );
        }

        /// <summary>
        /// Gets the number of objects in this collection.
        /// </summary>
        public abstract int Count { get; }

        /// <summary>
        /// Reads all links (or a scalar link) of a host object for a specific resource ID.
        /// Null, a CoreArray and a scalar are recognized values.
        /// </summary>
        /// <param name="hostContext">The context of the host from which to read the links.</param>
        /// <param name="removeDeadLinks">Whether to remove dangling references.</param>
        public abstract void Read( HostContext hostContext, bool removeDeadLinks );

        /// <summary>
        /// Prepares writing the links of a host object for a specific resource ID.
        /// </summary>
        /// <param name="hostContext">The host context.</param>
        public abstract void BeginWrite( HostContext hostContext );

        /// <summary>
        /// Writes all links (or a scalar link) of a host object for a specific resource ID.
        /// Default values are converted to NULL.
        /// </summary>
        /// <param name="hostContext">The host context.</param>
        public abstract void ExecuteWrite( HostContext hostContext );

        #endregion

        #region Indexers
        /// <summary>
        /// Both implementations return -1 when the link is absent or the list is null.
        /// </summary>
        public abstract int IndexOf( Link link );
        /// <summary>
        /// GetAt and RemoveAt throw ArgumentOutOfRangeException when the list is null, that is,
        /// after Clear or when nothing was stored.
        /// </summary>
        public abstract Link GetAt( int index );
        #endregion

        #region Insert and remove
        public abstract void Insert( int index, Link link );
        public abstract void RemoveAt( int index );
        /// <summary>
        /// Clear drops the list in memory only; a Write must follow to store the change.
        /// </summary>
        public abstract void Clear();
        #endregion

        #region Fields

        protected readonly string m_Expando;

        #endregion
    }
}

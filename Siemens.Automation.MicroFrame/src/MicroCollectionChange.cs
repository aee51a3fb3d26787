namespace Siemens.Automation.MicroFrame
{
    #region MicroCollectionChange

    /// <summary>
    /// Represents a single collection change.
    /// </summary>
    public sealed class MicroCollectionChange
    {
        #region construction and termination

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="microObject">
        /// The micro object having undergone a change.
        /// </param>
        /// <param name="oldIndex">
        /// The objects' old index.
        /// </param>
        /// <param name="newIndex">
        /// The objects' new index.
        /// </param>
        /// <remarks>
        /// A negative index value indicates that there were not indexed before 
        /// (oldIndex) or that they are not now indexed (newIndex).
        /// </remarks>
        public MicroCollectionChange(IMicroObject microObject, int oldIndex, int newIndex)
        {
            // A negative index means the object was not in the collection before (old) or is not
            // in it afterwards (new).
            m_Object = microObject;
            m_OldIndex = oldIndex;
            m_NewIndex = newIndex;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Returns the IMicroObject that got moved
        /// </summary>
        public IMicroObject Object
        {
            get { return m_Object; }
        }

        /// <summary>
        /// Returns the index before the change occurred
        /// </summary>
        public int OldIndex
        {
            get { return m_OldIndex; }
        }

        /// <summary>
        /// Returns the index after the change occurred
        /// </summary>
        public int NewIndex
        {
            get { return m_NewIndex; }
        }

        /// <summary>
        /// Returns a <see cref="MicroCollectionChangeReason" />
        /// indicating why the collection changed
        /// </summary>
        public MicroCollectionChangeReason Reason
        {
            get
            {
                // Old ≥ 0 and new < 0 means Removed, both ≥ 0 means PositionChanged, old < 0 and
                // new ≥ 0 means Added, and both negative means Unspecified. Example: (obj, 4, -1)
                // is Removed, and (obj, -1, 0) is Added.
                if (OldIndex >= 0)
                    return NewIndex < 0 ? MicroCollectionChangeReason.Removed : MicroCollectionChangeReason.PositionChanged;

                return NewIndex < 0 ? MicroCollectionChangeReason.Unspecified : MicroCollectionChangeReason.Added;
            }
        }

        #endregion

        #region private fields

        private readonly int m_OldIndex;
        private readonly int m_NewIndex;
        private readonly IMicroObject m_Object;

        #endregion
    }

    #endregion
}

namespace Siemens.MC.Drives.Dcc.Common.Utilities
{
    /// <summary>
    /// Mutable box for a reference. Code that shares one holder sees a replaced Value.
    /// </summary>
    public class ObjectHolderForSQ<T> where T : class
    {
        private T m_StoredObject;

        public ObjectHolderForSQ() : base()
        {
        }

        /// <summary>
        /// Constructor initializing the stored object.
        /// </summary>
        /// <param name="obj"></param>
        public ObjectHolderForSQ(T obj)
        {
            m_StoredObject = obj;
        }

        /// <summary>
        /// Gets and sets the stored object.
        /// </summary>
        public T Value
        {
            get
            {
                return m_StoredObject;
            }

            set
            {
                m_StoredObject = value;
            }
        }

        /// <summary>
        /// False after the parameterless constructor and after Value is set to null.
        /// </summary>
        public bool HasValue()
        {
            if (m_StoredObject is null)
            {
                return false;
            }
            return true;
        }
    }
}

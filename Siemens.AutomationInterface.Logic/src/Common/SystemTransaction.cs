/*
 * Implements ITransaction as a holder for a read-only id that is fixed at construction, with no
 * native calls.
 */
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.Logic.Common
{
    public partial class SystemTransaction : ITransaction
    {
        #region Member
        /// <summary>
        /// The value is set once in the constructor and has no setter.
        /// </summary>
        long m_TransactionId;
        #endregion

        #region construction
        public SystemTransaction(long id)
        {
            m_TransactionId = id;
        }
        #endregion

        #region ITransaction Members

        public long TransactionID
        {
            get { return m_TransactionId; }
        }
        #endregion
    }
}

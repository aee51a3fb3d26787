/*
 * Implements ITransaction over a one-field proxy struct that holds the transaction id, sending
 * that struct to native entry points. Begin passes the proxy by reference so the native call can
 * write the new id into it. Commit and Abort pass it by value and then reset the id to 0.
 * Checkpoint leaves it unchanged.
 */
using System.Runtime.InteropServices;
using static Siemens.AutomationInterface.Logic.Common.CppDefinitions;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.Logic.Private
{
    public class AutomationTransaction : ITransaction
    {
        /// <summary>
        /// This is the struct passed to every native call; its TransactionID is the only state the
        /// class holds.
        /// </summary>
        AutomationTransactionWrapper m_Proxy;

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public AutomationTransaction()
        {
            // An id of 0 is also what Commit and Abort leave behind.
            m_Proxy.TransactionID = 0;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AutomationTransaction(long transactionId)
        {
            m_Proxy.TransactionID = transactionId;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AutomationTransaction(AutomationTransactionWrapper proxy)
        {
            m_Proxy = proxy;
        }

        #endregion

        #region ITransaction Members

        public ResultCode Begin(TransactionMode accessMode)
        {
            // With ref, the native call can update m_Proxy in place, so TransactionID reflects
            // whatever the native side wrote.
            return ServiceInvocationDll.Begin(accessMode, ref m_Proxy);
        }

        public ResultCode Commit()
        {
            ResultCode result = ServiceInvocationDll.Commit(m_Proxy);
            // The reset happens whatever result comes back, so a failed Commit still leaves
            // TransactionID at 0.
            m_Proxy.TransactionID = 0;
            return result;
        }

        public ResultCode Abort()
        {
            ResultCode result = ServiceInvocationDll.Abort(m_Proxy);
            // As in Commit, the id is cleared even when Abort returns a failure code.
            m_Proxy.TransactionID = 0;
            return result;
        }

        public ResultCode Checkpoint()
        {
            return ServiceInvocationDll.Checkpoint(m_Proxy);
        }

        public long TransactionID
        {
            set
            {
                // Sets the id that the next Begin, Commit, Abort or Checkpoint call sends.
                m_Proxy.TransactionID = value;
            }
            get
            {
                return m_Proxy.TransactionID;
            }
        }
        #endregion

        private class ServiceInvocationDll
        {
             /// <summary>
             /// All four entry points use the cdecl convention and take the proxy struct, which
             /// holds a single long.
             /// </summary>
             [DllImport("ServiceInvocation.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "Begin")]
             public static extern ResultCode Begin(TransactionMode accessMode, ref AutomationTransactionWrapper proxy);
             [DllImport("ServiceInvocation.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "Commit")]
             public static extern ResultCode Commit(AutomationTransactionWrapper proxy);
             [DllImport("ServiceInvocation.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "Abort")]
             public static extern ResultCode Abort(AutomationTransactionWrapper proxy);
             [DllImport("ServiceInvocation.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "Checkpoint")]
             public static extern ResultCode Checkpoint(AutomationTransactionWrapper proxy);
        }
    }
}

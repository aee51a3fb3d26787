/*
 * Forwards Begin, Commit, Abort and Checkpoint of a system transaction to the matching exports of
 * ServiceInvocation.dll, each time wrapping m_TransactionId in a fresh
 * AutomationTransactionWrapper. Only Begin passes the wrapper by ref. Because Proxy builds a new
 * wrapper on every read, nothing the native side writes into it is kept in this object.
 */
using System.Runtime.InteropServices;
using static Siemens.AutomationInterface.Logic.Common.CppDefinitions;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.Logic.Common
{
    /// <summary>
    /// The core's system transaction as the adapters see it: the core names it by id and does
    /// the work itself, so each call goes to ServiceInvocation.dll with that id.
    /// </summary>
    public partial class SystemTransaction
    {
        /// <summary>
        /// Built anew on each read from the current m_TransactionId, so each call sends the id held
        /// at that moment.
        /// </summary>
        private AutomationTransactionWrapper Proxy
        {
            get { return new AutomationTransactionWrapper() { TransactionID = m_TransactionId }; }
        }

        public ResultCode Begin(TransactionMode accessMode)
        {
            AutomationTransactionWrapper proxy = Proxy;
            return ServiceInvocationDll.Begin(accessMode, ref proxy);
        }

        public ResultCode Commit()
        {
            return ServiceInvocationDll.Commit(Proxy);
        }

        public ResultCode Abort()
        {
            return ServiceInvocationDll.Abort(Proxy);
        }

        public ResultCode Checkpoint()
        {
            return ServiceInvocationDll.Checkpoint(Proxy);
        }

        /// <summary>
        /// Each entry point is bound by name with the cdecl convention, and its ResultCode reaches
        /// the caller unchanged.
        /// </summary>
        private class ServiceInvocationDll
        {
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

/*
 * Wraps a native working context identified by an int id kept in a proxy struct, and forwards
 * close, update, root-object and version-check requests to native entry points. Equality and
 * hashing depend only on that id. A default instance uses -1, and the WorkingContextID setter can
 * change the id later.
 */
using System.Runtime.InteropServices;
using static Siemens.AutomationInterface.Logic.Common.CppDefinitions;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.Logic.Private
{
    public class AutomationWorkingContext : IAutomationWorkingContext
    {
        #region  Construction and Destruction
        AutomationWorkingContextWrapper m_Proxy;

        /// <summary>
        /// Constructor.
        /// </summary>
        public AutomationWorkingContext()
        {
            // -1 is used for an instance that has not been given an id; the other constructor or
            // the setter can replace it.
            m_Proxy.WorkingContextID = -1;
        } // AutomationWorkingContext


        /// <summary>
        /// Constructor.
        /// </summary>
        public AutomationWorkingContext(int contextId)
        {
            m_Proxy.WorkingContextID = contextId;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Returns whether the object itself represents the same value as the 
        /// passed object.
        /// </summary>
        public override bool Equals(object obj)
        {
            // This also returns false for null, because the is test fails on null.
            if (!(obj is AutomationWorkingContext))
            {
                return false;
            }

            // Two instances are equal when their ids match, even if they were created separately.
            return m_Proxy.WorkingContextID == ((AutomationWorkingContext)obj).m_Proxy.WorkingContextID;
        }

        /// <summary>
        /// Returns the hash code for the current m_Proxy.
        /// </summary>
        public override int GetHashCode()
        {
            // Returning the id keeps equal instances on equal hash codes. Changing
            // WorkingContextID while an instance is stored in a hash-based collection makes it
            // unreachable there.
            return m_Proxy.WorkingContextID;
        } // GetHashCode
        #endregion

        #region IAutomationWorkingContext Members

        public ResultCode Close( bool unattended )
        {
            return ServiceInvocationDll.CloseWorkingContext(m_Proxy, unattended);
        }

        public AutomationObjectSmartPointer GetRootObject( bool unattended )
        {
            AutomationObjectSmartPointer objectHandle = new AutomationObjectSmartPointer();
            // The ResultCode from this call is dropped. The caller gets whatever objectHandle
            // holds after the native call and cannot tell success from failure.
            ServiceInvocationDll.GetWorkingContextRootObject(m_Proxy, unattended, 
                ref objectHandle);
            return objectHandle;
        }

        public ResultCode EnforceDataVersionCheck()
        {
            return ServiceInvocationDll.EnforceDataVersionCheck(m_Proxy);
        }

        public ResultCode Update(bool unattended)
        {
            return ServiceInvocationDll.UpdateWorkingContext(m_Proxy, unattended);
        }

        public int WorkingContextID
        {
            set
            {
                // Reassigning the id changes what Equals and GetHashCode report for this instance.
                m_Proxy.WorkingContextID = value;
            }
            get
            {
                return m_Proxy.WorkingContextID;
            }
        }

        #endregion

        #region ServiceInvocationDll import class
        private class ServiceInvocationDll
        {
            [DllImport("ServiceInvocation.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "EnforceDataVersionCheck")]
            public static extern ResultCode EnforceDataVersionCheck(
                AutomationWorkingContextWrapper proxy);
            /// <summary>
            /// Parameters declared as bool marshal by default as a 4-byte Win32 BOOL.
            /// </summary>
            [DllImport("ServiceInvocation.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "GetWorkingContextRootObject")]
            public static extern ResultCode GetWorkingContextRootObject(
                AutomationWorkingContextWrapper proxy,
                bool unattended,
                ref AutomationObjectSmartPointer objectHandle);
            [DllImport("ServiceInvocation.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "UpdateWorkingContext")]
            public static extern ResultCode UpdateWorkingContext(
                AutomationWorkingContextWrapper proxy,
                bool unattended);
            /// <summary>
            /// The proxy is passed by value, so nothing the native side does can change this
            /// instance's id.
            /// </summary>
            [DllImport("ServiceInvocation.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "CloseWorkingContext")]
            public static extern ResultCode CloseWorkingContext(
                AutomationWorkingContextWrapper proxy,
                bool unattended);
        }
        #endregion
    } // AutomationWorkingContext
}

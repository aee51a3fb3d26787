/*
 * Forwards a log message about an automation object to a native ServiceInvocation.dll export. The
 * interface method checks the working context, copies its ID into a wrapper struct, and passes the
 * wrapper, the object handle, the message type and the text fields to the P/Invoke declaration. It
 * returns the native result code unchanged.
 */
using System;
using System.Runtime.InteropServices;
using static Siemens.AutomationInterface.Logic.Common.CppDefinitions;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.Logic.Private
{
    public sealed class AutomationLogMessageService : IAutomationLogMessageService
    {
        ResultCode IAutomationLogMessageService.LogMessage(IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, LogMessageType messageType, string objectType, string objectName, string objectPath, string message, string helpContext)
        {
            // A null context fails here with a managed exception, before the ID read below would
            // throw a NullReferenceException.
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            AutomationWorkingContextWrapper workingContextInfo;
            // Only the context ID crosses the native boundary, not the context object itself.
            workingContextInfo.WorkingContextID = workingContext.WorkingContextID;
            
            return ServiceInvocationDll.LogMessage(workingContextInfo, objectHandle, messageType, objectType, objectName, objectPath, message, helpContext);
        }

        private class ServiceInvocationDll
        {
            /// <summary>
            /// The per-parameter LPWStr attributes override CharSet.Ansi, so every string goes as a
            /// UTF-16 pointer; Cdecl must match the export's calling convention.
            /// </summary>
            [DllImport("ServiceInvocation.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode LogMessage(
                AutomationWorkingContextWrapper                          workingContext,
                AutomationObjectSmartPointer                             objectHandle,
                LogMessageType                                           messageType,
                [MarshalAs(UnmanagedType.LPWStr)] string                objectType,
                [MarshalAs(UnmanagedType.LPWStr)] string                objectName,
                [MarshalAs(UnmanagedType.LPWStr)] string                objectPath,
                [MarshalAs(UnmanagedType.LPWStr)] string                message,                                
                [MarshalAs(UnmanagedType.LPWStr)] string                helpContext
            );
        }
    }
}

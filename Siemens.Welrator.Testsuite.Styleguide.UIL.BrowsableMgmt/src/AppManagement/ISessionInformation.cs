/*
 * Contract that SessionInformation implements: a workflow manager, a settable view working context
 * and its provider, a read-only instance id, and Dispose.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement
{
    internal interface ISessionInformation
    {
        IWorkflowManager WorkflowManager { get; }

        IWorkingContext ViewWorkingContext { get; set;  }

        IWorkingContextProvider WorkingContextProvider { get; set;  }

        string InstanceId { get; }

        void Dispose();
    }
}

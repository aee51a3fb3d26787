using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement
{
    /// <summary>
    /// One per business-logic working context, handed out and keyed by
    /// SessionManager.GetSessionInstance.
    /// </summary>
    [System.CLSCompliant(false)]
    public interface ISessionInformation
    {
        /// <summary>
        /// Workflow Session Manager
        /// </summary>
        IWorkflowManager WorkflowManager { get; }

        /// <summary>
        /// View workingContext
        /// </summary>
        IWorkingContext ViewWorkingContext { get; set; }

        /// <summary>
        /// Property to get Working Context Provider
        /// </summary>
        IWorkingContextProvider WorkingContextProvider { get; set; }

        /// <summary>
        /// Reference to the previously selected SystemTestcase
        /// </summary>
        IBrowsable PreviousTestcase { get; set; }

        /// <summary>
        /// Key value pair for the browsableId as key, and the IPLLogic as value
        /// </summary>
        IDictionary<string, IPLLogic> LogicInstances { get; }

        /// <summary>
        /// Unique per session. Workflow and broker cleanup use it as their key.
        /// </summary>
        string InstanceId { get; }

        /// <summary>
        /// Method to dispose session
        /// </summary>
        void Dispose();

    }
}

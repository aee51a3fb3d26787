using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement
{
    /// <summary>
    /// Encapsulates the bookkeeping for objects and support infrastructure needed.
    /// </summary>
    internal interface ISessionInformation
    {
        /// <summary>
        /// Gets the WorkflowManager instance that is responsible for the client application.
        /// </summary>
        IWorkflowManager WorkflowManager { get; }
        /// <summary>
        /// Read access to the ViewWorkingContext instance.
        /// </summary>
        IWorkingContext ViewWorkingContext { get; set; }

        /// <summary>
        /// Gets/sets the working context provider instance that is responsible for the client
        /// </summary>
        IWorkingContextProvider WorkingContextProvider { get; set; }

        /// <summary>
        /// Gets/sets the BL testcase object whose property values are used to implement backward/forward navigation from
        /// one test case to another in the test step editor.
        /// </summary>
        IBrowsable PreviousTestcase { get; set; }

        /// <summary>
        /// Gets the logic result resolver instance that is responsible for an browsable item and specified feedback context.
        /// </summary>
        IDictionary<string, IPLLogic> LogicInstances { get; }

        /// <summary>
        /// Stays the same for the object's lifetime. The implementation uses it to create the
        /// workflow manager and to call the broker on Dispose.
        /// </summary>
        string InstanceId { get; }

        /// <summary>
        /// Declared directly instead of through IDisposable, so a using statement cannot take a
        /// value typed as this interface.
        /// </summary>
        void Dispose();
    }
}

using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.ApplicationTest.BL;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.Workflows;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Common.TargetProvider;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement
{
    /// <summary>
    /// Per-session state. InstanceId is fixed when the object is built, and the workflow manager is
    /// created lazily on first read.
    /// </summary>
    internal class SessionInformation : ISessionInformation
    {
        private IWorkingContext m_ViewWorkingContext;
        private IWorkflowManager m_WorkflowManager;
        private IDictionary<string, IPLLogic> m_LogicInstances;
        #region ISessionInformation Member
        /// <summary>
        /// Read access to the WorkflowManager instance that is responsible for the client application.
        /// </summary>
        /// <exception cref="InvalidOperationException">if no target is available</exception>
        public IWorkflowManager WorkflowManager
        {
            get
            {
                // The manager is built once and reused until Dispose clears it. A read after
                // Dispose builds a new one.
                if (m_WorkflowManager == null)
                {
                    ITargetDataProvider targetDataProvider =
                        TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.SAPLocal);
                    // Nothing is cached when either provider is missing, so the next read tries
                    // again.
                    if (targetDataProvider == null)
                        throw new InvalidOperationException("Target configuration not available");

                    ITargetBlDataProvider targetBL = targetDataProvider.GetBlDataProvider();
                    if (targetBL == null)
                        throw new InvalidCastException("Target-BL configuration not available");

                    // The manager is tied to this session's id. Dispose passes the same id to the
                    // broker.
                    m_WorkflowManager = new WorkflowManager(InstanceId, targetBL);
                }
                return m_WorkflowManager;
            }
        }

        /// <summary>
        /// Read access to the ViewWorkingContext instance.
        /// </summary>
        public IWorkingContext ViewWorkingContext
        {
            get { return m_ViewWorkingContext; }
            set
            {
                // A null is ignored, so the previous context stays. A context without
                // IsViewContext throws and leaves the field unchanged.
                if (value == null)
                    return;
                if (!value.IsViewContext)
                    throw new InvalidOperationException("Invalid working context specified");
                m_ViewWorkingContext = value;
            }
        }

        /// <summary>
        /// Gets/sets the working context provider instance that is responsible for the client
        /// </summary>
        public IWorkingContextProvider WorkingContextProvider { get; set; }

        /// <summary>
        /// Gets/sets the BL testcase object whose property values are used to implement backward/forward navigation from
        /// one test case to another in the test step editor.
        /// </summary>
        public IBrowsable PreviousTestcase { get; set; }

        /// <summary>
        /// Gets the logic result resolver instance that is responsible for an browsable item and specified feedback context.
        /// </summary>
        public IDictionary<string, IPLLogic> LogicInstances => m_LogicInstances ?? (m_LogicInstances = new Dictionary<string, IPLLogic>());

        /// <summary>
        /// Gets the unique identifier of the session information instance
        /// </summary>
        public string InstanceId { get; }

        #endregion ISessionInformation Member

        #region IDisposable Member
        public void Dispose()
        {
            if (m_WorkflowManager != null)
            {
                m_WorkflowManager.Dispose();
                // Clearing the field means a repeated Dispose does not dispose the manager twice.
                m_WorkflowManager = null;
            }


            m_ViewWorkingContext = null;

            WorkingContextProvider = null;

            Broker.DisposeActiveInstance(InstanceId);
        }
        #endregion

        #region Constructor

        /// <summary>
        /// create new instance of session information
        /// </summary>
        internal SessionInformation()
        {
            // The id is the SapLocal prefix followed by a new GUID, which is 36 characters in its
            // default format. This makes the id unique per instance.
            InstanceId = $"{Constants.ApplicationContext.SapLocal}{Guid.NewGuid()}";
        }
        #endregion
    }
}

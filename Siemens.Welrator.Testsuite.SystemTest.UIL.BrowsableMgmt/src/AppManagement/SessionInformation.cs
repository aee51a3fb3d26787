/*
 * Holds per-session state: an instance id, a lazily created workflow manager, the view working
 * context and its provider, the previously selected test case, and a lazily created map from
 * browsable id to logic instance. The instance id is built once at construction. It also
 * identifies the session to the workflow manager and to Broker on disposal. Dispose releases the
 * workflow manager and the context references, then disposes the broker's instance for that id.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Resources;
using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Services.Notification;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement
{
    internal class SessionInformation : ISessionInformation
    {
        #region Private Members
        /// <summary>
        /// View working context
        /// </summary>
        private IWorkingContext m_ViewWorkingContext;

        /// <summary>
        /// Workflow manager of the session
        /// </summary>
        private IWorkflowManager m_WorkflowManager;

        /// <summary>
        /// This contains the plLogic against the browsable id
        /// </summary>
        private IDictionary<string, IPLLogic> m_LogicInstances;
        #endregion

        #region Public Properties
        /// <summary>
        /// Workflow Session Manager
        /// </summary>
        public IWorkflowManager WorkflowManager
        {
            get
            {
                // Created on first access with this session's InstanceId; after Dispose, a new
                // access creates a fresh manager.
                return m_WorkflowManager == null ? (m_WorkflowManager = new BL.WorkflowManager(InstanceId)) : m_WorkflowManager;
            }
        }

        /// <summary>
        /// View Working Context Information
        /// </summary>
        public IWorkingContext ViewWorkingContext
        {
            get
            {
                return m_ViewWorkingContext;
            }
            set
            {
                // A null assignment is ignored and keeps the current context rather than clearing
                // it.
                if (value == null)
                {
                    return;
                }
                // Only view contexts are accepted; any other context throws.
                if (!value.IsViewContext)
                {
                    throw new InvalidOperationException("Invalid working context specified");
                }
                m_ViewWorkingContext = value;
            }
        }

        /// <summary>
        /// Property to get Working Context Provider
        /// </summary>
        public IWorkingContextProvider WorkingContextProvider { get; set; }
        
        public IBrowsable PreviousTestcase { get; set; }

        /// <summary>
        /// Key value pair for the browsableId as key, and the IPLLogic as value
        /// </summary>
        public IDictionary<string, IPLLogic> LogicInstances
        {
            get
            {
                // Created empty on first read, so callers never get null here.
                return m_LogicInstances ?? (m_LogicInstances = new Dictionary<string, IPLLogic>());
            }
        }

        public string InstanceId { get; private set; }
        #endregion

        #region Constructor
        internal SessionInformation()
        {
            // The system-test prefix plus a new GUID, so each session gets a distinct id.
            InstanceId = Constants.ApplicationContext.SystemTest + Guid.NewGuid().ToString();
        }
        #endregion
       
        public void Dispose()
        {
            ((IDisposable)m_WorkflowManager)?.Dispose();
            m_WorkflowManager = null;

            m_ViewWorkingContext = null;
            WorkingContextProvider = null;

            // Runs last, after local references are cleared; LogicInstances and PreviousTestcase
            // are left as they are.
            Broker.DisposeActiveInstance(InstanceId);
        }
    }
}

/*
 * Holds the state of one browsing session; StyleguideManager hands out one instance per
 * business-logic working context. A unique instance id is fixed in the constructor. The workflow
 * manager is built on first read from the SPL target data provider and is tied to that id. Dispose
 * releases the manager, clears the view context and passes the id to Broker. Because the manager
 * field is reset to null, reading WorkflowManager after Dispose builds a fresh manager with the
 * same id.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Welrator.Testsuite.Base.BL.EntityLoader.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.IDF;
using Siemens.Welrator.Testsuite.Common.Resources;
using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.Logging;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable.AttributeRowCreator;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement
{
    internal class SessionInformation : ISessionInformation
    {
        private readonly string m_InstanceId = string.Empty;
        private IWorkflowManager m_WorkflowManager = null;

        public string InstanceId {
            get {
                return m_InstanceId;
            }
        }

        public Siemens.Automation.Basics.IWorkingContext ViewWorkingContext
        {
            get;
            set;
        }

        public IWorkingContextProvider WorkingContextProvider
        {
            get;
            set;
        }

        public IWorkflowManager WorkflowManager {
            get {
                // Created lazily on first read. If either provider lookup throws or returns null,
                // nothing is cached, so the next read tries again.
                if (m_WorkflowManager == null) {
                    Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.ITargetDataProvider targetDataProvider
                       = TargetRepository.GetTargetRepoInstance.GetDataProvider(Siemens.Welrator.Testsuite.Common.Services.TargetProvider.ProductSupport.SPL);

                    if (targetDataProvider == null) {
                        throw new InvalidOperationException("Target configuration not available");
                    }

                    ITargetBlDataProvider targetBlDataProvider = targetDataProvider.GetBlDataProvider();

                    if (targetBlDataProvider == null) {
                        throw new InvalidCastException("Target-BL configuration is not available");
                    }

                    // The manager gets this session's id, the same id Dispose later hands to
                    // Broker.
                    m_WorkflowManager = new WFManager(m_InstanceId, targetBlDataProvider);
                }

                return m_WorkflowManager;
            }
        }

        internal SessionInformation()
        {
            // The id is the prefix constant followed by the text of a new GUID (36 hyphenated
            // characters), so each session gets its own id.
            m_InstanceId = string.Concat(Constants.ApplicationContext.Styleguide, Guid.NewGuid());
        }

        /// <summary>
        /// A second call skips the manager step because the field is already null, but Broker still
        /// receives the id again.
        /// </summary>
        public void Dispose() {
            if (m_WorkflowManager != null) {
                m_WorkflowManager.Dispose();
                m_WorkflowManager = null;
            }

            ViewWorkingContext = null;
            Broker.DisposeActiveInstance(m_InstanceId);
        }
    }
}

/*
 * Maps action identifier strings to factories that build workflow objects, and owns the data
 * access manager and domain manager those workflows share. The constructor registers every factory
 * and creates one OpcuaDataManager, which the domain manager and the delete, server-interface and
 * refresh workflows all use. GetWorkflow runs the factory for an identifier, so each call returns
 * a new workflow bound to the same managers. Dispose clears the mapping and disposes both
 * managers.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection;
using Siemens.Welrator.Testsuite.SystemTest.BL.Workflows;
using Siemens.Welrator.Testsuite.SystemTest.DAL;

// ReSharper disable MissingXmlDoc

namespace Siemens.Welrator.Testsuite.SystemTest.BL
{
    public sealed class WorkflowManager : IWorkflowManager, IDisposable
    {
        private IDataAccessManager m_DalManager;

        private IDomainObjectManager m_DomainManager;

        /// <summary>
        /// Keyed by action identifier; each factory receives the current data access and domain
        /// managers, and some factories ignore one or both of them.
        /// </summary>
        private Lazy<Dictionary<string, Func<IDataAccessManager, IDomainObjectManager, IWorkflow>>> WorkflowMapping = new Lazy<Dictionary<string, Func<IDataAccessManager, IDomainObjectManager, IWorkflow>>>();

        private bool m_Disposed;

        public WorkflowManager(string instanceId)
        {
            if (string.IsNullOrEmpty(instanceId))
            {
                throw new ArgumentNullException("instanceId");
            }

            // This local is captured by the factory lambdas below and is also passed to the
            // DomainManager, so all of them use this one instance.
            OpcuaDataManager m_OpcuaDataManager = new OpcuaDataManager();
            //// Instantiate Workflows here

            WorkflowMapping.Value.Add("Testsuite.SystemTest.CreateTestcase", (daManager, doManager) => new CreateTestcase(daManager, doManager));
            // Dictionary.Add throws ArgumentException on a duplicate key, so each identifier can
            // be registered only once.
            WorkflowMapping.Value.Add("Testsuite.SystemTest.LoadTestcase", (daManager, doManager) => new LoadTestcase(daManager, doManager));
            WorkflowMapping.Value.Add("Testsuite.SystemTest.UniqueNameCheck", (daManager, doManager) => new TestcaseUniqueNameChecker(daManager));
            WorkflowMapping.Value.Add("Common.Delete", (daManager, doManager) => new DeleteTestcase(daManager, m_OpcuaDataManager));
            WorkflowMapping.Value.Add("Application.Rename", (daManager, doManager) => new RenameTestcase(daManager));
            WorkflowMapping.Value.Add("Common.Paste", (daManager, doManager) => new PasteTestcase(daManager, doManager));
            WorkflowMapping.Value.Add("Testsuite.SystemTest.UpdateTestcase", (daManager, doManager) => new UpdateTestcase(daManager));
            WorkflowMapping.Value.Add("Testsuite.SystemTest.SaveScopeSelector", (daManager, doManager) => new SaveSystemTestScope(daManager));
            WorkflowMapping.Value.Add("Testsuite.SystemTest.ReadServerInterfacesXml", (daManager, doManager) => new LoadServerInterfaces(m_OpcuaDataManager));
            WorkflowMapping.Value.Add("Testsuite.SystemTest.RefreshTestcase", (daManager, doManager) => new RefreshTestcase(m_OpcuaDataManager));
            WorkflowMapping.Value.Add("Testsuite.SystemTest.ExportTestcase", (daManager, doManager) => new ExportTestcase(daManager, new ImportExportHelper.ExportTestcaseToFile()));
            WorkflowMapping.Value.Add("Testsuite.SystemTest.ImportTestcase", (daManager, doManager) => new ImportTestcase(daManager, doManager));

            // The managers are created after registration, which works because factories run only
            // when GetWorkflow is called and passes them in.
            m_DalManager = new DataAccessManager(instanceId);
            m_DomainManager = new DomainManager(m_DalManager, m_OpcuaDataManager);
        }

        [CLSCompliant(false)]
        public IWorkflow GetWorkflow(string actionInformation)
        {
            if (actionInformation == null)
            {
                throw new ArgumentNullException("actionInformation");
            }

            // After Dispose the mapping is empty, so every identifier fails this check and throws.
            if (!WorkflowMapping.Value.ContainsKey(actionInformation))
            {
                throw new ArgumentException("No valid workflow available with: \"" + actionInformation + "\"");
            }

            // Invokes the registered factory, creating a new workflow instance on every call.
            return WorkflowMapping.Value[actionInformation](m_DalManager, m_DomainManager);
        }

        /// <summary>
        /// Interactive workflows are not provided; this always returns null.
        /// </summary>
        IInteractiveWorkflow IWorkflowManager.GetInteractiveWorkflow(string actionInformation)
        {
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            if (m_Disposed)
            {
                return;
            }

            // Clearing the mapping makes later GetWorkflow calls throw ArgumentException for every
            // identifier.
            WorkflowMapping.Value.Clear();

            if (m_DalManager != null)
            {
                m_DalManager.Dispose();
                m_DalManager = null;
            }
            // The data access manager is disposed first; the domain manager's Dispose then
            // detaches its handlers from that manager's events.
            if (m_DomainManager != null)
            {
                m_DomainManager.Dispose();
                m_DomainManager = null;
            }

            m_Disposed = true;
        }
    }
}

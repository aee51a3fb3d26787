/*
 * Hands out workflow objects for action names. The constructor builds one data access manager for
 * the instance id, a domain manager on top of it, and a table from action names to factories.
 * GetWorkflow looks a name up and creates a fresh workflow on each call, and every workflow shares
 * the same two managers. Disposing clears the table and disposes both managers, after which every
 * lookup fails.
 */
using System;
using System.Collections.Generic;

using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Workflows
{
    internal class WorkflowManager : IWorkflowManager, IDisposable
    {
        private IDataAccessManager m_DalManager;
        private IDomainObjectManager m_DomainManager;
        /// <summary>
        /// Keys use the default case-sensitive comparer, so callers must pass the action names
        /// exactly as written below.
        /// </summary>
        private Dictionary<string, Func<IDataAccessManager, IDomainObjectManager, IWorkflow>> WorkflowMapping;
        private bool m_Disposed;

        internal WorkflowManager(string instanceId, ITargetBlDataProvider blDataProvider)
        {
            if (string.IsNullOrEmpty(instanceId))
            {
                throw new ArgumentNullException("instanceId");
            }

            if (blDataProvider == null)
            {
                throw new ArgumentNullException("Target-BL configuration not available");
            }

            // The export and import factories capture blDataProvider, which is why a missing
            // provider is rejected up front.
            WorkflowMapping = new Dictionary<string, Func<IDataAccessManager, IDomainObjectManager, IWorkflow>>
            {
                {"Testsuite.ApplicationTest.CreateTestcase", (daManager, doManager) => new CreateTestcase(daManager, doManager)},
                {"Testsuite.ApplicationTest.LoadTestcase", (daManager, doManager) => new LoadTestcase(daManager, doManager)},
                {"Testsuite.TestcaseName.UniqueCheck", (daManager, doManager) => new TestcaseUniqueNameChecker(daManager)},
                {"Common.Delete", (daManager, doManager) => new DeleteTestcase(daManager)},
                {"Application.Rename", (daManager, doManager) => new RenameTestcase(daManager)},
                {"Common.Paste", (daManager, doManager) => new PasteTestcase(daManager, doManager)},
                {"Testsuite.AppliationTest.SaveScopeSelector", (daManager, doManager) => new SaveScope(daManager)},
                {"Testsuite.ApplicationTest.UpdateTestcase", (daManager, doManager) => new UpdateTestcase(daManager)},
                {"TestSuite.ApplicationTest.UpdateTestcaseFromCopiedObject", (daManager, doManager) => new UpdateTestcaseFromCopiedObject(daManager)},
                {"Testsuite.ApplicationTest.ExportTestcase", (daManager, doManager) => new ExportTestcase(daManager, blDataProvider)},
                {"Testsuite.ApplicationTest.ImportTestCase", (daManager, doManager) => new ImportTestcase(daManager, doManager, blDataProvider)},
                {"Testsuite.ApplicationTest.RefreshScope", (daManager, doManager) => new RefreshScope(daManager)}
            };

            // The data access manager is created first because the domain manager is built on it.
            m_DalManager = new DataAccessManager(instanceId);
            m_DomainManager = new DomainManager(m_DalManager);
        }

        public IWorkflow GetWorkflow(string actionInformation)
        {
            if (actionInformation == null)
            {
                throw new ArgumentNullException("actionInformation");
            }

            if (!WorkflowMapping.ContainsKey(actionInformation))
            {
                throw new ArgumentException("No valid workflow available with: \"" + actionInformation + "\"");
            }

            // Every call invokes the factory, so two calls with the same name return two distinct
            // workflow objects that share m_DalManager and m_DomainManager.
            return WorkflowMapping[actionInformation].Invoke(m_DalManager, m_DomainManager);
        }

        public IInteractiveWorkflow GetInteractiveWorkflow(string actionInformation)
        {
            // Returns null for every action name.
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls harmless.
            if (m_Disposed)
            {
                return;
            }

            // After clearing, GetWorkflow throws ArgumentException for any name because
            // ContainsKey finds nothing. The casts below require both managers to implement
            // IDisposable, and ?. only skips a null reference.
            WorkflowMapping.Clear();

            ((IDisposable)m_DalManager)?.Dispose();
            m_DalManager = null;

            ((IDisposable)m_DomainManager)?.Dispose();
            m_DomainManager = null;

            m_Disposed = true;
        }
    }
}

/*
 * Renames a test case by passing the request entries to the data access manager's Rename
 * operation. The workflow carries no result, and its status is OK only when that operation returns
 * true.
 */
using System;
using System.Collections.Generic;

using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Workflows
{
    internal class RenameTestcase : IWorkflow
    {
        private IDataAccessManager m_DalManager;

        /// <summary>
        /// Only the data access manager is needed, since no domain objects are built.
        /// </summary>
        internal RenameTestcase(IDataAccessManager dalManager)
        {
            if (dalManager == null)
            {
                throw new ArgumentNullException("dalManager");
            }

            m_DalManager = dalManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            object renamed = m_DalManager.Execute(platformWrapper, TestcaseOperation.Rename, informationList);
            // Unboxing requires the data layer to return a boxed bool for Rename. Null or any
            // other type throws rather than yielding Error.
            var workflowResult = new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = null,
                Status = (bool)renamed ? Status.OK : Status.Error
            };

            return workflowResult;
        }
    }
}

/*
 * Deletes test cases by passing the input information straight to the data-access manager under
 * the delete operation and reporting only success or failure.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Status = Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal.Status;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Workflows
{
    /// <summary>
    /// Delete Testcase Workflow
    /// </summary>
    internal class DeleteTestcase : IWorkflow
    {
        private IDataAccessManager m_DalManager;

        internal DeleteTestcase(IDataAccessManager dalManager)
        {
            if (dalManager == null)
            {
                throw new ArgumentNullException("dalManager");
            }

            m_DalManager = dalManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            // The data-access call's reply is expected to be a boxed bool telling whether the
            // deletion worked.
            var result = m_DalManager.Execute(platformWrapper, TestcaseOperation.DeleteTestcase, informationList);

            // Result stays null since deletion returns no objects; the unboxing cast below throws
            // if the reply is null or not a bool.
            return new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = null,
                Status = (bool)result ? Status.Success : Status.Error
            };
        }
    }
}

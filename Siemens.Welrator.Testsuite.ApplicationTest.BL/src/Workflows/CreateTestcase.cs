/*
 * Creates test cases by sending the input information to the data-access manager under the create
 * operation, turning each returned data-access entity into a domain object through the
 * domain-object manager, and wrapping the outcome in a workflow result. Both managers are supplied
 * once at construction and reused on every Execute call.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Workflows
{
    /// <summary>
    /// Create Testcase Workflow
    /// </summary>
    internal class CreateTestcase : IWorkflow
    {
        private IDataAccessManager m_DalManager;
        private IDomainObjectManager m_DomainManager;

        internal CreateTestcase(IDataAccessManager dalManager, IDomainObjectManager doManager)
        {
            if (dalManager == null)
            {
                throw new ArgumentNullException("dalManager");
            }

            if (doManager == null)
            {
                throw new ArgumentNullException("doManager");
            }

            m_DalManager = dalManager;
            m_DomainManager = doManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            List<ITestcaseDO> resultList = new List<ITestcaseDO>();
            // The manager returns an object, and this direct cast requires it to be a List of
            // ITestcaseDA; any other type throws InvalidCastException.
            var daList = (List<ITestcaseDA>)m_DalManager.Execute(platformWrapper, TestcaseOperation.CreateTestcase, informationList);

            foreach (ITestcaseDA entity in daList)
            {
                resultList.Add((ITestcaseDO)m_DomainManager.Create(entity));
            }

            // Entries for which the domain manager produced null are dropped, so Result holds only
            // converted test cases.
            resultList.RemoveAll(x => x == null);

            // Success needs one domain object per input entry: for 3 inputs that yield 2 non-null
            // objects the status is Error, though Result still carries the 2.
            return new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = resultList,
                Status = resultList.Count == informationList.Count ? Status.Success : Status.Error
            };
        }
    }
}

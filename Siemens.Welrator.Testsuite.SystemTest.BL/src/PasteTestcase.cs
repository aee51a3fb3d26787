/*
 * Pastes system testcases through the data access layer and wraps each pasted data object in a
 * domain object through the domain object manager, reporting success only when every requested
 * entry produced one.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.BL
{
    internal class PasteTestcase: IWorkflow
    {
        private IDataAccessManager m_DalManager;

        private IDomainObjectManager m_DomainManager;

        public PasteTestcase(IDataAccessManager dalManager, IDomainObjectManager doManager)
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
            List<ISystemTestcaseDO> successfulPastedTestcases = new List<ISystemTestcaseDO>();
            // The DAL result is cast to a List, so a result of another type throws
            // InvalidCastException, and a null result makes the List constructor throw
            // ArgumentNullException.
            List<ISystemTestcaseDA> pastedTestcases = new List<ISystemTestcaseDA>(((List<ISystemTestcaseDA>)m_DalManager.Execute(platformWrapper, TestcaseOperation.PasteTestcase, informationList)));
            foreach (var domainObject in pastedTestcases)
            {
                successfulPastedTestcases.Add((ISystemTestcaseDO)m_DomainManager.Create(domainObject));
            }
            // Create can return null, so nulls are removed before counting.
            successfulPastedTestcases.RemoveAll(x => x == null);
            
            // Status compares pasted domain objects with requested entries: pasting 3 entries
            // where the DAL returns 2 testcases gives a Result of 2 objects and Status.Failure.
            WorkflowResult workflowResult = new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = successfulPastedTestcases,
                Status = successfulPastedTestcases.Count == informationList.Count ? Status.Success : Status.Failure
            };
            return workflowResult;
        }
    }
}

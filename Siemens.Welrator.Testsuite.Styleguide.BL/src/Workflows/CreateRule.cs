/*
 * Creates a rule through the data access layer and returns it as a domain object. Execute passes
 * the whole information list to the DAL's CreateRule operation and maps the returned data-access
 * rule through the domain object manager. Success is reported only when the number of non-null
 * domain rules equals the number of information items passed in.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Status = Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal.Status;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows
{
    internal class CreateRule : IWorkflow
    {
        private readonly IDataAccessManager m_DalManager;
        private readonly IDomainObjectManager m_DomainManager;

        internal CreateRule(IDataAccessManager dalManager, IDomainObjectManager doManager)
        {
            m_DalManager = dalManager;
            m_DomainManager = doManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            if (informationList is null)
                throw new ArgumentNullException("informationList");

            var result = new List<IRuleDO>();
            var persistentResult = new List<IRuleDA>();
            // The DAL result is cast to a single IRuleDA and put into a one-item list, so at most
            // one rule comes back however many items are passed. For example, two items in and one
            // rule out gives 1 != 2, so the status is Failure.
            persistentResult.Add((IRuleDA)m_DalManager.Execute(platformWrapper, StyleguideOperation.CreateRule, informationList));
            foreach (var item in persistentResult)
                result.Add((IRuleDO)m_DomainManager.Create(item));
            // Rules the domain manager mapped to null are dropped, so each one lowers the count
            // used for Status below.
            result.RemoveAll(x => x is null);
            return new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = result,
                Status = result.Count == informationList.Count ? Status.Success : Status.Failure
            };
        }
    }
}

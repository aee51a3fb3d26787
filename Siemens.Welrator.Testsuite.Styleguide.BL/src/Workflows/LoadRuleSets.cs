/*
 * Loads rulesets through the DAL's LoadRuleset operation and returns them as domain objects. Each
 * data-access ruleset is mapped by the domain object manager in the DAL's order. Unlike the create
 * workflows, null mappings are kept in the result and no count comparison against the input is
 * made.
 */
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
    internal class LoadRuleSets : IWorkflow
    {
        private IDataAccessManager m_DalManager;
        private IDomainObjectManager m_DomainManager;

        internal LoadRuleSets(IDataAccessManager dalManager, IDomainObjectManager doManager)
        {
            m_DalManager = dalManager;
            m_DomainManager = doManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            var result = new List<IRulesetDO>();
            // The information list goes to the DAL unchecked. The DAL must return a non-null
            // List<IRulesetDA>, or the cast or the loop throws.
            var data = (List<IRulesetDA>)m_DalManager.Execute(platformWrapper, StyleguideOperation.LoadRuleset, informationList);
            foreach (var item in data)
                result.Add((IRulesetDO)m_DomainManager.Create(item));

            return new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = result,
                Status = result != null ? Status.Success : Status.Failure
            };
        }
    }
}

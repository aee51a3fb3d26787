/*
 * Pastes rulesets through the DAL's PasteRuleset operation and returns the pasted copies as domain
 * objects. Null mappings from the domain object manager are removed, and success means one
 * surviving ruleset per input item.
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
    internal class PasteRuleset : IWorkflow
    {
        private readonly IDataAccessManager m_DalManager;
        private readonly IDomainObjectManager m_DomainManager;

        internal PasteRuleset(IDataAccessManager dalManager, IDomainObjectManager doManager)
        {
            m_DalManager = dalManager;
            m_DomainManager = doManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            if (informationList is null)
                throw new ArgumentNullException("informationList");

            var result = new List<IRulesetDO>();
            // The DAL must return a non-null List<IRulesetDA>; any other type makes the hard cast
            // throw. Each entry is mapped in the returned order.
            var persistentResult = (List<IRulesetDA>)m_DalManager.Execute(platformWrapper, StyleguideOperation.PasteRuleset, informationList);
            foreach (var item in persistentResult)
                result.Add((IRulesetDO)m_DomainManager.Create(item));
            result.RemoveAll(x => x is null);
            // For example, pasting two rulesets where one maps to null leaves a count of 1 against
            // 2 inputs, so the status is Failure while the one good ruleset is still returned.
            return new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = result,
                Status = result.Count == informationList.Count ? Status.Success : Status.Failure
            };
        }
    }
}

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows
{
    using Interface;
    using Services;
    using Siemens.Welrator.Testsuite.Base.BL.Workflow;
    using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.Entity.Internal;
    using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// <para>
    /// This implements the styleguide rule validation functionality.
    /// </para>
    /// <para>
    /// The workflow passes the rule configuration to the validation engine and
    /// returns the validation result.
    /// </para>
    /// </summary>
    [WorkflowInfo("b8d45cbc-4362-4311-a81a-2fdf00b8287c", typeof(IRulesetBL))]
    internal class WFRulesetValidation : IWorkflow
    {
        /// <summary>
        /// Rule engine to process.
        /// </summary>
        private IValidationEngine m_RuleEngine;

        /// <summary>
        /// Initializes a new instance of the <see cref="WFRulesetValidation"/> class.
        /// </summary>
        /// <param name="ruleEngine">rule validation engine</param>
        public WFRulesetValidation(IValidationEngine ruleEngine)
        {
            m_RuleEngine = ruleEngine;
        }

        /// <summary>
        /// Executed the workflow based on the information passed,
        /// and returns result of the execution.
        /// </summary>
        /// <param name="platformWrapper">This is an entity information for client interaction.</param>
        /// <param name="informationList">List of information required for executing the workflow</param>
        /// <param name="isInteractive">True, if the workflow should take the input from GUI,
        /// If false the workflow should not show any GUI.</param>
        /// <returns>The workflow result</returns>
        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            // An empty list is reported with the same exception type as a null one.
            if (informationList == null || informationList.Count == 0)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            // Only the first entry is read. Its Data must be a Dictionary<string, object> with a
            // "RuleConfiguration" key holding another Dictionary<string, object>. Otherwise the
            // cast or the key lookup throws.
            var ruleConfiguration = (Dictionary<string, object>)informationList[0].Data["RuleConfiguration"];
            var result = m_RuleEngine.ValidateRule(ruleConfiguration, false);
            // A null engine result is returned as Draft rather than Finished, so callers can tell
            // that no validation outcome was produced.
            return new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = result,
                Status = result == null ? Base.BL.Workflow.Internal.Status.None : Base.BL.Workflow.Internal.Status.Success
            };
        }
    }
}

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic
{
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.Entity.Internal;
    using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Styleguide.Common;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
    using Automation.Basics.Browsing;
    using Automation.Basics.Extensions;

    /// <summary>
    /// Adds one additional property to a rule through the "Ruleset.AdditionalProperty" workflow,
    /// then adds the result to the rule's own collection.
    /// </summary>
    internal class AdditionalPropertyCreateHandler
    {
        #region Methods

        /// <summary>
        /// Creates the Addtional property Data in the ruleset and displays it in the set of editors.
        /// </summary>
        /// <param name="ruleBrowsable">The rule browsable.</param>
        /// <param name="session">The session information.</param>
        /// <returns>Returns the additional property.</returns>
        internal IAdditionalPropertyDO CreateAdditionalPropertyBrowsable(IBrowsable ruleBrowsable, SessionInformation session)
        {
            IRuleDO currentRule = ruleBrowsable.GetService<IRuleDO>();
            // The rule browsable is expected to sit under its ruleset browsable. The platform
            // wrapper is built from the ruleset's parent.
            IBrowsable parentBrowsable = ruleBrowsable.GetService<ParentBrowsable>().Parent;
            IRulesetDO currentRuleset = parentBrowsable.GetService<IRulesetDO>();
            IPlatformWrapper platformWrapper = new PlatformWrapper(parentBrowsable.GetService<ParentBrowsable>().Parent);
            IWorkflow workFlow = session.WorkflowManager.GetWorkflow("Ruleset.AdditionalProperty");
            // Data stays empty because the workflow supplies the new property. Id is the rule and
            // ParentId is the ruleset.
            TestsuiteInformation testSuiteInformationDO = new TestsuiteInformation
            {
                Id = currentRule.Id,
                ParentId = currentRuleset.Id,
                UndoDescription = new UndoDescription()
                {
                    ResourceId = "Undo_CreateAdditionalProperty",
                    ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name,
                    TypeName = typeof(Resources).FullName,
                    SupportedValues = new object[] { currentRule.Name }
                },
                Data = new Dictionary<string, object>(),
                CommandId = "Testsuite.Update",
            };
            List<TestsuiteInformation> testSuiteInformationList = new List<TestsuiteInformation>() { testSuiteInformationDO };
            // If the result is not a List<IAdditionalPropertyDO> with at least one item, nothing is added
            // and null is returned. The rule is updated only after the workflow returns, and the first item is handed back.
            List<IAdditionalPropertyDO> additionalPropertyDO = workFlow.Execute(platformWrapper, testSuiteInformationList, false).Result as List<IAdditionalPropertyDO>;
            if (additionalPropertyDO == null || additionalPropertyDO.Count == 0)
            {
                return null;
            }
            currentRule.AdditionalProperties.AddRange(additionalPropertyDO);
            return additionalPropertyDO[0];
        }
        #endregion
    }
}

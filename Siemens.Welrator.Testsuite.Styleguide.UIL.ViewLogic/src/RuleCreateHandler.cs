/*
 * Creates one rule inside a ruleset by running the "Ruleset.CreateRule" workflow against the
 * ruleset's parent browsable. The workflow gets a single entry that carries the ruleset id, the
 * new rule's name and type, and an undo description. The rules the workflow returns are added to
 * the ruleset's in-memory Rules collection, and the first of them is returned.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using System;
using System.Collections.Generic;
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic
{
    /// <summary>
    /// RuleCreateHandler class
    /// </summary>
    internal class RuleCreateHandler
    {
        /// <summary>
        /// Method to create rule browsable by calling CreateRule workflow
        /// </summary>
        /// <param name="ruleName">Name of the Rule to be created</param>
        /// <param name="ruleType">Type of the Rule to be created</param>
        /// <param name="rulesetBrowsable">RulesetBrowsable object under which rule shgould be created</param>
        /// <param name="session">Session object containing the application info</param>
        /// <exception cref="System.ArgumentNullException">If one of the passed arguments are null or incorrect</exception>
        /// <returns>Newly created rule entity</returns>
        internal IRuleDO CreateRuleBrowsable(
                            string ruleName,
                            string ruleType,
                            IBrowsable rulesetBrowsable,
                            SessionInformation session)
        {
            // Only ruleType must be non-empty. ruleName is passed on as given, even when it is
            // null or empty.
            if (String.IsNullOrEmpty(ruleType))
            {
                throw new ArgumentNullException("ruleType");
            }
            if (rulesetBrowsable == null)
            {
                throw new ArgumentNullException("rulesetBrowsable");
            }
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            IRulesetDO rulesetDO = rulesetBrowsable.GetService<IRulesetDO>();
            // The workflow runs against the parent of the ruleset browsable, not against the
            // ruleset itself.
            IPlatformWrapper platformWrapper = new PlatformWrapper(rulesetBrowsable.GetService<ParentBrowsable>().Parent);

            var workflow = session.WorkflowManager.GetWorkflow("Ruleset.CreateRule");
            // The entry's Id is the ruleset's id, so the request addresses the containing ruleset
            // with an update command rather than a create. The undo text uses the
            // "Undo_CreateRule" resource from the assembly that holds Resources, with a single
            // empty supported value.
            TestsuiteInformation testsuiteInformation = new TestsuiteInformation()
            {
                Id = rulesetDO.Id,
                UndoDescription = new UndoDescription
                {
                    ResourceId = "Undo_CreateRule",
                    ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name,
                    TypeName = typeof(Resources).FullName,
                    SupportedValues = new[] { string.Empty }
                },
                Data = new Dictionary<string, object>()
                {
                    { "Name", ruleName }
                },
                CommandId = "Testsuite.Update"
            };
            // After this line, Data holds exactly two keys: "Name" and "Type".
            testsuiteInformation.Data.Add("Type", ruleType);
            var testSuiteInformationList = new List<TestsuiteInformation>() { testsuiteInformation };
            var workflowResult = workflow.Execute(platformWrapper, testSuiteInformationList, false);
            // The result is cast directly, so a result of another type throws
            // InvalidCastException. An empty list makes the index on the return line throw.
            var newRuleDOList = (List<IRuleDO>)workflowResult.Result;
            // Adding the returned rules keeps the in-memory ruleset in step with what the workflow
            // created.
            rulesetDO.Rules.AddRange(newRuleDOList);
            return newRuleDOList[0];
        }
    }
}

/*
 * Loads the rulesets under a folder by running the "Testsuite.Styleguide.LoadRuleset" workflow
 * from the session's workflow manager. The workflow runs against the wrapped folder with a single
 * empty job definition, and the workflow result is returned as a list of ruleset data objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic
{
    /// <summary>
    /// This class handles all the request related to loading of Rulesets
    /// </summary>
    internal class RulesetLoadHandler
    {
        /// <summary>
        /// Loads the ruleset by calling workflow.
        /// </summary>
        /// <param name="rootFolder">The root folder.</param>
        /// <param name="session">The session.</param>
        /// <returns>List of rulesets</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "session", Justification = "False positive")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "rootFolder", Justification = "False positive")]
        internal IList<IRulesetDO> LoadRulesets(IBrowsable rootFolder, SessionInformation session)
        {
            // Both arguments are checked before the workflow is looked up.
            if (rootFolder == null)
            {
                throw new ArgumentNullException("rootFolder");
            }
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            IWorkflow loadRulesets = session.WorkflowManager.GetWorkflow("Testsuite.Styleguide.LoadRuleset");
            IPlatformWrapper wrapper = new PlatformWrapper(rootFolder);
            // The workflow receives exactly one default TestsuiteInformation; the folder wrapper
            // is the only input it is given.
            IWorkflowResult result = loadRulesets.Execute(wrapper, new List<TestsuiteInformation>() { new TestsuiteInformation() });

            // The result must be a List<IRulesetDO> at runtime, otherwise the cast throws. A null
            // result comes back as null.
            return (List<IRulesetDO>)result.Result;
        }
    }
}

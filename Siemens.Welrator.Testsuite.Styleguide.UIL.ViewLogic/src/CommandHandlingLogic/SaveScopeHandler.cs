/*
 * Saves a ruleset's scope selection by converting each selected scope, wrapping the results in an
 * SplWrapper and sending its SplObjects as the "Scope" data of a single update request to the
 * save-scope workflow. The handler keeps no state, and the result is true only when the workflow
 * status is Success.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.Entity.Internal;
    using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Styleguide.Common;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.Utilities;
    using Automation.Basics.Browsing;
    using Automation.Basics.Extensions;

    internal class SaveScopeHandler
    {
        #region Methods

        /// <summary>
        /// It updates the scope data of ruleset.
        /// </summary>
        /// <param name="selectedScopeCollection">selected scope collection to be updated.</param>
        /// <param name="selectedRuleset">selected ruleset data.</param>
        /// <param name="session">session information.</param>
        /// <returns>true if successfully, false otherwise.</returns>
        internal bool UpdateScopeData(IBrowsableCollection selectedScopeCollection, IBrowsable selectedRuleset, SessionInformation session)
        {
            if (selectedScopeCollection == null)
            {
                throw new ArgumentNullException("selectedScopeCollection");
            }

            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            List<object> scopeColl = new List<object>();
            foreach (object selectedScope in selectedScopeCollection)
            {
                // A new TargetConverter is used for each scope. When it returns false, the scope
                // object itself is appended. When it returns true, only what the converter put
                // into scopeColl for that scope is kept.
                if (!new TargetConverter().ConvertDomainContextToControllerTargetData(
                        selectedScope, scopeColl))
                {
                    scopeColl.Add(selectedScope);
                }
            }

            IWorkflow saveworkflow = session.WorkflowManager.GetWorkflow("Testsuite.Ruleset.SaveScope");
            // The workflow runs against the ruleset browsable's parent, not against the ruleset
            // itself.
            IPlatformWrapper platformWrapper = new PlatformWrapper(selectedRuleset.GetService<ParentBrowsable>().Parent);
            ISplWrapper splWrapper = new SplWrapper(scopeColl);
            IRulesetDO currentRuleset = selectedRuleset.GetService<IRulesetDO>();
            // The request sets only the ruleset's Id and no ParentId. The undo text gets a single
            // empty-string argument, and the scope list goes in under the "Scope" key.
            TestsuiteInformation testSuiteInformationDO = new TestsuiteInformation
            {
                Id = currentRuleset.Id,
                Data = new Dictionary<string, object>
                        {
                            { "Scope", splWrapper.SplObjects }
                        },
                UndoDescription = new UndoDescription()
                {
                    ResourceId = "UndoRedo_ScopeModified",
                    ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name,
                    TypeName = typeof(Resources).FullName,
                    SupportedValues = new object[] { string.Empty }
                },
                CommandId = "Testsuite.Update"
            };

            // Returns true only when the workflow reports Status.Success.
            return saveworkflow.Execute(platformWrapper, new List<TestsuiteInformation>() { testSuiteInformationDO }, false).Status == Status.Success;
        }
        #endregion
    }
}

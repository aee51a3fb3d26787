/*
 * Saves a new scope for a ruleset by running the "Testsuite.Ruleset.SaveScope" workflow. The
 * selected browsables are wrapped as scope objects and put under the "Scope" key of one update
 * request. That request is keyed by the ruleset's domain id and carries an undo description. The
 * call reports success only when the workflow returns Status.Success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;

namespace Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler.ScopeHandling
{
    /// <summary>
    /// Command Handler to update scope and fire command for rule set editor.
    /// </summary>
    internal class UpdateScope
    {
        /// <summary>
        /// Update scope.
        /// </summary>
        /// <param name="selectedValues">Browsables to be added to ruleset object</param>
        /// <param name="workflowManager">Workflow manager of test suite</param>
        /// <param name="ruleset">Ruleset object</param>
        /// <returns>True if successful</returns>
        internal bool Update(IEnumerable<IBrowsable> selectedValues, IWorkflowManager workflowManager, IBrowsable ruleset)
        {
            if (null == selectedValues)
            {
                throw new ArgumentNullException("selectedValues");
            }

            if (null == workflowManager)
            {
                throw new ArgumentNullException("workflowManager");
            }

            if (null == ruleset)
            {
                throw new ArgumentNullException("ruleset");
            }

            // The list is materialised once, so the selection is enumerated only at this point,
            // before any workflow work starts.
            var selectedBrowsables = selectedValues.Cast<object>().ToList();
            var workFlow = workflowManager.GetWorkflow("Testsuite.Ruleset.SaveScope");
            // The workflow runs against the ruleset's parent, taken from its ParentBrowsable
            // service, and not against the ruleset itself.
            IPlatformWrapper platformWrapper = new PlatformWrapper(ruleset.GetService<ParentBrowsable>().Parent);
            var splWrapper = new SplWrapper(selectedBrowsables);
            var testsuiteInformation = new TestsuiteInformation
            {
                Id = ruleset.GetService<IDomainObject>().Id,
                Data = new Dictionary<string, object> { { "Scope", splWrapper.SplObjects } },
                UndoDescription = new UndoDescription
                {
                    ResourceId = "UndoRedo_ScopeModified",
                    ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name,
                    TypeName = typeof(Resources).FullName,
                    SupportedValues = new object[] { string.Empty },
                },

                CommandId = "Testsuite.Update"
            };

            // The request list always has exactly one entry. Any status other than Success,
            // including partial results, gives false rather than an exception.
            return workFlow.Execute(platformWrapper, new List<TestsuiteInformation> { testsuiteInformation }, false).Status == Status.Success;
        }
    }
}

/*
 * Maps action strings to factories that build workflow objects for one instance, and hands out a
 * newly built workflow on each request. The constructor creates one data-access manager for the
 * instance id and a domain manager on top of it. Every workflow built later receives these same
 * two managers, so they share state for the life of this manager. Interactive workflows come from
 * a separate table and also get the instance's target provider. Dispose empties both tables and
 * disposes and drops the two managers, after which every lookup returns null.
 */
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.RuleEngine;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows
{
    /// <summary>
    ///Workflow manager to retrive all workflow classes
    /// </summary>
    internal class WFManager : IWorkflowManager
    {
        /// <summary>
        /// Target provider of this manager's instance, which every RunRuleset workflow created by
        /// this manager receives.
        /// </summary>
        private ITargetBlDataProvider m_BlDataProvider = null;
        /// <summary>
        /// Created once per manager from the instance id and passed to every workflow; disposed and
        /// set to null in Dispose.
        /// </summary>
        private IDataAccessManager m_DalManager;
        /// <summary>
        /// Built over m_DalManager, so it relies on that manager staying alive.
        /// </summary>
        private IDomainObjectManager m_DomainManager;
        /// <summary>
        /// Action string to factory; each factory is given both shared managers, though some ignore
        /// the domain manager and the validation entry uses neither.
        /// </summary>
        private Dictionary<string, Func<IDataAccessManager, IDomainObjectManager, IWorkflow>> m_WorkflowMapping;
        /// <summary>
        /// Set at the end of Dispose so that later Dispose calls return at once.
        /// </summary>
        private bool m_Disposed;

        /// <summary>
        /// Kept apart from m_WorkflowMapping because these factories produce IInteractiveWorkflow
        /// rather than IWorkflow.
        /// </summary>
        private Dictionary<string, Func<IDataAccessManager, IDomainObjectManager, IInteractiveWorkflow>> m_InteractiveWorkflowMapping;

        /// <summary>
        /// Constructor of Styleguide <see cref="WFManager"/>
        /// </summary>
        /// <param name="instanceId">Identification of activeinstance</param>
        /// <param name="blDataProvider">BL Target data provider for instance</param>
        internal WFManager(string instanceId, ITargetBlDataProvider blDataProvider)
        {
            // The id is checked before any manager is created from it.
            if (string.IsNullOrEmpty(instanceId))
            {
                throw new ArgumentNullException(nameof(instanceId));
            }
            if(blDataProvider == null)
            {
                throw new ArgumentNullException("Target configuration not available");
            }
            // Lookups use the default string comparer, so keys match exactly, case included; for
            // example "export" finds nothing while "Export" does.
            m_WorkflowMapping = new Dictionary<string, Func<IDataAccessManager, IDomainObjectManager, IWorkflow>>
            {
                { "Application.Styleguide.CreateRuleset", (daManager, doManager) => new CreateRuleset(daManager, doManager) },
                { "Testsuite.Styleguide.LoadRuleset", (daManager, doManager) => new LoadRuleSets(daManager, doManager) },
                { "Common.Paste", (daManager, doManager) => new PasteRuleset(daManager, doManager) },
                { "Common.Delete", (daManager, doManager) => new DeleteRuleset(daManager) },
                { "Application.Rename", (daManager, doManager) => new RenameRuleset(daManager) },
                { "Ruleset.CreateRule", (daManager, doManager) => new CreateRule(daManager, doManager) },
                { "Export", (daManager, doManager) => new WFRuleExport(daManager) },
                { "Import" , (daManager, doManager) => new WFRuleImport(daManager, doManager, new RuleEngine()) },
                { "ImportRuleset" , (daManager, doManager) => new WFRulesetImport(daManager, doManager, new RuleEngine()) },
                { "Ruleset.UpdateRule", (daManager, doManager) => new UpdateRule(daManager) },
                { "Ruleset.PasteRule", (daManager, doManager) => new PasteRule(daManager, doManager) },
                { "Application.Styleguide.UIDeleteRule", (daManager, doManager) => new DeleteRule(daManager) },
                { "Testsuite.RulesetName.UniqueCheck", (daManager, doManager) => new RulesetUniqueName(daManager) },
                { "Testsuite.Styleguide.ValidateConfiguration", (daManager, doManager) => new WFRulesetValidation(new RuleEngine())},
                { "Testsuite.Ruleset.SaveScope", (daManager, doManager) => new SaveScope(daManager) },
                { "Testsuite.Ruleset.RefreshScope", (daManager, doManager) => new RefreshScope(daManager) },
                { "TestSuite.Ruleset.UpdateRulesetFromCopiedObject" , (daManager, doManager) => new UpdateRulesetFromCopiedObject(daManager) },
                { "TestSuite.Ruleset.UpdateRulesetProperty", (daManager, doManager) => new UpdateRulesetProperties(daManager) },
                { "Ruleset.AdditionalProperty" , (daManager, doManager) => new CreateAdditionalProperty(daManager, doManager) },
                { "Ruleset.UpdateAdditionalProperty", (daManager, doManager) => new UpdateAdditionalProperty(daManager) },
                { "Ruleset.PasteAdditionalProperty", (daManager, doManager) => new PasteAdditionalProperty(daManager, doManager) },
                { "Application.Styleguide.UIDeleteAdditionalProperty", (daManager, doManager) => new DeleteAdditionalProperty(daManager) }
            };
            // The domain manager takes the data-access manager as input, so the data-access
            // manager must be created first.
            m_DalManager = new DAManager(instanceId);
            m_DomainManager = new DomainManager(m_DalManager);
            // The provider belongs to this instance only.
            m_BlDataProvider = blDataProvider;
            // The lambda reads m_BlDataProvider when it is invoked, not when the table is built,
            // and it creates a new RuleEngine on every call.
            m_InteractiveWorkflowMapping = new Dictionary<string, Func<IDataAccessManager, IDomainObjectManager, IInteractiveWorkflow>>
            {
                { "Application.Styleguide.RunRuleset", (daManager, doManager) => new WFRuleExecution(new RuleEngine(), m_BlDataProvider) }
            };
        }

        /// <summary>
        /// To get workflow associated with action
        /// </summary>
        /// <param name="actionInformation">Action information associated with the workflow</param>
        /// <returns></returns>
        public IWorkflow GetWorkflow(string actionInformation)
        {
            // Null, empty and whitespace-only actions return null; the trim is used only for this
            // test, so " Export" with a leading space is looked up as given and also returns null.
            if (string.IsNullOrEmpty(actionInformation?.Trim()) || !m_WorkflowMapping.ContainsKey(actionInformation))
            {
                return null;
            }
            // Each call runs the factory, so two calls with the same action return two distinct
            // workflow objects that share the same managers.
            return m_WorkflowMapping[actionInformation].Invoke(m_DalManager, m_DomainManager);
        }

        /// <summary>
        /// To get Interactive workflow associated with action
        /// </summary>
        /// <param name="actionInformation">Action information associated with the interactive workflow</param>
        /// <returns></returns>
        public IInteractiveWorkflow GetInteractiveWorkflow(string actionInformation)
        {
            // Same rules as GetWorkflow, but only the RunRuleset action is known here.
            if (string.IsNullOrEmpty(actionInformation?.Trim()) || !m_InteractiveWorkflowMapping.ContainsKey(actionInformation))
            {
                return null;
            }
            // The managers are passed for the shared factory signature; this factory uses neither
            // of them.
            return m_InteractiveWorkflowMapping[actionInformation].Invoke(m_DalManager, m_DomainManager);
        }

        /// <summary>
        /// Clean up of active instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clean up of active instance
        /// </summary>
        /// <param name="disposing">Parameter to defnie whether to clean up of resource</param>
        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls harmless, since the second call returns before touching
            // the managers that were already set to null.
            if (m_Disposed)
            {
                return;
            }
            // With both tables empty, GetWorkflow and GetInteractiveWorkflow return null after
            // disposal instead of building workflows around released managers.
            m_WorkflowMapping.Clear();
            m_InteractiveWorkflowMapping.Clear();
            m_DalManager?.Dispose();
            m_DalManager = null;
            m_DomainManager?.Dispose();
            m_DomainManager = null;
            m_Disposed = true;
        }
    }
}

/*
 * Supplies the children of a styleguide folder in the project browser as a ruleset collection that
 * is built lazily and then cached. GetAdditionalChildren forwards to GetChildren. On first use,
 * GetChildren takes the session information from the folder's working context and subscribes to
 * the project's Closing event. An AggregatedElements query then loads rulesets through
 * LoadRuleset, while any other relation query returns the cached collection as it stands. Closing
 * the project triggers Dispose, which releases the session, cleans up the collection and
 * unsubscribes, and each newly added ruleset starts a navigation command in the view context.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ProjectManager;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View
{
    internal class RulesetBrowsingExtension : Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc.BaseDlc,
        IBaseBrowsingExtension, IGenericBrowserBrowsingExtension, IDisposable, IServiceProvider
    {
        /// <summary>
        /// Cached result shared by GetChildren, GetService and LoadRuleset. It is null until the
        /// first AggregatedElements query and again after Dispose.
        /// </summary>
        private RulesetCollection m_RulesetCollection;
        private ITiaProject m_ProjectManager;
        /// <summary>
        /// Created on the first GetChildren call for a styleguide folder; Dispose calls Dispose on
        /// it without a null check.
        /// </summary>
        private SessionInformation m_SessionInformation;
        private bool m_Disposed;

        /// <summary>
        /// Turns the target collection into its behavior, or None when no collection is given, and
        /// delegates to GetChildren. Only relationNames is checked here; parent is checked in
        /// GetChildren.
        /// </summary>
        public IBrowsableCollection GetAdditionalChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
        {
            if (relationNames == null)
                throw new ArgumentNullException("relationNames");
            return ((IGenericBrowserBrowsingExtension)this).GetChildren(parent, relationNames, filter, sorter, targetCollection == null ? BrowsableCollectionBehavior.None : targetCollection.Behavior);
        }

        /// <summary>
        /// Project closing is the only trigger for disposal in this class; it tears down everything
        /// that GetChildren set up.
        /// </summary>
        void ProjectManager_ProjectClosing(object sender, EventArgs e)
        {
            Dispose();
        }

        public IBrowsableCollection GetChildren(
            IBrowsable parent,
            string[] relationNames,
            IBrowsingFilter filter,
            IBrowsingSorter sorter,
            BrowsableCollectionBehavior collectionBehavior)
        {
            if (relationNames == null)
                throw new ArgumentNullException("relationNames");
            if (parent == null)
                throw new ArgumentNullException("parent");

            // Any parent other than a styleguide folder gets a new empty collection, and no state
            // is initialized.
            if (parent.GetBrowsableType().TypeName != "Siemens.Automation.DomainModel.FolderData.StyleguideFolder")
                return new BrowsableCollection(collectionBehavior);

            if (m_SessionInformation == null)
            {
                IWorkingContextProvider wcprovider = parent.GetService<IWorkingContextProvider>();

                // this is a workaround only as StyleguideManager service is not available in view context (see ETSUB-40942)
                m_SessionInformation = StyleguideManager.GetSessionInstance(wcprovider.WorkingContext);
                m_SessionInformation.WorkingContextProvider = wcprovider;
            }

            // Subscribed only once, so Dispose can detach exactly the one handler attached here.
            if (m_ProjectManager == null)
            {
                m_ProjectManager = WorkingContext.DlcResolver.Get<ITiaProject>();
                m_ProjectManager.Closing += ProjectManager_ProjectClosing;
            }


            // Only the first relation name is inspected, in line with SupportsMultiRelationQuery
            // being false. Any other relation returns the cached collection, which is null if no
            // AggregatedElements query has run yet.
            if (relationNames[0] != "AggregatedElements")
            {
                return m_RulesetCollection;
            }
            else
            {
                return LoadRuleset(parent, collectionBehavior);
            }
        }

        public bool SupportsMultiRelationQuery
        {
            get { return false; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The m_Disposed guard makes any later call do nothing. The disposing flag is not
        /// consulted, so the same cleanup runs either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_Disposed)
            {
                return;
            }

            m_SessionInformation.Dispose();

            if (m_RulesetCollection != null)
            {
                m_RulesetCollection.RulesetAdded -= RulesetCollection_RulesetAdded;
                m_RulesetCollection.PerformCleanUp();
                m_RulesetCollection = null;
            }

            StyleguideManager.RemoveInstance(WorkingContext);
            m_ProjectManager.Closing -= ProjectManager_ProjectClosing;
            m_Disposed = true;
        }

        /// <summary>
        /// Lets callers reach the cached collection, as LoadRuleset does through the DLC manager;
        /// any other service type yields null.
        /// </summary>
        public object GetService(System.Type serviceType)
        {
            if (serviceType == typeof(IBrowsableCollection))
            {
                return m_RulesetCollection;
            }
            else if (serviceType == typeof(IBaseBrowsingExtension))
            {
                return this;
            }
            return null;
        }

        /// <summary>
        /// Cloning into another working context returns this same instance, so every context shares
        /// one collection and one session.
        /// </summary>
        protected override Siemens.Automation.Basics.IDlc OnClone(Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            return this;
        }

        protected override string GetClassName()
        {
            return GetType().FullName;
        }

        /// <summary>
        /// Rebuilds only when no collection exists or the existing one is disposed; otherwise the
        /// cached one is returned without loading. If the target or styleguide configuration is
        /// missing, InvalidOperationException is thrown before any field changes.
        /// </summary>
        private IBrowsableCollection LoadRuleset(IBrowsable parentBrowsable, BrowsableCollectionBehavior collectionBehavior)
        {
            if (m_RulesetCollection == null
                || m_RulesetCollection.IsDisposed)
            {
                ITargetDataProvider targetDataProvider =
                    Siemens.Welrator.Testsuite.Common.TargetProvider.TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.SPL);

                if (targetDataProvider == null)
                {
                    throw new System.InvalidOperationException("Target configuration not available");
                }

                IConfigInput configProvider = targetDataProvider.GetStyleguideProvider();
                if (configProvider == null)
                {
                    throw new System.InvalidOperationException("Target-SG configuration not available");
                }

                m_RulesetCollection = new RulesetCollection(m_SessionInformation, collectionBehavior, configProvider);

                // Dispose detaches this handler again before cleaning up the collection.
                m_RulesetCollection.RulesetAdded += RulesetCollection_RulesetAdded;

                // The loaded rulesets are added through the collection that the DLC manager
                // resolves under "RulesetBrowsingExtension", not through the field directly. The
                // cast to List throws InvalidCastException if LoadRulesets returns any other
                // IList.
                IList<Styleguide.BL.DomainLogic.Internal.IRulesetDO> loadedRulesets = new RulesetLoadHandler().LoadRulesets(parentBrowsable, m_SessionInformation);

                ((RulesetCollection)WorkingContext.DlcManager.Load("RulesetBrowsingExtension").GetService<IBrowsableCollection>())
                    .Add((List<Styleguide.BL.DomainLogic.Internal.IRulesetDO>)loadedRulesets, parentBrowsable, false);
                
            }
            return m_RulesetCollection;
        }

        /// <summary>
        /// Does nothing when no view working context is set. Otherwise it sends a GotoNavigation
        /// command for the new ruleset, aimed at the project navigator.
        /// </summary>
        private void RulesetCollection_RulesetAdded(object sender, RulesetAddedEventArgs e)
        {
            if (m_SessionInformation.ViewWorkingContext == null) { return; }

            IBrowsable selectedItem = e.Ruleset;

            ICommandProcessor showContextForBrowsableCommand = (ICommandProcessor)m_SessionInformation.ViewWorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            ICommand iCommand = showContextForBrowsableCommand.CreateCommand("Application.GotoNavigation", new IBrowsable[] { selectedItem });
            iCommand.Arguments.Add("GenericBrowser.ID",
                            "ProjectNavigator");

            showContextForBrowsableCommand.Execute(iCommand);
        }
    }
}

/*
 * Supplies the child browsables for a system test folder in the browsing tree, and owns the
 * session, the project-closing subscription and the testcase collection behind them.
 * GetAdditionalChildren picks a collection behaviour and passes the call to GetChildren. On first
 * use, GetChildren creates the session and subscribes to project closing, then returns one of
 * three things: an empty collection for other browsable types, the loaded testcases for the
 * "AggregatedElements" relation, or the cached collection otherwise. LoadTestcase builds the
 * collection once, fills it through a load workflow, and hooks OnAdded so that new entries are
 * sorted and selected in the view. Closing the project disposes all of this.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.CommandService;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ProjectManager;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.PlatformEntity;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.NotificationHandlers;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers;
using Siemens.Automation.CommonServices;
namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View
{
    internal class SystemTestcaseBrowsingExtension : BaseDlc, IBaseBrowsingExtension, IGenericBrowserBrowsingExtension, IDisposable, IServiceProvider
    {
        public IBrowsableCollection GetAdditionalChildren(Siemens.Automation.Basics.Browsing.IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
        {
            if (parentBrowsable == null)
                throw new ArgumentNullException(nameof(parentBrowsable));

            if (relationNames == null)
                throw new ArgumentNullException(nameof(relationNames));

            // With no target collection, children are built with Independent behaviour; otherwise
            // the target's behaviour is mirrored, so the returned collection behaves like the one
            // it will feed.
            var browsableCollectionBehavior = targetCollection == null
                ? BrowsableCollectionBehavior.Independent
                : targetCollection.Behavior;

            return GetChildren(parentBrowsable, relationNames, filter, sorter,
                browsableCollectionBehavior);
        }

        #region Dispose

        /// <summary>
        /// Cached collection that LoadTestcase reuses while it is not disposed, that GetService
        /// hands out, and that Dispose cleans up and sets to null.
        /// </summary>
        private Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables.SystemTestcaseCollection m_TestcaseCollection;
        private ITiaProject m_ProjectManager;
        private ISessionInformation m_Session;
        /// <summary>
        /// Keeps Dispose from running twice; GetChildren resets it to false when it creates a new
        /// session, so an extension revived after disposal can be disposed again.
        /// </summary>
        private bool m_Disposed;


        /// <summary>
        /// Closing the project disposes this extension, which drops the session and collection
        /// until the next browse recreates them.
        /// </summary>
        private void ProjectManager_Closing(object sender, EventArgs e)
        {
            Dispose();
        }

        #endregion
        #region IBrowsableExtension Members

        public IBrowsableCollection GetChildren(IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            if (relationNames == null)
                throw new ArgumentNullException(nameof(relationNames));
            if (parentBrowsable == null)
                throw new ArgumentNullException(nameof(parentBrowsable));

            // The session and project subscription are created on the first browse; after Dispose
            // both are null again, so the next call rebuilds them for the current working context.
            if (m_Session == null)
            {
                m_Session = SessionManager.GetSessionMangerInstance.GetSessionInstance(WorkingContext);
                m_Session.WorkingContextProvider = parentBrowsable.GetService<IWorkingContextProvider>();
                m_Disposed = false;
            }
            if (m_ProjectManager == null)
            {
                m_ProjectManager = WorkingContext.DlcResolver.Get<ITiaProject>();
                // Subscribed only while m_ProjectManager is null, so the handler is attached once
                // per lifetime; Dispose detaches it.
                m_ProjectManager.Closing += ProjectManager_Closing;
            }

            // Only the system test folder type gets children; any other parent receives a new
            // empty collection with the requested behaviour.
            if (parentBrowsable.GetBrowsableType().TypeName != "Siemens.Automation.DomainModel.FolderData.SystemTestFolder")
            {
                return new BrowsableCollection(collectionBehavior);
            }
            else if (relationNames[0] == "AggregatedElements")
            {
                // Only the first relation name is read, so an empty array throws
                // IndexOutOfRangeException. Relations other than "AggregatedElements" get
                // m_TestcaseCollection, which is null until a load has run.
                return LoadTestcase(parentBrowsable, collectionBehavior);
            }
            else return m_TestcaseCollection;
        }

        /// <summary>
        /// Reported as false; GetChildren reads only relationNames[0].
        /// </summary>
        public bool SupportsMultiRelationQuery => false;

        #endregion

        #region TestcaseBrowsables

        /// <summary>
        /// Returns the cached collection while it is alive. Otherwise it creates a new collection,
        /// hooks its OnAdded and runs the load workflow, throwing ArgumentException when Load
        /// reports failure.
        /// </summary>
        IBrowsableCollection LoadTestcase(IBrowsable parentBrowsable, BrowsableCollectionBehavior collectionBehavior)
        {
            if (m_TestcaseCollection != null && !m_TestcaseCollection.IsDisposed)
            {
                return m_TestcaseCollection;
            }

            m_TestcaseCollection = new SystemTestcaseCollection(collectionBehavior);


            // The handler is built from the current session, and no reference to it is kept here.
            new UndoRedoHandler(m_Session);

            // Hooked before the load so that later additions to this collection are sorted and
            // selected; Dispose removes the handler.
            m_TestcaseCollection.OnAdded += TestcaseCollection_OnAdded;

            LoadTestcase loadTestcase = new LoadTestcase();
            if (!loadTestcase.Load(m_Session, parentBrowsable, out List<ISystemTestcaseDO> result))
                throw new ArgumentException("Workflow result is incorrect");

            // The results are added to the IBrowsableCollection service of the DLC loaded under
            // "SystemTestcaseBrowsingExtension". The cast throws InvalidCastException if that
            // service is not a SystemTestcaseCollection, and the method returns
            // m_TestcaseCollection either way.
            var loadedCollection = (SystemTestcaseCollection)WorkingContext.DlcManager.Load("SystemTestcaseBrowsingExtension").GetService<IBrowsableCollection>();
            loadedCollection.Add(result, parentBrowsable, false);
            return m_TestcaseCollection;
        }

        /// <summary>
        /// Every addition re-sorts the sending collection. Selection runs only when the session has
        /// a view working context, using the event's single-selection flag and added browsables.
        /// </summary>
        private void TestcaseCollection_OnAdded(object sender, CollectionModifiedEventArgs eventArgs)
        {
            ((SystemTestcaseCollection)sender).ApplySorting();

            if (m_Session.ViewWorkingContext == null)
                return;

            SystemTestcaseSelection systemTestcaseSelection =
                new SystemTestcaseSelection(m_Session);
            systemTestcaseSelection.SetSelection(eventArgs.IsSingleSelection,
                eventArgs.TestcaseBrowsables);
        }

        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Teardown runs in this order: unhook and clean up the collection, dispose the session,
        /// remove this working context's session from the manager, then unsubscribe from project
        /// closing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_Disposed)
            {
                return;
            }
            if (m_TestcaseCollection != null)
            {
                m_TestcaseCollection.OnAdded -= TestcaseCollection_OnAdded;
                m_TestcaseCollection.PerformCleanUp();
                m_TestcaseCollection = null;
            }
            m_Session?.Dispose();
            m_Session = null;
            // Runs even when m_Session was already null, so the manager's entry for this working
            // context is removed in every case.
            SessionManager.GetSessionMangerInstance.RemoveInstance(WorkingContext);
            if (m_ProjectManager != null)
                m_ProjectManager.Closing -= ProjectManager_Closing;
            m_ProjectManager = null;
            m_Disposed = true;
        }

        #endregion

        #region IBaseBrowsingExtension Members

        /// <summary>
        /// Returns the testcase collection (null before the first load or after disposal), or this
        /// extension itself; any other service type gives null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IBrowsableCollection))
            {
                return m_TestcaseCollection;
            }
            if (serviceType == typeof(IBaseBrowsingExtension))
            {
                return this;
            }
            return null;
        }
        #endregion


        /// <summary>
        /// Cloning for another working context returns this same instance, so the clone shares its
        /// session, collection and disposal state.
        /// </summary>
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            return this;
        }

        protected override string GetClassName() => GetType().FullName;

    }
}

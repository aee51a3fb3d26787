using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ProjectManager;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Notification;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Common.PlatformEntity;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using System;
using System.Collections.Generic;
using System.Linq;
using static Siemens.Automation.Basics.Extensions.BasicsExtensions;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View
{
    /// <summary>
    /// Resembles testcase browsing, accountable for providing the test cases.
    /// </summary>
    internal class TestcaseBrowsingExtension : BaseDlc, IBaseBrowsingExtension, IGenericBrowserBrowsingExtension, IDisposable, IServiceProvider
    {
        /// <summary>
        /// Holds a collection of testcase browsables.
        /// </summary>
        private TestcaseCollection m_TestcaseCollection;

        /// <summary>
        /// Reference to project manager.
        /// </summary>
        private ITiaProject m_ProjectManager;

        /// <summary>
        /// Reference to session.
        /// </summary>
        private ISessionInformation m_Session;

        /// <summary>
        /// To keep track of <see cref="Dispose()"/>.
        /// </summary>
        private bool m_Disposed = false;

        #region IBaseBrowsingExtension Members
        /// <summary>
        /// Returns the additional children for a given browsable.
        /// Delegates the request to method "GetChildren", to fetch testcases.
        /// </summary>
        /// <param name="parentBrowsable">Reference to the browsable for which children are needed.</param>
        /// <param name="relationNames">List of relation names to receive testsuite ids.</param>
        /// <param name="filter">Filter used for children collection.</param>
        /// <param name="sorter">Sorter used for children collection.</param>
        /// <param name="targetCollection">Target collection of the children.</param>
        /// <returns>Delegates the request to the generic browsing method.</returns>
        public IBrowsableCollection GetAdditionalChildren(IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
        {
            if (parentBrowsable == null)
            {
                throw new ArgumentNullException(nameof(parentBrowsable));
            }
            if (relationNames == null)
            {
                throw new ArgumentNullException(nameof(relationNames));
            }
            // A null target collection is passed on as BrowsableCollectionBehavior.None, so the
            // generic path always receives a valid behavior value.
            return ((IGenericBrowserBrowsingExtension)this).GetChildren(parentBrowsable, relationNames, filter, sorter, (targetCollection != null) ? targetCollection.Behavior : BrowsableCollectionBehavior.None);
        }

        /// <summary>
        /// Eventhandler to fetch clean up purpose.
        /// </summary>
        /// <param name="sender">The testcase browsing extension instance.</param>
        /// <param name="e">The argument of eventhandler.</param>
        private void ProjectManager_Closing(object sender, EventArgs e)
        {
            this.Dispose();
        }
        #endregion

        #region IGenericBrowserBrowsingExtension
        /// <summary>
        /// Gets called from the platform internal browsing framework.
        /// Delegates the request to method "LoadTestcase".
        /// </summary>
        /// <param name="parentBrowsable">Reference to the browsable for which children are needed.</param>
        /// <param name="relationNames">List of relation names to receive testsuite ids.</param>
        /// <param name="filter">Filter used for children collection.</param>
        /// <param name="sorter">Sorter used for children collection.</param>
        /// <param name="collectionBehavior">Behavior of the collection to be created.</param>
        /// <returns>Returns the additional children for a given browsable.</returns>
        public IBrowsableCollection GetChildren(IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter,
                                                IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            if (relationNames == null)
            {
                throw new ArgumentNullException(nameof(relationNames));
            }
            if (parentBrowsable == null)
            {
                throw new ArgumentNullException(nameof(parentBrowsable));
            }
            // The session is created on the first browse request. Its working context provider is
            // taken from the parent browsable, so that the session and the classes built on it can
            // resolve a working context when no view is open.
            if (m_Session == null)
            {
                m_Session = ApplicationTestManager.GetSessionInstance(this.WorkingContext);
                m_Session.WorkingContextProvider = parentBrowsable.GetService<IWorkingContextProvider>();
            }
            // The project manager is resolved only once. Subscribing to Closing ties Dispose to
            // the project lifetime, and the handler is removed again in Dispose.
            if (m_ProjectManager == null)
            {
                m_ProjectManager = this.WorkingContext.DlcResolver.Get<ITiaProject>();
                m_ProjectManager.Closing += ProjectManager_Closing;
            }
            // Only the application test folder gets children. Any other parent gets an empty
            // collection with the requested behavior, never null.
            if (parentBrowsable.GetBrowsableType().TypeName != "Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder")
            {
                return new BrowsableCollection(collectionBehavior);
            }
            // Only the first relation name is checked, because SupportsMultiRelationQuery is
            // false. For any other relation, the cached collection is returned as it stands, which
            // is null until an AggregatedElements request has loaded it.
            if (relationNames[0] == "AggregatedElements")
            {
                return LoadTestcase(parentBrowsable, collectionBehavior);
            }
            return m_TestcaseCollection;
        }

        /// <inheritdoc />
        public bool SupportsMultiRelationQuery => false;
        #endregion

        /// <summary>
        /// To fetch testcases. Used for large quantities using caching.
        /// </summary>
        /// <param name="parentBrowsable">Reference to the browsable for which children are needed.</param>
        /// <param name="collectionBehavior">Behavior of the collection to be created.</param>
        /// <returns>A collection of testcase browsable.</returns>
        private IBrowsableCollection LoadTestcase(IBrowsable parentBrowsable, BrowsableCollectionBehavior collectionBehavior)
        {
            // The cached collection is reused until it is disposed, so the load workflow runs once
            // per live collection.
            if (m_TestcaseCollection != null && !m_TestcaseCollection.IsDisposed)
            {
                return m_TestcaseCollection;
            }

            // The field must be set before the DLC lookup below. This class's GetService returns
            // m_TestcaseCollection for IBrowsableCollection.
            m_TestcaseCollection = new TestcaseCollection(collectionBehavior);
            new UndoRedoHandler(m_Session);
            // The handler is subscribed before the initial Add, so the first load is also sorted
            // and can trigger selection.
            m_TestcaseCollection.OnAdded += TestcaseCollection_OnAdded;
            WfLoadTestcase wfLoadTestcase = new WfLoadTestcase();
            // A failed workflow surfaces as an ArgumentException to the browsing framework.
            if (!wfLoadTestcase.Load(m_Session, parentBrowsable, out var testcaseDOList))
            {
                m_TestcaseCollection.OnAdded -= TestcaseCollection_OnAdded;
                m_TestcaseCollection.PerformCleanUp();
                m_TestcaseCollection = null;
                throw new ArgumentException("Workflow result is incorrect");
            }
            // The collection is fetched by DLC name and IBrowsableCollection service rather than
            // through the field directly.
            IBrowsableCollection browsableCollection = base.WorkingContext.DlcManager.Load("TestcaseBrowsingExtension").GetService<IBrowsableCollection>();
            TestcaseCollection testcaseCollection = (TestcaseCollection)browsableCollection;
            testcaseCollection.Add(testcaseDOList, parentBrowsable, false);
            return m_TestcaseCollection;
        }

        /// <summary>
        /// Event Handler for On Added.
        /// </summary>
        /// <param name="sender">The testcase browsing extension instance.</param>
        /// <param name="eventArgs">The argument of eventhandler.</param>
        private void TestcaseCollection_OnAdded(object sender, CollectionModifiedEventArgs eventArgs)
        {
            ((TestcaseCollection)sender).ApplySorting();
            // Sorting always runs. Selection is skipped while the session has no view working
            // context.
            if (m_Session.ViewWorkingContext == null)
            {
                return;
            }
            // A new TestcaseSelection is built per event. It holds nothing but the session.
            new TestcaseSelection(m_Session).SetSelection(eventArgs.IsSingleSelection, eventArgs.TestcaseBrowsables);
        }

        #region IDisposable
        /// <summary>
        /// Dispose the resources and release for garbage collector.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the resources and release for garbage collector.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // This guard makes a second Dispose a no-op, for example an explicit call after the
            // project Closing event has already disposed.
            if (m_Disposed)
            {
                return;
            }
            if (m_TestcaseCollection != null)
            {
                // Unsubscribing first means the collection no longer calls back into this instance
                // during or after cleanup.
                m_TestcaseCollection.OnAdded -= TestcaseCollection_OnAdded;
                m_TestcaseCollection.PerformCleanUp();
                m_TestcaseCollection = null;
            }
            // m_Session and m_ProjectManager are set only in GetChildren, so either may still be
            // null here.
            if (m_Session != null)
            {
                m_Session.Dispose();
            }
            // This drops the session instance registered for this working context, so the next
            // GetSessionInstance call starts from a new one.
            ApplicationTestManager.RemoveInstance(this.WorkingContext);
            if (m_ProjectManager != null)
            {
                m_ProjectManager.Closing -= ProjectManager_Closing;
            }
            // The flag is set only after every step above has completed.
            m_Disposed = true;
        }
        #endregion

        #region IServiceProvider
        /// <summary>
        /// Gets the requested service.
        /// </summary>
        /// <param name="serviceType">The service type to return.</param>
        /// <returns>The requested service. Otherwise, null, if the service is not supported.</returns>
        public object GetService(Type serviceType)
        {
            // Before the first AggregatedElements load, this returns null.
            if (serviceType == typeof(IBrowsableCollection))
            {
                return m_TestcaseCollection;
            }
            else if (serviceType == typeof(IBaseBrowsingExtension))
            {
                return this;
            }
            return null;
        }
        #endregion

        #region BaseDlc
        /// <inheritdoc />
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            // Cloning returns this same instance, so every working context shares the cached
            // collection, the session and the project subscription.
            return this;
        }

        /// <inheritdoc />
        protected override string GetClassName()
        {
            return GetType().FullName;
        }
        #endregion
    }
}

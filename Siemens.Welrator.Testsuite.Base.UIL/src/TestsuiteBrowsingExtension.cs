using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using Siemens.Welrator.Testsuite.Common.Services;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Automation.ProjectManager;

namespace Siemens.Welrator.Testsuite.Base.UIL
{
    /// <summary>
    /// Generic Browser Browsing extension for testsuites
    /// </summary>
    internal class TestsuiteBrowsingExtension : BaseDlc, IBaseBrowsingExtension, IGenericBrowserBrowsingExtension
    {
        private ITiaProject m_ProjectManager;
        private bool m_Disposed;

        #region IGenericBrowserBrowsingExtension Members
        public IBrowsableCollection GetAdditionalChildren(
            IBrowsable parentBrowsable,
            string[] relationNames,
            IBrowsingFilter filter,
            IBrowsingSorter sorter,
            IBrowsableCollection targetCollection)
        {
            // Forwards the target collection's behavior, or None when no target collection is
            // passed.
            return ((IGenericBrowserBrowsingExtension)this).GetChildren(parentBrowsable, relationNames,
                filter, sorter, (targetCollection != null ? targetCollection.Behavior : BrowsableCollectionBehavior.None));
        }
        #endregion IGenericBrowserBrowsingExtension Members

        private void ProjectManager_Closing(object sender, EventArgs e)
        {
            Dispose();
        }

        public IBrowsableCollection GetChildren(IBrowsable parentBrowsable, string[] relationNames,
            IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            // The project is resolved and subscribed to on the first child query after creation or
            // after a close. Closing then disposes this extension and its caches.
            if (m_ProjectManager == null)
            {
                m_ProjectManager = WorkingContext.DlcResolver.Get<ITiaProject>();
                m_ProjectManager.Closing += ProjectManager_Closing;
                m_Disposed = false;
            }

            // No children are ever added; the call's only lasting effect is the one-time Closing
            // subscription above.
            return new BrowsableCollection();
        }

        public bool SupportsMultiRelationQuery
        {
            get { return (false); }
        }

        /// <summary>
        /// Implementation of IDisposable.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This code added to correctly implement the disposable pattern.
        /// </summary>
        /// <param name="disposing">Disposed Flag</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second call after Closing do nothing; the next child query resets it.
            if (m_Disposed)
                return;
            // Disposes every cache held by the single CacheProvider instance, not only those
            // filled through this extension.
            CacheProvider.Instance.DisposeAll();
            if (m_ProjectManager != null)
                m_ProjectManager.Closing -= ProjectManager_Closing;
            m_ProjectManager = null;
            m_Disposed = true;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IBaseBrowsingExtension))
            {
                return this;
            }
            return null;
        }

        protected override Automation.Basics.IDlc OnClone(Automation.Basics.IWorkingContext workingContext)
        {
            // The same instance is returned for every working context, so all clones share one
            // subscription and one disposed flag.
            return this;
        }

        protected override string GetClassName()
        {
            return GetType().FullName;
        }
    }
}

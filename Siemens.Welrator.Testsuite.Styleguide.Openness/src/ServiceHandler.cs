/*
 * Provides the Styleguide Openness DLC, which acts as a browsing extension and as the source of
 * the command dispatcher. GetService returns the handler itself for
 * IGenericBrowserBrowsingExtension and a new OpennessDispatcher for each ICommandTarget request.
 * Each browsing request names one relation, which GetChildren looks up in a fixed table of
 * relation mappers. The matching mapper receives a generic browser initialized for the
 * ProjectNavigator and builds the child collection. Unknown relation names get an empty
 * collection.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using Siemens.Welrator.Testsuite.Openness;
using Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler;


namespace Siemens.Welrator.Testsuite.Styleguide.Openness
{
    internal class ServiceHandler : BaseDlc, IBaseBrowsingExtension
    {
        /// <summary>
        /// Keys must match the relation names the browser requests, because GetChildren looks them
        /// up by exact key.
        /// </summary>
        internal ServiceHandler()
        {
            m_RelationMappers = new Dictionary<string, IRelationMapper>
            {
                {"StyleguideFolder", new RelationHandler.StyleguideFolder()},
                {"RulesetComposition", new RelationHandler.RulesetComposition()},
                {"StyleguideParent", new RelationHandler.StyleguideParent()},
                {"RulesetParent", new RelationHandler.RulesetParent()},
                {"RulesetExecutor", new RelationHandler.RulesetExecutor()},
                {"RulesetExecutorParent", new RelationHandler.RulesetExecutorParent()}
            };
        }

        #region IDlc

        /// <summary>
        /// Returns the same instance for every working context, so the mapper table is shared
        /// rather than built per context.
        /// </summary>
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            return this;
        }

        protected override string GetClassName()
        {
            return GetType().FullName;
        }

        #endregion

        #region IDisposable

        private Dictionary<string, IRelationMapper> m_RelationMappers;
        private bool m_Disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears the mapper table once; after disposal GetChildren finds no mapper and returns an
        /// empty collection for every relation.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_Disposed)
            {
                return;
            }

            m_RelationMappers.Clear();
            m_Disposed = true;
        }

        #endregion

        #region IServiceProvider Members

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IGenericBrowserBrowsingExtension))
            {
                return this;
            }
            else if (serviceType == typeof(ICommandTarget))
            {
                return new OpennessDispatcher();
            }
            return null;
        }

        #endregion

        #region IBrowsingExtension

        /// <summary>
        /// Ignores targetCollection and always uses the default collection behavior; the result is
        /// whatever GetChildren returns.
        /// </summary>
        public IBrowsableCollection GetAdditionalChildren(IBrowsable parent, string[] relationNames,
                                                          IBrowsingFilter filter, IBrowsingSorter sorter,
                                                          IBrowsableCollection targetCollection)
        {
            return GetChildren(parent, relationNames, filter, sorter, BrowsableCollectionBehavior.Default);
        }

        public IBrowsableCollection GetChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter,
                                                IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (relationNames == null)
            {
                throw new ArgumentNullException("relationNames");
            }

            // Only single-relation queries are handled, in line with SupportsMultiRelationQuery
            // returning false; a query naming two relations throws.
            if (relationNames.Length != 1)
            {
                throw new ArgumentException("Invalid relation name associated");
            }

            // A generic browser is resolved and initialized for the ProjectNavigator on every
            // call, before it is handed to the mapper.
            var genericBrowser = WorkingContext.DlcResolver.Get<IGenericBrowser>();
            genericBrowser.InitBrowser("ProjectNavigator");

            if (m_RelationMappers.ContainsKey(relationNames[0]))
            {
                return m_RelationMappers[relationNames[0]].GetCollection(genericBrowser, parent, collectionBehavior);
            }

            return new BrowsableCollection(collectionBehavior);
        }

        public bool SupportsMultiRelationQuery
        {
            get { return false; }
        }

        #endregion
    }
}

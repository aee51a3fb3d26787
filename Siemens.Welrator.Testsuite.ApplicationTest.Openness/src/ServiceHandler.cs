namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness
{
    using System;
    using System.Collections.Generic;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.Testsuite.ApplicationTest.Openness.CommandHandler;
    using Siemens.Welrator.Testsuite.ApplicationTest.Openness.RelationHandler;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
    using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
    using Siemens.Welrator.Testsuite.Openness;

    /// <summary>
    /// This class is responsible for handling the service provider.
    /// </summary>
    internal class ServiceHandler : BaseDlc, IBaseBrowsingExtension, IGenericBrowserBrowsingExtension
    {
        /// <summary>
        /// Will hold the related mappers.
        /// </summary>
        private readonly Dictionary<string, IRelationMapper> m_RelationMappers;

        /// <summary>
        /// To check if disposed.
        /// </summary>
        private bool m_Disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceHandler"/> class.
        /// </summary>
        internal ServiceHandler()
        {
            // Keys are the relation names that scripts request, and GetChildren looks up exactly
            // one of them. Any name not listed here yields an empty collection, so a new relation
            // needs its mapper added to this table.
            m_RelationMappers = new Dictionary<string, IRelationMapper>
            {
                { "ApplicationTestFolder", new ApplicationTestFolder() },
                { "TestcaseComposition", new TestcaseComposition() },
                { "ApplicationTestParent", new ApplicationTestParent() },
                { "TestcaseParent", new TestcaseParent() },
                { "TestcaseExecutor", new TestcaseExecutor() },
                { "TestcaseExecutorParent", new TestcaseExecutorParent() }
            };
        }

        /// <inheritdoc />
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            // The same instance serves every working context, so all clones share one mapper
            // table.
            return this;
        }

        /// <summary>
        /// Get the class name.
        /// </summary>
        /// <returns>The class name as string.</returns>
        protected override string GetClassName()
        {
            return GetType().FullName;
        }

        /// <summary>
        /// Used for disposing.
        /// </summary>
        public void Dispose()
        {
            // Repeat calls return early at the flag check. After the first call the table is
            // empty, so GetChildren then returns an empty collection for every relation.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Used for disposing.
        /// </summary>
        /// <param name="disposing">True if 'Dispose' is called via the Garbage Collector.
        /// False if 'Dispose' is directly called.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (m_Disposed)
            {
                return;
            }

            m_RelationMappers.Clear();
            m_Disposed = true;
        }

        /// <summary>
        /// Provides the service for the mentioned service type.
        /// </summary>
        /// <param name="serviceType">The service type.</param>
        /// <returns>The associated service object.</returns>
        public object GetService(Type serviceType)
        {
            // Only these two service types are answered; any other type gets null.
            if (serviceType == typeof(IGenericBrowserBrowsingExtension))
            {
                return this;
            }

            if (serviceType == typeof(ICommandTarget))
            {
                // A new dispatcher is created for each request, so callers never share one.
                return new OpennessDispatcher();
            }

            return null;
        }

        /// <summary>
        /// Gets the additional children.
        /// </summary>
        /// <param name="parentBrowsable">The parent browsable.</param>
        /// <param name="relationNames">The relation names.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="sorter">The sorter.</param>
        /// <param name="targetCollection">The target collection.</param>
        /// <returns>The browsable collection.</returns>
        public IBrowsableCollection GetAdditionalChildren(IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
        {
            return GetChildren(parentBrowsable, relationNames, filter, sorter, BrowsableCollectionBehavior.DefaultBehavior);
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <param name="parentBrowsable">The selected browsable.</param>
        /// <param name="relationNames">The relation name(s) from parent to children.</param>
        /// <param name="filter">The browsing filter to apply to the collection.</param>
        /// <param name="sorter">The browsing sorter to use for sorting the collection.</param>
        /// <param name="collectionBehavior">The behavior of the browsable collection.</param>
        /// <returns>
        /// A browsable collection that contains all Browsable objects
        /// <see cref="T:Automation.Basics.Browsing.IBrowsable" /> for the given relation name.
        /// </returns>
        public IBrowsableCollection GetChildren(IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            // Validate the input arguments.
            if (parentBrowsable == null)
            {
                throw new ArgumentNullException("parentBrowsable");
            }

            if (relationNames == null)
            {
                throw new ArgumentNullException("relationNames");
            }

            // Multi-relation queries are not supported, which matches SupportsMultiRelationQuery,
            // so exactly one name is accepted. An empty array also fails here.
            if (relationNames.Length != 1)
            {
                throw new ArgumentException("Invalid relation name associated");
            }

            IGenericBrowser genericBrowser = WorkingContext.DlcResolver.Get<IGenericBrowser>();
            // Mappers receive this browser as is, so it is initialized here before the lookup.
            genericBrowser.InitBrowser("ProjectNavigator");

            // Relation names match case-sensitively, because the dictionary uses the default
            // string comparer.
            if (m_RelationMappers.ContainsKey(relationNames[0]))
            {
                return m_RelationMappers[relationNames[0]].GetCollection(genericBrowser, parentBrowsable, collectionBehavior);
            }

            return new BrowsableCollection(collectionBehavior);
        }

        /// <summary>
        /// Gets a value indicating whether it supports the multi relation query.
        /// </summary>
        /// <value>
        ///   <c>true</c> if it supports the multi relation query; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsMultiRelationQuery
        {
            get
            {
                // Kept false to match the single-name check in GetChildren.
                return false;
            }
        }
    }
}

/*
 * Connects the system test items to project browsing. ServiceHandler acts as a browsing extension
 * that routes each single-relation child query to a relation mapper, using a generic browser set
 * up for "ProjectNavigator". It also hands out itself as the browsing extension and a command
 * dispatcher as the command target. SystemTestcaseResolver wraps browsables as
 * OpennessSystemTestcase objects. Both classes return themselves from OnClone, so one instance
 * serves every working context that clones them.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Execution;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Execution.Dependency;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement.Loggers;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Interfaces;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.EditorRelated;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using Siemens.Welrator.Testsuite.Openness;
using Siemens.Welrator.Testsuite.SystemTest.Openness.RelationHandler;
using Siemens.Welrator.Testsuite.SystemTest.Openness.Browsables;
using Siemens.Automation.Openness.Mapper;
using Siemens.Welrator.Testsuite.SystemTest.Openness.CustomExceptions;

namespace Siemens.Welrator.Testsuite.SystemTest.Openness
{
    internal class ServiceHandler : BaseDlc, IBaseBrowsingExtension, IGenericBrowserBrowsingExtension, IDisposable, IServiceProvider
    {
        #region Constructor.

        internal ServiceHandler()
        {
            // Relation names are matched with the dictionary's default case-sensitive comparer,
            // and a name that is not in this table yields an empty collection.
            m_RelationMappers = new Dictionary<string, IRelationMapper>
            {
                { "SystemTestFolder", new SystemTestFolder() },
                { "SystemTestParent", new SystemTestParent() },
                { "SystemTestcaseComposition", new SystemTestCaseComposition() },
                { "SystemTestcaseExecutor", new RelationHandler.SystemTestcaseExecutor() },
                { "SystemTestcaseExecutorParent", new SystemTestcaseExecutorParent() }
            };
        }

        #endregion

        #region Interface - BaseDlc

        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            // Because the same instance is shared, disposing it clears the mapper table for every
            // context that holds it, and every relation then yields an empty collection.
            return this;    // The class is stateless. Can be reused
        }

        protected override string GetClassName()
        {
            return GetType().FullName;
        }

        #endregion

        #region Interface - IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls return early here.
            if (m_Disposed)
            {
                return;
            }

            m_RelationMappers.Clear();

            m_Disposed = true;
        }

        #endregion

        #region Interface - IServiceProvider

        /// <summary>
        /// Get the request service.
        /// </summary>
        /// <param name="serviceType">Type of the service requested.</param>
        /// <returns>Return the requested service.</returns>
        public object GetService(Type serviceType)
        {
            // Only two service types are answered, and every other type gets null.
            if (serviceType == typeof(IGenericBrowserBrowsingExtension))
            {
                return this;
            }

            if (serviceType == typeof(ICommandTarget))
            {
                // A new dispatcher is created for each request.
                return new CommandHandler.OpennessCommandDispatcher();
            }

            return null;
        }
        #endregion

        #region Interface - IGenericBrowserBrowsingExtension

        /// <summary>
        /// targetCollection is ignored, and the collection behavior is always Disabled, whatever
        /// the caller's collection uses.
        /// </summary>
        public IBrowsableCollection GetAdditionalChildren(
          IBrowsable parentBrowsable,
          string[] relationNames,
          IBrowsingFilter filter,
          IBrowsingSorter sorter,
          IBrowsableCollection targetCollection)
        {
            return GetChildren(parentBrowsable, relationNames, filter, sorter, BrowsableCollectionBehavior.Disabled);
        }

        /// <summary>
        /// Accepts exactly one relation name, which matches SupportsMultiRelationQuery returning
        /// false. The filter and sorter are not forwarded, and each mapper receives only the
        /// browser, the parent and the behavior. Example: ["SystemTestFolder"] goes to the folder
        /// mapper, ["Unknown"] returns an empty collection, and ["A", "B"] throws
        /// ArgumentException.
        /// </summary>
        public IBrowsableCollection GetChildren(
          IBrowsable parentBrowsable,
          string[] relationNames,
          IBrowsingFilter filter,
          IBrowsingSorter sorter,
          BrowsableCollectionBehavior collectionBehavior)
        {
            if (parentBrowsable == null)
            {
                throw new ArgumentNullException(nameof(parentBrowsable));
            }

            if (relationNames == null)
            {
                throw new ArgumentNullException(nameof(relationNames));
            }

            if (relationNames.Length != 1)
            {
                throw new ArgumentException("Invalid relation name associated");
            }

            // The browser is fetched and initialized on every call, before the lookup and even for
            // an unknown relation name.
            IGenericBrowser genericBrowser = WorkingContext.DlcResolver.Get<IGenericBrowser>();
            genericBrowser.InitBrowser("ProjectNavigator");

            if (m_RelationMappers.ContainsKey(relationNames[0]))
            {
                return m_RelationMappers[relationNames[0]].GetCollection(genericBrowser, parentBrowsable, collectionBehavior);
            }
            else
            {
                return new BrowsableCollection(collectionBehavior);
            }
        }

        /// <summary>
        /// Gets if this extension supports processing multiple relation names.
        /// </summary>
        public bool SupportsMultiRelationQuery
        {
            // False makes callers query one relation at a time, which is what the length check in
            // GetChildren expects.
            get { return false; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Filled once in the constructor and only emptied by Dispose.
        /// </summary>
        private readonly Dictionary<string, IRelationMapper> m_RelationMappers;
        private bool m_Disposed;

        #endregion
    }

    /// <summary>
    /// Supplies the browsable conversion for test cases; OnClone returns this same instance for
    /// every context.
    /// </summary>
    internal class SystemTestcaseResolver : BaseDlc, IBrowsableProvider
    {
        #region Interface 'IBrowsableProvider'

        /// <summary>
        /// This function converts the given browsable to another browsable
        /// </summary>
        /// <param name="inputBrowsable">input browsable</param>
        /// <param name="browsableTypeInfo">expected browsable type info</param>
        /// <param name="browsableTypeHint">browsable type hint</param>
        /// <param name="browsable">The converted browsable if its possible to convert to the given browsable type; otherwise returns the input browsable without modification.</param>
        /// <returns>True if the browsable has been resolved; otherwise false.</returns>
        public bool TryGetBrowsable(IBrowsable inputBrowsable, IBrowsableTypeInfo browsableTypeInfo, string browsableTypeHint, out IBrowsable browsable)
        {
            // The input is always wrapped and true is always returned, regardless of the type info
            // or hint.
            browsable = new OpennessSystemTestcase(inputBrowsable);
            return true;
        }


        #endregion

        #region BaseDlc

        protected override string GetClassName()
        {
            return GetType().FullName;
        }

        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            return this;
        }

        #endregion
    }
}

/*
 * Represents a testcase executor node attached under an application-test folder browsable, and
 * acts as its own type info and common-object-id support. Relation queries lead back only to that
 * folder. Working-context lookups are delegated to the folder, either by handing out the folder's
 * provider through GetService or by reading and caching the folder's context on first access.
 * Object ids are written as the given object's text followed by Ruleset.Executor, with the
 * OpennessDispatcher id named as resolver.
 */
namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.Browsables
{
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Automation.CommonServices.CommonObjectIdService;
    using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
    using Siemens.Automation.CommonServices.GenericBrowser;
    using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
    using Testsuite.Base.UIL.Component.PropertyContainer;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The TestcaseExecutor for openness
    /// </summary>
    internal class TestcaseExecutor : IBrowsable, IBrowsableTypeInfo, IServiceProvider, ICommonObjectIdSupport, IWorkingContextProvider
    {
        /// <summary>
        /// An empty container created in the constructor, so the executor exposes no properties
        /// through IPropertyContainer.
        /// </summary>
        private readonly IPropertyContainer m_PropertyContainer;
        private readonly IBrowsable m_ParentBrowsable;
        /// <summary>
        /// Filled lazily by the WorkingContext getter and reused after that.
        /// </summary>
        private IWorkingContext m_WorkingContext;

        internal TestcaseExecutor(IBrowsable parentBrowsable)
        {
            if (parentBrowsable == null)
            {
                throw new ArgumentNullException(nameof(parentBrowsable));
            }
            // Only a parent whose type name is exactly the ApplicationTestVirtualFolder string is
            // accepted; any other browsable throws ArgumentException.
            if (parentBrowsable.GetBrowsableType().TypeName != "Siemens.Welrator.Testsuite.ApplicationTestVirtualFolder")
            {
                throw new ArgumentException("parentBrowsable is not of type ApplicationTest folder.");
            }

            m_ParentBrowsable = parentBrowsable;

            m_PropertyContainer = new BasePropertyContainer(new List<IPropertyAdapter>());
        }

        bool IBrowsable.IsLink => false;

        bool IBrowsable.IsDeleted => false;

        bool IBrowsable.SupportsMultiRelationQuery => false;

        IBrowsableTypeInfo IBrowsable.GetBrowsableType()
        {
            return this;
        }

        IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            if (relationNames == null)
            {
                throw new ArgumentNullException(nameof(relationNames));
            }

            var browsables = new BrowsableCollection(collectionBehavior);

            // Only the first relation name is inspected. An empty array throws
            // IndexOutOfRangeException, and any name other than TestcaseExecutorParent yields an
            // empty collection.
            switch (relationNames[0])
            {
                case Constants.RelationName.TestcaseExecutorParent:
                    browsables.Add(m_ParentBrowsable);
                    break;
            }

            return browsables;
        }

        string IBrowsableTypeInfo.TypeName => Constants.BrowsableType.TestcaseExecutor;

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
        {
            return new MultiLanguageString(string.Empty);
        }

        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
        {
            return Array.Empty<IBrowsableTypeInfo>();
        }

        string IBrowsableTypeInfo.GetNameOfNameAttribute()
        {
            return "TestcaseExecutor";
        }

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
        {
            return attributeName;
        }

        ImageResource IBrowsableTypeInfo.GetIcon()
        {
            return null;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            if (typeof(IPropertyContainer) == serviceType)
            {
                return m_PropertyContainer;
            }
            else if (typeof(IBrowsable) == serviceType)
            {
                return this;
            }
            else if (typeof(ICommonObjectIdSupport) == serviceType)
            {
                return this;
            }
            else if (typeof(IWorkingContextProvider) == serviceType)
            {
                // Returns the parent's provider, not this object, even though this class also
                // implements IWorkingContextProvider.
                return m_ParentBrowsable.GetService<IWorkingContextProvider>();
            }

            return null;
        }

        string ICommonObjectIdSupport.ResolverDlcId
        {
            get
            {
                return OnResolverId();
            }
        }

        /// <summary>
        /// Supplies ResolverDlcId with the fixed dispatcher id.
        /// </summary>
        protected string OnResolverId()
        {
            return "Siemens.Welrator.Testsuite.ApplicationTest.Openness.CommandHandler.OpennessDispatcher";
        }

        /// <summary>
        /// A null writer is rejected before OnWriteId is called.
        /// </summary>
        object ICommonObjectIdSupport.WriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            return OnWriteId(commonObject, format, writer);
        }

        protected object OnWriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer)
        {
            // The object is concatenated as text. A null commonObject writes just
            // Ruleset.Executor, and an object whose text is Tc1 writes Tc1Ruleset.Executor.
            // Nothing is returned.
            writer.WriteString(commonObject + "Ruleset.Executor");

            return null;
        }

        IWorkingContext IWorkingContextProvider.WorkingContext
        {
            get
            {
                if (m_WorkingContext == null)
                {
                    // The parent must implement IServiceProvider and return an
                    // IWorkingContextProvider, otherwise the cast or the member access throws. A
                    // null context is not kept, so the next read asks the parent again.
                    var container = (IServiceProvider)m_ParentBrowsable;
                    m_WorkingContext = ((IWorkingContextProvider)container.GetService(typeof(IWorkingContextProvider))).WorkingContext;
                }

                return m_WorkingContext;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer;
using Siemens.Welrator.Testsuite.Styleguide.Openness.Constants;
using Siemens.Automation.CommonServices.CommonObjectIdService;

namespace Siemens.Welrator.Testsuite.Styleguide.Openness.Browsables
{
    /// <summary>
    /// Browsable which works like a HUB for the styleguide openness works.
    /// </summary>
    internal class RulesetExecutor : IBrowsable, IBrowsableTypeInfo, IServiceProvider, ICommonObjectIdSupport, IWorkingContextProvider
    {
        /// <summary>
        /// The container starts with no adapters, so the executor exposes no properties of its own.
        /// </summary>
        private IPropertyContainer m_PropertyContainer;
        private IBrowsable m_ParentBrowsable;
        /// <summary>
        /// Filled on first read of WorkingContext and then reused.
        /// </summary>
        private IWorkingContext m_WorkingContext;

        /// <summary>
        /// Initializes Browsable.
        /// </summary>
        /// <param name="parentBrowsable">Testsuite's Ruleset Editors's Folder Browsable or any object of this type</param>
        /// <remarks>This class has to be a singleton class but because of Device editor architecture
        /// singleton is not possible. Device editor will receive only one instance of this class.
        /// This class does not provide relation to resolve the graph. That's the only reason it is not singleton.</remarks>
        internal RulesetExecutor(IBrowsable parentBrowsable)
        {
            if (null == parentBrowsable)
            {
                throw new ArgumentNullException("parentBrowsable");
            }

            // check if the browsable is style guide's folder.
            if (parentBrowsable.GetBrowsableType().TypeName != "Siemens.Welrator.Testsuite.StyleguideVirtualFolder")
            {
                throw new ArgumentException("parentBrowsable is not of type Styleguide folder.");
            }

            m_ParentBrowsable = parentBrowsable;
            m_PropertyContainer = new BasePropertyContainer(new List<IPropertyAdapter>());
        }

        bool IBrowsable.IsLink
        {
            get { return false; }
        }

        bool IBrowsable.IsDeleted
        {
            get { return false; }
        }

        bool IBrowsable.SupportsMultiRelationQuery
        {
            get { return false; }
        }

        IBrowsableTypeInfo IBrowsable.GetBrowsableType()
        {
            return this;
        }

        IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            if (null == relationNames)
            {
                throw new ArgumentNullException("relationNames");
            }

            // Only the first relation name is checked, so an empty array throws
            // IndexOutOfRangeException. Only RulesetExecutorParent gives the folder; any other
            // name gives an empty collection.
            if (relationNames[0] == RelationName.RulesetExecutorParent)
            {
                return new BrowsableCollection(collectionBehavior) { m_ParentBrowsable };
            }

            return new BrowsableCollection(collectionBehavior);
        }

        string IBrowsableTypeInfo.TypeName
        {
            get
            {
                return BrowsableType.RulesetExecutor;
            }
        }

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
        {
            return new MultiLanguageString(string.Empty);
        }

        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
        {
            return new IBrowsableTypeInfo[] { };
        }

        string IBrowsableTypeInfo.GetNameOfNameAttribute()
        {
            return "RulesetExecutor";
        }

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
        {
            return new MultiLanguageString(attributeName);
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

            if (typeof(IBrowsable) == serviceType)
            {
                return this;
            }

            // The executor writes its own common object ids.
            if (typeof(ICommonObjectIdSupport) == serviceType)
            {
                return this;
            }

            if (typeof(IWorkingContextProvider) == serviceType)
            {
                // Requests for the working context provider are passed to the parent folder
                // instead of answered by this object.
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
        /// Called when resolver id is resolved
        /// </summary>
        /// <returns>Returns the resolver id</returns>
        protected string OnResolverId()
        {
            // Names the dispatcher that resolves the ids this object writes.
            return "Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler.OpennessDispatcher";
        }

        object ICommonObjectIdSupport.WriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer)
        {
            if (null == writer)
            {
                throw new ArgumentNullException("writer");
            }

            return OnWriteId(commonObject, format, writer);
        }

        /// <summary>
        /// Called when writing id
        /// </summary>
        /// <param name="commonObject">Common object for which id has to be written</param>
        /// <param name="format">Format in which resolver id has to be written</param>
        /// <param name="writer">CommonObject id writer</param>
        /// <returns>Returns id of common object</returns>
        protected object OnWriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer)
        {
            // The id is the object's string form followed by "Ruleset.Executor", so "X" gives
            // "XRuleset.Executor" and null gives "Ruleset.Executor". The format is ignored.
            writer.WriteString(commonObject + "Ruleset.Executor");
            return null;
        }

        IWorkingContext IWorkingContextProvider.WorkingContext
        {
            get
            {
                // The parent's context is read once and cached, so later changes on the parent are
                // not seen. The casts throw if the parent provides no such service.
                if (null == m_WorkingContext)
                {
                    var serviceProvider = ((IServiceProvider)m_ParentBrowsable);
                    m_WorkingContext = ((IWorkingContextProvider)serviceProvider.GetService(typeof(IWorkingContextProvider))).WorkingContext;
                }

                return m_WorkingContext;
            }
        }
    }
}

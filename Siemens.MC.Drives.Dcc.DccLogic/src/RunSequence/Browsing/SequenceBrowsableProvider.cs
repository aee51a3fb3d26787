using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Utilities;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using IWorkingContext = Siemens.Automation.Basics.IWorkingContext;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Acx.UI.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.PropertyAdapter;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing
{
    #region SequenceBrowsingSupport

    /// <summary>
    /// Browsing support provider for all FB charts on one resource
    /// </summary>
    internal sealed class SequenceBrowsingSupport
        : Siemens.Automation.FrameApplication.BrowsableGridSupport.IBrowsingSupport
        , IDisposable
    {
        #region Auto-Implemented properties

        public IBrowsableProvider BrowsableProvider { get; }

        public IBrowsableCollection RootObjects { get; }

        #endregion Auto-Implemented properties

        #region Properties - Public

        public Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewDataStructure ViewDataStructure
            => Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewDataStructure.Direct;

        #endregion Properties - Public

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="SequenceBrowsingSupport"/> class.
        /// </summary>
        /// <param name="environment"></param>
        /// <param name="view">The view.</param>
        /// <param name="genericBrowser"></param>
        /// <param name="rootObjectsParent"></param>
        public SequenceBrowsingSupport(BrowsableGridEnvironment environment, Siemens.Automation.FrameApplication.IView view,
                                        IGenericBrowser genericBrowser, IBrowsable rootObjectsParent)
        {
            // RootObjects is fetched once here. It is null when the parent is deleted or not a
            // chart container, which Dispose tolerates through the null-conditional call.
            BrowsableProvider = new SequenceBrowsableProvider(environment, genericBrowser);
            RootObjects = BrowsableProvider.GetChildren(rootObjectsParent);
        }

        #endregion Construction and Destruction

        #region Methods - Dispatch

        /// <summary>
        /// Filter and sorter are ignored, so RootObjects always stays in the provider's unfiltered
        /// order.
        /// </summary>
        public void SetFilter(IBrowsingFilter filter)
        {
            DummyFunctionForSQ.DoNothing(filter);
        }

        public void SetSorter(IBrowsingSorter sorter)
        {
            DummyFunctionForSQ.DoNothing(sorter);
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Free managed resources
                ((IDisposable)RootObjects)?.Dispose();
            }
        }

        #endregion
    }

    #endregion

    #region SequenceStarterButtonBrowsable

    /// <summary>
    /// This node is browsable child (namely "SequenceStarterButton") of the CFC resource to function as a virtual button for
    /// executing the user's awaiting run sequence.
    /// </summary>
    /// <seealso cref="StarterButtonBrowsableBase" />
    internal class SequenceStarterButtonBrowsable
        : StarterButtonBrowsableBase
    {
        #region Private Fields

        /// <summary>
        /// The resource object, which may not available if there is no online connection
        /// </summary>
        private readonly IBrowsable m_Parent;

        #endregion Private Fields

        #region Properties - Public

        /// <summary>
        /// Overrides the base indexer, which throws NotImplementedException. Here unknown names
        /// give null, and "Dcc.Name" maps to the adapter property "Name".
        /// </summary>
        public override IPropertyAdapter this[string name]
        {
            get
            {
                switch (name)
                {
                    case "Dcc.Name":
                        return new ChartSequencePropertyAdapter("Name", this);

                    case "Icon":
                        return new ChartSequencePropertyAdapter("Icon", this);

                    case "StatusIcon":
                        return TryCreateConsistencyStateAdapter();
                    default:
                        return null;
                }
            }
        }

        #endregion Properties - Public

        #region Construction and Destruction

        public SequenceStarterButtonBrowsable(IBrowsable parent)
            : base(parent, "Siemens.MC.Drives.Dcc.DccLogic.RunSequence.SequenceStarterButton")
        {
            // Kept here as well because the base class field is private and the consistency
            // adapter needs the parent.
            this.m_Parent = parent;
        }

        #endregion Construction and Destruction

        #region Methods - Private

        private ICoreObject TryGetCfcResourceCoreObject()
        {
            // Only a parent that is an IBrowsingMaster proxy exposes a core object. Any other
            // parent is treated like an offline resource.
            var parentProxy = m_Parent as IBrowsingMaster;
            return parentProxy?.ProxyCoreObject;
        }

        /// <summary>
        /// Returns null while the resource has no core object or no online service, so the status
        /// icon stays empty offline instead of showing a state.
        /// </summary>
        private OnlineConsistencyStatePropertyAdapter TryCreateConsistencyStateAdapter()
        {
            var realCfcResourceCoreObject = TryGetCfcResourceCoreObject();
            if (realCfcResourceCoreObject == null ||
                TiaOnlineServiceLoader.GetOnlineService(realCfcResourceCoreObject) == null)
            {
                return null;
            }
            var targetDomainObject = Utilities.MapToDomainObject(m_Parent);
            var workingContext = Utilities.GetWorkingContextOfCoreObject(realCfcResourceCoreObject);
            return new OnlineConsistencyStatePropertyAdapter(this
                ,ConsistencyEvaluatorFactory.CreateConsistencyEvaluator(workingContext,
                 targetDomainObject,
                 null));
        }

        #endregion Methods - Private
    }

    #endregion SequenceStarterButtonBrowsable

    #region CommonBrowsableTypeInfo

    /// <summary>
    /// class to define the metainformation for browsables, so that they can be viewed in the browser browser
    /// </summary>
    internal class CommonBrowsableTypeInfo : IBrowsableTypeInfo
    {
        #region private Attributes

        private IBrowsableTypeInfo[] m_BaseTypes;
        private ImageResource m_Ion;
        private readonly IDictionary<string, MultiLanguageString> m_LocalizedAttributeNames;
        private MultiLanguageString m_LocalizedTypeNameSingular;
        private MultiLanguageString m_LocalizedTypeNamePlural;
        private string m_NameOfNameAttribute;
        private string m_TypeName;
        private readonly IBrowsableTypeInfo m_TemplateType;

        #endregion private Attributes

        #region Constructor

        public CommonBrowsableTypeInfo(IBrowsableTypeInfo templateType, IBrowsableTypeInfo[] baseTypes, ImageResource icon,
            IDictionary<string, MultiLanguageString> localizedAttributeNames,
            MultiLanguageString localizedTypeNameSingular, MultiLanguageString localizedTypeNamePlural,
            string nameOfNameAttribute, string typeName)
        {
            m_TemplateType = templateType;
            m_BaseTypes = baseTypes;
            m_Ion = icon;
            m_LocalizedAttributeNames = localizedAttributeNames;
            m_LocalizedTypeNameSingular = localizedTypeNameSingular;
            m_LocalizedTypeNamePlural = localizedTypeNamePlural;
            m_NameOfNameAttribute = nameOfNameAttribute;
            m_TypeName = typeName;

        }

        /// <summary>
        /// This constructor leaves icon, localized names and name attribute null, so every lookup
        /// falls through to the template type.
        /// </summary>
        public CommonBrowsableTypeInfo(IBrowsableTypeInfo templateType, IBrowsableTypeInfo[] baseTypes, string typeName)
        {
            m_TemplateType = templateType;
            m_BaseTypes = baseTypes;
            m_TypeName = typeName;
        }
        #endregion Constructor

        #region methods

        /// <summary>
        /// Creates a new browsable type info that is based on the target system
        /// </summary>
        /// <param name="contextObject"></param>
        /// <param name="templateType"></param>
        /// <param name="typeName"></param>
        /// <param name="baseTypes"></param>
        /// <param name="createBaseType"></param>
        /// <returns></returns>
        public static CommonBrowsableTypeInfo CreateTargetSystemHierarchy(IServiceProvider contextObject,
            IBrowsableTypeInfo templateType, string typeName, IBrowsableTypeInfo[] baseTypes, bool createBaseType)
        {
            var targetNames = GetTargetName();

            var sbTypeName = new System.Text.StringBuilder(128);
            sbTypeName.Append(typeName);

            var resultBaseTypes = baseTypes;

            CommonBrowsableTypeInfo nextbase = null;

            //create a base type for the plain type name
            if (createBaseType)
            {
                nextbase = new CommonBrowsableTypeInfo(templateType, resultBaseTypes, sbTypeName.ToString());
                resultBaseTypes = new[] { nextbase };
            }


            //create a new base types for each target system
            foreach (var targetName in targetNames)
            {
                sbTypeName.Append('.');
                sbTypeName.Append(targetName);
                nextbase = new CommonBrowsableTypeInfo(templateType, resultBaseTypes, sbTypeName.ToString());
                resultBaseTypes = new[] { nextbase };
            }

            // GetTargetName always yields one entry, so the loop runs at least once and nextbase
            // is never null here.
            return nextbase;
        }

        /// <summary>
        /// Creates a new browsable type info that is based on the target system
        /// </summary>
        /// <param name="contextObject"></param>
        /// <param name="domainType"></param>
        /// <returns></returns>
        public static IBrowsableTypeInfo CreateParallelTargetSystemHierarchy(System.IServiceProvider contextObject,
            IBrowsableTypeInfo domainType)
        {
            // Walks up the single-inheritance chain from domainType, pushing each type once. The
            // walk stops at a type with zero or several bases, so only a linear chain is mirrored.
            var allDomainTypes = new Stack<IBrowsableTypeInfo>(10);

            IBrowsableTypeInfo curBase = domainType;
            do
            {
                if (!allDomainTypes.Contains(curBase))
                {
                    allDomainTypes.Push(curBase);
                }

                var bases = curBase.GetBaseTypes();
                if (bases.Length == 1)
                {
                    curBase = bases[0];
                }
                else
                {
                    curBase = null;
                }
            } while (curBase != null);

            CommonBrowsableTypeInfo result = null;
            // The stack pops the root first, so each parallel type is built on the one made for
            // its base. For domainType D with base B and B's base A, this yields A.SinamicsTarget,
            // then B.SinamicsTarget based on it, then D.SinamicsTarget based on B.SinamicsTarget.
            while (allDomainTypes.Count > 0)
            {
                var cType = allDomainTypes.Pop();
                var bases = result == null ?
                            BrowsableHelper.EmptyBaseTypes :
                            new IBrowsableTypeInfo[] { result };

                // createBaseType is false because cType itself plays the role of the plain-name
                // base. It is also the template, so the parallel type takes icon and localized
                // names from it.
                result = CreateTargetSystemHierarchy(contextObject, cType, cType.TypeName, bases, false);
            }
            //add base types that are not present in the common browsable hierarchy
            var previousBaseTypes = ((IBrowsableTypeInfo)result).GetBaseTypes();
            // The final parallel type gets domainType as its first base, ahead of the parallel
            // chain. In the example above, D.SinamicsTarget ends with bases [D, B.SinamicsTarget].
            var newBaseTypes = new IBrowsableTypeInfo[previousBaseTypes.Length + 1];
            newBaseTypes[0] = domainType;
            previousBaseTypes.CopyTo(newBaseTypes, 1);
            if (result == null)
            {
                throw new ObjectNullException("type", "object is null");
            }
            result.SetBaseTypes(newBaseTypes);


            return result;
        }

        /// <summary>
        /// Creates a new browsable type info that is based on the target system and replaces all dot separated names
        /// </summary>
        /// <param name="contextObject"></param>
        /// <param name="templateType"></param>
        /// <param name="typeName"></param>
        /// <param name="baseTypes"></param>
        /// <returns></returns>
        public static CommonBrowsableTypeInfo CreateTargetSystemSpecific(IServiceProvider contextObject,
            IBrowsableTypeInfo templateType, string typeName, IBrowsableTypeInfo[] baseTypes)
        {
            // Unlike CreateTargetSystemHierarchy, this makes one type with all suffixes appended
            // and no plain-name level. For example, X becomes X.SinamicsTarget with the caller's
            // base types.
            var targetNames = GetTargetName();

            var sbTypeName = new System.Text.StringBuilder(typeName, 128);
            foreach (var targetName in targetNames)
            {
                sbTypeName.Append('.');
                sbTypeName.Append(targetName);
            }
            return new CommonBrowsableTypeInfo(templateType, baseTypes, sbTypeName.ToString());
        }

        #endregion

        #region IBrowsableTypeInfo Members

        /// <summary>
        /// Precedence is own base types, then the template's, then the shared empty array.
        /// </summary>
        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
        {
            //providing a non-null array on demand, which is empty per default
            IBrowsableTypeInfo[] baseTypes = null;
            if (m_BaseTypes != null)
            {
                baseTypes = m_BaseTypes;
            }
            else if (m_TemplateType != null)
            {
                baseTypes = m_TemplateType.GetBaseTypes();
            }
            else
            {
                baseTypes = BrowsableHelper.EmptyBaseTypes;
            }

            return baseTypes;
        }

        ImageResource IBrowsableTypeInfo.GetIcon()
        {
            if (m_Ion != null)
            {
                return m_Ion;
            }

            return m_TemplateType?.GetIcon();
        }

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
        {
            MultiLanguageString localizedAttributeName;
            // A name missing from the dictionary, or a null dictionary, defers to the template.
            if (m_LocalizedAttributeNames != null && m_LocalizedAttributeNames.TryGetValue(attributeName, out localizedAttributeName))
            {
                return localizedAttributeName;
            }

            return m_TemplateType?.GetLocalizedAttributeName(attributeName);
        }

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
        {
            var ls = plural ? m_LocalizedTypeNamePlural : m_LocalizedTypeNameSingular;
            if (ls != null)
            {
                return ls;
            }

            return m_TemplateType?.GetLocalizedTypeName(plural);
        }

        string IBrowsableTypeInfo.GetNameOfNameAttribute()
        {
            if (m_NameOfNameAttribute != null)
            {
                return m_NameOfNameAttribute;
            }

            if (m_TemplateType != null)
            {
                return m_TemplateType.GetNameOfNameAttribute();
            }

            // Default name attribute when neither this type nor a template supplies one. It is the
            // key handled by SequenceStarterButtonBrowsable's indexer.
            return "Dcc.Name";
        }

        internal void SetBaseTypes(IBrowsableTypeInfo[] baseTypes)
        {
            m_BaseTypes = baseTypes;
        }

        /// <summary>
        /// Replaces every existing base type with the single one given.
        /// </summary>
        internal void SetBaseType(IBrowsableTypeInfo baseType)
        {
            m_BaseTypes = new[] { baseType };
        }

        /// <summary>
        /// Falls back to the template's name, and is null when neither is set.
        /// </summary>
        string IBrowsableTypeInfo.TypeName => m_TypeName ?? m_TemplateType?.TypeName;

        #endregion IBrowsableTypeInfo Members

        #region private method(s)
        private static IEnumerable<string> GetTargetName()
        {
            // Stack enumeration is last-in-first-out, so if more names were pushed, the last
            // pushed would be appended first in the dotted type names.
            var result = new Stack<string>(4); //default-size for now
            result.Push("SinamicsTarget");

            return result;
        }

        #endregion private method(s)

    }

    #endregion

    #region ChartFolderBrowsingExtension

    /// <summary>
    /// This class represents the CFC-internal functionality of CFC-resource-browsing; in 
    /// order to integrate him into the tia-portal
    /// </summary>
    internal class ChartFolderBrowsingExtension
       : AbstractDlcBase
       , IGenericBrowserBrowsingExtension
       , Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdResolver
    {
        #region IGenericBrowserBrowsingExtension Members

        /// <summary>
        /// This method is used by the tia-portal to (optionally)
        /// retrieve additional child elements that are part of the originating evaluation that is based on the target system
        /// (-->GetChildren). 
        /// </summary>
        public IBrowsableCollection GetAdditionalChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
        {
            //no additional children from target system
            return targetCollection;
        }

        /// <summary>
        /// This method is used by the tia-portal to determine child elements of the object that 
        /// is specified by 'parent'. The individual relationNames (--> relevant for query of several relation-definitions at the same time)
        /// are the names of the particular elements, which can be embedded in 'parent'. In Fact, this method provides the returned list of names
        /// of child-elements; whereas they are used for event-handling, e.g. [addChild]/[removeChild]
        /// </summary>
        /// <returns></returns>
        public IBrowsableCollection GetChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            //the first element is the starter button browser to indicate, that the whole thing is executable as ready-program
            return new BrowsableCollection(new System.Collections.ArrayList() { new SequenceStarterButtonBrowsable(parent) });
        }

        /// <summary>
        /// Each call handles one relation, so GetChildren never receives several relation names at
        /// once.
        /// </summary>
        public bool SupportsMultiRelationQuery => false;

        #endregion IGenericBrowserBrowsingExtension Members

        #region ICommonObjectIdResolver Members

        /// <summary>
        /// Counterpart of WriteId: the reader is not consulted, and any IBrowsable parent yields a
        /// new button. Because equality is by parent, it matches the previous instance. Any other
        /// parent yields null.
        /// </summary>
        public object Resolve(Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectIdFormat format, Siemens.Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdReader reader, object parent)
        {
            if (parent is IBrowsable ia)
            {
                return new SequenceStarterButtonBrowsable(ia);
            }

            return null;
        }

        #endregion ICommonObjectIdResolver Members

    }

    #endregion

    #region StarterButtonBrowsableBase

    /// <summary>
    /// This is a base class for browsable representing CFC-logic inside the CFC-tree of online resource.
    /// Nevertheless they are virtual browsables and offering some infos for the online tree
    /// </summary>
    internal abstract class StarterButtonBrowsableBase
        : IPropertyContainer
        , IServiceProvider
        , IBrowsable
        , Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdSupport
    {
        #region Private Fields

        private readonly IBrowsable m_Parent;
        private readonly string m_TypeName;
        private readonly IBrowsableTypeInfo m_BrowsableTypeInfo;
        #endregion Private Fields

        #region Properties - Public

        #region IPropertyContainer Members

        public virtual System.Collections.Generic.IList<string> Properties
        {
            get { throw new NotImplementedException(); }
        }

        public virtual IPropertyAdapter this[string name]
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        #endregion Properties - Public

        #region Construction and Destruction        

        protected StarterButtonBrowsableBase(IBrowsable parent, string browsableTypeName)
        {
            m_Parent = parent;
            m_TypeName = browsableTypeName;
            // Builds a two-level type chain: a type named exactly browsableTypeName, and a derived
            // type with ".SinamicsTarget" appended whose only base is the plain one. The derived
            // type is returned, so matching on either name applies to this node. The parent is
            // cast to IServiceProvider, so a non-null parent must implement it or the cast throws.
            m_BrowsableTypeInfo = CommonBrowsableTypeInfo.CreateTargetSystemHierarchy((IServiceProvider)parent, null, browsableTypeName, BrowsableHelper.EmptyBaseTypes, true);
        }

        #endregion Construction and Destruction

        #region Methods - Public
        /// <summary>
        /// Equality and hash depend only on the parent, so a button rebuilt by Resolve or by
        /// GetChildren equals the one already shown for the same resource. The subclass and type
        /// name are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is StarterButtonBrowsableBase other)
            {
                return Object.Equals(m_Parent, other.m_Parent); //equals referencing the same instance ...
            }

            return false;
        }

        public override int GetHashCode()
        {
            return m_Parent.GetHashCode();
        }
        #endregion

        #region Methods - IServiceProvider

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IBrowsable) || serviceType == typeof(IPropertyContainer)
                || serviceType == typeof(Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdSupport))
            {
                return this;
            }
            if (serviceType == typeof(IDomainObject))
            {
                return Utilities.MapToDomainObject(m_Parent);
            }

            if (serviceType == typeof(IWorkingContextProvider))
            {
                // Forwarded to the parent, which must implement IServiceProvider or the cast
                // throws.
                return ((IServiceProvider)m_Parent).GetService(serviceType);
            }

            return null;
        }

        /// <summary>
        /// Handlers are not stored, so ObjectChanged is never raised for these virtual nodes.
        /// </summary>
        public event EventHandler ObjectChanged
        {
            add
            {
                DummyFunctionForSQ.EmptyAddEvent(value);
            }
            remove
            {
                DummyFunctionForSQ.EmptyRemoveEvent(value);
            }
        }
        #endregion

        #region IBrowsable Members

        public IBrowsableTypeInfo GetBrowsableType()
        {
            return m_BrowsableTypeInfo;
        }


        public IBrowsableCollection GetRelatedObjects(string[] relationNames,
            IBrowsingFilter filter,
            IBrowsingSorter sorter,
            string[] preloadAttributes,
            BrowsableCollectionBehavior collectionBehavior)
        {
            Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Argument.VerifyNotNull(relationNames, nameof(relationNames));
            // Only the first relation name is examined, and only "Parent" is answered. Other
            // relations give null, and an empty array throws IndexOutOfRangeException.
            if (relationNames[0] == "Parent")
            {
                return BrowsableHelper.MakeCollection(m_Parent, collectionBehavior, filter, sorter);
            }

            return null;
        }

        /// <summary>
        /// The button has no lifetime of its own; it counts as deleted exactly when its resource
        /// is.
        /// </summary>
        public bool IsDeleted => m_Parent.IsDeleted;

        public bool IsLink => false;

        public bool SupportsMultiRelationQuery => false;

        #endregion IBrowsable Members

        #region Implementation of ICommonObjectIdSupport

        string Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdSupport.ResolverDlcId => DlcServiceIds.s_DccFolderBrowsingExtensionServiceId;

        /// <summary>
        /// The type name goes to the writer, and the parent is returned as the object whose id
        /// comes before this one. ChartFolderBrowsingExtension.Resolve does not read the type name
        /// back. It rebuilds a SequenceStarterButtonBrowsable from the parent alone.
        /// </summary>
        object Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdSupport.WriteId(object commonObject, Automation.CommonServices.CommonObjectIdService.CommonObjectIdFormat format, Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdWriter writer)
        {
            Argument.VerifyNotNull(writer, nameof(writer));
            writer.WriteString(m_TypeName);
            return m_Parent;
        }
        #endregion

    }

    #endregion

    #region SequenceBrowsableProvider

    /// <summary>
    /// Browsing support provider for all CHARTS on one over-dominating resource
    /// </summary>
    internal sealed class SequenceBrowsableProvider
        : IBrowsableProvider
        , IDisposable

    {
        #region CTOR
        public SequenceBrowsableProvider(BrowsableGridEnvironment environment, IGenericBrowser genericBrowser)
        {
            m_Environment = environment;
            m_GenericBrowser = genericBrowser;
            m_ObservedCollections = new List<IBrowsableCollectionEvents>();
        }
        #endregion CTOR

        #region IBrowsableProvider
        /// <summary>
        /// Gets or sets the filter to be used with GetChildren
        /// </summary>
        /// <value>The filter.</value>
        public IBrowsingFilter Filter { get; set; }

        /// <summary>
        /// Gets or sets the sorter to be used with GetChildren
        /// </summary>
        /// <value>The sorter.</value>
        public IBrowsingSorter Sorter { get; set; }

        /// <summary>
        /// Gets the top level BrowsableCollection for a specific Function Library
        /// </summary>
        /// <param name="parent">The browsable handling the F-Library. --> MUST BE A DOMAIN-OBJECT</param>
        /// <returns>BrowsableCollection</returns>
        public IBrowsableCollection GetChildren(IBrowsable parent)
        {
            // The domain object comes either from the mapping or from a DomainObjectBrowsable's
            // service. Neither being available is a caller error.
            var containerObject = Utilities.MapToDomainObject(parent);

            if (containerObject == null && parent is DomainObjectBrowsable browsable)
            {
                containerObject = browsable.GetService<IDomainObject>();
            }

            if (containerObject == null)
            {
                throw new ArgumentException("Parent must be provided!");
            }

            // A deleted container gives null rather than an empty collection. The same applies
            // below to any object that is not a chart container.
            if (containerObject.IsDeleted)
            {
                return null;
            }

            IBrowsableCollection result = null;
            // ChartContainerObjectType is the type id checked both here and in HasChildren. Keep
            // the two checks in step so HasChildren agrees with GetChildren.
            if (DomainObjectTools.IsTypeOf(containerObject, ChartContainerObjectType))              // only container of the CHART-LIBRARY
            {

                var chart = new UChartContainer(containerObject);
                var collection = chart.GetCharts(new DomainCollectionParams(DomainCollectionKind.Dynamic));

                result = new SequenceDynamicBrowsableCollection(m_Environment, collection);
                // Each call creates a new collection. Each one is kept unless it equals one
                // already listed, so Dispose can dispose it.
                IBrowsableCollectionEvents collectionEvents = (IBrowsableCollectionEvents)result;
                if (!m_ObservedCollections.Contains(collectionEvents))
                {
                    m_ObservedCollections.Add(collectionEvents);
                }
            }


            return result;
        }

        /// <summary>
        /// Returns the parent of child.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <returns>Parent if available; otherwise <c>null</c>.</returns>
        public IBrowsable GetParent(IBrowsable child)
        {
            return m_GenericBrowser.GetParent(child);
        }

        /// <summary>
        /// Gets the real property name for the specified property name of a given Browsable
        /// </summary>
        /// <param name="browsable">The browsable.</param>
        /// <param name="propertyName">The property name to be resolved.</param>
        /// <returns>The real property name.</returns>
        public string GetRealPropertyName(IBrowsable browsable, string propertyName)
        {
            return m_GenericBrowser.GetRealAttributeName(browsable, propertyName);
        }

        /// <summary>
        /// Determines whether the specified parent has children.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <returns>
        ///   <c>true</c> if the specified parent has children; otherwise, <c>false</c>.
        /// </returns>
        public bool HasChildren(IBrowsable parent)
        {
            // Leaves are rejected before any chart is counted. Here parent is cast directly to
            // IDomainObject, unlike GetChildren, which maps it first.
            if (!m_GenericBrowser.IsLeaf(parent))
            {
                var containerObject = parent as IDomainObject;
                if (containerObject == null && parent is DomainObjectBrowsable browsable)
                {
                    containerObject = browsable.GetService<IDomainObject>();
                }
                if (DomainObjectTools.IsTypeOf(containerObject, ChartContainerObjectType))          // only container of the CHART-LIBRARY
                {
                    var chart = new UChartContainer(containerObject);               // two libraries otherwise!
                    // Counts charts without building the dynamic collection.
                    return chart.NumberOfCharts > 0;
                }
            }

            return false;
        }
        #endregion IBrowsableProvider

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// m_GenericBrowser and the list are cleared, so GetParent, GetRealPropertyName,
        /// HasChildren and GetChildren on a chart container fail after Dispose.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                foreach (var curEvent in m_ObservedCollections)
                {
                    (curEvent as SequenceDynamicBrowsableCollection)?.Dispose();
                }

                m_ObservedCollections.Clear();
                m_ObservedCollections = null;
                m_GenericBrowser = null;
                // Free managed resources
            }
        }
        #endregion

        #region private attributes, constants etc.
        private const int ChartContainerObjectType = 1;

        private readonly BrowsableGridEnvironment m_Environment;

        private IGenericBrowser m_GenericBrowser;

        private IList<IBrowsableCollectionEvents> m_ObservedCollections;

        #endregion
    }
    #endregion
}

/*
 * Presents an additional-property domain object as a browsable editor row. The row has a read-only
 * name cell and a "Type" cell for the chosen additional property. On demand it also has two child
 * rows, Operator and Value, whose allowed entries depend on that chosen property. Edits in the
 * adapters reach the domain object by running an update workflow, which also records an undo
 * description. Changes raised by the domain object are copied back into the adapters. While an
 * undo is being mirrored, the m_EventContext field stops child-row edits from being sent back
 * again. Choosing a different additional property refreshes the completion lists, validators and
 * shown values of the Operator and Value rows. The class also answers service lookups, offers copy
 * but not cut, and unhooks its event handlers on Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Editor;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer;
using Siemens.Welrator.Testsuite.Base.UIL.Component.TypeConverter;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    /// <summary>
    /// Describes a styleguide user defined additional property. 
    /// </summary>
    internal class AdditionalProperty : IBrowsable, IBrowsableTypeInfo, IServiceProvider, IObjectScopeProvider, IClipboardSource, IClipboardFormattable, IDisposable
    {
        #region Fields

        /// <summary>
        /// Set once Dispose has run; Dispose uses it to make repeated calls do nothing, and
        /// IsDeleted reports it.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Wrapper around the parent browsable. Its Parent gives the copy scope, and
        /// UpdateAdditionalPropertyAttributes climbs two more ParentBrowsable levels above it to
        /// reach the object the workflow runs on.
        /// </summary>
        private readonly ParentBrowsable m_ParentBrowsable;
        /// <summary>
        /// Holds the top-level "Name" and "Type" adapters built in the constructor; the change
        /// handler on its "Type" adapter is removed in Dispose.
        /// </summary>
        private readonly IPropertyContainer m_Container;
        /// <summary>
        /// Holds the Operator and Value child rows. GetRelatedObjects fills it lazily, and Dispose
        /// sets it to null.
        /// </summary>
        private AdditionalPropertyChildCollection m_AdditionalPropertyChildCollection;

        /// <summary>
        /// Session looked up from the parent's working context; it supplies the working-context
        /// services and the workflow manager used for updates.
        /// </summary>
        private Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement.SessionInformation m_FactoryInstance;
        /// <summary>
        /// Source of every attribute value shown by the adapters and of the PropertyChanged
        /// notifications mirrored back into them.
        /// </summary>
        private IAdditionalPropertyDO m_AdditionalPropertyDo;
        /// <summary>
        /// Gate for child-row edits: AdditionalProperty_PropertyChanged writes back only while this
        /// is WorkflowExecution. AdditionalPropertyDo_PropertyChanged switches it to UndoAction
        /// while it copies undone values into the rows.
        /// </summary>
        private EventContext m_EventContext;
        /// <summary>
        /// Created on the first ICommonObjectIdSupport request in GetService and reused afterwards.
        /// </summary>
        private AdditionalPropertyBrowsableIdSupport m_CommonObjectIdSupport;
        /// <summary>
        /// Configuration input that GetEnumCollection uses to compute the allowed Operator and
        /// Value ids; the constructor rejects null.
        /// </summary>
        private readonly IConfigInput m_StyleguideConfigInput;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes new instance of additional property. 
        /// </summary>
        /// <param name="additionalPropertyDo"> References the styleguide additional property domain object.</param>
        /// <param name="parentBrowsable">parent browsable object</param>
        public AdditionalProperty(IAdditionalPropertyDO additionalPropertyDo, IBrowsable parentBrowsable, IConfigInput styleguideConfigInput)
        {
            // A null configuration stops construction at once with InvalidDataException, the same
            // error GetEnumCollection raises.
            m_StyleguideConfigInput = styleguideConfigInput ?? throw new InvalidDataException("Target-SG Configuration not available");
            // The parent must provide IWorkingContextProvider, because the session is resolved
            // from its working context.
            IWorkingContextProvider layoutEditingEnvironment = parentBrowsable.GetService<IWorkingContextProvider>();
            m_FactoryInstance = StyleguideManager.GetSessionInstance(layoutEditingEnvironment.WorkingContext);
            m_ParentBrowsable = new ParentBrowsable(parentBrowsable);
            // The adapters are built from the parameter because m_AdditionalPropertyDo is only
            // assigned on the next line; building them also sets m_EventContext to
            // WorkflowExecution.
            m_Container = new BasePropertyContainer(GetInitialAdditionalPropertyAttributeAdapter(additionalPropertyDo));
            m_AdditionalPropertyDo = additionalPropertyDo;
            // Stays empty until GetRelatedObjects is first asked for the properties relation.
            m_AdditionalPropertyChildCollection = new AdditionalPropertyChildCollection();
            // Keeps the adapters in step with changes to the domain object, including undo;
            // Dispose removes this subscription.
            m_AdditionalPropertyDo.PropertyChanged += new TestsuitePropertyChangedEventHandler(AdditionalPropertyDo_PropertyChanged);
            m_IsDisposed = false;
        }

        #endregion

        #region Implementation of IBrowsable

        /// <summary>
        /// Gets the browsable type information.
        /// </summary>
        /// <returns>Returns this instance.</returns>
        public IBrowsableTypeInfo GetBrowsableType()
        {
            // The instance serves as its own type information; the IBrowsableTypeInfo members
            // below are explicit implementations.
            return this;
        }

        /// <summary>
        /// Returns the browsable object corresponding to the property "collection" encoded in the parameters. 
        /// </summary>
        /// <param name="relationNames">List of relation name, always containing null for getting the editor cell text.</param>
        /// <param name="filter">Always containing null.</param>
        /// <param name="sorter">Always containing null.</param>
        /// <param name="preloadAttributes">Not used in the program.</param>
        /// <param name="collectionBehavior">Always containing "Preload".</param>
        /// <returns>Returns the BrowsableCollectionObject.</returns>
        public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            // Only the first relation name is examined. For "AdditionalPropertyPropertiesRelation"
            // the method builds two child rows once, Operator first and then Value. Each row has a
            // read-only label cell and an editable cell limited to the ids GetEnumCollection
            // allows for the current additional property. Any other name returns the collection as
            // it stands, which is empty until the properties relation has been requested.
            if (relationNames == null)
            {
                throw new ArgumentNullException("relationNames");
            }

            if (relationNames[0] == "AdditionalPropertyPropertiesRelation")
            {
                // Rows are built only once. Later changes of the chosen additional property
                // refresh these same rows through
                // SetupOperatorAndValueIntellisenseOnPropertyChange instead of rebuilding them.
                if (m_AdditionalPropertyChildCollection.Count != 0)
                {
                    return m_AdditionalPropertyChildCollection;
                }

                // New rows start in the mode where their edits are written to the domain object.
                m_EventContext = EventContext.WorkflowExecution;
                // The allowed operators depend on the domain object's current "AdditionalProperty"
                // attribute.
                List<string> operatorEditorItemCollection = GetEnumCollection("Operator", m_StyleguideConfigInput);
                IConfigObject operatorConfigObject = StyleguideConfig.Instance.ConfigObjects["AdditionalPropertyOperatorConfig"];             
            
                // The editable cell shows the stored "Operator" id converted to a localized string
                // through the operator config items. The same allowed list drives completion and
                // the list validator.
                var propertyAdapters = CreateChildRowPropertyAdapters(new MultiLanguageString("Operator", typeof(EditorResource)),
                    m_AdditionalPropertyDo.Attributes["Operator"].ConvertToMultiLanguageString(operatorConfigObject.ConfigItems, operatorConfigObject.ResourceType),
                    new TestsuiteSolutionProvider(operatorEditorItemCollection, operatorConfigObject.ResourceType),
                    new ListValidator(false, false, true),
                    this,
                    operatorEditorItemCollection,
                    "Operator",
                    operatorConfigObject.ResourceType);

                AdditionalPropertyChildRow additionalPropertyRow = new AdditionalPropertyChildRow(this, propertyAdapters);
                // Edits in this row's editable cell go to AdditionalProperty_PropertyChanged,
                // which sends them to the domain object through the update workflow.
                additionalPropertyRow.GetService<IPropertyContainer>()["Type"].PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(AdditionalProperty_PropertyChanged);
                m_AdditionalPropertyChildCollection.Add(additionalPropertyRow);

                // Same steps as the Operator row, using the value config and the domain object's
                // "Value" attribute.
                List<string> valueEditorItemCollection = GetEnumCollection("Value", m_StyleguideConfigInput);
                IConfigObject valueConfigObject = StyleguideConfig.Instance.ConfigObjects["AdditionalPropertyValueConfig"];
               
                var valuePropertyAdapters = CreateChildRowPropertyAdapters(new MultiLanguageString("Value", typeof(EditorResource)),
                    m_AdditionalPropertyDo.Attributes["Value"].ConvertToMultiLanguageString(valueConfigObject.ConfigItems, valueConfigObject.ResourceType),
                    new TestsuiteSolutionProvider(valueEditorItemCollection, valueConfigObject.ResourceType),
                    new ListValidator(false, false, true),
                    this,
                    valueEditorItemCollection,
                    "Value",
                    valueConfigObject.ResourceType);

                AdditionalPropertyChildRow additionalPropertyValueRow = new AdditionalPropertyChildRow(this, valuePropertyAdapters);               
                // The Value row's editable cell uses the same handler as the Operator row; the
                // handler tells the two apart by the adapter's internal name.
                additionalPropertyValueRow.GetService<IPropertyContainer>()["Type"].PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(AdditionalProperty_PropertyChanged);
                m_AdditionalPropertyChildCollection.Add(additionalPropertyValueRow);
            }

            return m_AdditionalPropertyChildCollection;
        }

        /// <summary>
        /// Not used in any browsable class (standard: IobjectBrowsable return false).
        /// </summary>
        bool IBrowsable.IsLink
        {
            get { return false; }
        }

        /// <summary>
        /// Get the IsDeleted property.
        /// </summary>
        bool IBrowsable.IsDeleted
        {
            // Becomes true once Dispose has run, so a disposed instance reports itself as deleted.
            get { return m_IsDisposed; }
        }

        /// <summary>
        ///  Get the SupportsMultiRelationQuery property.
        /// </summary>
        bool IBrowsable.SupportsMultiRelationQuery
        {
            get { return false; }
        }

        #endregion

        #region Implementation of IBrowsableTypeInfo

        /// <summary>
        /// Gets the name of the type.
        /// </summary>
        string IBrowsableTypeInfo.TypeName
        {
            get
            {
                // Also returned by the public Type property used for clipboard descriptions.
                return "Styleguide.Browsable.AdditionalProperty";
            }
        }

        /// <summary>
        /// Gets the localized name of the type.
        /// </summary>
        /// <param name="plural">if set to <c>true</c> the plural form of the name will be returned.</param>
        /// <returns>
        /// Returns the localized type name.
        /// </returns>
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
        {
            // The plural flag is ignored, so singular and plural requests get the same default
            // name.
            return new MultiLanguageString(Siemens.Welrator.Testsuite.Styleguide.Common.EditorResource.Default_AdditionalProperty);
        }

        /// <summary>
        /// Gets all base types.
        /// </summary>
        /// <returns>
        /// Returns the base types.
        /// </returns>
        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
        {
            //  Style guide additional : There is no branching of base types.
            return new IBrowsableTypeInfo[0];
        }

        /// <summary>
        /// Gets the name of the name attribute.
        /// </summary>
        /// <returns>
        /// Returns the name of the name attribute.
        /// </returns>
        string IBrowsableTypeInfo.GetNameOfNameAttribute()
        {
            return "Name";
        }

        /// <summary>
        /// Gets the localized name of attribute.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>Returns the localized attribute name.</returns>
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
        {
            // No localization lookup is done: the raw attribute name is converted directly, so
            // "Operator" is shown as "Operator".
            return (MultiLanguageString)attributeName;
        }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        ImageResource IBrowsableTypeInfo.GetIcon()
        { 
            // No icon is supplied for this type.
            return null;
        }

        #endregion

        #region Implementation of IServiceProvider

        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <param name="serviceType">An object that specifies the type of service object to get.</param>
        /// <returns>
        /// A service object of type serviceType.-or- null if there is no service object of type serviceType.
        /// </returns>
        object IServiceProvider.GetService(Type serviceType)
        {
            // Services are matched by exact type equality, so asking for a base or derived type of
            // any listed type returns null. The two working-context entries come from the session
            // resolved in the constructor.
            if (typeof(IWorkingContextProvider) == serviceType)
            {
                return m_FactoryInstance.WorkingContextProvider;
            }
            if (typeof(IWorkingContext) == serviceType)
            {
                return m_FactoryInstance.ViewWorkingContext;
            }
            if (typeof(IPropertyContainer) == serviceType)
            {
                return m_Container;
            }
            // Both the general domain-object interface and the specific one return the same
            // object; UpdateAdditionalPropertyAttributes obtains the domain object this way.
            if (typeof(IDomainObject) == serviceType || typeof(IAdditionalPropertyDO) == serviceType)
            {
                return m_AdditionalPropertyDo;
            }
            if (typeof(IBrowsable) == serviceType)
            {
                return this;
            }
            // Exposes the parent wrapper. UpdateAdditionalPropertyAttributes asks ancestor objects
            // for this same service to climb the tree.
            if (typeof(ParentBrowsable) == serviceType)
            {
                return m_ParentBrowsable;
            }
            if (typeof(AdditionalPropertyChildCollection) == serviceType)
            {
                return m_AdditionalPropertyChildCollection;
            }
            if (typeof(IObjectScopeProvider) == serviceType)
            {
                return this;
            }
            if (typeof(ICommonObjectIdSupport) == serviceType)
            {
                // Created on the first request and cached in the field for later calls.
                return m_CommonObjectIdSupport ?? (m_CommonObjectIdSupport = new AdditionalPropertyBrowsableIdSupport());
            }
            if (typeof(IClipboardSource) == serviceType)
            {
                return this;
            }

            // Any type not listed above gives null, the IServiceProvider convention for an
            // unsupported service.
            return null;
        }

        #endregion

        #region Implementation of ICopyCutDragSource

        private void ProvideClipboardData(IFormatterCache formatterCache)
        {
            // Adds this object to the cache's writable independent formatter under the common
            // clipboard role. The cast expects the cache to hand back that formatter type.
            if (formatterCache == null)
            {
                throw new ArgumentNullException("formatterCache");
            }
          
            IIndependentFormatter formatter = (IIndependentFormatter)formatterCache.GetWritableFormatter(typeof(IIndependentFormatter));
            formatter.Add(this, ClipboardObjectRoles.Common, null);
        }

        #endregion
        #region Implementation of ICopyCutDragObject

        /// <summary>
        /// Gets a value indicating whether this instance is scope root.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is scope root; otherwise, <c>false</c>.
        /// </value>
        public bool IsScopeRoot
        {
            // Never a scope root, so ScopePath never adds this object's own scope.
            get { return false; }
        }

        /// <summary>
        /// Gets the scope.
        /// </summary>
        /// <value>The scope.</value>
        public ObjectScope Scope
        {
            // Uses the scope of the parent browsable rather than a scope of its own.
            get { return ObjectScope.FromObject(m_ParentBrowsable.Parent); }
        }

        /// <summary>
        /// Gets the scope path.
        /// </summary>
        /// <value>The scope path.</value>
        public ObjectScopePath ScopePath
        {
            get
            {
                // Starts from the parent's path, or from an empty path when the parent yields
                // none.
                ObjectScopePath objectScopePath = ObjectScopePath.FromObject(m_ParentBrowsable.Parent) ?? new ObjectScopePath();
                IObjectScopeProvider scopeProvider = this;
                // IsScopeRoot is always false here, so the parent's path is returned unchanged.
                if (scopeProvider.IsScopeRoot)
                {
                    objectScopePath.Add(scopeProvider.Scope);
                }
                return objectScopePath;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can be cut.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can be cut; otherwise, <c>false</c>.
        /// </value>
        public bool CanCut
        {
            // Cut is refused; ProvideCutData throws NotSupportedException to match.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can be copied.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can be copied; otherwise, <c>false</c>.
        /// </value>
        public bool CanCopy
        {
            // Copy is allowed and is served by ProvideCopyData.
            get { return true; }
        }

        /// <summary>
        /// Provides the copy data.
        /// </summary>
        /// <param name="formatterCache">The formatter cache.</param>
        /// <param name="byRef">if set to <c>true</c> [by ref].</param>
        public void ProvideCopyData(IFormatterCache formatterCache, bool byRef)
        {
            // The byRef flag has no effect: by-reference and by-value copies register the same
            // data.
            if (formatterCache == null)
            {
                throw new ArgumentNullException("formatterCache");
            }

            ProvideClipboardData(formatterCache);
        }

        /// <summary>
        /// Provides the cut data.
        /// </summary>
        /// <param name="formatterCache">The formatter cache.</param>
        /// <param name="byRef">if set to <c>true</c> [by ref].</param>
        public void ProvideCutData(IFormatterCache formatterCache, bool byRef)
        {
            // Cut is not supported, consistent with CanCut returning false.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Begins the drag.
        /// </summary>
        /// <param name="formatterCache">The formatter cache.</param>
        public DragDropEffects DoBeginDrag(IFormatterCache formatterCache)
        {
            // Allows every drag effect without writing anything into the formatter cache.
            return DragDropEffects.All;
        }

        /// <summary>
        /// Gets the name of the object resolver.
        /// </summary>
        /// <value>The object resolver name.</value>
        public string ObjectResolver
        {
            // Resolver name reported alongside the CORef id that Render writes.
            get { return "AdditionalPropertyBrowsableCommonObjectIDResolver"; }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public string Type
        {
            // Same string as IBrowsableTypeInfo.TypeName.
            get { return ((IBrowsableTypeInfo)this).TypeName; }
        }

        /// <summary>
        /// Renders the specified object description.
        /// </summary>
        /// <param name="objectDescription">The object description.</param>
        public void Render(XmlWriter objectDescription)
        {
            if (objectDescription == null)
            {
                throw new ArgumentNullException("objectDescription");
            }

            // Writes only the domain object's Id, as the CORef attribute on the writer's current
            // element; no attribute values are written.
            string id = ((IDomainObject)m_AdditionalPropertyDo).Id;
            objectDescription.WriteAttributeString("CORef", id);
        }

        #endregion
        #region Private

        /// <summary>
        /// Creates the PropertyAdapaters.
        /// </summary>
        private IEnumerable<IPropertyAdapter> CreateChildRowPropertyAdapters(MultiLanguageString nameColumnValue, MultiLanguageString typeColumnValue, IAutoCompletionSolutionProvider solutionProvider, IPropertyValidateValue validator, IBrowsable parentBrowsable, List<string> uiCollection, string internalAdapterName, Type resourceType)
        {
            // Each child row gets two cells: a read-only label cell with no converter, provider or
            // validator, and an editable cell with completion and validation. internalAdapterName
            // ("Operator" or "Value") names the domain attribute that later handlers read back
            // through the adapter's PropertyAdapterName.
            var nameColumn = new MultiLanguagePropertyAdapter("Name", nameColumnValue, null, null, null, parentBrowsable, "Name", uiCollection, resourceType);
            nameColumn.SetReadOnly(true);

            // The editable cell is named "Type" in every child row; the handlers and Dispose look
            // it up by that key.
            var typeColumn = new MultiLanguagePropertyAdapter("Type", typeColumnValue, null, solutionProvider, validator, parentBrowsable, internalAdapterName, uiCollection, resourceType);
        
            return new[] { nameColumn, typeColumn };
        }

        private IEnumerable<IPropertyAdapter> GetInitialAdditionalPropertyAttributeAdapter(IAdditionalPropertyDO additionalPropertyDo)
        {
            // Runs during construction, so this sets the initial context to WorkflowExecution.
            m_EventContext = EventContext.WorkflowExecution;

            string propertyNameId = "Name";
            // The top-level name cell shows a fixed default label resource, not a value taken from
            // the domain object.
            MultiLanguageString nameColumnValue = MultiLingualStringUtility.ConvertToMultiLanguageString("Default_AdditionalProperty", new List<string>() { "Default_AdditionalProperty" }, typeof(EditorResource));
            MultiLanguagePropertyAdapter nameAdapter = new MultiLanguagePropertyAdapter(propertyNameId, nameColumnValue, new MultiLanguageConverter(), null, null, this, "Name", new List<string>() { "Default_AdditionalProperty" }, typeof(EditorResource));
            nameAdapter.SetReadOnly(true);

            // The Type cell offers the full list of additional-property ids from this config.
            // Unlike the child rows, its list does not depend on any other value.
            IConfigObject additionalPropertyAttributeConfig = StyleguideConfig.Instance.ConfigObjects["AdditionalPropertyAttributeConfig"];           
            MultiLanguagePropertyAdapter typeAdapter = new MultiLanguagePropertyAdapter(
                "Type",
                additionalPropertyDo.Attributes["AdditionalProperty"].ConvertToMultiLanguageString(additionalPropertyAttributeConfig.ConfigItems, additionalPropertyAttributeConfig.ResourceType),
                new MultiLanguageConverter(),
                new TestsuiteSolutionProvider(additionalPropertyAttributeConfig.ConfigItems,additionalPropertyAttributeConfig.ResourceType),
                new ListValidator(false, false, true), this,
                "AdditionalProperty",
                additionalPropertyAttributeConfig.ConfigItems,
                additionalPropertyAttributeConfig.ResourceType);

            // Changes of the chosen additional property are handled by
            // AdditionalPropertyTypePropertyAdapter_PropertyChanged; Dispose removes this
            // subscription.
            typeAdapter.PropertyChanged += AdditionalPropertyTypePropertyAdapter_PropertyChanged;

            return new List<IPropertyAdapter>() { nameAdapter, typeAdapter };
        }

        private void AdditionalPropertyTypePropertyAdapter_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            // Runs when the top-level Type cell changes. The selected id is compared with the
            // domain attribute named by the adapter ("AdditionalProperty"). Only a different id
            // starts the update workflow, so reloading the cell from the domain object issues no
            // further update. The Operator and Value rows are refreshed either way, because their
            // allowed lists depend on this attribute.
            IPropertyAdapter additionalPropertyTypePropertyAdapter = (IPropertyAdapter)sender;         
            IMultiLanguageAdapterInformation adapterInfo = additionalPropertyTypePropertyAdapter.GetService<IMultiLanguageAdapterInformation>();         
            string attributeValueId = adapterInfo.PropertyId;

            if (attributeValueId != m_AdditionalPropertyDo.Attributes[adapterInfo.PropertyAdapterName])
            {
                UpdateAdditionalPropertyAttributes(attributeValueId, additionalPropertyTypePropertyAdapter);
            }
            SetupOperatorAndValueIntellisenseOnPropertyChange();
        }

        private void SetupOperatorAndValueIntellisenseOnPropertyChange()
        {
            // These config objects convert the stored Operator and Value ids into display strings.
            IConfigObject operatorConfig = StyleguideConfig.Instance.ConfigObjects["AdditionalPropertyOperatorConfig"];
            IConfigObject valueConfig = StyleguideConfig.Instance.ConfigObjects["AdditionalPropertyValueConfig"];
         
            // Does nothing when GetRelatedObjects has not yet built the child rows.
            foreach (AdditionalPropertyChildRow child in m_AdditionalPropertyChildCollection)
            {
                MultiLanguagePropertyAdapter propertyType = (MultiLanguagePropertyAdapter)child.GetService<IPropertyContainer>()["Type"];
                // Each row is recognized by its editable cell's adapter name, not by its position
                // in the collection.
                if (propertyType.PropertyAdapterName == "Operator")
                {
                    List<string> operatorEnumCollection = GetEnumCollection("Operator", m_StyleguideConfigInput);
                    // Replaces the completion provider, validator and item list with the ids
                    // allowed for the current additional property, then reloads the shown value
                    // from the domain object.
                    propertyType.ModifyProviders(new TestsuiteSolutionProvider(operatorEnumCollection, operatorConfig.ResourceType), new ListValidator(false, false, true), operatorEnumCollection);
                    propertyType.PropertyValue = m_AdditionalPropertyDo.Attributes["Operator"].ConvertToMultiLanguageString(operatorConfig.ConfigItems, operatorConfig.ResourceType);
                }
                if (propertyType.PropertyAdapterName == "Value")
                {
                    // Same refresh for the Value row, using the value config and the "Value"
                    // attribute.
                    List<string> valueEnumCollection = GetEnumCollection("Value", m_StyleguideConfigInput);
                    propertyType.ModifyProviders(new TestsuiteSolutionProvider(valueEnumCollection, valueConfig.ResourceType), new ListValidator(false, false, true), valueEnumCollection);
                    propertyType.PropertyValue = m_AdditionalPropertyDo.Attributes["Value"].ConvertToMultiLanguageString(valueConfig.ConfigItems, valueConfig.ResourceType);                  
                }
            }
        }

        private List<string> GetEnumCollection(string context, IConfigInput styleguideConfigInput)
        {
            // Returns the ids allowed for "Operator" or "Value", given the domain object's current
            // "AdditionalProperty" id. It uses the dependency that the config input builds, under
            // "AdditionalProperties", between the attribute config and the operator or value
            // config. Example: if the stored attribute is id A and the dependency maps A to [B,
            // C], the result is [B, C]. If A has no entry the result is empty, and any other
            // context string also yields an empty list.
            if (styleguideConfigInput == null)
            {
                throw new InvalidDataException("Target-SG Configuration not available");
            }
            IConfigObject operatorConfig = StyleguideConfig.Instance.ConfigObjects["AdditionalPropertyOperatorConfig"];
            IConfigObject additionalPropertyAttributeConfig = StyleguideConfig.Instance.ConfigObjects["AdditionalPropertyAttributeConfig"];
            IConfigObject valueConfig = StyleguideConfig.Instance.ConfigObjects["AdditionalPropertyValueConfig"];

            switch (context)
            {
                case "Operator":
                    List<string> operatorList = new List<string>();
                    // The dependency dictionary is requested again on each call, so it follows the
                    // current attribute value and configuration.
                    Dictionary<string, List<string>> operatorDictionary = styleguideConfigInput.GetEnumDependency("AdditionalProperties", additionalPropertyAttributeConfig, operatorConfig);
                    if (operatorDictionary.ContainsKey(m_AdditionalPropertyDo.Attributes["AdditionalProperty"]))
                    {
                        operatorList = operatorDictionary[m_AdditionalPropertyDo.Attributes["AdditionalProperty"]];
                    }
                    return operatorList;

                case "Value":
                    List<string> valueList = new List<string>();
                    Dictionary<string, List<string>> valueDictionary = styleguideConfigInput.GetEnumDependency("AdditionalProperties", additionalPropertyAttributeConfig, valueConfig);
                    if (valueDictionary.ContainsKey(m_AdditionalPropertyDo.Attributes["AdditionalProperty"]))
                    {
                        valueList = valueDictionary[m_AdditionalPropertyDo.Attributes["AdditionalProperty"]];
                    }
                    return valueList;

                default:
                    return new List<string>();
            }

        }

        /// <summary>
        /// Undoing change in concrete domain object when the AdditionalProperty values are changed inside the additional property domain object,
        /// update the values in additional property browsable class only.
        /// </summary>
        /// <param name="sender">Sender event instance.</param>
        /// <param name="e">PropertyChangedEventArgs instance.</param>
        private void AdditionalPropertyDo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {          
            // To suppress PropertyChanged event when we set Values in AdditionalPropertyBrowsable from AdditionalPropertyDO.
            IAdditionalPropertyDO additionalPropertyDo = (IAdditionalPropertyDO)sender;
            // Copies domain changes into the top-level adapters. It takes one snapshot of those
            // adapters, then matches each modified attribute name against their internal names.
            // Operator and Value have no top-level adapter, so they are skipped here and reach the
            // child rows only on the undo path below.
            List<IPropertyAdapter> additionalPropertyPaCollection = m_Container.Properties.Select(property => m_Container[property]).ToList();
          
            IMultiLanguageAdapterInformation multiLanguageAdapterInformation;
            foreach (string modifiedAttribute in e.ModifiedAttributes)
            {
                IPropertyAdapter modifiedPropertyAdapter = null;
          
                foreach (IPropertyAdapter additionalPropertyPropertyAdapter in additionalPropertyPaCollection)
                {
                if (additionalPropertyPropertyAdapter.GetService<IAdapterInternalInformation>().PropertyAdapterName == modifiedAttribute)
                    {
                        modifiedPropertyAdapter = additionalPropertyPropertyAdapter;
                        break;
                    }
                }

                if (modifiedPropertyAdapter != null)
                {
                    multiLanguageAdapterInformation = modifiedPropertyAdapter.GetService<IMultiLanguageAdapterInformation>();

                    // MultiLanguageString adapters get the stored id converted through the
                    // adapter's own id list and resource type; other adapters receive the raw
                    // stored string.
                    if (modifiedPropertyAdapter.PropertyType == typeof(MultiLanguageString))
                    {
                        modifiedPropertyAdapter.PropertyValue = additionalPropertyDo.Attributes[modifiedAttribute].ConvertToMultiLanguageString(multiLanguageAdapterInformation.IdCollection, multiLanguageAdapterInformation.ResourceType);
                    }
                    else
                    {
                        modifiedPropertyAdapter.PropertyValue = additionalPropertyDo.Attributes[modifiedAttribute];                       
                    }
                }
            }

            // Only undo notifications update the child rows. During that call the context is
            // UndoAction, so their change handler does not write the undone values back. The
            // context is then set to WorkflowExecution whatever the event's context was.
            if (e.Context == EventContext.UndoAction)
            {
                m_EventContext = EventContext.UndoAction;
                OnUndoOfAdditionalPropertyUpdate(e.ModifiedAttributes, additionalPropertyPaCollection);
            }
            m_EventContext = EventContext.WorkflowExecution;
        }

        private void OnUndoOfAdditionalPropertyUpdate(List<string> modifiedAttributes, List<IPropertyAdapter> additionalPropertyPaCollection)
        {
            // Casts the owner of the first top-level adapter back to AdditionalProperty; an owner
            // of any other type raises InvalidCastException.
            AdditionalProperty additionalProperty = additionalPropertyPaCollection[0].PropertyOwner as AdditionalProperty;
            if (additionalProperty == null)
            {
                throw new InvalidCastException();
            }

            // A changed additional property invalidates both child lists, so both rows are fully
            // refreshed and the per-attribute step below is not needed.
            if (modifiedAttributes.Contains("AdditionalProperty"))
            {
                SetupOperatorAndValueIntellisenseOnPropertyChange();
                return;
            }        

            // Otherwise, only rows whose editable cell names one of the modified attributes have
            // their stored value reloaded.
            foreach (AdditionalPropertyChildRow additionalPropertyRow in additionalProperty.m_AdditionalPropertyChildCollection)
            {
                var obj = additionalPropertyRow.GetService<IPropertyContainer>()["Type"];
                if (obj == null)
                {
                    // Every child row is required to have a "Type" adapter; a missing one raises
                    // InvalidOperationException.
                    throw new InvalidOperationException("adapter is null");
                }

                var adapterInfo = obj.GetService<IMultiLanguageAdapterInformation>();

                if (modifiedAttributes.Contains(adapterInfo.PropertyAdapterName))
                {
                    obj.PropertyValue = m_AdditionalPropertyDo.Attributes[adapterInfo.PropertyAdapterName].ConvertToMultiLanguageString(adapterInfo.IdCollection, adapterInfo.ResourceType);
                }
            }           
        }

        private void AdditionalProperty_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            // Child-row edit handler. It is ignored unless the context is WorkflowExecution, which
            // stops undo mirroring from starting new workflow calls.
            if (m_EventContext == EventContext.WorkflowExecution)
            {
                IPropertyAdapter childPropertyAdapter = (IPropertyAdapter)sender;
                IAdapterInternalInformation info = childPropertyAdapter.GetService<IAdapterInternalInformation>();
                IMultiLanguageAdapterInformation multiLanguageAdapterInformation = info as IMultiLanguageAdapterInformation;
                // Picks the id to store. For MultiLanguageString cells it is the selected
                // PropertyId, or null when the adapter information is not multi-language.
                // Otherwise it is the value's text; for example, a numeric value 5 becomes "5".
                string attributeValueId = childPropertyAdapter.PropertyType == typeof(MultiLanguageString) ? (multiLanguageAdapterInformation == null ? null : multiLanguageAdapterInformation.PropertyId) : childPropertyAdapter.PropertyValue.ToString();

                // An unchanged value stops here, so loading a cell from the domain object issues
                // no workflow.
                if (attributeValueId == m_AdditionalPropertyDo.Attributes[info.PropertyAdapterName])
                {
                    return;
                }
                UpdateAdditionalPropertyAttributes(attributeValueId, childPropertyAdapter);
            }
        }

        private bool UpdateAdditionalPropertyAttributes(string attributeValueId, IPropertyAdapter propertyAdapter)
        {          
            // Writes one attribute by running the "Ruleset.UpdateAdditionalProperty" workflow for
            // the owning rule instead of setting the domain object directly. It returns true only
            // when the workflow status is Success.
            var multiLanguageAdapterInfo = propertyAdapter.GetService<IMultiLanguageAdapterInformation>();
            string adapterName = multiLanguageAdapterInfo.PropertyAdapterName;
            List<string> idCollection = multiLanguageAdapterInfo.IdCollection;
            Type resourceType = multiLanguageAdapterInfo.ResourceType;
            IBrowsable styleguide = m_ParentBrowsable.Parent;
            // The platform wrapper is built from the ancestor two ParentBrowsable levels above the
            // parent browsable.
            IPlatformWrapper platformWrapper = new PlatformWrapper(styleguide.GetService<ParentBrowsable>().Parent.GetService<ParentBrowsable>().Parent);
            IAdditionalPropertyDO additionalPropertyDo = this.GetService<IAdditionalPropertyDO>();
            IRuleDO ruleDo = styleguide.GetService<IRuleDO>();
            IConfigObject additionalPropertyDefinitionConfig = StyleguideConfig.Instance.ConfigObjects["AdditionalPropertyDefinitionConfig"];
            // Payload: the adapter's internal name mapped to the new id, plus the domain object's
            // Id under "AdditionalPropertyDoId".
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                  { adapterName, attributeValueId},
                  { "AdditionalPropertyDoId", additionalPropertyDo.Id }
            };

            UndoDescription undodescription = new UndoDescription();
          
            undodescription.ResourceId = "Undo_Update";
            undodescription.ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name;
            undodescription.TypeName = typeof(Resources).FullName;
            // Undo text arguments, in order: the rule name, the localized attribute name, the old
            // value (read from the domain object before the workflow runs) and the adapter's new
            // display value.
            undodescription.SupportedValues = new object[]
                                                {
            
                                                    ruleDo.Name,
                                                    adapterName.ConvertToMultiLanguageString(additionalPropertyDefinitionConfig.ConfigItems, additionalPropertyDefinitionConfig.ResourceType),
                                                    additionalPropertyDo.Attributes[adapterName].ConvertToMultiLanguageString(idCollection, resourceType),
                                                    propertyAdapter.PropertyValue
                                                };

            // The command is addressed to the rule's Id and ParentId, not to the additional
            // property's.
            TestsuiteInformation information = new TestsuiteInformation
            {
                Id = ruleDo.Id,
                ParentId = ruleDo.ParentId,
                CommandId = "Testsuite.Update",
                Data = data,
                UndoDescription = undodescription
            };

            return (m_FactoryInstance.WorkflowManager.GetWorkflow("Ruleset.UpdateAdditionalProperty").Execute(platformWrapper, new List<TestsuiteInformation>() { information }, false).Status == Status.Success);
        }

        #region IDisposable Members

        /// <summary>
        /// Releases the resources used by the <see cref="AdditionalProperty"/> class.
        /// </summary>
        public void Dispose()
        {
            // The public Dispose always passes true to the private overload.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            // A second call returns at once; without this guard the loop below would fail, because
            // the collection is set to null on the first run.
            if (m_IsDisposed)
            {
                return;
            }
            foreach (AdditionalPropertyChildRow additionalPropertyChildRow in m_AdditionalPropertyChildCollection)
            {
                // Removing a newly created delegate for the same method and target unsubscribes
                // the one added earlier, because delegate equality compares target and method.
                additionalPropertyChildRow.GetService<IPropertyContainer>()["Type"].PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(AdditionalProperty_PropertyChanged);
            }
            // Unhooks the handler attached to the top-level Type adapter in
            // GetInitialAdditionalPropertyAttributeAdapter.
            m_Container["Type"].PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(AdditionalPropertyTypePropertyAdapter_PropertyChanged);
            m_AdditionalPropertyChildCollection.CleanUp();
            // From here on, GetService returns null for AdditionalPropertyChildCollection.
            m_AdditionalPropertyChildCollection = null;
            // Stops mirroring domain-object changes into adapters that are being released.
            m_AdditionalPropertyDo.PropertyChanged -= new TestsuitePropertyChangedEventHandler(AdditionalPropertyDo_PropertyChanged);
            // IsDeleted reports true from this point on.
            m_IsDisposed = true;
        }

        #endregion
        #endregion
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.CommonServices.ValueResolution;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.UserInterfaceControl;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.ClipboardSupport;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    /// <summary>
    /// Represents the Rule browsable 
    /// </summary>
    internal class Rule : IBrowsable, IBrowsableTypeInfo, IServiceProvider, IObjectScopeProvider,
        IClipboardFormattable, IDisposable
    {
        #region Properties and Fields

        /// <summary>
        /// Styleguide Configuration Input object
        /// </summary>
        private readonly IConfigInput m_StyleguideConfigInput;

        /// <summary>
        /// FactoryInstance refers to the session information provided by the StyleguideManager class.
        /// </summary>
        private readonly SessionInformation m_FactoryInstance;

        /// <summary>
        /// Parent browsable refers to the parent of Rule browsable.
        /// </summary>
        private readonly ParentBrowsable m_ParentBrowsable;

        /// <summary>
        /// Container for property members
        /// </summary>
        private readonly IPropertyContainer m_Container;

        /// <summary>
        /// Rule Attribute Collection contains all properties which are shown on editor and content browser.
        /// </summary>
        private RuleAttributeCollection m_RuleAttributeCollection;

        /// <summary>
        /// AdditionalPropertyCollection contains all the additional property
        /// </summary>
        private AdditionalPropertyCollection m_AdditionalPropertyCollection;

        /// <summary>
        /// ICommonObjectIdSupport instance
        /// </summary>
        private ICommonObjectIdSupport m_CommonObjectIdSupport;

        /// <summary>
        /// The ClipboardSupport object of the provider.
        /// </summary>
        private Styleguide.UIL.BrowsableMgmt.ClipboardSupport.RuleClipboardSupport m_ClipboardSupport;

        /// <summary>
        /// Flag determines whether object is disposed or not.
        /// </summary>
        private bool m_Disposed;

        /// <summary>
        /// RuleBrowsableManager instance
        /// </summary>
        private readonly RuleBrowsableManager m_RuleBrowsableManager;

        /// <summary>
        /// Returns the collection as last built. It stays empty until the "RulesPropertiesRelation"
        /// relation is queried.
        /// </summary>
        internal BrowsableCollection RuleProperties
        {
            get { return m_RuleAttributeCollection; }
        }

        /// <summary>
        /// Recreates the collection on demand whenever the field is null.
        /// </summary>
        internal AdditionalPropertyCollection AdditionalPropertyCollection
        {
            get { return m_AdditionalPropertyCollection ??= new AdditionalPropertyCollection(this, m_StyleguideConfigInput); }
        }

        /// <summary>
        /// Rule Domain Object
        /// </summary>
        private IRuleDO m_RuleDo;

        #endregion

        #region CTOR / DTOR

        /// <summary>
        /// Object Data Provider constructor.
        /// </summary>
        /// <param name="ruleDo">Rule Domain Object</param>
        /// <param name="parentBrowsable">parent browsable</param>
        /// <param name="styleguideConfigInput">StyleguideConfigInput instance</param>
        internal Rule(IRuleDO ruleDo, IBrowsable parentBrowsable, IConfigInput styleguideConfigInput)
        {
            // The parent must supply an IWorkingContextProvider, because the session is looked up
            // by its working context.
            var workingContextProvider = parentBrowsable.GetService<IWorkingContextProvider>();
            m_FactoryInstance = StyleguideManager.GetSessionInstance(workingContextProvider.WorkingContext);
            m_ParentBrowsable = new ParentBrowsable(parentBrowsable);

            // Construction stops here without a configuration, before the manager and collections
            // that take it are created.
            m_StyleguideConfigInput =
                styleguideConfigInput ?? throw new InvalidDataException("Target-SG Configuration not available");

            m_RuleDo = ruleDo;
            // The manager is built before the container because the container's initial adapters
            // come from it.
            m_RuleBrowsableManager = new RuleBrowsableManager(this, styleguideConfigInput);
            //initializes the container with all property adapters
            m_Container = new BasePropertyContainer(m_RuleBrowsableManager.GetInitialRulePropertyAdapter(ruleDo));

            // Initialize Empty Rule Attribute collection for first time.
            //Load the Rule Attributes only when it is required i.e., while opening the Editor or selecting in Content browser.
            m_RuleAttributeCollection = new RuleAttributeCollection(ruleDo.Attributes["Type"]);

            //Initialize additional property collection
            m_AdditionalPropertyCollection = new AdditionalPropertyCollection(this, styleguideConfigInput);


            // This subscription keeps the editor's property adapters in step with the domain
            // object, undo included. Dispose removes it.
            m_RuleDo.PropertyChanged += RuleDomain_PropertyChanged;

            m_Disposed = false;
        }

        #endregion

        #region IBrowsable Members

        bool IBrowsable.IsLink
        {
            get { return false; }
        }

        bool IBrowsable.IsDeleted
        {
            // A disposed rule reports itself as deleted.
            get { return this.m_Disposed; }
        }

        bool IBrowsable.SupportsMultiRelationQuery
        {
            get { return false; }
        }

        IBrowsableTypeInfo IBrowsable.GetBrowsableType()
        {
            return this;
        }

        /// <summary>
        /// Only the first relation name is looked at; any further names are ignored.
        /// </summary>
        IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter,
            IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            if (relationNames == null)
                throw new ArgumentNullException(nameof(relationNames));

            //ReverseFromRuleset: Reverse relation from Rule to Ruleset set
            //Currently is only needed to support the Parent_Rule_Copy workflow.
            if (relationNames[0] == "ReverseFromRuleset")
            {
                //the parent browsable is a Ruleset, which always has at least one rule (i.e. this rule),
                //so it is considered to be "non-empty"
                var resultCollection = new BrowsableCollection(BrowsableCollectionBehavior.NonEmptyNonReadonly)
                    { m_ParentBrowsable.Parent };
                // A new collection is built on each call and holds only the parent.
                return resultCollection;
            }

            //RulesPropertiesRelation: Relation between a rule browsable and property browsable
            if (relationNames[0] == "RulesPropertiesRelation")
            {
                // No need to load again if it is loaded and NO new attribute is added
                if (m_RuleAttributeCollection.Count != 0 &&
                    m_RuleAttributeCollection.RuleType == m_RuleDo.Attributes["Type"])
                {
                    // The cached rows are reused only when they are non-empty and were built for
                    // the rule's current Type. A load that yields no rows is therefore repeated on
                    // every query.
                    return m_RuleAttributeCollection;
                }
                else //Need to rebuild the rule attribute collection. This is only required for the first time
                {
                    // The collection is replaced rather than cleared, so references handed out
                    // earlier keep the old rows.
                    m_RuleAttributeCollection = new RuleAttributeCollection(m_RuleDo.Attributes["Type"]);
                    //Change the event context to Fetch 
                    m_RuleBrowsableManager.EventContext = EventContext.WorkflowExecution;

                    // The manager is switched to Fetch before loading, so the values read here run
                    // under the Fetch context and not as edits.
                    var ruleProperties = m_RuleBrowsableManager.LoadRuleProperties();
                    foreach (IBrowsable prop in (IEnumerable)ruleProperties)
                    {
                        m_RuleAttributeCollection.Add(prop);
                    }

                    return m_RuleAttributeCollection;
                }
            }

            //RulesAdditionalPropertiesRelation: Relation between a rule browsable and additional property browsable
            if (relationNames[0] == "RulesAdditionalPropertiesRelation")
            {
                // Returns the collection as it stands; nothing is reloaded for this relation.
                return m_AdditionalPropertyCollection;
            }

            // An unknown relation name gets a new empty collection rather than null.
            return new BrowsableCollection(BrowsableCollectionBehavior.NonEmptyNonReadonly);
        }

        #endregion

        /// <summary>
        /// Update PropertyAdapters with the modified attribute values of the rule domain object.
        /// </summary>
        /// <param name="sender">IRuleDO</param>
        /// <param name="e">PropertyChangedEventArgs</param>
        private void RuleDomain_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender must be the rule domain object, otherwise the cast throws.
            var ruleDomain = (IRuleDO)sender;
            // The adapter list is taken once per event and reused for every modified attribute and
            // for the undo post-processing.
            var rulePaCollection = m_Container.Properties.Select(property => m_Container[property]).ToList();

            // The context is switched before the adapter values below are written, so those writes
            // happen under Undo.
            if (e.Context == EventContext.UndoAction)
                m_RuleBrowsableManager.EventContext = EventContext.UndoAction;

            foreach (var attribute in e.ModifiedAttributes)
            {
                IPropertyAdapter propertyAdapter = null;

                // Adapters are matched by their internal adapter name and the first match wins.
                // Attributes with no adapter are skipped.
                foreach (var prop in rulePaCollection)
                {
                    if (prop.GetService<IAdapterInternalInformation>().PropertyAdapterName != attribute)
                    {
                        continue;
                    }

                    propertyAdapter = prop;
                    break;
                }

                if (null == propertyAdapter)
                {
                    continue;
                }

                switch (attribute)
                {
                    // Name comes from the Name property, not from the attribute dictionary.
                    case "Name":
                        propertyAdapter.PropertyValue = ruleDomain.Name;
                        break;
                    // Enabled is stored as text. Convert.ToBoolean accepts "True"/"False" in any
                    // case, turns null into false and throws FormatException on other text.
                    case "Enabled":
                        propertyAdapter.PropertyValue = Convert.ToBoolean(ruleDomain.Attributes[attribute]);
                        break;
                    default:
                        var pa = propertyAdapter.GetService<IMultiLanguageAdapterInformation>();

                        // Multi-language adapters receive the stored id converted with the
                        // adapter's own id list and resource type. All other adapters receive the
                        // raw string.
                        if (propertyAdapter.PropertyType == typeof(MultiLanguageString))
                        {
                            propertyAdapter.PropertyValue =
                                MultiLingualStringUtility.ConvertToMultiLanguageString(
                                    ruleDomain.Attributes[attribute], pa.IdCollection, pa.ResourceType);
                            break;
                        }

                        propertyAdapter.PropertyValue = ruleDomain.Attributes[attribute];
                        break;
                }
            }

            // Post-processing runs only after every adapter holds the undone value, so it sees the
            // complete state.
            if (e.Context == EventContext.UndoAction)
            {
                m_RuleBrowsableManager.EventContext = EventContext.UndoAction;
                //post processing after undo operation, during rule update.
                OnUndoOfRuleUpdate(e.ModifiedAttributes, rulePaCollection);
            }

            //Reset the context to fetch, so that the properties will not be changed if we do a modeless updation instead of making it dirty.
            m_RuleBrowsableManager.EventContext = EventContext.WorkflowExecution;
        }

        /// <summary>
        /// Post filtering operations, need to be performed during Undo operation for Rule update.
        /// 1. If the ObjectSelector is modified, then TypeSelector should be updated.
        /// 2. To execute the PropertyVisibilityCondition logic again, incase of Undo.
        /// </summary>
        /// <param name="modifiedAttributes">ilst of modified attributes</param>
        /// <param name="rulePaCollection">The list of property adapters</param>
        private void OnUndoOfRuleUpdate(List<string> modifiedAttributes, List<IPropertyAdapter> rulePaCollection)
        {
            // Only an undone ObjectSelector needs the intellisense of a MetaDataRule rebuilt. The
            // Type adapter's property id tells whether the rule is one.
            if (modifiedAttributes.Contains("ObjectSelector"))
            {
                var typeAdapter =
                    rulePaCollection.FirstOrDefault(x =>
                        x.GetService<IAdapterInternalInformation>().PropertyAdapterName == "Type");

                if (typeAdapter == null)
                {
                    // Without a Type adapter, the attribute-row refresh further down is skipped as
                    // well.
                    return;
                }

                if (typeAdapter.GetService<IMultiLanguageAdapterInformation>().PropertyId == "MetaDataRule")
                {
                    var rule = typeAdapter.PropertyOwner as Rule;
                    m_RuleBrowsableManager.MetaDataRule.SetupPropertyIntellisenseOnObjectSelectorChange(rule);
                    m_RuleBrowsableManager.MetaDataRule.SetupMetaConditionIntellisenseOnPropertychange(rule);
                }
            }

            // Runs on every undo, whether or not ObjectSelector changed.
            UpdatePropertyAdapterOnUndo(rulePaCollection, modifiedAttributes);
        }

        /// <summary>
        /// Update the RuleAttributePropertyAdaptors on Undo on Rule update. Update name will be handled in a special way in Rule_PropertyChanged method.
        /// 1. Update the LOV of ObjectSelectorEditor if it is changed the type value.
        /// </summary>
        ///  <param name="rulePaCollection">The list of property adapters</param>
        /// <param name="modifiedAttributes">list of modified attributes</param>
        private void UpdatePropertyAdapterOnUndo(List<IPropertyAdapter> rulePaCollection, List<string> modifiedAttributes)
        {
            // The first adapter's owner must be a Rule; any other owner throws
            // InvalidCastException.
            var rule = (IBrowsable)rulePaCollection[0].PropertyOwner as Rule;

            if (rule == null)
                throw new InvalidCastException();

            //handle typeselector
            if (modifiedAttributes.Contains("Type"))
            {
                //incase of undo of the Type attribute adaptor, then we have to reset the type selector
                m_RuleBrowsableManager.ModifyObjectSelectorTypeEditorCollection(rulePaCollection);

                // An undone Type rebuilds both selector lists and returns here, so the attribute
                // rows are not refreshed in that case.
                m_RuleBrowsableManager.ModifyTargetTypeEditorCollection(rulePaCollection);

                return;
            }

            // Every loaded attribute row carries its value in a "Type" adapter. A row without one
            // throws. If no rows have been loaded yet, nothing is updated.
            foreach (IBrowsable ruleAttribute in rule.RuleProperties)
            {
                var ruleAttributeAdapter = ruleAttribute.GetService<IPropertyContainer>()["Type"];

                if (null == ruleAttributeAdapter)
                {
                    throw new InvalidOperationException("ruleAdapter is null");
                }

                var piInfo = ruleAttributeAdapter.GetService<IMultiLanguageAdapterInformation>();

                // For a MetaDataRule only modified rows are touched. Property and
                // ViolationCondition also refresh the dependent condition intellisense and value,
                // and Value is written only while it is editable.
                if (m_RuleDo.Attributes["Type"] == "MetaDataRule")
                {
                    if (!modifiedAttributes.Contains(piInfo.PropertyAdapterName))
                    {
                        continue;
                    }

                    if (piInfo.PropertyAdapterName is "Property" or "ViolationCondition")
                    {
                        ruleAttributeAdapter.PropertyValue = MultiLingualStringUtility
                            .ConvertToMultiLanguageString(
                                m_RuleDo.Attributes[piInfo.PropertyAdapterName],
                                piInfo.IdCollection, piInfo.ResourceType);

                        m_RuleBrowsableManager.MetaDataRule.SetupMetaConditionIntellisenseOnPropertychange(rule);
                        m_RuleBrowsableManager.MetaDataRule.SetupMetadataValueOnConditionChange(rule);
                    }
                    else if (piInfo.PropertyAdapterName == "Value" && !ruleAttributeAdapter.ReadOnly)
                    {
                            // A read-only Value row keeps its current content.
                            ruleAttributeAdapter.PropertyValue = MultiLingualStringUtility
                                .ConvertToMultiLanguageString(
                                    m_RuleDo.Attributes[piInfo.PropertyAdapterName],
                                    piInfo.IdCollection, piInfo.ResourceType);
                    }

                    continue;
                }

                // For other rule types every modified row gets the stored id converted to its
                // display string.
                if (!modifiedAttributes.Contains(piInfo.PropertyAdapterName))
                {
                    continue;
                }

                ruleAttributeAdapter.PropertyValue = MultiLingualStringUtility
                    .ConvertToMultiLanguageString(
                        m_RuleDo.Attributes[piInfo.PropertyAdapterName],
                        piInfo.IdCollection, piInfo.ResourceType);
            }
        }

        #region IBrowsableTypeInfo Members

        /// <summary>
        /// Gets the TypeName
        /// </summary>
        string IBrowsableTypeInfo.TypeName
        {
            // This name also serves as the clipboard Type.
            get { return "Styleguide.Browsable.Rule"; }
        }

        /// <summary>
        /// Get Localized Type Name, IPropertyAdapter implementation Target condition
        /// </summary>
        /// <param name="plural">Is plural or not</param>
        /// <returns>localized type name</returns>
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
        {
            return MultiLingualStringUtility.ConvertToMultiLanguageString(
                Styleguide.Common.EditorResource.Default_Rule, null, null);
        }

        /// <summary>
        /// Class has its own type without hierarchy. 
        /// </summary>
        /// <returns>base types</returns>
        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
        {
            return Array.Empty<IBrowsableTypeInfo>();
        }

        /// <summary>
        /// Name Attribute of Target-Condition
        /// </summary>
        /// <returns>name of the name attribute</returns>
        string IBrowsableTypeInfo.GetNameOfNameAttribute()
        {
            return "Name";
        }

        /// <summary>
        /// Attribute Name of target Type-Condition 
        /// </summary>
        /// <param name="attributeName">attribute name</param>
        /// <returns>localized attribute name</returns>
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
        {
            // Attribute names are returned unlocalized through the implicit conversion from
            // string.
            return attributeName;
        }

        /// <summary>
        /// No Icon returned, because icon cannot be displayed in a property context. 
        /// </summary>
        /// <returns>image resource</returns>
        ImageResource IBrowsableTypeInfo.GetIcon()
        {
            //icon not needed in property context.
            return null;
        }

        #endregion
        
        /// <summary>
        /// Retrieves a service object with the specified type.
        /// Services can be retrieved Extension methods, i.e. BasicsExtensions.GetService
        /// </summary>
        /// <param name="serviceType">An object that specifies the type of service object to get.</param>
        /// <returns>A service object of the specified type, or null.</returns>
        object IServiceProvider.GetService(Type serviceType)
        {
            // Services are matched by exact type. Any type not listed here gives null.
            if (typeof(IWorkingContextProvider) == serviceType)
            {
                return m_FactoryInstance.WorkingContextProvider;
            }

            if (typeof(IWorkingContext) == serviceType)
            {
                // IWorkingContext comes from the session's view context, while
                // IWorkingContextProvider comes from the session's provider; the two are different
                // objects.
                return m_FactoryInstance.ViewWorkingContext;
            }

            if (typeof(IPropertyContainer) == serviceType)
            {
                return m_Container;
            }
            if (typeof(IDomainObject) == serviceType || typeof(IRuleDO) == serviceType)
            {
                return m_RuleDo;
            }

            if (typeof(IBrowsable) == serviceType)
            {
                return this;
            }

            if (typeof(ParentBrowsable) == serviceType)
            {
                return m_ParentBrowsable;
            }

            if (typeof(RuleAttributeCollection) == serviceType)
            {
                // Returns the field as it stands, which may be the empty collection not yet
                // loaded.
                return m_RuleAttributeCollection;
            }

            if (typeof(AdditionalPropertyCollection) == serviceType)
            {
                // Goes through the property, so a missing collection is recreated.
                return AdditionalPropertyCollection;
            }


            if (typeof(IObjectScopeProvider) == serviceType)
            {
                return this;
            }

            if(typeof(ICommonObjectIdSupport) == serviceType)
            {
                // Created on the first request and reused after that.
                return m_CommonObjectIdSupport ??= new RuleBrowsableIdSupport();
            }
            
            if (typeof(IClipboardSource) == serviceType || typeof(IClipboardTarget) == serviceType)
            {
                // One instance serves both as clipboard source and as clipboard target.
                return m_ClipboardSupport ??= new RuleClipboardSupport(m_RuleDo);
            }

            return null;
        }

        #region IObjectScopeProvider and IClipboardFormattable Members

        /// <summary>
        /// True if the object can create the scope for itself.  This is not the case in the
        /// rule case as it is a sub object to the Ruleset which provides the true scope.
        /// </summary>
        public bool IsScopeRoot
        {
            // A rule lives inside a Ruleset, which provides the scope.
            get { return false; }
        }

        /// <summary>
        /// The scope of the structure (selected or a clone of the clipboard content) the object is
        /// placed on. 
        /// </summary>
        public ObjectScope Scope
        {
            get { return ObjectScope.FromObject(m_ParentBrowsable.Parent); }
        }

        /// <summary>
        /// In rule case always a parent Ruleset in which it is situated, provides the correct scope.
        /// </summary>
        public ObjectScopePath ScopePath
        {
            get
            {
                // A parent without a scope path gives an empty path. Since IsScopeRoot is always
                // false, the rule's own scope is never appended.
                var path = ObjectScopePath.FromObject(m_ParentBrowsable.Parent) ?? new ObjectScopePath();
                var isScopeRoot = ((IObjectScopeProvider)this).IsScopeRoot;
                if (isScopeRoot)
                {
                    path.Add(((IObjectScopeProvider)this).Scope);
                }

                return path;
            }
        }

        /// <summary>
        /// The resolver name of the IdService to use for resolving the id of an object, or
        /// null if not implementing the IdRelated interface.
        /// </summary>
        public string ObjectResolver
        {
            get { return "RuleBrowsableCommonObjectIDResolver"; }
        }

        public string Type
        {
            get { return ((IBrowsableTypeInfo)this).TypeName; }
        }

        public void Render(System.Xml.XmlWriter objectDescription)
        {
            if (objectDescription == null)
                throw new ArgumentNullException(nameof(objectDescription));
            // Only the domain id is written. The object is identified by it together with
            // ObjectResolver.
            string ruleDomainId = m_RuleDo.Id;
            //add the rule id as a CORef attribute to the XML representation
            //of the object.
            objectDescription.WriteAttributeString("CORef", ruleDomainId);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases all resources used by this instance. This method checks if it has already been called.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Repeated calls do nothing.
            if (m_Disposed)
                return;

            // The manager's handlers and this rule's subscription are removed before the
            // collections are cleaned up, so no change event reaches rows that have already been
            // cleaned up.
            m_RuleBrowsableManager.UnRegisterRuleAttributePropertyChangedEvents();
            m_RuleBrowsableManager.UnRegisterPropertyAdapterPropertyChanged();

            m_RuleDo.PropertyChanged -= RuleDomain_PropertyChanged;

            m_RuleAttributeCollection?.CleanUp();
            m_RuleAttributeCollection = null;

            m_AdditionalPropertyCollection.CleanUp();
            m_AdditionalPropertyCollection = null;

            // Set last; from here on IsDeleted reports true.
            m_Disposed = true;
        }

        #endregion
    }
}

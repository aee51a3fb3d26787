/*
 * Presents one ruleset domain object as a browsable tree node whose property grid shows an icon,
 * the name, and the Author, Version and Comment attributes. Grid edits go out through named
 * workflows: a rename workflow for the name and an update-property workflow for the meta
 * attributes. When a workflow fails, the adapter is reset to the domain value with its handler
 * detached, so the reset does not start the handler again. Changes raised by the domain object
 * come back through OnRulesetDomainPropertyChanged, which copies the new values into the matching
 * adapters. The node also answers service requests, hands out its lazily built rule collection as
 * children, and reports itself deleted once Dispose has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Resources.Resources;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.ClipboardSupport;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    internal class Ruleset : IBrowsable, IBrowsableTypeInfo, IServiceProvider, IObjectScopeProvider
    {
        #region Constructor

        /// <summary>
        /// The parent must supply an IWorkingContextProvider service, because the session is looked
        /// up from its working context before any field is used.
        /// </summary>
        public Ruleset(IRulesetDO rulesetDo, IBrowsable parentBrowsable, IConfigInput styleguideConfigInput)
        {
            // A null configuration stops construction with InvalidDataException, before the
            // session or any adapter is created.
            this.m_StyleguideConfigInput = styleguideConfigInput ?? throw new InvalidDataException("Target-SG Configuration not available");
            this.m_Session = StyleguideManager.GetSessionInstance(parentBrowsable.GetService<IWorkingContextProvider>().WorkingContext);
            IPropertyAdapter propertyAdapterName = new BasePropertyAdapter<String>("Name", rulesetDo.Name, null, null, new RulesetNameValidator(this, rulesetDo), this, "Name");
            IPropertyAdapter propertyAdapterIcon = new BasePropertyAdapter<ImageResource>("Icon", Icon(), null, null, null, this, "Icon");
            // This must be assigned before GenerateMetaPropertyAdapters runs on the next
            // statement, since that method reads m_RulesetDO to build and lock the meta adapters.
            this.m_RulesetDO = rulesetDo;
            this.m_ParentBrowsable = new ParentBrowsable(parentBrowsable);
            // add the properties to container in onder that we want to display them in the property grid
            var propertyAdapterList = new IPropertyAdapter[] { propertyAdapterIcon, propertyAdapterName }.Concat(GenerateMetaPropertyAdapters());
            // The container keeps the order Icon, Name, Author, Version, Comment, which is the
            // order the property grid shows.
            this.m_Container = new BasePropertyContainer(propertyAdapterList);
            // Both handlers are attached only after every adapter already holds its initial value.
            propertyAdapterName.PropertyChanged += OnRulesetNameChanged;
            this.m_RulesetDO.RulesetPropertiesChanged += this.OnRulesetDomainPropertyChanged;
            // Stays true until Dispose, and IBrowsable.IsDeleted reports its negation.
            this.m_IsAlive = true;
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Raised by Dispose after the rule collection has been released.
        /// </summary>
        public event OnDeletion Deleted;

        protected virtual void OnRulesetDeleted()
        {
            Deleted?.Invoke();
        }

        /// <summary>
        /// Each modified attribute name is dispatched separately, and names other than the four
        /// listed are ignored. The sender must be an IRulesetDO or the cast throws.
        /// </summary>
        private void OnRulesetDomainPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IRulesetDO rulesetDo = (IRulesetDO)sender;
            foreach (string modifiedAttribute in e.ModifiedAttributes)
            {
                switch (modifiedAttribute)
                {
                    case "Name":
                        OnRulesetDomain_NameChanged(rulesetDo, modifiedAttribute, e.Context);
                        break;

                    case "Author":
                    case "Comment":
                    case "Version":
                        OnRulesetDomain_MetaInformationChanged(rulesetDo, modifiedAttribute);
                        break;
                }
            }
        }

        /// <summary>
        /// The validator name and the list sorting are updated only for EventContext.WorkflowExecution. In
        /// other contexts only the displayed value follows the domain name.
        /// </summary>
        private void OnRulesetDomain_NameChanged(IRulesetDO rulesetDo, string modifiedAttribute, EventContext context)
        {
            // Throws if no adapter in the container carries this attribute name.
            IPropertyAdapter propertyAdapter = GetPropertyAdapter(modifiedAttribute) ?? throw new InvalidOperationException("attributePropertyAdapter");
            if (context == EventContext.WorkflowExecution)
            {
                ((RulesetNameValidator)propertyAdapter.GetService<IPropertyValidateValue>()).RulesetName = rulesetDo.Name;
            }

            // If this write raises PropertyChanged, OnRulesetNameChanged sees a value equal to
            // m_RulesetDO.Name when the sender is this ruleset's own domain object, and returns
            // without starting a rename.
            propertyAdapter.PropertyValue = rulesetDo.Name;
            if (context == EventContext.WorkflowExecution)
            {
                SortRulesetCollection();
            }
        }

        private void OnRulesetDomain_MetaInformationChanged(IRulesetDO rulesetDo, string modifiedAttribute)
        {
            IPropertyAdapter propertyAdapter = GetPropertyAdapter(modifiedAttribute) ?? throw new InvalidOperationException("attributePropertyAdapter");
            // The adapter is found by the attribute name, and its value is read from
            // MetaInfoAttributes under that same key.
            propertyAdapter.PropertyValue = rulesetDo.MetaInfoAttributes[modifiedAttribute];
        }

        /// <summary>
        /// Handles a user edit of the name. It trims the value, stops if the domain already has
        /// that name, then runs the rename workflow against the parent folder and re-sorts on
        /// success. For example, " Foo " becomes "Foo" in the adapter, and if the domain name is
        /// already "Foo" nothing else happens.
        /// </summary>
        private void OnRulesetNameChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            IPropertyAdapter propertyAdapter = (IPropertyAdapter)sender;
            string newRulesetName = propertyAdapter.PropertyValue.ToString();
            IBrowsable adaptedBrowsable = (IBrowsable)propertyAdapter.PropertyOwner;
            // Only a leading or trailing space character triggers this branch, but Trim then
            // removes all surrounding white space, so "\tA " becomes "A".
            if ((newRulesetName.StartsWith(" ") || newRulesetName.EndsWith(" ")) == true)
            {
                newRulesetName = newRulesetName.Trim();
                UpdatePropertyValue(propertyAdapter, newRulesetName);
            }

            if (newRulesetName == this.m_RulesetDO.Name)
            {
                return;
            }

            // The cast relies on the name adapter having been given a RulesetNameValidator in the
            // constructor.
            RulesetNameValidator rulesetNameValidator = (RulesetNameValidator)propertyAdapter.GetService<IPropertyValidateValue>();
            if (rulesetNameValidator.RulesetName != newRulesetName)
            {
                rulesetNameValidator.RulesetName = newRulesetName;
            }

            // The folder passed to the workflow is the parent held by the adapter owner's
            // ParentBrowsable service.
            if (RenameRuleset(newRulesetName, this.m_RulesetDO, adaptedBrowsable.GetService<ParentBrowsable>().Parent) == false)
            {
                // On failure the adapter is set back to the unchanged domain name through
                // UpdatePropertyValue, so this handler is not entered again.
                UpdatePropertyValue(propertyAdapter, this.m_RulesetDO.Name);
                return;
            }

            SortRulesetCollection();
        }

        /// <summary>
        /// Handles a user edit of Author, Version or Comment. It sends the single changed attribute
        /// to the update-property workflow and restores the domain value when the workflow does not
        /// succeed.
        /// </summary>
        private void OnMetaAttribute_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            IPropertyAdapter propertyAdapter = (IPropertyAdapter)sender;
            string newValue = propertyAdapter.PropertyValue.ToString();
            // Only Author is trimmed; the returned value is what the adapter holds afterwards.
            newValue = TrimAuthor(propertyAdapter, newValue);
            // do not start the workflow, when adaper value and attribute value are equal
            if (this.m_RulesetDO.MetaInfoAttributes[propertyAdapter.PropertyName] == newValue)
            {
                return;
            }

            IWorkflow metaInformationWorkflow = this.m_Session.WorkflowManager.GetWorkflow("TestSuite.Ruleset.UpdateRulesetProperty");
            PlatformWrapper platformWrapper = new PlatformWrapper(this.m_ParentBrowsable.Parent);
            TestsuiteInformation testsuiteInformation = new TestsuiteInformation
            {
                CommandId = "Testsuite.Update",
                Id = this.m_RulesetDO.Id,
                Data = new Dictionary<string, object>
                {
                    { propertyAdapter.PropertyName, newValue }
                },
                UndoDescription = new UndoDescription
                {
                    ResourceId = nameof(Siemens.Welrator.Testsuite.Styleguide.Common.Resources.UndoRedo_PropertyModified),
                    ResourceAssembly = typeof(Siemens.Welrator.Testsuite.Styleguide.Common.Resources)
                    .Assembly.ManifestModule.Name,
                    TypeName = typeof(Siemens.Welrator.Testsuite.Styleguide.Common.Resources)
                    .FullName,
                    SupportedValues = new object[] { string.Empty }
                }
            };
            // The workflow receives one TestsuiteInformation keyed by the attribute name, with the
            // parent folder wrapped as the platform.
            IWorkflowResult workflowResult = metaInformationWorkflow.Execute(platformWrapper, new List<TestsuiteInformation> { testsuiteInformation }, false);
            if (workflowResult.Status == Status.Success)
            {
                return;
            }

            // The handler is detached while the domain value is written back, so the restore does
            // not run this workflow path again.
            propertyAdapter.PropertyChanged -= OnMetaAttribute_PropertyChanged;
            propertyAdapter.PropertyValue = this.m_RulesetDO.MetaInfoAttributes[propertyAdapter.PropertyName];
            propertyAdapter.PropertyChanged += OnMetaAttribute_PropertyChanged;
        }
        #endregion

        #region IBrowsable

        bool IBrowsable.IsLink => false;

        bool IBrowsable.IsDeleted => !this.m_IsAlive;

        bool IBrowsable.SupportsMultiRelationQuery => false;

        IBrowsableTypeInfo IBrowsable.GetBrowsableType()
        {
            return this;
        }

        /// <summary>
        /// Only relationNames[0] is examined and later entries are ignored. An unknown relation
        /// name yields an empty collection rather than null.
        /// </summary>
        IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter,
            IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            if (relationNames == null)
            {
                throw new ArgumentNullException(nameof(relationNames));
            }

            // Used to determine the parent browsable of a IBrowsable in the RevisionChange dialog.
            if (relationNames[0] == "ReverseFromRuleset")
            {
                return new BrowsableCollection(BrowsableCollectionBehavior.KeepFiltered) { this.m_ParentBrowsable.Parent };
            }

            // Used to determine the childbrowsables.
            if (relationNames[0] == "LoadRulesBrowsable")
            {
                return this.Rules;
            }

            return new BrowsableCollection(BrowsableCollectionBehavior.KeepFiltered);
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Trims surrounding white space from Author values only, writing the trimmed value into
        /// the adapter with the meta handler detached.
        /// </summary>
        private string TrimAuthor(IPropertyAdapter propertyAdapter, string propertyValue)
        {
            if (propertyAdapter.PropertyName == "Author")
            {
                if ((propertyValue.StartsWith(" ") || propertyValue.EndsWith(" ")) == true)
                {
                    propertyAdapter.PropertyChanged -= OnMetaAttribute_PropertyChanged;
                    // An all-space value such as "   " is left as it is, while " Ann " becomes
                    // "Ann".
                    if ((propertyValue.Length <= 0) || (propertyValue.Trim().Length != 0))
                    {
                        propertyAdapter.PropertyValue = propertyValue.Trim();
                    }

                    propertyAdapter.PropertyChanged += OnMetaAttribute_PropertyChanged;
                }
            }

            // Returns the adapter's current value rather than the argument, so callers get the
            // trimmed text when a trim happened.
            return propertyAdapter.PropertyValue.ToString();
        }

        /// <summary>
        /// Builds one string adapter per meta attribute in the order Author, Version, Comment. Each
        /// adapter gets its own AttributeValidator, is made read-only when the domain object is,
        /// and is subscribed to OnMetaAttribute_PropertyChanged.
        /// </summary>
        private IEnumerable<IPropertyAdapter> GenerateMetaPropertyAdapters()
        {
            var attributeNames = new[] { "Author", "Version", "Comment" };
            List<IPropertyAdapter> propertyAdapters = new List<IPropertyAdapter>();
            foreach (string attributeName in attributeNames)
            {
                BasePropertyAdapter<string> propertyAdapter = new BasePropertyAdapter<string>(attributeName, this.m_RulesetDO.MetaInfoAttributes[attributeName], null, null, new AttributeValidator(attributeName), this, attributeName);
                propertyAdapter.SetReadOnly(this.m_RulesetDO.IsReadOnly);

                propertyAdapter.PropertyChanged += OnMetaAttribute_PropertyChanged;
                propertyAdapters.Add(propertyAdapter);
            }

            return propertyAdapters;
        }

        /// <summary>
        /// Writes the name adapter without raising OnRulesetNameChanged, so trimming or restoring
        /// the name starts no rename.
        /// </summary>
        private void UpdatePropertyValue(IPropertyAdapter propertyAdapter, string newPropertyValue)
        {
            propertyAdapter.PropertyChanged -= OnRulesetNameChanged;
            propertyAdapter.PropertyValue = newPropertyValue;
            propertyAdapter.PropertyChanged += OnRulesetNameChanged;
        }

        /// <summary>
        /// Does a linear search over a materialized copy of the container's adapters by internal
        /// adapter name. It returns null when there is no match, and both callers turn that into an
        /// exception.
        /// </summary>
        private IPropertyAdapter GetPropertyAdapter(string modifiedAttribute)
        {
            IEnumerable<IPropertyAdapter> properties = this.m_Container.Properties.Select(property => this.m_Container[property]).ToList();
            foreach (IPropertyAdapter property in properties)
            {
                if (property.GetService<IAdapterInternalInformation>().PropertyAdapterName == modifiedAttribute)
                {
                    return property;
                }
            }

            return null;
        }

        /// <summary>
        /// Re-sorts the shared ruleset list by loading the "RulesetBrowsingExtension" from the
        /// working context. The cast throws if that extension's IBrowsableCollection is not a
        /// RulesetCollection.
        /// </summary>
        private void SortRulesetCollection()
        {
            var collectionGenerator = this.m_Session.WorkingContextProvider.WorkingContext.DlcManager.Load("RulesetBrowsingExtension");
            RulesetCollection rulesetCollection = (RulesetCollection)collectionGenerator.GetService<IBrowsableCollection>();
            rulesetCollection.ApplySorting();
        }

        /// <summary>
        /// Returns true only when the rename workflow reports Status.Success. The undo description
        /// carries the old name and then the new one, and the old name is read before the workflow
        /// runs.
        /// </summary>
        private bool RenameRuleset(string newName, IDomainObject rulesetDomainObject, IBrowsable folderBrowsable)
        {
            IWorkflowManager workflowManager = this.m_Session.WorkflowManager;
            IPlatformWrapper platformWrapper = new PlatformWrapper(folderBrowsable);
            IWorkflow renameStyleguideWorkflow = workflowManager.GetWorkflow("Application.Rename");
            TestsuiteInformation testsuiteInformation = new TestsuiteInformation
            {
                Id = rulesetDomainObject.Id,
                Data = new Dictionary<string, object>
                {
                    { "Name", newName }
                },
                UndoDescription = new UndoDescription
                {
                    ResourceId = nameof(Siemens.Welrator.Testsuite.Styleguide.Common.Resources.Undo_RenameUpdate),
                    ResourceAssembly = typeof(Siemens.Welrator.Testsuite.Styleguide.Common.Resources)
                        .Assembly.ManifestModule.Name,
                    TypeName = typeof(Siemens.Welrator.Testsuite.Styleguide.Common.Resources)
                        .FullName,
                    SupportedValues = new object[] { rulesetDomainObject.Name, newName }
                },
                CommandId = "Testsuite.Update"
            };
            IWorkflowResult workflowResult = renameStyleguideWorkflow.Execute(platformWrapper, new List<TestsuiteInformation> { testsuiteInformation }, false);
            return workflowResult.Status == Status.Success;
        }

        // icon of ruleset
        private ImageResource Icon()
        {
            // The same icon serves both the Icon property adapter and IBrowsableTypeInfo.GetIcon.
            return new ImageResource(typeof(IconResources), nameof(IconResources.ICO_Styleguide));
        }

        string IBrowsableTypeInfo.TypeName => "Styleguide.Browsable.Ruleset";

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
        {
            return new MultiLanguageString(Siemens.Welrator.Testsuite.Styleguide.Common.Resources.Default_Ruleset);
        }

        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
        {
            return Array.Empty<IBrowsableTypeInfo>();
        }

        string IBrowsableTypeInfo.GetNameOfNameAttribute()
        {
            return "Name";
        }

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
        {
            // No translation is done: the attribute name itself is converted to the localized
            // name.
            return (MultiLanguageString)attributeName;
        }

        ImageResource IBrowsableTypeInfo.GetIcon()
        {
            return Icon();
        }

        /// <summary>
        /// Returns null for any service type not listed. The id support and the clipboard support
        /// are created on first request and reused afterwards, and IClipboardSource and
        /// IClipboardTarget share one instance.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (typeof(IWorkingContextProvider) == serviceType)
            {
                return this.m_Session.WorkingContextProvider;
            }

            if (typeof(IWorkingContext) == serviceType)
            {
                return this.m_Session.ViewWorkingContext;
            }

            if (typeof(IPropertyContainer) == serviceType)
            {
                return this.m_Container;
            }

            if (typeof(IDomainObject) == serviceType || typeof(IRulesetDO) == serviceType)
            {
                return this.m_RulesetDO;
            }

            if (typeof(IBrowsable) == serviceType)
            {
                return this;
            }

            if (typeof(ParentBrowsable) == serviceType)
            {
                return this.m_ParentBrowsable;
            }

            if (typeof(IBrowsableCollection) == serviceType)
            {
                return this.Rules;
            }

            if (typeof(IObjectScopeProvider) == serviceType)
            {
                return this;
            }

            if (typeof(ICommonObjectIdSupport) == serviceType)
            {
                return this.m_CommonObjectIdSupport ??= new RulesetBrowsableIdSupport();
            }

            if (typeof(IClipboardSource) == serviceType || typeof(IClipboardTarget) == serviceType)
            {
                return this.m_ClipboardSupport ??= new RulesetClipboardSupport(this, this.m_Session);
            }

            return null;
        }
        #endregion

        #region IBrowsingTypeInfo

        public bool IsScopeRoot => false;

        /// <summary>
        /// The scope is always taken from the parent, because this node is not a scope root.
        /// </summary>
        public ObjectScope Scope => ObjectScope.FromObject(this.m_ParentBrowsable.Parent);

        /// <summary>
        /// With IsScopeRoot false here, the result is the parent's scope path, or a new empty path
        /// when the parent yields none.
        /// </summary>
        public ObjectScopePath ScopePath
        {
            get
            {
                // parent path at first
                ObjectScopePath objectScopePath = ObjectScopePath.FromObject(this.m_ParentBrowsable.Parent) ?? new ObjectScopePath();

                // if this is scope root, set scope at the end
                var scopeInformationProvider = this as IObjectScopeProvider;
                if (scopeInformationProvider.IsScopeRoot)
                {
                    objectScopePath.Add(scopeInformationProvider.Scope);
                }

                return objectScopePath;
            }
        }
        #endregion

        #region Fields

        private readonly ParentBrowsable m_ParentBrowsable;
        private readonly IPropertyContainer m_Container;

        // the collection of rules
        internal Siemens.Automation.Basics.Browsing.IBrowsableCollection Rules => this.m_RuleCollection ??= new RuleCollection(this, m_StyleguideConfigInput);
        /// <summary>
        /// Created on the first read of Rules and set back to null by DisposeRuleCollection, so the
        /// next read builds a fresh collection.
        /// </summary>
        private IBrowsableCollection m_RuleCollection;

        // used to access the service layer
        private readonly ISessionInformation m_Session;

        // the ruleset domain object
        private readonly IRulesetDO m_RulesetDO;
        /// <summary>
        /// Lazily created by GetService and kept for the lifetime of this node.
        /// </summary>
        private ICommonObjectIdSupport m_CommonObjectIdSupport;
        private RulesetClipboardSupport m_ClipboardSupport;

        private bool m_IsAlive;
        private readonly IConfigInput m_StyleguideConfigInput;
        #endregion

        /// <summary>
        /// The order matters: the node is marked dead and its rules are released before Deleted is
        /// raised, so handlers already see IsDeleted as true.
        /// </summary>
        internal void Dispose()
        {
            this.m_IsAlive = false;
            DisposeRuleCollection();
            OnRulesetDeleted();
        }

        /// <summary>
        /// Can be called on its own; afterwards the ruleset stays alive, and Rules builds a new
        /// collection on next access.
        /// </summary>
        internal void DisposeRuleCollection()
        {
            m_RuleCollection?.Dispose();
            m_RuleCollection = null;
        }
    }
}

/*
 * Builds the property adapters that show one rule in the property inspector and passes each edit
 * made there on to be stored for the rule. GetInitialRulePropertyAdapter creates the Name, Type,
 * ObjectSelector, Target, Category, Enabled and Comment adapters and attaches change handlers to
 * them. LoadRuleProperties builds the attribute rows for the rule's type and attaches handlers to
 * those as well. Each handler compares the edited value with the stored attribute and, when it
 * differs, hands it to RuleBrowsableUtility.UpdateRuleAttributes. A change of rule type swaps the
 * object selector and target providers, and MetaDataRule takes over for meta data rules. The two
 * UnRegister methods detach the same handlers, using the current Type attribute to choose which
 * ones.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyInspector;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable.AttributeRowCreator;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.UIL.Component.DataBinding;
using System.ComponentModel;
using Siemens.Welrator.Testsuite.Base.UIL.Component.TypeConverter;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    /// <summary>
    /// A pattern where one method as a common entry defines what
    /// the class must do in the whole. So, GetInitialRulePropertyAdapter(), LoadRuleProperties() are methods
    /// that enables BrowsableManager to see how the rule focus is a huge area and it must be covered by RuleBrowsableManager.
    /// </summary>
    internal class RuleBrowsableManager
    {
        /// <summary>
        /// The rule being shown. Its service provider supplies the IRuleDO and the
        /// IPropertyContainer that the handlers and the unregister methods read.
        /// </summary>
        IBrowsable m_Rule;
        /// <summary>
        /// Shared helper that every change handler calls to write an edited value back; one
        /// instance serves all adapters of this rule.
        /// </summary>
        RuleBrowsableUtility ruleAttributeRowBrowsableUtility = new RuleBrowsableUtility();
        /// <summary>
        /// Data object of the rule. Handlers compare against its Name and attributes to skip
        /// unchanged values, and its Type attribute selects meta data or common behaviour
        /// throughout the class.
        /// </summary>
        IRuleDO m_RuleDO;

        /// <summary>
        /// m_RuleAttributeCollection holds the rule property browsables that is
        /// shown in property inspector. This helps to unregsiter property change
        /// events whenever required.
        /// </summary>
        RuleAttributeCollection m_RuleAttributeCollection;

        /// <summary>
        /// Styleguide configuration input, passed on only to MetaDataRule.
        /// </summary>
        private readonly IConfigInput m_StyleguideConfigInput;

        /// <summary>
        /// Constructor to creates a new instance of the RuleBrowsableManager class.  As this is used by the BrowsableManager, public scope of visibility is not required.
        /// </summary>
        /// <param name="ruleBrowsable"></param>
        /// <param name="styleguideConfigInput"></param>
        public RuleBrowsableManager(IBrowsable ruleBrowsable, IConfigInput styleguideConfigInput)
        {
            m_Rule = ruleBrowsable;
            m_RuleDO = m_Rule.GetService<IRuleDO>();
            // The collection starts out for the rule's current type; LoadRuleProperties replaces
            // it when rows for a listed type are registered.
            m_RuleAttributeCollection = new RuleAttributeCollection(m_RuleDO.Attributes["Type"]);
            m_StyleguideConfigInput = styleguideConfigInput;
            // MetaDataRule is created for every rule, not only meta data rules, because its
            // handlers are named when subscribing and unsubscribing for other types too, and
            // creating a delegate from a null instance would throw.
            MetaDataRule = new MetaDataRule(m_Rule, m_StyleguideConfigInput);
        }

        public MetaDataRule MetaDataRule { get; set; }

        /// <summary>
        /// Gate for RuleAttributeAdapter_PropertyChanged, which writes back only while this is
        /// ExternalChange.
        /// </summary>
        internal EventContext EventContext { get; set; }

        /// <summary>
        /// Update configurable attribute in Property and URI grid which will be later
        /// stored to RuleDO.
        /// </summary>
        /// <param name="rulePaCollection"></param>
        internal void ModifyObjectSelectorTypeEditorCollection(List<IPropertyAdapter> rulePaCollection)
        {
            var configObject = StyleguideConfig.Instance.ConfigObjects["CommonObjectSelector"];
            // configCollection keeps the common object selector items even if configObject is
            // switched below, and the final value conversion uses these items.
            var configCollection = configObject.ConfigItems;
            // Single throws unless exactly one adapter is named ObjectSelector. The as-cast yields
            // null when that adapter is not multi-language, and the method then returns.
            var rulePa = rulePaCollection.Single(s => s.PropertyName == "ObjectSelector") as MultiLanguagePropertyAdapter;
            if (rulePa == null)
            {
                return;
            }

            //Use rule specific solution providers
            if (m_RuleDO.Attributes["Type"] == "MetaDataRule")
            {
                configObject = StyleguideConfig.Instance.ConfigObjects["MetaRuleObjectSelector"];
                rulePa.PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(ObjectSelectorAdapter_PropertyChanged);
                rulePa.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(MetaDataRule.MetaDataObjectSelectorAdapter_PropertyChanged);
            }
            else
            {
                rulePa.PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(MetaDataRule.MetaDataObjectSelectorAdapter_PropertyChanged);
                rulePa.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(ObjectSelectorAdapter_PropertyChanged);
            }            

            // Replaces the value provider and validator with ones built from the chosen
            // configuration's items and resource type.
            rulePa.ModifyProviders(new TestsuiteSolutionProvider(configObject.ConfigItems, configObject.ResourceType), new ListValidator(false, false, true), configObject.ConfigItems);
            // Re-reads the stored ObjectSelector id and converts it to a display value, using the
            // items read at the start together with the chosen configuration's resource type.
            rulePa.PropertyValue = MultiLingualStringUtility.ConvertToMultiLanguageString(m_RuleDO.Attributes["ObjectSelector"], configCollection, configObject.ResourceType);
        }

        /// <summary>
        /// Update configurable attribute in Property and URI grid which will be later
        /// stored to RuleDO.
        /// </summary>
        /// <param name="rulePaCollection"></param>
        internal void ModifyTargetTypeEditorCollection(List<IPropertyAdapter> rulePaCollection)
        {
            var configObject = StyleguideConfig.Instance.ConfigObjects["RuleTargetDefinition"];
            // Same lookup as for ObjectSelector: Single throws unless there is exactly one Target
            // adapter, and a non-multi-language one ends the method.
            var rulePa = rulePaCollection.Single(s => s.PropertyName == "Target") as MultiLanguagePropertyAdapter;
            if (rulePa == null)
            {
                return;
            }

            //Use meta rule specific solution providers
            if (m_RuleDO.Attributes["Type"] == "MetaDataRule")
            {
                configObject = StyleguideConfig.Instance.ConfigObjects["MetaRuleTarget"];                
            }
            
            rulePa.ModifyProviders(new TestsuiteSolutionProvider(configObject.ConfigItems, configObject.ResourceType), new ListValidator(false, false, true), configObject.ConfigItems);

            // This conversion uses the adapter's own IdCollection and ResourceType rather than
            // configObject's.
            rulePa.PropertyValue = MultiLingualStringUtility.ConvertToMultiLanguageString(m_RuleDO.Attributes["Target"], rulePa.IdCollection, rulePa.ResourceType);
        }

        /// <summary>
        /// Initial rule property group containing name, type and objectSelector properties.
        /// </summary>
        /// <param name="ruleDo"></param>
        /// <returns></returns>
        internal IEnumerable<IPropertyAdapter> GetInitialRulePropertyAdapter(IRuleDO ruleDo)
        {
            // Marks later edits as external so that RuleAttributeAdapter_PropertyChanged writes
            // them back; until this is set, that handler ignores every edit.
            EventContext = EventContext.ExternalChange;
            // Name has a validator but no converter, value provider or id collection, so its value
            // is plain text wrapped as a multi-language string.
            MultiLanguagePropertyAdapter rulePaName = new MultiLanguagePropertyAdapter("Name", MultiLingualStringUtility.ConvertToMultiLanguageString(ruleDo.Name, null, null), null, null, new RuleNameValidator(), m_Rule, "Name", null, null);

            // Name gets its own handler, which trims surrounding spaces before writing.
            rulePaName.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(OnRuleNameChanged);
            
            var typeDefinitionConfigObject = StyleguideConfig.Instance.ConfigObjects["RuleTypeDefinition"];
            var typeConfigCollection = typeDefinitionConfigObject.ConfigItems;
            // Type is the only adapter here with a MultiLanguageConverter. Its value is the stored
            // type id, converted to display text through the RuleTypeDefinition items.
            MultiLanguagePropertyAdapter rulePaType = new MultiLanguagePropertyAdapter("Type", MultiLingualStringUtility.ConvertToMultiLanguageString(ruleDo.Attributes["Type"], typeConfigCollection, typeDefinitionConfigObject.ResourceType), new MultiLanguageConverter(), new TestsuiteSolutionProvider(typeConfigCollection, typeDefinitionConfigObject.ResourceType), new ListValidator(false, false, false), m_Rule, "Type", typeDefinitionConfigObject.ConfigItems, typeDefinitionConfigObject.ResourceType);
            rulePaType.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(RuleTypeAdapter_PropertyChanged);

            var objectSelectorConfigObject = StyleguideConfig.Instance.ConfigObjects["CommonObjectSelector"];
            MultiLanguagePropertyAdapter rulePaObjectSelector;
            MultiLanguagePropertyAdapter rulePaTarget;

            // For meta data rules, MetaDataRule builds the object selector and hands back the
            // matching Target adapter through the out parameter; otherwise both adapters are built
            // here.
            if (ruleDo.Attributes["Type"] == "MetaDataRule")
            {
                rulePaObjectSelector = MetaDataRule.GetMetaDataObjectSelectorPropertyAdapter(ruleDo, objectSelectorConfigObject, out rulePaTarget);

            }
            else
            {
                rulePaObjectSelector = new MultiLanguagePropertyAdapter("ObjectSelector", MultiLingualStringUtility.ConvertToMultiLanguageString(ruleDo.Attributes["ObjectSelector"], objectSelectorConfigObject.ConfigItems, objectSelectorConfigObject.ResourceType), null, new TestsuiteSolutionProvider(objectSelectorConfigObject.ConfigItems, objectSelectorConfigObject.ResourceType), new ListValidator(false, false, true), m_Rule, "ObjectSelector", objectSelectorConfigObject.ConfigItems, objectSelectorConfigObject.ResourceType);
                rulePaObjectSelector.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(ObjectSelectorAdapter_PropertyChanged);
                var targetConfigObject = StyleguideConfig.Instance.ConfigObjects["RuleTargetDefinition"];

                // Target gets no provider or validator and is made read-only, so it only shows the
                // stored value and receives no handler.
                rulePaTarget = new MultiLanguagePropertyAdapter("Target", MultiLingualStringUtility.ConvertToMultiLanguageString(ruleDo.Attributes["Target"], targetConfigObject.ConfigItems, targetConfigObject.ResourceType), null, null, null, m_Rule, "Target", targetConfigObject.ConfigItems, targetConfigObject.ResourceType);
                rulePaTarget.SetReadOnly(true);
            }

            // Enabled is stored as text and parsed with Convert.ToBoolean, so "True" gives true;
            // the attribute handler later writes it back as the bool's ToString.
            BasePropertyAdapter<bool> rulePaEnabled = new BasePropertyAdapter<bool>("Enabled", Convert.ToBoolean(ruleDo.Attributes["Enabled"]), null, null, null, m_Rule, "Enabled");
            rulePaEnabled.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(RuleAttributeAdapter_PropertyChanged);

            var categoryDefinitionConfigObject = StyleguideConfig.Instance.ConfigObjects["RuleCategoryDefinition"];
            MultiLanguagePropertyAdapter rulePaCategory = new MultiLanguagePropertyAdapter("Category", MultiLingualStringUtility.ConvertToMultiLanguageString(ruleDo.Attributes["Category"], categoryDefinitionConfigObject.ConfigItems, categoryDefinitionConfigObject.ResourceType), null, new TestsuiteSolutionProvider(categoryDefinitionConfigObject.ConfigItems, categoryDefinitionConfigObject.ResourceType), new ListValidator(false, false, true), m_Rule, "Category", categoryDefinitionConfigObject.ConfigItems, categoryDefinitionConfigObject.ResourceType);
            rulePaCategory.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(RuleAttributeAdapter_PropertyChanged);

            MultiLanguagePropertyAdapter rulePaComment = new MultiLanguagePropertyAdapter("Comment", MultiLingualStringUtility.ConvertToMultiLanguageString(ruleDo.Attributes["Comment"], null, null), null, null, null, m_Rule, "Comment", null, null);
            rulePaComment.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(RuleAttributeAdapter_PropertyChanged);

            // The returned order differs from creation order: Category precedes Enabled.
            return new List<IPropertyAdapter> { rulePaName, rulePaType, rulePaObjectSelector, rulePaTarget, rulePaCategory, rulePaEnabled, rulePaComment };
        }

        /// <summary>
        /// Occurs when rule name has changed, here we do put the validation and convert rule name
        /// to multi language string
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnRuleNameChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            // The sender is the Name adapter, and its owner is the browsable passed on to the
            // update.
            var tmpRuleAdapter = (IPropertyAdapter)sender;
            var tmpRuleName = tmpRuleAdapter.PropertyValue.ToString();
            var tmpOwner = (IBrowsable)tmpRuleAdapter.PropertyOwner;

            // Only a leading or trailing space character triggers the trim, and Trim then removes
            // all surrounding whitespace, so " Rule1 " becomes "Rule1".
            if (tmpRuleName.StartsWith(" ") || tmpRuleName.EndsWith(" "))
            {
                tmpRuleName = tmpRuleName.Trim();
                // The handler is detached while the trimmed value is written back, so that write
                // cannot call it again, and is then reattached.
                tmpRuleAdapter.PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(OnRuleNameChanged);
                tmpRuleAdapter.PropertyValue = MultiLingualStringUtility.ConvertToMultiLanguageString(tmpRuleName, null, null);
                tmpRuleAdapter.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(OnRuleNameChanged);
            }

            // If the value of the rule name doesn't change, return
            if (tmpRuleName == m_RuleDO.Name)
            {
                return;
            }                                                

            // The adapter's internal name is the attribute key passed to the update; free text
            // needs no id collection or resource type.
            var propertyAdapterId = tmpRuleAdapter.GetService<IAdapterInternalInformation>().PropertyAdapterName;
            ruleAttributeRowBrowsableUtility.UpdateRuleAttributes(tmpOwner, propertyAdapterId, tmpRuleName, tmpRuleAdapter, null, null);
        }
        #region PropertyAdapter events

        /// <summary>
        /// Occurs when rule type is changed, persists attributes and updates the RuleTargetDefiniton panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void RuleTypeAdapter_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            var paTemp = (IPropertyAdapter)sender;
            // PropertyId is the selected type id, not its display text, and it is what gets
            // compared and stored.
            var tempInfo = paTemp.GetService<IMultiLanguageAdapterInformation>();
            var tempId = tempInfo.PropertyId;

            IPropertyContainer container = m_Rule.GetService<IPropertyContainer>();

            // Snapshot of all the rule's adapters, needed by the two Modify calls below.
            List<IPropertyAdapter> rulePaCollection = container.Properties.Select(property => container[property]).ToList();

            // Reselecting the current type writes nothing and leaves the providers unchanged.
            if (tempId == m_RuleDO.Attributes["Type"])
            {
                return;
            }

            IBrowsable tempOwner = (IBrowsable)paTemp.PropertyOwner;

            ruleAttributeRowBrowsableUtility.UpdateRuleAttributes(tempOwner, tempInfo.PropertyAdapterName, tempId, paTemp, tempInfo.IdCollection, tempInfo.ResourceType);

            // Runs after the update. Both methods read m_RuleDO's Type attribute to pick meta or
            // common providers, and each throws unless the snapshot holds exactly one
            // ObjectSelector adapter and one Target adapter.
            ModifyObjectSelectorTypeEditorCollection(rulePaCollection);
            ModifyTargetTypeEditorCollection(rulePaCollection);
        }

        /// <summary>
        /// Shared handler for Category, Enabled, Comment and the type-specific attribute rows. It
        /// persists a value only when it differs from the stored attribute of the same name.
        /// </summary>
        void RuleAttributeAdapter_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            if (EventContext == EventContext.ExternalChange)
            {
                var rulePa = (IPropertyAdapter)sender;
                var rulePaInfo = rulePa.GetService<IAdapterInternalInformation>();
                var rulePaMultiLangInfo = rulePaInfo as IMultiLanguageAdapterInformation;
                
                // Multi-language values are compared and stored by id, and other values by their
                // text, so an Enabled value of true becomes "True".
                var stringValue = rulePa.PropertyType == typeof(MultiLanguageString) ? rulePaMultiLangInfo.PropertyId : rulePa.PropertyValue.ToString();
       
                // If the value of the attribute doesn't change, return
                if (stringValue == m_RuleDO.Attributes[rulePaInfo.PropertyAdapterName])
                {
                    return;
                }
       
                var tmpOwner = (IBrowsable)rulePa.PropertyOwner;
       
                // Only the Value attribute of a NameLengthRule is trimmed. The check above uses
                // the untrimmed text, so " 5 " against a stored "5" still reaches the update,
                // which then receives "5".
                if (rulePaInfo.PropertyAdapterName == "Value" && m_RuleDO.Attributes["Type"] == "NameLengthRule" && (stringValue.StartsWith(" ") || stringValue.EndsWith(" ")))
                {
                    stringValue = stringValue.Trim();
                    // Detached during the write-back so that the trimmed value does not re-enter
                    // this handler.
                    rulePa.PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(RuleAttributeAdapter_PropertyChanged);
                    // The trimmed text is written back in the adapter's own form: converted to a
                    // multi-language string, or set as is.
                    if (rulePa.PropertyType == typeof(MultiLanguageString))
                    {
                        rulePa.PropertyValue = MultiLingualStringUtility.ConvertToMultiLanguageString(stringValue, rulePaMultiLangInfo.IdCollection, rulePaMultiLangInfo.ResourceType);
                    }
                    else
                    {
                        rulePa.PropertyValue = stringValue;
                    }
                    rulePa.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(RuleAttributeAdapter_PropertyChanged);
                }

                // Adapters that are not multi-language pass null for the id collection and the
                // resource type.
                ruleAttributeRowBrowsableUtility.UpdateRuleAttributes(tmpOwner, rulePaInfo.PropertyAdapterName, stringValue, rulePa, rulePaMultiLangInfo?.IdCollection, rulePaMultiLangInfo?.ResourceType);                
            }
        }

        /// <summary>
        /// Occurs when Object Selector is changed, persists attributes 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ObjectSelectorAdapter_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            // Handler for the object selector of rules that are not meta data rules. Unlike the
            // attribute handler, it is not gated by EventContext.
            var tmpRuleAdapter = (IPropertyAdapter)sender;
            var tempInfo = tmpRuleAdapter.GetService<IMultiLanguageAdapterInformation>();
            var tempId = tempInfo.PropertyId;

            if (tempId == m_RuleDO.Attributes[tempInfo.PropertyAdapterName])
            {
                return;
            }

            IBrowsable tempOwner = (IBrowsable)tmpRuleAdapter.PropertyOwner;
            ruleAttributeRowBrowsableUtility.UpdateRuleAttributes(tempOwner, tempInfo.PropertyAdapterName, tempId, tmpRuleAdapter, tempInfo.IdCollection, tempInfo.ResourceType);
            
        }

        #endregion PropertyAdapter events

        /// <summary>
        /// Builds the attribute rows for the current rule type and registers their handlers. The
        /// returned collection is the field replaced during registration; for a type not listed, no
        /// rows are built and the existing collection is returned unchanged.
        /// </summary>
        internal IBrowsableCollection LoadRuleProperties()
        {
            IBrowsableCollection ruleAttributeRowCollection;
            var ruleType = m_RuleDO.Attributes["Type"];

            switch (ruleType)
            {
                case "NameLengthRule":
                    // Each creator receives the rule browsable and returns its rows; meta data
                    // rows come from the shared MetaDataRule instance instead.
                    ruleAttributeRowCollection = ((IRuleAttributeRowCreator)new NameLengthRule(m_Rule)).GetRuleAttributeRows();
                    RegisterRuleAttributePropertyChangedEvents(ruleAttributeRowCollection);
                    break;

                case "PrefixSuffixRule":
                    ruleAttributeRowCollection = ((IRuleAttributeRowCreator)new PrefixSuffixRule(m_Rule)).GetRuleAttributeRows();
                    RegisterRuleAttributePropertyChangedEvents(ruleAttributeRowCollection);
                    break;

                case "NameContainsRule":
                    ruleAttributeRowCollection = ((IRuleAttributeRowCreator)new NameContainsRule(m_Rule)).GetRuleAttributeRows();
                    RegisterRuleAttributePropertyChangedEvents(ruleAttributeRowCollection);
                    break;

                case "CasingRule":
                    ruleAttributeRowCollection = ((IRuleAttributeRowCreator)new CasingRule(m_Rule)).GetRuleAttributeRows();
                    RegisterRuleAttributePropertyChangedEvents(ruleAttributeRowCollection);
                    break;

                case "MetaDataRule":
                    ruleAttributeRowCollection = MetaDataRule.GetRuleAttributeRows();
                    // The type argument makes registration attach this class's handler only to
                    // Value rows.
                    RegisterRuleAttributePropertyChangedEvents(ruleAttributeRowCollection, "MetaDataRule");
                    break;
            }

            return m_RuleAttributeCollection;
        }

        /// <summary>
        /// Plug into the PropertyChange events of Rule property adapters
        /// used here in order to save the rule immediately on the go.
        /// </summary>
        /// <param name="ruleAttributeRowCollection"></param>
        /// <param name="ruleType"></param>
        private void RegisterRuleAttributePropertyChangedEvents(IBrowsableCollection ruleAttributeRowCollection, string ruleType = null)
        {
            // Replaces the previous collection, so rows from an earlier load are no longer tracked
            // for unregistering.
            m_RuleAttributeCollection = new RuleAttributeCollection(m_RuleDO.Attributes["Type"]);

            if (ruleType == "MetaDataRule")
            {
                foreach (IBrowsable ruleAttributeRow in ruleAttributeRowCollection)
                {
                    // Each row keeps its editable adapter under the key Type. For meta data rows
                    // that adapter must be a MultiLanguagePropertyAdapter, or the cast throws.
                    IPropertyAdapter propertyAdapter = (IPropertyAdapter)ruleAttributeRow.GetService<IPropertyContainer>()["Type"];
                    var propertyAdapterName = ((MultiLanguagePropertyAdapter)propertyAdapter).PropertyAdapterName;

                    // Only Value rows get this class's handler. The other rows are still
                    // collected, and UnRegisterRuleAttributePropertyChangedEvents removes
                    // MetaDataRule's attribute handler from them.
                    if (propertyAdapterName == "Value")
                    {
                        IPropertyAdapter ruleAttributeRowPropertyAdapter = ruleAttributeRow.GetService<IPropertyContainer>()["Type"];
                        ruleAttributeRowPropertyAdapter.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(RuleAttributeAdapter_PropertyChanged);
                    }

                    m_RuleAttributeCollection.Add(ruleAttributeRow);
                }
            }
            else
            {
                foreach (IBrowsable ruleAttributeRow in ruleAttributeRowCollection)
                {
                    // For every other type, each row's adapter gets this class's handler.
                    IPropertyAdapter ruleAttributeRowPropertyAdapter = ruleAttributeRow.GetService<IPropertyContainer>()["Type"];
                    ruleAttributeRowPropertyAdapter.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(RuleAttributeAdapter_PropertyChanged);
                    m_RuleAttributeCollection.Add(ruleAttributeRow);
                }
            }            
        }

        /// <summary>
        /// Unregister property change event when we change the rule from duplicated collection
        /// </summary>
        internal void UnRegisterPropertyAdapterPropertyChanged()
        {
            IPropertyContainer container = m_Rule.GetService<IPropertyContainer>();

            // Walks all of the rule's adapters and removes the handler that
            // GetInitialRulePropertyAdapter or a Modify method attached. Removing a newly created
            // delegate works because delegates compare equal by target and method.
            List<IPropertyAdapter> rulePaCollection = container.Properties.Select(property => container[property]).ToList();

            foreach (IPropertyAdapter rulePa in rulePaCollection)
            {
                switch (rulePa.PropertyName)
                {
                    case "Name":
                        rulePa.PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(OnRuleNameChanged);
                        break;

                    case "Type":
                        rulePa.PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(RuleTypeAdapter_PropertyChanged);
                        break;

                    case "ObjectSelector":
                        // The current Type decides which handler is removed, so this must run
                        // while Type still names the kind the handler was attached for.
                        if (m_RuleDO.Attributes["Type"] == "MetaDataRule")
                        {
                            rulePa.PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(MetaDataRule.MetaDataObjectSelectorAdapter_PropertyChanged);
                        }
                        else
                        {
                            rulePa.PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(ObjectSelectorAdapter_PropertyChanged);
                        }

                        break;

                    // Target gets no handler from this class.
                    case "Target":
                        break;

                    // Category, Enabled, Comment and any other adapter share the attribute
                    // handler.
                    default:
                        rulePa.PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(RuleAttributeAdapter_PropertyChanged);
                        break;
                }
            }
        }
       
        /// <summary>
        /// Unregister property change event from browsable attributes collection
        /// when we change the rule from duplicated collection.
        /// </summary>
        internal void UnRegisterRuleAttributePropertyChangedEvents()
        {
            // Nothing to detach when no rows have been registered.
            if (m_RuleAttributeCollection == null || m_RuleAttributeCollection.Count == 0)
            {
                return;
            }

            // Mirrors the registration branch, chosen by the current Type attribute.
            if (m_RuleDO.Attributes["Type"] == "MetaDataRule")
            {
                foreach (IBrowsable ruleAttributeRow in m_RuleAttributeCollection)
                {
                    IPropertyAdapter tmpPa = (IPropertyAdapter)ruleAttributeRow.GetService<IPropertyContainer>()["Type"];
                    var propertyAdapterName = ((MultiLanguagePropertyAdapter)tmpPa).PropertyAdapterName;

                    // Value rows had this class's handler; every other meta data row has
                    // MetaDataRule's attribute handler removed.
                    if (propertyAdapterName == "Value")
                    {
                        ruleAttributeRow.GetService<IPropertyContainer>()["Type"].PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(RuleAttributeAdapter_PropertyChanged);
                    } else
                    {
                        ruleAttributeRow.GetService<IPropertyContainer>()["Type"].PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(MetaDataRule.MetaRulePropertyAttributeAdapter_PropertyChanged);
                    }
                }
            }
            else
            {
                foreach (var ruleAttributeRow in m_RuleAttributeCollection)
                {
                    ((IBrowsable)ruleAttributeRow).GetService<IPropertyContainer>()["Type"].PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(RuleAttributeAdapter_PropertyChanged);
                }
            }                
        }
    }    
}

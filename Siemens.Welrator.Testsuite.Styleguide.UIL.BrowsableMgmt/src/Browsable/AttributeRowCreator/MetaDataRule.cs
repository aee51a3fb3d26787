/*
 * Builds the editable attribute rows of a metadata style guide rule and keeps them in step as
 * values change. Its rows are Property, ViolationCondition and Value, plus a separate
 * ObjectSelector adapter with a read-only Target companion. Options form a chain: the stored
 * ObjectSelector picks the Property choices, and the stored Property picks the ViolationCondition
 * choices, both read from SPL dependency maps. Each list adapter's PropertyChanged handler passes
 * the new id to RuleBrowsableUtility and then refreshes the next row down. All lookups read the
 * one IRuleDO taken in the constructor.
 */
using System.Linq;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.External;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsableComponent;
using System;
using System.IO;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable.AttributeRowCreator
{
    /// <summary>
    /// Modular class for storing Property values based on the MetaDataRule type.
    /// </summary>
    internal class MetaDataRule : IRuleAttributeRowCreator
    {
        /// <summary>
        ///  Used for storing the IBrowsable object of the current rule.  
        ///  Eg:MetaDataRule.
        /// </summary>
        private IBrowsable m_Rule;
        /// <summary>
        /// Used for storing the dataobject of the ruleDO.
        /// </summary>
        private IRuleDO m_RuleDO;
        /// <summary>
        /// Used for storing the Configinput comtent of the styleguide TPC(spl)
        /// </summary>
        private IConfigInput m_StyleguideConfigInput;
        /// <summary>
        /// instance of RuleAttributeRow Browsable utility class
        /// </summary>
        private RuleBrowsableUtility ruleAttributeRowBrowsableUtility = new RuleBrowsableUtility();
        /// <summary>
        /// For intialising the rule, the class that extends corresponding to the rule type(MetaDataRule).
        /// </summary>
        /// <param name="ruleBrowsable">The ruleBrowsable.</param>
        /// <param name="styleguideConfigInput">That set the configinput contents of the styleguide SPL.</param>
        public MetaDataRule(IBrowsable ruleBrowsable, IConfigInput styleguideConfigInput)
        {
            m_Rule = ruleBrowsable;
            // The rule data object is fetched from the browsable once. All refresh methods and
            // GetEnumCollection read stored attributes only from this instance, so they see a new
            // value only once it is stored here.
            m_RuleDO = m_Rule.GetService<IRuleDO>();
            // The config input is stored as given. If it is null, the first call to
            // GetEnumCollection throws InvalidDataException, so building any list row fails.
            m_StyleguideConfigInput = styleguideConfigInput;
        }
        /// <summary>
        /// Gets the current object selector property adapter used in metadarule RuleAttributeRow 
        /// </summary>
        /// <param name="ruleDo"></param>
        /// <param name="typeEditor"></param>
        /// <param name="ruleTargetPropertyAdapter"></param>
        /// <returns></returns>
        internal MultiLanguagePropertyAdapter GetMetaDataObjectSelectorPropertyAdapter(IRuleDO ruleDo, IConfigObject typeEditor, out MultiLanguagePropertyAdapter ruleTargetPropertyAdapter)
        {
            MultiLanguagePropertyAdapter retVal;
            // The selector's options come from the MetaRuleObjectSelector config object, while its
            // shown value is converted with the caller's typeEditor items and resource type.
            IConfigObject objectCollection = StyleguideConfig.Instance.ConfigObjects["MetaRuleObjectSelector"];
            retVal = new MultiLanguagePropertyAdapter("ObjectSelector",
            MultiLingualStringUtility.ConvertToMultiLanguageString(ruleDo.Attributes["ObjectSelector"], typeEditor.ConfigItems, typeEditor.ResourceType),// Value
            null, // Type converter
            new TestsuiteSolutionProvider(objectCollection.ConfigItems, objectCollection.ResourceType),
            new ListValidator(false, false, true), m_Rule,
            "ObjectSelector", objectCollection.ConfigItems, objectCollection.ResourceType);
            // When the stored selector is not one of the configured items, the same provider,
            // validator and item list are handed over again through ModifyProviders.
            if (!objectCollection.ConfigItems.Contains(ruleDo.Attributes["ObjectSelector"]))
            {
                retVal.ModifyProviders(new TestsuiteSolutionProvider(objectCollection.ConfigItems, objectCollection.ResourceType),
                                new ListValidator(false, false, true), objectCollection.ConfigItems);
            }
            // Every edit of the selector goes through this handler, which stores the new id and
            // then narrows the Property row options to match it.
            retVal.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(MetaDataObjectSelectorAdapter_PropertyChanged);
            // Reassigning the parameter changes only the local reference, since it is not passed
            // by ref; from here on it describes the Target row.
            typeEditor = StyleguideConfig.Instance.ConfigObjects["MetaRuleTarget"];
            // Target gets no intellisense provider and no validator. It is locked read-only below,
            // so it only displays the stored Target attribute.
            ruleTargetPropertyAdapter = new MultiLanguagePropertyAdapter("Target",
            MultiLingualStringUtility.ConvertToMultiLanguageString(ruleDo.Attributes["Target"], typeEditor.ConfigItems, typeEditor.ResourceType),// Value
            null, // Type converter
            null,
            null, m_Rule,
            "Target", typeEditor.ConfigItems, typeEditor.ResourceType);
            ruleTargetPropertyAdapter.SetReadOnly(true);
            // The ObjectSelector adapter is returned, and the Target adapter is delivered through
            // the out parameter.
            return retVal;
        }
        /// <summary>
        /// This event triggers when the value of the Metadatarule object selector row is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void MetaDataObjectSelectorAdapter_PropertyChanged(Object sender, PropertyAdapterUpdateEventArgs e)
        {
            // The sender must be an IPropertyAdapter, otherwise this cast throws
            // InvalidCastException.
            IPropertyAdapter sendPropertyAdapter = (IPropertyAdapter)sender;
            IMultiLanguageAdapterInformation multiLangAdapter = sendPropertyAdapter.GetService<IMultiLanguageAdapterInformation>();
            string newValue = multiLangAdapter.PropertyId;
            // The owner is converted with as, so ruleBrowsable is null when the owner is some
            // other IBrowsable.
            Rule ruleBrowsable = (IBrowsable)sendPropertyAdapter.PropertyOwner as Rule;
            // If the chosen id already equals the stored attribute, nothing is written. The
            // Property row is still refreshed, but only when the stored Type is MetaDataRule.
            if (newValue == m_RuleDO.Attributes[multiLangAdapter.PropertyAdapterName])
            {
                if (m_RuleDO.Attributes["Type"] == "MetaDataRule")
                {
                    SetupPropertyIntellisenseOnObjectSelectorChange(ruleBrowsable);
                }
                return;
            }
            // The new id is handed to UpdateRuleAttributes before the refresh, because the refresh
            // reads the stored ObjectSelector from m_RuleDO to pick the Property options.
            this.ruleAttributeRowBrowsableUtility.UpdateRuleAttributes(ruleBrowsable, multiLangAdapter.PropertyAdapterName, newValue, sendPropertyAdapter, multiLangAdapter.IdCollection, multiLangAdapter.ResourceType);
            SetupPropertyIntellisenseOnObjectSelectorChange(ruleBrowsable);
        }
        /// <summary>
        /// To Setup the Metadatarule Attribute property intellisense list on ObjectSelector Property value change
        /// </summary>
        /// <param name="ruleBrowsable"></param>
        internal void SetupPropertyIntellisenseOnObjectSelectorChange(Rule ruleBrowsable)
        {
            // Only the resource type and full item list of MetaRuleProperty are used here; the
            // narrowed options come from GetEnumCollection.
            IConfigObject ruleProperty = StyleguideConfig.Instance.ConfigObjects["MetaRuleProperty"];
            //To populate the the enum collection for the new ObjectSelector property value
            foreach (IBrowsable ruleRow in ruleBrowsable.RuleProperties)
            {
                // Each row exposes its editable value as the Type entry of its property container.
                // This cast throws if that entry is not a MultiLanguagePropertyAdapter.
                MultiLanguagePropertyAdapter currentAttributeTypeProperty = (MultiLanguagePropertyAdapter)ruleRow.GetService<IPropertyContainer>()["Type"];
                if (currentAttributeTypeProperty.PropertyAdapterName == "Property")
                {
                    // The options are looked up again for each matching row. They follow the
                    // stored ObjectSelector, so a selector missing from the dependency map leaves
                    // the Property row with no choices.
                    List<string> enumProperty = GetEnumCollection(@"Property", m_StyleguideConfigInput);
                    currentAttributeTypeProperty.ModifyProviders(new TestsuiteSolutionProvider(enumProperty, ruleProperty.ResourceType),
                     new ListValidator(false, false, true), enumProperty);
                    // The shown value is rebuilt from the stored Property attribute against the
                    // full MetaRuleProperty item list, not against the narrowed list.
                    currentAttributeTypeProperty.PropertyValue = MultiLingualStringUtility.ConvertToMultiLanguageString(m_RuleDO.Attributes["Property"],
                        ruleProperty.ConfigItems, ruleProperty.ResourceType);
                }
            }
        }
        /// <summary>
        /// To Get the MetaDatarule Attribute Rows from the SPL and create the Style Element Rule Browsable attributes
        /// </summary>
        /// <returns></returns>
        public IBrowsableCollection GetRuleAttributeRows()
        {
            // The collection is tagged with the rule's stored Type.
            RuleAttributeCollection ruleAttributeRowsCollection = new RuleAttributeCollection(m_RuleDO.Attributes["Type"]);
            // for the meta data object

            List<string> attributeCollection =  GetEnumCollection("Property", m_StyleguideConfigInput);

            IConfigObject propertyCollection = StyleguideConfig.Instance.ConfigObjects["MetaRuleProperty"];
            // The Property row offers only the properties that the SPL map allows for the stored
            // ObjectSelector.
            IBrowsable metaRuleProperty = MetadataCreateAttributeBrowsable(new MultiLanguageString("Property", typeof(Siemens.Welrator.Testsuite.Styleguide.Common.EditorResource)),
                MultiLingualStringUtility.ConvertToMultiLanguageString(m_RuleDO.Attributes["Property"], propertyCollection.ConfigItems, propertyCollection.ResourceType),
                attributeCollection, "Property", propertyCollection.ResourceType);
            // Editing the Property row stores the new value and then re-narrows the
            // ViolationCondition options.
            metaRuleProperty.GetService<IPropertyContainer>()["Type"].PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(MetaRulePropertyAttributeAdapter_PropertyChanged);
            // Rows are added in the order Property, ViolationCondition, Value.
            // SetupMetadataValueOnConditionChange finds the Value row at index 2, so this order
            // must be kept.
            ruleAttributeRowsCollection.Add(metaRuleProperty);
            // for the meta data condition
            List<string> conditionCollection = GetEnumCollection("ViolationCondition", m_StyleguideConfigInput);
            IConfigObject conditionConfigObject = StyleguideConfig.Instance.ConfigObjects["MetaRuleCondition"];
            // The ViolationCondition row offers only the conditions that the SPL map allows for
            // the stored Property.
            IBrowsable metaRuleCondition = MetadataCreateAttributeBrowsable(new MultiLanguageString("ViolationCondition", typeof(Siemens.Welrator.Testsuite.Styleguide.Common.EditorResource)),
                MultiLingualStringUtility.ConvertToMultiLanguageString(m_RuleDO.Attributes["ViolationCondition"], conditionConfigObject.ConfigItems, conditionConfigObject.ResourceType),
                conditionCollection, "ViolationCondition", conditionConfigObject.ResourceType);
            metaRuleCondition.GetService<IPropertyContainer>()["Type"].PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(MetaConditionRuleAttributeAdapter_PropertyChanged);
            ruleAttributeRowsCollection.Add(metaRuleCondition);
            // The Value row has no option list, and its item list and resource type are null, so
            // the stored Value is converted without config items and only MetaDataValueValidator
            // checks input.
            RuleAttributeRow metaRuleConditionValue = new RuleAttributeRow(m_Rule,
                ruleAttributeRowBrowsableUtility.CreateRuleAttributePropertyAdapters(new MultiLanguageString("Value", typeof(Siemens.Welrator.Testsuite.Styleguide.Common.EditorResource)),
                MultiLingualStringUtility.ConvertToMultiLanguageString(m_RuleDO.Attributes["Value"], null, null),
                null, // intellisense Provider
                new MetaDataValueValidator(false, false, m_RuleDO),
                m_Rule,
                null,
                "Value",
                null
                ));
            ruleAttributeRowsCollection.Add(metaRuleConditionValue);
            MultiLanguagePropertyAdapter conditionValueTypeProperty = (MultiLanguagePropertyAdapter)metaRuleConditionValue.GetService<IPropertyContainer>()["Type"];
            MultiLanguagePropertyAdapter conditionTypeProperty = (MultiLanguagePropertyAdapter)metaRuleCondition.GetService<IPropertyContainer>()["Type"];
            // The initial state matches the condition handler. A condition listed in
            // MetaConditions gets the validator built with true, true and a read-only Value row.
            // Any other condition leaves the row editable. Unlike the handler, the shown Value is
            // not cleared here.
            if (this.ruleAttributeRowBrowsableUtility.MetaConditions.Contains(conditionTypeProperty.PropertyId))
            {
                conditionValueTypeProperty.ModifyProviders(null, new MetaDataValueValidator(true, true, m_RuleDO), null);
                conditionValueTypeProperty.SetReadOnly(true);
            }
            else
            {
                conditionValueTypeProperty.SetReadOnly(false);
            }
            return ruleAttributeRowsCollection;
        }

        /// <summary>
        /// To create the metaData rule attribute row rows
        /// </summary>
        /// <param name="nameColumnValue"></param>
        /// <param name="typeColumnValue"></param>
        /// <param name="attributeCollection"></param>
        /// <param name="internalAdapterName"></param>
        /// <param name="resourceType"></param>
        /// <returns></returns>
        private IBrowsable MetadataCreateAttributeBrowsable(MultiLanguageString nameColumnValue, MultiLanguageString typeColumnValue, List<string> attributeCollection, string internalAdapterName, Type resourceType)
        {
            // This shared builder serves the two list rows. The same string list is used as
            // intellisense source and as allowed item list, paired with a ListValidator and the
            // given resource type.
            return new RuleAttributeRow(m_Rule,
                ruleAttributeRowBrowsableUtility.CreateRuleAttributePropertyAdapters(nameColumnValue,
                    typeColumnValue,
                    new TestsuiteSolutionProvider(attributeCollection, resourceType),
                    new ListValidator(false, false, true),
                    m_Rule,
                    attributeCollection, internalAdapterName, resourceType));
        }
        /// <summary>
        /// To change the data(Property Browsable) in metadataRule when OnPropertyChange of ViolationCondition Attribute value  is triggered.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MetaConditionRuleAttributeAdapter_PropertyChanged(Object sender, PropertyAdapterUpdateEventArgs e)
        {
            IPropertyAdapter sendPropertyAdapter = (IPropertyAdapter)sender;
            IMultiLanguageAdapterInformation multiLangAdapter = sendPropertyAdapter.GetService<IMultiLanguageAdapterInformation>();
            string newValue = multiLangAdapter.PropertyId;
            Rule ruleBrowsable = sendPropertyAdapter.PropertyOwner as Rule;
            // This is the same early-out as the selector handler: an unchanged id skips the write
            // and, for a MetaDataRule, only re-applies the Value row state.
            if (newValue == m_RuleDO.Attributes[multiLangAdapter.PropertyAdapterName])
            {
                if (m_RuleDO.Attributes["Type"] == "MetaDataRule")
                {
                    SetupMetadataValueOnConditionChange(ruleBrowsable);
                }
                return;
            }
            // The new condition is handed on for storing, then the Value row is switched to match
            // it.
            this.ruleAttributeRowBrowsableUtility.UpdateRuleAttributes(ruleBrowsable, multiLangAdapter.PropertyAdapterName, newValue, sendPropertyAdapter, multiLangAdapter.IdCollection, multiLangAdapter.ResourceType);
            SetupMetadataValueOnConditionChange(ruleBrowsable);
        }

        /// <summary>
        /// To setup the Metadatarule condition rule attributeRow Based on the Current ViolationCondition value.
        /// </summary>
        /// <param name="ruleBrowsable"></param>
        internal void SetupMetadataValueOnConditionChange(Rule ruleBrowsable)
        {
            BrowsableCollection ruleRows = ruleBrowsable.RuleProperties;
            //To populate the the enum collection for the new ViolationCondition property value
            foreach (IBrowsable ruleRow in ruleRows)
            {
                IMultiLanguageAdapterInformation adapterProperty = ruleRow.GetService<IPropertyContainer>()["Type"].GetService<IMultiLanguageAdapterInformation>();
                // The Value row is taken to be the third row. For example, with only the Property
                // and ViolationCondition rows Count is 2, and nothing is changed.
                if (adapterProperty.PropertyAdapterName == "ViolationCondition" && ruleRows.Count > 2)
                {
                    // The null check below only catches a null entry. An entry of another adapter
                    // type makes this cast throw.
                    MultiLanguagePropertyAdapter conditionValueProperty = (MultiLanguagePropertyAdapter)ruleRows[2].GetService<IPropertyContainer>()["Type"];
                    if (conditionValueProperty != null)
                    {
                        // The decision uses the condition adapter's current id, not the stored
                        // attribute.
                        if (this.ruleAttributeRowBrowsableUtility.MetaConditions.Contains(adapterProperty.PropertyId))
                        {
                            conditionValueProperty.ModifyProviders(null, new MetaDataValueValidator(true, true, m_RuleDO), null);
                            conditionValueProperty.SetReadOnly(true);
                            // For a condition in MetaConditions the Value row is locked and its
                            // shown value is cleared to an empty string.
                            conditionValueProperty.PropertyValue = new MultiLanguageString(String.Empty);
                        }
                        else
                        {
                            conditionValueProperty.ModifyProviders(null, new MetaDataValueValidator(false, false, m_RuleDO), null);
                            conditionValueProperty.SetReadOnly(false);
                            // For any other condition the row becomes editable under the validator
                            // built with false, false and shows the stored Value attribute again.
                            conditionValueProperty.PropertyValue = MultiLingualStringUtility.ConvertToMultiLanguageString(m_RuleDO.Attributes["Value"], null, null);
                        }
                    }
                }
            }
            // The collection returned by RuleProperties is disposed once the loop ends, so its
            // rows must not be reached through it afterwards.
            ruleRows.Dispose(); 
        }
        /// <summary>
        /// To change the data(Condition Browsable) in metadataRule when On PropertyChange of Property Attribute value triggered. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void MetaRulePropertyAttributeAdapter_PropertyChanged(Object sender, PropertyAdapterUpdateEventArgs e)
        {
            IPropertyAdapter sendPropertyAdapter = (IPropertyAdapter)sender;
            IMultiLanguageAdapterInformation multiLangAdapter = sendPropertyAdapter.GetService<IMultiLanguageAdapterInformation>();
            string newValue = multiLangAdapter.PropertyId;
            Rule ruleBrowsable = sendPropertyAdapter.PropertyOwner as Rule;
            // An unchanged Property id skips the write and, for a MetaDataRule, only re-narrows
            // the condition options.
            if (newValue == m_RuleDO.Attributes[multiLangAdapter.PropertyAdapterName])
            {
                if (m_RuleDO.Attributes["Type"] == "MetaDataRule")
                {
                    SetupMetaConditionIntellisenseOnPropertychange(ruleBrowsable);
                }
                return;
            }
            // The new Property is handed on before the refresh, because GetEnumCollection reads
            // the stored Property to choose the condition options.
            this.ruleAttributeRowBrowsableUtility.UpdateRuleAttributes(ruleBrowsable, multiLangAdapter.PropertyAdapterName, newValue, sendPropertyAdapter, multiLangAdapter.IdCollection, multiLangAdapter.ResourceType);
            SetupMetaConditionIntellisenseOnPropertychange(ruleBrowsable);
        }
        /// <summary>
        /// To Setup the Metadatarule condition intellisense list on Property Attribute value change.
        /// </summary>
        /// <param name="ruleBrowsable"></param>
        internal void SetupMetaConditionIntellisenseOnPropertychange(Rule ruleBrowsable)
        {
            // Only the resource type and full item list of MetaRuleCondition are used here; the
            // narrowed options come from GetEnumCollection.
            IConfigObject conditionValueConfigObject = StyleguideConfig.Instance.ConfigObjects["MetaRuleCondition"];
            //To populate the the enum collection for the new ViolationCondition property value
            foreach (IBrowsable ruleRow in ruleBrowsable.RuleProperties)
            {
                MultiLanguagePropertyAdapter currentAttributeTypeProperty = (MultiLanguagePropertyAdapter)ruleRow.GetService<IPropertyContainer>()["Type"];
                // The condition row gets options narrowed by the stored Property, while its shown
                // value is rebuilt from the stored ViolationCondition against the full
                // MetaRuleCondition list.
                if (currentAttributeTypeProperty.PropertyAdapterName == "ViolationCondition")
                {
                    List<string> enumValueProperty = GetEnumCollection("ViolationCondition", m_StyleguideConfigInput);
                    currentAttributeTypeProperty.ModifyProviders(new TestsuiteSolutionProvider(enumValueProperty, conditionValueConfigObject.ResourceType), new ListValidator(false, false, true),
                      enumValueProperty);
                    currentAttributeTypeProperty.PropertyValue = MultiLingualStringUtility.ConvertToMultiLanguageString(m_RuleDO.Attributes["ViolationCondition"],
                        conditionValueConfigObject.ConfigItems, conditionValueConfigObject.ResourceType);
                }
                // The Value row is also reloaded from the stored Value attribute without config
                // items. Its validator and read-only state are left as they are here.
                if (currentAttributeTypeProperty.PropertyAdapterName == "Value")
                {
                    currentAttributeTypeProperty.PropertyValue = MultiLingualStringUtility.ConvertToMultiLanguageString(m_RuleDO.Attributes["Value"], null, null);
                }
            }
        }
        /// <summary>
        /// Get the Config SPL Enummap values for the styleguide using given context(parameter property).
        /// </summary>
        /// <param name="context"></param>
        /// <param name="styleguideConfigInput"></param>
        /// <returns></returns>
        private List<string> GetEnumCollection(string context, IConfigInput styleguideConfigInput)
        {
            // A missing config input is rejected before any lookup, so no list row can be built
            // without SPL configuration.
            if (styleguideConfigInput == null)
            {
                throw new System.IO.InvalidDataException("SPL Configuration not available");
            }
            // Both config objects are fetched before the switch, even for a context that needs
            // only one of them or none.
            IConfigObject conditionValueConfigObject = StyleguideConfig.Instance.ConfigObjects["MetaRuleCondition"];
            IConfigObject metaRulePropertyConfigObject = StyleguideConfig.Instance.ConfigObjects["MetaRuleProperty"];
            switch (context)
            {
                case "Property":
                    {
                        IConfigObject objectValueConfigObject = StyleguideConfig.Instance.ConfigObjects["MetaRuleObjectSelector"];
                        // The dependency map links each ObjectSelector item to the properties it
                        // allows, and the stored ObjectSelector is the key.
                        Dictionary<string, List<string>> metaDataObjectProperty =
                            styleguideConfigInput.GetEnumDependency("MetaDataRule",
                            objectValueConfigObject,
                            metaRulePropertyConfigObject);
                        List<string> retValue = new List<string>();
                        // A key that is not in the map yields an empty list rather than an
                        // exception. For example, with map {A: [x, y]} a stored ObjectSelector A
                        // gives [x, y], while B gives [].
                        if (metaDataObjectProperty.ContainsKey(m_RuleDO.Attributes["ObjectSelector"]))
                        {
                            // The list is taken from the map as is, with no copy made here.
                            retValue = metaDataObjectProperty[m_RuleDO.Attributes["ObjectSelector"]];
                        }
                        return retValue;
                    }
                case "ViolationCondition":
                    {
                        List<string> retValue = new List<string>();
                        // This map links each Property item to its allowed conditions, keyed by
                        // the stored Property. An unknown Property yields an empty list.
                        Dictionary<string, List<string>> dependancyCollection =
                            styleguideConfigInput.GetEnumDependency(("MetaDataRule"),
                            metaRulePropertyConfigObject,
                            conditionValueConfigObject);
                        if (dependancyCollection.ContainsKey(m_RuleDO.Attributes["Property"]))
                        {
                            retValue = dependancyCollection[m_RuleDO.Attributes["Property"]];
                        }
                        return retValue;

                    }
                // Any other context yields an empty list. Every call in this class passes either
                // Property or ViolationCondition.
                default:
                    {
                        // should not reach here
                        return new List<string>();
                    }
            }
        }
    }
}

/*
 * Builds the editable attribute rows for a prefix/suffix rule: Context, ViolationCondition and
 * Value, followed by the match-type handling. Context and ViolationCondition each take their
 * allowed values and resource type from a named StyleguideConfig object. That same object feeds
 * the stored-value conversion, the suggestion provider and the property adapter, so all three
 * agree on one value list. Value is free text with no list, no provider and a ValueValidator. Each
 * call reads the rule's current data and returns a new collection, so nothing is cached between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Dialog;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.IDF;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Internal;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Internal.Ids;
using Siemens.Welrator.Testsuite.Common.Services.Logging;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.Common.Validators.PrintableValidators;
using Siemens.Welrator.Testsuite.Styleguide.BL;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.DataManagement;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator;
using Siemens.Welrator.Testsuite.Styleguide.Common.EntityLoader;
using Siemens.Welrator.Testsuite.Styleguide.Common.ModelBrowsing;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.Common;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable.AttributeRowCreator
{
    internal class PrefixSuffixRule : IRuleAttributeRowCreator
    {
        /// <summary>
        /// The rule browsable whose IRuleDO service supplies every attribute read below.
        /// </summary>
        private IBrowsable m_Rule = null;

        /// <summary>
        /// The argument is stored without checks; the only use is in GetRuleAttributeRows.
        /// </summary>
        public PrefixSuffixRule(IBrowsable ruleBrowsable)
        {
            m_Rule = ruleBrowsable;
        }

        public IBrowsableCollection GetRuleAttributeRows()
        {
            // Attribute values are read from the rule's data object at call time, so rows reflect
            // the rule as it is now.
            IRuleDO ruleData = m_Rule.GetService<IRuleDO>();
            // The collection is seeded with the rule's Type attribute before any row is added.
            RuleAttributeCollection ruleAttributeCollection = new RuleAttributeCollection(ruleData.Attributes["Type"]);
            RuleBrowsableUtility rblUtility = new RuleBrowsableUtility();

            #region Context
            // The config object supplies both ConfigItems (the allowed entries) and ResourceType
            // (where their display texts live). The Condition block repeats this pattern with its
            // own key.
            Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration.IConfigObject contextConfigObject = StyleguideConfig.Instance.ConfigObjects["PrefixSuffixRuleContext"];
            // The stored Context string is converted against the same config items that the
            // solution provider and adapter receive. The literal "Context" serves both as the
            // resource key for the label and as the attribute name the adapter works on.
            RuleAttributeRow ruleContextAttribute = new RuleAttributeRow(m_Rule,
                                               rblUtility.CreateRuleAttributePropertyAdapters(new MultiLanguageString("Context", typeof(EditorResource)),
                                                                                               MultiLingualStringUtility.ConvertToMultiLanguageString(ruleData.Attributes["Context"], contextConfigObject.ConfigItems, contextConfigObject.ResourceType),
                                                                                               new TestsuiteSolutionProvider(contextConfigObject.ConfigItems, contextConfigObject.ResourceType),
                                                                                               new PropertyValidator.ListValidator(false, false, true),
                                                                                               m_Rule,
                                                                                               contextConfigObject.ConfigItems, 
                                                                                               "Context",
                                                                                               contextConfigObject.ResourceType));
            ruleAttributeCollection.Add(ruleContextAttribute);
            #endregion

            #region Condition

            // Mirrors the Context block, with the ViolationCondition attribute and its own config
            // object.
            Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration.IConfigObject conditionConfigObject = StyleguideConfig.Instance.ConfigObjects["PrefixSuffixRuleCondition"];
            RuleAttributeRow ruleConditionAttribute = new RuleAttributeRow(m_Rule,
                                               rblUtility.CreateRuleAttributePropertyAdapters(new MultiLanguageString("ViolationCondition", typeof(EditorResource)),
                                                                                               MultiLingualStringUtility.ConvertToMultiLanguageString(ruleData.Attributes["ViolationCondition"], conditionConfigObject.ConfigItems, conditionConfigObject.ResourceType),
                                                                                               new TestsuiteSolutionProvider(conditionConfigObject.ConfigItems, conditionConfigObject.ResourceType),
                                                                                               new PropertyValidator.ListValidator(false, false, true),
                                                                                               m_Rule,
                                                                                               conditionConfigObject.ConfigItems,
                                                                                               "ViolationCondition",
                                                                                               conditionConfigObject.ResourceType));
            ruleAttributeCollection.Add(ruleConditionAttribute);
            #endregion

            #region Value

            // Value has no fixed list, so the provider, config items and resource type are all
            // null, and checking is left to ValueValidator.
            RuleAttributeRow ruleValueAttribute = new RuleAttributeRow(m_Rule,
                                                rblUtility.CreateRuleAttributePropertyAdapters(new MultiLanguageString("Value", typeof(EditorResource)),
                                                                                                MultiLingualStringUtility.ConvertToMultiLanguageString(ruleData.Attributes["Value"], (List<string>)null, (Type)null),
                                                                                                null,
                                                                                                new PropertyValidator.ValueValidator(false),
                                                                                                m_Rule,
                                                                                                null,
                                                                                               "Value",
                                                                                                null));
            ruleAttributeCollection.Add(ruleValueAttribute);
            #endregion

            // Runs after the three rows are added and receives the same collection that is
            // returned. Any rows it adds therefore follow Value.
            rblUtility.CreateMatchTypeBrowsable(m_Rule, ruleAttributeCollection);

            // The order of rows is Context, ViolationCondition, Value, then whatever
            // CreateMatchTypeBrowsable contributes.
            return ruleAttributeCollection;
        }
    }
}

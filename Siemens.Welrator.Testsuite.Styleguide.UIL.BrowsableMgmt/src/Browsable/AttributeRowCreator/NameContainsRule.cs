/*
 * Builds the attribute rows of a name-contains style guide rule from the rule's stored attributes.
 * There is a ViolationCondition row whose choices come from the NameContainsRuleCondition config
 * object, and a free-text Value row checked by ValueValidator. RuleBrowsableUtility then receives
 * the same collection to add the match-type rows. Rows are built anew on each call, and only the
 * rule browsable is kept between calls.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable.AttributeRowCreator
{
    /// <summary>
    /// This class hold the instructions to create the browsable for NameContains style guide rule.
    /// </summary>
    internal class NameContainsRule : IRuleAttributeRowCreator
    {
        /// <summary>
        /// Rule browsable
        /// </summary>
        private IBrowsable m_Rule;

        /// <summary>
        /// Constructor for the rule
        /// </summary>
        /// <param name="ruleBrowsable"></param>
        public NameContainsRule(IBrowsable ruleBrowsable)
        {
            // Only the browsable is stored. The IRuleDO is looked up from it on every
            // GetRuleAttributeRows call.
            m_Rule = ruleBrowsable;
        }

        /// <summary>
        /// Method to populate the corresponding attribute BrowsableCollection.
        /// </summary>
        /// <returns></returns>
        public IBrowsableCollection GetRuleAttributeRows()
        {
            IRuleDO ruleDo = m_Rule.GetService<IRuleDO>();
            // The collection is tagged with the rule's stored Type.
            RuleAttributeCollection ruleAttributeRowsCollection = new RuleAttributeCollection(ruleDo.Attributes["Type"]);
            RuleBrowsableUtility ruleAttributeRowBrowsableUtility = new RuleBrowsableUtility();
            IConfigObject nameCollection = StyleguideConfig.Instance.ConfigObjects["NameContainsRuleCondition"];
            // In the condition row, the configured items serve as intellisense source, as allowed
            // list and as the table that turns the stored id into a multi-language string.
            RuleAttributeRow conditionAttribute = new RuleAttributeRow(m_Rule,
                ruleAttributeRowBrowsableUtility.CreateRuleAttributePropertyAdapters(new MultiLanguageString("ViolationCondition", typeof(Siemens.Welrator.Testsuite.Styleguide.Common.EditorResource)),
                       MultiLingualStringUtility.ConvertToMultiLanguageString(ruleDo.Attributes["ViolationCondition"],
                        nameCollection.ConfigItems, nameCollection.ResourceType),
                       new TestsuiteSolutionProvider(nameCollection.ConfigItems, nameCollection.ResourceType),// first collection
                        new ListValidator(false, false, true),
                       m_Rule,
                       nameCollection.ConfigItems,
                       "ViolationCondition",
                       nameCollection.ResourceType));
            ruleAttributeRowsCollection.Add(conditionAttribute);
            // The Value row has no option list, and its item list and resource type are null, so
            // the stored Value is converted without config items and only ValueValidator checks
            // input.
            RuleAttributeRow valueAttribute = new RuleAttributeRow(m_Rule,
                ruleAttributeRowBrowsableUtility.CreateRuleAttributePropertyAdapters(new MultiLanguageString("Value", typeof(Siemens.Welrator.Testsuite.Styleguide.Common.EditorResource)),
                MultiLingualStringUtility.ConvertToMultiLanguageString(ruleDo.Attributes["Value"], null, null),
                null, // intellisense Provider
                new ValueValidator(false),
                m_Rule,
                null,
                "Value",
                null
                ));
            ruleAttributeRowsCollection.Add(valueAttribute);
            // This is called last, after the condition and Value rows are in the collection, and
            // it receives that collection together with the rule.
            ruleAttributeRowBrowsableUtility.CreateMatchTypeBrowsable(m_Rule, ruleAttributeRowsCollection);
            return ruleAttributeRowsCollection;
        }
    }
}

/*
 * Builds the two attribute rows of a name-length style guide rule. One is a ViolationCondition row
 * whose choices come from the NameLengthRuleCondition config object, and the other is a Value row
 * checked by NameLengthValueValidator. Both rows are built from the stored attributes each time
 * GetRuleAttributeRows runs. No match-type rows are added here, unlike for the name-contains rule.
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
    /// This class hold the instructions to create the browsable for nameLength style guide rule.
    /// </summary>
    internal class NameLengthRule : IRuleAttributeRowCreator
    {
        /// <summary>
        /// Rule browsable
        /// </summary>
        private IBrowsable m_Rule;

        /// <summary>
        /// Constructor for the rule
        /// </summary>
        /// <param name="ruleBrowsable"></param>
        public NameLengthRule(IBrowsable ruleBrowsable)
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
            IConfigObject lengthCollection = StyleguideConfig.Instance.ConfigObjects["NameLengthRuleCondition"];
            // In the condition row, the NameLengthRuleCondition items serve as intellisense
            // source, as allowed list and as the table that turns the stored id into a
            // multi-language string.
            RuleAttributeRow conditionAttribute = new RuleAttributeRow(m_Rule,
                ruleAttributeRowBrowsableUtility.CreateRuleAttributePropertyAdapters(new MultiLanguageString("ViolationCondition", typeof(Siemens.Welrator.Testsuite.Styleguide.Common.EditorResource)),
                        MultiLingualStringUtility.ConvertToMultiLanguageString(ruleDo.Attributes["ViolationCondition"],
                        lengthCollection.ConfigItems, lengthCollection.ResourceType),
                       new TestsuiteSolutionProvider(lengthCollection.ConfigItems, lengthCollection.ResourceType),
                        new ListValidator(false, false, true),
                       m_Rule,
                      lengthCollection.ConfigItems,
                       "ViolationCondition",
                       lengthCollection.ResourceType)
                       );
            ruleAttributeRowsCollection.Add(conditionAttribute);
            // The Value row has no option list, and its item list and resource type are null, so
            // the stored Value is converted without config items and only NameLengthValueValidator
            // checks input.
            RuleAttributeRow valueAttribute = new RuleAttributeRow(m_Rule,
                ruleAttributeRowBrowsableUtility.CreateRuleAttributePropertyAdapters(new MultiLanguageString("Value", typeof(Siemens.Welrator.Testsuite.Styleguide.Common.EditorResource)),
                 MultiLingualStringUtility.ConvertToMultiLanguageString(ruleDo.Attributes["Value"], null, null),
                null, // intellisense Provider
                new NameLengthValueValidator(false),
                m_Rule,
                null,
                "Value",
                null
                ));
            ruleAttributeRowsCollection.Add(valueAttribute);
            // The collection holds exactly two rows, condition first and then Value.
            return ruleAttributeRowsCollection;
        }
    }
}

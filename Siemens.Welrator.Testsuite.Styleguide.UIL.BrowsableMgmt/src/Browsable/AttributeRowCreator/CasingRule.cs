/*
 * Builds the editable attribute rows shown for a casing rule. It returns a collection tied to the
 * rule's "Type" attribute that holds a casing row and then a violation-condition row. Both rows
 * are built the same way. A styleguide config object supplies the allowed items and the resource
 * type. The rule's current attribute value is converted against those items. The utility then
 * turns everything into property adapters, which are wrapped in a row bound to the rule browsable.
 * The only state is the browsable given to the constructor, and each call builds new rows.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.UIL;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Common;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable.AttributeRowCreator
{
    class CasingRule : IRuleAttributeRowCreator
    {
        IBrowsable m_Rule;
        public CasingRule(IBrowsable ruleBrowsable)
        {
            m_Rule = ruleBrowsable;
        }

        public IBrowsableCollection GetRuleAttributeRows()
        {
            // The rule browsable must supply an IRuleDO service, because all three attribute
            // values ("Type", "Casing", "ViolationCondition") are read from its Attributes.
            IRuleDO ruleDOBrowsable = m_Rule.GetService<IRuleDO>();
            RuleAttributeCollection CasingCollection = new RuleAttributeCollection(ruleDOBrowsable.Attributes["Type"]);
            RuleBrowsableUtility ruleBrowsableUtility = new RuleBrowsableUtility();

            // The "CasingType" config object feeds the same ConfigItems and ResourceType to the
            // value conversion, the solution provider and the adapter factory alike.
            IConfigObject config = StyleguideConfig.Instance.ConfigObjects["CasingType"];
            IEnumerable<IPropertyAdapter> CasingPropertyBag = ruleBrowsableUtility.CreateRuleAttributePropertyAdapters(
                                                        new MultiLanguageString("Casing", typeof(Styleguide.Common.EditorResource)),
                                                        MultiLingualStringUtility.ConvertToMultiLanguageString(ruleDOBrowsable.Attributes["Casing"], config.ConfigItems, config.ResourceType),
                                                        new TestsuiteSolutionProvider(config.ConfigItems, config.ResourceType),
                                                        new ListValidator(false, false, true),
                                                        m_Rule, config.ConfigItems, "Casing", config.ResourceType);
            RuleAttributeRow CasingRow = new RuleAttributeRow(m_Rule, CasingPropertyBag);
            // The casing row is added before the violation-condition row.
            CasingCollection.Add(CasingRow);

            // These are the same steps as for the casing row, but the config key "CasingCondition"
            // differs from the attribute name "ViolationCondition" that it serves.
            IConfigObject configViolation = StyleguideConfig.Instance.ConfigObjects["CasingCondition"];
            IEnumerable<IPropertyAdapter> violationConditionPropertyBag = ruleBrowsableUtility.CreateRuleAttributePropertyAdapters(
                                                                    new MultiLanguageString("ViolationCondition", typeof(Styleguide.Common.EditorResource)),
                                                                    MultiLingualStringUtility.ConvertToMultiLanguageString(ruleDOBrowsable.Attributes["ViolationCondition"], configViolation.ConfigItems, configViolation.ResourceType),
                                                                    new TestsuiteSolutionProvider(configViolation.ConfigItems, configViolation.ResourceType),
                                                                    new ListValidator(false, false, true),
                                                                    m_Rule, configViolation.ConfigItems, "ViolationCondition", configViolation.ResourceType);
            RuleAttributeRow violationConditionRow = new RuleAttributeRow(m_Rule, violationConditionPropertyBag);
            CasingCollection.Add(violationConditionRow);
            return CasingCollection;
        }
    }
}

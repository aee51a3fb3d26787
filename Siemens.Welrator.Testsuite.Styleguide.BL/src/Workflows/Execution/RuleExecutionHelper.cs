/*
 * Builds the argument lists that fill in rule violation messages, in two parallel forms:
 * MultiLanguageString items for feedback and MultilingualText items for the log. Each public entry
 * point checks its inputs, reads the rule Type from the attribute map and dispatches to a per-type
 * builder. MetaDataRule, CasingRule and a shared group of name rules each have a feedback and a
 * log builder that add items in the same order. Localizable parts are tied to resource types from
 * StyleguideConfig, while rule values are added as plain text.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.Execution
{
    class RuleExecutionHelper
    {
        /// <summary>
        /// Rule types whose message takes the object selector followed by the rule Value; the log
        /// path tests the same three names directly.
        /// </summary>
        List<string> m_CommonErrorDescGroup = new List<string>() { "NameLengthRule", "PrefixSuffixRule", "NameContainsRule" };

        /// <summary>
        /// Both objectSelector and property must be non-null even though each rule type uses only
        /// one of them: metadata rules use property, all others use objectSelector.
        /// </summary>
        public List<MultiLanguageString> GetErrorDescriptionDataForFeedback(IDictionary<string, object> ruleAttributes, string objectSelector, string property)
        {
            if (ruleAttributes == null)
            {
                throw new ArgumentNullException("ruleAttributes");
            }
            if (objectSelector == null)
            {
                throw new ArgumentNullException("objectSelector");
            }
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }
            // Type must be present and its text form non-blank, otherwise ArgumentException is
            // thrown before any builder runs.
            if (ruleAttributes.ContainsKey("Type") == false)
            {
                throw new ArgumentException("Typeis missing.");
            }

            string ruleType = ruleAttributes["Type"].ToString();
            if (String.IsNullOrWhiteSpace(ruleType))
            {
                throw new ArgumentException("ruleTypeis invalid.");
            }

            List<MultiLanguageString> errorDesc = new List<MultiLanguageString>();
            // The three checks are independent, but a given type matches at most one of them; an
            // unrecognised type returns the empty list created above instead of throwing.
            if (ruleType == "MetaDataRule")
            {
                errorDesc = GetFeedbackErrorDescriptionDataForMetadata(ruleAttributes, property);
            }
            if (m_CommonErrorDescGroup.Any((s) => s.Equals(ruleType)))
            {
                errorDesc = GetCommonErrorDescriptionDataForFeedback(ruleAttributes, objectSelector);
            }
            if (ruleType == "CasingRule")
            {
                errorDesc = GetErrorDescriptionDataForCasingForFeedback(ruleAttributes, objectSelector);
            }
            return errorDesc;
        }

        /// <summary>
        /// Log counterpart of the feedback entry point, with the same validation, exceptions and
        /// dispatch, so both produce items in the same order for a given rule.
        /// </summary>
        public List<MultilingualText> GetErrorDescriptionDataForLog(IDictionary<string, object> ruleAttributes, string objectSelector, string property)
        {
            if (ruleAttributes == null)
            {
                throw new ArgumentNullException("ruleAttributes");
            }
            if (objectSelector == null)
            {
                throw new ArgumentNullException("objectSelector");
            }
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }
            if (ruleAttributes.ContainsKey("Type") == false)
            {
                throw new ArgumentException("Typeis missing.");
            }

            string ruleType = ruleAttributes["Type"].ToString();
            if (String.IsNullOrWhiteSpace(ruleType))
            {
                throw new ArgumentException("ruleTypeis invalid.");
            }

            List<MultilingualText> errorDesc = new List<MultilingualText>();
            if (ruleType == "MetaDataRule")
            {
                errorDesc = GetLogErrorDescriptionDataForMetadata(ruleAttributes, property);
            }
            if (ruleType == "NameLengthRule" || ruleType == "PrefixSuffixRule" || ruleType == "NameContainsRule")
            {
                errorDesc = GetCommonErrorDescriptionDataForLog(ruleAttributes, objectSelector);
            }
            if (ruleType == "CasingRule")
            {
                errorDesc = GetErrorDescriptionDataForCasingForLog(ruleAttributes, objectSelector);
            }
            return errorDesc;
        }

        /// <summary>
        /// Returns the Target attribute unless Target is the literal TargetProperty, in which case
        /// the rule points at a named property and the Property attribute is returned instead; e.g.
        /// Target=TargetProperty with Property=Comment gives "Comment". Both keys are read through
        /// the indexer without a presence check.
        /// </summary>
        public string GetRuleProperty(IDictionary<string, object> ruleAttributes, string ruleType)
        {
            if (ruleAttributes == null)
            {
                throw new ArgumentNullException("ruleAttributes");
            }
            if (ruleType == null)
            {
                throw new ArgumentNullException("ruleType");
            }

            string ruleProperty = ruleAttributes["Target"].ToString();
            if (ruleProperty == "TargetProperty")
            {
                ruleProperty = ruleAttributes["Property"].ToString();
            }
            return ruleProperty;
        }

        private List<MultilingualText> GetErrorDescriptionDataForCasingForLog(IDictionary<string, object> ruleAttributes, string objectSelector)
        {
            List<MultilingualText> errorDesc = new List<MultilingualText>();
            // The log form identifies the resource by the module name and full type name of the
            // CommonObjectSelector resource type, whereas the feedback form passes the Type
            // itself.
            string referenceModuleName = StyleguideConfig.Instance.ConfigObjects["CommonObjectSelector"].ResourceType.Module.Name;
            string referenceResourceName = StyleguideConfig.Instance.ConfigObjects["CommonObjectSelector"].ResourceType.FullName;
            //Actual Violation Cond
            if (ruleAttributes.ContainsKey("ViolationCondition") == false)
            {
                throw new ArgumentException("ViolationConditionis missing.");
            }
            string violationCondition = ruleAttributes["ViolationCondition"].ToString();
            // Only IsSet and IsNotSet produce an entry, the localized object selector; any other
            // condition gives an empty list.
            if (violationCondition == "IsNotSet" || violationCondition == "IsSet")
            {
                MultilingualText multiLangObjSel = MultilingualTextFactory.CreateResourceBased(objectSelector, referenceModuleName, referenceResourceName);
                errorDesc.Add(multiLangObjSel);
            }
            return errorDesc;
        }

        private List<MultiLanguageString> GetErrorDescriptionDataForCasingForFeedback(IDictionary<string, object> ruleAttributes, string objectSelector)
        {
            List<MultiLanguageString> errorDesc = new List<MultiLanguageString>();
            Type referenceResourceType = StyleguideConfig.Instance.ConfigObjects["CommonObjectSelector"].ResourceType;
            //Actual Violation Cond
            if (ruleAttributes.ContainsKey("ViolationCondition") == false)
            {
                throw new ArgumentException("ViolationConditionis missing.");
            }
            string violationCondition = ruleAttributes["ViolationCondition"].ToString();
            // Same rule as the log builder: one localized selector item for IsSet or IsNotSet,
            // nothing otherwise.
            if (violationCondition == "IsNotSet" || violationCondition == "IsSet")
            {
                MultiLanguageString multiLangObjSel = new MultiLanguageString(objectSelector, referenceResourceType);
                errorDesc.Add(multiLangObjSel);
            }
            return errorDesc;
        }

        private List<MultilingualText> GetCommonErrorDescriptionDataForLog(IDictionary<string, object> ruleAttributes, string objectSelector)
        {
            List<MultilingualText> errorDesc = new List<MultilingualText>();
            string referenceModuleName = StyleguideConfig.Instance.ConfigObjects["CommonObjectSelector"].ResourceType.Module.Name;
            string referenceResourceName = StyleguideConfig.Instance.ConfigObjects["CommonObjectSelector"].ResourceType.FullName;
            MultilingualText multiLangObjSel = MultilingualTextFactory.CreateResourceBased(objectSelector, referenceModuleName, referenceResourceName);

            // Value is required; a missing key throws ArgumentException even though the selector
            // text was already built.
            if (ruleAttributes.ContainsKey("Value") == false)
            {
                throw new ArgumentException("Valueis missing.");
            }
            String valueInRule = ruleAttributes["Value"].ToString();

            // Items are added selector first, then Value as text; e.g. a NameLengthRule with Value
            // 32 yields two items, the localized selector and "32".
            errorDesc.Add(multiLangObjSel);
            // Adding a string to a list of MultilingualText relies on an implicit conversion from
            // string.
            errorDesc.Add(valueInRule);
            return errorDesc;
        }

        private List<MultiLanguageString> GetCommonErrorDescriptionDataForFeedback(IDictionary<string, object> ruleAttributes, string objectSelector)
        {
            List<MultiLanguageString> errorDesc = new List<MultiLanguageString>();
            Type referenceResourceType = StyleguideConfig.Instance.ConfigObjects["CommonObjectSelector"].ResourceType;
            MultiLanguageString multiLangObjSel = new MultiLanguageString(objectSelector, referenceResourceType);

            if (ruleAttributes.ContainsKey("Value") == false)
            {
                throw new ArgumentException("Valueis missing.");
            }
            String valueInRule = ruleAttributes["Value"].ToString();

            errorDesc.Add(multiLangObjSel);
            // As in the log builder, the plain Value string is converted implicitly to
            // MultiLanguageString and placed after the selector.
            errorDesc.Add(valueInRule);
            return errorDesc;
        }

        private List<MultiLanguageString> GetFeedbackErrorDescriptionDataForMetadata(IDictionary<string, object> ruleAttributes, string property)
        {
            Type referenceResourceType = null;
            List<MultiLanguageString> errorDesc = new List<MultiLanguageString>();
            //Actual Violation Cond
            if (ruleAttributes.ContainsKey("ViolationCondition") == false)
            {
                throw new ArgumentException("ViolationConditionis missing.");
            }
            string violationCondition = ruleAttributes["ViolationCondition"].ToString();
            // Value must exist for every condition, even the existence-style ones that do not use
            // it.
            if (ruleAttributes.ContainsKey("Value") == false)
            {
                throw new ArgumentException("Valueis missing.");
            }
            object valueInRule = ruleAttributes["Value"];
            // Existence-style conditions only name the property, localized against the
            // MetaRuleProperty resources rather than the object-selector resources.
            if (violationCondition == "IsNotSet" || violationCondition == "IsSet"|| violationCondition == "Exist" || violationCondition == "NotExist")
            {
                referenceResourceType = StyleguideConfig.Instance.ConfigObjects["MetaRuleProperty"].ResourceType;
                MultiLanguageString multiLangObjSel = new MultiLanguageString(property, referenceResourceType);
                errorDesc.Add(multiLangObjSel);
            }
            // Contains conditions add the property and then the rule Value in single quotes, e.g.
            // Value abc becomes 'abc'; conditions outside both groups return an empty list.
            if (violationCondition == "Contains" || violationCondition == "NotContains")
            {
                referenceResourceType = StyleguideConfig.Instance.ConfigObjects["MetaRuleProperty"].ResourceType;
                MultiLanguageString multiLangObjSel = new MultiLanguageString(property, referenceResourceType);
                errorDesc.Add(multiLangObjSel);
                errorDesc.Add(String.Format("'{0}'", valueInRule));
            }
            return errorDesc;
        }

        private List<MultilingualText> GetLogErrorDescriptionDataForMetadata(IDictionary<string, object> ruleAttributes, string property)
        {
            List<MultilingualText> errorDesc = new List<MultilingualText>();
            string referenceModuleName = String.Empty;
            string referenceResourceName = String.Empty;
            //Actual Violation Cond
            if (ruleAttributes.ContainsKey("ViolationCondition") == false)
            {
                throw new ArgumentException("ViolationConditionis missing.");
            }
            string violationCondition = ruleAttributes["ViolationCondition"].ToString();
            if (ruleAttributes.ContainsKey("Value") == false)
            {
                throw new ArgumentException("Valueis missing.");
            }
            object valueInRule = ruleAttributes["Value"];
            // Same grouping as the feedback builder, with each branch resolving the module name
            // and full type name of the MetaRuleProperty resource type.
            if (violationCondition == "IsNotSet" || violationCondition == "IsSet" || violationCondition == "Exist" || violationCondition == "NotExist")
            {
                referenceModuleName = StyleguideConfig.Instance.ConfigObjects["MetaRuleProperty"].ResourceType.Module.Name;
                referenceResourceName = StyleguideConfig.Instance.ConfigObjects["MetaRuleProperty"].ResourceType.FullName;
                MultilingualText multiLangObjSel = MultilingualTextFactory.CreateResourceBased(property, referenceModuleName, referenceResourceName);
                errorDesc.Add(multiLangObjSel);
            }
            if (violationCondition == "Contains" || violationCondition == "NotContains")
            {
                referenceModuleName = StyleguideConfig.Instance.ConfigObjects["MetaRuleProperty"].ResourceType.Module.Name;
                referenceResourceName = StyleguideConfig.Instance.ConfigObjects["MetaRuleProperty"].ResourceType.FullName;
                MultilingualText multiLangProperty = MultilingualTextFactory.CreateResourceBased(property, referenceModuleName, referenceResourceName);
                errorDesc.Add(multiLangProperty);
                errorDesc.Add(String.Format("'{0}'", valueInRule));
            }
            return errorDesc;
        }
    }
}

/*
 * Re-exposes string constants from ConstantsProperty, RuleConditionConstants and
 * ConfigDefConstants under nested static classes grouped by rule type, so callers write paths such
 * as Rule.PrefixSuffix.Attributes.context. Every member is a const, and C# copies const values
 * into each compiled caller, so a change to a source constant reaches other assemblies only after
 * they are rebuilt.
 */
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ConfigAccess
{
    /// <summary>
    /// The names the rule validators check: a rule's attribute keys per rule type, the metadata
    /// conditions, and the keys of the styleguide configuration's objects.
    /// </summary>
    public static class TagsAndAttributes
    {
        public static class Rule
        {
            public static class Common
            {
                public static class Attributes
                {
                    public const string ruleName = ConstantsProperty.Name;
                    public const string type = ConstantsProperty.Type;
                    public const string enabled = ConstantsProperty.Enabled;
                    public const string objectSelector = ConstantsProperty.ObjectSelector;
                    public const string target = ConstantsProperty.Target;
                    public const string category = ConstantsProperty.Category;
                    public const string comment = ConstantsProperty.Comment;
                    public const string violationCondition = ConstantsProperty.ViolationCondition;
                    /// <summary>
                    /// The same key is exposed again as value under NameContains, NameLength and
                    /// PrefixSuffix. All four resolve to ConstantsProperty.Value, so they are the
                    /// same string and are interchangeable in lookups.
                    /// </summary>
                    public const string value = ConstantsProperty.Value;
                }
            }

            public static class Casing
            {
                public static class Attributes
                {
                    public const string casing = ConstantsProperty.Casing;
                }
            }

            public static class Metadata
            {
                public static class Attributes
                {
                    public const string property = ConstantsProperty.Property;
                }

                /// <summary>
                /// These come from RuleConditionConstants rather than ConstantsProperty, so they
                /// are condition values to compare against, not attribute keys like those in
                /// Attributes above.
                /// </summary>
                public static class MetaConditions
                {
                    public const string exist = RuleConditionConstants.Exist;
                    public const string notExist = RuleConditionConstants.NotExist;
                    public const string isSet = RuleConditionConstants.IsSet;
                    public const string isNotSet = RuleConditionConstants.IsNotSet;
                }
            }

            public static class NameContains
            {
                public static class Attributes
                {
                    /// <summary>
                    /// PrefixSuffix.Attributes.matchType resolves to this same
                    /// ConstantsProperty.MatchType, so both rule types read the match type from an
                    /// identically named attribute.
                    /// </summary>
                    public const string matchType = ConstantsProperty.MatchType;
                    public const string value = ConstantsProperty.Value;
                }
            }

            public static class NameLength
            {
                public static class Attributes
                {
                    public const string value = ConstantsProperty.Value;
                }
            }

            public static class PrefixSuffix
            {
                public static class Attributes
                {
                    /// <summary>
                    /// context is listed only for PrefixSuffix. No other rule type here exposes
                    /// ConstantsProperty.Context.
                    /// </summary>
                    public const string context = ConstantsProperty.Context;
                    public const string matchType = ConstantsProperty.MatchType;
                    public const string value = ConstantsProperty.Value;
                }
            }
        }

        /// <summary>
        /// Unlike the Rule classes, every name in Keys comes from ConfigDefConstants, a separate
        /// source from the rule attribute keys.
        /// </summary>
        public static class Config
        {
            public static class Keys
            {
                public const string casingCondition = ConfigDefConstants.CasingCondition;
                public const string casingType = ConfigDefConstants.CasingType;
                public const string commonObjectSelector = ConfigDefConstants.CommonObjectSelector;
                /// <summary>
                /// matchTypeConfig comes from ConfigDefConstants.MatchTypeConfig, a different
                /// constant from the matchType rule attribute in NameContains and PrefixSuffix, so
                /// the two are not interchangeable.
                /// </summary>
                public const string matchTypeConfig = ConfigDefConstants.MatchTypeConfig;
                public const string metaRuleObjectSelector = ConfigDefConstants.MetaRuleObjectSelector;
                public const string metaRuleTarget = ConfigDefConstants.MetaRuleTarget;
                public const string nameContainsRuleCondition = ConfigDefConstants.NameContainsRuleCondition;
                public const string nameLengthRuleCondition = ConfigDefConstants.NameLengthRuleCondition;
                public const string prefixSuffixRuleCondition = ConfigDefConstants.PrefixSuffixRuleCondition;
                public const string prefixSuffixRuleContext = ConfigDefConstants.PrefixSuffixRuleContext;
                public const string ruleTargetDefinition = ConfigDefConstants.RuleTargetDefinition;
            }
        }
    }
}

/*
 * String keys for rule configuration definitions, grouped by rule kind, plus small classes holding
 * the allowed values for targets, contexts and match types. Because these are const fields, each
 * value is copied into any assembly that reads it, so changing a value means rebuilding those
 * assemblies.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common.Constants
{
    public class ConfigDefConstants
    {
        /// <summary>
        /// Meta rule and shared rule keys; every value in this class equals its field name.
        /// </summary>
        public const string MetaRuleTarget = "MetaRuleTarget";
        public const string MetaRuleCondition = "MetaRuleCondition";
        public const string MetaRuleProperty = "MetaRuleProperty";
        public const string MetaRuleObjectSelector = "MetaRuleObjectSelector";
        public const string MetaRuleDefinition = "MetaRuleDefinition";
        public const string RuleTypeDefinition = "RuleTypeDefinition";
        public const string RuleTargetDefinition = "RuleTargetDefinition";
        public const string RuleCategoryDefinition = "RuleCategoryDefinition";
        public const string CommonRuleDefinition = "CommonRuleDefinition";

        /// <summary>
        /// Keys specific to one rule kind, with one group for each kind in the blocks that follow.
        /// </summary>
        public const string CasingRuleDefinition = "CasingRuleDefinition";
        public const string CasingCondition = "CasingCondition";
        public const string CasingType = "CasingType";

        public const string PrefixSuffixRuleDefinition = "PrefixSuffixRuleDefinition";
        public const string PrefixSuffixRuleCondition = "PrefixSuffixRuleCondition";
        public const string PrefixSuffixRuleContext = "PrefixSuffixRuleContext";

        public const string NameContainsRuleDefinition = "NameContainsRuleDefinition";
        public const string NameContainsRuleCondition = "NameContainsRuleCondition";

        public const string NameLengthRuleDefinition = "NameLengthRuleDefinition";
        public const string NameLengthRuleCondition = "NameLengthRuleCondition";

        //ObjectSelector
        public const string CommonObjectSelector = "CommonObjectSelector";

        //ExtraParameters
        public const string MatchTypeConfig = "MatchTypeConfig";

        /// <summary>
        /// Four keys for an additional property, split into definition, attribute, operator and
        /// value parts.
        /// </summary>
        public const string AdditionalPropertyDefinitionConfig = "AdditionalPropertyDefinitionConfig";
        public const string AdditionalPropertyAttributeConfig = "AdditionalPropertyAttributeConfig";
        public const string AdditionalPropertyOperatorConfig = "AdditionalPropertyOperatorConfig";
        public const string AdditionalPropertyValueConfig = "AdditionalPropertyValueConfig";

    }

    /// <summary>
    /// Field names differ from values: Name holds "TargetName" and Property holds "TargetProperty",
    /// so stored text must match the values, not the names.
    /// </summary>
    public class RuleTargetConstant
    {
        public const string Name = "TargetName";
        public const string Property = "TargetProperty";
    }

    /// <summary>
    /// Two context options, StartsWith and EndsWith, each value equal to its field name.
    /// </summary>
    public class RuleContextConstants
    {
        public const string StartsWith = "StartsWith";
        public const string EndsWith = "EndsWith";
    }

    /// <summary>
    /// Two match type options, each value equal to its field name.
    /// </summary>
    public class RuleMatchTypeConstants
    {
        public const string CaseInsensitive = "CaseInsensitive";
        public const string CaseSensitive = "CaseSensitive";
    }
}

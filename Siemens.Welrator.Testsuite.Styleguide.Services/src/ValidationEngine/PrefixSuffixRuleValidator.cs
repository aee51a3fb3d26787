/*
 * Validates a prefix-suffix rule's attribute dictionary and gathers all problems into one
 * ValidationResult. The key check against eleven accepted names creates the result and
 * CheckForBasicEntries adds to it; then objectSelector, violationCondition, context, matchType,
 * value and target are each checked. Every check returning false appends that attribute's name to
 * InvalidProperties, and none of them ends the method early, so one call reports every failing
 * attribute.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Services.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine
{
    internal class PrefixSuffixRuleValidator : IRuleValidator
    {
        /// <summary>
        /// Eleven accepted keys: the attributes shared with the other rule validators plus context,
        /// value and matchType for this rule.
        /// </summary>
        private readonly List<String> m_PrefixSuffixRuleAttribute = new List<String>
        {
            TagsAndAttributes.Rule.Common.Attributes.ruleName, 
            TagsAndAttributes.Rule.Common.Attributes.type,
            TagsAndAttributes.Rule.Common.Attributes.enabled,
            TagsAndAttributes.Rule.Common.Attributes.objectSelector, TagsAndAttributes.Rule.Common.Attributes.target, 
            TagsAndAttributes.Rule.Common.Attributes.category, TagsAndAttributes.Rule.Common.Attributes.comment, TagsAndAttributes.Rule.PrefixSuffix.Attributes.context, 
            TagsAndAttributes.Rule.PrefixSuffix.Attributes.value,
            TagsAndAttributes.Rule.Common.Attributes.violationCondition, TagsAndAttributes.Rule.PrefixSuffix.Attributes.matchType
        };

        /// <summary>
        /// Throws for a null dictionary; otherwise every step runs and the problems come back in
        /// the result.
        /// </summary>
        public ValidationResult ValidateRule(IDictionary<String, Object> ruleAttributes)
        {
            if (ruleAttributes == null)
            {
                throw new ArgumentNullException("ruleAttributes");
            }

            ValidationUtility validationUtility = new ValidationUtility();
            // Creates the result that the later steps add to, so it must run before them.
            ValidationResult validationResult = validationUtility.CheckForMissingAndInvalidKeys(ruleAttributes, m_PrefixSuffixRuleAttribute);

            validationUtility.CheckForBasicEntries(ruleAttributes, validationResult);

            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.objectSelector, ConfigAccess.TagsAndAttributes.Config.Keys.commonObjectSelector))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.objectSelector);
            }

            // The violation condition uses the config entry kept for prefix-suffix rules.
            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.violationCondition, ConfigAccess.TagsAndAttributes.Config.Keys.prefixSuffixRuleCondition))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.violationCondition);
            }

            // context has its own config entry, which no other validator here checks against.
            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.PrefixSuffix.Attributes.context, ConfigAccess.TagsAndAttributes.Config.Keys.prefixSuffixRuleContext))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.PrefixSuffix.Attributes.context);
            }

            // matchType shares its config entry with the name-contains rule.
            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.PrefixSuffix.Attributes.matchType, ConfigAccess.TagsAndAttributes.Config.Keys.matchTypeConfig))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.PrefixSuffix.Attributes.matchType);
            }


            // value is checked by ValidatePrefixValue rather than against config;
            // NameContainsRuleValidator uses the same method for its value.
            if (!validationUtility.ValidatePrefixValue(ruleAttributes, TagsAndAttributes.Rule.PrefixSuffix.Attributes.value))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.PrefixSuffix.Attributes.value);
            }

            // target is checked last and shares ruleTargetDefinition with the casing,
            // name-contains and name-length rules.
            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.target, ConfigAccess.TagsAndAttributes.Config.Keys.ruleTargetDefinition))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.target);
            }

            return validationResult;
        }
    }
}

/*
 * Validates a name-contains rule's attribute dictionary and gathers all problems into one
 * ValidationResult. The key check against ten accepted names creates the result,
 * CheckForBasicEntries adds to it, and then objectSelector, violationCondition, value, matchType
 * and target are each checked in turn. Every check that returns false appends that attribute's
 * name to InvalidProperties. No check stops the others, so one call reports every failing
 * attribute rather than only the first.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Services.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine
{
    /// <summary>
    /// No access modifier, so as a top-level class it is internal, like the other validators.
    /// </summary>
    class NameContainsRuleValidator : IRuleValidator
    {
        /// <summary>
        /// Ten accepted keys: the attributes shared with the other rule validators plus this rule's
        /// own value and matchType.
        /// </summary>
        readonly List<String> m_NameContainsRuleAttribute = new List<String>
                                                            {
                                                                TagsAndAttributes.Rule.Common.Attributes.ruleName,
                                                                TagsAndAttributes.Rule.Common.Attributes.type,
                                                                TagsAndAttributes.Rule.Common.Attributes.enabled,
                                                                TagsAndAttributes.Rule.Common.Attributes.objectSelector,
                                                                TagsAndAttributes.Rule.Common.Attributes.target,
                                                                TagsAndAttributes.Rule.Common.Attributes.category,
                                                                TagsAndAttributes.Rule.Common.Attributes.comment,
                                                                TagsAndAttributes.Rule.Common.Attributes.violationCondition,
                                                                TagsAndAttributes.Rule.NameContains.Attributes.value,
                                                                TagsAndAttributes.Rule.NameContains.Attributes.matchType,
                                                            };
        /// <summary>
        /// Throws only for a null dictionary; an empty one still goes through every step, with
        /// failures collected in the result.
        /// </summary>
        public ValidationResult ValidateRule(IDictionary<String, Object> ruleAttributes)
        {
            if (ruleAttributes == null)
            {
                throw new ArgumentNullException("ruleAttributes");
            }

            ValidationUtility validationUtility = new ValidationUtility();

            // Must run first, because it creates the result that every later step adds to.
            ValidationResult validationResult = validationUtility.CheckForMissingAndInvalidKeys(ruleAttributes, m_NameContainsRuleAttribute);

            validationUtility.CheckForBasicEntries(ruleAttributes, validationResult);

            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.objectSelector, ConfigAccess.TagsAndAttributes.Config.Keys.commonObjectSelector))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.objectSelector);
            }

            // The violation condition is matched against a config entry of its own for
            // name-contains rules, not the one the other rules use.
            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.violationCondition, ConfigAccess.TagsAndAttributes.Config.Keys.nameContainsRuleCondition))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.violationCondition);
            }

            // value is checked by ValidatePrefixValue, the same method PrefixSuffixRuleValidator
            // applies to its value, rather than by a config lookup.
            if (!validationUtility.ValidatePrefixValue(ruleAttributes, TagsAndAttributes.Rule.NameContains.Attributes.value))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.NameContains.Attributes.value);
            }

            // matchType is checked against the same config entry as the prefix-suffix rule's
            // matchType.
            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.NameContains.Attributes.matchType, ConfigAccess.TagsAndAttributes.Config.Keys.matchTypeConfig))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.NameContains.Attributes.matchType);
            }

            // target shares the ruleTargetDefinition entry with the casing, name-length and
            // prefix-suffix rules.
            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.target, ConfigAccess.TagsAndAttributes.Config.Keys.ruleTargetDefinition))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.target);
            }

            return validationResult;
        }
    }
}

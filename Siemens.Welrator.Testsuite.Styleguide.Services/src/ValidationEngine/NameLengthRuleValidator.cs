/*
 * Validates a name-length rule's attribute dictionary and collects every problem into one
 * ValidationResult. The key check against nine accepted names creates the result,
 * CheckForBasicEntries adds to it, and objectSelector, violationCondition, value and target are
 * then checked one after another. Each check that returns false appends that attribute's name to
 * InvalidProperties, and no failure skips a later check.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Services.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine
{
    internal class NameLengthRuleValidator : IRuleValidator
    {
        /// <summary>
        /// Nine accepted keys: the attributes shared with the other rule validators plus the
        /// NameLength value.
        /// </summary>
        private readonly List<String> m_NameLengthRuleAttribute = new List<String>
        {
            TagsAndAttributes.Rule.Common.Attributes.ruleName,
            TagsAndAttributes.Rule.Common.Attributes.type,
            TagsAndAttributes.Rule.Common.Attributes.enabled,
            TagsAndAttributes.Rule.Common.Attributes.objectSelector,
            TagsAndAttributes.Rule.Common.Attributes.target,
            TagsAndAttributes.Rule.Common.Attributes.category,
            TagsAndAttributes.Rule.Common.Attributes.comment,
            TagsAndAttributes.Rule.Common.Attributes.violationCondition,
            TagsAndAttributes.Rule.NameLength.Attributes.value
        };

        /// <summary>
        /// A null dictionary throws; an empty one still passes through every check, since nothing
        /// returns early.
        /// </summary>
        public ValidationResult ValidateRule(IDictionary<String, Object> ruleAttributes)
        {
            if (ruleAttributes == null)
            {
                throw new ArgumentNullException("ruleAttributes");
            }

            ValidationUtility validationUtility = new ValidationUtility();
            // Builds the result that every later check adds to, so it has to come first.
            ValidationResult validationResult = validationUtility.CheckForMissingAndInvalidKeys(ruleAttributes, m_NameLengthRuleAttribute);

            validationUtility.CheckForBasicEntries(ruleAttributes, validationResult);

            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.objectSelector, ConfigAccess.TagsAndAttributes.Config.Keys.commonObjectSelector))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.objectSelector);
            }

            // Uses the name-length condition entry, not the ones the casing or name-contains rules
            // check against.
            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.violationCondition, ConfigAccess.TagsAndAttributes.Config.Keys.nameLengthRuleCondition))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.violationCondition);
            }

            // value goes through ValidateNameLengthValue instead of a config lookup; a false
            // return marks it invalid.
            if(!validationUtility.ValidateNameLengthValue(ruleAttributes, TagsAndAttributes.Rule.NameLength.Attributes.value))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.NameLength.Attributes.value);
            }

            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.target, ConfigAccess.TagsAndAttributes.Config.Keys.ruleTargetDefinition))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.target);
            }

            return validationResult;
        }

    }
}

/*
 * Validates the attribute dictionary of a casing rule and collects every problem in one
 * ValidationResult instead of stopping at the first. It starts from the result that
 * ValidationUtility builds by comparing the dictionary's keys with the nine accepted attribute
 * names, lets CheckForBasicEntries add to that same result, and then checks four attribute values
 * against configuration entries. Each value check that returns false appends that attribute's name
 * to InvalidProperties.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Services.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine
{
    internal class CasingRuleValidator : IRuleValidator
    {
        /// <summary>
        /// Nine accepted keys: the attributes shared with the other rule validators plus casing,
        /// which only the casing rule carries.
        /// </summary>
        private readonly List<String> m_CasingRuleAttribute = new List<String>
        {
            TagsAndAttributes.Rule.Common.Attributes.ruleName,
            TagsAndAttributes.Rule.Common.Attributes.type,
            TagsAndAttributes.Rule.Common.Attributes.enabled,
            TagsAndAttributes.Rule.Common.Attributes.objectSelector,
            TagsAndAttributes.Rule.Common.Attributes.target,
            TagsAndAttributes.Rule.Common.Attributes.category,
            TagsAndAttributes.Rule.Common.Attributes.comment,
            TagsAndAttributes.Rule.Casing.Attributes.casing,
            TagsAndAttributes.Rule.Common.Attributes.violationCondition
        };

        /// <summary>
        /// A null dictionary throws; an empty one still runs every step, since nothing returns
        /// early, and each problem found is recorded in the returned result.
        /// </summary>
        public ValidationResult ValidateRule(IDictionary<String, Object> ruleAttributes)
        {
            if (ruleAttributes == null)
            {
                throw new ArgumentNullException("ruleAttributes");
            }

            ValidationUtility validationUtility = new ValidationUtility();

            // Creates the result that every later step adds to, so it has to run first.
            ValidationResult validationResult = validationUtility.CheckForMissingAndInvalidKeys(ruleAttributes, m_CasingRuleAttribute);

            validationUtility.CheckForBasicEntries(ruleAttributes, validationResult);

            // The four value checks are independent; a failure in one does not skip the rest, so a
            // single call can report objectSelector, violationCondition, casing and target
            // together.
            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.objectSelector, ConfigAccess.TagsAndAttributes.Config.Keys.commonObjectSelector))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.objectSelector);
            }

            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.violationCondition, ConfigAccess.TagsAndAttributes.Config.Keys.casingCondition))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.violationCondition);
            }

            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Casing.Attributes.casing, ConfigAccess.TagsAndAttributes.Config.Keys.casingType))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Casing.Attributes.casing);
            }

            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.target, ConfigAccess.TagsAndAttributes.Config.Keys.ruleTargetDefinition))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.target);
            }

            return validationResult;
        }

    }
}

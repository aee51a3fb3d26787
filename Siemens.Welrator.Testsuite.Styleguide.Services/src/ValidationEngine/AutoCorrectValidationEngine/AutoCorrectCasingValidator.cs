/*
 * Checks a casing rule's settings dictionary leniently. It finds missing and unknown keys against
 * a fixed key list, fills the missing ones with defaults in the caller's own dictionary, and then
 * runs the basic checks and four value checks against config lists. Each failing value check adds
 * its key to InvalidProperties on the same result, so one call can report several problems. When
 * keys are missing, the caller's dictionary is changed in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Styleguide.Services.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine.AutoCorrectValidationEngine
{
    /// <summary>
    /// Lenient casing-rule checker. It passes the caller's dictionary on to receive default values
    /// for missing settings, then checks the result.
    /// </summary>
    internal class AutoCorrectCasingValidator : IRuleValidator
    {
        /// <summary>
        /// The nine keys a casing rule may carry. The strict casing checker uses the same list, so
        /// both accept the same settings.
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
        /// Throws ArgumentNullException on null input. Otherwise it returns one result and does not
        /// stop at the first failed check.
        /// </summary>
        public ValidationResult ValidateRule(IDictionary<String, Object> ruleAttributes)
        {
            if (ruleAttributes == null)
            {
                throw new ArgumentNullException("ruleAttributes");
            }
            ValidationUtility validationUtility = new ValidationUtility();
            // Missing keys are recorded here, before any defaults exist. This set drives both the
            // filling step and the later value checks.
            ValidationResult validationResult = validationUtility.CheckForMissingAndInvalidKeys(ruleAttributes, m_CasingRuleAttribute);
            // Defaults are set before the basic and value checks, so those checks run on the
            // filled-in values.
            if (validationResult.MissingProperties.Any())
            {
                // Created only when something is missing, so a complete dictionary is never passed
                // to SetMissingPropertiesDefaultValues.
                AutoCorrectUtility autoCorrectUtility = new AutoCorrectUtility();
                // ToList passes a copy, so setting defaults cannot change MissingProperties
                // itself.
                autoCorrectUtility.SetMissingPropertiesDefaultValues(ruleAttributes, validationResult.MissingProperties.ToList());

            }
            validationUtility.CheckForBasicEntries(ruleAttributes, validationResult);
            // Each check also receives the keys that were missing before defaults were filled.
            // MissingProperties still lists those keys after filling.
            if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.objectSelector, TagsAndAttributes.Config.Keys.commonObjectSelector, validationResult.MissingProperties))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.objectSelector);
            }

            // violationCondition and casing use config keys specific to casing rules, while
            // objectSelector and target use the shared lists.
            if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.violationCondition, TagsAndAttributes.Config.Keys.casingCondition, validationResult.MissingProperties))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.violationCondition);
            }

            if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Casing.Attributes.casing, TagsAndAttributes.Config.Keys.casingType, validationResult.MissingProperties))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Casing.Attributes.casing);
            }

            // target uses the same rule target list as the strict name length, name contains and
            // prefix/suffix checkers.
            if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.target, TagsAndAttributes.Config.Keys.ruleTargetDefinition, validationResult.MissingProperties))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.target);
            }
            // This is the result object built by CheckForMissingAndInvalidKeys, with any invalid
            // keys added to it. The dictionary keeps the defaults filled in above.
            return validationResult;
        }
    }
}

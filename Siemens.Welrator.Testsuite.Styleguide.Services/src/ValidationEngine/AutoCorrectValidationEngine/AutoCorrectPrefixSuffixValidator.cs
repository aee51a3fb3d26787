/*
 * Validates a prefix/suffix rule's attributes. Missing keys are defaulted in place through
 * AutoCorrectUtility, then the basic entries and each property are checked, and the names of
 * failing properties go into InvalidProperties of the returned ValidationResult. Five
 * config-backed keys, "ObjectSelector", "ViolationCondition", "Context", MatchType and "Target",
 * are each checked against the config object their default comes from, while "Value" goes through
 * ValidatePrefixValue.
 */
using Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine.AutoCorrectValidationEngine;

/// <summary>
/// The class checks whether the rule fulfill valid definition of keys and values.
/// </summary>
internal class AutoCorrectPrefixSuffixValidator : IRuleValidator
{
    /// <summary>
    /// Expected keys. Every entry except "Name" and "Type" has a default in AutoCorrectUtility's
    /// prefix/suffix initializer.
    /// </summary>
    private readonly List<string> m_PrefixSuffixRuleAttribute = new List<string>() { "Name", "Type", "Enabled", "ObjectSelector", "Target", "Category", "Comment", "Context", "Value", "ViolationCondition", ConstantsProperty.MatchType };

    /// <summary>
    /// The method checks whether all the keys and basic information is avaiable. Corrects the missing keys.
    /// </summary>
    /// <param name="ruleAttributes"></param>
    /// <returns>The method returns the fetched validation result for the rule.</returns>
    /// <exception cref="ArgumentNullException"></exception>
    public ValidationResult ValidateRule(IDictionary<string, object> ruleAttributes)
    {
        if (ruleAttributes == null)
        {
            throw new ArgumentNullException(nameof(ruleAttributes));
        }

        ValidationUtility validationUtility = new ValidationUtility();
        ValidationResult validationResult = validationUtility.CheckForMissingAndInvalidKeys(ruleAttributes, m_PrefixSuffixRuleAttribute);

        // Defaults are written before any check, so the checks below read a dictionary in which
        // every defaultable key is present.
        if (validationResult.MissingProperties.Any())
        {
            AutoCorrectUtility autoCorrectUtility = new AutoCorrectUtility();
            autoCorrectUtility.SetMissingPropertiesDefaultValues(ruleAttributes, validationResult.MissingProperties.ToList());
        }

        validationUtility.CheckForBasicEntries(ruleAttributes, validationResult);

        if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, "ObjectSelector", "CommonObjectSelector", validationResult.MissingProperties))
        {
            validationResult.InvalidProperties.Add("ObjectSelector");
        }

        if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, "ViolationCondition", ConfigDefConstants.PrefixSuffixRuleCondition, validationResult.MissingProperties))
        {
            validationResult.InvalidProperties.Add("ViolationCondition");
        }

        // "Context" is the key this rule adds over the name-contains rule. It is checked against
        // the PrefixSuffixRuleContext config object.
        if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, "Context", ConfigDefConstants.PrefixSuffixRuleContext, validationResult.MissingProperties))
        {
            validationResult.InvalidProperties.Add("Context");
        }

        if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, ConstantsProperty.MatchType, ConfigDefConstants.MatchTypeConfig, validationResult.MissingProperties))
        {
            validationResult.InvalidProperties.Add(ConstantsProperty.MatchType);
        }

        // ValidatePrefixValue is reached only when ShouldPropertyBeValidated returns true, because
        // && short-circuits.
        if (validationUtility.ShouldPropertyBeValidated("Value", validationResult.MissingProperties) && !validationUtility.ValidatePrefixValue(ruleAttributes, "Value"))
        {
            validationResult.InvalidProperties.Add("Value");
        }

        if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, "Target", ConfigDefConstants.RuleTargetDefinition, validationResult.MissingProperties))
        {
            validationResult.InvalidProperties.Add("Target");
        }

        return validationResult;
    }
}

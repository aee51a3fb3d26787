/*
 * Validates a name-contains rule's attribute dictionary, filling missing keys with defaults before
 * checking the values. After the key check, SetMissingPropertiesDefaultValues writes defaults into
 * the caller's dictionary. Then the basic entries and each value are checked in turn, and every
 * failure adds the property name to InvalidProperties of the single result that is returned.
 * Config-backed keys are checked with CheckAutoCorrectedPropertyValue against the same config
 * objects the defaults come from, while "Value" is checked by ValidatePrefixValue.
 */
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine.AutoCorrectValidationEngine;

/// <summary>
/// The class checks whether the rule fulfill valid definition of keys and values.
/// </summary>
internal class AutoCorrectNameContainsValidator : IRuleValidator
{
    /// <summary>
    /// Expected key set. "Name" and "Type" are the only entries AutoCorrectUtility cannot default.
    /// </summary>
    private readonly List<string> m_NameContainsRuleAttribute = new List<string>() { "Name", "Type", "Enabled", "ObjectSelector", "Target", "Category", "Comment", "ViolationCondition", "Value", ConstantsProperty.MatchType };

    /// <summary>
    /// The method checks whether all the keys and basic information is avaiable. Corrects the missing keys.
    /// </summary>
    /// <param name="ruleAttributes"></param>
    /// <returns>The method returns the fetched validation result for the rule.</returns>
    /// <exception cref="ArgumentNullException"></exception>
    public ValidationResult ValidateRule(IDictionary<string, object> ruleAttributes)
    {
        // A null dictionary is rejected up front, because every later step reads or writes it.
        if (ruleAttributes == null)
        {
            throw new ArgumentNullException(nameof(ruleAttributes));
        }

        ValidationUtility validationUtility = new ValidationUtility();
        ValidationResult validationResult = validationUtility.CheckForMissingAndInvalidKeys(ruleAttributes, m_NameContainsRuleAttribute);

        // This must run before the value checks below, which read ruleAttributes and would
        // otherwise still find the missing keys absent.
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

        if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, "ViolationCondition", ConfigDefConstants.NameContainsRuleCondition, validationResult.MissingProperties))
        {
            validationResult.InvalidProperties.Add("ViolationCondition");
        }

        // The && short-circuits, so ValidatePrefixValue is not called when
        // ShouldPropertyBeValidated returns false.
        if (validationUtility.ShouldPropertyBeValidated("Value", validationResult.MissingProperties) && !validationUtility.ValidatePrefixValue(ruleAttributes, "Value"))
        {
            validationResult.InvalidProperties.Add("Value");
        }

        if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, ConstantsProperty.MatchType, ConfigDefConstants.MatchTypeConfig, validationResult.MissingProperties))
        {
            validationResult.InvalidProperties.Add(ConstantsProperty.MatchType);
        }

        if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, "Target", ConfigDefConstants.RuleTargetDefinition, validationResult.MissingProperties))
        {
            validationResult.InvalidProperties.Add("Target");
        }

        return validationResult;
    }
}

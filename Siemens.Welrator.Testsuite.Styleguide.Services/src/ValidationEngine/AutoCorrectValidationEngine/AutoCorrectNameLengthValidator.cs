/*
 * Validates a name-length rule's attributes: it first adds defaults for missing keys, then checks
 * each value, recording the names of failed properties in InvalidProperties of the returned
 * result. The rule-specific parts are the NameLengthRuleCondition config object for
 * "ViolationCondition" and ValidateNameLengthValue for "Value".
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
/// This class checks whether the rule fulfill valid definition of keys and values and corrects if possible.
/// </summary>
internal class AutoCorrectNameLengthValidator : IRuleValidator
{
    /// <summary>
    /// Includes "Value", which AutoCorrectUtility fills with the string "24" when it is missing.
    /// </summary>
    private readonly List<string> m_NameLengthRuleAttribute = new List<string>() { "Name", "Type", "Enabled", "ObjectSelector", "Target", "Category", "Comment", "ViolationCondition", "Value" };

    /// <summary>
    /// Throws ArgumentNullException for a null dictionary. Otherwise it mutates ruleAttributes by
    /// adding defaults and returns the collected ValidationResult.
    /// </summary>
    public ValidationResult ValidateRule(IDictionary<string, object> ruleAttributes)
    {
        if (ruleAttributes == null)
        {
            throw new ArgumentNullException(nameof(ruleAttributes));
        }

        ValidationUtility validationUtility = new ValidationUtility();
        ValidationResult validationResult = validationUtility.CheckForMissingAndInvalidKeys(ruleAttributes, m_NameLengthRuleAttribute);

        if (validationResult.MissingProperties.Any())
        {
            AutoCorrectUtility autoCorrectUtility = new AutoCorrectUtility();
            autoCorrectUtility.SetMissingPropertiesDefaultValues(ruleAttributes, validationResult.MissingProperties.ToList());
        }

        // Runs after auto-correction, so it sees any defaults just written.
        validationUtility.CheckForBasicEntries(ruleAttributes, validationResult);

        if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, "ObjectSelector", "CommonObjectSelector", validationResult.MissingProperties))
        {
            validationResult.InvalidProperties.Add("ObjectSelector");
        }

        if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, "ViolationCondition", ConfigDefConstants.NameLengthRuleCondition, validationResult.MissingProperties))
        {
            validationResult.InvalidProperties.Add("ViolationCondition");
        }

        // Because of the short-circuit, ValidateNameLengthValue runs only when
        // ShouldPropertyBeValidated returns true for "Value".
        if (validationUtility.ShouldPropertyBeValidated("Value", validationResult.MissingProperties) && !validationUtility.ValidateNameLengthValue(ruleAttributes, "Value"))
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

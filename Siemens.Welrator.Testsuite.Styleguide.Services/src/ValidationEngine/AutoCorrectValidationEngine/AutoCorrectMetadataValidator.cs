/*
 * Checks a metadata rule's attribute dictionary against its expected key set, fills any missing
 * keys with defaults in place, and then validates the individual values. The order matters:
 * defaults are written before CheckForBasicEntries and the value checks, so those steps see the
 * corrected dictionary. Each check is also handed the result's MissingProperties. Failures are
 * collected in the same ValidationResult that is returned.
 */
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine.AutoCorrectValidationEngine;

/// <summary>
/// The class checks whether the rule fulfill valid definition of keys and values.
/// </summary>
internal class AutoCorrectMetadataValidator : IRuleValidator
{
    private readonly IConfigInput m_splConfigInstance = StyleguideConfig.Instance.SplConfigInput;
    /// <summary>
    /// Condition names passed to ValidateValue when "Value" is checked.
    /// </summary>
    private readonly List<string> m_metaConditions = new List<string> { "Exist", "NotExist", "IsSet", "IsNotSet" };
    /// <summary>
    /// Expected keys. Of these, AutoCorrectUtility supplies no default for "Name" or "Type".
    /// </summary>
    private readonly List<string> m_MetaDataRuleAttribute = new List<string>() { "Name", "Type", "Enabled", "ObjectSelector", "Target", "Category", "Comment", "Property", "Value", "ViolationCondition" };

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
        ValidationResult validationResult = validationUtility.CheckForMissingAndInvalidKeys(ruleAttributes, m_MetaDataRuleAttribute);

        // Auto-correction runs only when something is missing, and it mutates ruleAttributes, so
        // the caller's dictionary leaves this method with the defaults added.
        if (validationResult.MissingProperties.Any())
        {
            AutoCorrectUtility autoCorrectUtility = new AutoCorrectUtility();
            autoCorrectUtility.SetMissingPropertiesDefaultValues(ruleAttributes, validationResult.MissingProperties.ToList());
        }

        validationUtility.CheckForBasicEntries(ruleAttributes, validationResult);

        // The selector is checked against the "MetaRuleObjectSelector" config object, the same one
        // AutoCorrectUtility uses for the metadata default.
        if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, "ObjectSelector", "MetaRuleObjectSelector", validationResult.MissingProperties))
        {
            validationResult.InvalidProperties.Add("ObjectSelector");
        }

        if (validationUtility.ShouldPropertyBeValidated("Property", validationResult.MissingProperties))
        {
            // The validator delegate differs per key: IsValidProperty here and IsValidCondition
            // for "ViolationCondition" below. Both share the config input held in
            // m_splConfigInstance.
            validationUtility.ValidatePropertyValue(ruleAttributes, "Property", validationResult, m_splConfigInstance, validationUtility.IsValidProperty);
        }

        if (validationUtility.ShouldPropertyBeValidated("ViolationCondition", validationResult.MissingProperties))
        {
            validationUtility.ValidatePropertyValue(ruleAttributes, "ViolationCondition", validationResult, m_splConfigInstance, validationUtility.IsValidCondition);
        }

        if (!validationUtility.CheckAutoCorrectedPropertyValue(ruleAttributes, "Target", ConfigDefConstants.MetaRuleTarget, validationResult.MissingProperties))
        {
            validationResult.InvalidProperties.Add("Target");
        }

        if (validationUtility.ShouldPropertyBeValidated("Value", validationResult.MissingProperties))
        {
            validationUtility.ValidateValue(ruleAttributes, m_metaConditions, validationResult);
        }

        return validationResult;
    }
}

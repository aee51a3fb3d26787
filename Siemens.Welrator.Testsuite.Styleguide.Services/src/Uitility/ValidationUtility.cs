using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using Siemens.Welrator.Testsuite.Common.Services.Utility;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.Uitility
{
    /// <summary>
    /// This class is used to hold all common validation function
    /// Rule Creator, Metat Data Extract Module and other Validators can use
    /// </summary>
    internal class ValidationUtility
    {
        /// <summary>
        /// Upper bound for all length checks in this class. Derived limits: name length values must
        /// be 2 to 127, and meta values 1 to 125 characters.
        /// </summary>
        internal const int MaxNameLength = 128;
        #region Public Methods

        /// <summary>
        /// This function is used to Check for missing missing keys in Rules from Rule Template
        /// </summary>
        /// <param name="attributes"></param>
        /// <param name="ruleTemplate"></param>
        /// <returns></returns>
        internal ValidationResult CheckForMissingAndInvalidKeys(IDictionary<string, object> inputAttributes, IList<string> ruleTemplate)
        {
            // Only key presence is compared here; values are checked by the other methods. Both
            // lists keep the order of their source collection.
            ValidationResult result = new ValidationResult();

            // Check for missing properties
            var invalidAttributes = inputAttributes.Where(iA => iA.Key != "TargetData" && !ruleTemplate.Contains(iA.Key)).
                Select(iA => iA.Key).ToList();
            // TargetData was excluded above, so it is never reported as an invalid key, whether or
            // not the template lists it.
            result.InvalidKeys.AddRange(invalidAttributes);
            //Checking existence for values in file
            var missingAttributes = ruleTemplate.Where(s => !inputAttributes.ContainsKey(s)).ToList();
            // Template keys absent from the input. With an empty template nothing is ever missing,
            // and every key except TargetData is invalid.
            result.MissingProperties.AddRange(missingAttributes);

            return result;
        }

        /// <summary>
        /// This function is used to check basic rule entry values are correct
        /// </summary>
        /// <param name="inputAttributes"></param>
        /// <param name="missingAttributes"></param>
        /// <returns></returns>
        internal void CheckForBasicEntries(IDictionary<string, object> ruleAttributes, ValidationResult result)
        {
            // Check for Invalid values in Config
            if (!CheckRuleName(ruleAttributes))
            {
                // Each check below passes when its key is absent, so only present keys with bad
                // values are added to InvalidProperties. Absent keys are left to the template
                // comparison.
                result.InvalidProperties.Add(ConstantsProperty.Name);
            }
            if (!CheckIFEnableHasValidValue(ruleAttributes))
            {
                result.InvalidProperties.Add(ConstantsProperty.Enabled);
            }
            // Arguments are the property name first, then the config object name. Swapping them
            // would look up the wrong config object.
            if (!CheckPropertyValue(ruleAttributes, ConstantsProperty.Category.ToString(), ConfigDefConstants.RuleCategoryDefinition))
            {
                result.InvalidProperties.Add(ConstantsProperty.Category);
            }
        }
        /// <summary>
        /// This Function is used to check value of Enable Property is valid
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <returns></returns>
        internal bool CheckIFEnableHasValidValue(IDictionary<string, object> ruleAttributes)
        {
            // An absent Enabled key is accepted. bool.TryParse takes "true" or "false" in any
            // casing, with surrounding whitespace, so values such as "1" or "yes" are rejected.
            if (ruleAttributes.ContainsKey(ConstantsProperty.Enabled))
            {
                if (!bool.TryParse(ruleAttributes[ConstantsProperty.Enabled].ToString(), out bool result))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// This function is used to validate a property against a given config object value
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <param name="configObject"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        internal bool CheckPropertyValue(IDictionary<string, object> ruleAttributes, string propertyName, string configObject)
        {
            // Passes when the key is absent. A present value must be non-empty and must appear
            // among the config items of the named config object.
            if (ruleAttributes.ContainsKey(propertyName))
            {
                if (string.IsNullOrEmpty(ruleAttributes[propertyName]?.ToString()) ||
                    !StyleguideConfig.Instance.ConfigObjects[configObject].ConfigItems.Contains(ruleAttributes[propertyName].ToString()))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This function is used to check if a value is validate if it isnt missing
        /// (this check should only be called after an attempt to fill missing properties)
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <param name="propertyName"></param>
        /// <param name="configObject"></param>
        /// <param name="missingAttributes"></param>
        /// <returns></returns>
        internal bool CheckAutoCorrectedPropertyValue(IDictionary<string, object> ruleAttributes, string propertyName, string configObject, IList<string> missingAttributes)
        {
            // Properties still listed as missing are skipped, so they are not reported twice, once
            // as missing and once as invalid. Any other property goes through CheckPropertyValue.
            return !ShouldPropertyBeValidated(propertyName, missingAttributes) || CheckPropertyValue(ruleAttributes, propertyName, configObject);
        }
        /// <summary>
        /// This function checks if the property is auto correctable by executer
        /// </summary>
        /// <param name="property"></param>
        /// <param name="missingProperties"></param>
        /// <returns></returns>
        internal bool ShouldPropertyBeValidated(string property, IList<string> missingProperties)
        {
            // True when the property is not in the missing list; an empty list means every
            // property is validated.
            return !missingProperties.Contains(property);
        }

        /// <summary>
        /// This function is used to validate Name Value from rule attributes
        /// </summary>
        /// <param name="ruleAttributes"></param>
        ///  <param name="result"></param>
        /// <returns></returns>
        internal bool CheckRuleName(IDictionary<string, object> ruleAttributes)
        {
            bool validName = true;
            //  Some rules such as "Check-for-Exists-in-Project-Info" do not have a name property
            if (ruleAttributes.ContainsKey(ConstantsProperty.Name))
            {
                string ruleName = ruleAttributes[ConstantsProperty.Name]?.ToString();
                // The length limit applies to the trimmed name, so " A " counts as 1 character. A
                // name of only whitespace is rejected even though the key exists.
                if (string.IsNullOrWhiteSpace(ruleName) || ruleName.Trim().Length > MaxNameLength)
                {
                    validName = false;
                }
            }
            return validName;
        }
        /// <summary>
        /// This function is used to validate prefix attribute value
        /// </summary>
        /// <param name="ruleAttributes"></param>
        ///  <param name="result"></param>
        /// <returns></returns>
        internal bool ValidatePrefixValue(IDictionary<string, object> ruleAttributes, string property)
        {
            bool validName = true;
            // An absent key passes. A present value needs a non-whitespace character and at most
            // 128 characters; unlike CheckRuleName, surrounding whitespace counts toward the
            // length.
            if (ruleAttributes.ContainsKey(property))
            {
                string prefixValue = ruleAttributes[property]?.ToString();
                if (string.IsNullOrWhiteSpace(prefixValue))
                {
                    validName = false;
                }
                else if (prefixValue.Length < 1 || prefixValue.Length > MaxNameLength)
                {
                    validName = false;
                }
            }
            return validName;
        }
        /// <summary>
        /// This function is used to validate name length attribute value
        /// </summary>
        /// <param name="ruleAttributes"></param>
        ///  <param name="result"></param>
        /// <returns></returns>
        internal bool ValidateNameLengthValue(IDictionary<string, object> ruleAttributes, string property)
        {
            bool validName = true;
            if (ruleAttributes.ContainsKey(property))
            {
                string value = ruleAttributes[property]?.ToString();
                if (string.IsNullOrWhiteSpace(value))
                {
                    //  comparison with a null operator is not possible
                    validName = false;
                }
                else
                {
                    // Digits only, so signs, spaces and decimal points are rejected before
                    // parsing.
                    Regex attributeValueMatcher = new Regex("^\\d+$");
                    if (!attributeValueMatcher.IsMatch(value))
                    {
                        //Because of Regex only number values are possible. If a letter is in "value" it will fail at attributeValueMatcher
                        validName = false;
                    }
                    else if (!(int.TryParse(value, out int intValue)))
                    {
                        // All-digit text can still overflow int, for example "99999999999", and is
                        // rejected here.
                        validName = false;
                    }
                    else if (intValue < 2 || intValue > MaxNameLength - 1)
                    {
                        // Accepted range is 2 to 127: "2" and "127" pass, "1" and "128" fail.
                        validName = false;
                    }
                }

            }
            return validName;
        }
        /// <summary>
        /// This function is used to validate value of the meta rule attributes
        /// </summary>
        /// <param name="ruleAttributes"></param>
        ///  <param name="result"></param>
        /// <param name="metaConditions"></param>
        /// <returns></returns>
        internal void ValidateValue(IDictionary<string, object> ruleAttributes, List<string> metaConditions, ValidationResult validationResult)
        {
            if (ruleAttributes.ContainsKey(ConstantsProperty.Value) &&
                ruleAttributes.ContainsKey(ConstantsProperty.ViolationCondition))
            {
                string value = ruleAttributes[ConstantsProperty.Value]?.ToString();
                string violationCondition = ruleAttributes[ConstantsProperty.ViolationCondition]?.ToString();

                // An empty value is allowed only for conditions listed in metaConditions.
                if (string.IsNullOrEmpty(value) && !metaConditions.Contains(violationCondition))
                {
                    validationResult.InvalidProperties.Add(ConstantsProperty.Value);
                }
                else if (!string.IsNullOrEmpty(value) && ruleAttributes.ContainsKey(ConstantsProperty.Property) &&
                    ruleAttributes[ConstantsProperty.Property]!=null)
                {
                    // A non-empty value is checked further only when a Property is named; without
                    // one it is accepted as is.
                    ValidateMetaPropertyValue(ruleAttributes, validationResult, violationCondition, value, metaConditions);
                }
            }
        }
        /// <summary>
        /// This function is used to validate value of the meta rule attributes for 
        /// different properties such as version, comments and Customerappex
        /// </summary>
        /// <param name="ruleAttributes"></param>
        ///  <param name="result"></param>
        /// <param name="violationCondition"></param>
        /// <param name="value"></param>
        /// <param name="metaConditions"></param>
        /// <returns></returns>
        internal void ValidateMetaPropertyValue(IDictionary<string, object> ruleAttributes, ValidationResult validationResult,
            string violationCondition, string value, List<string> metaConditions)
        {
            string property = ruleAttributes[ConstantsProperty.Property]?.ToString();

            // Conditions in metaConditions must not carry a value, so a non-empty value is invalid
            // for them.
            if (metaConditions.Contains(violationCondition))
            {
                validationResult.InvalidProperties.Add(ConstantsProperty.Value);
            }
            else if (property.Equals(Constant.Version))
            {
                // Version values must be one or two digits, a dot, then one or two digits: "1.0"
                // and "12.34" pass, "1.2.3" and "v1.0" fail.
                if (!(new Regex(Constant.VersionRegularExpression)).IsMatch(value))
                {
                    validationResult.InvalidProperties.Add(ConstantsProperty.Value);
                }
            }
            else if (!property.Equals("Comment"))
            {
                // Properties other than Version and Comment need 1 to 125 characters. Comment
                // values get no length check here.
                if (value.Length < 1 || value.Length > MaxNameLength - 3)
                {
                    validationResult.InvalidProperties.Add(ConstantsProperty.Value);
                }
            }
        }

        /// <summary>
        /// This function is used to validate  a property to its dependencies
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <param name="keyName"></param>
        /// <param name="errorMessages"></param>
        /// <param name="inputObjectSelector"></param>
        /// <param name="result"></param>
        /// <param name="configInstance"></param>
        /// <param name="validator"></param>
        /// <returns></returns>
        internal void ValidatePropertyValue(IDictionary<string, object> ruleAttributes, string propertyName, ValidationResult result,
           IConfigInput configInstance, Func<IDictionary<string, object>, IConfigInput, bool> validator)
        {
            if (ruleAttributes.ContainsKey(propertyName))
            {
                // An empty value is flagged without calling the validator. The validator receives
                // the whole attribute dictionary, not just this value.
                if (string.IsNullOrEmpty(ruleAttributes[propertyName]?.ToString()) ||
                    !validator(ruleAttributes, configInstance))
                {
                    result.InvalidProperties.Add(propertyName);
                }
            }
        }
        /// <summary>
        /// This function is used to check if a meta rule has a valid property
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <param name="configInstance"></param>
        /// <returns></returns>
        internal bool IsValidProperty(IDictionary<string, object> ruleAttributes, IConfigInput configInstance)
        {
            IConfigObject metaObjectSelector = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.MetaRuleObjectSelector];
            IConfigObject metaRuleProperty = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.MetaRuleProperty];
            bool isValid = false;
            // Maps each object selector to the properties allowed for it. It is read before the
            // key check, so both config objects are looked up even when the rule lacks the keys.
            var metaModelDependencies = configInstance.GetEnumDependency(StyleguideRulesConstants.MetaDataRule, metaObjectSelector, metaRuleProperty);
            if (ruleAttributes.ContainsKey(ConstantsProperty.ObjectSelector) &&
                    ruleAttributes.ContainsKey(ConstantsProperty.Property))
            {
                string property = ruleAttributes[ConstantsProperty.Property]?.ToString();
                string objectSelector = ruleAttributes[ConstantsProperty.ObjectSelector]?.ToString();
                // The result stays invalid when either key is absent, the selector is blank, or
                // the selector has no entry in the map.
                if (!string.IsNullOrWhiteSpace(objectSelector) && metaModelDependencies.ContainsKey(objectSelector))
                {
                    isValid = metaModelDependencies[objectSelector].Contains(property);
                }
            }
            return isValid;
        }

        /// <summary>
        /// This function is used to check if a meta rule has a valid condition
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <param name="configInstance"></param>
        /// <returns></returns>
        internal bool IsValidCondition(IDictionary<string, object> ruleAttributes, IConfigInput configInstance)
        {
            IConfigObject metaRuleProperty = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.MetaRuleProperty];
            IConfigObject metaRuleCondition = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.MetaRuleCondition];
            bool isValid = false;
            // Maps each property to the violation conditions allowed for it.
            var conditionDependencies = configInstance.GetEnumDependency(StyleguideRulesConstants.MetaDataRule,
                 metaRuleProperty, metaRuleCondition);
            if (ruleAttributes.ContainsKey(ConstantsProperty.Property) &&
                    ruleAttributes.ContainsKey(ConstantsProperty.ViolationCondition))
            {
                string property = ruleAttributes[ConstantsProperty.Property]?.ToString();
                string violationCondition = ruleAttributes[ConstantsProperty.ViolationCondition]?.ToString();
                // Same defaults as IsValidProperty: absent keys, a blank property or an unmapped
                // property leave the condition invalid.
                if (!string.IsNullOrWhiteSpace(property) && conditionDependencies.ContainsKey(property))
                {
                    isValid = conditionDependencies[property].Contains(violationCondition);
                }
            }
            return isValid;
        }
        #endregion
    }
}

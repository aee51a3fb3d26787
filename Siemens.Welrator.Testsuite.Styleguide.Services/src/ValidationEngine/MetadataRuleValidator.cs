/*
 * Validates a metadata rule's attribute dictionary and gathers every problem into one
 * ValidationResult. After the key check against ten accepted names and CheckForBasicEntries,
 * objectSelector and target are compared with config entries here, while property and
 * violationCondition are handed to ValidatePropertyValue together with an IConfigInput captured at
 * construction and a check method of the same ValidationUtility. The value attribute is checked
 * last, with the four meta conditions as input.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Services.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine
{
    internal class MetadataRuleValidator : IRuleValidator
    {
        /// <summary>
        /// Ten accepted keys; property is the one that only metadata rules carry.
        /// </summary>
        private readonly List<String> m_MetaDataRuleAttribute = new List<String>
        {
            TagsAndAttributes.Rule.Common.Attributes.ruleName,
            TagsAndAttributes.Rule.Common.Attributes.type,
            TagsAndAttributes.Rule.Common.Attributes.enabled,
            TagsAndAttributes.Rule.Common.Attributes.objectSelector,
            TagsAndAttributes.Rule.Common.Attributes.target,
            TagsAndAttributes.Rule.Common.Attributes.category,
            TagsAndAttributes.Rule.Common.Attributes.comment,
            TagsAndAttributes.Rule.Metadata.Attributes.property,
            TagsAndAttributes.Rule.Common.Attributes.value,
            TagsAndAttributes.Rule.Common.Attributes.violationCondition,
        };
        /// <summary>
        /// The four metadata conditions, passed to ValidateValue as the input for checking the
        /// value attribute.
        /// </summary>
        private readonly List<String> m_metaConditions = new List<String>
        {
            TagsAndAttributes.Rule.Metadata.MetaConditions.exist,
            TagsAndAttributes.Rule.Metadata.MetaConditions.notExist,
            TagsAndAttributes.Rule.Metadata.MetaConditions.isSet,
            TagsAndAttributes.Rule.Metadata.MetaConditions.isNotSet
        };
        /// <summary>
        /// Read once when the validator is constructed; the factory keeps a single instance, so a
        /// later replacement of SplConfigInput is not seen by it.
        /// </summary>
        private readonly Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration.IConfigInput m_splConfigInstance = Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess.StyleguideConfig.Instance.SplConfigInput;
        public ValidationResult ValidateRule(IDictionary<String, Object> ruleAttributes)
        {
            if (ruleAttributes == null)
            {
                throw new ArgumentNullException("ruleAttributes");
            }
            ValidationUtility validationUtility = new ValidationUtility();

            // Creates the result that the rest of the method adds to, so it runs first.
            ValidationResult validationResult = validationUtility.CheckForMissingAndInvalidKeys(ruleAttributes, m_MetaDataRuleAttribute);

            validationUtility.CheckForBasicEntries(ruleAttributes, validationResult);

            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.objectSelector, ConfigAccess.TagsAndAttributes.Config.Keys.metaRuleObjectSelector))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.objectSelector);
            }

            
            // Unlike the boolean checks, these calls receive the result itself and a check method
            // of this ValidationUtility, so recording a failure for property or violationCondition
            // is left to ValidatePropertyValue.
            validationUtility.ValidatePropertyValue(ruleAttributes, TagsAndAttributes.Rule.Metadata.Attributes.property, validationResult, m_splConfigInstance, validationUtility.IsValidProperty);
            validationUtility.ValidatePropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.violationCondition, validationResult, m_splConfigInstance, validationUtility.IsValidCondition);            

            if (!validationUtility.CheckPropertyValue(ruleAttributes, TagsAndAttributes.Rule.Common.Attributes.target, ConfigAccess.TagsAndAttributes.Config.Keys.metaRuleTarget))
            {
                validationResult.InvalidProperties.Add(TagsAndAttributes.Rule.Common.Attributes.target);
            }

            // Runs after the other checks and is given the same result to add to.
            validationUtility.ValidateValue(ruleAttributes, m_metaConditions, validationResult);

            return validationResult;
        }
    }
}

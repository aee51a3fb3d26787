using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.RuleEngine
{
    /// <summary>
    /// This class is used to Validate and Execute the rule attributes from input
    /// <Remarks>Rule engine will 1st Validate the rule attribute using Validation Engine
    ///  and then send the validated rule to Execution Engine to execute the rules.</Remarks>
    /// </summary>
    public class RuleEngine : IRuleEngine, IValidationEngine, IExecutionEngine
    {
        /// <summary>
        /// This function is used to execute rule
        /// <Remarks>Rule engine will 1st Validate the rule attribute using Validation Engine
        ///  and then send the validated rule to Execution Engine to execute the rules.</Remarks>
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <returns></returns>
        public ExecutionErrorCode ExecuteRule(IDictionary<string, object> ruleAttributes)
        {
            // Both entry points need a non-null dictionary with a Type key, because Type selects
            // the validator and the executor.
            if (ruleAttributes == null)
            {
                throw new ArgumentNullException(nameof(ruleAttributes));
            }

            if (!ruleAttributes.ContainsKey(ConstantsProperty.Type))
            {
                throw new ArgumentException(nameof(ConstantsProperty.Type));
            }

            string ruleType = ruleAttributes[ConstantsProperty.Type]?.ToString();

            //  validate properties - even in the case where no auto correction shall be applied
            var validationResult = Validate(ruleAttributes, false); //do not inject additional information into the properties

            // Any missing or invalid property, including additional properties, blocks execution.
            // Invalid keys alone do not.
            if (validationResult.InvalidProperties.Count > 0 ||
                validationResult.MissingProperties.Count > 0 ||
                validationResult.InvalidAttributeProperties.Count > 0 ||
                validationResult.MissingAttributeProperties.Count > 0)
            {
                return ExecutionErrorCode.RuleCheckerFailedToExecute;
            }

            // Reached only after validation passed. Additional properties were removed from the
            // dictionary during validation, so the executor never receives them.
            return RuleCheckerFactory.GetInstance.GetRuleExecutor(ruleType).ExecuteRule(ruleAttributes);

        }

        /// <summary>
        /// This function is used to Validate rule attributes
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <param name="injectMissingInfo"></param>
        /// <returns></returns>
        public ValidationResult ValidateRule(IDictionary<string, object> ruleAttributes, bool injectMissingInfo = false)
        {
            if (ruleAttributes == null)
            {
                throw new ArgumentNullException(nameof(ruleAttributes));
            }

            if (!ruleAttributes.ContainsKey(ConstantsProperty.Type))
            {
                throw new ArgumentException(nameof(ConstantsProperty.Type));
            }

            return Validate(ruleAttributes, injectMissingInfo);

        }

        private ValidationResult Validate(IDictionary<string, object> ruleAttributes, bool injectMissingInfo)
        {
            List<Dictionary<string, object>> additionalPropertiesAttribute = null;
            string ruleType = ruleAttributes[ConstantsProperty.Type]?.ToString();
            if (ruleAttributes.ContainsKey(ConstantsProperty.AdditionalProperties))
            {
                // The cast needs exactly a list of string-to-object dictionaries; any other shape
                // throws InvalidCastException.
                additionalPropertiesAttribute = (List<Dictionary<string, object>>)ruleAttributes[ConstantsProperty.AdditionalProperties];
                // Removed from the caller's dictionary before the rule validator runs. The removal
                // persists, so a second call with the same dictionary validates no additional
                // properties.
                ruleAttributes.Remove(ConstantsProperty.AdditionalProperties);
            }

            var validationResult = RuleCheckerFactory.GetInstance.GetRuleValidator(ruleType, injectMissingInfo)?.ValidateRule(ruleAttributes);

            if (additionalPropertiesAttribute != null)
            {
                // Findings for additional properties go into the same result object as the rule's
                // own findings.
                ValidateAdditionalProperty(additionalPropertiesAttribute, injectMissingInfo, ref validationResult);
            }
            return validationResult;
        }
        /// <summary>
        /// This function is used to validate Additional property values
        /// </summary>
        /// <param name="additionalPropertiesAttribute"></param>
        /// <param name="injectMissingInfo"></param>
        /// <param name="validationResult"></param>
        private void ValidateAdditionalProperty(List<Dictionary<string, object>> additionalPropertiesAttribute
          , bool injectMissingInfo, ref ValidationResult validationResult)
        {
            foreach (var property in additionalPropertiesAttribute)
            {
                string keyValue = string.Empty;
                if (property.ContainsKey(ConstantsProperty.AdditionalProperty))
                {
                    keyValue = property[ConstantsProperty.AdditionalProperty]?.ToString();
                }
                // Each entry selects its validator by its AdditionalProperty value. Entries with
                // no matching validator are skipped.
                var additionalPropertyValidator = AdditionalPropertyCheckerFactory.GetInstance.
                    GetAdditionalPropertyValidator(keyValue, injectMissingInfo);

                additionalPropertyValidator?.ValidateAdditionalProperty(property, validationResult);
            }

        }
    }
}

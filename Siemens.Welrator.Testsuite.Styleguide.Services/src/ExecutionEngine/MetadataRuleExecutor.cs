/*
 * Evaluates a metadata rule by testing the target data against the violation condition. Contains
 * and DoesNotContain test for text, IsSet and IsNotSet read a boolean flag, and Exist and NotExist
 * check whether the text is blank. The checks run in a fixed order, the first one satisfied
 * returns its code, and anything else yields Success.
 */
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ExecutionEngine
{
    /// <summary>
    /// This class is used to Execute the Rules with RuleType "MetadataRule" attribute
    /// </summary>
    internal class MetadataRuleExecutor : IRuleExecutor
    {
        /// <summary>
        /// This Method is used to execute rules with RuleType "Metadata" attribute
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <param name="result"></param>
        /// <param name="isValidate"></param>
        public ExecutionErrorCode ExecuteRule(IDictionary<string, object> ruleAttributes)
        {
            string conditionName = ruleAttributes[ConstantsProperty.ViolationCondition].ToString();
            string targetData = ruleAttributes[ConstantsProperty.TargetData].ToString();
            // TargetData and Value must both be present with non-null values, because ToString
            // runs on them for every condition.
            string conditionValue = ruleAttributes[ConstantsProperty.Value].ToString();

            // The search ignores case, so "ProjectInternal" with value "internal" returns
            // ContainsInternalExternalCategory. An empty Value is found at index 0, so Contains
            // always reports for it.
            if (conditionName == RuleConditionConstants.Contains && targetData.IndexOf(conditionValue, StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return ExecutionErrorCode.ContainsInternalExternalCategory;
            }
            if (conditionName == RuleConditionConstants.DoesNotContain && targetData.IndexOf(conditionValue, StringComparison.InvariantCultureIgnoreCase) < 0)
            {
                return ExecutionErrorCode.DoesNotContainInternalExternalText;
            }
            // Because && short-circuits, Convert.ToBoolean runs only for IsNotSet and IsSet. It
            // accepts "True" or "False" in any case and throws FormatException for other text.
            if (conditionName == RuleConditionConstants.IsNotSet && !Convert.ToBoolean(targetData))
            {
                return ExecutionErrorCode.NotEnabled;
            }
            if (conditionName == RuleConditionConstants.IsSet && Convert.ToBoolean(targetData))
            {
                return ExecutionErrorCode.Enabled;
            }
            if(conditionName == RuleConditionConstants.Exist && !(string.IsNullOrWhiteSpace(targetData)))
            {
                return ExecutionErrorCode.Exists;
            }
            // Whitespace-only target data counts as blank, so it reports NotExists and never
            // Exists.
            if (conditionName == RuleConditionConstants.NotExist && (string.IsNullOrWhiteSpace(targetData)))
            {
                return ExecutionErrorCode.NotExists;
            }
            return ExecutionErrorCode.Success;
        }

    }
}

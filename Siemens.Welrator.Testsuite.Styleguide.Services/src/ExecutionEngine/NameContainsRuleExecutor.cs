using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ExecutionEngine
{
    /// <summary>
    /// This class is used to Execute the Rules with RuleType "NameContains" attribute
    /// </summary>
    internal class NameContainsRuleExecutor : IRuleExecutor
    {
        public ExecutionErrorCode ExecuteRule(IDictionary<string, object> ruleAttributes)
        {

            // Match types other than the two below leave the result at Success without any check.
            ExecutionErrorCode result = ExecutionErrorCode.Success;
            string matchType = ruleAttributes[ConstantsProperty.MatchType].ToString();
            if (matchType == RuleMatchTypeConstants.CaseInsensitive)
            {
                result = ExecuteNameContainsRule(ruleAttributes, StringComparison.InvariantCultureIgnoreCase);
            }
            if (matchType == RuleMatchTypeConstants.CaseSensitive)
            {
                result = ExecuteNameContainsRule(ruleAttributes, StringComparison.InvariantCulture);
            }

            return result;
        }
        /// <summary>
        /// This function executes the name contains rule based string comparison order is passed
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <param name="stringComparison"></param>
        /// <returns></returns>
        private ExecutionErrorCode ExecuteNameContainsRule(IDictionary<string, object> ruleAttributes, StringComparison stringComparison)
        {
            // The two conditions exclude each other, so at most one code is set. Example: target
            // "Pump_Int" with value "int" and Contains gives ContainsInternalExternalCategory when
            // case-insensitive, and Success when case-sensitive.
            ExecutionErrorCode result = ExecutionErrorCode.Success;
            string conditionValue = ruleAttributes[ConstantsProperty.Value].ToString();
            string conditionName = ruleAttributes[ConstantsProperty.ViolationCondition].ToString();
            string targetData = ruleAttributes[ConstantsProperty.TargetData].ToString();

            //Validate logic that the prefix value is not contained in the object name
            if (conditionName == RuleConditionConstants.Contains && targetData.IndexOf(conditionValue, stringComparison) >= 0)
            {
                result = ExecutionErrorCode.ContainsInternalExternalCategory;
            }
            //Validate logic that the prefix value is contained in the object name
            if (conditionName == RuleConditionConstants.DoesNotContain && targetData.IndexOf(conditionValue, stringComparison) < 0)
            {
                result = ExecutionErrorCode.DoesNotContainInternalExternalText;
            }

            return result;
        }
    }
}

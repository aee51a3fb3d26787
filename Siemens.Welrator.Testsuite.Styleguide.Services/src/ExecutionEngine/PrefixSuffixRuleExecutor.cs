/*
 * Checks whether a rule's target text starts or ends with a configured value and returns a prefix
 * or suffix code. ExecuteRule picks the string comparison from MatchType and routes to the
 * starts-with or ends-with helper according to Context. Both helpers follow the same rule: IsEqual
 * reports when the text has the value, and any other condition reports when it lacks it.
 */
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ExecutionEngine
{
    /// <summary>
    /// This class is used to Execute the Rules with RuleType "PREFIX" attribute
    /// </summary>
    /// <remarks></remarks>
    internal class PrefixSuffixRuleExecutor : IRuleExecutor
    {
        /// <summary>
        /// This Method is used to execute rules with RuleType "Prefix and Suffix" attribute
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="result"></param>
        /// <param name="isValidate"></param>
        public ExecutionErrorCode ExecuteRule(IDictionary<string, object> ruleAttributes)
        {
            string conditionValue = ruleAttributes[ConstantsProperty.Value].ToString();
            string conditionName = ruleAttributes[ConstantsProperty.ViolationCondition].ToString();
            string targetData = ruleAttributes[ConstantsProperty.TargetData].ToString();
            string context = ruleAttributes[ConstantsProperty.Context].ToString();
            // All five attributes must be present with non-null values, since each goes through
            // the indexer and ToString before any branching.
            string matchType = ruleAttributes[ConstantsProperty.MatchType].ToString();

            if (matchType == RuleMatchTypeConstants.CaseInsensitive)
            {
                // Any Context other than StartsWith, including unknown text, is checked as a
                // suffix.
                return context == RuleContextConstants.StartsWith
                    ? ExecuteStartsWithCondition(conditionName, targetData, conditionValue, StringComparison.InvariantCultureIgnoreCase)
                    : ExecuteEndsWithCondition(conditionName, targetData, conditionValue, StringComparison.InvariantCultureIgnoreCase);
            }
            if (matchType == RuleMatchTypeConstants.CaseSensitive)
            {
                return context == RuleContextConstants.StartsWith
                    ? ExecuteStartsWithCondition(conditionName, targetData, conditionValue, StringComparison.InvariantCulture)
                    : ExecuteEndsWithCondition(conditionName, targetData, conditionValue, StringComparison.InvariantCulture);
            }
            // A MatchType that is neither CaseInsensitive nor CaseSensitive skips the check
            // entirely.
            return ExecutionErrorCode.Success;
        }

        private ExecutionErrorCode ExecuteStartsWithCondition(string conditionName, string targetData, string conditionValue, StringComparison stringComparison)
        {
            // Example: target "tmpValue" with value "TMP" and IsEqual gives PrefixEqualToCondition
            // when case-insensitive. When case-sensitive, the same input gives Success, and under
            // any other condition it gives NoPrefix.
            if (conditionName == RuleConditionConstants.IsEqual)
            {
                if (targetData.ToString().StartsWith(conditionValue, stringComparison))
                {
                    return ExecutionErrorCode.PrefixEqualToCondition;
                }
            }
            else
            {
                // An empty Value is a prefix of every string, so this branch never reports for it,
                // while the IsEqual branch always does.
                if (!targetData.ToString().StartsWith(conditionValue, stringComparison))
                {
                    return ExecutionErrorCode.NoPrefix;
                }
            }

            return ExecutionErrorCode.Success;
        }

        private ExecutionErrorCode ExecuteEndsWithCondition(string conditionName, string targetData, string conditionValue, StringComparison stringComparison)
        {
            // Mirrors the starts-with helper: "LimitMax" with value "max", case-insensitive and
            // IsEqual, gives SuffixEqualToCondition.
            if (conditionName == RuleConditionConstants.IsEqual)
            {
                if (targetData.ToString().EndsWith(conditionValue, stringComparison))
                {
                    return ExecutionErrorCode.SuffixEqualToCondition;
                }
            }
            else
            {
                if (!targetData.ToString().EndsWith(conditionValue, stringComparison))
                {
                    return ExecutionErrorCode.NoSuffix;
                }
            }

            return ExecutionErrorCode.Success;
        }
    }
}

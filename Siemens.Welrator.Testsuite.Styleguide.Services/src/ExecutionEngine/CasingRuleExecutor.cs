/*
 * Decides whether a rule's target text has a given casing and turns the outcome into an execution
 * code. ExecuteRule reads the Casing attribute and passes the whole attribute dictionary to one of
 * three checkers. Uppercase is tested with a local regular expression, while camel and Pascal case
 * are tested through CasingAlgorithm. Each checker reads ViolationCondition and returns a code
 * only when the observed casing equals the violating state it names; otherwise it returns Success.
 */
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ExecutionEngine
{
    /// <summary>
    /// This class is used to check whether the selected option in ConditionCheck config object is valid for the TargetData or not.
    /// </summary>
    internal class CasingRuleExecutor : IRuleExecutor
    {
        #region Members
        /// <summary>
        /// The text must start with at least one uppercase letter (A-Z, Ä, Ö, Ü or ß). After that,
        /// only uppercase letters, digits, whitespace, underscore, ASCII punctuation, or non-ASCII
        /// characters outside the lookahead's set are allowed. Lowercase ASCII letters fail, so
        /// "MAX_VALUE 2" matches while "MaxValue" and an empty string do not.
        /// </summary>
        private const string regxUpperCasing = @"(^[A-ZÄÖÜß]+(?:(?![äöüÄÖÜß\d\s])[^\x00-\x7F]|[A-ZÄÖÜß_\d\s\x21-\x2F\x3A-\x40\x5B-\x60\x7B-\x7E])*$)";
        #endregion

        #region Methods
        /// <summary>
        /// This method is used to select the case based on the attribute
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <param name="ruleStatus"></param>
        public ExecutionErrorCode ExecuteRule(IDictionary<string, object> ruleAttributes)
        {
            // The Casing value must be present and non-null, because the indexer and ToString run
            // with no guard.
            switch (ruleAttributes[ConstantsProperty.Casing].ToString())
            {
                case CasingTypeConstants.UpperCasing:
                    {
                        return IsUpperCasing(ruleAttributes);
                    }
                case CasingTypeConstants.CamelCasing:
                    {
                        return IsCamelCasing(ruleAttributes);
                    }
                case CasingTypeConstants.PascalCasing:
                    {
                        return IsPascalCasing(ruleAttributes);
                    }
                default:
                    {
                        // A casing value this executor does not know counts as no violation, not
                        // as an error.
                        return ExecutionErrorCode.Success;
                    }
            }
        }

        /// <summary>
        /// This method is used to validate for UpperCasing
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <param name="scripResults"></param>
        private ExecutionErrorCode IsUpperCasing(IDictionary<string, object> ruleAttributes)
        {
            bool isCondition = false;
            ExecutionErrorCode executionErrorCode = ExecutionErrorCode.Success;
            // ViolationCondition names the violating state. IsSet means having the casing is the
            // violation, and IsNotSet means lacking it is. Any other value ends in Success.
            string violationCondition = ruleAttributes[ConstantsProperty.ViolationCondition].ToString();

            // A null TargetData is tested as an empty string, which the regex rejects, so it
            // counts as not upper-cased.
            isCondition = System.Text.RegularExpressions.Regex.IsMatch(ruleAttributes[ConstantsProperty.TargetData]?.ToString() ?? string.Empty, regxUpperCasing);

            // Example: "ABC" with IsSet yields UpperCased, and "Abc" with IsNotSet yields
            // NotUpperCased. "ABC" with IsNotSet stays Success.
            if (violationCondition == RuleConditionConstants.IsSet && isCondition == true)
            {
                executionErrorCode = ExecutionErrorCode.UpperCased;
            }
            else if (violationCondition == RuleConditionConstants.IsNotSet && isCondition == false)
            {
                executionErrorCode = ExecutionErrorCode.NotUpperCased;
            }

            return executionErrorCode;
        }

        /// <summary>
        /// This method is used to validate for CamelCasing
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <param name="scripResults"></param>
        private ExecutionErrorCode IsCamelCasing(IDictionary<string, object> ruleAttributes)
        {
            bool isCondition = false;
            ExecutionErrorCode executionErrorCode = ExecutionErrorCode.Success;
            string violationCondition = ruleAttributes[ConstantsProperty.ViolationCondition].ToString();
            // Unlike the uppercase check, a null TargetData is passed on as null, so
            // CasingAlgorithm decides how it is judged.
            if (CasingAlgorithm.IsCamelCase(ruleAttributes[ConstantsProperty.TargetData]?.ToString()))
            {
                isCondition = true;
            }

            if (violationCondition == RuleConditionConstants.IsSet && isCondition == true)
            {
                executionErrorCode = ExecutionErrorCode.CamelCased;
            }
            else if (violationCondition == RuleConditionConstants.IsNotSet && isCondition == false)
            {
                executionErrorCode = ExecutionErrorCode.NotCamelCased;
            }
            return executionErrorCode;

        }

        /// <summary>
        /// This method is used to validate for PascalCasing
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <param name="scripResults"></param>
        private ExecutionErrorCode IsPascalCasing(IDictionary<string, object> ruleAttributes)
        {
            bool isCondition = false;
            ExecutionErrorCode executionErrorCode = ExecutionErrorCode.Success;
            string violationCondition = ruleAttributes[ConstantsProperty.ViolationCondition].ToString();

            // As in the camel check, a null TargetData reaches CasingAlgorithm unchanged.
            if (CasingAlgorithm.IsPascalCase(ruleAttributes[ConstantsProperty.TargetData]?.ToString()))
            {
                isCondition = true;
            }
            if (violationCondition == RuleConditionConstants.IsSet && isCondition == true)
            {
                executionErrorCode = ExecutionErrorCode.PascalCased;
            }
            else if (violationCondition == RuleConditionConstants.IsNotSet && isCondition == false)
            {
                executionErrorCode = ExecutionErrorCode.NotPascalCased;
            }
            return executionErrorCode;
        }

        #endregion
    }
}

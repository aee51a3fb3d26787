using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ExecutionEngine
{
    /// <summary>
    /// This class is used to Execute the Rules with NameLength value attribute
    /// </summary>
    /// <remarks></remarks>
    internal class NameLengthRuleExecutor : IRuleExecutor
    {
        /// <summary>
        /// This Method is used to execute rules with RuleType "NameLength" attribute
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="result"></param>
        /// <param name="isValidate"></param>
        public ExecutionErrorCode ExecuteRule(IDictionary<string, object> ruleAttributes)
        {
            string nameLength = ruleAttributes[ConstantsProperty.Value].ToString();
            string conditionName = ruleAttributes[ConstantsProperty.ViolationCondition].ToString();
            string targetData = ruleAttributes[ConstantsProperty.TargetData].ToString();
            // A non-numeric or overflowing Value makes the rule fail to execute instead of
            // passing.
            if (!int.TryParse(nameLength, out int maxLength))
            {
                return ExecutionErrorCode.RuleCheckerFailedToExecute;
            }

            // Both comparisons are strict, so a name exactly Value characters long passes. With
            // Value "10", a 12-character name gives GreaterThanCondition and a 10-character name
            // gives Success.
            if (conditionName == RuleConditionConstants.GreaterThan && targetData.Length > maxLength)
            {
                return ExecutionErrorCode.GreaterThanCondition;
            }
            if (conditionName == RuleConditionConstants.LessThan && targetData.Length < maxLength)
            {
                return ExecutionErrorCode.LessThanCondition;
            }
            return ExecutionErrorCode.Success;
        }
    }
}

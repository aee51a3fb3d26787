using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ExecutionEngine
{
    /// <summary>
    /// This class is used to Execute the Rules with RuleType "NULL" attribute
    /// </summary>
    /// <remarks></remarks>
    internal class NullRuleExecutor : IRuleExecutor
    {
        #region Methods
        /// <summary>
        /// This Method is used to execute rules with RuleType "NULL" attribute
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="result"></param>
        /// <param name="isValidate"></param>
        public ExecutionErrorCode ExecuteRule(IDictionary<string, object> ruleAttributes)
        {
            // Always reports RuleTypeFailedToExecute, whatever the attributes hold, so a rule of
            // this type never counts as passed.
            return ExecutionErrorCode.RuleTypeFailedToExecute;
        }
        #endregion
    }
}

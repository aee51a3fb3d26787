using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.Interface
{
    /// <summary>
    /// interface for rule executors
    /// </summary>
    internal interface IRuleExecutor
    {
        /// <summary>
        /// Method used for the process of execution of rule attributes
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <returns></returns>
        ExecutionErrorCode ExecuteRule(IDictionary<string, object> ruleAttributes);
    }
}

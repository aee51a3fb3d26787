using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.Interface
{
    /// <summary>
    /// Interface for Execution Engine
    /// </summary>
    public interface IExecutionEngine
    {
        /// <summary>
        /// Method used for the process of execution of rules
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <returns></returns>
        ExecutionErrorCode ExecuteRule(IDictionary<string, object> ruleAttributes);
    }
}

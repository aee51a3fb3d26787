/*
 * Fallback that RuleCheckerFactory returns for a blank or unregistered rule type: apart from the
 * null check it reads nothing and returns a new result whose only invalid property is "Type".
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine
{
    internal class NullRuleValidator : IRuleValidator
    {
        public ValidationResult ValidateRule(IDictionary<String, Object> ruleAttributes)
        {
            if (ruleAttributes == null)
            {
                throw new ArgumentNullException("ruleAttributes");
            }
            return new ValidationResult()
                       {
                           InvalidProperties = new List<String>(){"Type"}
                       };
        }
    }
}
